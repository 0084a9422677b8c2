/*
 * Builds a settings screen for mail export: a narrow button column on the left and a content panel
 * on the right, where one group of sub-panels is shown at a time. Each group is built from the
 * child nodes of an XML settings node, matched by each node's name attribute. Sub-panels are
 * created once, cached in fields, and registered in a dictionary shared with the caller, which can
 * read them under the same keys. The XML constructor loads the Exchange or Office 365 group before
 * the button captions are set, because the caption choice depends on which key is registered. Each
 * button click clears the content panel and reloads its group from the cache.
 */
using TORTEZA.ADExchangeManager;
using ExportModule.Classes.Commons;
using static ExportModule.Classes.Commons.ClassObjects;
using SYSLocalLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SysFramework.Tools.SysLabel;
using SysFramework.Tools.SysPanel;
using SysFramework.Tools.SysTextBox;
using SysFramework.Tools.SysTableLayout;
using SysFramework.Tools.SysGroupBox;
using SysFramework.Tools.SysComboBox;
using SysFramework.Tools.SysCheckBox;
using SysFramework.Tools.SysButton;
using SysFramework.Tools.SysRadioButton;
using ExportModule.Settings;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Hosts an Exchange or Office 365 connection panel alongside date range and category filters;
    /// which ones appear depends only on the XML passed in.
    /// </summary>
    public class LiveExchangeExportControl : UserControl
    {
        private SysPanel sysPanel3;
        /// <summary>
        /// Its direct children are walked by every load method, so each button rebuilds from the
        /// same node list.
        /// </summary>
        private System.Xml.XmlNode m_xmlNode;
        /// <summary>
        /// Keys are the name-attribute values, such as "LiveExchangeControl" or "DateRangeControl",
        /// and the values are the cached sub-panel instances.
        /// </summary>
        private Dictionary<string, object> controlList;
        /// <summary>
        /// These sub-panel fields stay null until their group is first loaded. After that the same
        /// instance is detached and re-added on each switch.
        /// </summary>
        private BatesNumberControl objBatesNumberCtrl;
        private DateStampControl objDateStampCtrl;
        private PaperMargin objPaperMargine;
        private PaperPreference objPaperPreference;
        private LiveExchange objLiveExchange;
        private O365ImpersonationControl objOffice365Control;
        private DateRangeControl ObjDateRange;
        private CategoryControl objCategories;
        private SysCheckBox sysChkInternetHeader;
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the check in
        /// Dispose skips it.
        /// </summary>
        private IContainer components;
        private SysPanel sysPnlMain;
        private SysTableLayoutPanel sysTblPnlMain;
        private SysPanel sysPnlBtns;
        private SysButton sysBtnPageLayout;
        private SysPanel sysPnlCtrls;
        private SysButton sysBtnGeneralSettings;

        /// <summary>
        /// Write-only property that forwards to the page-layout button caption, used by the label
        /// setup.
        /// </summary>
        internal string sysBtnPageLayoutText
        {
            set
            {
                sysBtnPageLayout.Text = value;
            }
        }

        internal string sysBtnGeneralSettingsText
        {
            set
            {
                sysBtnGeneralSettings.Text = value;
            }
        }

        /// <summary>
        /// With this constructor controlList stays null, so the ContainsKey call in the label setup
        /// throws and is swallowed, and both buttons keep their designer captions.
        /// </summary>
        public LiveExchangeExportControl()
        { 
            sysPanel3 = new SysPanel();
            InitializeComponent();
            InitializeLiveExchangeExportControlLabelsFromResourceFile();
        }

        /// <summary>
        /// The caller's dictionary is stored as-is, so every sub-panel registered here is visible
        /// to the caller under its key.
        /// </summary>
        public LiveExchangeExportControl(System.Xml.XmlNode xml, ref Dictionary<string, object> controlList)
        {
            sysPanel3 = new SysPanel();
            m_xmlNode = xml;
            this.controlList = controlList;
            InitializeComponent();
            // Must run before the label setup, so that "LiveExchangeControl" is already in
            // controlList when the page-layout button caption is chosen.
            LoadLiveExchangeControls();
            InitializeLiveExchangeExportControlLabelsFromResourceFile();
        }

        /// <summary>
        /// Wired to the General Settings button in InitializeComponent.
        /// </summary>
        private void sysBtnGeneralSettings_Click(object sender, EventArgs e)
        {
            // Clearing only detaches the sub-panels. The cached instances survive, so values the
            // user entered are kept when switching back.
            this.sysPnlCtrls.Controls.Clear();
            LoadGeneralControls();
        }

        /// <summary>
        /// Builds only the node types named in the XML. If neither filter node is present, the
        /// panel is left empty.
        /// </summary>
        private void LoadGeneralControls()
        {
            // Enumerating an XmlNode visits its direct children in document order; a non-element
            // child such as an XML comment has no attributes and also throws on the next line.
            foreach (System.Xml.XmlNode node in m_xmlNode)
            {                
                // Every child node must carry the name attribute; a node without it throws here,
                // and nothing in this method catches it.
                if (node.Attributes[XMLDoc.m_strAttribName].Value == "DateRangeControl")
                {
                    // Created once and reused on later clicks. The later ContainsKey guard
                    // prevents a duplicate-key exception if the shared list already holds the key.
                    if (ObjDateRange == null)
                    {
                        ObjDateRange = new DateRangeControl(node);
                        ObjDateRange.Location = new System.Drawing.Point(3, 14);
                        // Narrows the date range panel by 22 pixels and keeps its height so it
                        // fits the right-hand column.
                        ObjDateRange.Size = new System.Drawing.Size(ObjDateRange.Size.Width - 22, ObjDateRange.Size.Height);

                        if (!controlList.ContainsKey("DateRangeControl"))
                        {
                            controlList.Add("DateRangeControl", ObjDateRange);
                        }
                    }

                    //It is used for Live Exchange and O365
                    if (controlList.ContainsKey("LiveExchangeControl"))
                    {
                        // The caption is re-evaluated on every general load; if neither key is
                        // registered, it keeps its current text.
                        sysBtnPageLayout.Text = "Exchange Settings";
                    }
                    else if (controlList.ContainsKey("Office365Control"))
                    {
                        sysBtnPageLayout.Text = ResourceStrManager.GetString("LIVEEXCHANGEEXPORTCONTROL_SYSBTNPAGELAYOUT", Strings.AppLanguage);
                    }
                    // If the XML holds two DateRangeControl nodes, the instance built from the
                    // first is added again for the second, and the second node is never read.
                    this.sysPnlCtrls.Controls.Add(ObjDateRange);
                }

                // Checked independently of the date range test, so one pass can add both filters;
                // a node's name matches at most one of them.
                if (node.Attributes[XMLDoc.m_strAttribName].Value == "CategoriesFilterControl")
                {
                    if (objCategories == null)
                    {
                        objCategories = new CategoryControl(node);
                        // The y of 140 places the category filter below the date range, which
                        // starts at y 14.
                        objCategories.Location = new System.Drawing.Point(3, 140);
                        // Shrinks the category panel by 120 pixels in width and 10 in height to
                        // fit beside the button column.
                        objCategories.Size = new System.Drawing.Size(objCategories.Size.Width - 120, objCategories.Size.Height - 10);

                        if (!controlList.ContainsKey("CategoriesFilterControl"))
                        {
                            controlList.Add("CategoriesFilterControl", objCategories);
                        }
                    }

                    //It is used for Live Exchange and O365
                    if (controlList.ContainsKey("LiveExchangeControl"))
                    {
                        sysBtnPageLayout.Text = "Exchange Settings";
                    }
                    else if (controlList.ContainsKey("Office365Control"))
                    {
                        sysBtnPageLayout.Text = ResourceStrManager.GetString("LIVEEXCHANGEEXPORTCONTROL_SYSBTNPAGELAYOUT", Strings.AppLanguage);
                    }

                    this.sysPnlCtrls.Controls.Add(objCategories);

                }
            }
        }

        /// <summary>
        /// Writes a static setting, so the choice applies to every export that reads
        /// GeneralSettings, not just this panel.
        /// </summary>
        private void sysChkInternetHeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sysChkInternetHeader.Checked)
                {
                    GeneralSettings.m_bInternetMessageHeader = true;
                }
                else
                {
                    GeneralSettings.m_bInternetMessageHeader = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wired to the page-layout button, whose caption reads "Exchange Settings" or the
        /// localized text, depending on which connection node was loaded.
        /// </summary>
        private void sysBtnPageLayout_Click(object sender, EventArgs e)
        {
            // Both the date range and the connection panels sit at point (3, 14), so without this
            // clear the Exchange panel would be drawn over the date range.
            this.sysPnlCtrls.Controls.Clear();
            LoadLiveExchangeControls();
        }

        /// <summary>
        /// Exceptions are swallowed. A failing node ends the loop early, leaving whatever was added
        /// so far and no error shown.
        /// </summary>
        private void LoadLiveExchangeControls()
        {
            try
            {
                foreach (System.Xml.XmlNode node in m_xmlNode)
                {
                    // A node is either LiveExchange or Office365. The caption follows whichever
                    // kind was seen last in document order.
                    if (node.Attributes[XMLDoc.m_strAttribName].Value == "LiveExchangeControl")
                    {
                        if (objLiveExchange == null)
                        {
                            objLiveExchange = new LiveExchange(node);
                            objLiveExchange.Location = new System.Drawing.Point(3, 14);
                            // Trims 110 pixels of width and 20 of height. The Office 365 branch
                            // trims only the width.
                            objLiveExchange.Size = new System.Drawing.Size(objLiveExchange.Size.Width - 110, objLiveExchange.Size.Height - 20);

                            // The key may already exist from another panel sharing the same
                            // dictionary; Add would throw on a duplicate.
                            if (!controlList.ContainsKey("LiveExchangeControl"))
                            {
                                controlList.Add("LiveExchangeControl", objLiveExchange);
                            }
                        }

                        // A fixed English caption, not taken from the resource file, unlike the
                        // Office 365 branch.
                        sysBtnPageLayout.Text = "Exchange Settings";
                        this.sysPnlCtrls.Controls.Add(objLiveExchange);
                    }
                    else if (node.Attributes[XMLDoc.m_strAttribName].Value == "Office365Control")
                    {
                        if (objOffice365Control == null)
                        {
                            objOffice365Control = new O365ImpersonationControl(node);
                            objOffice365Control.Location = new System.Drawing.Point(3, 14);
                            objOffice365Control.Size = new System.Drawing.Size(objOffice365Control.Size.Width - 110, objOffice365Control.Size.Height);
                            
                            if (!controlList.ContainsKey("Office365Control"))
                            {
                                controlList.Add("Office365Control", objOffice365Control);
                            }
                        }
                        // The localized caption for the Office 365 case, fetched with the
                        // application's current language.
                        sysBtnPageLayout.Text = ResourceStrManager.GetString("LIVEEXCHANGEEXPORTCONTROL_SYSBTNPAGELAYOUT", Strings.AppLanguage);
                        this.sysPnlCtrls.Controls.Add(objOffice365Control);
                    }
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Follows the same clear-then-load pattern as the other handlers, for the Bates number
        /// panel.
        /// </summary>
        private void sysBtnBatesNumber_Click(object sender, EventArgs e)
        {
            this.sysPnlCtrls.Controls.Clear();
            LoadBatesNumberControls();
        }

        private void LoadBatesNumberControls()
        {
            // There is no try block here, so a node without the name attribute throws out to the
            // click handler.
            foreach (System.Xml.XmlNode node in m_xmlNode)
            {
                if (node.Attributes[XMLDoc.m_strAttribName].Value == "BatesNumberFormat")
                {

                    if (objBatesNumberCtrl == null)
                    {
                        // Receives the whole settings node as well as its own node, unlike the
                        // other sub-panels.
                        objBatesNumberCtrl = new BatesNumberControl(node, m_xmlNode);
                        // Only the location is set; the Bates panel keeps its own size.
                        objBatesNumberCtrl.Location = new System.Drawing.Point(3, 14);

                        if (!controlList.ContainsKey("BatesNumberFormat"))
                        {
                            controlList.Add("BatesNumberFormat", objBatesNumberCtrl);
                        }
                    }
                    this.sysPnlCtrls.Controls.Add(objBatesNumberCtrl);
                }
            }
        }

        /// <summary>
        /// The caption depends on what controlList holds at call time, so calling this before
        /// LoadLiveExchangeControls gives the localized caption even for Live Exchange.
        /// </summary>
        public void InitializeLiveExchangeExportControlLabelsFromResourceFile()
        {
            // The resource manager is static and built only on first use, so later instances reuse
            // the first one's namespace and assembly.
            if (ClassObjects.ResourceStrManager == null)
                ClassObjects.ResourceStrManager = new ClassResourceManager(this.GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);

            try
            { 
                // Mirrors the caption rule in the load methods: the fixed "Exchange Settings" text
                // when LiveExchange is registered, otherwise the localized string.
                if (controlList.ContainsKey("LiveExchangeControl"))
                {
                    sysBtnPageLayoutText = "Exchange Settings";
                }
                else
                {
                    sysBtnPageLayoutText = ResourceStrManager.GetString("LIVEEXCHANGEEXPORTCONTROL_SYSBTNPAGELAYOUT", Strings.AppLanguage);
                }

                // Always localized; only the page-layout caption has the fixed-text case.
                sysBtnGeneralSettingsText = ResourceStrManager.GetString("LIVEEXCHANGEEXPORTCONTROL_SYSBTNGENERALSETTINGS", Strings.AppLanguage);
            }
            catch (Exception)
            { }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here. Cached sub-panels that are not
            // currently parented to sysPnlCtrls are not disposed by this control.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sysPnlMain = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysTblPnlMain = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.sysPnlBtns = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysBtnGeneralSettings = new SysFramework.Tools.SysButton.SysButton();
            this.sysBtnPageLayout = new SysFramework.Tools.SysButton.SysButton();
            this.sysPnlCtrls = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysPnlMain.SuspendLayout();
            this.sysTblPnlMain.SuspendLayout();
            this.sysPnlBtns.SuspendLayout();
            this.SuspendLayout();
            //
            //sysPnlMain
            //
            this.sysPnlMain.Controls.Add(this.sysTblPnlMain);
            this.sysPnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPnlMain.DoubleBuffer = false;
            this.sysPnlMain.IsCurledEdge = false;
            this.sysPnlMain.Location = new System.Drawing.Point(0, 0);
            this.sysPnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.sysPnlMain.Movable = false;
            this.sysPnlMain.Name = "sysPnlMain";
            this.sysPnlMain.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.LockEdit;
            this.sysPnlMain.Size = new System.Drawing.Size(758, 408);
            this.sysPnlMain.TabIndex = 0;
            //
            //sysTblPnlMain
            //
            this.sysTblPnlMain.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.sysTblPnlMain.ColumnCount = 2;
            this.sysTblPnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17f));
            this.sysTblPnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 83f));
            this.sysTblPnlMain.Controls.Add(this.sysPnlBtns, 0, 0);
            this.sysTblPnlMain.Controls.Add(this.sysPnlCtrls, 1, 0);
            this.sysTblPnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTblPnlMain.Location = new System.Drawing.Point(0, 0);
            this.sysTblPnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.sysTblPnlMain.Name = "sysTblPnlMain";
            this.sysTblPnlMain.RowCount = 1;
            this.sysTblPnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.sysTblPnlMain.Size = new System.Drawing.Size(758, 408);
            this.sysTblPnlMain.TabIndex = 0;
            //
            //sysPnlBtns
            //
            this.sysPnlBtns.Controls.Add(this.sysBtnGeneralSettings);
            this.sysPnlBtns.Controls.Add(this.sysBtnPageLayout);
            this.sysPnlBtns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPnlBtns.DoubleBuffer = false;
            this.sysPnlBtns.IsCurledEdge = false;
            this.sysPnlBtns.Location = new System.Drawing.Point(1, 1);
            this.sysPnlBtns.Margin = new System.Windows.Forms.Padding(0);
            this.sysPnlBtns.Movable = false;
            this.sysPnlBtns.Name = "sysPnlBtns";
            this.sysPnlBtns.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.LockEdit;
            this.sysPnlBtns.Size = new System.Drawing.Size(120, 406);
            this.sysPnlBtns.TabIndex = 0;
            //
            //sysBtnGeneralSettings
            //
            this.sysBtnGeneralSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnGeneralSettings.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.sysBtnGeneralSettings.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysBtnGeneralSettings.Location = new System.Drawing.Point(4, 66);
            this.sysBtnGeneralSettings.Name = "sysBtnGeneralSettings";
            this.sysBtnGeneralSettings.Size = new System.Drawing.Size(116, 23);
            this.sysBtnGeneralSettings.TabIndex = 2;
            this.sysBtnGeneralSettings.Text = "General Settings";
            this.sysBtnGeneralSettings.UseVisualStyleBackColor = true;
            this.sysBtnGeneralSettings.Click += new System.EventHandler(this.sysBtnGeneralSettings_Click);
            //
            //sysBtnPageLayout
            //
            this.sysBtnPageLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnPageLayout.Font = new System.Drawing.Font("Segoe UI", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.sysBtnPageLayout.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysBtnPageLayout.Location = new System.Drawing.Point(4, 28);
            this.sysBtnPageLayout.Name = "sysBtnPageLayout";
            this.sysBtnPageLayout.Size = new System.Drawing.Size(116, 23);
            this.sysBtnPageLayout.TabIndex = 0;
            this.sysBtnPageLayout.Text = "Exchange Settings";
            this.sysBtnPageLayout.UseVisualStyleBackColor = true;
            this.sysBtnPageLayout.Click += new System.EventHandler(this.sysBtnPageLayout_Click);
            //
            //sysPnlCtrls
            //
            this.sysPnlCtrls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPnlCtrls.DoubleBuffer = false;
            this.sysPnlCtrls.IsCurledEdge = false;
            this.sysPnlCtrls.Location = new System.Drawing.Point(122, 1);
            this.sysPnlCtrls.Margin = new System.Windows.Forms.Padding(0);
            this.sysPnlCtrls.Movable = false;
            this.sysPnlCtrls.Name = "sysPnlCtrls";
            this.sysPnlCtrls.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.LockEdit;
            this.sysPnlCtrls.Size = new System.Drawing.Size(635, 406);
            this.sysPnlCtrls.TabIndex = 1;
            //
            //LiveExchangeExportControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.sysPnlMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LiveExchangeExportControl";
            this.Size = new System.Drawing.Size(758, 408);
            this.sysPnlMain.ResumeLayout(false);
            this.sysTblPnlMain.ResumeLayout(false);
            this.sysPnlBtns.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
