/*
 * Shows the names of saved search results and reports the one the user picks to its owner. The
 * list holds the dictionary's keys; the paths are not used here. Open, or a double-click on the
 * list, raises OpenResultClickEvent with the selected name. Cancel raises CancelButtonClickEvent.
 * The form never closes itself, so the owner's handlers must close it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Lists the saved search results by name; the owner opens the chosen one and closes the form.
    /// </summary>
    public class SavedSearchResultsForm : Form
    {
        private const string CLASS_NAME = "SavedSearchResultsForm";

        public delegate void OnOpenResultClick(string p_name);
        public delegate void OnCancelClick();
        public event OnOpenResultClick OpenResultClickEvent;
        public event OnCancelClick CancelButtonClickEvent;

        private ListBox m_lstResults;

        public SavedSearchResultsForm(Dictionary<string, string> p_dictSavedResultsNameAndPath)
        {
            m_lstResults = new ListBox() { Name = "lstResults", Location = new Point(10, 10), Size = new Size(330, 160) };
            // A null dictionary leaves the list empty.
            if (p_dictSavedResultsNameAndPath != null)
            {
                foreach (string l_strName in p_dictSavedResultsNameAndPath.Keys)
                    m_lstResults.Items.Add(l_strName);
            }
            // Preselecting the first name lets Open work without a click; an empty list has no
            // selection, so Open then does nothing.
            if (m_lstResults.Items.Count > 0)
                m_lstResults.SelectedIndex = 0;
            // A double-click goes through the same handler as the Open button.
            m_lstResults.DoubleClick += new EventHandler(btnOpen_Click);
            Button l_btnOpen = new Button() { Name = "btnOpen", Text = "Open", Location = new Point(184, 180), Size = new Size(75, 23) };
            // This button has no DialogResult and the form has no CancelButton, so pressing it
            // closes nothing by itself.
            Button l_btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", Location = new Point(265, 180), Size = new Size(75, 23) };
            l_btnOpen.Click += new EventHandler(btnOpen_Click);
            l_btnCancel.Click += new EventHandler(btnCancel_Click);

            this.Controls.AddRange(new Control[] { m_lstResults, l_btnOpen, l_btnCancel });
            this.Text = MessageClass.PRODUCT_NAME;
            this.ClientSize = new Size(352, 214);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no name is selected or no handler is subscribed.
                if (m_lstResults.SelectedItem != null && OpenResultClickEvent != null)
                    OpenResultClickEvent(Convert.ToString(m_lstResults.SelectedItem));
            }
            catch (Exception ex)
            {
                // An exception from the owner's handler is logged and not rethrown, so the form
                // stays open.
                SearchUserControl.LogError(CLASS_NAME, "btnOpen_Click", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With no subscriber, Cancel does nothing.
            if (CancelButtonClickEvent != null)
                CancelButtonClickEvent();
        }
    }
}
