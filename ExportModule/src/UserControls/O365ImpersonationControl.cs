/*
 * Keeps the Office 365 sign-in and the impersonation choice in step with the form. The constructor
 * builds the controls, sets the check box from the settings node and runs UpdateSettings once;
 * each later edit of a box or the check box runs it again. UpdateSettings picks the target mailbox
 * from the check box state and copies the result into the credentials, the shared impersonation
 * flag and row 0 of the mailbox table.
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
    /// The Office 365 target page: the admin sign-in, the impersonation choice and the mailbox to
    /// write to. Every change is put into GeneralSettings.m_UseImpersonationO365, the mailbox table
    /// and m_objExchangeUserCredentials, which the export view validates and writes with.
    /// </summary>
    public class O365ImpersonationControl : UserControl
    {
        #region Variables
        /// <summary>
        /// Static, so each new control replaces the logger that every instance writes to.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        public ExchangeUserCredentials m_objExchangeUserCredentials = new ExchangeUserCredentials();
        internal TextBox txtAdminUser;
        internal TextBox txtPassword;
        internal CheckBox chkImpersonation;
        internal TextBox txtMailbox;
        private Label lblAdminUser;
        private Label lblPassword;
        private Label lblMailbox;
        #endregion

        #region Constructor
        /// <summary>
        /// The node's Value ("true"/"false") is the impersonation choice shown first.
        /// </summary>
        public O365ImpersonationControl(XmlNode p_xmlNode)
        {
            m_objLogFile = new ExceptionLogger("O365ImpersonationControl");
            InitializeComponent();
            try
            {
                // A missing attribute or a value other than true/false throws; it is only logged
                // and the box stays unchecked. A value of true already fires CheckedChanged.
                chkImpersonation.Checked = bool.Parse(p_xmlNode.Attributes[XMLDoc.m_strAttribValue].Value);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("O365ImpersonationControl", "O365ImpersonationControl", ex);
            }
            // Runs even when no event fired, so an unchecked start still disables the mailbox box
            // and fills the credentials.
            UpdateSettings(this, EventArgs.Empty);
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Without impersonation the admin writes into his own mailbox, so the mailbox box is
        /// disabled and the admin user is the mailbox.
        /// </summary>
        private void UpdateSettings(object sender, EventArgs e)
        {
            try
            {
                // A disabled box keeps its text; it is ignored until impersonation is checked
                // again.
                txtMailbox.Enabled = chkImpersonation.Checked;
                // A static flag, so whichever instance ran this last decides it for the whole
                // module.
                GeneralSettings.m_UseImpersonationO365 = chkImpersonation.Checked;
                m_objExchangeUserCredentials.UserAdmin.UserName = txtAdminUser.Text.Trim();
                m_objExchangeUserCredentials.UserAdmin.Password = txtPassword.Text;
                // Example: admin text " adm " with impersonation off gives "adm"; checked with
                // mailbox "box1" it gives "box1".
                m_objExchangeUserCredentials.SamAccountName = chkImpersonation.Checked ? txtMailbox.Text.Trim() : txtAdminUser.Text.Trim();
                if (GeneralSettings.m_dtMailboxInfo != null && GeneralSettings.m_dtMailboxInfo.Rows.Count > 0)
                {
                    GeneralSettings.m_dtMailboxInfo.Rows[0]["Mailbox"] = m_objExchangeUserCredentials.SamAccountName;
                    // Both columns get the same text, so the typed mailbox also stands as the SMTP
                    // address.
                    GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"] = m_objExchangeUserCredentials.SamAccountName;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("O365ImpersonationControl", "UpdateSettings", ex);
            }
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblAdminUser = new Label();
            this.txtAdminUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.chkImpersonation = new CheckBox();
            this.lblMailbox = new Label();
            this.txtMailbox = new TextBox();
            this.SuspendLayout();
            // 
            // lblAdminUser
            // 
            this.lblAdminUser.AutoSize = true;
            this.lblAdminUser.Location = new Point(10, 20);
            this.lblAdminUser.Name = "lblAdminUser";
            this.lblAdminUser.Text = "Office 365 Admin User :";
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
            // chkImpersonation
            // 
            this.chkImpersonation.AutoSize = true;
            this.chkImpersonation.Location = new Point(13, 90);
            this.chkImpersonation.Name = "chkImpersonation";
            this.chkImpersonation.Text = "Use impersonation (export into another user's mailbox)";
            this.chkImpersonation.CheckedChanged += new EventHandler(this.UpdateSettings);
            // 
            // lblMailbox
            // 
            this.lblMailbox.AutoSize = true;
            this.lblMailbox.Location = new Point(10, 125);
            this.lblMailbox.Name = "lblMailbox";
            this.lblMailbox.Text = "Mailbox (SMTP address) :";
            // 
            // txtMailbox
            // 
            this.txtMailbox.Location = new Point(180, 122);
            this.txtMailbox.Name = "txtMailbox";
            this.txtMailbox.Size = new Size(300, 20);
            this.txtMailbox.TextChanged += new EventHandler(this.UpdateSettings);
            // 
            // O365ImpersonationControl
            // 
            this.Controls.Add(this.lblAdminUser);
            this.Controls.Add(this.txtAdminUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkImpersonation);
            this.Controls.Add(this.lblMailbox);
            this.Controls.Add(this.txtMailbox);
            this.Name = "O365ImpersonationControl";
            this.Size = new Size(600, 170);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
