/*
 * Provides the shared frame for a search-results view. It builds a two-row layout: the top strip
 * shows a bold found-count header and count, plus remove-duplicates and export buttons, and the
 * lower panel is left for a subclass to fill with its own list. It listens to a
 * DataTableWithPaging for count updates and for completion, moving both onto the UI thread, and
 * reaches the host only through events for progress, previews, result lookup and context menus.
 * The remove-duplicates button's Name doubles as state: a click renames it, which keeps both
 * buttons disabled until Reset restores the name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SysMessagingItems = TORTEZA.SysMessagingItems;
using SysMessagingPreviewList = SysFramework.Widgets.SysMessagingPreviewList;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Constructed with a paging table, the control builds its header; the parameterless
    /// constructor builds nothing, not even the layout.
    /// </summary>
    public class ListViewForResults : UserControl
    {
        /// <summary>
        /// Used as the class label in every error log, as the method name in the constructor's log,
        /// and as the control Name in InitializeComponent.
        /// </summary>
        private const string CLASS_NAME = "ListViewForResults";

        #region properties

        /// <summary>
        /// datatable 
        /// </summary>
        internal DataTableWithPaging m_DataTableWithPaging;

        /// <summary>
        /// Shows the count text passed by the paging table's count event; starts as
        /// TotalItemsFoundCount and Reset blanks it.
        /// </summary>
        private System.Windows.Forms.Label m_lblFoundCount;
        /// <summary>
        /// Caption before the count, looked up by table name so each result type has its own
        /// wording.
        /// </summary>
        private System.Windows.Forms.Label m_lblFoundCountHeader;
        internal System.Windows.Forms.Button m_btnRemoveDuplicates;
        internal System.Windows.Forms.Button m_btnExportSelected;
        #endregion

        #region events&delegates

        //Event to handle Export Selected mails
        public delegate void ExportSelectedBtnClick();
        /// <summary>
        /// Static, so the export button of every instance raises the same subscribers, and handlers
        /// get no hint of which view was clicked.
        /// </summary>
        public static event ExportSelectedBtnClick EventExportBtnClick;

        internal delegate void StartItemPreview(object f_item);
        /// <summary>
        /// These events are raised only through the protected m_On helpers below, which null-check
        /// the event and log any exception a handler throws.
        /// </summary>
        internal event StartItemPreview OnStartItemPreview;

        internal delegate void ShowProcessing(string p_tableName);
        /// <summary>
        /// Paired with OnHideProcessing by table name: shown before a lookup, a first preview or a
        /// duplicate removal, and hidden when the paging table reports completion.
        /// </summary>
        internal event ShowProcessing OnShowProcessing;

        internal delegate void HideProcessing(string p_tableName);
        internal event HideProcessing OnHideProcessing;

        public delegate void requestResultObjectEventHandler(object p_ID, out object p_resultItem);
        /// <summary>
        /// The handler maps the key it is given to the full result object through the out
        /// parameter.
        /// </summary>
        public event requestResultObjectEventHandler OnResultRequest;

        public delegate System.Windows.Forms.ContextMenuStrip requestContextMenuObjEventHandler();
        public event requestContextMenuObjEventHandler OnContextMenuRequest;

        /// <summary>
        /// This class never sets it; subclasses attach it to their grids.
        /// </summary>
        internal System.Windows.Forms.ContextMenuStrip m_GridViewContextMenu { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// constructor to initialize 
        /// </summary>
        public ListViewForResults()
        {

        }

        /// <summary>
        /// constructor to initialize ListViewForResult control
        /// </summary>
        /// <param name="p_dataTableWithPaging"></param>
        public ListViewForResults(DataTableWithPaging p_dataTableWithPaging)
        {
            // Any exception leaves a partly built header and is only logged.
            try
            {
                // Builds the two-row layout before anything is added to pnlControls.
                InitializeComponent();

                // With no table the control keeps the empty layout: no labels, no buttons and no
                // table events, which is why later code null-checks those fields.
                if (p_dataTableWithPaging == null) return;

                m_DataTableWithPaging = p_dataTableWithPaging;
                // These subscriptions feed the count label and the completion handler; nothing
                // here removes them.
                m_DataTableWithPaging.OnUpdateFoundCountString += new DataTableWithPaging.UpdateFoundCountString(DataTableWithPaging_OnUpdateFoundCount);
                m_DataTableWithPaging.OnDataTableUpdateComplete += new DataTableWithPaging.DataTableUpdateComplete(m_DataTableWithPaging_OnDataTableUpdateComplete);

                // set name for table layout pnl
                string tableName = m_DataTableWithPaging.TableName;

                // set name for header panel
                pnlControls.RightToLeft = RightToLeft.Yes;

                // Overrides the Fill docking set in InitializeComponent.
                pnlControls.Dock = DockStyle.Top;

                // Suffixing the table name gives each view's header panel a distinct name.
                pnlControls.Name = ControlNames.panel.ToString() + tableName;

                // initialize remove duplicates button
                m_btnRemoveDuplicates = new System.Windows.Forms.Button();
                // Hidden buttons are still created and wired, so the null checks elsewhere do not
                // depend on these settings.
                if (!MessageClass.ShowRemoveDuplicatesButton)
                    m_btnRemoveDuplicates.Visible = false;
                // This exact Name is the state that btnDeDuplicate_Click and
                // enableBtnRemoveDuplicates test; Reset writes it back.
                m_btnRemoveDuplicates.Name = Convert.ToString(ControlNames.btnRemoveDuplicates);
                setText_btnRemoveDuplicates();

                m_btnRemoveDuplicates.AutoSize = true;
                m_btnRemoveDuplicates.AutoSizeMode = AutoSizeMode.GrowOnly;
                m_btnRemoveDuplicates.AutoEllipsis = true;
                m_btnRemoveDuplicates.FlatStyle = FlatStyle.Flat;
                // Both buttons start disabled and are enabled by the completion handler once the
                // table has finished filling.
                m_btnRemoveDuplicates.Enabled = false;
                m_btnRemoveDuplicates.Dock = DockStyle.Right;
                m_btnRemoveDuplicates.Margin = new Padding(5, 5, 5, 5);
                m_btnRemoveDuplicates.TextAlign = ContentAlignment.MiddleCenter;

                pnlControls.Controls.Add(m_btnRemoveDuplicates);

                //attach event handler
                m_btnRemoveDuplicates.Click += new System.EventHandler(this.btnDeDuplicate_Click);

                // initialize export selected button
                m_btnExportSelected = new System.Windows.Forms.Button();
                if (!MessageClass.ShowExportSelectedButton)
                    m_btnExportSelected.Visible = false;
                m_btnExportSelected.Name = Convert.ToString(ControlNames.btnExportSelected);
                setText_btnExportSelected();

                m_btnExportSelected.AutoSize = true;
                m_btnExportSelected.AutoSizeMode = AutoSizeMode.GrowOnly;
                m_btnExportSelected.FlatStyle = FlatStyle.Flat;
                m_btnExportSelected.ForeColor = Color.Black;

                m_btnExportSelected.Enabled = false;
                m_btnExportSelected.Dock = DockStyle.Right;
                m_btnExportSelected.Margin = new Padding(5, 5, 5, 5);
                m_btnExportSelected.TextAlign = ContentAlignment.MiddleCenter;
                m_btnExportSelected.UseVisualStyleBackColor = true;

                pnlControls.Controls.Add(m_btnExportSelected);

                //attach event handler
                m_btnExportSelected.Click += new System.EventHandler(this.btnExportSelcted_Click);

                m_lblFoundCount = new System.Windows.Forms.Label();

                m_lblFoundCount.TextAlign = ContentAlignment.MiddleCenter;
                m_lblFoundCount.Name = ControlNames.lblFoundCount.ToString();
                m_lblFoundCount.Text = m_DataTableWithPaging.TotalItemsFoundCount.ToString();

                m_lblFoundCount.Margin = new Padding(5, 5, 5, 5);
                m_lblFoundCount.AutoSize = true;
                m_lblFoundCount.RightToLeft = RightToLeft.No;
                m_lblFoundCount.TextAlign = ContentAlignment.TopLeft;
                // Bold copy of the shared font when one is set, otherwise of this control's own
                // font; the header label below does the same.
                if (MessageClass.m_font != null)
                {
                    m_lblFoundCount.Font = new System.Drawing.Font(MessageClass.m_font, FontStyle.Bold);
                }
                else
                {
                    m_lblFoundCount.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                }
                m_lblFoundCount.Dock = DockStyle.Left;
                pnlControls.Controls.Add(m_lblFoundCount);

                m_lblFoundCountHeader = new System.Windows.Forms.Label();
                m_lblFoundCountHeader.TextAlign = ContentAlignment.MiddleCenter;
                // Adds the table name so the header label's name differs from the count label's.
                m_lblFoundCountHeader.Name = ControlNames.lblFoundCount.ToString() + "_" + tableName;
                setText_FoundCountHeader();

                m_lblFoundCountHeader.RightToLeft = RightToLeft.No;
                m_lblFoundCountHeader.AutoSize = true;
                m_lblFoundCountHeader.Margin = new Padding(5, 5, 5, 5);
                m_lblFoundCountHeader.TextAlign = ContentAlignment.TopLeft;
                if (MessageClass.m_font != null)
                {
                    m_lblFoundCountHeader.Font = new System.Drawing.Font(MessageClass.m_font, FontStyle.Bold);
                }
                else
                {
                    m_lblFoundCountHeader.Font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                }
                m_lblFoundCountHeader.Dock = DockStyle.Left;
                pnlControls.Controls.Add(m_lblFoundCountHeader);


                // Height is 5 plus the filters control's default height; for example, a default
                // height of 20 gives 25. The width of 0 is replaced by docking to the top.
                int h = 5;
                h += FiltersUserControl.m_defaultSize.Height;
                pnlControls.Size = new Size(0, h);

                this.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
            finally
            {
                p_dataTableWithPaging = null;
            }
        }

        private delegate void delegate_UpdateUI();

        private delegate void delegate_UpdateFoundCountLabel(string p_strFoundCount);

        /// <summary>
        /// Can be raised from a worker thread, so it re-enters itself on the UI thread before
        /// touching controls.
        /// </summary>
        private void m_DataTableWithPaging_OnDataTableUpdateComplete()
        {
            try
            {
                if (this.InvokeRequired == true)
                {
                    this.Invoke(new delegate_UpdateUI(m_DataTableWithPaging_OnDataTableUpdateComplete));
                    return;
                }

                if (m_DataTableWithPaging != null)
                {
                    // Clears the progress indicator that the show-processing calls raised for this
                    // table.
                    m_OnHideProcessing(m_DataTableWithPaging.TableName);
                }

                // Passes true, but the buttons stay disabled after duplicates were removed,
                // because the button's Name has changed.
                enableBtnRemoveDuplicates(true);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_DataTableWithPaging_OnDataTableUpdateComplete", ex);
            }
        }

        void setText_FoundCountHeader()
        {
            string p_tableName = string.Empty;
            string p_resourReferrenceKey = string.Empty;

            try
            {
                if (m_DataTableWithPaging != null && m_lblFoundCountHeader != null)
                {
                    p_tableName = m_DataTableWithPaging.TableName;
                }

                // Example: table name Contacts gives the key
                // SEARCHUSERCONTROL_LBLFOUNDCOUNT_CONTACTS, upper-cased after joining.
                p_resourReferrenceKey = "SEARCHUSERCONTROL_LBLFOUNDCOUNT_" + p_tableName;
                p_resourReferrenceKey = p_resourReferrenceKey.ToUpper();

                m_lblFoundCountHeader.Text = ResourceFetcher.GetStringValue(p_resourReferrenceKey);

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "setText_FoundCountHeader", ex);
            }
        }

        void setText_btnRemoveDuplicates()
        {
            try
            {
                m_btnRemoveDuplicates.Text = ResourceFetcher.GetString("COMMON_ACTION_REMOVEDUPLICATE");
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "setText_btnRemoveDuplicates", ex);
            }
        }

        void setText_btnExportSelected()
        {
            try
            {
                m_btnExportSelected.Text = ResourceFetcher.GetString("OUTLOOKVIEWFORM_TOOLSTRIPMENUBUTTON_EXPORT");
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "setText_btnRemoveDuplicates", ex);
            }
        }

        /// <summary>
        /// rest control contents
        /// </summary>
        internal virtual void Reset()
        {
            try
            {
                if (m_lblFoundCount != null)
                {
                    // The count text is blanked rather than set to zero.
                    m_lblFoundCount.Text = string.Empty;
                }

                if (m_btnRemoveDuplicates != null)
                {
                    // Restoring the original Name re-arms the remove-duplicates click after an
                    // earlier removal; both buttons stay disabled until the next completion event.
                    setText_btnRemoveDuplicates();
                    m_btnRemoveDuplicates.Name = ControlNames.btnRemoveDuplicates.ToString();
                    m_btnRemoveDuplicates.Enabled = false;

                    setText_btnExportSelected();
                    m_btnExportSelected.Name = ControlNames.btnExportSelected.ToString();
                    m_btnExportSelected.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", ex);
            }
        }

        internal delegate void delegate_LanguageChanged(string p_language);

        internal virtual void OnLanguageChanged(string p_language)
        {
            try
            {
                // Returns early without a handle, because Invoke needs one.
                if (!IsHandleCreated) return;

                if (this.InvokeRequired)
                {
                    // Moves the call to the UI thread and re-dispatches it virtually, so a
                    // subclass override runs as well.
                    Invoke(new delegate_LanguageChanged(this.OnLanguageChanged), new object[] { p_language });
                    return;
                }
                else
                {
                    try
                    {
                        if (m_lblFoundCountHeader != null)//as we know this option will be visible based on the resourcerefferencekey available for that table view and we setup all those keys at once other wise it blasts (bcoz that key is not available in the resource)
                        {
                            setText_FoundCountHeader();
                        }

                        if (m_btnRemoveDuplicates != null)
                        {
                            setText_btnRemoveDuplicates(); 
                        }

                        if (m_btnExportSelected != null)
                        {
                            setText_btnExportSelected();
                        }

                        // reset tostalfound resultcount
                        if (m_DataTableWithPaging != null)
                            m_DataTableWithPaging.UpdateCount();
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", ex);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                p_language = null;
            }
        }

        /// <summary>
        /// event handler for label update from datatable
        /// </summary>
        /// <param name="p_strFoundCount"></param>
        private void DataTableWithPaging_OnUpdateFoundCount(string p_strFoundCount)
        {
            try
            {
                // Count updates are dropped while the handle does not exist or once the table's
                // Stop flag is set.
                if (IsHandleCreated && m_DataTableWithPaging != null && m_DataTableWithPaging.Stop == false)
                {
                    // Invoke is synchronous, so the raising thread waits until the label has been
                    // updated on the UI thread.
                    Invoke(new delegate_UpdateFoundCountLabel(this.upadateFoundCountLabel), new object[] { p_strFoundCount });
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "DataTableWithPaging_OnUpdateFoundCount", ex);
            }
        }

        /// <summary>
        /// Delegate Method to update label for found count
        /// </summary>
        /// <param name="p_strFoundCount"></param>
        private void upadateFoundCountLabel(string p_strFoundCount)
        {
            try
            {
                if (m_lblFoundCount != null)
                {
                    m_lblFoundCount.Text = p_strFoundCount;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "upadateFoundCountLabel", ex);
            }
        }

        /// <summary>
        /// event handler for the button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeDuplicate_Click(Object sender, System.EventArgs e)
        {
            try
            {
                // The sender is the remove-duplicates button, the only control wired to this
                // handler.
                Button btn = sender as Button;

                if (m_DataTableWithPaging == null)
                    return;

                // Acts only while the button still has its original Name, so a second click before
                // Reset does nothing.
                if (btn.Name == ControlNames.btnRemoveDuplicates.ToString())
                {
                    m_OnShowProcessing(m_DataTableWithPaging.TableName);
                    // Removal runs on the thread pool with the paging table as state;
                    // RemoveDuplicates casts it to ProcessResultItem, and a table of another type
                    // fails there and is only logged.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(RemoveDuplicates), m_DataTableWithPaging);
                    btn.Enabled = false;
                    // Renaming marks the removal as started, and enableBtnRemoveDuplicates reads
                    // that.
                    btn.Name = ControlNames.btnAddduplicates.ToString();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "btnDeDuplicate_Click", ex);
            }
        }

        /// <summary>
        /// event handler for the button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportSelcted_Click(Object sender, System.EventArgs e)
        {
            // Nothing happens when no handler is subscribed.
            if(EventExportBtnClick != null)
            {
                EventExportBtnClick();
            }
        }

        /// <summary>
        /// enable or disable RemoveDuplicate button
        /// </summary>
        /// <param name="enable"></param>
        internal void enableBtnRemoveDuplicates(bool enable)
        {
            try
            {
                if (m_btnRemoveDuplicates == null)
                    return;

                // Export follows the remove-duplicates state: both are enabled or disabled
                // together, and both are forced off once removal has started.
                if (m_btnRemoveDuplicates.Name == ControlNames.btnRemoveDuplicates.ToString())
                {
                    m_btnRemoveDuplicates.Enabled = enable;
                    m_btnExportSelected.Enabled = enable;
                }

                else
                {
                    m_btnRemoveDuplicates.Enabled = false;
                    m_btnExportSelected.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "enableBtnRemoveDuplicates", ex);
            }
        }

        /// <summary>
        /// thread session for adding duplicates
        /// </summary>
        /// <param name="sender"></param>
        private void addDuplicates(object sender)
        {
            try
            {
                (sender as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessResultItem).ShowDuplicates();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addDuplicates", ex);
            }
            finally
            {
                sender = null;
            }
        }

        /// <summary>
        /// thread session for removing duplicates
        /// </summary>
        /// <param name="sender"></param>
        private void RemoveDuplicates(object sender)
        {
            // Runs on a thread-pool thread; exceptions are logged here because nothing else
            // observes them.
            try
            {
                (sender as SelriVel.Tools.SearchUI.ProcessResultItem.ProcessResultItem).RemoveDuplicates();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addDuplicates", ex);
            }
            finally
            {
                sender = null;
            }
        }

        /// <summary>
        /// virtual method which gets the itemlist selected by the tool bar button
        /// </summary>
        /// <returns></returns>
        internal virtual ArrayList GetSelectedItemObjects()
        {
            // Default for views without selectable items; subclasses override it.
            return new ArrayList();
        }
        /// <summary>
        /// virtual method which gets the itemlist selected by the tool bar button along with index.
        /// </summary>
        /// <returns></returns>
        internal virtual ArrayList GetSelectedItemObjectsAndIndexList(out List<int> p_ItemIndexList, out List<int> p_ItemIndexList_Cal)
        {
            // Both out lists are always assigned, and are empty here.
            p_ItemIndexList = new List<int>();
            p_ItemIndexList_Cal = new List<int>();
            return new ArrayList();
        }

        /// <summary>
        /// virtual method to get the current selected item
        /// </summary>
        internal virtual ArrayList GetCurrentSelectedItemObject()
        {
            return new ArrayList();
        }

        /// <summary>
        /// Guards the raise so that a missing subscriber or a failing handler never reaches the
        /// caller; the other m_On helpers follow the same pattern.
        /// </summary>
        protected void m_OnStartItemPreview(Object p_item)
        {
            try
            {
                if (OnStartItemPreview != null)
                    OnStartItemPreview(p_item);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnShowProcessing", ex);
            }
            finally
            {
                p_item = null;
            }
        }

        protected void m_OnShowProcessing(string p_tableName)
        {
            try
            {
                if (OnShowProcessing != null)
                    OnShowProcessing(p_tableName);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnShowProcessing", ex);
            }
            finally
            {
                p_tableName = null;
            }
        }

        protected void m_OnHideProcessing(string p_tableName)
        {
            try
            {
                if (OnHideProcessing != null)
                    OnHideProcessing(p_tableName);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnHideProcessing", ex);
            }
            finally
            {
                p_tableName = null;
            }
        }

        protected System.Windows.Forms.ContextMenuStrip m_OnGettingContextMenu()
        {
            // Stays null when no subscriber supplies a menu or the handler throws.
            System.Windows.Forms.ContextMenuStrip p_cms = null;
            try
            {
                if (OnContextMenuRequest != null)
                {
                    p_cms = OnContextMenuRequest();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnGettingContextMenu", ex);
            }
            return p_cms;
        }


        /// <summary>
        /// raise an event to application to get the mapped object using the givern key
        /// </summary>
        /// <param name="p_ID"></param>
        /// <returns></returns>
        protected void m_OnResultRequest(Object p_ID, out object p_resultItem)
        {
            // Set first because an out parameter must be assigned on every path; it stays null
            // when no handler is subscribed.
            p_resultItem = null;
            try
            {
                if (OnResultRequest != null)
                    OnResultRequest(p_ID, out p_resultItem);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnResultRequest", ex);
            }
            finally
            {
                p_ID = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        /// <summary>
        /// Top strip that holds the labels and buttons, placed in row 0 of tblLayoutPnlMain.
        /// </summary>
        private Panel pnlControls;
        private TableLayoutPanel tblLayoutPnlMain;
        /// <summary>
        /// Lower cell that subclasses fill with their list control; internal so they can add to it.
        /// </summary>
        internal Panel panelListView;

        /// <summary>
        /// The layout has one full-width column: a 25-pixel first row for pnlControls, and a second
        /// row for panelListView that takes the remaining height. SuspendLayout and ResumeLayout
        /// batch the changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlControls = new System.Windows.Forms.Panel();
            this.tblLayoutPnlMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelListView = new System.Windows.Forms.Panel();
            this.tblLayoutPnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlControls
            // 
            this.pnlControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControls.Location = new System.Drawing.Point(0, 0);
            this.pnlControls.Margin = new System.Windows.Forms.Padding(0);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new System.Drawing.Size(305, 25);
            this.pnlControls.TabIndex = 0;
            // 
            // tblLayoutPnlMain
            // 
            this.tblLayoutPnlMain.ColumnCount = 1;
            this.tblLayoutPnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPnlMain.Controls.Add(this.pnlControls, 0, 0);
            this.tblLayoutPnlMain.Controls.Add(this.panelListView, 0, 1);
            this.tblLayoutPnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLayoutPnlMain.Location = new System.Drawing.Point(0, 0);
            this.tblLayoutPnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.tblLayoutPnlMain.Name = "tblLayoutPnlMain";
            this.tblLayoutPnlMain.RowCount = 2;
            this.tblLayoutPnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tblLayoutPnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPnlMain.Size = new System.Drawing.Size(305, 253);
            this.tblLayoutPnlMain.TabIndex = 1;
            // 
            // panelListView
            // 
            this.panelListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelListView.Location = new System.Drawing.Point(0, 25);
            this.panelListView.Margin = new System.Windows.Forms.Padding(0);
            this.panelListView.Name = "panelListView";
            this.panelListView.Size = new System.Drawing.Size(305, 228);
            this.panelListView.TabIndex = 1;
            // 
            // ListViewForResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblLayoutPnlMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = CLASS_NAME;
            this.Size = new System.Drawing.Size(305, 253);
            this.tblLayoutPnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
