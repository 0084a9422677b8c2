/*
 * Hosts a paging tree list inside the base result panel and wires its events so that selecting a
 * row queues a result request on a thread-pool thread, which then starts an item preview. For the
 * list whose name matches MessageClass.m_AutoPreviewTableName, each added row can get a details
 * strip: the mail stored for the row's tag is turned into tokens by the OnGetTokensForAutoPreview
 * subscriber, and the paint handler draws up to nine of them, wrapped inside the strip, with
 * highlighted ones on a coloured fill. SetBindingDataSource must be called after construction,
 * because it both subscribes the handlers and binds the data. Checked rows are kept in the data
 * table's CheckedRows list, and the last right-clicked row is kept in m_currentTreeViewRow; the
 * two selection getters read these. Set_AutoPreview and IsAutoPreviewOn decide whether strips are
 * shown or collapsed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Events;
using CG.Controls.Grid.Util;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// This is a specialized TreeListView for Results
    /// TreeListViewForResults :
    ///   This container will encapsulate all the elements required to display results as TreeListView.
    /// </summary>
    public partial class TreeListViewForResults : ListViewForResults
    {
        /// <summary>
        /// A subscriber turns one mail item into the tokens drawn in its preview strip. If there
        /// are several subscribers, m_GetTokensForAutoPreview receives only the last one's return
        /// value, as with any multicast delegate.
        /// </summary>
        internal delegate Tokens[] GetTokensForAutoPreview(Mail p_objEmailItem);
        
        /// <summary>
        /// Passed as the class label to every SearchUserControl.LogError call in this class.
        /// </summary>
        private const string CLASS_NAME = "TreeListViewForResults";

        /// <summary>
        /// Column positions of the result grid: the check box is the first column.
        /// </summary>
        internal enum COLINDEX
        {
            CHECKSTATE = 0,
        }
        /// <summary>
        /// Set once in the constructor and not reassigned in this class. The constructor adds it to
        /// the base class's panelListView.
        /// </summary>
        internal TreeListViewWithPaging m_treeListView;
        /// <summary>
        /// Current selected tree view row
        /// </summary>
        internal TreeListRow m_currentTreeViewRow;

        #region Properties
        /// <summary>
        /// Property to indicate the status of AutoPreview
        /// true  -> if AutoPreview is enabled for the tree
        /// false -> if AutoPreview is disabled for the tree
        /// </summary>
        public bool IsAutoPreviewOn { get; set; }
        #endregion

        /// <summary>
        /// Raised through m_GetTokensForAutoPreview while row details are added. With no subscriber
        /// the tokens are null, and the paint handler then collapses the strip to one font line.
        /// </summary>
        internal event GetTokensForAutoPreview OnGetTokensForAutoPreview;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_dataTableWithPaging"></param>
        public TreeListViewForResults(DataTableWithPaging p_dataTableWithPaging)
            : base(p_dataTableWithPaging)
        {
            InitializeComponent();

            // The tree is created here but not bound and not subscribed to. SetBindingDataSource
            // does both, so its handlers only run after that call.
            m_treeListView = new TreeListViewWithPaging();
            m_treeListView.Dock = DockStyle.Fill;
            // When the shared MessageClass.m_font is set, it replaces the control's own font. The
            // paint handler makes the same choice for the preview text.
            if (MessageClass.m_font != null)
            {
                m_treeListView.Font = MessageClass.m_font;
            }
            else
            {
                m_treeListView.Font = this.Font;
            }
            // The tree's Name becomes the table name. AddRowDetails and the paint handler compare
            // this Name with MessageClass.m_AutoPreviewTableName to decide which list gets preview
            // strips.
            m_treeListView.Name = p_dataTableWithPaging.TableName;
            m_treeListView.Dock = DockStyle.Fill;

            m_treeListView.BringToFront();
            m_treeListView.Refresh();
            // DoEvents processes pending window messages before the tree is added to the panel, so
            // queued UI callbacks can run in the middle of this constructor.
            Application.DoEvents();
            this.panelListView.Controls.Add(m_treeListView);
            m_treeListView.Dock = DockStyle.Fill;
        }
        
      
        #region Public Methods

        /// <summary>
        /// Function to Get The Value of a Cell.
        /// Note : Please Make Sure You Already Have Search Results With You.
        /// </summary>
        /// <param name="TagValue">Tag Value of the Row You Want To Get Value of</param>
        /// <param name="ColumnName">Column Header Name you want to get Value of</param>
        /// <param name="MatchFound">Out Variable Whether Match Was Found Or Not</param>
        /// <returns>Value Of The Cell</returns>
        internal object GetCellValue(object TagValue, string ColumnName, out Boolean MatchFound)
        {
            string l_extMethodName = "GetCellValue";
            MatchFound = false;
            Object l_objValue = null;

            try
            {
                // The lookup is passed to the tree by row tag and column header name. If the tree
                // is null or any exception occurs, the result is null and MatchFound is false; the
                // exception is logged, not rethrown.
                if (m_treeListView != null)
                {
                    l_objValue = m_treeListView.GetCellValue(TagValue, ColumnName, out MatchFound);
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, l_extMethodName, Ex);
            }
            finally
            {
                TagValue = null;
                ColumnName = null;
            }

            return l_objValue;
        }

        /// <summary>
        /// Function to Set The Value of a Cell.
        /// Note : Please Make Sure You Already Have Search Results With You.
        /// </summary>
        /// <param name="TagValue">Tag Value of the Row You Want To Set Value of</param>
        /// <param name="ColumnName">Column Header Name you want to Set Value of</param>
        /// <param name="ColumnValue">Value You Need To Set For Cell</param>
        internal void SetCellValue(object TagValue, string ColumnName, object ColumnValue)
        {
            string l_extMethodName = "SetCellValue";
           
            // Failures are logged and swallowed, so the caller cannot tell whether the cell was
            // written.
            try
            {
                if (m_treeListView != null)
                {
                    m_treeListView.SetCellValue(TagValue, ColumnName, ColumnValue);
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, l_extMethodName, Ex);
            }
            finally
            {
                TagValue = null;
                ColumnName = null;
                ColumnValue = null;
                l_extMethodName = null;
            }
        }
        #endregion

        #region events subscription
        /// <summary>
        /// Function to subscribe / unsubscribe Events
        /// </summary>
        /// <param name="p_register">true -> subscribe</param>
        /// <param name="p_register">false -> unsubscribe</param>
        private void RegisterTreeListViewEvents(bool p_register)
        {
            // Subscribing is not guarded, so each call with true adds another copy of every
            // handler, and each call with false removes one copy. Removal works with new delegate
            // instances because delegates compare equal by target and method.
            if (p_register)
            {
                //subscribe events
                m_treeListView.RowDetailsPaint += new RowDetailsPaintEventHandler(treeListView_RowDetailsPaint);
                m_treeListView.BeforeRowAdd += new BeforeRowAddEventHandler(treeListView_BeforeRowAdd);
                // OnAddRowDetails is how the tree hands each new row to AddRowDetails, which
                // handles first-row selection and preview tokens.
                m_treeListView.OnAddRowDetails += new TreeListViewWithPaging.AddRowDetails(AddRowDetails); 

                m_treeListView.AfterSelectionChange += new AfterSelectionChangeEventHandler(treeListView_AfterSelectionChange);
                m_treeListView.MouseClick += new MouseEventHandler(treeListView_MouseClick);
            }
            else
            {
                //unsubscribe events
                m_treeListView.RowDetailsPaint -= new RowDetailsPaintEventHandler(treeListView_RowDetailsPaint);
                m_treeListView.BeforeRowAdd -= new BeforeRowAddEventHandler(treeListView_BeforeRowAdd);
                m_treeListView.OnAddRowDetails -= new TreeListViewWithPaging.AddRowDetails(AddRowDetails);

                m_treeListView.AfterSelectionChange -= new AfterSelectionChangeEventHandler(treeListView_AfterSelectionChange);
                m_treeListView.MouseClick -= new MouseEventHandler(treeListView_MouseClick);
            }
        }
        #endregion
        
        /// <summary>
        /// Reset the listview
        /// </summary>
        internal override void Reset()
        {
            try
            {
                // The remembered right-click row is cleared first, so GetCurrentSelectedItemObject
                // cannot return a tag from the old results.
                m_currentTreeViewRow = null;
                m_treeListView.Reset();
                base.Reset();
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", Ex);
            }
        }

        /// <summary>
        /// Function to raise event when Language Change event is called.
        /// </summary>
        /// <param name="p_language">p_language</param>
        internal override void OnLanguageChanged(string p_language)
        {
            // Exceptions from Invoke itself reach the outer catch, which swallows them without
            // logging.
            try
            {
                // Before the handle exists there is no thread to marshal to, so the language
                // change is skipped for this control and its tree.
                if (this.IsHandleCreated == false)
                {
                    return;
                }

                // Invoke re-enters this method on the control's thread, where InvokeRequired is
                // false and the else branch updates the base and the tree. The calling thread
                // waits until that finishes.
                if (this.InvokeRequired == true)
                {
                    //invoke delegate OnLanguageChanged
                    this.Invoke(new delegate_LanguageChanged(OnLanguageChanged), new object[] { p_language });
                }
                else
                {
                    try
                    {
                        base.OnLanguageChanged(p_language);
                        if (m_treeListView != null)
                        {
                            m_treeListView.OnLanguageChanged(p_language);
                        }
                    }
                    catch (Exception Ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", Ex);
                    }
                }
            }
            catch (Exception)
            { }
            finally
            {
                p_language = null;
            }
        }

        /// <summary>
        /// Function to set the binding Source 
        /// </summary>
        /// <param name="p_visibleColumnsDictionary">provides information for visible columns in result set </param>
        public void SetBindingDataSource(Dictionary<string, ClassDataTable.GridViewHeaderDetails> p_visibleColumnsDictionary)
        {
            try
            {
                // Events are subscribed before binding, so the handlers are already in place for
                // any rows the bind adds.
                RegisterTreeListViewEvents(true);
                m_treeListView.SetBindingDataSource(m_DataTableWithPaging, p_visibleColumnsDictionary);
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", Ex);
            }
        }

        /// <summary>
        /// Raised before a row is added to the TreeListView.
        /// To receive this event, subscribe on the TreeListView's BeforeRowAdd event
        /// if a row is being added to the treeview, first time it is added and its Nodes.Count = 0
        /// then start thread to raise event for RowSelection Changed.
        /// RowSelectionChanged will raise the event for Get Result on row selection Change.
        /// </summary>
        private void treeListView_BeforeRowAdd(object sender, RowCancelEventArgs e)
        {
            try
            {
                // Only the first row added to an empty tree queues a result request for its tag.
                // The cast assumes that e.Row is a TreeListRow.
                if (((TreeListRow)e.Row).TreeListView.Rows.Count == 0)
                {
                    Object TagValue = e.Row.Tag;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(treeListView_RowSelectionChanged), TagValue);
                }
                TreeListRowDetails l_RowDetails = e.Row.RowDetails;
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "treeListView_BeforeRowAdd", Ex);
            }
        }

        /// <summary>
        /// Called through the tree's OnAddRowDetails event for each new row. The first row of an
        /// empty tree is marked selected and its result request is queued. Then, for the
        /// auto-preview list only, the mail stored for the row's tag is turned into tokens, and the
        /// details are attached on the control's thread.
        /// </summary>
        private void AddRowDetails(TreeListRow p_treeListRow)
        {
            try
            {                
                if (p_treeListRow.TreeListView.Rows.Count < 1)
                {
                    Object TagValue = p_treeListRow.Tag;
                    p_treeListRow.IsSelected = true;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(treeListView_RowSelectionChanged), TagValue);
                }

                // Preview strips are built only for the list whose Name the constructor set to the
                // auto-preview table name.
                if (p_treeListRow.TreeListView.Name.Equals(MessageClass.m_AutoPreviewTableName))
                {
                    Object l_emailItem = null;
                    Tokens[] l_tokensForAutoPreview = null;

                    try
                    {
                        // The row's mail is looked up by tag, and then the whole
                        // m_objectsForAutoPreview dictionary is cleared. Each entry can therefore
                        // be read only once, and any other entries are removed along with it.
                        if ((p_treeListRow.TreeListView as TreeListViewWithPaging).ObjDataTableWithPaging.m_objectsForAutoPreview.ContainsKey(p_treeListRow.Tag))
                        {
                            l_emailItem = (p_treeListRow.TreeListView as TreeListViewWithPaging).ObjDataTableWithPaging.m_objectsForAutoPreview[p_treeListRow.Tag];
                            (p_treeListRow.TreeListView as TreeListViewWithPaging).ObjDataTableWithPaging.m_objectsForAutoPreview.Clear();
                        }
                        else
                        {
                            // A missing tag is logged by the inner catch, and the row keeps no
                            // RowDetails; Set_AutoPreview then skips that row.
                            throw new Exception("p_treeListRow.Tag not found in m_objectsForAutoPreview");
                        }

                        if (l_emailItem != null && l_emailItem is Mail)
                        {
                            // Tokens are built on the calling thread; only attaching them to the
                            // row is moved to the control's thread.
                            l_tokensForAutoPreview = m_GetTokensForAutoPreview(l_emailItem as Mail);
                            // No details are added once the data source has been told to stop.
                            // A list on a tab not shown yet has no handle to Invoke through; its
                            // rows are not on show, so the details are added here.
                            if ((p_treeListRow.TreeListView as TreeListViewWithPaging).ObjDataTableWithPaging.Stop == false)
                            {
                                if (this.IsHandleCreated)
                                {
                                    // Invoke runs the two-argument overload on the control's
                                    // thread and blocks this thread until it completes.
                                    this.Invoke(new delegate_AddRowDetails(AddRowDetails), p_treeListRow, l_tokensForAutoPreview);
                                }
                                else
                                {
                                    AddRowDetails(p_treeListRow, l_tokensForAutoPreview);
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("f_item is null.");
                        }
                    }
                    catch (Exception Ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", Ex);
                    }
                    finally
                    {
                        l_emailItem = null;
                        l_tokensForAutoPreview = null;
                    }
                }

            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", Ex);
            }
        }

        /// <summary>
        /// Returns null when there is no subscriber or when the subscriber throws; a throw is
        /// logged here.
        /// </summary>
        private Tokens[] m_GetTokensForAutoPreview(Mail mail)
        {
            try
            {
                if (OnGetTokensForAutoPreview != null)
                {
                    return OnGetTokensForAutoPreview(mail);
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_GetTokensForAutoPreview", Ex);
            }
            return null;
        }

        /// <summary>
        /// Signature used with Invoke to marshal the overload below onto the control's thread.
        /// </summary>
        private delegate void delegate_AddRowDetails(TreeListRow p_treeListRow, Tokens[] f_tokensForAutoPreview);
        /// <summary>
        /// Stores the tokens under the "TokenArray" key that treeListView_RowDetailsPaint reads
        /// back, and sizes the strip to three font lines. For example, a 15-pixel font gives a
        /// 45-pixel strip, the same height that Set_AutoPreview restores.
        /// </summary>
        private void AddRowDetails(TreeListRow p_treeListRow, Tokens[] f_tokensForAutoPreview)
        {
            try
            {
                // code to add row details to display table
                TreeListRowDetails l_rowDetails = new TreeListRowDetails();
                l_rowDetails.Data["TokenArray"] = f_tokensForAutoPreview;

                // Set the row details on the row
                p_treeListRow.RowDetails = l_rowDetails;

                // Configure the row details
                p_treeListRow.RowDetails.ExpansionIndicatorHeight = 0;
                p_treeListRow.RowDetails.Height = p_treeListRow.TreeListView.Font.Height * 3;
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddRowDetails", Ex);
            }
        }

        /// <summary>
        /// Draw Row Details for AutoPreview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeListView_RowDetailsPaint(object sender, RowDetailsEventArgs e)
        {
            try
            {
                // When auto preview is off, or the row belongs to a list other than the
                // auto-preview table, the strip is collapsed to zero height instead of painted.
                if (IsAutoPreviewOn == false || !((TreeListRow)e.Row).TreeListView.Name.Equals(MessageClass.m_AutoPreviewTableName))
                {
                    e.Row.RowDetails.IsExpanded = false;
                    e.Row.RowDetails.Height = 0;
                }
                else
                {
                    Color gradientStart = Color.Empty;
                    Color gradientEnd = Color.Empty;
                    gradientStart = Color.FromArgb(230, 240, 255);
                    gradientEnd = Color.FromArgb(200, 220, 255);

                    // Draw a border at the bottom of the RowDetails area
                    Point leftPoint = new Point(((TreeListRow)e.Row).Bounds.Location.X, e.Bounds.Bottom - 1);
                    // Together with leftPoint, this line runs from the row's left edge to the
                    // details' right edge, one pixel above the details' bottom.
                    Point rightPoint = new Point(e.Bounds.Right, e.Bounds.Bottom - 1);
                    e.Graphics.DrawLine(new Pen(MessageClass.m_BorderColor), leftPoint, rightPoint);

                    // Paint the RowDetails and configure the drawing tools with a slightly smaller area with a 5px margin around the edges of the 
                    // RowDetails so the border on the bottom looks OK
                    Rectangle rectF = GraphicUtil.GetRectangle(e.Bounds, 5);

                    //Draw Background For White
                    using (SolidBrush whiteGradient = new SolidBrush(Color.White))
                    {
                        // The inset area is filled with white first, so the highlight fills and
                        // text drawn next sit on a plain background.
                        e.Graphics.FillRectangle(whiteGradient, rectF);
                    }

                    // This is null when no OnGetTokensForAutoPreview subscriber supplied tokens.
                    Tokens[] l_arrTokens = (Tokens[])e.Row.RowDetails.Data["TokenArray"];
                    
                    // Uses the shared font when it is set and the control's font otherwise, the
                    // same choice the constructor makes for the tree.
                    Font l_Font = this.Font;
                    if (MessageClass.m_font != null)
                    {
                        l_Font = MessageClass.m_font;
                    }

                    if (l_arrTokens != null && l_arrTokens.Length > 0)
                    {
                        DrawTextOnRectangle(e.Graphics, rectF, l_arrTokens, l_Font);
                    }
                    else
                    {
                        // Without tokens the strip is collapsed but keeps one font line of height.
                        e.Row.RowDetails.IsExpanded = false ;
                        e.Row.RowDetails.Height = l_Font.Height;
                    }
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "treeListView_RowDetailsPaint", Ex);
            }
        }

        /// <summary>
        /// Raised after a TreelistElement has been selected or unselected.
        /// Raising thread for result changed event.
        /// </summary>
        private void treeListView_AfterSelectionChange(object sender, TreeListElementEventArgs e)
        {
            // Handles both real selection changes and the synthetic ones raised by
            // treeListView_MouseClick. Only a newly selected TreeListRow with a non-null tag goes
            // further; deselection is ignored.
            String l_strTableName = String.Empty;
            try
            {
                try
                {
                    // The table name only labels the processing indicator. If reading it fails,
                    // the failure is logged and the handler carries on with an empty name.
                    if (sender is TreeListViewWithPaging && ((TreeListViewWithPaging)sender).ObjDataTableWithPaging != null)
                    {
                        l_strTableName = ((TreeListViewWithPaging)sender).ObjDataTableWithPaging.TableName;
                    }
                }
                catch (Exception Ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", Ex);
                }

                // The cast assumes RelatedElement is a TreeListRow. Any other element type throws
                // here, and the outer catch logs it.
                Object p_objTag = ((TreeListRow)e.RelatedElement).Tag;
                // Tag is null for a custom indent element added to the treelist; such an element is discarded
                if (p_objTag == null)
                {
                    return;
                }
                if (e.RelatedElement.IsSelected)
                {
                    if (e.RelatedElement is TreeListRow)
                    {
                        // The processing indicator is shown and hidden around the check-box
                        // bookkeeping. The queued request shows it again on the worker thread.
                        m_OnShowProcessing(l_strTableName);
                        TreeListViewWithPaging treeListView = sender as TreeListViewWithPaging;
                        // Check-box bookkeeping applies only when the data table has a check-box
                        // column.
                        if (treeListView.ObjDataTableWithPaging.AddCheckBoxColumn)
                        {
                            try
                            {
                                p_objTag = (e.RelatedElement as TreeListRow).Tag;
                                
                                // The element's string form is compared with the names of the
                                // CheckState values. A Checked match adds the tag to CheckedRows,
                                // creating the list on first use and skipping duplicates; an
                                // Unchecked match removes the tag.
                                if (Convert.ToString(e.RelatedElement) == Convert.ToString(CheckState.Checked))
                                {
                                    if (treeListView.ObjDataTableWithPaging.CheckedRows == null)
                                    {
                                        treeListView.ObjDataTableWithPaging.CheckedRows = new ArrayList();
                                    }

                                    if (p_objTag != null && !treeListView.ObjDataTableWithPaging.CheckedRows.Contains(p_objTag))
                                    {
                                        treeListView.ObjDataTableWithPaging.CheckedRows.Add(p_objTag);
                                    }
                                }
                                else if (Convert.ToString(e.RelatedElement) == Convert.ToString(CheckState.Unchecked))
                                {
                                    if (treeListView.ObjDataTableWithPaging.CheckedRows != null && treeListView.ObjDataTableWithPaging.CheckedRows.Contains(p_objTag))
                                    {
                                        treeListView.ObjDataTableWithPaging.CheckedRows.Remove(p_objTag);
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", Ex);
                            }
                        }
                        m_OnHideProcessing(l_strTableName);
                        // The request is queued on the thread pool, so the UI thread does not wait
                        // while the result is fetched. p_objTag is the row tag read again above.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(treeListView_RowSelectionChanged), p_objTag);
                    }
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "treeListView_AfterSelectionChange", Ex);
            }
        }

        /// <summary>
        /// When mouse is clicked on the tree
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeListView_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A right-click on a row remembers that row for GetCurrentSelectedItemObject and
                // then shows the context menu. A click outside any row gives a negative index and
                // does nothing.
                if (e.Button == MouseButtons.Right)
                {
                    if (m_GridViewContextMenu != null)
                    {
                        int l_intRowIndex = ((TreeListViewWithPaging)sender).HitTest(e.X, e.Y).RowIndex;
                        if (l_intRowIndex >= 0)
                        {
                            m_currentTreeViewRow = (sender as TreeListViewWithPaging).Rows[l_intRowIndex];

                            m_GridViewContextMenu.Show((Control)sender, new Point(e.X, e.Y));
                        }
                    }
                }
                else
                {
                    // Any other button goes through the tree's auto-preview hit test. On a hit,
                    // the selection is moved to the hit element by hand, and the selection handler
                    // is called directly with a built event.
                    HitTestData l_objHTData = m_treeListView.GetHitTestDataForAutoPreview(e.Location);
                    if (l_objHTData != null && l_objHTData.Element != null)
                    {
                        // Only SelectedElements[0] is deselected, so at most one earlier selection
                        // is cleared.
                        if (m_treeListView.SelectedElements.Count > 0)
                        {
                            m_treeListView.SelectedElements[0].IsSelected = false;
                        }
                        l_objHTData.Element.IsSelected = true;
                        TreeListElementEventArgs l_objEvent = new TreeListElementEventArgs(l_objHTData.Element.TreeListView, l_objHTData.Element);
                        treeListView_AfterSelectionChange(sender, l_objEvent);
                    }
                }

            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "treeListView_MouseClick", Ex);
            }
        }

        /// <summary>
        /// Raising thread for result changed event.
        /// </summary>
        /// <param name="p_tag"></param>
        private void treeListView_RowSelectionChanged(Object p_tag)
        {
            Object l_getresponseSample = null;
            try
            {
                // Runs on a thread-pool thread. It shows processing, requests the result for the
                // tag through the base class, and passes whatever sample comes back to the
                // preview, even when that sample is null. Exceptions are logged here because an
                // unhandled exception on a pool thread ends the process.
                m_OnShowProcessing(m_DataTableWithPaging.TableName);
                m_OnResultRequest(p_tag, out l_getresponseSample);
                m_OnStartItemPreview(l_getresponseSample);
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "treeListView_RowSelectionChanged", Ex);
            }
            finally
            {
                p_tag = null;
                l_getresponseSample = null;
            }
        }
        
        /// <summary>
        /// Draws text with special highlights on given point
        /// </summary>
        /// <param name="p_objGraphics">Graphics object to use</param>
        /// <param name="p_objRectF">Rectangle giving boundaries of the drawing area</param>
        /// <param name="p_arrTokens">Array of Tokens to print</param>
        /// <param name="p_Font">Font</param>
        void DrawTextOnRectangle(Graphics p_objGraphics, RectangleF p_objRectF, Tokens[] p_arrTokens, Font p_Font)
        {
            // Lays the tokens out as one running line that wraps at the rectangle's width.
            // l_objSizeF adds up the widths of everything drawn, plus any space skipped at wrapped
            // line ends, and GetCurrentCoordinate turns that total back into an x,y point. A token
            // that does not fit where it starts is split on spaces and drawn word by word, and
            // each word wraps on its own.
            p_objGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            
            float fWidth = 0;
            float fHeight = 0;

            fWidth = p_objRectF.Width;
            float fMaxTextHeight = 0;

            fHeight = p_objRectF.Height;

            SizeF l_objSizeF = SizeF.Empty;

            String l_strInsertedStr = "";

            // Text is always drawn in black; each token's objColor only fills the highlight behind
            // it.
            Brush activeBrush = new SolidBrush(Color.Black);
            int l_intCount = 0;
            float l_fNewX = 0f;
            float l_fNewY = 0f;
            // MeasureTrailingSpaces makes the measured width include the space appended to each
            // word, so the next word starts after that space.
            StringFormat l_objStringFormat = new StringFormat(StringFormat.GenericTypographic);
            l_objStringFormat.FormatFlags = l_objStringFormat.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
            Size l_intMaxSubStrSize = new Size(Int32.MaxValue, Int32.MaxValue);
        
            if (p_arrTokens != null)
            {
                foreach (Tokens l_objTokens in p_arrTokens)
                {
                    Brush l_objBrush = null;
                    try
                    {
                        l_intCount = l_intCount + 1;
                        l_objBrush = new SolidBrush(l_objTokens.objColor);

                        RectangleF l_objTempRect = RectangleF.Empty;

                        String l_strPartStr = l_objTokens.value;
                        int l_intStrLen = l_strPartStr.Length;
                        int l_intPartStrLen = l_objTokens.value.Length;

                        SizeF l_objSubStrSize = p_objGraphics.MeasureString(l_strPartStr, p_Font, Int32.MaxValue,l_objStringFormat);
                        SizeF l_objActualSpaceSize = p_objGraphics.MeasureString(" ", p_Font, Int32.MaxValue, l_objStringFormat);
                        SizeF l_objMeasuredTokenSize = p_objGraphics.MeasureString(l_objTokens.value, p_Font);
                        SizeF l_objSplitTokenSize = SizeF.Empty;
                        // The first lookup passes an empty split size, so it never pushes to a new
                        // line; it only places the token right after the text already drawn.
                        GetCurrentCoordinate(ref p_objGraphics, ref p_objRectF, ref l_objSizeF, ref l_objSplitTokenSize, ref p_Font, out l_fNewX, out l_fNewY);
                        // Stops once the start point is at or below the bottom of the area, since
                        // no later token could fit there.
                        if (l_fNewY >= p_objRectF.Y + p_objRectF.Height)
                        {
                            break;
                        }

                        // With the tokenized flag false, this returns an empty rectangle when the
                        // whole token does not fit on the current line or would run past the
                        // bottom. An empty result sends the token down the word-by-word path.
                        l_objTempRect = GetTempRectangle(ref l_fNewX, ref l_fNewY, ref p_objRectF, ref l_objSubStrSize, false);
                        if (l_objTempRect.IsEmpty)
                        {
                            String[] l_strTokens = null;
                            // Split keeps empty entries, so a run of spaces becomes empty words,
                            // and each of them draws as a single space.
                            l_strTokens = l_objTokens.value.Split(new[] { " " }, StringSplitOptions.None);

                            if (l_strTokens != null)
                            {
                                foreach (String l_strToken in l_strTokens)
                                {
                                    SizeF l_objTokenSize = p_objGraphics.MeasureString(l_strToken + " ", p_Font, Int32.MaxValue, l_objStringFormat);

                                    // This time the word's size is passed, so once past the first
                                    // row, a word wider than the rest of the current row moves the
                                    // point to the next row. The skipped space is then added to
                                    // l_objSizeF.
                                    GetCurrentCoordinate(ref p_objGraphics, ref p_objRectF, ref l_objSizeF, ref l_objTokenSize, ref p_Font, out l_fNewX, out l_fNewY);
                                    if (l_fNewY > p_objRectF.Y + p_objRectF.Height)
                                    {
                                        break;
                                    }
                                    l_objTempRect = GetTempRectangle(ref l_fNewX, ref l_fNewY, ref p_objRectF, ref l_objTokenSize, true);

                                    // A word that cannot be placed ends this token; the outer loop
                                    // moves on to the next token.
                                    if (l_objTempRect.IsEmpty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (l_objTokens.IsHighlighted)
                                            p_objGraphics.FillRectangle(l_objBrush, l_objTempRect);

                                        p_objGraphics.DrawString(l_strToken + " ", p_Font, activeBrush, l_objTempRect, l_objStringFormat);
                                        l_strInsertedStr = l_strInsertedStr + l_strToken + " ";
                                        // Both width and height are summed here, but only the
                                        // width is used to compute the next position.
                                        l_objSizeF = l_objSizeF + l_objTokenSize;
                                    }
                                }
                            }
                            l_strTokens = null;
                        }
                        else
                        {
                            if (l_objTokens.IsHighlighted)
                                p_objGraphics.FillRectangle(l_objBrush, l_objTempRect);

                            p_objGraphics.DrawString(l_objTokens.value, p_Font, activeBrush, l_objTempRect, StringFormat.GenericTypographic);
                            l_strInsertedStr = l_strInsertedStr + l_objTokens.value;
                            l_objSizeF = l_objSizeF + l_objSubStrSize;
                        }

                        // Drawing ends after the ninth token, whether or not space remains.
                        if (l_intCount == 9)
                        {
                            break;
                        }
                    }
                    finally
                    {
                        // The per-token highlight brush is disposed even when the loop is left
                        // through a break.
                        if(l_objBrush != null)
                            l_objBrush.Dispose();
                        l_objBrush = null;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the running total width into the next drawing point. The text is treated as one
        /// line cut into rows of the rectangle's width, with the measured height of "tmp" as the
        /// row height. Example with X=5, Y=5, Width=100, a total of 250 and a 15-pixel row: 250/100
        /// gives row 2 with a remainder of 50, so Y=35 and X=55.
        /// </summary>
        void GetCurrentCoordinate(ref Graphics p_objGraphics, ref RectangleF p_objMainRectF, ref SizeF p_objTotalSize, ref SizeF p_objSplitTokenSize, ref Font p_objFont, out float p_objNewX, out float p_objNewY)
        {
            // These defaults stand if anything below throws, because the catch is empty.
            p_objNewX = 0;
            p_objNewY = 0;
            StringFormat l_objStringFormat;

            try
            {
                l_objStringFormat = new StringFormat(StringFormat.GenericTypographic);
                l_objStringFormat.FormatFlags = l_objStringFormat.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
                SizeF l_objTempSize;
                float l_fMod = 0;

                // An empty total means nothing has been drawn yet, so the point is the top-left
                // corner.
                if (p_objTotalSize.IsEmpty)
                {
                    p_objNewX = p_objMainRectF.X;
                    p_objNewY = p_objMainRectF.Y;
                }
                else if (p_objTotalSize.Width < p_objMainRectF.Width)
                {
                    // While still on the first row, the total width is used directly as the x
                    // offset.
                    p_objNewX = p_objTotalSize.Width + p_objMainRectF.X;
                    p_objNewY = p_objMainRectF.Y;
                }
                else
                {
                    l_fMod = p_objTotalSize.Width % p_objMainRectF.Width;
                    p_objNewY = (int)(p_objTotalSize.Width / p_objMainRectF.Width);
                    l_objTempSize = p_objGraphics.MeasureString("tmp", p_objFont, Int32.MaxValue, l_objStringFormat);
                    p_objNewY = p_objNewY * l_objTempSize.Height + p_objMainRectF.Y;
                    
                    if (l_fMod == 0)
                    {
                        p_objNewX = p_objMainRectF.X;
                    }
                    else
                    {
                        p_objNewX = p_objMainRectF.X + l_fMod;
                    }

                    float l_fFreeSpace = p_objMainRectF.X + p_objMainRectF.Width - p_objNewX;

                    // Continuing the example: the free space is 5+100-55=50. A 60-wide word moves
                    // Y down by one word height and X back to 5, and it grows the caller's total
                    // by 50 to 300, so later positions start from the new row.
                    if (!p_objSplitTokenSize.IsEmpty && p_objSplitTokenSize.Width > l_fFreeSpace)
                    {
                        p_objNewY = p_objNewY + p_objSplitTokenSize.Height;
                        p_objTotalSize.Width = p_objTotalSize.Width + l_fFreeSpace;
                        p_objNewX = p_objMainRectF.X;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                l_objStringFormat = null;
            }
        }

        /// <summary>
        /// Returns the rectangle for a piece of text at the given point, or an empty rectangle when
        /// the piece cannot be placed. With p_blIsTokenized false, a piece too wide for the rest of
        /// the line is refused. With true, the piece moves to the start of the next line, and the
        /// caller's x and y are updated through ref.
        /// </summary>
        RectangleF GetTempRectangle(ref float p_objNewX, ref float p_objNewY, ref RectangleF p_objMainRectF, ref SizeF p_objSubStrSize, Boolean p_blIsTokenized)
        {
            RectangleF l_objTempRect = RectangleF.Empty;
            Boolean l_blAdjusted = false;
            float l_fXAdjusted;
            try
            {
                // At the left edge, a piece wider than the rectangle is treated as spanning whole
                // rows. With width 250, row width 100 and height 15, it needs (int)2.5 = 2 extra
                // rows of 15 pixels, and it is refused if those 30 extra pixels would reach the
                // bottom.
                if (p_objNewX == p_objMainRectF.X)
                {
                    l_fXAdjusted = (int)(p_objSubStrSize.Width / p_objMainRectF.Width) * (p_objSubStrSize.Height);
                    if (p_objMainRectF.Y + p_objMainRectF.Height <= p_objNewY + l_fXAdjusted)
                    {
                        return RectangleF.Empty;
                    }
                }
                int l_intRectLoopCount = 0;
                float l_fFreeSpace = (p_objMainRectF.X + p_objMainRectF.Width) - p_objNewX;
                // At most two passes. A piece that is not narrower than a whole row fails both
                // passes, moving y down each time, and ends with the empty rectangle.
                do
                {
                    float l_fHeightAdjusted = 0;
                    l_fHeightAdjusted = p_objSubStrSize.Height;

                    if (p_objNewY + l_fHeightAdjusted > p_objMainRectF.Y + p_objMainRectF.Height)
                    {
                        return RectangleF.Empty;
                    }
                    if (p_objSubStrSize.Width + p_objNewX > p_objMainRectF.X + p_objMainRectF.Width)
                    {
                        if (!p_blIsTokenized)
                        {
                            return RectangleF.Empty;
                        }
                        p_objNewY = p_objNewY + p_objSubStrSize.Height;
                        l_blAdjusted = true;
                        p_objNewX = p_objMainRectF.X;

                        if (p_objNewY + l_fHeightAdjusted > p_objMainRectF.Y + p_objMainRectF.Height)
                        {
                            return RectangleF.Empty;
                        }
                    }
                    // The fit test is strict, so a piece exactly as wide as the remaining space is
                    // not placed in this pass.
                    if (p_objSubStrSize.Width + p_objNewX < p_objMainRectF.X + p_objMainRectF.Width)
                    {
                        l_objTempRect = new RectangleF(p_objNewX, p_objNewY, p_objSubStrSize.Width, l_fHeightAdjusted);
                        if (l_blAdjusted)
                        {
                            // After a wrap, the unused space at the old line end is added to the
                            // caller's size, so the running total stays aligned with
                            // GetCurrentCoordinate's row arithmetic. For example, 30 free pixels
                            // and a 40-wide word give a stored width of 70. The rectangle itself
                            // keeps the 40 width.
                            p_objSubStrSize.Width = p_objSubStrSize.Width + l_fFreeSpace;
                        }
                        return l_objTempRect;
                    }

                    l_intRectLoopCount = l_intRectLoopCount + 1;
                }
                while (l_intRectLoopCount < 2);
            }
            catch (Exception)
            {
            }
            return l_objTempRect;
        }

        /// <summary>
        /// Getter for checked rows it unchecked will return the selected rows
        /// called from Main Search User control when tries to access selected rows
        /// </summary>
        /// <returns></returns>
        internal override ArrayList GetSelectedItemObjects()
        {
            // Returns a copy of the tags in CheckedRows, so changing the returned list does not
            // change CheckedRows. The list is empty when nothing has been checked or when the
            // lookup throws.
            ArrayList l_objRows = new ArrayList();
            ArrayList l_objCheckedRows = new ArrayList();
            try
            {
                TreeListViewWithPaging l_tree = m_treeListView;
                if (l_tree.ObjDataTableWithPaging.CheckedRows != null)
                {
                    l_objRows = new ArrayList(l_tree.ObjDataTableWithPaging.CheckedRows);
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTreeListRow", Ex);
            }

            return l_objRows;
        }

        /// <summary>
        /// Getter for the currently selected item
        /// called from the Main Search User control
        /// </summary>
        /// <returns></returns>
        internal override ArrayList GetCurrentSelectedItemObject()
        {
            // Holds zero or one tag: the row last right-clicked, which Reset clears.
            ArrayList l_arrItems = new ArrayList();
            try
            {
                if (m_currentTreeViewRow != null)
                {
                    Object l_objTag = m_currentTreeViewRow.Tag;
                    l_arrItems.Add(l_objTag);
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCurrentSelectedItemObject", Ex);
            }
            return l_arrItems;
        }

        /// <summary>
        /// To enable/disable the AutoPreview
        /// </summary>
        /// <param name="p_isAutoPreviewOn"></param>
        /// <returns></returns>
        internal bool Set_AutoPreview(bool p_isAutoPreviewOn)
        {
            try
            {
                // Expands every row that has details to three font lines, or collapses it to zero,
                // and then records the new state in IsAutoPreviewOn, which the paint handler
                // checks on each repaint. A failure on a single row is logged and that row is
                // skipped. False is returned only when an exception escapes the loop.
                if (p_isAutoPreviewOn)
                {
                    foreach (TreeListRow l_row in m_treeListView.Rows)
                    {
                        try
                        {
                            if (l_row.RowDetails != null)
                            {
                                l_row.RowDetails.IsExpanded = true;
                                l_row.RowDetails.Height = m_treeListView.Font.Height * 3;
                            }
                        }
                        catch (Exception Ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click [f_row.RowDetails] ", Ex);
                        }
                    }

                    IsAutoPreviewOn = true;

                    return true;
                }
                else
                {
                    foreach (TreeListRow l_row in m_treeListView.Rows)
                    {
                        try
                        {
                            if (l_row.RowDetails != null)
                            {
                                l_row.RowDetails.IsExpanded = false;
                                l_row.RowDetails.Height = 0;
                            }
                        }
                        catch (Exception Ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click", Ex);
                        }
                    }
                    IsAutoPreviewOn = false;
                    
                    return true;
                }
            }
            catch (Exception Ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AutoPreview_Click", Ex);
            }
            finally
            {
                try
                {
                    if (m_treeListView != null)
                    {
                        // RefreshGrouping runs on every path, including after an exception, and
                        // its own failures are ignored.
                        m_treeListView.RefreshGrouping();
                    }
                }
                catch (Exception) { }
            }

            return false;
        }
    }
}
