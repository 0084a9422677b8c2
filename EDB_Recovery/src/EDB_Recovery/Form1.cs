/*
 * A main window built on an Outlook-style view. The constructor stores the license type and unique
 * code it receives, then InitializeComponent sets up the base view for EDB scanning with a PRO
 * license type, export and search turned on, and the back and upgrade options turned off.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EDB_Recovery
   
{
    public class Form1 : SysFrame.Tools.OutlookComponent.OutlookStyleUIView
    {
        private System.ComponentModel.IContainer components = null;

        public Form1(string p_LicenseType, string p_UniqueCode)
        {
            // The license values are assigned before InitializeComponent, so they are already set
            // when the designer property setters run.
            Exe_License_Code = p_UniqueCode;
            Exe_License_Type = p_LicenseType;
            
            InitializeComponent();
           
        }
        
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.ClientSize = new System.Drawing.Size(1458, 989);
            this.DisableBackOption = true;
            this.DisableBuyOption = false;
            this.DisableExportOption = false;
            this.DisableSearchOption = false;
            this.DisableTagButton = true;
            this.DisableUpgradeToMailXaminerOption = true;
            this.DisableUpgradeToProOption = true;
            this.DisableUpgradeToProPlusOption = true;
            this.FREEWARE = false;
            this.IsAddFolderRequired = false;
            this.IsEDBWithSearchOption = true;
            this.IsScanModeRequired = true;
            this.IsSTMTRequired = true;
            this.IsTmpPathRequired = true;
            this.LicenceType = SysFramework.Tools.SysMVPCommon.LicType.PRO;
            this.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.Name = "Form1";
            this.NoPreviewAvailablePath = ((System.Drawing.Image)(resources.GetObject("$this.NoPreviewAvailablePath")));
            this.ProVersion = true;
            this.SaveScanResult = true;
            this.ScanTypeFilter = "EDB";
            this.ShowExNavigationCalendarPanel = true;
            this.ShowExNavigationContactsPanel = true;
            this.ShowExNavigationFolderListPanel = true;
            this.ShowExNavigationJournalPanel = true;
            this.ShowExNavigationNotesPanel = true;
            this.ShowExNavigationSearchPanel = true;
            this.ShowExportOption = true;
            this.StepImagePath = ((System.Drawing.Image)(resources.GetObject("$this.StepImagePath")));
            this.Text = "   - FREEWARE";
            this.UpgradeToProInFileManu = false;
            this.UpgradeToProLink = "";
            this.UpgradeToProPlusLink = "";
            this.UseNewExportComponent = true;
            this.ResumeLayout(false);

        }
       
        #endregion
    }
}
