/*
 * Turns a search's hit list into rows of a paged grid table and keeps per-type lists of item IDs
 * that are marked for removal. ProcessResult receives a result list and files each hit's ID into
 * the mail, attachment or calendar list. startProcessingResultArray then fetches each hit's
 * details through TryFetchObject and GetItem, builds the table from the first usable row and adds
 * rows up to the page size; OnGetSearchResultsEvent supplies more hits when an index runs past
 * those held. removeDuplicates moves hits with a distinct key to the front of m_ResultArray and
 * prunes repeats from the ID lists, and GetCheckedItems appends hits not yet received to a type's
 * list before handing it out. IsInProcess, m_ResultArray, the ID lists and the stop event are
 * shared by these paths, and duplicate removal runs on a thread-pool thread.
 */
using TORTEZA.SysMessagingItems;
using PrinoVex.ISearch;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    /// <summary>
    /// Process search result
    /// </summary>
    public abstract class ProcessResultItem : DataTableWithPaging
    {
        #region const and readonly members
        // Class Name
        private string CLASS_NAME = "ProcessResultItem";
        #endregion

        #region Manual events
        // Manual event to wait for the search result to complete
        private ManualResetEvent m_StopSearchManualResetEvent = new ManualResetEvent(false);
        #endregion // Manual events

        #region Member variables
        /// <summary>
        /// Arraylist storing checkrow mail data for removal
        /// </summary>
        internal ArrayList m_CheckRowIDForMail;
        /// <summary>
        /// Arraylist storing checkrow Attachment data for removal
        /// </summary>
        internal ArrayList m_CheckRowIDForAttachment;
        /// <summary>
        /// Arraylist storing checkrow Calendar data for removal
        /// </summary>
        internal ArrayList m_CheckRowIDForCalendar;

        /// <summary>
        /// result set fetched after provided search is completed
        /// </summary>
        protected internal List<PrinoVex.ISearch.ISearch.Result> m_ResultArray = null;

        /// <summary>
        /// Holds the first hit seen for each distinct key value, in result order; removeDuplicates
        /// rebuilds it on every run, puts its entries at the front of m_ResultArray and uses its
        /// count as TotalItemsFoundCount.
        /// </summary>
        protected ArrayList m_deduplicateResultArray;

        /// <summary>
        /// flag to indicate whether duplicates to be removed
        /// </summary>
        protected bool m_isDuplicatesRemoved = false;

        /// <summary>
        /// flag to indicate whether in process
        /// </summary>
        private bool m_isInProcess = false;

        /// <summary>
        /// flag to indicate whether In process or completed
        /// </summary>
        private bool m_isItemFound = false;

        /// <summary>
        /// ColumnName that should be considered as hashCode in the DataTable.
        /// This property sets the unique hash code which is used to identify the unique row
        /// </summary>
        protected string m_uniqueColumnName = string.Empty;

        #endregion // Member variables

        #region Delegates and Events

        /// <summary>
        /// Raised with TableName when rows are about to be filled, both by the initial fill and by
        /// UpdateDataTable.
        /// </summary>
        internal delegate void ShowProcessing(string p_tableName);

        /// <summary>
        /// Raised with TableName when UpdateDataTable or removeDuplicates ends, including when
        /// UpdateDataTable returns early because another pass is running.
        /// </summary>
        internal delegate void HideProcessing(string p_tableName);

        /// <summary>
        /// Asks the search engine for hits of one item type from a start index; TryFetchObject
        /// passes true for ConsiderPaging to get the next batch, while FetchResultsFromSearchEngine
        /// passes false to get the rest.
        /// </summary>
        internal delegate List<PrinoVex.ISearch.ISearch.Result> GetSearchResultsDelegate(PrinoVex.ISearch.ISearch.MessagingItemType p_ItemType, int StartIndex, bool ConsiderPaging);

        /// <summary>
        /// The dictionary describes the visible grid columns; it is null when the table already
        /// existed before the fill began.
        /// </summary>
        internal delegate void DataTableCreated(DataTableWithPaging p_dataTableWithPaging,
            Dictionary<string, GridViewHeaderDetails> visibleColumnsDictionary);

        internal event DataTableCreated OnDataTableCreated;

        /// <summary>
        /// Maps a hit's ItemID to the object whose values become a table row; GetItem is its only
        /// caller here, and a null answer makes TryFetchObject report failure so the hit is
        /// skipped.
        /// </summary>
        internal delegate object GetResultObject(object p_ID);

        internal event GetResultObject OnGetResultObject;

        internal event ShowProcessing OnShowProcessing;

        internal event HideProcessing OnHideProcessing;

        /// <summary>
        /// Without a handler, TryFetchObject cannot read past the hits held, and
        /// FetchResultsFromSearchEngine returns null.
        /// </summary>
        internal event GetSearchResultsDelegate OnGetSearchResultsEvent;

        #endregion
        #region Properties

        /// <summary>
        /// flag to indicate whether In process or not
        /// </summary>
        public bool IsInProcess
        {
            // True while a fill, an update or a duplicate removal runs; UpdateDataTable returns
            // without work while it is set.
            get { return this.m_isInProcess; }
            set { this.m_isInProcess = value; }
        }

        /// <summary>
        /// Gets or Sets the column name that should be considered as hashCode in the DataTable to remove duplicates.
        /// </summary>
        public string HashCodeColumnName
        {
            // Names the field that removeDuplicates reads from each hit through tryGetFieldValue;
            // a hit whose value in it is null is not kept as unique.
            get { return m_uniqueColumnName; }
            set { m_uniqueColumnName = value; }
        }

        /// <summary>
        /// Gets or Sets flag indicating whether the item is found
        /// </summary>
        public bool isItemFound
        {
            // Set at the start of ProcessResult and cleared in its finally block, so it is true
            // only while that call runs.
            get { return this.m_isItemFound; }
            set { m_isItemFound = value; }
        }

        /// <summary>
        /// Gets or Sets the manual reset event
        /// </summary>
        public ManualResetEvent StopSearchManualResetEvent
        {
            // Reset puts the event in the non-signalled state, and ProcessResult signals it when
            // it ends, whether or not it succeeded. A thread waiting on it therefore wakes once
            // the current result list is handled.
            get { return m_StopSearchManualResetEvent; }
            set { m_StopSearchManualResetEvent = value; }
        }
        #endregion // Properties

        #region Private Utilty Methodsz

        /// <summary>
        /// Gets the string with count
        /// </summary>
        /// <returns></returns>
        protected override string GetFoundCountString()
        {
            string FoundCountString = string.Empty;
            try
            {
                FoundCountString = Convert.ToString(TotalItemsFoundCount);
                // The count uses the grouping of GetNumberInFormat, so 1234567 is shown as
                // 12,34,567.
                FoundCountString = GetNumberInFormat(TotalItemsFoundCount);
                if (m_isDuplicatesRemoved)
                {
                    // After duplicate removal, m_ResultArray still holds every hit while
                    // TotalItemsFoundCount holds only the unique ones, so their difference is the
                    // number of duplicates. With 10 hits and 3 unique, the text is 3, the
                    // localized label, 7 and a closing bracket.
                    FoundCountString = FoundCountString + " " + MessageClass.m_objLocalLibrary.GetString("SEARCHUSERCONTROL_LABEL_FORMATEDSTRING", MessageClass.SELECTED_LANGUAGE) + GetNumberInFormat(Convert.ToInt64(m_ResultArray.Count - TotalItemsFoundCount)) + "]";
                }
            }
            catch (Exception ex)
            {
                // On failure the text built so far is returned, which may be empty.
                SearchUserControl.LogError(CLASS_NAME, "GetFoundCountString", ex);
            }
            return FoundCountString;
        }


        /// <summary>
        /// clear the current search results and not stop current search
        /// </summary>
        internal override void Reset()
        {
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "Reset", "Start");
                // The table does not exist until a first row has been fetched.
                if (m_dataTable != null && m_dataTable.Rows != null)
                {
                    m_dataTable.Rows.Clear();
                }
                // With no result list, removeDuplicates and ShowDuplicates return early until
                // ProcessResult supplies a new one.
                m_ResultArray = null;
                m_isItemFound = false;
                m_isInProcess = false;
                m_isDuplicatesRemoved = false;
                // Threads waiting on the stop event block again until the next ProcessResult ends.
                m_StopSearchManualResetEvent.Reset();
                // Nothing is checked before the first check; the paging window is reset either way.
                if (CheckedRows != null)
                    CheckedRows.Clear();
                base.Reset();
            }
            catch (Exception ex)
            {
                // Failures are logged and not passed on to the caller.
                SearchUserControl.LogError(this.CLASS_NAME, "Reset", ex);
            }
            finally
            {
                SearchUserControl.LogInfo(CLASS_NAME, "Reset", "End");
            }
        }


        /// <summary>
        /// Get datarow from index
        /// </summary>
        private void GetDataRow(int p_index, bool p_success)
        {
            PrinoVex.ISearch.ISearch.Result result = null;

            try
            {
                if (m_ResultArray.Count > p_index)
                {
                    result = (PrinoVex.ISearch.ISearch.Result)(m_ResultArray[p_index]);
                    object tmp = result.ItemID;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(this.CLASS_NAME, "GetDataRow: fire event OnRequestResultItemObject()", ex);
            }
            finally
            {
                result = null;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Start processing result
        /// </summary>
        public void ProcessResult(object p_processResultParams)
        {
            List<PrinoVex.ISearch.ISearch.Result> p_ResultArray = null;

            try
            {
                // The parameter is typed object so the method matches single-argument callbacks
                // such as WaitCallback. An argument of another type makes the cast throw; that is
                // logged, and the finally block still runs.
                ProcessResultParams processResultParams = ((ProcessResultParams)p_processResultParams);
                m_isItemFound = true;
                p_ResultArray = (List<PrinoVex.ISearch.ISearch.Result>)processResultParams.ResultArray;
                // A null list ends the call here, but the finally block still signals the stop
                // event and counts this load as finished.
                if (p_ResultArray == null)
                {
                    return;
                }

                // The list is held by reference, so later AddRange and Clear calls on
                // m_ResultArray also change the list the caller passed in.
                m_ResultArray = p_ResultArray;


                for (int index = 0; index < p_ResultArray.Count; index++)
                {
                    try
                    {
                        PrinoVex.ISearch.ISearch.Result result = ((PrinoVex.ISearch.ISearch.Result)p_ResultArray[index]);
                        // The three lists are created on first use and otherwise appended to, so
                        // IDs from earlier calls stay in them; Reset leaves them alone, and only
                        // ClearAllCheckedEntry replaces them.
                        if (m_CheckRowIDForMail == null)
                        {
                            m_CheckRowIDForMail = new ArrayList();
                        }
                        if (m_CheckRowIDForAttachment == null)
                        {
                            m_CheckRowIDForAttachment = new ArrayList();
                        }
                        if (m_CheckRowIDForCalendar == null)
                        {
                            m_CheckRowIDForCalendar = new ArrayList();
                        }
                        // Each hit's ID goes into the list for its runtime type; an ID of any
                        // other type is not recorded in any list.
                        if (result.ItemID is MailID)
                        {
                            m_CheckRowIDForMail.Add(result.ItemID);
                        }
                        else if (result.ItemID is AttachmentID)
                        {
                            m_CheckRowIDForAttachment.Add(result.ItemID);
                        }
                        else if (result.ItemID is AppointmentID)
                        {
                            m_CheckRowIDForCalendar.Add(result.ItemID);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A hit that fails is logged, and the loop goes on with the next one.
                        SearchUserControl.LogError(this.CLASS_NAME, "ProcessResult", ex);
                    }
                }
                // ResultsCount is the total reported by the engine and can exceed the number of
                // hits in the list; TryFetchObject fetches the rest as paging needs it.
                startProcessingResultArray(processResultParams.ResultsCount);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(this.CLASS_NAME, "ProcessResult", ex);
            }
            finally
            {
                m_isItemFound = false;

                m_StopSearchManualResetEvent.Set();
                // KeywordLoadCount counts loads still running. Each ProcessResult takes one off
                // atomically, and the call that brings it to zero or below clamps it to zero and
                // sets KeywordLoadEvwnt. With a count of 3, the third call to finish sets the
                // event.
                if (Interlocked.Decrement(ref MessageClass.KeywordLoadCount) <= 0)
                {
                    MessageClass.KeywordLoadCount = 0;
                    MessageClass.KeywordLoadEvwnt.Set();
                }
                p_ResultArray = null;
            }
        }

        #region Check unCheck entry


        /// <summary>
        /// Clear all the checked entry in the specified message type
        /// </summary>
        /// <param name="p_MsgType"></param>
        internal void ClearAllCheckedEntry(MessagingItemType p_MsgType)
        {
            string strFunctionName = "ClearAllCheckedEntry";
            try
            {
                // A new empty list replaces the one for the given type, so a caller still holding
                // the list returned by GetCheckedItems keeps the old entries. Any other type
                // changes nothing.
                if (p_MsgType == MessagingItemType.MAIL)
                {
                    m_CheckRowIDForMail = new ArrayList();
                }
                else if (p_MsgType == MessagingItemType.ATTACHMENT)
                {
                    m_CheckRowIDForAttachment = new ArrayList();
                }
                else if (p_MsgType == MessagingItemType.CALENDAR)
                {
                    m_CheckRowIDForCalendar = new ArrayList();
                }
            }
            catch (Exception p_ex)
            {
                SearchUserControl.LogError(CLASS_NAME, strFunctionName, p_ex);
            }

        }


        #endregion

        /// <summary>
        /// Loop through the generated result and add new rows to the table
        /// </summary>
        private void startProcessingResultArray(int ResultCount)
        {
            SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "Start");
            // index counts rows actually added and is passed to AddDataTableRow, while siIndex
            // walks the hits; the two differ once a hit is skipped.
            int index = 0;

            try
            {
                if (m_ResultArray == null)
                {
                    return;
                }
                IsInProcess = true;

                // TotalItemsFoundCount takes the engine's total, not the number of hits held.
                TotalItemsFoundCount = ResultCount;

                // When a table is left from an earlier fill, listeners are told again with no
                // column details. Without a listener, CreateDataTable is called with no sample
                // row, and the table it returns is not assigned.
                if (m_dataTable != null)
                {
                    if (OnDataTableCreated != null)
                    {
                        OnDataTableCreated(this, null);
                    }
                    else
                    {
                        Dictionary<string, GridViewHeaderDetails> visibleColumnsDictionary = null;
                        CreateDataTable(null, null, out visibleColumnsDictionary);
                        visibleColumnsDictionary = null;
                    }
                    if (OnShowProcessing != null)
                    {
                        OnShowProcessing(TableName);
                    }
                }

                // A negative PagingSize means no page limit. Otherwise the loop stops once
                // PagingSize rows have been added or the hits run out; with PagingSize 50 and two
                // hits skipped, 52 hits are read.
                for (int siIndex = 0; (0 > PagingSize || (index < PagingSize)) && siIndex < m_ResultArray.Count; siIndex++)
                {
                    object row = null;
                    object rowProperties = null;
                    try
                    {
                        // Stop is checked before and after each slow step, so a cancelled search
                        // leaves the loop at once instead of finishing the page.
                        if (Stop)
                        {
                            break;
                        }
                        TryFetchObject(siIndex, out row, out rowProperties);

                        if (Stop)
                        {
                            break;
                        }

                        // A hit for which GetItem gave no detail object is skipped without using
                        // up a page slot.
                        if (row == null || rowProperties == null)
                        {
                            continue;
                        }

                        // The table is built from the first hit that yields details, because that
                        // row and its detail object's shape define the columns.
                        if (m_dataTable == null)
                        {
                            Dictionary<string, GridViewHeaderDetails> visibleColumnsDictionary = null;

                            // The public field names of the hit object serve as ColumnsToHide
                            // while the table is created; they are cleared again in the finally
                            // block.
                            ColumnsToHide = getAllFieldNames(row);

                            if (Stop)
                            {
                                break;
                            }
                            m_dataTable = CreateDataTable(row, rowProperties, out visibleColumnsDictionary);

                            // CLASS_NAME is rewritten for later log lines to name the item type
                            // and the detail object's type. Here this.GetType() resolves to the
                            // abstract item-type method declared in this class.
                            CLASS_NAME = Convert.ToString(this.GetType().ToString()) + ", Table Name: " + rowProperties.GetType().Name;
                            if (OnDataTableCreated != null)
                            {
                                SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "OnDataTableCreated,  tableName:" + m_dataTable.TableName);

                                OnDataTableCreated(this, visibleColumnsDictionary);
                                visibleColumnsDictionary = null;
                            }
                            if (OnShowProcessing != null)
                            {
                                OnShowProcessing(TableName);
                            }
                        }
                        if (Stop)
                        {
                            break;
                        }
                        if (rowProperties != null)
                        {
                            // AddDataTableRow receives index, the number of rows added before this
                            // one.
                            AddDataTableRow(row, rowProperties,index);
                            index++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A hit that fails is logged, and the loop moves on.
                        SearchUserControl.LogError(this.CLASS_NAME, "startProcessingResultArray", ex);
                    }
                    finally
                    {
                        row = null;
                        rowProperties = null;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(this.CLASS_NAME, "startProcessingResultArray", ex);
            }
            finally
            {
                // These steps run on every exit from the try block, including the early return for
                // a null list. The in-process flag is cleared, column hiding is dropped and
                // m_OnDataTableUpdateComplete is invoked.
                IsInProcess = false;
                ColumnsToHide = null;
                m_OnDataTableUpdateComplete();

                SearchUserControl.LogInfo(CLASS_NAME, "startProcessingResultArray", "End");
            }
        }

        #region Protected Methods
        /// <summary>
        /// Check weather the row is checked 
        /// </summary>
        /// <param name="p_objToInsertWithAllValues"></param>
        /// <returns></returns>
        protected override bool getCheckBoxValue(object p_objToInsertWithAllValues)
        {
            try
            {
                object ItemID = null;
                try
                {
                    try
                    {
                        // CheckAll marks every row as checked without consulting CheckedRows.
                        if (CheckAll)
                        {
                            return true;
                        }

                        // Only Result objects are looked up by their ItemID; any other object, or
                        // an ID not in CheckedRows, leaves the box unchecked.
                        if (p_objToInsertWithAllValues is PrinoVex.ISearch.ISearch.Result)
                        {
                            ItemID = (p_objToInsertWithAllValues as PrinoVex.ISearch.ISearch.Result).ItemID;
                            if (CheckedRows != null && CheckedRows.Contains(ItemID))
                            {
                                return true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "getCheckBoxValue", ex);
                    }
                }
                finally
                {
                    ItemID = null;
                }
            }
            catch
            (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getCheckBoxValue", ex);
            }
            finally
            {
                p_objToInsertWithAllValues = null;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Gets more information about the item passed
        /// </summary>
        private object GetItem(object p_ItemId)
        {
            object objResult = null;
            try
            {
                // Without a handler the result is null, which makes TryFetchObject skip the hit.
                if (OnGetResultObject != null)
                {
                    objResult = OnGetResultObject(p_ItemId);
                }
                return objResult;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetItem", ex);
                return objResult;
            }
            finally
            {
                // The return value is taken before this finally block runs, so clearing objResult
                // here does not change what the caller gets.
                objResult = null;
                p_ItemId = null;
            }
        }
        /// <summary>
        /// Lists the names of the public fields of the object's runtime type, not its properties. A
        /// null object makes GetType throw; that is logged, and an empty array is returned.
        /// </summary>
        protected String[] getAllFieldNames(object result)
        {
            List<String> lst = new List<string>();
            try
            {
                foreach (FieldInfo field in result.GetType().GetFields())
                {
                    lst.Add(field.Name);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getAllFieldNames", ex);
            }
            return lst.ToArray();
        }
        /// <summary>
        /// Updates the data table when no other processing is going on
        /// </summary>
        public override void UpdateDataTable(object p_dataTableUpdateEventArgs)
        {
            try
            {
                // If a fill or deduplication is already running, this call returns without
                // updating, and OnHideProcessing is still raised from the finally block.
                if (IsInProcess)
                {
                    return;
                }
                IsInProcess = true;
                if (OnShowProcessing != null)
                {
                    OnShowProcessing(TableName);
                }
                base.UpdateDataTable(p_dataTableUpdateEventArgs);
                IsInProcess = false;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "UpdateDataTable", ex);
            }
            finally
            {
                p_dataTableUpdateEventArgs = null;
                if (OnHideProcessing != null)
                {
                    OnHideProcessing(TableName);
                }
            }
        }
        /// <summary>
        /// Remove Duplicates from search results of DataTable.
        /// This method is called when the Remove Duplicates button is clicked
        /// </summary>
        internal void RemoveDuplicates()
        {
            try
            {
                // The work runs on a thread-pool thread and this method returns at once;
                // removeDuplicates raises OnHideProcessing when it ends.
                ThreadPool.QueueUserWorkItem(new WaitCallback(removeDuplicates), null);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
        }
        /// <summary>
        /// Removes Duplicates from the result dataTable by comaparing with the column specified as Unique hash code
        /// </summary>
        protected virtual void removeDuplicates(Object sender)
        {
            // Keys already kept. Contains scans this list, so each hit costs a pass over all keys
            // kept so far.
            List<object> listHashCode = new List<object>();

            try
            {
                // Both flags are set before any check, so GetFoundCountString shows the duplicate
                // count from here on.
                m_isInProcess = true;
                m_isDuplicatesRemoved = true;
                m_deduplicateResultArray = new ArrayList();

                if (m_ResultArray == null)
                {
                    return;
                }
                // The duplicates are sought among all the search's hits: those the engine has not
                // handed over yet are fetched first.
                if (m_ResultArray.Count < TotalItemsFoundCount)
                {
                    List<PrinoVex.ISearch.ISearch.Result> lstRest = FetchResultsFromSearchEngine(MessageClass.GetMessagingTypeOfISearch(this.GetType()), m_ResultArray.Count + 1);
                    if (lstRest != null)
                        m_ResultArray.AddRange(lstRest);
                }
                // The table is emptied and then refilled by the loop below with the first page of
                // unique hits.
                ClearDataTable();
                for (int index = 0; index < m_ResultArray.Count; index++)
                {
                    object ht = null;
                    try
                    {
                        // The key is the value of the HashCodeColumnName field of the hit. A hit
                        // whose key is null is neither kept as unique nor removed from the ID
                        // lists.
                        ht = tryGetFieldValue(m_ResultArray[index], m_uniqueColumnName);

                        if (ht != null)
                        {
                            // The first hit with a given key is kept; any later hit with the same
                            // key is a duplicate.
                            if (!listHashCode.Contains(ht))
                            {
                                listHashCode.Add(ht);
                                m_deduplicateResultArray.Add(m_ResultArray[index]);

                                // Rows are added only while the table holds fewer than PagingSize
                                // rows, or without limit when PagingSize is negative; the
                                // remaining unique hits wait for paging.
                                if (0 > PagingSize || m_dataTable.Rows.Count < PagingSize)
                                {
                                    object row = null;
                                    object rowProperties = null;
                                    try
                                    {
                                        // index is still the hit's position in the order before
                                        // the reordering below, so TryFetchObject reads the same
                                        // hit.
                                        TryFetchObject(index, out row, out rowProperties);
                                        AddDataTableRow(row, rowProperties, index);
                                    }
                                    finally
                                    {
                                        row = null;
                                        rowProperties = null;
                                    }
                                }
                            }
                            else
                            {
                                // A duplicate's ID is removed from the list for its type, so only
                                // the kept hit stays marked; Remove drops the first equal entry
                                // only.
                                if (m_CheckRowIDForMail != null)
                                {
                                    if (m_ResultArray[index].ItemID is MailID && m_CheckRowIDForMail.Contains(m_ResultArray[index].ItemID))
                                    {
                                        m_CheckRowIDForMail.Remove(m_ResultArray[index].ItemID);
                                    }
                                }
                                if (m_CheckRowIDForCalendar != null)
                                {
                                    if (m_ResultArray[index].ItemID is AppointmentID && m_CheckRowIDForCalendar.Contains(m_ResultArray[index].ItemID))
                                    {
                                        m_CheckRowIDForCalendar.Remove(m_ResultArray[index].ItemID);
                                    }
                                }
                                if (m_CheckRowIDForAttachment != null)
                                {
                                    if (m_ResultArray[index].ItemID is AttachmentID && m_CheckRowIDForAttachment.Contains(m_ResultArray[index].ItemID))
                                    {
                                        m_CheckRowIDForAttachment.Remove(m_ResultArray[index].ItemID);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        ht = null;
                    }
                }
                // Paging reads the hits by their place in m_ResultArray, so the unique hits go first
                // and the others after them, past the count of hits found.
                List<PrinoVex.ISearch.ISearch.Result> lstOthers = new List<PrinoVex.ISearch.ISearch.Result>();
                // Every hit not among the kept ones goes after them, duplicates and null-key hits
                // alike, in their original relative order.
                for (int index = 0; index < m_ResultArray.Count; index++)
                {
                    if (!m_deduplicateResultArray.Contains(m_ResultArray[index]))
                    {
                        lstOthers.Add(m_ResultArray[index]);
                    }
                }
                m_ResultArray.Clear();
                m_ResultArray.AddRange((PrinoVex.ISearch.ISearch.Result[])m_deduplicateResultArray.ToArray(typeof(PrinoVex.ISearch.ISearch.Result)));
                m_ResultArray.AddRange(lstOthers);
                // Example: for hits A1, B1, A2 where A1 and A2 share a key, m_ResultArray becomes
                // A1, B1, A2 and TotalItemsFoundCount becomes 2. Paging then shows two rows, and
                // A2 lies past the count.
                TotalItemsFoundCount = m_deduplicateResultArray.Count;
                // Each non-empty list empties CheckedRows before its IDs are added. When several
                // lists have entries, CheckedRows ends up holding the IDs of the last non-empty
                // one, in the order mail, calendar, attachment.
                if (m_CheckRowIDForMail.Count > 0)
                    CheckedRows.Clear();

                for (int Number = 0; Number < m_CheckRowIDForMail.Count; Number++)
                {
                    try
                    {
                        // The Contains check keeps an ID that is listed twice from being added
                        // twice.
                        if (!CheckedRows.Contains(m_CheckRowIDForMail[Number]))
                        {
                            CheckedRows.Add(m_CheckRowIDForMail[Number]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (m_CheckRowIDForCalendar.Count > 0)
                    CheckedRows.Clear();

                for (int Number = 0; Number < m_CheckRowIDForCalendar.Count; Number++)
                {
                    try
                    {
                        if (!CheckedRows.Contains(m_CheckRowIDForCalendar[Number]))
                        {
                            CheckedRows.Add(m_CheckRowIDForCalendar[Number]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (m_CheckRowIDForAttachment.Count > 0)
                    CheckedRows.Clear();

                for (int Number = 0; Number < m_CheckRowIDForAttachment.Count; Number++)
                {
                    try
                    {
                        if (!CheckedRows.Contains(m_CheckRowIDForAttachment[Number]))
                        {
                            CheckedRows.Add(m_CheckRowIDForAttachment[Number]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
            finally
            {
                listHashCode = null;
                // The in-process flag is cleared and OnHideProcessing is raised on every exit,
                // including the early return for a null result list.
                m_isInProcess = false;
                if (OnHideProcessing != null)
                {
                    OnHideProcessing(TableName);
                }
            }
        }

        /// <summary>
        /// Shows Duplicates in the result dataTable by clearing the table.
        /// </summary>
        internal void ShowDuplicates()
        {
            try
            {
                if (m_ResultArray == null)
                {
                    return;
                }
                // The table is emptied and not refilled here; clearing the flag makes
                // GetFoundCountString show the plain count again.
                ClearDataTable();

                m_isDuplicatesRemoved = false;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "RemoveDuplicates", ex);
            }
        }


        /// <summary>
        /// Formats a count as currency with no decimals and an empty symbol, grouping three digits
        /// and then two: 1234 gives 1,234 and 1234567 gives 12,34,567. A negative value comes out
        /// in parentheses. Null is returned if formatting fails.
        /// </summary>
        internal String GetNumberInFormat(Int64 Number)
        {
            String EXCEPTIONTABLE_FUNCTIONNAME = "GetNumberInFormat";
            string strFoundCount = null;
            NumberFormatInfo nfi = null;

            try
            {
                nfi = new NumberFormatInfo();
                nfi.CurrencyGroupSeparator = ",";
                nfi.CurrencyGroupSizes = new int[2] { 3, 2 };
                nfi.CurrencySymbol = "";
                strFoundCount = Number.ToString("c0", nfi);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, EXCEPTIONTABLE_FUNCTIONNAME, ex);

            }
            nfi = null;

            return strFoundCount;

        }
        #endregion
        /// <summary>
        /// Carries the arguments of ProcessResult through its single object parameter. ResultArray
        /// must be a List of Result or null, and ResultsCount is the engine's total count.
        /// </summary>
        internal class ProcessResultParams
        {
            internal object ResultArray;
            internal int ResultsCount;
        }

        /// <summary>
        /// Returns the item type a subclass handles. Declared here with no parameters, it hides
        /// object.GetType for calls made through this class, so this.GetType() in this file yields
        /// the item type that GetMessagingTypeOfISearch receives.
        /// </summary>
        internal abstract MessagingItemType GetType();

        /// <summary>
        /// Hands back the hit at p_index as p_objResult and its detail object from GetItem as
        /// p_objToAdd, returning true only when a detail object came back.
        /// </summary>
        internal override bool TryFetchObject(int p_index, out object p_objResult, out object p_objToAdd)
        {
            // Both outputs start as null, so every exit leaves them defined.
            p_objResult = null;
            p_objToAdd = null;
            PrinoVex.ISearch.ISearch.Result result = null;
            try
            {
                if (m_ResultArray.Count > p_index)
                {
                    result = (PrinoVex.ISearch.ISearch.Result)(m_ResultArray[p_index]);
                }
                else if (OnGetSearchResultsEvent != null)
                {
                    // When the index is past the results held so far, the next batch is requested
                    // from the search engine starting at that index with paging on, and appended,
                    // so m_ResultArray grows on demand while the grid pages forward. The engine
                    // counts its start from one, as GetCheckedItems does.
                    List<PrinoVex.ISearch.ISearch.Result> lstTempResults = OnGetSearchResultsEvent(MessageClass.GetMessagingTypeOfISearch(this.GetType()), p_index + 1, true);
                    if (lstTempResults != null && lstTempResults.Count > 0)
                    {
                        m_ResultArray.AddRange(lstTempResults);
                    }
                    if (m_ResultArray.Count > p_index)
                    {
                        result = (PrinoVex.ISearch.ISearch.Result)(m_ResultArray[p_index]);
                    }
                }
                // A hit with a null ItemID, or an index still out of range after fetching, yields
                // no detail object, and the call returns false.
                if (result != null && result.ItemID != null)
                {
                    p_objToAdd = GetItem(result.ItemID);
                }
                if (p_objToAdd == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(this.CLASS_NAME, "TryFetchObject", ex);
                return false;
            }
            finally
            {
                // p_objResult is set in the finally block, so the hit is handed back even when
                // GetItem fails or returns null.
                if (result != null)
                {
                    p_objResult = result;
                }
                result = null;
            }
        }

        #region Copy to exported
        /// <summary>
        /// Completes the checked-ID list of one item type with the hits not yet received, and
        /// returns that same list object rather than a copy.
        /// </summary>
        internal ArrayList GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType messagingItemType)
        {
            try
            {
                int StartIndex = 0;
                StartIndex = GetCheckedRowIDCount(messagingItemType);

                if (StartIndex > 0)
                {
                    // The start index is one past the number of IDs already listed, since the
                    // engine counts from one. With 25 mail IDs listed the fetch starts at 26, and
                    // an empty list starts it at 0.
                    StartIndex = StartIndex + 1;
                }

                // These Exception objects are created only to carry a message into LogError; none
                // is thrown.
                Exception exStart = new Exception(CLASS_NAME + "->GetCheckedItems :: StartIndex for fetching results from searchEngine: " + StartIndex.ToString() + "' ::");
                SearchUserControl.LogError(CLASS_NAME, "GetCheckedItems", exStart);

                List<PrinoVex.ISearch.ISearch.Result> Results = FetchResultsFromSearchEngine(messagingItemType, StartIndex);

                int results_count = 0;

                if (Results != null)
                    results_count = Results.Count;

                Exception exEnd = new Exception(CLASS_NAME + "->GetCheckedItems :: Results fetched count from searchEngine: " + results_count.ToString() + "' ::");
                SearchUserControl.LogError(CLASS_NAME, "GetCheckedItems", exEnd);

                // A null fetch still returns the existing list through MergeResults.
                return MergeResults(messagingItemType, Results);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetCheckedItems", ex);
            }

            // Null comes back on failure, and also from MergeResults when the type's list does not
            // exist or the type is none of the three.
            return null;
        }

        /// <summary>
        /// Returns the number of IDs held for one item type; a list not yet created, or any other
        /// type, counts as zero.
        /// </summary>
        private int GetCheckedRowIDCount(PrinoVex.ISearch.ISearch.MessagingItemType messagingItemType)
        {
            int CheckedRowIDCount = 0;
            if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.MAIL)
            {
                if (m_CheckRowIDForMail != null)
                    CheckedRowIDCount = m_CheckRowIDForMail.Count;
            }
            else if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.ATTACHMENT)
            {
                if (m_CheckRowIDForAttachment != null)
                    CheckedRowIDCount = m_CheckRowIDForAttachment.Count;
            }
            else if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.CALENDAR)
            {
                if (m_CheckRowIDForCalendar != null)
                    CheckedRowIDCount = m_CheckRowIDForCalendar.Count;
            }
            return CheckedRowIDCount;
        }

        /// <summary>
        /// Asks the engine with paging off, so the whole remainder from StartIndex is expected in
        /// one list. The result is null when no handler is attached or the call fails.
        /// </summary>
        private List<PrinoVex.ISearch.ISearch.Result> FetchResultsFromSearchEngine(PrinoVex.ISearch.ISearch.MessagingItemType messagingItem, int StartIndex)
        {
            List<PrinoVex.ISearch.ISearch.Result> Results = null;
            try
            {
                if (OnGetSearchResultsEvent != null)
                {
                    Results = OnGetSearchResultsEvent(messagingItem, StartIndex, false);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "FetchResultsFromSearchEngine", ex);
            }

            return Results;
        }

        /// <summary>
        /// Appends the ItemID of each fetched hit to the list for the given type without checking
        /// for IDs already there, and returns that list itself, so later changes to it are visible
        /// to the caller.
        /// </summary>
        private ArrayList MergeResults(PrinoVex.ISearch.ISearch.MessagingItemType messagingItemType, List<PrinoVex.ISearch.ISearch.Result> Results)
        {
            try
            {
                if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.MAIL)
                {
                    if (m_CheckRowIDForMail != null)
                    {
                        if (Results != null && Results.Count > 0)
                        {
                            foreach (PrinoVex.ISearch.ISearch.Result result in Results)
                            {
                                m_CheckRowIDForMail.Add(result.ItemID);
                            }
                        }
                        int results_count = 0;

                        if (m_CheckRowIDForMail != null)
                            results_count = m_CheckRowIDForMail.Count;

                        Exception exEnd = new Exception(CLASS_NAME + "->MergeResults :: m_CheckRowIDForMail count after merging: " + results_count.ToString() + "' ::");
                        SearchUserControl.LogError(CLASS_NAME, "MergeResults", exEnd);

                        return m_CheckRowIDForMail;
                    }
                }
                else if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.CALENDAR)
                {
                    if (m_CheckRowIDForCalendar != null)
                    {
                        if (Results != null && Results.Count > 0)
                        {
                            foreach (PrinoVex.ISearch.ISearch.Result result in Results)
                            {
                                m_CheckRowIDForCalendar.Add(result.ItemID);
                            }
                        }
                        int results_count = 0;

                        if (m_CheckRowIDForCalendar != null)
                            results_count = m_CheckRowIDForCalendar.Count;

                        Exception exEnd = new Exception(CLASS_NAME + "->MergeResults :: m_CheckRowIDForCalendar count after merging: " + results_count.ToString() + "' ::");
                        SearchUserControl.LogError(CLASS_NAME, "MergeResults", exEnd);

                        return m_CheckRowIDForCalendar;
                    }
                }
                else if (messagingItemType == PrinoVex.ISearch.ISearch.MessagingItemType.ATTACHMENT)
                {
                    if (m_CheckRowIDForAttachment != null)
                    {
                        if (Results != null && Results.Count > 0)
                        {
                            foreach (PrinoVex.ISearch.ISearch.Result result in Results)
                            {
                                m_CheckRowIDForAttachment.Add(result.ItemID);
                            }
                        }
                        int results_count = 0;

                        if (m_CheckRowIDForMail != null)
                            results_count = m_CheckRowIDForAttachment.Count;

                        Exception exEnd = new Exception(CLASS_NAME + "->MergeResults :: m_CheckRowIDForAttachment count after merging: " + results_count.ToString() + "' ::");
                        SearchUserControl.LogError(CLASS_NAME, "MergeResults", exEnd);

                        return m_CheckRowIDForAttachment;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "MergeResults", ex);
            }

            return null;
        }

        /// <summary>
        /// Copies into DestinationResults each source hit that Contains does not already find
        /// there. A null or empty source raises an exception that the method's own catch block
        /// logs, so the caller sees no error.
        /// </summary>
        private void MergeResult(List<PrinoVex.ISearch.ISearch.Result> SourceResults, List<PrinoVex.ISearch.ISearch.Result> DestinationResults)
        {
            try
            {
                if (SourceResults != null && SourceResults.Count > 0)
                {
                    if (DestinationResults == null)
                    {
                        DestinationResults = new List<PrinoVex.ISearch.ISearch.Result>();
                    }
                    foreach (PrinoVex.ISearch.ISearch.Result result in SourceResults)
                    {
                        if (!DestinationResults.Contains(result))
                        {
                            DestinationResults.Add(result);
                        }
                    }
                }
                else
                {
                    throw (new Exception("SourceResults is either null or there are no entries."));
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "MergeResult", ex);
            }

        }


        #endregion
    }
}
