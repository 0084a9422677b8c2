// Stand-in for SysFrame.Tools.OutlookComponent.OutlookStyleUIView, the EDB viewer shell (outside code with its EDB reader,
// which can't be had): a plain form with only the members that EDB_Recovery's Form1 and Program set. On load it shows their effect:
// the title, the options (shown or disabled), the navigation panels shown, the step image and the no-preview image.
using System;
using System.Drawing;
using System.Windows.Forms;
using SysFramework.Tools.SysMVPCommon;

namespace SysFrame.Tools.OutlookComponent
{
    public class OutlookStyleUIView : Form
    {
        public static bool PreActivatedbtn;

        public string Exe_License_Code { get; set; }
        public string Exe_License_Type { get; set; }
        public LicType LicenceType { get; set; }
        public bool ProVersion { get; set; }
        public bool FREEWARE { get; set; }
        public string ScanTypeFilter { get; set; }
        public bool IsAddFolderRequired { get; set; }
        public bool IsEDBWithSearchOption { get; set; }
        public bool IsScanModeRequired { get; set; }
        public bool IsSTMTRequired { get; set; }
        public bool IsTmpPathRequired { get; set; }
        public bool SaveScanResult { get; set; }
        public bool UseNewExportComponent { get; set; }
        public bool UpgradeToProInFileManu { get; set; }
        public string UpgradeToProLink { get; set; }
        public string UpgradeToProPlusLink { get; set; }

        public bool DisableBackOption { get; set; }
        public bool DisableBuyOption { get; set; }
        public bool DisableExportOption { get; set; }
        public bool DisableSearchOption { get; set; }
        public bool DisableTagButton { get; set; }
        public bool DisableUpgradeToMailXaminerOption { get; set; }
        public bool DisableUpgradeToProOption { get; set; }
        public bool DisableUpgradeToProPlusOption { get; set; }
        public bool ShowExportOption { get; set; }

        public bool ShowExNavigationCalendarPanel { get; set; }
        public bool ShowExNavigationContactsPanel { get; set; }
        public bool ShowExNavigationFolderListPanel { get; set; }
        public bool ShowExNavigationJournalPanel { get; set; }
        public bool ShowExNavigationNotesPanel { get; set; }
        public bool ShowExNavigationSearchPanel { get; set; }

        public Image NoPreviewAvailablePath { get; set; }
        public Image StepImagePath { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            Text = ScanTypeFilter + " Viewer" + (ProVersion ? " " + LicenceType : "") + (FREEWARE ? " - FREEWARE" : Common.IsDemoVersion ? " - DEMO" : "");

            ToolStrip l_Options = new ToolStrip();
            AddOption(l_Options, "Back", !DisableBackOption, true);
            AddOption(l_Options, "Search", !DisableSearchOption, true);
            AddOption(l_Options, "Export", !DisableExportOption, ShowExportOption);
            AddOption(l_Options, "Tag", !DisableTagButton, true);
            AddOption(l_Options, "Buy", !DisableBuyOption, true);
            AddOption(l_Options, "Upgrade to Pro", !DisableUpgradeToProOption, true);
            AddOption(l_Options, "Upgrade to Pro Plus", !DisableUpgradeToProPlusOption, true);
            AddOption(l_Options, "Upgrade to Examiner", !DisableUpgradeToMailXaminerOption, true);

            FlowLayoutPanel l_Navigation = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 160, FlowDirection = FlowDirection.TopDown };
            AddPanel(l_Navigation, "Mail", true);
            AddPanel(l_Navigation, "Calendar", ShowExNavigationCalendarPanel);
            AddPanel(l_Navigation, "Contacts", ShowExNavigationContactsPanel);
            AddPanel(l_Navigation, "Journal", ShowExNavigationJournalPanel);
            AddPanel(l_Navigation, "Notes", ShowExNavigationNotesPanel);
            AddPanel(l_Navigation, "Folder List", ShowExNavigationFolderListPanel);
            AddPanel(l_Navigation, "Search", ShowExNavigationSearchPanel);

            Controls.Add(new PictureBox { Name = "Preview", Dock = DockStyle.Fill, Image = NoPreviewAvailablePath, SizeMode = PictureBoxSizeMode.CenterImage });
            Controls.Add(new PictureBox { Name = "Steps", Dock = DockStyle.Top, Height = 160, Image = StepImagePath, SizeMode = PictureBoxSizeMode.CenterImage });
            Controls.Add(l_Navigation);
            Controls.Add(l_Options);
            base.OnLoad(e);
        }

        private static void AddOption(ToolStrip p_Options, string p_strText, bool p_bEnabled, bool p_bShown)
        {
            if (p_bShown)
                p_Options.Items.Add(new ToolStripButton(p_strText) { Name = p_strText, Enabled = p_bEnabled });
        }

        private static void AddPanel(FlowLayoutPanel p_Navigation, string p_strText, bool p_bShown)
        {
            if (p_bShown)
                p_Navigation.Controls.Add(new Button { Name = p_strText, Text = p_strText, Width = 150 });
        }
    }
}
