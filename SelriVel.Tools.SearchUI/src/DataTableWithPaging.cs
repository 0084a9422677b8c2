/*
 * Holds a sliding window of rows from a larger result set in the inherited DataTable and moves it
 * row by row as the view scrolls. m_startIndex and m_endIndex are the result-set positions of the
 * first and last rows held, or -1 when nothing is loaded, and TotalItemsFoundCount is the size of
 * the whole set. Subclasses supply items through TryFetchObject. AddDataTableRow grows the window
 * at its end, and UpdateDataTable shifts it by dropping a row at one end for each row added at the
 * other. Internal events report inserted and removed rows, index changes, count text and bind or
 * unbind around a clear, and Stop ends fetch loops and mutes index notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORTEZA.SysMessagingItems;

namespace SelriVel.Tools.SearchUI
{
    public abstract class DataTableWithPaging : ClassDataTable
    {

        private static readonly string CLASS_NAME = "DataTableWithPaging";
        /// <summary>
        /// -1 means no row is loaded. ClearDataTable and Reset set both back to -1.
        /// </summary>
        private int m_endIndex = -1, m_startIndex = -1;
        /// <summary>
        /// Default page size. UpdateDataTable does nothing until the table holds at least
        /// PagingSize - 1 rows.
        /// </summary>
        private int m_MAXItemPerPage = 20;

        /// <summary>
        /// Maps each row's unique-key cell to its partial-values object, only for the table named
        /// MessageClass.m_AutoPreviewTableName. ClearDataTable empties it and Reset does not.
        /// </summary>
        internal Dictionary<object, object> m_objectsForAutoPreview = new Dictionary<object, object>();
        private ArrayList m_checkedRows;

        private bool m_Stop;
        private long m_totalItemsFoundCount;

        private string[] m_columnsToHide;

        #region Accessors

        /// <summary>
        /// The table name is the partial-values type name. Uppercased, it is parsed as a
        /// MessagingItemType, so "Mail" becomes "MAIL". It is NONE when there is no table or the
        /// parse fails.
        /// </summary>
        public MessagingItemType ResultItemType
        {
            get
            {
                if (m_dataTable != null)
                {
                    return ConvertStringToMessagingItemType(m_dataTable.TableName);
                }
                return MessagingItemType.NONE;
            }

        }

        public string TableName
        {
            get
            {
                if (m_dataTable != null)
                {
                    return m_dataTable.TableName;
                }
                return string.Empty;
            }
        }

        public System.Data.DataColumnCollection Columns
        {
            get
            {
                if (m_dataTable != null)
                {
                    return m_dataTable.Columns;
                }
                return null;
            }
        }

        /// <summary>
        /// Assigning this raises OnDataTableUpdated with both indices unless Stop is set.
        /// Interlocked writes to m_endIndex bypass it, so a batch of changes is followed by one
        /// assignment that sends a single notification.
        /// </summary>
        protected int EndIndex
        {
            get { return m_endIndex; }
            set
            {
                m_endIndex = value;
                if (!Stop && OnDataTableUpdated != null)
                {
                    OnDataTableUpdated(m_startIndex, m_endIndex);
                }
            }
        }

        /// <summary>
        /// Notifies in the same way as EndIndex. UpdateDataTable assigns it once after shifting
        /// both ends.
        /// </summary>
        protected int StartIndex
        {
            get { return m_startIndex; }
            set
            {
                m_startIndex = value;
                if (!Stop && OnDataTableUpdated != null)
                {
                    OnDataTableUpdated(m_startIndex, m_endIndex);
                }
            }
        }

        public ArrayList CheckedRows
        {
            get { return m_checkedRows; }
            set { m_checkedRows = value; }
        }

        public bool Stop
        {
            get { return m_Stop; }
            set { m_Stop = value; }
        }

        public int PagingSize
        {
            get { return m_MAXItemPerPage; }
            set { m_MAXItemPerPage = value; }

        }

        /// <summary>
        /// Setting this pushes new count text through UpdateCount. Reset goes through the property,
        /// while ClearDataTable writes the field and sends no text.
        /// </summary>
        public long TotalItemsFoundCount
        {
            get { return m_totalItemsFoundCount; }
            set
            {
                m_totalItemsFoundCount = value;
                UpdateCount();
            }
        }

        /// <summary>
        /// Each value is how many rows UpdateDataTable tries to shift per call: 3, 6 or 10.
        /// </summary>
        public enum UpdateType
        {
            SmallChange = 3,

            LargeChange = 6,

            VeryLargeChange = 10
        }

        /// <summary>
        /// Start shifts toward earlier items by prepending and dropping the last row. End shifts
        /// toward later items by appending and dropping the first row.
        /// </summary>
        public enum UpdatePosition
        {
            Start = 0,
            End = 1
        }

        /// <summary>
        /// Columns not to show to user. Those columns properties are populated after selection of a particular row in grid view.
        /// </summary>
        public string[] ColumnsToHide
        {
            get 
            { 
                return m_columnsToHide; 
            }
            set 
            { 
                m_columnsToHide = value; 
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Signature of OnAddDataTableRow, which is raised only through m_OnAddDataTableRow.
        /// </summary>
        internal delegate bool EventAddDataTableRow(object p_objToAdd, Dictionary<string, object> p_extraColumns, int p_index);
        internal delegate void DataTableUpdated(int p_start, int p_end);
        internal delegate void DataTableUpdateComplete();
        internal delegate void BindDataTable();
        internal delegate void UnbindDataTable();
        internal delegate void DataTableCleared();
        internal delegate void UpdateFoundCountString(string p_strFoundCount);

        internal delegate void RowInserted(UpdatePosition p_updatePosition, System.Data.DataRow p_dataRow);
        internal delegate void InsertRow(System.Data.DataRow p_dataRow, int p_index);
        internal delegate void RowRemoved(UpdatePosition p_updatePosition);

        #endregion

        #region Events

        internal event DataTableUpdateComplete OnDataTableUpdateComplete;
        internal event EventAddDataTableRow OnAddDataTableRow;
        internal event DataTableUpdated OnDataTableUpdated;
        internal event BindDataTable OnBindDataTable;
        internal event UnbindDataTable OnUnbindDataTable;
        internal event RowInserted OnRowInserted;
        internal event InsertRow OnInsertRow;
        internal event RowRemoved OnRowRemoved;
        internal event DataTableCleared OnDataTableCleared;
        internal event UpdateFoundCountString OnUpdateFoundCountString;

        /// <summary>
        /// p_index is a position in the whole result set. Returning false makes the fetch loops
        /// step past that index. After the loop, callers treat a non-null p_objToAdd as success.
        /// </summary>
        internal abstract bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd);
        #endregion

        /// <summary>
        /// By default the count is shown as plain decimal text, so 20 becomes "20". Subclasses can
        /// override the wording.
        /// </summary>
        protected virtual string GetFoundCountString()
        {
            string strCount = string.Empty;
            try
            {
                strCount = Convert.ToString(m_totalItemsFoundCount);
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFoundCountString", e);
            }
            return strCount;
        }

        /// <summary>
        /// Listeners are unbound before the rows, indices, count field and auto-preview map are
        /// cleared, then told of the clear and rebound. With no table, Rows.Clear throws, which is
        /// logged and skips the rebind. Stop is not changed.
        /// </summary>
        internal void ClearDataTable()
        {
            try
            {
                if (OnUnbindDataTable != null)
                {
                    OnUnbindDataTable();
                }

                m_dataTable.Rows.Clear();
                m_startIndex = -1;
                m_endIndex = -1;
                m_totalItemsFoundCount = 0;

                m_objectsForAutoPreview.Clear();

                if (OnDataTableCleared != null)
                {
                    OnDataTableCleared();
                }

                if (OnBindDataTable != null)
                {
                    OnBindDataTable();
                }

            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "ClearDataTable", e);
            }
        }

        /// <summary>
        /// Unlike ClearDataTable, this raises no bind or clear events and keeps
        /// m_objectsForAutoPreview. It clears Stop and sets the count through the property, so
        /// listeners receive "0".
        /// </summary>
        internal virtual void Reset()
        {
            try
            {
                if (m_dataTable != null && m_dataTable.Rows != null)
                {
                    m_dataTable.Rows.Clear();
                }

                m_startIndex = -1;
                m_endIndex = -1;
                Stop = false;
                TotalItemsFoundCount = 0;
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", e);
            }
        }

        /// <summary>
        /// The text is built only when a listener is attached.
        /// </summary>
        internal void UpdateCount()
        {
            try
            {
                string foundCount = string.Empty;
                if (OnUpdateFoundCountString != null)
                {
                    foundCount = GetFoundCountString();
                    OnUpdateFoundCountString(foundCount);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "UpdateCount", e);
            }
        }

        /// <summary>
        /// Add passed object to the data table
        /// </summary>
        /// <param name="p_objResult">Object to display its property in the grid view</param>
        /// <param name="p_objToAdd"></param>
        /// <returns></returns>
        protected virtual bool AddDataTableRow(object p_objResult, object p_objToAdd, int p_index)
        {
            bool isSuccess = false;
            try
            {
                if (0 > m_startIndex)
                {
                    m_startIndex = 0;
                }
                if (p_objResult != null | p_objToAdd != null)
                {
                    //Create a new data row.
                    System.Data.DataRow dataRow = null;
                    try
                    {
                        //Create a new row from the table.
                        dataRow = createDataRow(p_objResult, p_objToAdd);
                        // The table insertion happens inside raiseEventInsertRow. OnRowInserted
                        // receives the row built here.
                        raiseEventInsertRow(p_objResult, p_objToAdd, p_index, dataRow);

                        if (OnRowInserted != null)
                        {
                            OnRowInserted(UpdatePosition.End, dataRow);
                        }

                        if (0 > m_endIndex)
                        {
                            m_endIndex = 0;
                        }
                        else
                        {
                            System.Threading.Interlocked.Increment(ref m_endIndex);
                        }
                        // Through the property, so the start and end labels follow.
                        EndIndex = m_endIndex;
                        return isSuccess = true;
                    }
                    finally
                    {
                        dataRow = null;
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddDataTableRow", e);
                isSuccess = false;
            }
            finally
            {
                p_objResult = null;
                p_objToAdd = null;
            }
            return isSuccess;
        }

        /// <summary>
        /// With an OnInsertRow handler, that handler places f_dataRow at p_index. Without one,
        /// InsertRowAt builds a second row from the same objects and inserts it, and f_dataRow
        /// stays detached. For the auto-preview table the object is stored under f_dataRow's unique
        /// key first. A key already present makes Add throw, which is logged, and that row is not
        /// inserted.
        /// </summary>
        private void raiseEventInsertRow(object p_objResult, object p_objToAdd, int p_index, System.Data.DataRow f_dataRow)
        {
            try
            {
                if (TableName.Equals(MessageClass.m_AutoPreviewTableName))
                {
                    m_objectsForAutoPreview.Add(f_dataRow[MessageClass.m_uniqueKey], p_objToAdd);
                }

                //if extra data from various grid view needs to insert ,the else part execute
                if (OnInsertRow != null)
                {
                    OnInsertRow(f_dataRow, p_index);
                }
                else
                {
                    InsertRowAt(p_objResult, p_objToAdd, p_index);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "raiseEventInsertRow", e);
            }
        }

        #region Methods

        /// <summary>
        /// Expects a DataTableUpdateEventArgs passed as object and shifts the window by up to
        /// (int)DataTableUpdateType rows, stopping at the first failed step. Example: LargeChange
        /// at End with window 0 to 19 of 100 items gives 6 steps and a window of 6 to 25. A single
        /// StartIndex assignment then notifies once. Any other argument type becomes null and the
        /// throw is logged.
        /// </summary>
        public virtual void UpdateDataTable(object p_dataTableUpdateEventArgs)
        {
            DataTableUpdateEventArgs dataTableUpdateEventArgs = null;
            try
            {
                dataTableUpdateEventArgs = p_dataTableUpdateEventArgs as DataTableUpdateEventArgs;
                //Get the approximate number of rows that app has to add/remove.
                int approximateRowCount = (int)dataTableUpdateEventArgs.DataTableUpdateType;

                // With the default PagingSize of 20, tables of fewer than 19 rows are left
                // unchanged.
                if (m_dataTable.Rows.Count < PagingSize - 1)
                {
                    return;
                }

                //For each count in the approximate count.
                for (int i = 0; i < approximateRowCount; i++)
                {
                    //If rows are to be inserted at the start position.
                    if ((int)dataTableUpdateEventArgs.DataTableUpdatePosition == (int)UpdatePosition.Start)
                    {
                        //If you cant insert a previous row then break the loop.
                        if (!TryInsertPreviousRow())
                        {
                            break;
                        }
                    }
                        //Otherwise we need to remove/insert at the end position.
                    else if (UpdatePosition.End == dataTableUpdateEventArgs.DataTableUpdatePosition)
                    {
                        //If you cant insert a row at the ending position then break the loop.
                        if (!TryInsertNextRow())
                        {
                            break;
                        }
                    }
                }
                // The scroll moved both ends; the property tells the listeners.
                StartIndex = m_startIndex;
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "UpdateDataTable", e);
            }
            finally
            {
                p_dataTableUpdateEventArgs = null;
                dataTableUpdateEventArgs = null;
            }
        }

        /// <summary>
        /// Try to insert previous row
        /// </summary>
        /// <returns></returns>
        private bool TryInsertPreviousRow()
        {
            bool isSuccess = false;
            try
            {
                if (m_startIndex > 0)
                {
                    object objResult = null;
                    object objToAdd = null;
                    while (!TryFetchObject(m_startIndex - 1, out objResult, out objToAdd))
                    {
                        if (Stop)
                        {
                            break;
                        }
                        else
                        {
                            System.Threading.Interlocked.Decrement(ref m_startIndex);
                            if (m_startIndex < 0)
                            {
                                break;
                            }
                        }

                    }

                    if (objToAdd != null)
                    {
                        //Insert a Row at the Starting position i.e the first position.
                        //Because a row is added at the starting position means that we have to remove a row at the end position.

                        if (Stop)
                        {
                            return false;
                        }

                        // The last row is removed before the new row goes in at position 0, which
                        // keeps the row count constant. If the removal fails, nothing is inserted.
                        if (RemoveRowAt(m_dataTable.Rows.Count - 1))
                        {
                            if (OnRowRemoved != null)
                            {
                                OnRowRemoved(UpdatePosition.End);
                            }

                            System.Threading.Interlocked.Decrement(ref m_endIndex);
                            //Create a new row for the object.
                            System.Data.DataRow dataRow = createDataRow(objResult, objToAdd);

                            raiseEventInsertRow(objResult, objToAdd, 0, dataRow);

                            if (OnRowInserted != null)
                            {
                                OnRowInserted(UpdatePosition.Start, dataRow);
                            }

                            System.Threading.Interlocked.Decrement(ref m_startIndex);
                            isSuccess = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryInsertPreviousRow", e);
            }
            return isSuccess;
        }

        /// <summary>
        /// Try to insert next row
        /// </summary>
        /// <returns></returns>
        private bool TryInsertNextRow()
        {
            bool isSuccess = false;
            try
            {
                // TotalItemsFoundCount - 1 because 1 has been added bfore 
                if (m_endIndex < m_totalItemsFoundCount - 1)
                {
                    object objResult = null;
                    object objToAdd = null;
                    while (!TryFetchObject(m_endIndex + 1, out objResult, out objToAdd))
                    {
                        if (Stop)
                        {
                            break;
                        }
                        System.Threading.Interlocked.Increment(ref m_endIndex);
                        if (m_endIndex > m_totalItemsFoundCount - 1)
                        {
                            break;
                        }
                    }
                    if (objToAdd != null)
                    {
                        //Insert a Row at the end position i.e Ending position.
                        //Because a row is added at the end position means that we have to remove a row at the starting position.
                        if (RemoveRowAt(0))
                        {
                            if (OnRowRemoved != null)
                            {
                                OnRowRemoved(UpdatePosition.Start);
                            }

                            System.Threading.Interlocked.Increment(ref m_startIndex);

                            //Create a new row for the object.
                            System.Data.DataRow dataRow = createDataRow(objResult, objToAdd);

                            // Passing Rows.Count as the index appends after the current last row.
                            raiseEventInsertRow(objResult, objToAdd, m_dataTable.Rows.Count, dataRow);

                            if (OnRowInserted != null)
                            {
                                OnRowInserted(UpdatePosition.End, dataRow);
                            }


                            System.Threading.Interlocked.Increment(ref m_endIndex);
                            isSuccess = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "TryInsertNextRow", e);
            }
            return isSuccess;
        }

        /// <summary>
        /// Convert message type from string to MessagingItemType
        /// </summary>
        /// <param name="p_itemType"></param>
        /// <returns></returns>
        internal MessagingItemType ConvertStringToMessagingItemType(string p_itemType)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_itemType))
                {
                    p_itemType = p_itemType.ToUpper();
                    return (MessagingItemType)Enum.Parse(typeof(MessagingItemType), p_itemType);
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "ConvertStringToMessagingItemType", e);
            }
            return MessagingItemType.NONE;
        }

        /// <summary>
        /// Returns true when a handler exists and ran without throwing. The handler's own bool
        /// result is ignored.
        /// </summary>
        protected virtual bool m_OnAddDataTableRow(object p_objToAdd, Dictionary<string, object> p_extraColumns, int p_index)
        {
            try
            {
                if (OnAddDataTableRow != null)
                {
                    OnAddDataTableRow(p_objToAdd, p_extraColumns, p_index);
                    return true;
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnAddDataTableRow", e);
            }
            finally
            {
                p_objToAdd = null;
                p_extraColumns = null;
            }

            return false;
        }

        /// <summary>
        /// Raises OnDataTableUpdateComplete when a handler is attached and logs any exception it
        /// throws.
        /// </summary>
        protected virtual void m_OnDataTableUpdateComplete()
        {
            try
            {
                if (OnDataTableUpdateComplete != null)
                {
                    OnDataTableUpdateComplete();
                }
            }
            catch (Exception e)
            {
                SearchUserControl.LogError(CLASS_NAME, "m_OnDataTableUpdateComplete", e);
            }
        }

        #endregion

        #region Nested Classes
        /// <summary>
        /// An immutable pair of direction and size set by the constructor, passed to
        /// UpdateDataTable as an object.
        /// </summary>
        public class DataTableUpdateEventArgs
        {
            private UpdatePosition m_dataTableUpdatePosition;
            private UpdateType m_dataTableUpdateType;

            public UpdatePosition DataTableUpdatePosition
            {
                get { return m_dataTableUpdatePosition; }
            }
            //Clarify whether the data needs to be trimmed or added.
            public UpdateType DataTableUpdateType
            {
                get { return m_dataTableUpdateType; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="p_updatePosition"></param>
            /// <param name="p_updateType"></param>
            public DataTableUpdateEventArgs(UpdatePosition p_updatePosition, UpdateType p_updateType)
            {
                m_dataTableUpdatePosition = p_updatePosition;
                m_dataTableUpdateType = p_updateType;
            }
        }
        #endregion
    }
}
