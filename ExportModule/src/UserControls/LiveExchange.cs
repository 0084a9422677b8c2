/*
 * Keeps an on-premises Exchange sign-in in step with the form. The constructor builds the
 * controls, sets the sub-domain check box from the settings node and runs UpdateSettings once;
 * each later edit of the three boxes or the check box runs it again. RefreshSMTPAddress is the way
 * back: it shows the address that the validation put into row 0 of the shared table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ExportModule.Settings;
using Logger;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The on-premises Exchange target page: the domain admin sign-in and the user (SAM account
    /// name) whose mailbox is the target. Every change is put into the mailbox table and
    /// m_objExchangeUserCredentials; the validation looks the user up in the directory and shows
    /// the SMTP address it finds.
    /// </summary>
    public class LiveExchange : UserControl
    {
        #region Variables
        /// <summary>
        /// Static, so each new LiveExchange replaces the logger that every instance writes to.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        public ExchangeUserCredentials m_objExchangeUserCredentials = new ExchangeUserCredentials();
        internal TextBox txtAdminUser;
        internal TextBox txtPassword;
        internal TextBox txtMailbox;
        internal CheckBox chkSearchInSubDomain;
        internal TextBox txtSMTPAddress;
        private Label lblAdminUser;
        private Label lblPassword;
        private Label lblMailbox;
        private Label lblSMTPAddress;
        #endregion

        #region Constructor
        /// <summary>
        /// The node's Value ("true"/"false") is the search-in-sub-domains choice shown first.
        /// </summary>
        public LiveExchange(XmlNode p_xmlNode)
        {
            m_objLogFile = new ExceptionLogger("LiveExchange");
            InitializeComponent();
            try
            {
                // A missing attribute or a value other than true/false throws here; the exception
                // is only logged and the box stays unchecked. A value of true already runs
                // UpdateSettings through CheckedChanged.
                chkSearchInSubDomain.Checked = bool.Parse(p_xmlNode.Attributes[XMLDoc.m_strAttribValue].Value);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("LiveExchange", "LiveExchange", ex);
            }
            // Needed when the check box kept its default and no event fired, so the credentials
            // hold the initial state before any edit.
            UpdateSettings(this, EventArgs.Empty);
        }
        #endregion

        #region Control Events
        private void UpdateSettings(object sender, EventArgs e)
        {
            try
            {
                // User names are trimmed, but the password is kept exactly as typed, leading and
                // trailing spaces included.
                m_objExchangeUserCredentials.UserAdmin.UserName = txtAdminUser.Text.Trim();
                m_objExchangeUserCredentials.UserAdmin.Password = txtPassword.Text;
                m_objExchangeUserCredentials.SamAccountName = txtMailbox.Text.Trim();
                m_objExchangeUserCredentials.SearchInSubDomain = chkSearchInSubDomain.Checked;
                // Another user or another sign-in: the address found before no longer holds, so a
                // lookup that fails shows none.
                m_objExchangeUserCredentials.UserSMTPAdd = string.Empty;
                // Only row 0 is written; with no table, or an empty one, only the credentials
                // change.
                if (GeneralSettings.m_dtMailboxInfo != null && GeneralSettings.m_dtMailboxInfo.Rows.Count > 0)
                {
                    GeneralSettings.m_dtMailboxInfo.Rows[0]["Mailbox"] = m_objExchangeUserCredentials.SamAccountName;
                    GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"] = string.Empty;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("LiveExchange", "UpdateSettings", ex);
            }
        }

        /// <summary>
        /// Shows the SMTP address that the validation wrote into the mailbox table.
        /// </summary>
        internal void RefreshSMTPAddress()
        {
            // Expects the table to exist and hold a row; a DBNull cell shows as an empty box. The
            // box is read-only and is set only here.
            txtSMTPAddress.Text = Convert.ToString(GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"]);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblAdminUser = new Label();
            this.txtAdminUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblMailbox = new Label();
            this.txtMailbox = new TextBox();
            this.chkSearchInSubDomain = new CheckBox();
            this.lblSMTPAddress = new Label();
            this.txtSMTPAddress = new TextBox();
            this.SuspendLayout();
            // 
            // lblAdminUser
            // 
            this.lblAdminUser.AutoSize = true;
            this.lblAdminUser.Location = new Point(10, 20);
            this.lblAdminUser.Name = "lblAdminUser";
            this.lblAdminUser.Text = "Domain Admin User :";
            // 
            // txtAdminUser
            // 
            this.txtAdminUser.Location = new Point(180, 17);
            this.txtAdminUser.Name = "txtAdminUser";
            this.txtAdminUser.Size = new Size(300, 20);
            this.txtAdminUser.TextChanged += new EventHandler(this.UpdateSettings);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(10, 55);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = "Password :";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(180, 52);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(300, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new EventHandler(this.UpdateSettings);
            // 
            // lblMailbox
            // 
            this.lblMailbox.AutoSize = true;
            this.lblMailbox.Location = new Point(10, 90);
            this.lblMailbox.Name = "lblMailbox";
            this.lblMailbox.Text = "Mailbox User (SAM account) :";
            // 
            // txtMailbox
            // 
            this.txtMailbox.Location = new Point(180, 87);
            this.txtMailbox.Name = "txtMailbox";
            this.txtMailbox.Size = new Size(300, 20);
            this.txtMailbox.TextChanged += new EventHandler(this.UpdateSettings);
            // 
            // chkSearchInSubDomain
            // 
            this.chkSearchInSubDomain.AutoSize = true;
            this.chkSearchInSubDomain.Location = new Point(13, 120);
            this.chkSearchInSubDomain.Name = "chkSearchInSubDomain";
            this.chkSearchInSubDomain.Text = "Search in sub-domains";
            this.chkSearchInSubDomain.CheckedChanged += new EventHandler(this.UpdateSettings);
            // 
            // lblSMTPAddress
            // 
            this.lblSMTPAddress.AutoSize = true;
            this.lblSMTPAddress.Location = new Point(10, 155);
            this.lblSMTPAddress.Name = "lblSMTPAddress";
            this.lblSMTPAddress.Text = "SMTP Address :";
            // 
            // txtSMTPAddress
            // 
            this.txtSMTPAddress.Location = new Point(180, 152);
            this.txtSMTPAddress.Name = "txtSMTPAddress";
            this.txtSMTPAddress.ReadOnly = true;
            this.txtSMTPAddress.Size = new Size(300, 20);
            // 
            // LiveExchange
            // 
            this.Controls.Add(this.lblAdminUser);
            this.Controls.Add(this.txtAdminUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblMailbox);
            this.Controls.Add(this.txtMailbox);
            this.Controls.Add(this.chkSearchInSubDomain);
            this.Controls.Add(this.lblSMTPAddress);
            this.Controls.Add(this.txtSMTPAddress);
            this.Name = "LiveExchange";
            this.Size = new Size(600, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
