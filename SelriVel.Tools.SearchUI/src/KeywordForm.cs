/*
 * Collects keywords for a search in a fixed-size dialog built entirely in code. Browse puts the
 * path chosen in a file dialog into the CSV box. OK copies both boxes, trimmed, into the public
 * fields, sets DialogResult to OK and closes. Cancel is the form's CancelButton, so it closes the
 * dialog with Cancel and leaves both fields at their empty starting values. A caller should read
 * CSVFileName and KeywordList only after ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Takes the keywords to search for: typed one per line, or a CSV file of them. Both stay
    /// empty when the dialog is cancelled.
    /// </summary>
    public class KeywordForm : Form
    {
        /// <summary>
        /// Written only in btnOk_Click; until then each holds an empty string, never null.
        /// </summary>
        public string CSVFileName = string.Empty;
        public string KeywordList = string.Empty;

        private TextBox m_txtKeywords;
        private TextBox m_txtCSVFile;

        public KeywordForm()
        {
            Label l_lblKeywords = new Label() { Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_ADD_KEYWORD"), Location = new Point(10, 10), AutoSize = true };
            m_txtKeywords = new TextBox() { Name = "txtKeywords", Location = new Point(10, 30), Size = new Size(330, 100), Multiline = true, ScrollBars = ScrollBars.Vertical };
            m_txtCSVFile = new TextBox() { Name = "txtCSVFile", Location = new Point(10, 140), Size = new Size(249, 20) };
            Button l_btnBrowse = new Button() { Name = "btnBrowse", Text = "CSV...", Location = new Point(265, 138), Size = new Size(75, 23) };
            Button l_btnOk = new Button() { Name = "btnOk", Text = "OK", Location = new Point(184, 172), Size = new Size(75, 23) };
            // A modal dialog closes on its own when this button is pressed, so no click handler is
            // needed; with CancelButton set below, Escape does the same.
            Button l_btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", Location = new Point(265, 172), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            l_btnBrowse.Click += new EventHandler(btnBrowse_Click);
            l_btnOk.Click += new EventHandler(btnOk_Click);

            this.Controls.AddRange(new Control[] { l_lblKeywords, m_txtKeywords, m_txtCSVFile, l_btnBrowse, l_btnOk, l_btnCancel });
            this.Text = MessageClass.PRODUCT_NAME;
            this.ClientSize = new Size(352, 206);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.CancelButton = l_btnCancel;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog l_dlg = new OpenFileDialog())
            {
                l_dlg.Filter = "CSV files (*.csv)|*.csv";
                // The path box changes only when a file is confirmed; cancelling the file dialog
                // keeps whatever was typed there.
                if (l_dlg.ShowDialog(this) == DialogResult.OK)
                    m_txtCSVFile.Text = l_dlg.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Trimming makes a box of only spaces come out as an empty string.
            CSVFileName = m_txtCSVFile.Text.Trim();
            KeywordList = m_txtKeywords.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
