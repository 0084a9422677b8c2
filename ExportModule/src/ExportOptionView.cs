/*
 * The constructor resets the shared static settings, loads the settings XML into XMLDoc and builds
 * the naming and paper pages. Setting cmbExportAs to index 0 then fires the change handler, which
 * builds the target page and a fresh control dictionary. Export reads that page's credentials and
 * validates them on a worker thread while the UI thread waits; for Office 365 it then hands each
 * selected mail to the writer. State passes through the static GeneralSettings, Constant, XMLDoc
 * and ExpAs, so the XML must be loaded before any page is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ExportModule.Presenter;
using ExportModule.Settings;
using ExportModule.UserControls;
using Logger;
using SysFramework.Tools;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.IMailboxWriter;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule
{
    /// <summary>
    /// The export options view: it loads the export settings XML, shows the target settings (Office
    /// 365 or Exchange, with the date filter under their "General Settings"), the naming convention
    /// and the paper preference built from it, validates the target mailbox and writes the selected
    /// items into it, each in its folder.
    /// </summary>
    public class ExportOptionView : Form
    {
        #region Variables
        /// <summary>
        /// The target the export writes to; the validation presenter branches on it.
        /// </summary>
        public static ExportAs ExpAs { get; set; }
        /// <summary>
        /// Static, so each new form replaces the logger that all instances write to.
        /// </summary>
        public static ExceptionLogger m_objLogFile;

        /// <summary>
        /// Asks the host for the messaging item behind one selected ID (the selected items are the
        /// IDs of the search results).
        /// </summary>
        public delegate void RequestItem(object p_ID, out object p_item);
        /// <summary>
        /// With no subscriber, a selection that is not already a Mail is skipped by ExportItems.
        /// </summary>
        public event RequestItem OnRequestItem;

        /// <summary>
        /// Entries may be Mail objects or IDs the host resolves through OnRequestItem; anything
        /// that does not resolve to a Mail is skipped.
        /// </summary>
        private ArrayList m_arrSelectedItems;
        /// <summary>
        /// Replaced on each target change and filled by the new target page by ref; TargetControl
        /// and DateFilter look their keys up here.
        /// </summary>
        private Dictionary<string, object> m_dicControlList;
        internal NamingConvention m_objNamingConvention;
        internal PaperPreference m_objPaperPreference;
        /// <summary>
        /// The current target page; the change handler disposes it before building the next one.
        /// </summary>
        internal LiveExchangeExportControl m_objLiveExchangeExportControl;

        private Panel pnlTop;
        private Label lblExportAs;
        internal ComboBox cmbExportAs;
        private TabControl tabExportOptions;
        private TabPage tabPageTarget;
        private TabPage tabPageNamingConvention;
        private TabPage tabPagePaperPreference;
        private Panel pnlBottom;
        internal Label lblStatus;
        internal Button btnExport;
        private Button btnCancel;
        #endregion

        #region Constructor
        /// <summary>
        /// p_arrSelectedItems are the items checked in the search results (SearchUserControl.GetSelectedItems()).
        /// </summary>
        public ExportOptionView(ArrayList p_arrSelectedItems)
        {
            // Created first so that a failure in the loading below can be logged.
            m_objLogFile = new ExceptionLogger("ExportOptionView");
            // A null selection becomes an empty list, so an export writes nothing and reports 0 of
            // 0.
            m_arrSelectedItems = p_arrSelectedItems ?? new ArrayList();
            // Must run before LoadExportSettings, which adds pages to the tabs and sets
            // cmbExportAs.SelectedIndex, both created here.
            InitializeComponent();
            LoadExportSettings();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The registered target page of the chosen target (LiveExchange or O365ImpersonationControl).
        /// </summary>
        internal object TargetControl
        {
            get
            {
                object l_objControl = null;
                // The key follows the static ExpAs; null comes back when the page registered
                // nothing under it.
                m_dicControlList.TryGetValue(ExpAs == ExportAs.EXCHANGE ? "LiveExchangeControl" : "Office365Control", out l_objControl);
                return l_objControl;
            }
        }

        /// <summary>
        /// The date filter of the target page ("General Settings"), once it has been shown.
        /// </summary>
        internal DateFilterControl DateFilter
        {
            get
            {
                object l_objControl = null;
                // Null until the target page registers "DateRangeControl"; ExportItems reads it
                // only when m_bApplyDateFilter is set, because the && short-circuits.
                m_dicControlList.TryGetValue("DateRangeControl", out l_objControl);
                return (DateFilterControl)l_objControl;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resets the shared settings, loads XML\ExportSettings.xml beside this assembly and builds
        /// the option pages from its nodes.
        /// </summary>
        private void LoadExportSettings()
        {
            try
            {
                // These settings are static and outlive earlier instances of this form, so each
                // new form starts from the defaults.
                GeneralSettings.m_bIsMailboxNameInvalid = false;
                GeneralSettings.m_UseImpersonationO365 = false;
                GeneralSettings.m_objO365UserCredentials = null;
                GeneralSettings.m_dtMailboxInfo = new DataTable("MailboxInfo");
                GeneralSettings.m_dtMailboxInfo.Columns.Add("Mailbox");
                GeneralSettings.m_dtMailboxInfo.Columns.Add("User SMTP Address");
                // The change handler writes into Rows[0], so this empty row must exist before
                // SelectedIndex is set below.
                GeneralSettings.m_dtMailboxInfo.Rows.Add(string.Empty, string.Empty);

                XMLDoc.m_xmlDoc = new XmlDocument();
                // Resolved from the assembly's folder, not the working directory; if the file is
                // missing, Load throws, the catch logs it and no page is built.
                XMLDoc.m_xmlDoc.Load(Path.Combine(Path.GetDirectoryName(typeof(ExportOptionView).Assembly.Location), "XML", "ExportSettings.xml"));

                // GetSettingsNode returns null when the root has no child with this Name.
                m_objNamingConvention = new NamingConvention(GetSettingsNode("NamingConvention"));
                m_objNamingConvention.Dock = DockStyle.Fill;
                tabPageNamingConvention.Controls.Add(m_objNamingConvention);
                m_objPaperPreference = new PaperPreference(GetSettingsNode("PaperPreference"));
                m_objPaperPreference.Dock = DockStyle.Fill;
                tabPagePaperPreference.Controls.Add(m_objPaperPreference);

                // Selecting the target builds its settings page.
                cmbExportAs.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // A failure skips the remaining steps; the form still opens with whatever was
                // built.
                m_objLogFile.LogError("ExportOptionView", "LoadExportSettings", ex);
            }
        }

        private XmlNode GetSettingsNode(string p_strName)
        {
            // An XPath such as *[@Name='NamingConvention'] matches only direct children of the
            // root element and takes the first match.
            return XMLDoc.m_xmlDoc.DocumentElement.SelectSingleNode("*[@" + XMLDoc.m_strAttribName + "='" + p_strName + "']");
        }

        /// <summary>
        /// Validates the mailbox on a thread of its own with UserValidationControlPresenter and
        /// waits for its result.
        /// </summary>
        private bool ValidateMailbox(ExchangeUserCredentials p_objCredentials)
        {
            ValidateUserParam l_objParam = new ValidateUserParam(0);
            UserValidationControlPresenter l_objPresenter = new UserValidationControlPresenter(p_objCredentials, ExpAs);
            Thread l_objThread = new Thread(new ParameterizedThreadStart(l_objPresenter.ValidateUser));
            l_objThread.Start(l_objParam);
            // Blocks the calling thread until the presenter signals m_objDone; only then is
            // m_blResult read.
            l_objParam.m_objDone.WaitOne();
            return l_objParam.m_blResult;
        }

        /// <summary>
        /// Writes the selected mails through the Office 365 writer, each into its folder, leaving
        /// out those outside the date filter. Returns how many were written; p_iMails is how many of
        /// the selected items are mails (attachment rows checked with them are not exported).
        /// </summary>
        private int ExportItems(out int p_iMails)
        {
            int l_iExported = 0;
            p_iMails = 0;
            CreateMailboxWriterParams l_objParams = new CreateMailboxWriterParams();
            // A new GUID-named folder under the system temp path for each run keeps the EML copies
            // of separate runs apart.
            l_objParams.tempPath = Path.Combine(Path.GetTempPath(), "ExportModule", Guid.NewGuid().ToString());
            Directory.CreateDirectory(l_objParams.tempPath);
            l_objParams.userInfo = GeneralSettings.m_objO365UserCredentials;
            l_objParams.ISOffice365UserImpersonation = GeneralSettings.m_UseImpersonationO365;
            // Signs in with the credentials stored by validation; a null writer returns -1 with
            // p_iMails still 0.
            IMailboxWriter l_objWriter = new Office365EWSWriter.Office365EWSFactory().CreateInstance(l_objParams);
            if (l_objWriter == null)
            {
                return -1;
            }

            // Folder paths already passed to AddFolder in this run, so each distinct folder is
            // created once however many mails it holds.
            List<string> l_lstFolders = new List<string>();
            foreach (object l_objSelected in m_arrSelectedItems)
            {
                try
                {
                    object l_objItem = l_objSelected;
                    if (!(l_objItem is Mail) && OnRequestItem != null)
                    {
                        OnRequestItem(l_objSelected, out l_objItem);
                    }
                    Mail l_objMail = l_objItem as Mail;
                    if (l_objMail == null)
                    {
                        continue;
                    }
                    // Counted before the date filter, so mails that are filtered out, or whose
                    // write fails, still count toward the total.
                    p_iMails++;
                    // The From bound keeps its time of day: with From at 1 Mar 10:00, a mail of 1
                    // Mar 08:00 is left out.
                    DateTime l_dtMail = l_objMail.ReceivedDateTime != DateTime.MinValue ? l_objMail.ReceivedDateTime : l_objMail.SentOn;
                    // The To date's last day counts whole, whatever time of day its picker holds.
                    if (GeneralSettings.m_bApplyDateFilter && (l_dtMail < DateFilter.dateTimePickerFromDate.Value || l_dtMail.Date > DateFilter.dateTimePickerToDate.Value.Date))
                    {
                        continue;
                    }

                    Folder l_objFolder = new Folder();
                    // "Box A/Inbox/" becomes "Box A\Inbox", giving the folder path "\\Box A\Inbox"
                    // and the mailbox name "Box A".
                    string l_strFolderPath = (string.IsNullOrEmpty(l_objMail.FolderPath) ? l_objMail.m_objMail_ID.m_objFolderID.m_strFolderID : l_objMail.FolderPath).Replace('/', '\\').Trim('\\');
                    l_objFolder.m_folderPath = "\\\\" + l_strFolderPath;
                    l_objFolder.m_strMailboxName = l_strFolderPath.Split('\\')[0];
                    l_objFolder.m_FolderType = FolderType.NOTE;
                    if (!l_lstFolders.Contains(l_objFolder.m_folderPath))
                    {
                        l_objWriter.AddFolder(l_objFolder);
                        l_lstFolders.Add(l_objFolder.m_folderPath);
                    }

                    // The writer deletes the EML it is given once the mail is saved, so it gets a copy.
                    string l_strEMLFilePath = l_objMail.m_strEMLFilePath;
                    // When the EML file is missing, the mail goes to the writer with its path
                    // unchanged.
                    if (File.Exists(l_strEMLFilePath))
                    {
                        l_objMail.m_strEMLFilePath = Path.Combine(l_objParams.tempPath, Guid.NewGuid().ToString() + ".eml");
                        File.Copy(l_strEMLFilePath, l_objMail.m_strEMLFilePath);
                    }
                    TORTEZA.Writer.CreateParams l_objCreateParams = new TORTEZA.Writer.CreateParams();
                    l_objCreateParams.objGenericMsgItem = l_objMail;
                    bool l_blAdded = l_objWriter.AddItem(l_objFolder, l_objCreateParams);
                    // Puts the original path back on the in-memory mail, so the selection still
                    // points at its own file after this run.
                    l_objMail.m_strEMLFilePath = l_strEMLFilePath;
                    if (l_blAdded)
                    {
                        l_iExported++;
                    }
                }
                catch (Exception ex)
                {
                    // A failing mail is logged and the loop moves on; once counted, it stays in
                    // p_iMails but not in the exported count.
                    m_objLogFile.LogError("ExportOptionView", "ExportItems", ex);
                }
            }
            l_objWriter.Release();
            return l_iExported;
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Builds the settings page of the chosen target from its node (named after ExportAs).
        /// </summary>
        private void cmbExportAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 1 is "Exchange Server"; every other index, including the initial 0, means
                // Office 365.
                ExpAs = cmbExportAs.SelectedIndex == 1 ? ExportAs.EXCHANGE : ExportAs.Office365;
                // The mailbox, credentials and flags belong to the previous target page, so they
                // are cleared before the new page is built.
                GeneralSettings.m_dtMailboxInfo.Rows[0]["Mailbox"] = string.Empty;
                GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"] = string.Empty;
                GeneralSettings.m_objO365UserCredentials = null;
                // The new page builds its own date filter.
                GeneralSettings.m_bApplyDateFilter = false;
                Constant.m_IsInvalidSettings = false;
                // Null on the first call; after that the old page is taken off the tab and
                // disposed, so only one target page remains.
                if (m_objLiveExchangeExportControl != null)
                {
                    tabPageTarget.Controls.Remove(m_objLiveExchangeExportControl);
                    m_objLiveExchangeExportControl.Dispose();
                }
                // A fresh dictionary ensures that TargetControl and DateFilter cannot return
                // controls of the disposed page.
                m_dicControlList = new Dictionary<string, object>();
                // The node is chosen by enum name, so the XML needs children named EXCHANGE and
                // Office365.
                m_objLiveExchangeExportControl = new LiveExchangeExportControl(GetSettingsNode(ExpAs.ToString()), ref m_dicControlList);
                m_objLiveExchangeExportControl.Dock = DockStyle.Fill;
                tabPageTarget.Controls.Add(m_objLiveExchangeExportControl);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "cmbExportAs_SelectedIndexChanged", ex);
            }
        }

        /// <summary>
        /// Refuses invalid settings, validates the mailbox, then exports (Office 365 only: the
        /// Exchange target stops after the mailbox lookup, as there is no Exchange writer).
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (Constant.m_IsInvalidSettings)
                {
                    // The alert reuses the date filter's invalid-date label text.
                    SysUtil.ShowAlert(Text, DateFilter.syslblInvalidDate.Text, Choice.Ok, IconType.Error);
                    return;
                }
                // The cast matches the key TargetControl used for the same ExpAs: LiveExchange for
                // Exchange, O365ImpersonationControl for Office 365.
                ExchangeUserCredentials l_objCredentials = ExpAs == ExportAs.EXCHANGE ? ((LiveExchange)TargetControl).m_objExchangeUserCredentials : ((O365ImpersonationControl)TargetControl).m_objExchangeUserCredentials;
                bool l_bValid = ValidateMailbox(l_objCredentials);
                // For Exchange the page's SMTP address is refreshed whether or not validation
                // succeeded.
                if (ExpAs == ExportAs.EXCHANGE)
                {
                    ((LiveExchange)TargetControl).RefreshSMTPAddress();
                }
                if (!l_bValid)
                {
                    SysUtil.ShowAlert(Text, "The mailbox could not be validated. Check the user name, the password and the mailbox.", Choice.Ok, IconType.Error);
                    return;
                }
                // Exchange ends after a successful lookup; only Office 365 reaches ExportItems.
                if (ExpAs == ExportAs.EXCHANGE)
                {
                    SysUtil.ShowAlert(Text, "Mailbox found: " + l_objCredentials.UserSMTPAdd + ". Export to an on-premises Exchange server is not available.", Choice.Ok, IconType.Information);
                    return;
                }

                // ExportItems runs on the UI thread, so the wait cursor marks the form as busy
                // until it returns.
                Cursor = Cursors.WaitCursor;
                int l_iMails;
                int l_iExported = ExportItems(out l_iMails);
                Cursor = Cursors.Default;
                // -1 means no writer was created. Example: five selected, four of them mails, one
                // outside the filter and three written gives "3 of 4 items exported".
                lblStatus.Text = l_iExported < 0 ? "Could not sign in to the mailbox." : l_iExported + " of " + l_iMails + " items exported.";
                SysUtil.ShowAlert(Text, lblStatus.Text, Choice.Ok, l_iExported < 0 ? IconType.Error : IconType.Information);
            }
            catch (Exception ex)
            {
                // Restored here too, so an exception during the export does not leave the wait
                // cursor on.
                Cursor = Cursors.Default;
                m_objLogFile.LogError("ExportOptionView", "btnExport_Click", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// The change handler maps indexes by the order of the combo items (Office 365, then
        /// Exchange Server). The tab control is added before the two docked panels, so it docks
        /// last and fills the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new Panel();
            this.lblExportAs = new Label();
            this.cmbExportAs = new ComboBox();
            this.tabExportOptions = new TabControl();
            this.tabPageTarget = new TabPage();
            this.tabPageNamingConvention = new TabPage();
            this.tabPagePaperPreference = new TabPage();
            this.pnlBottom = new Panel();
            this.lblStatus = new Label();
            this.btnExport = new Button();
            this.btnCancel = new Button();
            this.pnlTop.SuspendLayout();
            this.tabExportOptions.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblExportAs);
            this.pnlTop.Controls.Add(this.cmbExportAs);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(1020, 40);
            // 
            // lblExportAs
            // 
            this.lblExportAs.AutoSize = true;
            this.lblExportAs.Location = new Point(12, 13);
            this.lblExportAs.Name = "lblExportAs";
            this.lblExportAs.Text = "Export To :";
            // 
            // cmbExportAs
            // 
            this.cmbExportAs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbExportAs.Items.AddRange(new object[] { "Office 365", "Exchange Server" });
            this.cmbExportAs.Location = new Point(100, 10);
            this.cmbExportAs.Name = "cmbExportAs";
            this.cmbExportAs.Size = new Size(200, 21);
            this.cmbExportAs.SelectedIndexChanged += new EventHandler(this.cmbExportAs_SelectedIndexChanged);
            // 
            // tabExportOptions
            // 
            this.tabExportOptions.Controls.Add(this.tabPageTarget);
            this.tabExportOptions.Controls.Add(this.tabPageNamingConvention);
            this.tabExportOptions.Controls.Add(this.tabPagePaperPreference);
            this.tabExportOptions.Dock = DockStyle.Fill;
            this.tabExportOptions.Name = "tabExportOptions";
            this.tabPageTarget.Name = "tabPageTarget";
            this.tabPageTarget.Text = "Target Settings";
            this.tabPageNamingConvention.Name = "tabPageNamingConvention";
            this.tabPageNamingConvention.Text = "Naming Convention";
            this.tabPagePaperPreference.Name = "tabPagePaperPreference";
            this.tabPagePaperPreference.Text = "Paper Preference";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblStatus);
            this.pnlBottom.Controls.Add(this.btnExport);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(1020, 45);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(12, 16);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = string.Empty;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExport.Location = new Point(830, 10);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(85, 25);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(923, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ExportOptionView
            // 
            this.ClientSize = new Size(1020, 560);
            this.Controls.Add(this.tabExportOptions);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.Name = "ExportOptionView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export Options";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.tabExportOptions.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
