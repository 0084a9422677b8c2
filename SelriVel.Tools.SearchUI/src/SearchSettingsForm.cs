/*
 * Shows a fixed dialog that lists each item type from the given dictionary as a check box, checked
 * according to its value, with Save and Cancel buttons. Save turns the current check states back
 * into a dictionary of every listed type and passes it to OnSaveSettingsClick subscribers. Cancel
 * only raises OnCancelButtonClickEvent. Neither button closes the form itself, so the owner must
 * handle both events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SysFramework.Tools;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// "Look for": one check box per item type the search covers. At least one must stay checked;
    /// the owner takes the new selection and closes the form.
    /// </summary>
    public class SearchSettingsForm : Form
    {
        /// <summary>
        /// Passed to SearchUserControl.LogError so failures in this form are logged under this
        /// name.
        /// </summary>
        private const string CLASS_NAME = "SearchSettingsForm";

        public delegate void SaveSettingsClick(Dictionary<MessagingItemType, bool> p_selectedMessagingItemType);
        public delegate void CancelClick();
        public event SaveSettingsClick OnSaveSettingsClick;
        public event CancelClick OnCancelButtonClickEvent;

        private CheckedListBox m_chkItemTypes;

        public SearchSettingsForm(Dictionary<MessagingItemType, bool> p_selectedMessagingItemType)
        {
            // CheckOnClick lets one click toggle a box instead of first selecting the row.
            m_chkItemTypes = new CheckedListBox() { Name = "chkItemTypes", Location = new Point(10, 10), Size = new Size(230, 100), CheckOnClick = true };
            // With a null dictionary the list stays empty, so Save can only show the alert.
            if (p_selectedMessagingItemType != null)
            {
                // Each key object becomes the list item itself, which btnSave_Click casts back to
                // MessagingItemType.
                foreach (KeyValuePair<MessagingItemType, bool> l_objItem in p_selectedMessagingItemType)
                    m_chkItemTypes.Items.Add(l_objItem.Key, l_objItem.Value);
            }
            Button l_btnSave = new Button() { Name = "btnSave", Text = "Save", Location = new Point(84, 120), Size = new Size(75, 23) };
            Button l_btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", Location = new Point(165, 120), Size = new Size(75, 23) };
            l_btnSave.Click += new EventHandler(btnSave_Click);
            l_btnCancel.Click += new EventHandler(btnCancel_Click);

            this.Controls.AddRange(new Control[] { m_chkItemTypes, l_btnSave, l_btnCancel });
            this.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_LOOKFOR");
            this.ClientSize = new Size(252, 154);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_chkItemTypes.CheckedItems.Count == 0)
                {
                    SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.NO_ITEM_CHECKED_FORSEARCH, Choice.OK, IconType.Information);
                    return;
                }
                Dictionary<MessagingItemType, bool> l_dictSelected = new Dictionary<MessagingItemType, bool>();
                // Unchecked types are kept as false: three types with one checked give three
                // entries, one of them true.
                for (int i = 0; i < m_chkItemTypes.Items.Count; i++)
                    l_dictSelected.Add((MessagingItemType)m_chkItemTypes.Items[i], m_chkItemTypes.GetItemChecked(i));
                if (OnSaveSettingsClick != null)
                    OnSaveSettingsClick(l_dictSelected);
            }
            catch (Exception ex)
            {
                // Errors, including any thrown by a subscriber, are logged rather than shown, and
                // the form stays open.
                SearchUserControl.LogError(CLASS_NAME, "btnSave_Click", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OnCancelButtonClickEvent != null)
                OnCancelButtonClickEvent();
        }
    }
}
