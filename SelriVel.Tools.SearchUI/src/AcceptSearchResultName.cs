/*
 * A dialog that collects a name and an optional note for saving a search result. Clicking OK, or
 * pressing Enter since OK is the AcceptButton, checks the trimmed name for emptiness and against
 * the existing names, alerting the user on either failure. Only a name that passes raises
 * OkButtonClickEvent. Cancel just raises CancelButtonClickEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SysFramework.Tools;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Asks for the name (and a note) under which a search result is saved. A name must be given
    /// and must not be one of the names already saved; the owner closes the form on OK or Cancel.
    /// </summary>
    public class AcceptSearchResultName : Form
    {
        private const string CLASS_NAME = "AcceptSearchResultName";

        public delegate void OnOkClick(string p_name, string p_note);
        public delegate void OnCancelClick();
        public event OnOkClick OkButtonClickEvent;
        public event OnCancelClick CancelButtonClickEvent;

        /// <summary>
        /// Names already saved, checked on each OK click.
        /// </summary>
        private List<string> m_lstExistingNames;
        private TextBox m_txtName;
        private TextBox m_txtNote;

        public AcceptSearchResultName(List<string> p_lstExistingNames)
        {
            // A null list becomes empty, so the duplicate check needs no null test.
            m_lstExistingNames = p_lstExistingNames ?? new List<string>();

            Label l_lblName = new Label() { Text = "Name", Location = new Point(10, 14), AutoSize = true };
            m_txtName = new TextBox() { Name = "txtName", Location = new Point(80, 10), Size = new Size(260, 20) };
            Label l_lblNote = new Label() { Text = "Note", Location = new Point(10, 44), AutoSize = true };
            m_txtNote = new TextBox() { Name = "txtNote", Location = new Point(80, 40), Size = new Size(260, 60), Multiline = true };
            Button l_btnOk = new Button() { Name = "btnOk", Text = "OK", Location = new Point(184, 110), Size = new Size(75, 23) };
            Button l_btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", Location = new Point(265, 110), Size = new Size(75, 23) };
            l_btnOk.Click += new EventHandler(btnOk_Click);
            l_btnCancel.Click += new EventHandler(btnCancel_Click);

            this.Controls.AddRange(new Control[] { l_lblName, m_txtName, l_lblNote, m_txtNote, l_btnOk, l_btnCancel });
            this.Text = MessageClass.PRODUCT_NAME;
            this.ClientSize = new Size(352, 144);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Enter in the name box runs btnOk_Click. A multiline note box keeps Enter for itself
            // only if its AcceptsReturn is set, which it is not here.
            this.AcceptButton = l_btnOk;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the name is trimmed; the note is passed as typed. A name made only of
                // spaces counts as empty.
                string l_strName = m_txtName.Text.Trim();
                if (string.IsNullOrEmpty(l_strName))
                {
                    SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.ENTER_RESULT_NAME, Choice.OK, IconType.Information);
                    return;
                }
                // The comparison ignores case: with Q1 saved, q1 is refused.
                if (m_lstExistingNames.Exists(p => string.Equals(p, l_strName, StringComparison.OrdinalIgnoreCase)))
                {
                    SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.DUPLICATE_RESULT_NAME, Choice.OK, IconType.Information);
                    return;
                }
                // With no handler attached, a valid name leads to nothing visible.
                if (OkButtonClickEvent != null)
                    OkButtonClickEvent(l_strName, m_txtNote.Text);
            }
            catch (Exception ex)
            {
                // Failures here, including those thrown by the OK handler, are logged rather than
                // passed on.
                SearchUserControl.LogError(CLASS_NAME, "btnOk_Click", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (CancelButtonClickEvent != null)
                CancelButtonClickEvent();
        }
    }
}
