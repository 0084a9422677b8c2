/*
 * Shows a paged result table in a grid and keeps the grid in step with that table as rows come and
 * go. SetBindingDataSource builds one grid column per table column, records each column's grid
 * index by name, and subscribes to the table's row inserted, row removed and cleared events. Those
 * handlers move onto the UI thread and then add, drop or clear grid rows, turning byte arrays into
 * image cells. Scrolling and the mouse wheel work the other way: they choose a direction and queue
 * the table's UpdateDataTable on the thread pool, and its changes come back through the same
 * events. Rows are found again by their Tag, which holds the value of the unique key column;
 * GetCellValue and SetCellValue use it to read or replace a single cell.
 */
using CG.Controls.Grid;
using CG.Controls.Grid.Cells;
using CG.Controls.Grid.Columns;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Filter;
using CG.Controls.Grid.Render;
using SelriVel.Tools.SearchUI.ProcessResultItem;
using Logger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Grid view bound to a DataTableWithPaging: table events change the rows here, and scroll
    /// input here asks the table to move its page.
    /// </summary>
    internal class TreeListViewWithPaging : TreeListView
    {
        #region Constants
        /// <summary>
        /// Passed to SearchUserControl.LogError as the class part of every log entry written here.
        /// </summary>
        private const string CLASS_NAME = "TreeListViewWithPaging";
        #endregion

        #region Attributes
        /// <summary>
        /// The bound table. SetBindingDataSource sets it and subscribes to its events; the scroll
        /// and wheel handlers cast it to ProcessResultItem to read IsInProcess.
        /// </summary>
        DataTableWithPaging m_objDataTableWithPaging;
        /// <summary>
        /// Maps a column name to its grid column index, including the offset of the check box
        /// column. It is filled while columns are built and read by SetCellValueToTreeListRow.
        /// </summary>
        Dictionary<string, int> m_HeaderColumnNameAndColIndex;


        #endregion

        #region Properties
        /// <summary>
        /// The setter only swaps the reference; event subscription happens in SetBindingDataSource
        /// or RegisterDataTableEvents.
        /// </summary>
        public DataTableWithPaging ObjDataTableWithPaging
        {
            get { return m_objDataTableWithPaging; }
            set { m_objDataTableWithPaging = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Signature for OnAddRowDetails, which receives the grid row that has just been built.
        /// </summary>
        public delegate void AddRowDetails(TreeListRow p_treeListRow);
        /// <summary>
        /// Raised for each newly built row whose RowDetails is still null, so a subscriber can
        /// attach details before the row is inserted.
        /// </summary>
        public event AddRowDetails OnAddRowDetails;
        #endregion

        #region Delegates
        delegate void delegate_InsertRow(DataRow p_dataRow, int p_index);
        /// <summary>
        /// Wraps parameterless methods such as RefreshTreeListRow and unbindDataTable so they can
        /// be passed to Invoke.
        /// </summary>
        delegate void delegate_RefreshTreeListView();
        /// <summary>
        /// Matches OnLanguageChanged so that method can re-invoke itself on the UI thread.
        /// </summary>
        internal delegate void delegate_LanguageChanged(string p_language);
        #endregion

        //Image column width and image cell height
        int m_ImageColumnWidth = 25;
        /// <summary>
        /// Every row built or rebuilt here uses this height, so image cells fit; image header
        /// columns get the fixed width m_ImageColumnWidth.
        /// </summary>
        int m_ImageCellHeight = 18;

        #region Constructor
        /// <summary>
        /// Applies the grid's look and hooks up the scroll and wheel handlers; any failure is
        /// logged instead of thrown, so construction always completes.
        /// </summary>
        public TreeListViewWithPaging()
        {
            try
            {
                SetProperties();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SysTreeListView", ex);
            }
        }

        #endregion

        //Get Hit Test Data On the Position where mouse is double clicked
        internal HitTestData GetHitTestDataForAutoPreview(Point location)
        {
            // Stays null if the first hit test throws; the caller receives whatever value was last
            // assigned.
            HitTestData objHitTestData = null;

            try
            {
                objHitTestData = this.HitTest(location.X, location.Y);

                // Holds the Y coordinate, which the loop moves upward one pixel at a time.
                int tempLocationX = location.Y;

                // A point on a gap between elements hits nothing, so the test is repeated just
                // above it until an element is found. For example, a click at Y 120 that hits
                // nothing is tested again at 119, then 118, and so on.
                while(objHitTestData.Element == null)
                {
                    tempLocationX = tempLocationX - 1;

                    objHitTestData = this.HitTest(location.X, tempLocationX);
                }

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetChildAtPointtt", ex);
            }

            return objHitTestData;
        }

        #region Function Definitions
        /// <summary>
        /// Clears only the rows; the columns and the table event subscriptions stay in place.
        /// </summary>
        internal void Reset()
        {
            try
            {
                if (this.Rows != null)
                {
                    this.Rows.Clear();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", ex);
            }
        }

        /// <summary>
        /// Re-reads every column header from resources in the new language. If the window handle
        /// does not exist yet, nothing is done, because Invoke would fail.
        /// </summary>
        internal void OnLanguageChanged(string p_language)
        {
            try
            {
                //create handle to main form if not.
                if ((this.IsHandleCreated == false))
                {
                    return;
                }

                //change language.
                if (this.InvokeRequired == true)
                {
                    // Invoke blocks until the UI thread has run this same method with the same
                    // language.
                    this.Invoke(new delegate_LanguageChanged(this.OnLanguageChanged), p_language);
                }
                else
                {
                    try
                    {
                        if (this.Columns != null)
                        {
                            foreach (TreeListColumn objColumn in this.Columns)
                            {
                                try
                                {
                                    // Each column is handled in its own try, so one failing lookup
                                    // does not stop the remaining headers from updating.
                                    objColumn.Text = getColumnDisplayName(objColumn.Name);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "OnLanguageChanged", ex);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                p_language = null;
            }
        }

        /// <summary>
        /// Sets fixed look and behaviour: full-row single selection, no sorting, no row headers and
        /// horizontal grid lines only.
        /// </summary>
        private void SetProperties()
        {
            try
            {
                ShowSelectionBorder = true;
                this.ColumnAdjustMode = ColumnAdjustMode.None;
                this.SelectionType = SelectionType.FullRow;
                this.ShowRowHeaders = false;
                this.ShowHeaderSelection = false;
                this.AllowSort = false;
                this.Renderer = new Office2007TreeListRenderer();
                this.MultiSelect = false;
                this.TreeMode = false;

                this.GridLineColorHorizontal = Color.FromArgb(200, 220, 255);
                this.GridLines = GridLines.Horizontal;

                //2016_10_31: Added to pass events to the form when scroll happens...
                this.VerticalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VerticalScrollBar_Scroll);
                this.MouseWheel += new MouseEventHandler(this.TreeListViewWithPaging_MouseWheel);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetProperties", ex);
            }
        }

        /// <summary>
        /// Builds the resource key from the upper-cased column name. For example, "Subject" becomes
        /// the prefix followed by "SUBJECT". If the lookup throws, including on a null name, the
        /// error is logged and "" is returned.
        /// </summary>
        private string getColumnDisplayName(string p_name)
        {
            string nameValue = "";
            try
            {
                //Create a name key...
                //SearchUserControl_MessageTreeColumn_Subject
                nameValue = ResourceFetcher.GetStringValue("SEARSEARCHUSERCONTROL_TREEVIEWCOLUMN_" + p_name.ToUpper());
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getColumnDisplayName", ex);
            }

            return nameValue;
        }

        /// <summary>
        /// Must run before any rows arrive, because row building relies on the columns and the
        /// name-to-index map created here. Every call subscribes to the table's events again.
        /// </summary>
        public void SetBindingDataSource(DataTableWithPaging p_objDataTableWithPaging, Dictionary<string, ClassDataTable.GridViewHeaderDetails> p_visibleColumnsDictionary)
        {
            try
            {
                m_objDataTableWithPaging = p_objDataTableWithPaging;
                RegisterDataTableEvents(true);

                // The counter gives each non-checkbox column its grid column index, counting the
                // checkbox column when one is added. It is saved in m_HeaderColumnNameAndColIndex.
                int columnIndexCounter = m_objDataTableWithPaging.AddCheckBoxColumn ? 0 : -1;

                //2015_11_13: object[] dataTable.Columns.Count includes 1..., because we are using object[] for binding... It should not include 1 column with check box...
                foreach (DataColumn objDataColumn in m_objDataTableWithPaging.Columns)
                {
                    // Only the table's first column becomes the check box column, and only when
                    // AddCheckBoxColumn is set. It is never registered in the name-to-index map.
                    if (((m_objDataTableWithPaging.AddCheckBoxColumn) &&
                        (m_objDataTableWithPaging.Columns[0] == objDataColumn)))
                    {
                        string checkBoxName = "Select";
                        this.addCheckBoxColumn(checkBoxName);
                    }
                    else
                    {
                        string columnName = objDataColumn.ColumnName;
                        string columnDispName = objDataColumn.ColumnName;

                        try
                        {
                            // This is the column's position in the table, which is used only for
                            // hiding and can differ from the grid index in columnIndexCounter.
                            int colIndex = m_objDataTableWithPaging.Columns.IndexOf(objDataColumn);

                            if (p_visibleColumnsDictionary != null && p_visibleColumnsDictionary.ContainsKey(columnName))
                            {
                                // A display name from the dictionary overrides the raw column
                                // name; otherwise the header shows the column name.
                                columnDispName = p_visibleColumnsDictionary[columnName].ColumnDispName;
                            }

                            columnIndexCounter++;

                            TreeListColumn objTreeListColumn = createTreeListColumn(columnName, columnDispName, columnIndexCounter);

                            // Only the length of ColumnsToHide is used here: the first Length
                            // columns after table index 0 are hidden. For example, a length of 2
                            // hides the columns at table indexes 1 and 2. Index 0 is never hidden.
                            if ((colIndex > 0) && (m_objDataTableWithPaging.ColumnsToHide != null && colIndex <= m_objDataTableWithPaging.ColumnsToHide.Length))
                            {
                                objTreeListColumn.Visible = false;
                            }

                            // The column is still added when it is hidden, so row cells stay
                            // aligned with the columns by position.
                            this.Columns.Add(objTreeListColumn);
                        }
                        catch (Exception ex)
                        {
                            // In case of empty coloumns loged on FW LOGGING, and system hangs.
                            SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetBindingDataSource", ex);
            }
        }

        /// <summary>
        /// Passing false removes the handlers again. This works because delegates made from the
        /// same target and method compare equal.
        /// </summary>
        internal void RegisterDataTableEvents(bool p_register)
        {
            try
            {
                if (m_objDataTableWithPaging != null)
                {
                    if (p_register == true)
                    {
                        m_objDataTableWithPaging.OnRowRemoved += new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved);
                        m_objDataTableWithPaging.OnRowInserted += new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted);
                        m_objDataTableWithPaging.OnDataTableCleared += new DataTableWithPaging.DataTableCleared(m_objDataTableWithPaging_OnDataTableCleared);
                    }
                    else
                    {
                        m_objDataTableWithPaging.OnRowRemoved -= new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved);
                        m_objDataTableWithPaging.OnRowInserted -= new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted);
                        m_objDataTableWithPaging.OnDataTableCleared -= new DataTableWithPaging.DataTableCleared(m_objDataTableWithPaging_OnDataTableCleared);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RegisterDataTableEvents", ex);
            }
        }

        private void TreeListViewWithPaging_DataSourceChanged(object sender, EventArgs e)
        {

        }

        private void m_objDataTableWithPaging_OnUnbindDataTable()
        {
            try
            {
                //2015_08_31: In case of when no search result is available, Form freezes...
                if (m_objDataTableWithPaging.Stop == false)
                {
                    this.Invoke(new delegate_RefreshTreeListView(unbindDataTable));
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnUnbindDataTable", ex);
            }
        }

        private void unbindDataTable()
        {
            try
            {
                this.DataSource = null;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "unbindDataTable", ex);
            }
            finally
            {
            }
        }

        private void TreeListViewWithPaging_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Linear search for the first row whose Tag equals TagValue. MatchFound separates "row not
        /// found" from "cell value is null". A row with a null Tag throws; the error is logged and
        /// the search ends with no match.
        /// </summary>
        internal object GetCellValue(object TagValue, string ColumnName, out bool MatchFound)
        {
            string methodName = "GetCellValue";
            object retValue = null;
            MatchFound = false;

            try
            {
                if (this.Rows != null && this.Rows.Count > 0)
                {
                    for (int index = 0; index < this.Rows.Count; index++)
                    {
                        if (this.Rows[index].Tag.Equals(TagValue))
                        {
                            MatchFound = true;
                            // The cell is looked up by column name, so an unknown name throws and
                            // is logged. MatchFound is already true at that point.
                            retValue = this.Rows[index].Cells[ColumnName].Value;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, methodName, ex);
            }
            finally
            {
                TagValue = null;
                ColumnName = null;
            }

            return retValue;
        }

        /// <summary>
        /// Only the first row with a matching Tag is changed. The row is rebuilt rather than edited
        /// in place, and then the grid is repainted.
        /// </summary>
        internal void SetCellValue(object TagValue, string ColumnName, object ColumnValue)
        {
            try
            {
                if (this.Rows != null && this.Rows.Count > 0)
                {
                    for (int index = 0; index < this.Rows.Count; index++)
                    {
                        if (this.Rows[index].Tag.Equals(TagValue))
                        {
                            TreeListRow newRow = SetCellValueToTreeListRow(this.Rows[index], ColumnName, ColumnValue);

                            // Removing the old row and inserting the rebuilt one at the same index
                            // keeps the row's position in the grid.
                            this.Rows.Remove(this.Rows[index]);
                            this.Rows.Insert(index, newRow);

                            this.Update();

                            //method call to refresh View...
                            RefreshTreeListRow();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetCellValue", ex);
            }
        }

        /// <summary>
        /// Builds a replacement row that reuses every cell object of p_row except the cell in
        /// ColumnName, which gets ColumnValue. Returns null for a null row, and a row with only the
        /// Tag when p_row has no cells.
        /// </summary>
        private TreeListRow SetCellValueToTreeListRow(TreeListRow p_row, string ColumnName, object ColumnValue)
        {
            TreeListRow newRow = null;

            try
            {
                if (p_row != null)
                {
                    if (p_row.Cells.Count > 0)
                    {
                        //Copy All Cells and set desired value only to specific column cell...
                        newRow = new TreeListRow(p_row.TreeListView);

                        //row height for Attachment
                        newRow.Height = m_ImageCellHeight;

                        //2015_08_25: newRow.CopyFrom(p_row) start...
                        for (int index = 0; index < p_row.Cells.Count; index++)
                        {
                            // Cells are matched by the Name of their parent column, so the
                            // ColumnName passed in must be the column's Name, not its header text.
                            if (p_row.Cells[index].ParentColumn.Name == ColumnName)
                            {
                                // An existing image cell is replaced with a new ImageCell.
                                // ColumnValue must then be a byte array or null; a null value
                                // gives an empty image.
                                if (p_row.Cells[index].GetType() == typeof(ImageCell))
                                {
                                    ImageCell imCell = new ImageCell();
                                    Image objImage = null;
                                    if (ColumnValue != null)
                                    {
                                        objImage = GetImageFromByteArray((byte[])ColumnValue);
                                    }

                                    imCell.CellImage = objImage;
                                    imCell.Height = m_ImageCellHeight;

                                    newRow.Cells.Add(imCell);
                                }
                                else
                                {
                                    // A non-image cell can still belong to an image header column,
                                    // which is detected through the saved name-to-index map. An
                                    // unknown name gives -1, and IsImageColumn then returns false.
                                    int colIndex = GetColumnIndexFromColName(ColumnName);

                                    if (IsImageColumn(colIndex)==false)
                                    {
                                        // The same cell instance is moved to the new row with its
                                        // value overwritten, so no copy is made.
                                        TreeListCell newCell = p_row.Cells[index];
                                        newCell.Value = ColumnValue;
                                        newRow.Cells.Add(newCell);
                                    }
                                    else
                                    {
                                        ImageCell imCell = new ImageCell();
                                        Image objImage = null;
                                        if (ColumnValue != null)
                                        {
                                            objImage = GetImageFromByteArray((byte[])ColumnValue);
                                        }

                                        imCell.CellImage = objImage;
                                        imCell.Height = m_ImageCellHeight;

                                        newRow.Cells.Add(imCell);
                                    }
                                }
                            }
                            else
                            {
                                newRow.Cells.Add(p_row.Cells[index]);
                            }
                        }

                        //2015_08_25: newRow.CopyFrom(p_row) end...

                        //set tag
                        newRow.Tag = p_row.Tag;

                        // Tag and RowDetails are carried over, so lookups by Tag and any attached
                        // details still work on the rebuilt row.
                        newRow.RowDetails = p_row.RowDetails;
                    }
                    else
                    {
                        newRow = new TreeListRow(p_row.TreeListView);
                        newRow.Tag = p_row.Tag;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SetCellValueToTreeListRow", ex);
            }

            return newRow;
        }

        /// <summary>
        /// A column counts as an image column when its header has an image. An out-of-range index,
        /// such as -1, throws inside the try; the error is logged and false is returned.
        /// </summary>
        private bool IsImageColumn(int ColIndex)
        {
            string methodName = "IsImageColumn";
            bool retValue = false;

            try 
	        {	        
		        if (this.Columns.Count > 0 && this.Columns[ColIndex].ColumnImage != null)
                {
                    retValue = true;
                }
	        }
	        catch (Exception ex)
	        {
		        SearchUserControl.LogError(CLASS_NAME, methodName, ex);
            }

            return retValue;
        }

        /// <summary>
        /// ColumnIndex is saved under p_name before the header is chosen. When an image is
        /// registered for the name, the header shows only that image, with a fixed width and no
        /// resizing; otherwise the display name is used.
        /// </summary>
        private TreeListColumn createTreeListColumn(string p_name, string p_displayName, int ColumnIndex)
        {
            string nameValue = "";
            TreeListColumn objTlc = new TreeListColumn();

            //2016_01_29 Checl if column is ImageType...
            Image imageColumn = null;
            try
            {
                objTlc.WordWrap = true;
                getColumnDisplayName(p_name);
                //2015_11_26: Save the column names and its indexes...
                SaveColumnNameAndItsIndex(p_name, ColumnIndex);

                //Get header column Image...
                imageColumn = GetHeaderColumnImage(p_name);

                if (nameValue != "")
                {
                    objTlc.Text = nameValue;
                }
                else
                {
                    if (imageColumn == null)
                    {
                        objTlc.Text = p_displayName;
                    }
                    else
                    {
                        //create attachment column
                        objTlc.Text = "";
                        objTlc.ColumnImage = imageColumn;
                        objTlc.Width = m_ImageColumnWidth;
                        objTlc.AllowResize = false;
                    }

                }

                objTlc.Name = p_name;

                objTlc.AllowEdit = false;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "createTreeListColumn", ex);
            }
            return objTlc;
        }

        /// <summary>
        /// Looks the name up in the shared MessageClass dictionary. Returns null when the
        /// dictionary is missing, empty or lacks the name.
        /// </summary>
        private Image GetHeaderColumnImage(string ColumnName)
        {
            Image imRet = null;

            try
            {
                if (MessageClass.m_HeaderColNamesAndTheirImages != null &&
                    MessageClass.m_HeaderColNamesAndTheirImages.Count>0 &&
                    MessageClass.m_HeaderColNamesAndTheirImages.ContainsKey(ColumnName))
                {
                    imRet = MessageClass.m_HeaderColNamesAndTheirImages[ColumnName];
                }
            }
            catch(Exception ex)
	        {
                SearchUserControl.LogError(CLASS_NAME, "GetHeaderColumnImage", ex);
	        }

            return imRet;
        }

        /// <summary>
        /// The map is created on first use. If a name is already present, it keeps its first index
        /// and later indexes for that name are ignored.
        /// </summary>
        private void SaveColumnNameAndItsIndex(string ColumnName,int ColumnIndex)
        {
            try
	        {	        
                if(m_HeaderColumnNameAndColIndex == null)
		        {
                    m_HeaderColumnNameAndColIndex = new Dictionary<string, int>();
		        }

                if (m_HeaderColumnNameAndColIndex.ContainsKey(ColumnName) == false)
                {
                    m_HeaderColumnNameAndColIndex.Add(ColumnName, ColumnIndex);
                }
	        }
	        catch (Exception ex)
	        {
                SearchUserControl.LogError(CLASS_NAME, "SaveColumnNameAndItsIndex", ex);
	        }
        }

        /// <summary>
        /// Returns -1 when the map is missing or lacks the name.
        /// </summary>
        private int GetColumnIndexFromColName(string COlumnName)
        {
            string methodName = "GetColumnIndexFromColName";

            int retIndex = -1;

            try
            {
                if (m_HeaderColumnNameAndColIndex != null && m_HeaderColumnNameAndColIndex.Count > 0 && m_HeaderColumnNameAndColIndex.ContainsKey(COlumnName))
                {
                    retIndex = m_HeaderColumnNameAndColIndex[COlumnName];
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, methodName, ex);   
            }

            return retIndex;
        }

        /// <summary>
        /// The check box column is 22 pixels wide, cannot be resized or edited, and gets a custom
        /// CheckBoxColumnFilter with no filter UI.
        /// </summary>
        private void addCheckBoxColumn(string checkBoxName)
        {
            try
            {
                TreeListCheckBoxColumn checkbox = new TreeListCheckBoxColumn();
                checkbox.Name = checkBoxName;
                checkbox.Filter = new CheckBoxColumnFilter(this);
                checkbox.Filter.HasUI = false;
                checkbox.Filter.FilterMode = EnFiltermode.CustomFilter;
                checkbox.AlignCellHorizontal = System.Drawing.StringAlignment.Center;
                checkbox.AlignHeaderHorizontal = System.Drawing.StringAlignment.Center;
                checkbox.Width = 22;
                checkbox.AllowEdit = false;
                checkbox.AllowResize = false;
                this.Columns.Add(checkbox);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addCheckBoxColumn", ex);
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Table events can arrive on worker threads, so the handler re-invokes itself on the UI
        /// thread and returns before touching Rows.
        /// </summary>
        private void m_objDataTableWithPaging_OnDataTableCleared()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DataTableWithPaging.DataTableCleared(m_objDataTableWithPaging_OnDataTableCleared));
                    return;
                }
                this.Rows.Clear();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnDataTableCleared", ex);
            }
        }

        //2015_07_08
        void m_objDataTableWithPaging_OnRowInserted(DataTableWithPaging.UpdatePosition p_updatePosition, DataRow p_dataRow)
        {
            TreeListRow tlRow = null;
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DataTableWithPaging.RowInserted(m_objDataTableWithPaging_OnRowInserted), p_updatePosition, p_dataRow);
                    return;
                }
                tlRow = createTreeListRow(p_dataRow);
                if (m_objDataTableWithPaging.Stop == true)
                {
                    return;
                }

                switch (p_updatePosition)
                {
                    case DataTableWithPaging.UpdatePosition.Start:
                        this.Rows.Insert(0, tlRow);
                        break;
                    case DataTableWithPaging.UpdatePosition.End:
                        this.Rows.Insert(this.Rows.Count, tlRow);
                        break;
                }

                if (m_objDataTableWithPaging.Stop == false && this.IsHandleCreated)
                {
                    // This code already runs on the UI thread, so Invoke runs the refresh right
                    // away; it is skipped once the table is stopped or the handle is gone.
                    this.Invoke(new delegate_RefreshTreeListView(RefreshTreeListRow));
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnRowInserted", ex);
            }
            finally
            {
                tlRow = null;
                p_dataRow = null;
            }
        }

        //2015_07_08
        void m_objDataTableWithPaging_OnRowRemoved(DataTableWithPaging.UpdatePosition p_updatePosition)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new DataTableWithPaging.RowRemoved(m_objDataTableWithPaging_OnRowRemoved), p_updatePosition);
                    return;
                }
                switch (p_updatePosition)
                {
                    case DataTableWithPaging.UpdatePosition.Start:
                        removeTreeListRowAt(0);
                        break;
                    case DataTableWithPaging.UpdatePosition.End:
                        removeTreeListRowAt(this.Rows.Count - 1);
                        break;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_objDataTableWithPaging_OnRowRemoved", ex);
            }
        }

        /// <summary>
        /// Repaints the grid on the UI thread and skips disposed controls. A ThreadAbortException
        /// is ignored instead of being logged.
        /// </summary>
        private void RefreshTreeListRow()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new delegate_RefreshTreeListView(RefreshTreeListRow));
                }
                else
                {
                    if (this.IsDisposed == false)
                    {
                        this.Refresh();
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RefreshTreeListRow", ex);
            }
        }

        /// <summary>
        /// Makes one cell per value in the data row, in column order, so cell positions match the
        /// columns built in SetBindingDataSource.
        /// </summary>
        private TreeListRow createTreeListRow(DataRow p_dataRow)
        {
            TreeListRow dxvRow = null;
            try
            {
                dxvRow = this.CreateRow();

                //row height for Attachment
                dxvRow.Height = m_ImageCellHeight;

                int index = -1;
                foreach (object objCellValue in p_dataRow.ItemArray)
                {
                    try
                    {
                        index++;
                        if (m_objDataTableWithPaging.AddCheckBoxColumn && index == 0)
                        {
                            // Convert.ToBoolean throws on values such as DBNull; the catch below
                            // then adds an empty cell in place of the check box.
                            if (Convert.ToBoolean(p_dataRow.ItemArray[0]) == true)
                            {
                                dxvRow.Cells.Add(new CheckBoxCell(System.Windows.Forms.CheckState.Checked));
                            }
                            else
                            {
                                dxvRow.Cells.Add(new CheckBoxCell(System.Windows.Forms.CheckState.Unchecked));
                            }
                        }
                        else
                        {
                            // Byte arrays are turned into images; every other value type is shown
                            // as-is in a plain cell.
                            if (objCellValue.GetType() == typeof(byte[]))
                            {
                                //create byte array and image and conver
                                Image objmg = GetImageFromByteArray((byte[])objCellValue);
                                ImageCell imgcell = new ImageCell();
                                imgcell.CellImage = objmg;
                                imgcell.Height = m_ImageCellHeight;
                                dxvRow.Cells.Add(imgcell);
                            }
                            else
                            {
                                object cellValue = objCellValue;
                                dxvRow.Cells.Add(new TreeListCell(cellValue));
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A value that fails still gets an empty cell, so later cells do not shift
                        // into the wrong column.
                        dxvRow.Cells.Add(new TreeListCell(null));
                    }
                }

                //set unique id of message as tag for traversal...
                dxvRow.Tag = dxvRow.Cells[MessageClass.m_uniqueKey].Value;
                RaiseEventAddRowDetails(dxvRow);
            }
            catch (IndexOutOfRangeException ex)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "createTreeListRow", ex);
            }
            finally
            {
                p_dataRow = null;
            }

            return dxvRow;
        }

        /// <summary>
        /// Invalid image bytes make Image.FromStream throw; the error is logged and null is
        /// returned, so the cell shows no image. GDI+ needs the stream to stay open for the image's
        /// lifetime.
        /// </summary>
        private Image GetImageFromByteArray(byte[] imageBytes)
        {
            Image retObject = null;

            try
            {
                retObject = Image.FromStream(new System.IO.MemoryStream(imageBytes));
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetImageFromByteArray", ex);
            }

            return retObject;
        }

        /// <summary>
        /// Fires OnAddRowDetails only when someone has subscribed and the row has no RowDetails
        /// yet.
        /// </summary>
        private void RaiseEventAddRowDetails(object p_objTreeListRow)
        {
            //raise event
            try
            {
                TreeListRow dxvRow = (TreeListRow)p_objTreeListRow;
                if (this.OnAddRowDetails != null && dxvRow.RowDetails == null)
                {
                    this.OnAddRowDetails(dxvRow);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RaiseEventAddRowDetails", ex);
            }
        }

        /// <summary>
        /// An out-of-range index is ignored without logging, so a remove on an empty grid does
        /// nothing.
        /// </summary>
        void removeTreeListRowAt(int p_index)
        {
            try
            {
                this.Rows.RemoveAt(p_index);
            }
            catch (IndexOutOfRangeException ex)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "addTreeListRow", ex);
            }
        }

        /// <summary>
        /// Turns a scroll of the vertical bar into a page request. From a non-zero position, the
        /// move is checked against thirds of Maximum; from position 0, only a jump to either end
        /// asks for more rows.
        /// </summary>
        private void VerticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            try 
            {
                int newValue = e.NewValue;
                int oldValue = e.OldValue;
                int newMaxValue = this.VerticalScrollBar.Maximum;
                int minValue = this.VerticalScrollBar.Minimum;

                #region If Old Value is greater than 0...
                if (e.OldValue > 0)
                {
                    // While the table is still processing a request, the thumb is put back to its
                    // old position and no new request is made. A table that is not a
                    // ProcessResultItem makes the cast throw, and the error is logged.
                    if ((((ProcessResultItem.ProcessResultItem)this.m_objDataTableWithPaging).IsInProcess == true))
                    {
                        this.VerticalScrollBar.Value = e.OldValue;
                        return;
                    }

                    DataTableWithPaging.UpdatePosition upPosition = DataTableWithPaging.UpdatePosition.End;
                    DataTableWithPaging.UpdateType upType = DataTableWithPaging.UpdateType.SmallChange;

                    // A negative step means scrolling toward the top. The step is made positive,
                    // and the request side becomes Start.
                    int moveStep = e.NewValue - e.OldValue;

                    if (moveStep < 0)
                    {
                        //Move to Start...
                        moveStep = moveStep * -1;
                        upPosition = DataTableWithPaging.UpdatePosition.Start;
                    }

                    // Thumb drags and page clicks ask the table for a very large change; arrow
                    // steps keep the small change.
                    if (e.Type == ScrollEventType.ThumbTrack ||
                        e.Type == ScrollEventType.LargeDecrement ||
                        e.Type == ScrollEventType.LargeIncrement)
                    {
                        upType = DataTableWithPaging.UpdateType.VeryLargeChange;
                    }

                    // With Maximum 300, a third is 100. Moving from 50 to 250 is a step of 200,
                    // which exceeds 100, so the table is asked for more rows at the End. Moving
                    // from 150 up to 90 lands within the first third, so it asks at the Start.
                    // Moving from 150 down to 210 lands at or beyond 200, so it asks at the End.
                    if ((moveStep > newMaxValue / 3) ||
                        (newMaxValue / 3 >= e.NewValue && 0 <= e.NewValue && upPosition == DataTableWithPaging.UpdatePosition.Start) ||
                        (newMaxValue / 3 * 2 <= e.NewValue && newMaxValue >= e.NewValue && upPosition == DataTableWithPaging.UpdatePosition.End))
                    {
                        //bottom to top...
                        RaiseEventUpdateDataTable(upPosition, upType);
                    }
                    else
                    {
                        // Smaller moves trigger a request only when the bar reaches either limit.
                        // For example, a move from 150 to 140 with Maximum 300 sends nothing.
                        if (e.NewValue == newMaxValue || e.Type == ScrollEventType.Last)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.VeryLargeChange);
                        }

                        if (e.NewValue == 0 || e.Type == ScrollEventType.First)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.VeryLargeChange);
                        }
                    }
                }
                #endregion
                else
                {
                    // From position 0, only reaching 0 again or Maximum sends a request.
                    if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                    {
                        if (e.NewValue == 0)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.VeryLargeChange);

                        }
                        else if (e.NewValue == this.VerticalScrollBar.Maximum)
                        {
                            RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.VeryLargeChange);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "VerticalScrollBar_Scroll", ex);
            }
        }

        /// <summary>
        /// Each wheel notch asks for a large change: a negative Delta (wheel down) asks at the End
        /// and a positive Delta asks at the Start. A zero Delta, or a table that is still
        /// processing, sends nothing.
        /// </summary>
        private void TreeListViewWithPaging_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                int moveStep = e.Delta;

                if (moveStep < 0)
                {
                    //move Down...
                    if (((ProcessResultItem.ProcessResultItem)this.m_objDataTableWithPaging).IsInProcess == false)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.End, DataTableWithPaging.UpdateType.LargeChange);
                    }
                }
                else if (moveStep > 0)
                {
                    //move Up..
                    if (((ProcessResultItem.ProcessResultItem)this.m_objDataTableWithPaging).IsInProcess == false)
                    {
                        RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition.Start, DataTableWithPaging.UpdateType.LargeChange);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "TreeListViewWithPaging_MouseWheel", ex);
            }
        }

        /// <summary>
        /// Runs UpdateDataTable on a thread-pool thread so the UI stays responsive. The rows it
        /// adds or removes come back through the table events, which switch back to the UI thread.
        /// </summary>
        private void RaiseEventUpdateDataTable(DataTableWithPaging.UpdatePosition f_updatePosition, DataTableWithPaging.UpdateType f_updateType)
        {
            try
            {
                object obj = new DataTableWithPaging.DataTableUpdateEventArgs(f_updatePosition, f_updateType);

                //2016_01_04: Convert Thread calls to ThreadPool...
                ThreadPool.QueueUserWorkItem(new WaitCallback(m_objDataTableWithPaging.UpdateDataTable), obj);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RaiseEventUpdateDataTable", ex);
            }
        }
        #endregion
    }
}
