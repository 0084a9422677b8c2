using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Creates the controls that the fields in SearchUserControl.cs name and wires the handlers
        /// that the other parts of the class define for them. The fields, components and Dispose
        /// are declared in the other parts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new SelriVel.Tools.SearchUI.Classes.NonFlickerSplitContainer();
            this.tableLayoutLeftPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblSearch = new System.Windows.Forms.Label();
            this.toolStripSearch = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.startSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeSearchResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSavedSearchResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSearchResultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOpenSavedSearchResults = new System.Windows.Forms.ToolStripButton();
            this.btnSaveSearchResult = new System.Windows.Forms.ToolStripButton();
            this.btnCloseSearchResults = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAutoPreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSearchSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtn_AddKeywords = new System.Windows.Forms.ToolStripButton();
            this.tabControl_Search = new System.Windows.Forms.TabControl();
            this.tabPage_GeneralSearch = new System.Windows.Forms.TabPage();
            this.pnlGlobalFilter = new System.Windows.Forms.Panel();
            this.txtSearchString = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.Combx_GlobalConjection = new System.Windows.Forms.ComboBox();
            this.btnExpandQueryBuilder = new System.Windows.Forms.Button();
            this.btnStopCurrentSearch = new System.Windows.Forms.Button();
            this.tabPage_PreDefined = new System.Windows.Forms.TabPage();
            this.PreDefinedSearchUserControl = new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch();
            this.tabPage_AdvanceSearch = new System.Windows.Forms.TabPage();
            this.AdvanceSearchUserControl = new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch();
            this.tabPage_Proximity = new System.Windows.Forms.TabPage();
            this.proximitySearch1 = new SelriVel.Tools.SearchUI.UserControls.ProximitySearch();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.pnlSearchResult = new System.Windows.Forms.Panel();
            this.CustomTabSearchResult = new System.Windows.Forms.TabControl();
            this.lblNoResult = new System.Windows.Forms.Label();
            this.btnSearchProgress = new System.Windows.Forms.Button();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.lblFoundItems_ = new System.Windows.Forms.Label();
            this.lblFoundItems = new System.Windows.Forms.Label();
            this.lblLoadingResultCount = new System.Windows.Forms.Label();
            this.lblProcessing = new System.Windows.Forms.Label();
            this.pictureBoxProgressIndicator = new System.Windows.Forms.PictureBox();
            this.lblStartIndex = new System.Windows.Forms.Label();
            this.lblEndIndex = new System.Windows.Forms.Label();
            this.checkAllItem = new System.Windows.Forms.CheckBox();
            this.backgroundWorkerStartSearch = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerOpenSavedResult = new System.ComponentModel.BackgroundWorker();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutLeftPanel.SuspendLayout();
            this.toolStripSearch.SuspendLayout();
            this.tabControl_Search.SuspendLayout();
            this.tabPage_GeneralSearch.SuspendLayout();
            this.pnlGlobalFilter.SuspendLayout();
            this.pnlSearchResult.SuspendLayout();
            this.pnlSettings.SuspendLayout();
            this.SuspendLayout();
            //
            // splitContainer1: the search and the results on the left, the preview on the right
            //
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutLeftPanel);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 600);
            this.splitContainer1.SplitterDistance = 480;
            //
            // tableLayoutLeftPanel: title, tool strip, search tabs (row 2), query builder (row 3), results
            //
            this.tableLayoutLeftPanel.ColumnCount = 1;
            this.tableLayoutLeftPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutLeftPanel.Controls.Add(this.lblSearch, 0, 0);
            this.tableLayoutLeftPanel.Controls.Add(this.toolStripSearch, 0, 1);
            this.tableLayoutLeftPanel.Controls.Add(this.tabControl_Search, 0, 2);
            this.tableLayoutLeftPanel.Controls.Add(this.pnlFilter, 0, 3);
            this.tableLayoutLeftPanel.Controls.Add(this.pnlSearchResult, 0, 4);
            this.tableLayoutLeftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutLeftPanel.Name = "tableLayoutLeftPanel";
            this.tableLayoutLeftPanel.RowCount = 5;
            this.tableLayoutLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 190F));
            this.tableLayoutLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent));
            this.tableLayoutLeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            //
            // lblSearch
            //
            this.lblSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSearch.Click += new System.EventHandler(this.lblSearch_Click);
            //
            // toolStripSearch
            //
            this.toolStripSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripSearch.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSearch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.toolStripSeparator1,
            this.btnOpenSavedSearchResults,
            this.btnSaveSearchResult,
            this.btnCloseSearchResults,
            this.toolStripSeparator2,
            this.toolStripButtonAutoPreview,
            this.toolStripSeparator3,
            this.toolStripButtonSearchSettings,
            this.toolStripSeparator4,
            this.toolStripBtn_AddKeywords});
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSearch_ItemClicked);
            //
            // toolStripDropDownButton1: the search menu
            //
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startSearchToolStripMenuItem,
            this.stopSearchToolStripMenuItem,
            this.closeSearchResultsToolStripMenuItem,
            this.openSavedSearchResultsToolStripMenuItem,
            this.saveSearchResultToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Text = "Search";
            this.startSearchToolStripMenuItem.Name = "startSearchToolStripMenuItem";
            this.startSearchToolStripMenuItem.Click += new System.EventHandler(this.startSearchToolStripMenuItem_Click);
            this.stopSearchToolStripMenuItem.Name = "stopSearchToolStripMenuItem";
            this.stopSearchToolStripMenuItem.Click += new System.EventHandler(this.stopSearchToolStripMenuItem_Click);
            this.closeSearchResultsToolStripMenuItem.Name = "closeSearchResultsToolStripMenuItem";
            this.closeSearchResultsToolStripMenuItem.Click += new System.EventHandler(this.closeSearchResultsToolStripMenuItem_Click);
            this.openSavedSearchResultsToolStripMenuItem.Name = "openSavedSearchResultsToolStripMenuItem";
            this.openSavedSearchResultsToolStripMenuItem.Click += new System.EventHandler(this.btnOpenSavedResult_Click);
            this.saveSearchResultToolStripMenuItem.Name = "saveSearchResultToolStripMenuItem";
            this.saveSearchResultToolStripMenuItem.Click += new System.EventHandler(this.btnSaveResult_Click);
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.btnSaveResultAs_Click);
            //
            // tool strip buttons
            //
            this.btnOpenSavedSearchResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnOpenSavedSearchResults.Name = "btnOpenSavedSearchResults";
            this.btnOpenSavedSearchResults.Click += new System.EventHandler(this.btnOpenSavedResult_Click);
            this.btnSaveSearchResult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSaveSearchResult.Name = "btnSaveSearchResult";
            this.btnSaveSearchResult.Click += new System.EventHandler(this.btnSaveResult_Click);
            this.btnCloseSearchResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCloseSearchResults.Name = "btnCloseSearchResults";
            this.btnCloseSearchResults.Click += new System.EventHandler(this.closeSearchResultsToolStripMenuItem_Click);
            this.toolStripButtonAutoPreview.Name = "toolStripButtonAutoPreview";
            this.toolStripButtonAutoPreview.Click += new System.EventHandler(this.toolStripButtonAutoPreview_Click);
            this.toolStripButtonSearchSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonSearchSettings.Name = "toolStripButtonSearchSettings";
            this.toolStripButtonSearchSettings.Click += new System.EventHandler(this.toolStripButtonSearchSettings_Click);
            this.toolStripBtn_AddKeywords.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripBtn_AddKeywords.Name = "toolStripBtn_AddKeywords";
            this.toolStripBtn_AddKeywords.Click += new System.EventHandler(this.toolStripBtn_AddKeywords_Click);
            //
            // tabControl_Search: general, predefined, advance and proximity search
            //
            this.tabControl_Search.Controls.Add(this.tabPage_GeneralSearch);
            this.tabControl_Search.Controls.Add(this.tabPage_PreDefined);
            this.tabControl_Search.Controls.Add(this.tabPage_AdvanceSearch);
            this.tabControl_Search.Controls.Add(this.tabPage_Proximity);
            this.tabControl_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Search.Name = "tabControl_Search";
            this.tabControl_Search.SelectedIndex = 0;
            this.tabControl_Search.SelectedIndexChanged += new System.EventHandler(this.tabControl_Search_SelectedIndexChanged);
            this.tabControl_Search.Resize += new System.EventHandler(this.tabControl_Search_Resize);
            //
            // tabPage_GeneralSearch
            //
            this.tabPage_GeneralSearch.Controls.Add(this.pnlGlobalFilter);
            this.tabPage_GeneralSearch.Name = "tabPage_GeneralSearch";
            this.tabPage_GeneralSearch.Click += new System.EventHandler(this.control_Click);
            //
            // pnlGlobalFilter: the general search box
            //
            this.pnlGlobalFilter.Controls.Add(this.txtSearchString);
            this.pnlGlobalFilter.Controls.Add(this.btnSearch);
            this.pnlGlobalFilter.Controls.Add(this.btnStopCurrentSearch);
            this.pnlGlobalFilter.Controls.Add(this.Combx_GlobalConjection);
            this.pnlGlobalFilter.Controls.Add(this.btnExpandQueryBuilder);
            this.pnlGlobalFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGlobalFilter.Name = "pnlGlobalFilter";
            this.pnlGlobalFilter.Size = new System.Drawing.Size(460, 66);
            this.pnlGlobalFilter.Click += new System.EventHandler(this.control_Click);
            this.txtSearchString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchString.Location = new System.Drawing.Point(6, 8);
            this.txtSearchString.Name = "txtSearchString";
            this.txtSearchString.Size = new System.Drawing.Size(340, 20);
            this.txtSearchString.TextChanged += new System.EventHandler(this.txtSearchString_TextChanged);
            this.txtSearchString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearchString_KeyPress);
            this.txtSearchString.Enter += new System.EventHandler(this.SearchPanel_Select);
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Location = new System.Drawing.Point(352, 6);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(100, 24);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnStopCurrentSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStopCurrentSearch.Location = new System.Drawing.Point(352, 6);
            this.btnStopCurrentSearch.Name = "btnStopCurrentSearch";
            this.btnStopCurrentSearch.Size = new System.Drawing.Size(100, 24);
            this.btnStopCurrentSearch.Text = "Stop";
            this.btnStopCurrentSearch.Visible = false;
            this.btnStopCurrentSearch.Click += new System.EventHandler(this.stopSearchToolStripMenuItem_Click);
            this.Combx_GlobalConjection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combx_GlobalConjection.Enabled = false;
            this.Combx_GlobalConjection.Location = new System.Drawing.Point(6, 36);
            this.Combx_GlobalConjection.Name = "Combx_GlobalConjection";
            this.Combx_GlobalConjection.Size = new System.Drawing.Size(80, 21);
            this.btnExpandQueryBuilder.Location = new System.Drawing.Point(92, 35);
            this.btnExpandQueryBuilder.Name = "btnExpandQueryBuilder";
            this.btnExpandQueryBuilder.Size = new System.Drawing.Size(24, 23);
            this.btnExpandQueryBuilder.Click += new System.EventHandler(this.btnExpandQueryBuilder_Click);
            //
            // tabPage_PreDefined
            //
            this.tabPage_PreDefined.Controls.Add(this.PreDefinedSearchUserControl);
            this.tabPage_PreDefined.Name = "tabPage_PreDefined";
            this.PreDefinedSearchUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PreDefinedSearchUserControl.Name = "PreDefinedSearchUserControl";
            this.PreDefinedSearchUserControl.StartSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch.StartSearchClickedDeleagte(this.PreDefinedSearchUserControl_StartSearchClickedEvent);
            this.PreDefinedSearchUserControl.StopSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch.StopSearchClickedDelegate(this.PreDefinedSearchUserControl_StopSearchClickedEvent);
            this.PreDefinedSearchUserControl.SetHighlightingColorToParentControlEvent += new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch.SetHighlightingColorToParentControlDelegate(this.PreDefinedSearchUserControl_SetHighlightingColorToParentControlEvent);
            this.PreDefinedSearchUserControl.GetSearchFolderIdsForPreDefinedSearchEvent += new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch.GetSearchFolderIdsForPreDefinedSearchDelegate(this.PreDefinedSearchUserControl_GetSearchFolderIdsForPreDefinedSearchEvent);
            this.PreDefinedSearchUserControl.GetFieldsToSearchInEvent += new SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch.GetFieldsToSearchInDelegate(this.PreDefinedSearchUserControl_GetFieldsToSearchInEvent);
            //
            // tabPage_AdvanceSearch
            //
            this.tabPage_AdvanceSearch.Controls.Add(this.AdvanceSearchUserControl);
            this.tabPage_AdvanceSearch.Name = "tabPage_AdvanceSearch";
            this.AdvanceSearchUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvanceSearchUserControl.Name = "AdvanceSearchUserControl";
            this.AdvanceSearchUserControl.SetHighlightingColorToParentControlEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.SetHighlightingColorToParentControlDelegate(this.AdvanceSearchUserControl_SetHighlightingColorToParentControlEvent);
            this.AdvanceSearchUserControl.ControlUnExpandedEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.ControlUnExpandedDelegate(this.AdvanceSearchUserControl_ControlUnExpandedEvent);
            this.AdvanceSearchUserControl.ControlExpandedEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.ControlExpandedDelegate(this.AdvanceSearchUserControl_ControlExpandedEvent);
            this.AdvanceSearchUserControl.StartSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.StartSearchClickedDelegate(this.AdvanceSearchUserControl_StartSearchClickedEvent);
            this.AdvanceSearchUserControl.StopSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.StopSearchClickedDelegate(this.AdvanceSearchUserControl_StopSearchClickedEvent);
            this.AdvanceSearchUserControl.GetSearchFolderIDsEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.GetSearchFolderIDsDelegate(this.AdvanceSearchUserControl_GetSearchFolderIDsEvent);
            this.AdvanceSearchUserControl.GetProperFieldNameEvent += new SelriVel.Tools.SearchUI.UserControls.AdvanceSearch.GetProperFieldNameDelegate(this.AdvanceSearchUserControl_GetProperFieldNameEvent);
            //
            // tabPage_Proximity
            //
            this.tabPage_Proximity.Controls.Add(this.proximitySearch1);
            this.tabPage_Proximity.Name = "tabPage_Proximity";
            this.proximitySearch1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proximitySearch1.Name = "proximitySearch1";
            this.proximitySearch1.StartSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.ProximitySearch.StartSearchClickedDelegate(this.proximitySearch1_StartSearchClickedEvent);
            this.proximitySearch1.StopSearchClickedEvent += new SelriVel.Tools.SearchUI.UserControls.ProximitySearch.StopSearchClickedDelegate(this.proximitySearch1_StopSearchClickedEvent);
            this.proximitySearch1.Load += new System.EventHandler(this.proximitySearch1_Load);
            //
            // pnlFilter: holds the query builder (FiltersUserControl) added at run time
            //
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(460, 120);
            this.pnlFilter.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFilter_Paint);
            //
            // pnlSearchResult: the result tabs under a line with the found count
            //
            this.pnlSearchResult.Controls.Add(this.CustomTabSearchResult);
            this.pnlSearchResult.Controls.Add(this.lblNoResult);
            this.pnlSearchResult.Controls.Add(this.btnSearchProgress);
            this.pnlSearchResult.Controls.Add(this.pnlSettings);
            this.pnlSearchResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSearchResult.Name = "pnlSearchResult";
            this.pnlSearchResult.SizeChanged += new System.EventHandler(this.pnlSearchResult_SizeChanged);
            this.pnlSearchResult.Enter += new System.EventHandler(this.SearchPanel_DeSelect);
            this.CustomTabSearchResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CustomTabSearchResult.Name = "CustomTabSearchResult";
            this.CustomTabSearchResult.SelectedIndexChanged += new System.EventHandler(this.CustomTabSearchResult_SelectedIndexChanged);
            this.lblNoResult.AutoSize = true;
            this.lblNoResult.Location = new System.Drawing.Point(180, 60);
            this.lblNoResult.Name = "lblNoResult";
            this.lblNoResult.Visible = false;
            this.btnSearchProgress.Location = new System.Drawing.Point(180, 90);
            this.btnSearchProgress.Name = "btnSearchProgress";
            this.btnSearchProgress.Size = new System.Drawing.Size(100, 24);
            this.btnSearchProgress.Visible = false;
            this.btnSearchProgress.Click += new System.EventHandler(this.btnSearchProgress_Click);
            //
            // pnlSettings: result caption, found count, loading and paging labels, check-all box
            //
            this.pnlSettings.Controls.Add(this.checkAllItem);
            this.pnlSettings.Controls.Add(this.lblEndIndex);
            this.pnlSettings.Controls.Add(this.lblStartIndex);
            this.pnlSettings.Controls.Add(this.pictureBoxProgressIndicator);
            this.pnlSettings.Controls.Add(this.lblProcessing);
            this.pnlSettings.Controls.Add(this.lblLoadingResultCount);
            this.pnlSettings.Controls.Add(this.lblFoundItems);
            this.pnlSettings.Controls.Add(this.lblFoundItems_);
            this.pnlSettings.Controls.Add(this.lblResult);
            this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(460, 24);
            this.lblResult.AutoSize = true;
            this.lblResult.Location = new System.Drawing.Point(4, 5);
            this.lblResult.Name = "lblResult";
            this.lblFoundItems_.AutoSize = true;
            this.lblFoundItems_.Location = new System.Drawing.Point(70, 5);
            this.lblFoundItems_.Name = "lblFoundItems_";
            this.lblFoundItems_.Visible = false;
            this.lblFoundItems.AutoSize = true;
            this.lblFoundItems.Location = new System.Drawing.Point(150, 5);
            this.lblFoundItems.Name = "lblFoundItems";
            this.lblFoundItems.Visible = false;
            this.lblLoadingResultCount.AutoSize = true;
            this.lblLoadingResultCount.Location = new System.Drawing.Point(70, 5);
            this.lblLoadingResultCount.Name = "lblLoadingResultCount";
            this.lblLoadingResultCount.Visible = false;
            this.lblProcessing.AutoSize = true;
            this.lblProcessing.Location = new System.Drawing.Point(70, 5);
            this.lblProcessing.Name = "lblProcessing";
            this.lblProcessing.Visible = false;
            this.pictureBoxProgressIndicator.Location = new System.Drawing.Point(220, 4);
            this.pictureBoxProgressIndicator.Name = "pictureBoxProgressIndicator";
            this.pictureBoxProgressIndicator.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxProgressIndicator.Visible = false;
            this.lblStartIndex.AutoSize = true;
            this.lblStartIndex.Location = new System.Drawing.Point(250, 5);
            this.lblStartIndex.Name = "lblStartIndex";
            this.lblEndIndex.AutoSize = true;
            this.lblEndIndex.Location = new System.Drawing.Point(290, 5);
            this.lblEndIndex.Name = "lblEndIndex";
            this.checkAllItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkAllItem.AutoSize = true;
            this.checkAllItem.Location = new System.Drawing.Point(370, 4);
            this.checkAllItem.Name = "checkAllItem";
            this.checkAllItem.Visible = false;
            this.checkAllItem.CheckedChanged += new System.EventHandler(this.checkAllItem_CheckedChanged);
            //
            // background workers
            //
            this.backgroundWorkerStartSearch.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerStartSearch_DoWork);
            this.backgroundWorkerStartSearch.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerStartSearch_RunWorkerCompleted);
            this.bgWorkerOpenSavedResult.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerOpenSavedResult_DoWork);
            this.bgWorkerOpenSavedResult.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerOpenSavedResult_RunWorkerCompleted);
            //
            // SearchUserControl
            //
            this.Controls.Add(this.splitContainer1);
            this.Name = "SearchUserControl";
            this.Size = new System.Drawing.Size(1000, 600);
            this.Load += new System.EventHandler(this.SearchUserControl_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutLeftPanel.ResumeLayout(false);
            this.tableLayoutLeftPanel.PerformLayout();
            this.toolStripSearch.ResumeLayout(false);
            this.toolStripSearch.PerformLayout();
            this.tabControl_Search.ResumeLayout(false);
            this.tabPage_GeneralSearch.ResumeLayout(false);
            this.pnlGlobalFilter.ResumeLayout(false);
            this.pnlGlobalFilter.PerformLayout();
            this.pnlSearchResult.ResumeLayout(false);
            this.pnlSearchResult.PerformLayout();
            this.pnlSettings.ResumeLayout(false);
            this.pnlSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
