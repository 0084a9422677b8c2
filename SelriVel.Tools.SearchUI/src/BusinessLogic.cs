/*
 * Runs searches over mail, calendar, contact and attachment items by turning a query builder's
 * filters into filter dictionaries and raising OnSearchClick with them, then queues each result
 * list on the thread pool for a per-type result processor. A new GUID in m_searchID marks the
 * search allowed to run; StopSearch clears it and each step compares its own copy, while
 * m_searchEngineQueryCount and isSearchEngineBusy let a stop wait out an engine call. Highlight
 * tokens built when a search starts are read later by the preview methods, which wrap matches in
 * span tags. Saved searches round-trip through a BinaryFormatter file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using SelriVel.Tools.SearchUI.ProcessResultItem;
using static SelriVel.Tools.SearchUI.UserControls.AdvanceSearch;
using static SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch;
using SelriVel.UI.MailPreview;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Diagnostics;
using Result = PrinoVex.ISearch.ISearch.Result;
using Filter = PrinoVex.ISearch.ISearch.Filter;
using MailPreview = SelriVel.UI.MailPreview;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// This class contains all the business logic and methods for the search engine core
    /// </summary>
    internal class BusinessLogic
    {
        #region Internal Variables and Collections
        /// <summary>
        /// Name of the saved result last written by SaveSearchResult. ResetAll and StopSearch set
        /// it back to an empty string, so a stopped or reset search no longer carries the name of a
        /// saved entry.
        /// </summary>
        private string m_currentResultName = "";
        private const string CLASS_NAME = "BusinessLogic";
        /// <summary>
        /// Cached keys of the saved-results dictionary. It is rebuilt every time the store is read
        /// or written (save, open, name list), and clearSavedResults drops it.
        /// getSavedResultsNameList hands this same list instance to its caller.
        /// </summary>
        private List<string> m_savedResultNamesList = null;
        /// <summary>
        /// Id of the search that is currently allowed to run. Both search entry points store a
        /// fresh GUID here and keep a local copy; every helper compares the copy with this field
        /// before and after each engine call. StopSearch sets it to null, and starting a newer
        /// search replaces it, so an older worker fails its next comparison and returns early.
        /// </summary>
        private string m_searchID = null;
        private List<Filter> m_FilterList = null;
        private List<char> m_charsToExclude = new List<char>(new char[] { '\t', '\n', '\r', ',', ';' });
        /// <summary>
        /// Query builder of the last search run or opened. SaveSearchResult stores it with General
        /// and Proximity entries, OpenSearchResult restores it from such an entry, and
        /// ProcessKeyWordSearchResult replaces it with a builder holding only the keyword.
        /// </summary>
        internal QueryBuilderClass m_objQueryBuilder;
        /// <summary>
        /// Highlight tokens per item type. Each value is a multimap from field name to an ArrayList
        /// of HighlightTokens; the MessagingItemType.NONE entry holds the global-text words under
        /// the empty field name. It is built when a search starts, replaced when a saved result is
        /// opened, and read through GetHighlightTokens by every preview method.
        /// </summary>
        private Dictionary<MessagingItemType, MultimapDictionary> m_highlightingTokensDictionary = null;
        /// <summary>
        /// Which item types take part in a search. Each query helper runs only for an item type
        /// that is a key here mapped to true. CreateFilterCriteriaDictionary fills it, and opening
        /// a saved result replaces it with the map stored in that entry.
        /// </summary>
        internal Dictionary<MessagingItemType, bool> m_selectedMessagingItemType { get; set; }
        /// <summary>
        /// Number of engine calls in flight, changed only through Interlocked. The finally block of
        /// each query helper sets isSearchEngineBusy once this count is zero or lower, so the event
        /// is set even when the caller's own Set is skipped by an exception.
        /// </summary>
        private int m_searchEngineQueryCount = 0;
        /// <summary>
        /// Set while no search is querying the engine, reset when a search starts its queries.
        /// StopSearch blocks on it so a stop waits for the current engine call to return. It is
        /// created in the set state, so a stop issued before any search does not block.
        /// </summary>
        ManualResetEvent isSearchEngineBusy = new ManualResetEvent(true);

        /// <summary>
        /// One result processor per item type, created on first use by the createObject_ methods
        /// and reset on later searches rather than rebuilt, so their event handlers are attached
        /// only once. StopSearch stops them, SaveSearchResult reads their result arrays, and
        /// CheckOrUncheckedResults drives their check boxes.
        /// </summary>
        ProcessMailResult m_ProcessMailResultItem = null;
        ProcessAttachmentResult m_ProcessAttachmentResult = null;
        ProcessContactResult m_ProcessContactResult = null;
        ProcessCalendarResult m_ProcessCalenderResult = null;

        /// <summary>
        /// The collection object contains the list af all the querybuilders
        /// currently opened
        /// </summary>
        ArrayList m_QueryBuilders = null;
        #endregion
        #region Internal Events

        /// <summary>
        /// Raised with a table name when a processor finishes a table, just before
        /// OnHideDataTableProcessing is raised for the same table.
        /// </summary>
        internal event delegate_enableResultSet OnEnableResultSet;

        /// <summary>
        /// Raised by the calendar preview once the body has been highlighted; a failure in the
        /// handler is logged and the highlighted body is still returned.
        /// </summary>
        internal event GetSavedSearchHighlightTokens OnGetSavedSearchHighlightTokens;

        /// <summary>
        /// The engine call itself. Every query helper raises it with a SearchParams and reads the
        /// SearchReturnTypeParams written to the out parameter, which the language requires to be
        /// assigned by the time the handler returns. StartSearch returns without searching when no
        /// handler is attached.
        /// </summary>
        internal event StartSearchButtonClick OnSearchClick; //start searching events

        /// <summary>
        /// Answers a processor's request for the object behind an id;
        /// ProcessResultItem_OnGetResultObject forwards to it and returns null when nothing is
        /// attached.
        /// </summary>
        internal event GetResultObject OnGetResultObject;

        /// <summary>
        /// Receives each data table a processor builds together with its visible-column map; for
        /// contact results the map passed is null.
        /// </summary>
        internal event DataTableCreated OnDataTableCreated;

        /// <summary>
        /// Raised at the end of every search path, also when StartSearch finds nothing to search,
        /// and from the finally blocks of OpenSearchResult and ProcessKeyWordSearchResult, so the
        /// UI leaves its searching state even after a failure. StartRegularExprSearch may raise it
        /// once per empty query builder and again at the end.
        /// </summary>
        internal event searchCompleted OnSearchCompleted;

        /// <summary>
        /// Raised by StopSearch right after m_searchID is cleared and before it waits on
        /// isSearchEngineBusy, so the handler can cut short the engine call that keeps the event
        /// reset.
        /// </summary>
        internal event StopSearchEngine OnStopSearchEngine;

        /// <summary>
        /// Raised last by StopSearch, after every wait has returned, unless one of the earlier
        /// steps threw.
        /// </summary>
        internal event searchStoped OnSearchStoped;

        /// <summary>
        /// Lets the UI refill the General or Proximity search controls from a saved query builder
        /// before the saved search is run again.
        /// </summary>
        internal event LoadFilters OnLoadFilters;

        /// <summary>
        /// Receives the summed TotalHits of all queries of a search, or of both lists in a keyword
        /// result file. OpenSearchResult raises it with 0, since no count is gathered on that path.
        /// </summary>
        internal event UpdateFoundResultItemCount OnUpdateFoundResultItemCount;

        /// <summary>
        /// Raised by ShowToolStripProgressOnStatucStrip; the paired event below is raised by
        /// HideToolStripProgressOnStatucStrip.
        /// </summary>
        internal event dEnableLoadingToolStrip EnableLoadingToolStrip;

        internal event dDisableLoadingToolStrip DisableLoadingToolStrip;

        /// <summary>
        /// Forwarded from a processor when it starts working on a table; the hide event below is
        /// forwarded when it finishes.
        /// </summary>
        internal event ShowDataTableProcessing OnShowDataTableProcessing;

        internal event HideDataTableProcessing OnHideDataTableProcessing;

        /// <summary>
        /// Forwarded row range of a table a processor has updated, start and end as the processor
        /// reports them.
        /// </summary>
        internal event DataTableUpdated OnDataTableUpdated;

        /// <summary>
        /// Refills the Advance search controls from a saved entry: its name, the folder filters of
        /// its first filter detail and the whole detail list.
        /// </summary>
        internal event LoadAdvanceSearchFiltersDelegate LoadAdvanceSearchFiltersEvent;

        /// <summary>
        /// Refills the PreDefined search controls from a saved entry, passing the folder ids of its
        /// first filter detail.
        /// </summary>
        internal event LoadPreDefinedSearchFiltersDelegate LoadPreDefinedSearchFiltersEvent;

        /// <summary>
        /// Pulls the current Advance filter details from the UI when a search is saved; the
        /// PreDefined twin below does the same for predefined searches.
        /// </summary>
        internal event GetDynamicFilterDetailsDelegate GetDynamicFilterDetailsEvent;

        internal event GetPreDefinedFilterDetailsDelegate GetPreDefinedFilterDetailsEvent;

        /// <summary>
        /// Maps a filter's Operand1 to the field name or names used as multimap keys for its
        /// tokens. A result holding commas is split so the token is stored under each name.
        /// </summary>
        internal event GetActualFieldNameDelegate GetActualFieldNameEvent;

        internal event ShowOrHideTopCheckBoxDelegate ShowOrHideTopCheckBoxEvent;

        /// <summary>
        /// Read on save and used on open, these two events carry the list of Advance-search columns
        /// whose values are regular expressions.
        /// </summary>
        internal event GetRegexColNamesForAdvanceSearchDelegate GetRegexColNamesForAdvanceSearchEvent;

        internal event SetRegexColNamesOnOpenSearchResultsForAdvanceSearchDelegate SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent;

        /// <summary>
        /// Supplies the RegularExpressionTemplate stored with each token built from a UI filter;
        /// without a handler those tokens get RegularExpressionTemplate.NONE.
        /// </summary>
        internal event GetRegexTemplateObjectDelegate GetRegexTemplateObjectEvent;

        /// <summary>
        /// Backs p_objProcessResult_OnGetSearchResultsEvent, through which result processors fetch
        /// further results by start index and paging flag.
        /// </summary>
        internal event OnGetSearchResultsDelegate OnGetSearchResults;

        /// <summary>
        /// Raised by the open-result methods to run a saved search again once its filters are
        /// restored.
        /// </summary>
        internal event StartSearchDelegate StartSearchEvent;

        /// <summary>
        /// Asked by the mail and calendar previews, in fuzzy and word-wheel modes, to return the
        /// body with matches already wrapped in span tags. A handler has to be attached before a
        /// preview is shown in those modes.
        /// </summary>
        internal event GetHighlightedToken OnGetHighlightedTokenEvent;
        #endregion
        #region Constructors
        /// <summary>
        /// Builds the item-type map first, then reads the saved-results file. BinaryDesirialize
        /// creates the default file when the read finds none; the store it returns is not kept, so
        /// the call serves to make sure the file exists and can be read.
        /// </summary>
        internal BusinessLogic(string p_savedResultsFileName)
        {
            try
            {
                CreateFilterCriteriaDictionary();
                BinaryDesirialize(p_savedResultsFileName);
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, exp);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same setup as the file constructor without reading the saved-results file.
        /// </summary>
        internal BusinessLogic()
        {
            try
            {
                CreateFilterCriteriaDictionary();
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, exp);
            }
        }
        #endregion

        /// <summary>
        /// Marks every item type the configuration shows as selected. Contacts and calendar are
        /// added only when their MessageClass switches are on; mail and attachment are always
        /// added. Every query helper checks this map, so a type left out here is never queried even
        /// when the UI holds filters for it.
        /// </summary>
        private void CreateFilterCriteriaDictionary()
        {
            m_selectedMessagingItemType = new Dictionary<MessagingItemType, bool>();

            if (MessageClass.ShowContacts)
                m_selectedMessagingItemType.Add(MessagingItemType.CONTACTITEM, true);

            if (MessageClass.ShowCalendar)
                m_selectedMessagingItemType.Add(MessagingItemType.CALENDAR, true);

            m_selectedMessagingItemType.Add(MessagingItemType.MAIL, true);

            m_selectedMessagingItemType.Add(MessagingItemType.ATTACHMENT, true);
        }

        /// <summary>
        /// Scans every process on the machine and ends the windowless ones named EXCEL, WINWORD or
        /// POWERPNT. The try sits around the whole loop, so one process that cannot be read or
        /// ended stops the scan for all later ones; the error is logged under the name
        /// ShowAttachmentPreview.
        /// </summary>
        public void KillAllRelatedSubProcesses()
        {
            try
            {
                // Process.GetProcesses lists every process on the local machine, not only those
                // this program started, so any windowless process with one of these names is
                // ended.
                Process[] arrProccess = Process.GetProcesses();
                foreach (Process objProcess in arrProccess)
                {
                    // Office windows that the user has open are left alone; only the windowless
                    // instances that the previews leave behind are ended.
                    if (objProcess.MainWindowHandle != IntPtr.Zero)
                        continue;
                    // ProcessName carries no .exe suffix and the comparison is case-sensitive, so
                    // only these exact upper-case names match.
                    if (objProcess.ProcessName.ToString().Equals("EXCEL"))
                        objProcess.Kill();
                    if (objProcess.ProcessName.Equals("WINWORD"))
                        objProcess.Kill();
                    if (objProcess.ProcessName.Equals("POWERPNT"))
                        objProcess.Kill();

                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ShowAttachmentPreview", ex);
            }
        }

        /// <summary>
        /// Resets all the member variable
        /// </summary>
        /// <returns></returns>
        internal bool ResetAll()
        {
            // Clears the state tied to the last search or opened result; the result processors,
            // the selected item types and m_searchID are kept. Returns true, and false only when
            // an assignment throws.
            try
            {
                m_currentResultName = "";
                m_objQueryBuilder = null;
                m_highlightingTokensDictionary = null;
                m_QueryBuilders = null;
               
                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ResetAll", ex);
            }
            return false;
        }

        #region Search Methods
        internal void StopSearch()
        {
            // Stops a search in a fixed order: invalidate the id, ask the engine to stop, wait for
            // the engine to go idle, then stop each result processor that has found items and wait
            // for it. Clearing m_searchID first makes the worker skip any further queries, so the
            // wait on isSearchEngineBusy ends once the current call returns. Runs on the caller's
            // thread and blocks it throughout.
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "");

                // 1. After Stop search button is clicked the m_searchid is made null, and send a flag to all the other threads
                m_searchID = null;

                // 2. Execution of StoreAll query shold be stopped
                if (OnStopSearchEngine != null)
                    OnStopSearchEngine();

                // 3. Wait until the query execution engine is free to pickup new task.
                // The query execution engine is assumed to have picked up the StopAll Query
                SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "Before: isSearchEngineBusy.WaitOne");
                // Waits with no timeout; it returns once a query helper or StartSearch sets the
                // event after its last engine call.
                isSearchEngineBusy.WaitOne();
                SearchUserControl.LogInfo(CLASS_NAME, "StopSearch", "After: isSearchEngineBusy.WaitOne");

                // 4 . The attachment result processing should be stoped 
                if (m_ProcessAttachmentResult != null && m_ProcessAttachmentResult.isItemFound)
                {
                    // Setting Stop asks the processor's worker to quit, and the wait then holds
                    // until the processor signals its StopSearchManualResetEvent. Only processors
                    // that report found items are waited on; the mail and contact processors below
                    // follow the same pattern.
                    m_ProcessAttachmentResult.Stop = true;
                    m_ProcessAttachmentResult.StopSearchManualResetEvent.WaitOne();
                }

                // 5 . the email result processing should be stoped
                if (m_ProcessMailResultItem != null && m_ProcessMailResultItem.isItemFound)
                {
                    m_ProcessMailResultItem.Stop = true;
                    m_ProcessMailResultItem.StopSearchManualResetEvent.WaitOne();
                }

                // 6 . the contact result processing should be stoped as well
                if (m_ProcessContactResult != null && m_ProcessContactResult.isItemFound)
                {
                    m_ProcessContactResult.Stop = true;
                    m_ProcessContactResult.StopSearchManualResetEvent.WaitOne();
                }

                m_currentResultName = "";

                if (OnSearchStoped != null)
                    OnSearchStoped();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StopSearch", ex);
            }
        }

        /// <summary>
        /// Makes a new search id: a GUID in "N" format, 32 hexadecimal digits with no hyphens.
        /// Because every id is new, an old worker's local copy never equals the id of a later
        /// search. Returns an empty string only if creating the GUID throws.
        /// </summary>
        private string generateID()
        {
            try
            {
                System.Guid g = System.Guid.NewGuid();
                return g.ToString("N");
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "generateID", ex);
            }
            return string.Empty;
        }

        internal void BuildSearchQuery(QueryBuilderClass p_objQueryBuilder)
        {
        }

        #endregion

        #region Start Search

        /// <summary>
        /// This is the mail search tread and based on filters on the querybuilder it will search for
        /// listed items and show them
        /// </summary>
        /// <param name="p_Params"></param>
        internal void StartSearch(object p_Params)
        {
            // Local copy of this run's id; each helper compares it with m_searchID and stops when
            // they differ.
            string searchIDLocal = string.Empty;
            SearchUserControl.StartSearchParams objStartSearchParams = null;

            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "Start");

                // p_Params is the object handed to the thread start and must be a
                // SearchUserControl.StartSearchParams. Any other type makes this cast throw; the
                // outer catch logs it and OnSearchCompleted is not raised.
                objStartSearchParams = ((SearchUserControl.StartSearchParams)p_Params);

                // Only the first query builder is used on this path; StartRegularExprSearch is the
                // one that loops over all builders.
                QueryBuilderClass f_objQueryBuilder = (QueryBuilderClass)objStartSearchParams.objQueryBuilders[0];
                m_objQueryBuilder = f_objQueryBuilder;

                // Nothing to search when there are neither UI filters nor global filter text. The
                // search is reported complete at once so the UI leaves its busy state, and
                // m_searchID stays as it was.
                if (f_objQueryBuilder == null || (f_objQueryBuilder.m_filtersFromUI == null && string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter)))
                {
                    if (OnSearchCompleted != null)
                        OnSearchCompleted.Invoke();

                    return;
                }

                // Without an engine handler there is nothing to query; this return also skips
                // OnSearchCompleted.
                if (OnSearchClick == null)
                    return;

                // Publishing the new id makes any older worker still running fail its next id
                // check.
                searchIDLocal = generateID();
                m_searchID = searchIDLocal;
                int TotalResultFound = 0;

                // Result lists per item type, filled through out parameters. Each stays null when
                // its type is not queried, and the processing step below skips null or empty
                // lists.
                List<Result> AttachmentResults = null;
                // Attachment results are copied into this list, and the list the helper returned
                // is dropped right after the copy.
                List<Result> AttachmentResultArrList = new List<Result>();
                
                List<Result>  EmailResultArrList = null;
                
                List<Result> CalResultArrList = null;

                List<Result>  ContactResultArrList = null;

                // Create HighlightingTokensDictionary
                if (((objStartSearchParams.searchType == SearchUserControl.SearchType.General) || (objStartSearchParams.searchType == SearchUserControl.SearchType.Proximity)))
                {
              
                    // General and Proximity searches in regex mode take each filter operand whole
                    // as a pattern; other modes split the text into words. For an Advance search
                    // neither branch runs, so the token map of the previous search is left in
                    // place.
                    if (objStartSearchParams.objSearchMode == ISearch.SearchMode.RegularExpression)
                    {
                        m_highlightingTokensDictionary = createHighlightingTokensForRegexSearch(f_objQueryBuilder, objStartSearchParams.searchType);
                    }
                    else
                    {
                        // SearchType.General is passed even for Proximity, so both build tokens
                        // the same way, and no regex field list applies.
                        m_highlightingTokensDictionary = createHighlightingTokens(f_objQueryBuilder, SearchUserControl.SearchType.General, objStartSearchParams.objSearchMode, null);
                    }
                }
                else if (objStartSearchParams.searchType == SearchUserControl.SearchType.PreDefined)
                {
                    // PreDefined searches always use the regex token form, with the WEB_ADDRESS
                    // template on every token.
                    m_highlightingTokensDictionary = createHighlightingTokensForRegexSearch(f_objQueryBuilder, objStartSearchParams.searchType);
                }

                // From the Reset below until the final Set the engine counts as busy, so a
                // StopSearch arriving now waits. An exception skips the Set in this block, but
                // each helper's finally block sets the event whenever the query count has fallen
                // back to zero.
                try
                {
                    // Query Execution engine is busy
                    isSearchEngineBusy.Reset();

                    // intermediate variables for declaring the count of items
                    int MailCount = 0;
                    // Per-type TotalHits reported by the engine. They are summed for the
                    // found-count display and handed to each processor as its ResultsCount.
                    int AttachmentCount = 0;
                    int CalCount = 0;
                    int ContactCount = 0;
                        
                    // First the mail and attachment search is performed
                    if (!string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter) || (f_objQueryBuilder.m_filtersFromUI != null && f_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.MAIL)))
                    {
                        // Mail is queried when global text exists or the UI holds mail filters.
                        // The helper's return value, -1 on a stopped search, is not read; on a
                        // stop no query runs, so the out list stays null and the count 0, and
                        // nothing is added.
                        StartItemSearchWithoutAttachment(searchIDLocal, f_objQueryBuilder, MessagingItemType.MAIL, objStartSearchParams,  out EmailResultArrList, out MailCount);

                        TotalResultFound = TotalResultFound + MailCount;
                    }

                    // Calendar and contacts are queried only when their MessageClass switches are
                    // on, matching the keys CreateFilterCriteriaDictionary adds.
                    if(MessageClass.ShowCalendar)
                    {
                        if (!string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter) ||
                            (f_objQueryBuilder.m_filtersFromUI != null &&
                            f_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.CALENDAR)))
                        {
                            StartItemSearchWithoutAttachment(searchIDLocal,
                                    f_objQueryBuilder, MessagingItemType.CALENDAR, objStartSearchParams,
                             out CalResultArrList,
                             out CalCount);

                            TotalResultFound = TotalResultFound + CalCount;
                        }
                    }
                    if (MessageClass.ShowContacts)
                    {
                        if (!string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter) ||
                            (f_objQueryBuilder.m_filtersFromUI != null &&
                            f_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.CONTACTITEM)))
                        {
                            StartItemSearchWithoutAttachment(searchIDLocal,
                                  f_objQueryBuilder,
                                  MessagingItemType.CONTACTITEM, objStartSearchParams,
                          out ContactResultArrList,
                          out ContactCount);

                            TotalResultFound = TotalResultFound + ContactCount;
                        }
                    }

                    // Attachments get their own query here, built by the item query builder with
                    // the ATTACHMENT type, so UI attachment filters count as well as the global
                    // text.
                    if (MessageClass.ShowAttachments)
                    {
                        if (!string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter) ||
                            (f_objQueryBuilder.m_filtersFromUI != null &&
                            f_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.ATTACHMENT)))

                        {
                            StartAttachmentSearch(searchIDLocal,
                              f_objQueryBuilder,
                              MessagingItemType.ATTACHMENT, objStartSearchParams,
                      out AttachmentResults,
                      out AttachmentCount);

                            if  (AttachmentResults != null && AttachmentResults.Count > 0)
                                AttachmentResultArrList.AddRange(AttachmentResults);
                            AttachmentResults = null;

                            TotalResultFound = TotalResultFound + AttachmentCount;
                        }
  
                    }

                    // The found count is reported before any processing starts, as the sum of the
                    // per-type hits; for example 12 mail hits and 3 attachment hits show 15.
                    if (this.OnUpdateFoundResultItemCount != null)
                        OnUpdateFoundResultItemCount(TotalResultFound);

                    // Processing is queued in a fixed order: mail, calendar, contacts,
                    // attachments. Start_ProcessingResult itself returns without queueing once the
                    // id no longer matches.
                    if (EmailResultArrList != null && EmailResultArrList.Count > 0)
                        Start_ProcessingResult(searchIDLocal, EmailResultArrList, MailCount, MessagingItemType.MAIL);

                    if(MessageClass.ShowCalendar)
                    if (CalResultArrList != null && CalResultArrList.Count > 0)
                        Start_ProcessingResult(searchIDLocal, CalResultArrList, CalCount, MessagingItemType.CALENDAR);

                    if (MessageClass.ShowContacts)
                        if (ContactResultArrList != null && ContactResultArrList.Count > 0)
                            Start_ProcessingResult(searchIDLocal, ContactResultArrList, ContactCount,
                                MessagingItemType.CONTACTITEM);

                    if (AttachmentResultArrList != null && AttachmentResultArrList.Count > 0)
                        Start_ProcessingResult(searchIDLocal, AttachmentResultArrList, AttachmentCount, MessagingItemType.ATTACHMENT);

                    // completed an action - so release
                    isSearchEngineBusy.Set();
                }
                catch (Exception ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "StartSearch", ex);
                }
                finally
                {
                    AttachmentResults = null;
                    AttachmentResultArrList = null;
                    ContactResultArrList = null;
                    EmailResultArrList = null;
                }

                // Raised even when the inner block failed, since the inner catch only logs;
                // processing queued above may still be running on pool threads.
                if (OnSearchCompleted != null)
                    OnSearchCompleted.Invoke();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartSearch", ex);
            }
            finally
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "End");
                objStartSearchParams = null;
                p_Params = null;
            }
        }

        /// <summary>
        /// Adds the given tokens to the highlighting tokens dictionary
        /// </summary>
        /// <param name="Tokens"></param>
        /// <param name="p_MessagingItemType"></param>
        /// <param name="p_SearchMode"></param>
        internal void AddTokensToHighlightingTokensDictionaryForFuzzySearch(List<string> Tokens, MessagingItemType p_MessagingItemType, ISearch.SearchMode p_SearchMode)
        {
            try
            {
                // Adds extra words to the token map of the given item type, or to the global NONE
                // entry when that type has no entry. Nothing happens when the map is missing or
                // empty, so this has to run after a search has built it. If neither key exists,
                // the lookup inside AddToken fails and is logged there.
                if (Tokens != null && Tokens.Count > 0 && m_highlightingTokensDictionary != null && m_highlightingTokensDictionary.Count > 0)
                {
                    if (m_highlightingTokensDictionary.ContainsKey(p_MessagingItemType))
                    {
                        AddToken(Tokens, p_MessagingItemType, p_SearchMode);
                    }
                    else
                    {
                        AddToken(Tokens, MessagingItemType.NONE, p_SearchMode);
                    }
                }
            }
            catch (Exception)
            {
                SearchUserControl.LogInfo(CLASS_NAME, "AddTokensToHighlightingTokensDictionaryForFuzzySearch", "End");
            }
        }

        private void AddToken(List<string> Tokens, MessagingItemType p_MessagingItemType, ISearch.SearchMode p_SearchMode)
        {
            try
            {
                // Appends one new token per word to every field list of the chosen entry, so each
                // word is highlighted in every field that already has tokens. Each token gets the
                // WEB_ADDRESS template, the current highlight colour and the preview form of the
                // search mode. Example: fields Body and Subject with words a and b each gain two
                // tokens.
                MultimapDictionary objMultimapDictionary = m_highlightingTokensDictionary[p_MessagingItemType];
                if (objMultimapDictionary != null && objMultimapDictionary.ObjMultimapDictionary != null && objMultimapDictionary.ObjMultimapDictionary.Count > 0)
                {
                    // The keys are copied to an array first because the loop writes back into the
                    // dictionary through its indexer, and changing a dictionary while enumerating
                    // its Keys collection makes the enumeration throw.
                    string[] AllKeys = new string[objMultimapDictionary.ObjMultimapDictionary.Keys.Count];
                    objMultimapDictionary.ObjMultimapDictionary.Keys.CopyTo(AllKeys, 0);
                    for (int j = 0; j < AllKeys.Length; j++)
                    {
                        ArrayList HighlightArr = objMultimapDictionary.ObjMultimapDictionary[AllKeys[j]];
                        foreach (string Token in Tokens)
                        {
                            HighlightTokens objHighlightpToken = new HighlightTokens(Token, MessageClass.m_textHighlightColor, RegularExpressionTemplate.WEB_ADDRESS, GetMailPreviewSearchMode(p_SearchMode));
                            HighlightArr.Add(objHighlightpToken);
                        }
                        // The list was changed in place, so this puts the same reference back
                        // under its key.
                        objMultimapDictionary.ObjMultimapDictionary[AllKeys[j]] = HighlightArr;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddToken", ex);
            }
        }

        /// <summary>
        /// Regural Expression Search
        /// </summary>
        /// <param name="p_Params"></param>
        internal void StartRegularExprSearch(object p_Params)
        {
            // Used for Advance searches: runs one query pass per query builder on this thread,
            // collecting each builder's token map, item results and attachment results, then
            // merges each kind across builders before processing. A stop ends the remaining passes
            // through the id checks inside the helpers.
            string searchIDLocal = string.Empty;
            SearchUserControl.StartSearchParams objStartSearchParams = null;
            // One token map per query builder, merged into one map after the loop.
            ArrayList ItemResultsForRegexSearchArrList = new ArrayList();
            // Attachment result lists per builder; they are merged with every duplicate kept.
            ArrayList ItemsResultForRegexSearch = new ArrayList();
            List<Result> AttachmentResults = null;
            // Item result lists per builder; they are merged with optional removal of results
            // sharing an MD5.
            ArrayList TotalResults = new ArrayList();
            // Each call overwrites these two counts, so after the loop they hold the values of the
            // last builder that ran; they are passed as the ResultsCount of the merged lists.
            int EmailSearchHitsCount = 0;
            int AttachmentSearchHitsCount = 0;
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "Start");

                objStartSearchParams = ((SearchUserControl.StartSearchParams)p_Params);

                int TotalResultFound = 0;

                searchIDLocal = generateID();
                m_searchID = searchIDLocal;

                // Query builders run strictly one after another, each with its own engine calls.
                for (int index = 0; index < objStartSearchParams.objQueryBuilders.Count; index++)
                {
                    QueryBuilderClass f_objQueryBuilder = (QueryBuilderClass)objStartSearchParams.objQueryBuilders[index];
                    // Folder and reader filters from the parameters are added to each builder
                    // before any query or token is built from it.
                    f_objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(objStartSearchParams.folderIdArray, objStartSearchParams.ReaderIdArray);
                    m_objQueryBuilder = f_objQueryBuilder;

                    // An empty builder raises OnSearchCompleted and is skipped; later builders
                    // still run, so the event can fire more than once in one search.
                    if (f_objQueryBuilder == null || (f_objQueryBuilder.m_filtersFromUI == null && string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter)))
                    {
                        if (OnSearchCompleted != null)
                            OnSearchCompleted.Invoke();
                        continue;
                    }

                    // Without an engine handler every builder is skipped, yet the merge and
                    // processing below still run on empty lists.
                    if (OnSearchClick == null)
                        continue;

                    int SearchHitsCount = 0;

                    List<Result> ItemsResultArray = null;

                    try
                    {
                        // Query Execution engine is busy
                        isSearchEngineBusy.Reset();

                        // Create Highlighting Tokens
                        m_highlightingTokensDictionary = createHighlightingTokens(f_objQueryBuilder, SearchUserControl.SearchType.Advance, ISearch.SearchMode.RegularExpression, objStartSearchParams.RegexFieldNames);
                        // Each builder's token map is built in regex mode with the caller's list
                        // of regex field names, then kept so the maps of all builders can be
                        // merged.
                        ItemResultsForRegexSearchArrList.Add(m_highlightingTokensDictionary);

                        // The mail type is always used here; the helper also runs the attachment
                        // query from the global text when attachments are selected.
                        SearchHitsCount = StartItemSearchForRegex(searchIDLocal, f_objQueryBuilder, MessagingItemType.MAIL, objStartSearchParams.objSearchMode, out AttachmentResults, out ItemsResultArray, out EmailSearchHitsCount, out AttachmentSearchHitsCount);

                        if (ItemsResultArray != null)
                            TotalResults.Add(ItemsResultArray);

                        if (AttachmentResults != null && AttachmentResults.Count > 0)
                            ItemsResultForRegexSearch.Add(AttachmentResults);
                        AttachmentResults = null;

                        // A stopped pass returns -1, which this positive check keeps out of the
                        // total.
                        if (0 < SearchHitsCount)
                            TotalResultFound = TotalResultFound + SearchHitsCount;
                        SearchHitsCount = 0;

                        // completed an action - so release
                        isSearchEngineBusy.Set();
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "StartSearch", ex);
                    }
                    finally
                    {
                        AttachmentResults = null;
                    }
                }

                // merge the results
                bool RemoveDuplicates = MessageClass.ShowUniqueResults;
                // Item lists from all builders are merged; with ShowUniqueResults on, a result
                // whose MD5 was already taken is dropped.
                List<Result> TotalMailResults = MergeResults(TotalResults, RemoveDuplicates, false);
                TotalResults = null;
                // Attachment lists are merged with IsAttachmentResult true, so duplicates are
                // always kept here whatever the setting.
                List<Result> TotalRegexResults = MergeResults(ItemsResultForRegexSearch, RemoveDuplicates, true);
                ItemsResultForRegexSearch = null;

                // Replaces the last builder's token map with the merge of all of them, so previews
                // highlight tokens from every builder.
                m_highlightingTokensDictionary = MergeHighlightingTokensForAdvancdSearch(ItemResultsForRegexSearchArrList);

                if (OnUpdateFoundResultItemCount != null)
                    OnUpdateFoundResultItemCount(TotalResultFound);

                // Both processors are started even for empty merged lists; Start_ProcessingResult
                // then creates or resets the processor but queues nothing.
                Start_ProcessingResult(searchIDLocal, TotalMailResults, EmailSearchHitsCount, MessagingItemType.MAIL);

                Start_ProcessingResult(searchIDLocal, TotalRegexResults, AttachmentSearchHitsCount, MessagingItemType.ATTACHMENT);

                if (OnSearchCompleted != null)
                    OnSearchCompleted.Invoke();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartSearch", ex);
            }
            finally
            {
                SearchUserControl.LogInfo(CLASS_NAME, "StartSearch", "End");
                objStartSearchParams = null;
                p_Params = null;
            }
        }

        private Dictionary<MessagingItemType, MultimapDictionary> MergeHighlightingTokensForAdvancdSearch(ArrayList HighlightingTokens)
        {
            // Combines several token maps into one. Each item type gets an empty multimap on first
            // sight; then, for every field, a new ArrayList with that field's tokens is passed to
            // MultimapDictionary.Add under the field name. GetHighlightTokens reads field lists
            // holding tokens or nested ArrayLists, so either form the merge leaves is read back.
            Dictionary<MessagingItemType, MultimapDictionary> MergedResults = new Dictionary<MessagingItemType, MultimapDictionary>();
            MultimapDictionary outerScopeKeyValue = null;

            try
            {
                if (HighlightingTokens != null && HighlightingTokens.Count > 0)
                {
                    MessagingItemType f_type = MessagingItemType.MAIL;
                    for (int i = 0; i < HighlightingTokens.Count; i++)
                    {
                        MultimapDictionary objMultimapDictionary = null;
                        foreach (KeyValuePair<MessagingItemType, MultimapDictionary> Key in (Dictionary<MessagingItemType, MultimapDictionary>)HighlightingTokens[i])
                        {
                            // Holds the key of the entry being merged; it is reassigned for every
                            // entry.
                            f_type = (MessagingItemType)Key.Key;
                            // Each item type's tokens are merged under that type.
                            if (!MergedResults.TryGetValue(f_type, out outerScopeKeyValue))
                            {
                                outerScopeKeyValue = new MultimapDictionary();
                                MergedResults.Add(f_type, outerScopeKeyValue);
                            }

                            objMultimapDictionary = (MultimapDictionary)Key.Value;

                            // A null or empty multimap adds no fields, but its item type still
                            // gets an entry in the result.
                            if (objMultimapDictionary != null && objMultimapDictionary.Count > 0 && objMultimapDictionary.ObjMultimapDictionary != null && objMultimapDictionary.ObjMultimapDictionary.Count > 0)
                            {
                                foreach (KeyValuePair<string, ArrayList> _Key in objMultimapDictionary.ObjMultimapDictionary)
                                {
                                    try
                                    {
                                        // The copy is handed over only after its last token is
                                        // added, so an empty field adds nothing and each non-empty
                                        // field adds one fresh list instead of the source list.
                                        ArrayList TempArray = new ArrayList();
                                        // !!! Very Imp piece of code - START
                                        for (int j = 0; j < _Key.Value.Count; j++)
                                        {
                                            HighlightTokens Item = (HighlightTokens)_Key.Value[j];
                                            TempArray.Add(Item);
                                            if (j == _Key.Value.Count - 1)
                                                AddEntryToMultiMapDictionary(_Key.Key, TempArray, ref outerScopeKeyValue);
                                        }
                                        // !!! Very Imp piece of code - END
                                    }
                                    catch (Exception ex)
                                    {
                                        SearchUserControl.LogError(CLASS_NAME, "MergeHighlightingTokens", ex);
                                    }
                                }
                            }
                        }
                    }
                  }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "MergeHighlightingTokens", ex);
            }
            return MergedResults;
        }

        private void AddEntryToMultiMapDictionary(string Key, object Value, ref MultimapDictionary p_MultimapDictionary)
        {
            try
            {
                // A failing Add is logged and that field is dropped, so one bad field does not end
                // the merge.
                p_MultimapDictionary.Add(Key, Value);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddEntryToMultiMapDictionary", ex);
            }
        }

        private List<Result> MergeResults(ArrayList TotalMailResults, bool RemoveDuplicates, bool IsAttachmentResult)
        {
            // Flattens a list of result lists into one list in input order. For item results with
            // RemoveDuplicates on, only the first result per MD5 is kept; attachment results are
            // always kept in full. Example: [a(m1), b(m2)] and [c(m1)] give [a, b] with removal
            // and [a, b, c] without.
            List<string> MD5Array = new List<string>();
            List<Result> MergeResultsArray = new List<Result>();

            try
            {
                if (TotalMailResults != null && TotalMailResults.Count > 0)
                {
                    for (int i = 0; i < TotalMailResults.Count; i++)
                    {
                        try
                        {
                            // Each entry must be a List<Result>; a null entry or one of another
                            // type is logged and only that entry is skipped.
                            List<Result> Results = (List<Result>)TotalMailResults[i];
                            if (Results != null)
                            {
                                foreach (Result r in Results)
                                {
                                    try
                                    {
                                        // A null result is logged and skipped without ending the
                                        // inner loop.
                                        if (r == null)
                                            throw new Exception("Result object is null.");

                                        string MD5 = r.MD5;
                                        if (!IsAttachmentResult)
                                        {
                                            if (RemoveDuplicates)
                                            {
                                                // List.Contains scans the kept MD5 values, so this
                                                // check grows with the number of results kept so
                                                // far.
                                                if (!MD5Array.Contains(MD5))
                                                {
                                                    MD5Array.Add(MD5);

                                                    MergeResultsArray.Add(r);
                                                }
                                            }
                                            else
                                            {
                                                MergeResultsArray.Add(r);
                                            }
                                        }
                                        else
                                        {
                                            MergeResultsArray.Add(r);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        SearchUserControl.LogError(CLASS_NAME, "MergeResults->foreach", ex);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("results object is null.");
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "MergeResults->for", ex);
                        }
                    }// end of for
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "MergeResults", ex);
            }
            finally
            {
                MD5Array = null;
            }

            return MergeResultsArray;
        }

        private Result[] RemoveDuplicateResults(Result[] TotalResults)
        {
            // Keeps the first result per MD5 in input order. Returns null rather than an empty
            // array for empty input, and null when a step throws, for example on a null array or a
            // null result.
            List<string> IDList = new List<string>();

            List<Result> ResultArrayNew = new List<Result>();

            Result[] ResultArray = null;
            try
            {
                foreach (Result r in TotalResults)
                {
                    string ID = r.MD5;
                    if (!IDList.Contains(ID))
                    {
                        IDList.Add(ID);
                        ResultArrayNew.Add(r);
                    }
                }
                if (ResultArrayNew != null && ResultArrayNew.Count > 0)
                {
                    ResultArray = new Result[ResultArrayNew.Count];
                    ResultArrayNew.CopyTo(ResultArray, 0);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "MergeResults", ex);
            }
            finally
            {
                IDList = null;
                ResultArrayNew = null;
            }

            return ResultArray;
        }

        private string GetItemID(Result Item)
        {
            // Returns the unique id string of a MailID, AttachmentID or ContactID. The types are
            // compared exactly, so any other id type, including a subclass of these three, gives
            // null; a null ItemID is logged and also gives null.
            string ItemID = null;
            try
            {
                if (Item.ItemID.GetType() == typeof(MailID))
                {
                    ItemID = ((MailID)Item.ItemID).GetUniqueID();
                }
                else if (Item.ItemID.GetType() == typeof(AttachmentID))
                {
                    ItemID = ((AttachmentID)Item.ItemID).GetUniqueID();
                }
                else if (Item.ItemID.GetType() == typeof(ContactID))
                {
                    ItemID = ((ContactID)Item.ItemID).GetUniqueID();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetItemID", ex);
            }
            finally
            {
                Item = null;
            }

            return ItemID;
        }

        private int StartItemSearch(string p_searchID, QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messagingItemType, SearchUserControl.StartSearchParams startSearchParam, out List<Result> p_ItemsResultArray, out List<Result> p_AttachmentResultArray, out int MailsTotalHist,  out int AttachmentTotalHits)
        {
            // Runs up to two engine calls for one item type: first an attachment query built from
            // the global text, when there is one and attachments are selected, then the query for
            // the item type itself. Returns the summed hits, or -1 when the search was stopped
            // between steps.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters = null;
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_AttachmentFilters = null;

            p_ItemsResultArray = null;
            p_AttachmentResultArray = null;

            int SearchHitsCount = 0;
            MailsTotalHist = 0;
            AttachmentTotalHits = 0;
            try
            {
                // The attachment query runs only for global text; UI attachment filters alone do
                // not trigger it on this path.
                if (!string.IsNullOrEmpty(p_objQueryBuilder.m_globalFilter) && m_selectedMessagingItemType.ContainsKey(MessagingItemType.ATTACHMENT) && m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                {
                    p_AttachmentFilters = BuildAttachmentQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType, startSearchParam.objSearchMode);

                    // In regex mode the global text is cleared on the caller's builder after the
                    // attachment query is built, so the item query built below gets no global
                    // text, and the builder keeps it cleared afterwards.
                    if (startSearchParam.objSearchMode == ISearch.SearchMode.RegularExpression)
                        p_objQueryBuilder.m_globalFilter = null;

                    // The engine is called only while this search is still the current one.
                    if (p_searchID == m_searchID)
                    {
                        // Counts the engine call as in flight until the matching decrement after
                        // the results are read.
                        Interlocked.Increment(ref m_searchEngineQueryCount);
                        SearchParams objSearchParams = new SearchParams();
                        objSearchParams.DicFilterObj = p_AttachmentFilters;
                        objSearchParams.objSearchMode = startSearchParam.objSearchMode;
                        objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                        objSearchParams.itemType = ISearch.MessagingItemType.ATTACHMENT;
                        objSearchParams.ThreadSafe = false;

                        SearchReturnTypeParams objReturntypeParams = null;

                        // The handler runs the query; its results are in the out parameter when it
                        // returns, and null means nothing was found.
                        OnSearchClick(objSearchParams, out objReturntypeParams);

                        if (objReturntypeParams != null)
                        {
                            p_AttachmentResultArray = objReturntypeParams.Results;
                            AttachmentTotalHits = objReturntypeParams.TotalHits;
                        }
                        else
                        {
                            p_AttachmentResultArray = null;
                            AttachmentTotalHits = 0;
                        }

                        SearchHitsCount = AttachmentTotalHits;
                        Interlocked.Decrement(ref m_searchEngineQueryCount);
                    }

                    // Returns -1 if a stop happened while the engine call ran, so the item query
                    // is not started.
                    if (p_searchID != m_searchID)
                        return -1;
                }
                else
                {
                    // When no attachment query runs, the attachment processor's old result array
                    // is cleared, and a later save finds nothing old for attachments.
                    if (m_ProcessAttachmentResult != null)
                        m_ProcessAttachmentResult.m_ResultArray = null;
                }

                // Only a selected item type is queried; otherwise 0 is returned with null results.
                if (m_selectedMessagingItemType.ContainsKey(p_messagingItemType) && m_selectedMessagingItemType[p_messagingItemType])
                {
                    p_ItemFilters = BuildItemQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);
                    // An empty or null filter dictionary means the builder had nothing for this
                    // type, so no call is made.
                    if ((p_ItemFilters != null) && (0 < p_ItemFilters.Count))
                    {
                        Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ClonedItemFilters = null;
                        try
                        {
                            // We have to block when the query is executing
                            
                            // First clone the query
                            // Some times the query gets modified while it is executing
                            // This is because the search engine is async
                            Interlocked.Increment(ref m_searchEngineQueryCount);
                            // The engine gets a clone so that later changes to the builder's
                            // filter arrays do not reach a query in progress; see CloneSearchQuery
                            // for what the clone carries.
                            if (p_searchID == m_searchID)
                            {
                                p_ClonedItemFilters = CloneSearchQuery(p_ItemFilters);
                            }

                            if (p_searchID == m_searchID)
                            {
                                SearchParams objSearchParams = new SearchParams();
                                objSearchParams.DicFilterObj = p_ClonedItemFilters;
                                objSearchParams.objSearchMode = startSearchParam.objSearchMode;
                                objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                                objSearchParams.itemType = MessageClass.GetMessagingTypeOfISearch(p_messagingItemType);
                                objSearchParams.ThreadSafe = false;
                                SearchReturnTypeParams objReturntypeParams = null;

                                OnSearchClick(objSearchParams, out objReturntypeParams);

                                if (objReturntypeParams != null)
                                {
                                    p_ItemsResultArray = objReturntypeParams.Results;
                                    MailsTotalHist = objReturntypeParams.TotalHits;
                                }
                                else
                                {
                                    p_ItemsResultArray = null;
                                    MailsTotalHist = 0;
                                }

                                // Example: 40 item hits and 5 attachment hits return 45.
                                SearchHitsCount = MailsTotalHist + AttachmentTotalHits;
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
                        }
                        finally
                        {
                            // regardless of what happens , we need to decrement the count to 0 once query execution is completed
                            // if we don't do this , the main thread will block indeffinitely , so it is necessary to decrement the
                            // counter after query execution is completed
                            Interlocked.Decrement(ref m_searchEngineQueryCount);

                            // no longer required - clean it up
                            p_ClonedItemFilters = null;
                        }

                        if (p_searchID != m_searchID)
                            return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
            }
            finally
            {
                p_searchID = null;
                p_objQueryBuilder = null;
                p_ItemFilters = null;
                p_AttachmentFilters = null;

                // Once no engine call is counted, the busy event is set so a waiting StopSearch
                // can go on.
                if (0 >= m_searchEngineQueryCount)
                {
                    isSearchEngineBusy.Set();
                }
            }
            return SearchHitsCount;
        }

        private int StartItemSearchWithoutAttachment(string p_searchID, QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messagingItemType, SearchUserControl.StartSearchParams startSearchParam, out List<Result> p_ItemsResultArray, out int CalTotalHist)
        {
            // The item part of StartItemSearch on its own: builds the query for one item type,
            // clones it, calls the engine and returns that type's hits both as the return value
            // and through CalTotalHist. StartSearch uses it for mail, calendar and contacts alike.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters = null;

            p_ItemsResultArray = null;

            int SearchHitsCount = 0;
            CalTotalHist = 0;
            try
            {
                // The type must be a key mapped to true in m_selectedMessagingItemType; otherwise
                // 0 is returned with a null list.
                if (m_selectedMessagingItemType.ContainsKey(p_messagingItemType) && m_selectedMessagingItemType[p_messagingItemType])
                {
                    p_ItemFilters = BuildItemQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);
                    if ((p_ItemFilters != null) && (0 < p_ItemFilters.Count))
                    {
                        Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ClonedItemFilters = null;
                        try
                        {
                            // We have to block when the query is executing

                            // First clone the query
                            // Some times the query gets modified while it is executing
                            // This is because the search engine is async
                            Interlocked.Increment(ref m_searchEngineQueryCount);
                            if (p_searchID == m_searchID)
                            {
                                p_ClonedItemFilters = CloneSearchQuery(p_ItemFilters);
                            }

                            if (p_searchID == m_searchID)
                            {
                                SearchParams objSearchParams = new SearchParams();
                                objSearchParams.DicFilterObj = p_ClonedItemFilters;
                                objSearchParams.objSearchMode = startSearchParam.objSearchMode;
                                objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                                objSearchParams.itemType = MessageClass.GetMessagingTypeOfISearch(p_messagingItemType);
                                objSearchParams.ThreadSafe = false;
                                SearchReturnTypeParams objReturntypeParams = null;

                                OnSearchClick(objSearchParams, out objReturntypeParams);

                                if (objReturntypeParams != null)
                                {
                                    p_ItemsResultArray = objReturntypeParams.Results;
                                    CalTotalHist = objReturntypeParams.TotalHits;
                                }
                                else
                                {
                                    p_ItemsResultArray = null;
                                    CalTotalHist = 0;
                                }

                                SearchHitsCount = CalTotalHist;
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
                        }
                        finally
                        {
                            // regardless of what happens , we need to decrement the count to 0 once query execution is completed
                            // if we don't do this , the main thread will block indeffinitely , so it is necessary to decrement the
                            // counter after query execution is completed
                            Interlocked.Decrement(ref m_searchEngineQueryCount);

                            // no longer required - clean it up
                            p_ClonedItemFilters = null;
                        }

                        // -1 tells the caller the search was stopped while the engine call ran.
                        if (p_searchID != m_searchID)
                            return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
            }
            finally
            {
                p_searchID = null;
                p_objQueryBuilder = null;
                p_ItemFilters = null;
                // As in the other helpers, the busy event is set once no engine call is counted.
                if (0 >= m_searchEngineQueryCount)
                {
                    isSearchEngineBusy.Set();
                }
            }
            return SearchHitsCount;
        }

        private int StartAttachmentSearch(string p_searchID, QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messagingItemType, SearchUserControl.StartSearchParams startSearchParam, out List<Result> p_AttachmentResultArray, out int AttachmentTotalHits)
        {
            // Runs the attachment query on its own, built by BuildItemQueryForSearchEngine with
            // the type passed in, which StartSearch passes as ATTACHMENT. Returns that query's
            // hits, or -1 when stopped.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters = null;

            p_AttachmentResultArray = null;

            int SearchHitsCount = 0;
            AttachmentTotalHits = 0;

            try
            {
                // Needs global text or UI attachment filters, and attachments selected; otherwise
                // the processor's old attachment results are cleared.
                if ((!string.IsNullOrEmpty(p_objQueryBuilder.m_globalFilter) || (p_objQueryBuilder.m_filtersFromUI != null && p_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.ATTACHMENT))) &&
                    m_selectedMessagingItemType.ContainsKey(MessagingItemType.ATTACHMENT) && m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                {
                    p_ItemFilters = BuildItemQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);

                    if ((p_ItemFilters != null) && (0 < p_ItemFilters.Count))
                    {
                        Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ClonedItemFilters = null;
                        try
                        {
                            // We have to block when the query is executing

                            // First clone the query
                            // Some times the query gets modified while it is executing
                            // This is because the search engine is async
                            Interlocked.Increment(ref m_searchEngineQueryCount);
                            if (p_searchID == m_searchID)
                            {
                                p_ClonedItemFilters = CloneSearchQuery(p_ItemFilters);
                            }

                            if (p_searchID == m_searchID)
                            {
                                SearchParams objSearchParams = new SearchParams();
                                objSearchParams.DicFilterObj = p_ClonedItemFilters;
                                objSearchParams.objSearchMode = startSearchParam.objSearchMode;
                                objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                                objSearchParams.itemType = MessageClass.GetMessagingTypeOfISearch(p_messagingItemType);
                                objSearchParams.ThreadSafe = false;
                                SearchReturnTypeParams objReturntypeParams = null;

                                OnSearchClick(objSearchParams, out objReturntypeParams);

                                if (objReturntypeParams != null)
                                {
                                    p_AttachmentResultArray = objReturntypeParams.Results;
                                    AttachmentTotalHits = objReturntypeParams.TotalHits;
                                }
                                else
                                {
                                    p_AttachmentResultArray = null;
                                    AttachmentTotalHits = 0;
                                }

                                SearchHitsCount = AttachmentTotalHits;
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
                        }
                        finally
                        {
                            // regardless of what happens , we need to decrement the count to 0 once query execution is completed
                            // if we don't do this , the main thread will block indeffinitely , so it is necessary to decrement the
                            // counter after query execution is completed
                            Interlocked.Decrement(ref m_searchEngineQueryCount);

                            // no longer required - clean it up
                            p_ClonedItemFilters = null;
                        }

                        if (p_searchID != m_searchID)
                            return -1;
                    }
                }
                else
                {
                    // SaveSearchResult reads this array, so after this it stores no old attachment
                    // results.
                    if (m_ProcessAttachmentResult != null)
                        m_ProcessAttachmentResult.m_ResultArray = null;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
            }
            finally
            {
                p_searchID = null;
                p_objQueryBuilder = null;
                p_ItemFilters = null;
             
                if (0 >= m_searchEngineQueryCount)
                {
                    isSearchEngineBusy.Set();
                }
            }

            return SearchHitsCount;
        }

        /// <summary>
        /// THis function deals with regular expression search where teh BuildItemQueryForSearchEngine and BuildAttachmentQueryForSearchEngine
        /// generates seperate item and attachment queries that have to be handled properly
        /// </summary>
        /// <param name="p_searchID"></param>
        /// <param name="p_objQueryBuilder"></param>
        /// <param name="p_messagingItemType"></param>
        /// <param name="p_SearchMode"></param>
        /// <param name="p_AttachmentResultArray"></param>
        /// <param name="f_ItemsResultArray"></param>
        /// <param name="TotalMailsHits"></param>
        /// <param name="TotalAttachmentHits"></param>
        /// <returns></returns>
        private int StartItemSearchForRegex(string p_searchID, QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messagingItemType, ISearch.SearchMode p_SearchMode, out List<Result> p_AttachmentResultArray, out List<Result> f_ItemsResultArray, out int TotalMailsHits, out int TotalAttachmentHits)
        {
            // Same flow as StartItemSearch, except the search mode comes in directly and the
            // builder's global text is not cleared after the attachment query is built.
            f_ItemsResultArray = null;
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters = null;
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_AttachmentFilters = null;
            p_AttachmentResultArray = null;
            int SearchHitsCount = 0;
            TotalMailsHits = 0;
            TotalAttachmentHits = 0;
            try
            {
                if (!string.IsNullOrEmpty(p_objQueryBuilder.m_globalFilter) && 
                    m_selectedMessagingItemType.ContainsKey(MessagingItemType.ATTACHMENT) && 
                    m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                {
                    p_AttachmentFilters = BuildAttachmentQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType, p_SearchMode);
                    if (p_searchID == m_searchID)
                    {
                        Interlocked.Increment(ref m_searchEngineQueryCount);
                        SearchParams objSearchParams = new SearchParams();
                        objSearchParams.DicFilterObj = p_AttachmentFilters;
                        objSearchParams.objSearchMode = p_SearchMode;
                        objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                        objSearchParams.ThreadSafe = false;
                        objSearchParams.itemType = ISearch.MessagingItemType.ATTACHMENT;
                        SearchReturnTypeParams objReturnTYpeParams = null;

                        OnSearchClick(objSearchParams, out objReturnTYpeParams);

                        if (objReturnTYpeParams != null)
                        {
                            p_AttachmentResultArray = objReturnTYpeParams.Results;
                            TotalAttachmentHits = objReturnTYpeParams.TotalHits;
                        }
                        else
                        {
                            p_AttachmentResultArray = null;
                            TotalAttachmentHits = 0;
                        }

                        SearchHitsCount = TotalAttachmentHits;
                        Interlocked.Decrement(ref m_searchEngineQueryCount);
                    }

                    if (p_searchID != m_searchID)
                        return -1;
                }
                else
                {
                    if (m_ProcessAttachmentResult != null)
                        m_ProcessAttachmentResult.m_ResultArray = null;
                }
                if (m_selectedMessagingItemType.ContainsKey(p_messagingItemType) && m_selectedMessagingItemType[p_messagingItemType])
                {
                    p_ItemFilters = BuildItemQueryForSearchEngine(p_objQueryBuilder, p_messagingItemType);
                    if ((p_ItemFilters != null) && (0 < p_ItemFilters.Count))
                    {
                        Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ClonedItemFilters = null;
                        try
                        {
                            // We have to block when the query is executing

                            // First clone the query
                            // Some times the query gets modified while it is executing
                            // This is because the search engine is async
                            Interlocked.Increment(ref m_searchEngineQueryCount);
                            if (p_searchID == m_searchID)
                            {
                                p_ClonedItemFilters = CloneSearchQuery(p_ItemFilters);
                            }

                            if (p_searchID == m_searchID)
                            {
                                SearchParams objSearchParams = new SearchParams();
                                objSearchParams.DicFilterObj = p_ClonedItemFilters;
                                objSearchParams.objSearchMode = p_SearchMode;
                                objSearchParams.RemoveDuplicateResults = MessageClass.ShowUniqueResults;
                                objSearchParams.itemType = MessageClass.GetMessagingTypeOfISearch(p_messagingItemType);
                                objSearchParams.ThreadSafe = false;
                                SearchReturnTypeParams objReturnTypeParams = null;

                                OnSearchClick(objSearchParams, out objReturnTypeParams);

                                if (objReturnTypeParams != null)
                                {
                                    f_ItemsResultArray = objReturnTypeParams.Results;
                                    TotalMailsHits = objReturnTypeParams.TotalHits;
                                }
                                else
                                {
                                    f_ItemsResultArray = null;
                                    TotalMailsHits = 0;
                                }

                                // Example: 7 item hits and 2 attachment hits return 9.
                                SearchHitsCount = TotalMailsHits + TotalAttachmentHits;
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
                        }
                        finally
                        {
                            // regardless of what happens , we need to decrement the count to 0 once query execution is completed
                            // if we don't do this , the main thread will block indeffinitely , so it is necessary to decrement the
                            // counter after query execution is completed
                            Interlocked.Decrement(ref m_searchEngineQueryCount);

                            // no longer required - clean it up
                            p_ClonedItemFilters = null;
                        }

                        if (p_searchID != m_searchID)
                            return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "StartItemSearch", ex);
            }
            finally
            {
                p_searchID = null;
                p_objQueryBuilder = null;
              
                p_ItemFilters = null;
                p_AttachmentFilters = null;
                if (0 >= m_searchEngineQueryCount)
                {
                    isSearchEngineBusy.Set();
                }
            }
            return SearchHitsCount;
        }

        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> CloneSearchQuery(Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemFilters)
        {
            // Copies the filter dictionary into new Filter objects member by member under the same
            // keys. Only the three operands, the type, the conjunction and the sequence number are
            // carried over; any other member of Filter keeps its default in the copy. A filter
            // that fails to copy is left out, and a key whose array fails is dropped with a log
            // entry.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> p_ItemClonedFilters = null;

            ArrayList filters = null;
            
            try
            {
                p_ItemClonedFilters = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();

                foreach (KeyValuePair<ISearch.SearchFilterItem, ISearch.Filter[]> keyValueItem in p_ItemFilters)
                {
                    try
                    {
                        filters = new ArrayList();

                        foreach (ISearch.Filter item in keyValueItem.Value)
                        {
                            ISearch.Filter newFilter = new ISearch.Filter();

                            try
                            {
                                // deep copy instead of shallow copy
                                newFilter.Operand1 = item.Operand1;
                                newFilter.Operand2 = item.Operand2;
                                newFilter.Operand3 = item.Operand3;
                                newFilter.Type = item.Type;
                                newFilter.Conjuntion = item.Conjuntion;
                                newFilter.SeqNo = item.SeqNo;
                                filters.Add(newFilter);
                            }
                            catch (Exception lexp)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", lexp);
                            }
                            finally
                            {
                                newFilter = null;
                            }
                        }

                        // ArrayList.ToArray with the element type gives a typed Filter array; an
                        // empty source gives an empty array.
                        p_ItemClonedFilters.Add(keyValueItem.Key, (ISearch.Filter[])filters.ToArray(typeof(ISearch.Filter)));
                    }
                    catch (Exception lexp)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", lexp);
                    }
                    finally
                    {
                        filters = null; 
                    }
                }
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, "CloneSearchQuery", exp);
            }
            finally
            {
                p_ItemFilters = null;
                filters = null;
            }

            return p_ItemClonedFilters;
        }

        private void Start_ProcessingResult(string p_searchID, List<Result> p_ResultArray, int TotalHitsCount, MessagingItemType p_messagingItemType)
        {
            try
            {
                object Objects = null;
                // The processor for the type is created or reset before the results are looked at,
                // so it is reset even when there are no results.
                switch (p_messagingItemType)
                {
                    case MessagingItemType.ATTACHMENT:
                        createObject_ProcessAttachmentResult();
                        break;
                    case MessagingItemType.MAIL:
                        createObject_ProcessMailResult();
                        break;
                    case MessagingItemType.CALENDAR:
                        createObject_ProcessCalenderResult();
                        break;
                    case MessagingItemType.CONTACTITEM:
                        createObject_ProcessContactResult();
                        break;
                    default:
                        break;
                }

                // Null or empty lists stop here, after the reset.
                if (p_ResultArray != null && 0 < p_ResultArray.Count)
                {
                    createUniqueResultDictionary(p_ResultArray);

                    Objects = p_ResultArray;

                    // A stop that came after the results arrived skips queueing.
                    if (p_searchID != m_searchID)
                        return;

                    switch (p_messagingItemType)
                    {
                        case MessagingItemType.ATTACHMENT:
                            // Checked rows from an earlier search are cleared before new results
                            // are queued; the other types do the same.
                            m_ProcessAttachmentResult.ClearAllCheckedEntry(MessagingItemType.ATTACHMENT);

                            ProcessResultItem.ProcessResultItem.ProcessResultParams objParams = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                            objParams.ResultArray = Objects;
                            objParams.ResultsCount = TotalHitsCount;

                            // ProcessResult runs on a thread-pool thread and this method returns
                            // without waiting, so processing can go on after the caller has raised
                            // OnSearchCompleted.
                            System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessAttachmentResult.ProcessResult, objParams);
                            break;
                        case MessagingItemType.MAIL:
                            m_ProcessMailResultItem.ClearAllCheckedEntry(MessagingItemType.MAIL);

                            ProcessResultItem.ProcessResultItem.ProcessResultParams objParamsMail = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                            objParamsMail.ResultArray = Objects;
                            objParamsMail.ResultsCount = TotalHitsCount;

                            System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessMailResultItem.ProcessResult, objParamsMail);
                            break;
                        case MessagingItemType.CALENDAR:
                            m_ProcessCalenderResult.ClearAllCheckedEntry(MessagingItemType.CALENDAR);

                            ProcessResultItem.ProcessResultItem.ProcessResultParams objParamsCalender = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                            objParamsCalender.ResultArray = Objects;
                            objParamsCalender.ResultsCount = TotalHitsCount;

                            System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessCalenderResult.ProcessResult, objParamsCalender);
                            break;
                        case MessagingItemType.CONTACTITEM:
                            m_ProcessContactResult.ClearAllCheckedEntry(MessagingItemType.CONTACTITEM);

                            ProcessResultItem.ProcessResultItem.ProcessResultParams objParamsContact = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                            objParamsContact.ResultArray = Objects;
                            objParamsContact.ResultsCount = TotalHitsCount;

                            System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessContactResult.ProcessResult, objParamsContact);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Start_ProcessingResult", ex);
            }
        }

        private void createObject_ProcessAttachmentResult()
        {
            // Creates the attachment processor once and wires it through
            // initProcessResultItemObject; later calls only Reset it, so its event handlers are
            // never attached twice.
            if (m_ProcessAttachmentResult == null)
            {
                m_ProcessAttachmentResult = new SelriVel.Tools.SearchUI.ProcessResultItem.ProcessAttachmentResult();

                m_ProcessAttachmentResult = (ProcessAttachmentResult)this.initProcessResultItemObject(m_ProcessAttachmentResult);
            }
            else
            {
                m_ProcessAttachmentResult.Reset();
            }
        }

        private void createObject_ProcessContactResult()
        {
            // Contacts use their own init overload: no paging and an OnCreateView handler instead
            // of the data-table events.
            if (m_ProcessContactResult == null)
            {
                m_ProcessContactResult = new ProcessContactResult();

                m_ProcessContactResult = initProcessResultItemObject(m_ProcessContactResult);
            }
            else
            {
                m_ProcessContactResult.Reset();
            }
        }

         private void createObject_ProcessCalenderResult()
        {
            // The cast to object makes the call pick the general init overload, as for mail and
            // attachments.
            if (m_ProcessCalenderResult == null)
            {
                m_ProcessCalenderResult = new ProcessCalendarResult();

                m_ProcessCalenderResult = (ProcessCalendarResult)this.initProcessResultItemObject((object)m_ProcessCalenderResult);
            }
            else
            {
                m_ProcessCalenderResult.Reset();
            }
        }


        private void createObject_ProcessMailResult()
        {
            // Mail processor, created and wired once, reset on every later search.
            if (m_ProcessMailResultItem == null)
            {
                m_ProcessMailResultItem = new ProcessMailResult();

                m_ProcessMailResultItem = (ProcessMailResult)this.initProcessResultItemObject(m_ProcessMailResultItem);
            }
            else
            {
                m_ProcessMailResultItem.Reset();
            }
        }

        private Dictionary<object, ISearch.Result> createUniqueResultDictionary(List<Result> p_ResultArray)
        {
            // Maps each result's ItemID to the first result that carried it; null results and
            // repeated ids are skipped. Keys compare by the ItemID object's own equality.
            Dictionary<object, ISearch.Result> UniqueItemCountDictionary = new Dictionary<object, Result>();

            try
            {
                foreach (Result rs in p_ResultArray)
                {
                    try
                    {
                        if (rs != null && !UniqueItemCountDictionary.ContainsKey(rs.ItemID))
                        {
                            UniqueItemCountDictionary.Add(rs.ItemID, rs);
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "createUniqueResultDictionaryError while counting Attachment results", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "createUniqueResultDictionary", ex);
            }
            finally
            {
                p_ResultArray = null;
            }

            return UniqueItemCountDictionary;
        }

        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> BuildAttachmentQueryForSearchEngine(QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messaingItemType, ISearch.SearchMode p_SearchMode)
        {
            // Builds the attachment query: the builder's attachment filters for the search mode
            // under GlobalQuery, the item-type filter under ItemTypeQuery, then folder and reader
            // filters when set. A null builder gives null; a builder with no filters gives an
            // empty dictionary.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> Query = null;
            ArrayList ListArray = null;
            try
            {
                if (p_objQueryBuilder == null)
                    return Query;

                Query = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();


                ListArray = p_objQueryBuilder.GetAttachmentFilters(p_SearchMode);

                if (ListArray != null)
                {
                    // ToArray with the Filter type throws if any entry is not a Filter; the catch
                    // then returns the query as built so far.
                    Query.Add(ISearch.SearchFilterItem.GlobalQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                }

                ListArray = null;
                ListArray = p_objQueryBuilder.GetItemTypeFilter(p_messaingItemType);

                if (ListArray != null)
                {
                    Query.Add(ISearch.SearchFilterItem.ItemTypeQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                }
                ListArray = null;

                if (p_objQueryBuilder.m_FolderFilters != null)
                    Query.Add(ISearch.SearchFilterItem.FolderFilters, p_objQueryBuilder.m_FolderFilters.ToArray());
                if (p_objQueryBuilder.m_ReaderFilters != null)
                    Query.Add(ISearch.SearchFilterItem.ReaderFilters, p_objQueryBuilder.m_ReaderFilters.ToArray());
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "BuildAttachmentQueryForSearchEngine", ex);
            }
            finally
            {
                ListArray = null;
                p_objQueryBuilder = null;
            }
            return Query;
        }


        private Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> BuildItemQueryForSearchEngine(QueryBuilderClass p_objQueryBuilder, MessagingItemType p_messaingItemType)
        {
            // Builds the query for one item type. AddGolobalFilter runs first; then the Global and
            // then None filters of that type go under GlobalQuery with its item-type filter, or
            // those of ATTACHMENT when the type has none. Returns null when the builder holds
            // filters for neither, which the callers treat as nothing to query.
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> Query = null;
            ArrayList ListArray = null;
            
            try
            {
                if (p_objQueryBuilder == null)
                    return Query;

                // Runs before the UI filters are read, so whatever it adds to the builder is part
                // of the query built below; each search calls it again on the same builder.
                p_objQueryBuilder.AddGolobalFilter(p_messaingItemType);

                if (p_objQueryBuilder.m_filtersFromUI != null &&
                    (p_objQueryBuilder.m_filtersFromUI.ContainsKey(p_messaingItemType) ||
                    p_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.ATTACHMENT)))
                {
                    Query = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();
                    ListArray = new ArrayList();

                    if (p_objQueryBuilder.m_filtersFromUI.ContainsKey(p_messaingItemType))
                    {
                        if (p_objQueryBuilder.m_filtersFromUI[p_messaingItemType].ContainsKey(FilterType.Global))
                            ListArray.AddRange(p_objQueryBuilder.m_filtersFromUI[p_messaingItemType][FilterType.Global]);

                        if (p_objQueryBuilder.m_filtersFromUI[p_messaingItemType].ContainsKey(FilterType.None))
                            ListArray.AddRange(p_objQueryBuilder.m_filtersFromUI[p_messaingItemType][FilterType.None]);

                        Query.Add(ISearch.SearchFilterItem.GlobalQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                        ListArray = null;

                        ListArray = p_objQueryBuilder.GetItemTypeFilter(p_messaingItemType);
                        Query.Add(ISearch.SearchFilterItem.ItemTypeQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                        ListArray = null;
                    }
                    else if (p_objQueryBuilder.m_filtersFromUI.ContainsKey(MessagingItemType.ATTACHMENT))
                    {
                        if (p_objQueryBuilder.m_filtersFromUI[MessagingItemType.ATTACHMENT].ContainsKey(FilterType.Global))
                            ListArray.AddRange(p_objQueryBuilder.m_filtersFromUI[MessagingItemType.ATTACHMENT][FilterType.Global]);

                        if (p_objQueryBuilder.m_filtersFromUI[MessagingItemType.ATTACHMENT].ContainsKey(FilterType.None))
                            ListArray.AddRange(p_objQueryBuilder.m_filtersFromUI[MessagingItemType.ATTACHMENT][FilterType.None]);

                        Query.Add(ISearch.SearchFilterItem.GlobalQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                        ListArray = null;

                        ListArray = p_objQueryBuilder.GetItemTypeFilter(MessagingItemType.ATTACHMENT);
                        Query.Add(ISearch.SearchFilterItem.ItemTypeQuery, (ISearch.Filter[])ListArray.ToArray(typeof(ISearch.Filter)));
                        ListArray = null;
                    }

                    // Folder and reader filters are lists on the builder, turned into arrays here.
                    if (p_objQueryBuilder.m_FolderFilters != null)
                        Query.Add(ISearch.SearchFilterItem.FolderFilters, p_objQueryBuilder.m_FolderFilters.ToArray());
                    if (p_objQueryBuilder.m_ReaderFilters != null)
                        Query.Add(ISearch.SearchFilterItem.ReaderFilters, p_objQueryBuilder.m_ReaderFilters.ToArray());
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "BuildItemQueryForSearchEngine", ex);
            }
            finally
            {
                p_objQueryBuilder = null;
                ListArray = null;
            }
            return Query;
        }
        #endregion

        #region Email Highlighting methods

        /// <summary>
        /// This fuctions parses given body content and checks for regular expressions 
        /// </summary>
        /// <param name="p_bodyContent">string to be parsed</param>
        /// <returns>modified string after trimming</returns>
        internal string displayHtmlBodyForEmailPreview(string p_bodyContent)
        {
            // Returns the mail body as HTML with each match wrapped in a span in the highlight
            // colour. Fuzzy and word-wheel modes get their words from the engine-highlighted copy;
            // PreDefined and Advance searches take the regex path; other searches use the mail
            // Body tokens. An empty body gives an empty string.
            string substr = "";
            HighlightTokens[] caseSensitivetokens  = null;
            List<string> caseInsensitivetokens  = null;
            try
            {
               
                if ((MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzySearch) ||
                    (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheelProximity) ||
                    (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheel))
                {
                    // for GetSearchPreview()
                    substr = OnGetHighlightedTokenEvent(p_bodyContent, ISearch.MessagingItemType.Email);
                    // Only the texts inside the copy's spans are kept, and they are matched again
                    // in the untouched body.
                    caseInsensitivetokens = ExtractTokensFromHighlightedScript(substr);
                    // The extracted words are used as regex patterns as they are.
                    substr = HighlightTokens(p_bodyContent, caseInsensitivetokens);
                }
                else
                {
                    if ((MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.PreDefined) ||
                        (MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.Advance))
                    {
                        substr = this.displayHtmlBodyForEmailPreview_ForRegexSearch(p_bodyContent);
                        return substr;
                    }
                    else
                    {

                        // Tokens come from the Body field of the mail map, or from the global
                        // entry when there is no Body key.
                        caseSensitivetokens = getTokenArray("Body", MessagingItemType.MAIL);
                       
                        if (!string.IsNullOrEmpty(p_bodyContent))
                        {
                            substr = p_bodyContent;
                            // Line breaks are removed and non-breaking space characters become
                            // &nbsp; before matching, so the returned HTML differs from the input
                            // even without a match.
                            substr = substr.Replace("\r\n", "");

                            substr = substr.Replace("\u00A0", "&nbsp;");
                            if (caseSensitivetokens != null)
                            {
                              
                                // Without wildcards each distinct spelling found in the body is
                                // highlighted on its own, keeping the body's casing.
                                if (!MessageClass.WildCardSearch)
                                {
                                    foreach (string caseSensitiveToken in getCaseSensitiveHighlightTokens(p_bodyContent, caseSensitivetokens))
                                    {
                                        // Doubled single quotes become one, and angle brackets are
                                        // dropped, so the span holds no markup characters.
                                        string token = caseSensitiveToken.Replace("''", "'");
                                        token = token.Replace("<", "");
                                        token = token.Replace(">", "");
                                        // Backslashes are doubled before the other regex
                                        // characters are escaped; escaping first would have the
                                        // added backslashes doubled too.
                                        string rtoken = token.Replace("\\", "\\\\");
                                        rtoken = espaceSpecialCharacters(rtoken);
                                        try
                                        {
                                            // Lookbehind assertion not to highlight values in the attributes or scripts
                                            string noAttributeValue = @"(?<!<[^>]*)";
                                            // Lookbehind assertion not to highlight tags like &nbsp; or &amp; in the body
                                            string noHTMLTags = @"(?<!&[^;]*)";
                                            // Placed after the token, each lookbehind is tested at
                                            // the end of the match, so it looks back over the
                                            // token and the text before it.
                                            string noHtmlHead = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";
                                            // The span holds the unescaped token, not the pattern
                                            // used to find it.
                                            string replaceWith = "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + token + "</span>";
                                            substr = System.Text.RegularExpressions.Regex.Replace(substr, rtoken + noAttributeValue + noHTMLTags + noHtmlHead, replaceWith);
                                        }
                                        catch (Exception ex)
                                        {
                                            SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", ex);
                                        }
                                    }
                                }
                                else
                                {
                                    // Wildcard tokens are already regex patterns; this path works
                                    // on the raw body, not on the copy with line breaks removed.
                                    substr = getHighlightedBodyForWildCardSearch(p_bodyContent, caseSensitivetokens);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", ex);
            }
            finally
            {
                caseSensitivetokens = null;
                p_bodyContent = null;
            }
            return substr;
        }

        /// <summary>
        /// This function Extracts the HiglightTokens from a html string which is generated by GetSearchPreview method
        /// </summary>
        /// <param name="p_bodyContent"></param>
        /// <returns>List of HighlightTokens</returns>
        internal List<string> ExtractTokensFromHighlightedScript(string p_bodyContent)
        {
            // Collects the inner text of every span element, each distinct text once, in order of
            // first appearance. Example: <span a>foo</span> x <span b>foo</span><span c>bar</span>
            // gives foo, bar. The dot does not match a newline, so a span whose text holds one is
            // not picked up; a null body throws to the caller.
            string spanPattern = "<span.*?>(.*?)<\\/span>";
            MatchCollection subStringsList = System.Text.RegularExpressions.Regex.Matches(p_bodyContent, spanPattern);
            List<string> ExtractedTokensFromHighlightedScript = new System.Collections.Generic.List<string>(); ;

            if (subStringsList.Count > 0)
            {
                foreach (Match item in subStringsList)
                {
                    if (!ExtractedTokensFromHighlightedScript.Contains(item.Groups[1].ToString()))
                        ExtractedTokensFromHighlightedScript.Add(item.Groups[1].ToString());
                }
            }

            return ExtractedTokensFromHighlightedScript;
        }

        /// <summary>
        /// This function takes a string and list of highlight tokens and tries to higlight the tokens
        /// </summary>
        /// <param name="str"></param>
        /// <param name="Tokens"></param>
        /// <returns></returns>
        internal string HighlightTokens(string str, List<string> Tokens)
        {
            // Wraps each match of each token, used as a regex, in a span in the highlight colour,
            // applying the tokens in list order to the already changed text. The lookbehinds keep
            // a later token from matching inside a span tag added earlier, because the text before
            // such a match holds an unclosed <.
            string bodydata = str;
            // Lookbehind assertion not to highlight values in the attributes or scripts
            string noAttributeValue = @"(?<!<[^>]*)";
            // Lookbehind assertion not to highlight tags like &nbsp; or &amp; in the body
            string noHTMLTags = @"(?<!&[^;]*)";
            string noHtmlHead = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";
            try
            {
                if (Tokens != null && Tokens.Count > 0)
                {
                    foreach (string strToken in Tokens)
                    {
                        // An invalid pattern throws and ends the loop; the text is returned as
                        // changed up to that token.
                        bodydata = System.Text.RegularExpressions.Regex.Replace(bodydata, strToken + noAttributeValue + noHTMLTags + noHtmlHead, new MatchEvaluator(m => { return "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + m.Value + "</span>"; }));
                    }
                }
            }
            catch (Exception ex) { SearchUserControl.LogError(CLASS_NAME, "HighlightTokens", ex); }
            
            return bodydata;
        }

        /// <summary>
        /// THis function checks whether a search pattern contains words or not
        /// </summary>
        /// <param name="searchString"></param>
        /// <returns></returns>
        internal bool CheckWhetherStringContainsOnlySpecialChars(string searchString)
        {
            // True when the text holds no word character (letter, digit or underscore): "?!" gives
            // true, "a?" false, and an empty string true. A null string throws inside the try and
            // gives false.
            string METHOD_NAME = "CheckWhetherStringContainsOnlySpecialChars";
            string str = @"\w";
            bool CheckWhetherStringContainsOnlySpecialChars = false;
            try
            {
                Match objMatch = Regex.Match(searchString, str, RegexOptions.IgnoreCase);
                if (objMatch.Success)
                {
                    CheckWhetherStringContainsOnlySpecialChars = false;
                }
                else
                {
                    CheckWhetherStringContainsOnlySpecialChars = true;
                }
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            return (CheckWhetherStringContainsOnlySpecialChars);
        }

        /// <summary>
        /// Returns a processed string for Preview with regex search
        /// </summary>
        /// <param name="p_bodyContent"></param>
        /// <returns></returns>
        internal string displayHtmlBodyForEmailPreview_ForRegexSearch(string p_bodyContent)
        {
            // Highlights the mail Body tokens through FindAndHighlightTokens and returns the body
            // unchanged when that yields nothing. The first token is compiled before use, so an
            // invalid first pattern, or an empty token array, throws and an empty string is
            // returned.
            string displayHtmlBodyForEmailPreview = "";
            HighlightTokens[] tokens = null;
            try
            {
          
                tokens = getTokenArray("Body", MessagingItemType.MAIL);
                
                if (tokens != null)
                {
                    Regex objRegHTML = new Regex(tokens[0].value, RegexOptions.IgnoreCase);
                    if (!string.IsNullOrEmpty(p_bodyContent))
                    {
                        displayHtmlBodyForEmailPreview = p_bodyContent;
                        displayHtmlBodyForEmailPreview = displayHtmlBodyForEmailPreview.Replace("\r\n", "");

                        displayHtmlBodyForEmailPreview = displayHtmlBodyForEmailPreview.Replace("\u00A0", "&nbsp;");

                        if (tokens != null)
                        {
                            // FindAndHighlightTokens gets the original body, so the line-break and
                            // nbsp changes made just above do not reach the result.
                            displayHtmlBodyForEmailPreview = FindAndHighlightTokens(p_bodyContent, tokens);
                        }
                    }
                }

                if (string.IsNullOrEmpty(displayHtmlBodyForEmailPreview))
                    displayHtmlBodyForEmailPreview = p_bodyContent;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview_ForRegexSearch", ex);
            }
            finally
            {
                tokens = null;
                p_bodyContent = null;
            }
            return displayHtmlBodyForEmailPreview;
        }

        /// <summary>
        /// Escaping special characters for regular expression search to highlight tokens
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string espaceSpecialCharacters(string text)
        {
            // Puts a backslash before each listed character. Dot and backslash are not in the
            // list, and callers double backslashes beforehand. Example: a+b(c) becomes a\+b\(c\).
            try
            {
               
                char[] speicalCharacters = new char[] { '?', '[', ']', '{', '}', '|', '&', '^', '%', '$', '+', '*', '(', ')', '<', '>' };
                for (int strLength = 0; strLength < speicalCharacters.Length; strLength++)
                {
                    text = text.Replace(speicalCharacters[strLength].ToString(), @"\" + speicalCharacters[strLength].ToString());
                }
                return text;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "espaceSpecialCharacters", ex);
                return text;
            }
        }
        #endregion

        #region Process result methods

        private ProcessResultItem.ProcessResultItem initProcessResultItemObject(object p_object)
        {
            // Wires a mail, attachment or calendar processor: common setup, a checkbox column,
            // paging by the configured page size, and forwarding of its data-table events. It must
            // run once per processor, since each call attaches the handlers again.
            ProcessResultItem.ProcessResultItem p_ProcessResultObject = null;

            try
            {
                p_ProcessResultObject = this.initCommon_ProcessResultItem(p_object);

                // Add the checkbox column to the result tab
                p_ProcessResultObject.AddCheckBoxColumn = true;
                
                // Paging details
                p_ProcessResultObject.PagingSize = MessageClass.m_ItemsPerPageCount;

                // It will show the data table contents in grid
                p_ProcessResultObject.OnDataTableCreated += ProcessResultItem_EventCreateDataTable;

                p_ProcessResultObject.OnDataTableUpdated += ProcessResult_OnDataTableUpdated;

                return p_ProcessResultObject;

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "initProcessResultItemObject", ex);
            }
            finally
            {
                p_object = null;
            }

            return p_ProcessResultObject;
        }

        private ProcessContactResult initProcessResultItemObject(ProcessContactResult p_object)
        {
            // Contact results get no paging, shown by PagingSize -1, and appear through
            // OnCreateView, which is forwarded as a created data table.
            ProcessContactResult p_ProcessResultObject = null;

            try
            {
                p_ProcessResultObject = (ProcessContactResult)this.initCommon_ProcessResultItem(p_object);

                // NO paging for Contact Item Results
                p_ProcessResultObject.PagingSize = -1;

                p_ProcessResultObject.OnCreateView += ProcessResult_OnCreateView;

                return p_ProcessResultObject;

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "initProcessResultItemObject", ex);
            }
            finally
            {
                p_object = null;
            }

            return p_ProcessResultObject;
        }

        /// <summary>
        /// Passes null for the visible-column map, so the OnDataTableCreated handler has to accept
        /// a null map.
        /// </summary>
        void ProcessResult_OnCreateView(DataTableWithPaging p_dataTableWithPaging)
        {
            try
            {
                ProcessResultItem_EventCreateDataTable(p_dataTableWithPaging, null);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResult_OnCreateView", ex);
            }
        }

        private ProcessResultItem.ProcessResultItem initCommon_ProcessResultItem(object p_object)
        {
            // Gives any processor the same starting state: nothing found, not stopped, the
            // hash-code column name, and its StopSearchManualResetEvent reset so StopSearch can
            // wait on it. Then it attaches the result-object, processing and result-fetch
            // callbacks. p_object must be a ProcessResultItem; the cast sits outside the try, so
            // any other type throws to the caller.
            ProcessResultItem.ProcessResultItem p_ProcessResultObject = (ProcessResultItem.ProcessResultItem)p_object;

            // not found yet
            try
            {
                // Initialize properties
                p_ProcessResultObject.isItemFound = false;
                p_ProcessResultObject.Stop = false;
                p_ProcessResultObject.HashCodeColumnName = MessageClass.HashCodeColumnName;
                p_ProcessResultObject.StopSearchManualResetEvent.Reset();

                p_ProcessResultObject.OnGetResultObject += new ProcessResultItem.ProcessResultItem.GetResultObject(ProcessResultItem_OnGetResultObject);

                p_ProcessResultObject.OnShowProcessing += new ProcessResultItem.ProcessResultItem.ShowProcessing(ProcessResultItem_OnShowProcessing);

                p_ProcessResultObject.OnHideProcessing += new ProcessResultItem.ProcessResultItem.HideProcessing(ProcessResultItem_OnHideProcessing);

                p_ProcessResultObject.OnGetSearchResultsEvent += p_objProcessResult_OnGetSearchResultsEvent;

                return p_ProcessResultObject;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "initCommon_ProcessResultItem", ex);
            }
            finally
            {
                p_object = null;
            }

            return p_ProcessResultObject;
        }

        /// <summary>
        /// Get Search Results
        /// </summary>
        /// <param name="p_ItemType"></param>
        /// <param name="StartIndex"></param>
        /// <param name="ConsiderPaging"></param>
        /// <returns></returns>
        private List<ISearch.Result> p_objProcessResult_OnGetSearchResultsEvent(ISearch.MessagingItemType p_ItemType, int StartIndex, bool ConsiderPaging)
        {
            // Lets a processor fetch results of an item type from a start index, paged or not,
            // through OnGetSearchResults. With no handler, or when the handler throws, the error
            // is logged and null is returned.
            try
            {
                if (OnGetSearchResults != null)
                {
                    GetResultsParams objGetResultsParams = new GetResultsParams();
                    objGetResultsParams.itemType = p_ItemType;
                    objGetResultsParams.StartCount = StartIndex;
                    objGetResultsParams.ConsiderPaging = ConsiderPaging;
                    return OnGetSearchResults(objGetResultsParams);
                }
                else
                    throw new Exception("Event OnGetSearchResults is not registered.");
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, "p_objProcessResult_OnGetSearchResultsEvent", exp);
            }
            return null;
        }

        /// <summary>
        /// Forwards the updated row range unchanged to OnDataTableUpdated.
        /// </summary>
        void ProcessResult_OnDataTableUpdated(int p_start, int p_end)
        {
            try
            {
                if (OnDataTableUpdated != null)
                    OnDataTableUpdated(p_start, p_end);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResult_OnDataTableUpdated", ex);
            }
        }

        /// <summary>
        /// When a processor finishes a table, the result set is enabled first and the processing
        /// indicator hidden after, both by table name.
        /// </summary>
        private void ProcessResultItem_OnHideProcessing(string p_tableName)
        {
            try
            {
                if (OnEnableResultSet != null)
                    OnEnableResultSet(p_tableName);

                SearchUserControl.LogInfo(CLASS_NAME, "ProcessResultItem_OnHideProcessing", "p_tableName = : " + p_tableName);
                if (OnHideDataTableProcessing != null)
                    OnHideDataTableProcessing(p_tableName);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnHideProcessing", ex);
            }
        }

        /// <summary>
        /// Forwards the start of table processing, logging the table name first.
        /// </summary>
        private void ProcessResultItem_OnShowProcessing(string p_tableName)
        {
            try
            {
                SearchUserControl.LogInfo(CLASS_NAME, "ProcessResultItem_OnShowProcessing", "p_tableName = : " + p_tableName);

                if (OnShowDataTableProcessing != null)
                {
                    OnShowDataTableProcessing(p_tableName);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnShowProcessing", ex);
            }
        }

        /// <summary>
        /// Returns the object requested by the result processor for the given identifier
        /// </summary>
        /// <param name="p_ID"></param>
        /// <returns></returns>
        private object ProcessResultItem_OnGetResultObject(object p_ID)
        {
            // Forwards the id to OnGetResultObject; null when nothing is attached or the handler
            // throws.
            object GetCaseRecordsetObject = null;


            try
            {
                if (OnGetResultObject != null)
                {
                    return OnGetResultObject(p_ID);
                }

                return GetCaseRecordsetObject;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_OnResultRequest", ex);
            }
            finally
            {
                p_ID = null;
            }

            return GetCaseRecordsetObject;
        }

        /// <summary>
        /// This triggers when a datatable object is created on either email or attachment tabs
        /// </summary>
        /// <param name="p_dataTableWithPaging"></param>
        /// <param name="visibleColumnsDictionary"></param>
        private void ProcessResultItem_EventCreateDataTable(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, ClassDataTable.GridViewHeaderDetails> visibleColumnsDictionary)
        {
            // Forwards a newly built table and its column map to OnDataTableCreated.
            try
            {
                if (OnDataTableCreated != null)
                    OnDataTableCreated(p_dataTableWithPaging, visibleColumnsDictionary);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ProcessResultItem_EventCreateDataTable", ex);
            }
            finally
            {
                p_dataTableWithPaging = null;
                visibleColumnsDictionary = null;
            }
        }
    

        #endregion

        #region Calendar Preview methods

        /// <summary>
        /// This fuctions parses given body content and checks for regular expressions 
        /// </summary>
        /// <param name="p_bodyContent">string to be parsed</param>
        /// <returns>modified string after trimming</returns>
        internal string displayHtmlBodyForCalendarPreview(string p_bodyContent)
        {
            // Calendar form of the mail preview, using the APPOINTMENTITEM token map. Fuzzy,
            // word-wheel and also General modes take the engine-highlight route; the engine gets a
            // copy with &nbsp; turned into spaces, while the final highlighting runs on the
            // original body. Other searches use regex or wildcard matching of the Body tokens.
            string displayHtmlBodyForEmailPreview = "";
            HighlightTokens[] tokens = null;
            List<string> Tokens = null;
            try
            {
                displayHtmlBodyForEmailPreview = p_bodyContent;

                if ((MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzySearch) ||
                    (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheelProximity) ||
                    (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheel) ||
                    (MessageClass.m_strSearchMode == ISearch.SearchMode.GeneralSearch))
                {
                    // Remove the spaces (that are not real spaces) before calling Search Engine API
                    // because it produces improper & incorrect results for the expressions with spaces
                    displayHtmlBodyForEmailPreview = displayHtmlBodyForEmailPreview.Replace("&nbsp;", " ");

                    // for GetSearchPreview()
                    displayHtmlBodyForEmailPreview = OnGetHighlightedTokenEvent(displayHtmlBodyForEmailPreview, ISearch.MessagingItemType.APPOINTMENTITEM); 
                    // When the engine copy holds no spans, the tokens stored for the appointment
                    // Body field are used instead.
                    Tokens = ExtractTokensFromHighlightedScript(displayHtmlBodyForEmailPreview);
                    if (Tokens == null || Tokens.Count == 0)
                    {
                        HighlightTokens[] objHighlightTokens = this.getTokenArray("Body", MessagingItemType.APPOINTMENTITEM);
                        foreach (HighlightTokens objHighlightpToken in objHighlightTokens)
                        {
                            Tokens.Add(objHighlightpToken.value);
                        }
                    }
                    // Highlighting is applied to the original body, not to the engine's copy.
                    displayHtmlBodyForEmailPreview = HighlightTokens(p_bodyContent, Tokens);
                }
                else
                {
                    if ((MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.PreDefined) ||
                        (MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.Advance))
                    {
                        displayHtmlBodyForEmailPreview = this.displayHtmlBodyForEmailPreview_ForRegexSearch(p_bodyContent);
                        return displayHtmlBodyForEmailPreview;
                    }
                    else
                    {
                        // Other modes highlight the appointment Body tokens, with
                        // HighlightTokensForRegEx or the wildcard route.
                        tokens = this.getTokenArray("Body", MessagingItemType.APPOINTMENTITEM);

                        if (!string.IsNullOrEmpty(p_bodyContent) && tokens != null)
                        {
                            if (!MessageClass.WildCardSearch)
                            {
                                displayHtmlBodyForEmailPreview = this.HighlightTokensForRegEx(displayHtmlBodyForEmailPreview, tokens);
                            }
                            else
                            {
                                displayHtmlBodyForEmailPreview = getHighlightedBodyForWildCardSearch(p_bodyContent, tokens);
                            }
                        }
                    }
                }

                // A failure in the saved-search handler is logged without losing the highlighted
                // body.
                try
                {
                    if (this.OnGetSavedSearchHighlightTokens != null)
                        this.OnGetSavedSearchHighlightTokens();
                }
                catch (Exception exp)
                {
                    SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", exp);
                }

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "displayHtmlBodyForEmailPreview", ex);
            }
            finally
            {
                tokens = null;
                p_bodyContent = null;
            }
            return displayHtmlBodyForEmailPreview;
        }

        /// <summary>
        /// Return the hightlighted string based on tokens from regex
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="FieldValue"></param>
        /// <param name="p_HighlightTokensArray"></param>
        /// <returns></returns>
        internal string HighlightRegExpData(string FieldName, string FieldValue, HighlightTokens[] p_HighlightTokensArray)
        {
            // Highlights FieldValue with the mail Body tokens of the current map, using regex or
            // wildcard matching. An empty value gives an empty string, and any failure is
            // swallowed, returning the text built so far.
            string displayHtmlBodyForEmailPreview = "";
            try
            {
                p_HighlightTokensArray = getTokenArray("Body", MessagingItemType.MAIL);
                if (!string.IsNullOrEmpty(FieldValue))
                {
                    displayHtmlBodyForEmailPreview = FieldValue;
                    // As in the mail preview, line breaks are dropped and non-breaking spaces
                    // become &nbsp; first.
                    displayHtmlBodyForEmailPreview = displayHtmlBodyForEmailPreview.Replace("\r\n", "");
                    displayHtmlBodyForEmailPreview = displayHtmlBodyForEmailPreview.Replace("\u00A0", "&nbsp;");
                    if (p_HighlightTokensArray != null)
                    {
                        if (!MessageClass.WildCardSearch)
                        {
                            displayHtmlBodyForEmailPreview = this.HighlightTokensForRegEx(displayHtmlBodyForEmailPreview, p_HighlightTokensArray);
                        }
                        else
                        {
                            displayHtmlBodyForEmailPreview = this.getHighlightedBodyForWildCardSearch(FieldValue, p_HighlightTokensArray);
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return displayHtmlBodyForEmailPreview;
        }


        /// <summary>
        /// This function highlights the tokens in a string
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        internal string HighlightTokensForRegEx(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Wraps every match of each token in a span, in place. The matches of one token are
            // found on the text as it stood before that token's replacements, then replaced left
            // to right. Example: matches at 3 and 10, each 4 long, with a 40-character
            // replacement: the first goes in at 3, the second at 10 + 36 = 46.
            foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
            {
                try
                {
                    MatchCollection matchs;
                    string value = null;
                    if (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheel)
                    {
                        // In word-wheel mode backslashes and then quotes are trimmed from the ends
                        // of the token, so "abc" becomes abc.
                        value = highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' });
                    }
                    else
                    {
                        value = highlightpTokens.value;
                    }

                    matchs = Regex.Matches(p_CompleteString, value, RegexOptions.IgnoreCase);
                    string MatchedValue = null;
                    // Each match is replaced once, where it stands; the spans added before it
                    // shift it by their length.
                    int Offset = 0;
                    foreach (Match match in matchs)
                    {
                        try
                        {
                            if (MessageClass.m_strSearchMode == ISearch.SearchMode.WordWheel)
                            {
                                // The span text is cut from the text at the match start with the
                                // trimmed token's length, keeping the text's own casing.
                                MatchedValue = p_CompleteString.Substring(match.Index, highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }).ToString().Length);
                            }
                            else
                            {
                                MatchedValue = match.Value;
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, " HighlightTokensForRegEx", ex);
                        }

                        try
                        {
                            string replaceWith = "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + MatchedValue + "</span>";
                            p_CompleteString = p_CompleteString.Remove(match.Index + Offset, match.Length).Insert(match.Index + Offset, replaceWith);
                            // Grows by the markup added around each match, so later matches in
                            // this token's collection land on their shifted positions.
                            Offset += replaceWith.Length - match.Length;
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, " HighlightTokensForRegEx", ex);
                        }
                    }
                }
                catch (Exception ex) { SearchUserControl.LogError(CLASS_NAME, " HighlightTokensForRegEx", ex); }
            }

            return p_CompleteString;
        }

        #endregion
     
        #region Common methods
        internal Dictionary<string, HighlightTokens[]> GetHighlightTokens(MessagingItemType p_itemType)
        {
            // Turns the stored multimap of an item type into a map from field name to token array.
            // The empty key carries the global tokens; every other field gets those global tokens
            // followed by its own, with repeats dropped. Example: global [x] and Body [y, x] give
            // "" to [x] and Body to [x, y].
            MultimapDictionary objMultimapDictionary = null;

            List<HighlightTokens> HighlightpTokensList = null;

            List<HighlightTokens> FiltersListArray = null;

            ArrayList HighlightpTokensTemp = null;

            Dictionary<string, HighlightTokens[]> HighlightpTokensDictionary = new Dictionary<string, HighlightTokens[]>();
            try
            {
                // A null token map throws here, and the NullReferenceException catch below returns
                // an empty dictionary.
                if (m_highlightingTokensDictionary.ContainsKey(p_itemType))
                {
                    objMultimapDictionary = m_highlightingTokensDictionary[p_itemType];
                }

                // NONE
                if (m_highlightingTokensDictionary != null)
                {
                    FiltersListArray = new List<HighlightTokens>();
                    // Global tokens are read only from the empty-string field of the NONE entry.
                    if (m_highlightingTokensDictionary.ContainsKey(MessagingItemType.NONE))
                    {
                        if (m_highlightingTokensDictionary[MessagingItemType.NONE].ObjMultimapDictionary != null)
                        {
                            if (m_highlightingTokensDictionary[MessagingItemType.NONE].ObjMultimapDictionary.TryGetValue(string.Empty, out HighlightpTokensTemp))
                            {
                                foreach (HighlightTokens item in HighlightpTokensTemp)
                                {
                                    FiltersListArray.Add(item);
                                }
                            }

                            // The empty key is added whenever the NONE entry has a multimap, even
                            // if it holds no global tokens.
                            HighlightpTokensDictionary.Add(string.Empty, FiltersListArray.ToArray());
                        }
                    }

                    HighlightpTokensTemp = null;
                }

                // Global / None filters
                if (m_highlightingTokensDictionary.ContainsKey(p_itemType))
                {
                    // Without an entry for this type only the global tokens come back.
                    objMultimapDictionary = m_highlightingTokensDictionary[p_itemType];
                }
                else
                    return HighlightpTokensDictionary;

                foreach (KeyValuePair<string, ArrayList> Key in objMultimapDictionary.ObjMultimapDictionary)
                {
                    try
                    {
                        HighlightpTokensList = new List<HighlightTokens>();

                        HighlightpTokensList.AddRange(FiltersListArray);

                        if (!String.IsNullOrEmpty(Key.Key) && Key.Value.GetType() == typeof(System.Collections.ArrayList))
                        {
                            for (int i = 0; i < Key.Value.Count; i++)
                            {
                                // Items may be tokens or nested ArrayLists of tokens, as left by
                                // MergeHighlightingTokensForAdvancdSearch; both are flattened.
                                // Walking the whole list again for a nested item adds nothing
                                // twice, because every add is checked for repeats.
                                if (Key.Value[i].GetType() == typeof(HighlightTokens))
                                {
                                    if (!CheckIfTokenAlreadyExists(HighlightpTokensList, (HighlightTokens)Key.Value[i]))
                                        HighlightpTokensList.Add((HighlightTokens)Key.Value[i]);
                                }
                                else
                                    if (Key.Value.GetType() == typeof(System.Collections.ArrayList))
                                    {
                                        foreach (var val in Key.Value)
                                        {
                                            if (val.GetType() == typeof(System.Collections.ArrayList))
                                            {
                                                ArrayList TempArrList = (ArrayList)val;
                                                for (int j = 0; j < TempArrList.Count; j++)
                                                {
                                                    if (!CheckIfTokenAlreadyExists(HighlightpTokensList, (HighlightTokens)TempArrList[j]))
                                                        HighlightpTokensList.Add((HighlightTokens)TempArrList[j]);
                                                }
                                            }
                                            else
                                            {
                                                if (!CheckIfTokenAlreadyExists(HighlightpTokensList, (HighlightTokens)val))
                                                    HighlightpTokensList.Add((HighlightTokens)val);
                                            }
                                        }
                                    }
                            }
                        }
                        // Each field's array starts with the global tokens, so a field lookup in
                        // getTokenArray already includes them.
                        HighlightpTokensDictionary.Add(Key.Key, HighlightpTokensList.ToArray());
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "GetHighlightTokens", ex);
                    }
                    finally
                    {
                        HighlightpTokensTemp = null;
                        HighlightpTokensList = null;
                    }
                }
            }
            catch (NullReferenceException)
            {

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetHighlightTokens", ex);
            }
            finally
            {
                objMultimapDictionary = null;
                HighlightpTokensList = null;
                FiltersListArray = null;
                HighlightpTokensTemp = null;
            }
            return HighlightpTokensDictionary;
        }

        /// <summary>
        /// checks whether a token already exists in the list of tokens or not
        /// </summary>
        /// <param name="Tokens"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private bool CheckIfTokenAlreadyExists(List<HighlightTokens> Tokens, HighlightTokens token)
        {
            // Two tokens count as the same when colour, search mode and value match and either
            // their templates match or one is WEB_ADDRESS and the other NONE. Global words carry
            // WEB_ADDRESS and field-filter words usually NONE, so the same word from both counts
            // once. Values compare ordinally, so Foo and foo stay separate.
            bool TokenExists = false;
            try
            {
                if (Tokens != null && Tokens.Count > 0 && token != null)
                {
                    foreach (HighlightTokens item in Tokens)
                    {
                        if (item.objColor == token.objColor &&
                            item.objSearchMode == token.objSearchMode &&
                            item.value == token.value)
                            if (item.objRegexTemplate == token.objRegexTemplate)
                            {
                                TokenExists = true;
                                break;
                            }
                            // this is to consider the tokens in Body and None at the same time
                            // where the ordinary regex token matches the web adress token because of 
                            // the reg ex token
                            else if (item.objRegexTemplate == RegularExpressionTemplate.WEB_ADDRESS && token.objRegexTemplate == RegularExpressionTemplate.NONE ||
                                item.objRegexTemplate == RegularExpressionTemplate.NONE && token.objRegexTemplate == RegularExpressionTemplate.WEB_ADDRESS)
                            {
                                TokenExists = true;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "CheckIfTokenAlreadyExists", ex);
            }

            return TokenExists;
        }

        internal HighlightTokens[] getTokenArray(string p_tokenName, MessagingItemType p_itemType)
        {
            
            try
            {
                // Returns the tokens for the named field, else the global tokens under the empty
                // key, else null. Every call rebuilds the whole field map through
                // GetHighlightTokens.
                Dictionary<string, HighlightTokens[]> highlightpTokens = GetHighlightTokens(p_itemType);
                if (highlightpTokens != null && highlightpTokens.ContainsKey(p_tokenName))
                {
                    return highlightpTokens[p_tokenName];
                }
                if (highlightpTokens != null && highlightpTokens.ContainsKey(string.Empty))
                {
                    return highlightpTokens[string.Empty];
                }
            }
            catch (Exception ex) { SearchUserControl.LogError(CLASS_NAME, "getTokenArray", ex); }
            return null;
        }

        /// <summary>
        /// Splits a Sentence string by spaces
        /// </summary>
        /// <param name="p_value">given string</param>
        /// <param name="p_SearchMode"></param>
        /// <returns></returns>
        private List<string> SplitWordsBySpace(string p_value, ISearch.SearchMode p_SearchMode)
        {
            // Splits query text into highlight tokens. A quoted phrase becomes one token wrapped
            // in quotes; other words have their special characters turned into spaces and are
            // split again. Example: "hello world" foo-bar gives "hello world", foo and bar. An
            // unclosed quote leaves its words to be added one by one at the end.
            List<string> SplittedWords = new List<string>();

            try
            {
                string[] words = p_value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                bool IsPhrase = false;
                string PhrasedString = string.Empty;
                foreach (string word in words)
                {
                    if (!string.IsNullOrEmpty(word))
                    {
                        // A new opening quote first flushes an earlier, still open phrase as a
                        // quoted token.
                        if (word.StartsWith("\""))
                        {
                            // This is to add the previously formed phrase string to the list
                            if (!string.IsNullOrEmpty(PhrasedString))
                            {
                                // Word-wheel mode keeps * and ? in the phrase; other modes replace
                                // them with spaces too.
                                if (p_SearchMode != ISearch.SearchMode.WordWheel)
                                {
                                    PhrasedString = removeSpecialChars_forStandardAnalyzer(PhrasedString);
                                }
                                else
                                {
                                    PhrasedString = removeInvalidCharsForWildCardSearch(PhrasedString);
                                }
                                
                                PhrasedString = "\"" + PhrasedString + "\"";
                                SplittedWords.Add(PhrasedString);
                            }

                            if (!string.IsNullOrEmpty(word))
                            {
                                PhrasedString = string.Empty;
                                IsPhrase = true;
                            }
                            else
                            {
                                PhrasedString = string.Empty;
                                IsPhrase = false;
                            }
                        }
                        // Inside a phrase the words are gathered with a trailing space each, their
                        // quote characters trimmed.
                        if (IsPhrase)
                        {
                            if (!string.IsNullOrEmpty(word.Trim(new char[] { '"' })))
                                PhrasedString = PhrasedString + word.Trim(new char[] { '"' }) + " ";
                        }
                        else
                        {
                            // A word outside a phrase is cleaned and may split into several
                            // tokens, as foo-bar splits into foo and bar.
                            if (p_SearchMode != ISearch.SearchMode.WordWheel)
                            {
                                PhrasedString = removeSpecialChars_forStandardAnalyzer(word);
                            }
                            else
                            {
                                PhrasedString = removeInvalidCharsForWildCardSearch(word);
                            }

                            foreach (string splitWord in PhrasedString.Split(new char[] { ' ' }))
                            {
                                if(!string.IsNullOrEmpty(splitWord))
                                    SplittedWords.Add(splitWord);
                            }
                            PhrasedString = string.Empty;
                        }

                        // A closing quote ends the phrase; for a single quoted word such as "abc"
                        // the gathered text is not empty, so the same word opens and closes the
                        // phrase.
                        if (word.EndsWith("\""))
                        {
                            if (!string.IsNullOrEmpty(PhrasedString) || !word.StartsWith("\""))
                            {
                                if (IsPhrase)
                                {
                                    IsPhrase = false;
                                    PhrasedString = PhrasedString.TrimEnd();
                                    if (!string.IsNullOrEmpty(PhrasedString))
                                    {
                                        if (p_SearchMode != ISearch.SearchMode.WordWheel)
                                        {
                                            PhrasedString = removeSpecialChars_forStandardAnalyzer(PhrasedString);
                                        }
                                        else
                                        {
                                            PhrasedString = removeInvalidCharsForWildCardSearch(PhrasedString);
                                        }

                                        PhrasedString = "\"" + PhrasedString + "\"";
                                        PhrasedString = PhrasedString.Trim();
                                        SplittedWords.Add(PhrasedString);
                                    }
                                    PhrasedString = string.Empty;
                                }
                            }
                        }
                    }
                }

                // Adding the remaining words
                if (!string.IsNullOrEmpty(PhrasedString))
                {
                    if (p_SearchMode != ISearch.SearchMode.WordWheel)
                    {
                        PhrasedString = removeSpecialChars_forStandardAnalyzer(PhrasedString);
                    }
                    else
                    {
                        PhrasedString = removeInvalidCharsForWildCardSearch(PhrasedString);
                    }

                    foreach (string splitWord in PhrasedString.Split(new char[] { ' ' }))
                    {
                        if (!string.IsNullOrEmpty(splitWord))
                            SplittedWords.Add(splitWord);
                        PhrasedString = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SplitWordsBySpace", ex);
            }
            return SplittedWords;
        }

        /// <summary>
        /// THis function ensures that phrase token do not contain special characters in case of the standard
        /// analyzer search - this method to be used only for standard analyzer!
        /// </summary>
        /// <param name="p_stringToAdd"></param>
        /// <returns></returns>
        private string removeSpecialChars_forStandardAnalyzer(string p_stringToAdd)
        {
            // Replaces each listed query-syntax character with a space, so a.b becomes a b and
            // then splits into two words. Every replacement is one character for one, so positions
            // in the text stay the same. The double quote is not listed, so phrase quotes survive,
            // and * and ? are replaced here, unlike in the wildcard variant.
            string modifiedString = string.Empty;
            char[] specialChars = new char[]{'\\','+','-','!','(',')',':','^','[',']','{','}','~',
                                            '*','?','#','.','$',','};

            try
            {
                modifiedString = p_stringToAdd;

                foreach (char item in specialChars)
                {
                    try
                    {
                          modifiedString = modifiedString.Replace(item, ' ');
                    }
                    catch (Exception)
                    {
                    }                   
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "removeSpecialChars_forStandardAnalyzer", ex);
            }
            finally
            {
                specialChars = null;
            }
            return modifiedString;
        }

        /// <summary>
        /// this function ensures that in case of wild card search, wild characters are not replaced
        /// when removing the special characters
        /// </summary>
        /// <param name="p_stringToAdd"></param>
        /// <returns></returns>
        private string removeInvalidCharsForWildCardSearch(string p_stringToAdd)
        {
            // Same replacement without * and ?, so a wildcard word such as te?t* keeps its
            // wildcards.
            string modifiedString = string.Empty;
            char[] specialChars = new char[]{'\\','+','-','!','(',')',':','^','[',']','{','}','~',
                                            '#','.','$',','};

            try
            {
                modifiedString = p_stringToAdd;

                foreach (char item in specialChars)
                {
                    try
                    {
                        modifiedString = modifiedString.Replace(item, ' ');
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "removeInvalidCharsForWildCardSearch", ex);
            }
            finally
            {
                specialChars = null;
            }
            return modifiedString;
        }

        /// <summary>
        /// For Basic Search tab
        /// This function creates a ds of all the filters i.e.  it will create a highlight tokens list
        ///  1) Category is none - then entire body is highlighted
        ///  2) Category is not none, then corresponding body, subject, fromaddress, toaddress... is highlighted
        /// </summary>
        /// <param name="p_objQueryBuilder"></param>
        /// <param name="p_SearchType"></param>
        /// <param name="p_SearchMode"></param>
        /// <param name="RegexFieldNames"></param>
        /// <returns></returns>
        private Dictionary<MessagingItemType, MultimapDictionary> createHighlightingTokens(QueryBuilderClass p_objQueryBuilder, SearchUserControl.SearchType p_SearchType, ISearch.SearchMode p_SearchMode, List<string> RegexFieldNames)
        {
            // Builds the token map for a search. Global text goes under MessagingItemType.NONE
            // with the empty field name; each item type with FilterType.None filters gets a
            // multimap keyed by field name. Words come from Operand2, or from Operand3 in Advance
            // searches, where fields listed as regex keep Operand3 whole as one pattern.
            Dictionary<MessagingItemType, MultimapDictionary> HighlightpTokensDictionary = new Dictionary<MessagingItemType, MultimapDictionary>();

            try
            {
                // create filters for global filters i.e. none
                string globalFilter = p_objQueryBuilder.m_globalFilter;
               
                    // A null builder throws on the line above and an empty map comes back.
                    if (!string.IsNullOrEmpty(globalFilter))
                    {
                        MultimapDictionary objMultimapDictionary = null;
                        try
                        {
                            objMultimapDictionary = new MultimapDictionary();

                            // removeing the chars that should not be added to the token highlith
                            if (p_SearchMode != ISearch.SearchMode.WordWheel)
                            {
                                // Special characters are replaced before splitting, so quoted
                                // phrases keep their quotes but lose inner punctuation.
                                globalFilter = removeSpecialChars_forStandardAnalyzer(globalFilter);
                            }
                            else
                            {
                                globalFilter = removeInvalidCharsForWildCardSearch(globalFilter);
                            }
                            
                            foreach (string word in SplitWordsBySpace(globalFilter, p_SearchMode))
                            {
                                string GlobalToken = null;
                                if (p_SearchMode == ISearch.SearchMode.WordWheel)
                                {
                                    // In word-wheel mode each word becomes the pattern that finds
                                    // it between separators, at the start or end of the text,
                                    // beside &nbsp; or beside tag edges.
                                    GlobalToken = GetRegularExpressionPatternForWildCardString(word);
                                }
                                else
                                {
                                    GlobalToken = word;
                                }
                                // Global tokens carry the WEB_ADDRESS template, which
                                // CheckIfTokenAlreadyExists treats as equal to NONE.
                                objMultimapDictionary.Add(string.Empty, new HighlightTokens(GlobalToken, MessageClass.m_textHighlightColor, RegularExpressionTemplate.WEB_ADDRESS, GetMailPreviewSearchMode(p_SearchMode)));
                            }
                            HighlightpTokensDictionary.Add(MessagingItemType.NONE, objMultimapDictionary);
                        }
                        finally
                        {
                            objMultimapDictionary = null;
                        }
                    }

                    // create filters for all other filters
                    if (p_objQueryBuilder.m_filtersFromUI != null)
                    {
                        foreach (KeyValuePair<MessagingItemType, Dictionary<FilterType, ArrayList>> Key in p_objQueryBuilder.m_filtersFromUI)
                        {

                            ArrayList Filters = null;
                            MultimapDictionary objMultimapDictionary = new MultimapDictionary();

                            try
                            {
                                // Only FilterType.None filters make tokens; an item type without
                                // them is skipped and gets no entry.
                                if (Key.Value.ContainsKey(FilterType.None))
                                {
                                    Filters = Key.Value[FilterType.None];
                                }
                                if (Filters == null)
                                {
                                    continue;
                                }
                                foreach (var value in Filters)
                                {
                                    bool bIsRegexField = false;

                                    ISearch.Filter item = null;
                                    List<string> Words = null;

                                    try
                                    {
                                        // ArrayList items that are not Filter objects are skipped.
                                        if (!(value is Filter))
                                            continue;

                                        item = (Filter)value;

                                        string ActualFieldNameVar = item.Operand1;

                                        // this part is applicable to view state case only
                                        // when the application is repopulating the filter criteria. 
                                        if (this.GetActualFieldNameEvent != null)
                                        {
                                            // A name returned by the handler replaces Operand1 as
                                            // the field key.
                                            string field = GetActualFieldNameEvent(item.Operand1);
                                            if (!string.IsNullOrEmpty(field))
                                                ActualFieldNameVar = field;
                                        }

                                        if (p_SearchType != SearchUserControl.SearchType.Advance)
                                        {
                                            if (p_SearchMode == ISearch.SearchMode.WordWheel)
                                            {
                                                // Word-wheel filter text stays whole, not split at
                                                // spaces.
                                                Words = new List<string>();
                                                Words.Add(item.Operand2);
                                            }
                                            else
                                            {
                                                Words = SplitWordsBySpace(item.Operand2, p_SearchMode);
                                            }
                                        }
                                        else if (p_SearchType == SearchUserControl.SearchType.Advance)
                                        {
                                            // Why we are taking Operand3 ?
                                            // Because Operand3 will have the value that needs to be looked for
                                            if (!IsRegexField(item.Operand1, RegexFieldNames))
                                            {
                                                // Fields not listed as regex fields have their
                                                // Operand3 split into words like any other filter.
                                                Words = SplitWordsBySpace(item.Operand3, p_SearchMode);
                                            }
                                            else
                                            {
                                                // Listed regex fields store Operand3 whole, with the
                                                // template the handler gives for the field.
                                                bIsRegexField = true;

                                                //for expression
                                                RegularExpressionTemplate TmpTemplateNone = RegularExpressionTemplate.NONE;
                                                if (this.GetRegexTemplateObjectEvent != null)
                                                {
                                                    TmpTemplateNone = this.GetRegexTemplateObjectEvent(item.Operand1);
                                                }

                                                AddEntryToMultiMapDictionary(p_SearchMode, ref objMultimapDictionary, item.Operand3, ActualFieldNameVar, TmpTemplateNone);
                                            }
                                        }

                                        if (!bIsRegexField)
                                        {
                                            foreach (string word in Words)
                                            {
                                                //for expression
                                                RegularExpressionTemplate TmpTemplateNone = RegularExpressionTemplate.NONE;
                                                if (this.GetRegexTemplateObjectEvent != null)
                                                {
                                                    TmpTemplateNone = this.GetRegexTemplateObjectEvent(item.Operand1);
                                                }

                                                string HighlightWord = word;
                                                // add
                                                if (p_SearchMode == ISearch.SearchMode.WordWheel)
                                                {
                                                    HighlightWord = GetRegularExpressionPatternForWildCardString(word);
                                                }
                                                else
                                                {
                                                    HighlightWord = word;
                                                }

                                                // A comma-separated field name stores the same token
                                                // under each field. Example: To,Cc with word foo
                                                // adds foo under To and under Cc.
                                                if (!ActualFieldNameVar.Contains(","))
                                                {
                                                    AddEntryToMultiMapDictionary(p_SearchMode, ref objMultimapDictionary, HighlightWord, ActualFieldNameVar, TmpTemplateNone);
                                                }
                                                else
                                                {
                                                    foreach (string fieldname in ActualFieldNameVar.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                                    {
                                                        AddEntryToMultiMapDictionary(p_SearchMode, ref objMultimapDictionary, HighlightWord, fieldname, TmpTemplateNone);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
                                    }
                                    finally
                                    {
                                        item = null;
                                        Words = null;
                                    }
                                }
                                HighlightpTokensDictionary.Add(Key.Key, objMultimapDictionary);
                            }
                            catch (Exception ex)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
                            }
                            finally
                            {
                                Filters = null;
                                objMultimapDictionary = null;
                            }
                        }
                    }

                
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
            }
            return HighlightpTokensDictionary;
        }

        private void AddEntryToMultiMapDictionary(ISearch.SearchMode p_SearchMode, ref MultimapDictionary f_multimapDictionary, string Word, string FieldName, RegularExpressionTemplate objTemplate)
        {
            // Appends the new token to the field's existing ArrayList, or passes it to
            // MultimapDictionary.Add when the field is new. The token gets the current highlight
            // colour, the given template and the preview form of the search mode.
            try
            {
                ArrayList HighlightArr;
                if (f_multimapDictionary.TryGetValue(FieldName, out HighlightArr))
                {
                    HighlightArr.Add(new HighlightTokens(Word, MessageClass.m_textHighlightColor, objTemplate, GetMailPreviewSearchMode(p_SearchMode)));
                    // The list was changed in place; the assignment stores the same reference
                    // under the field name.
                    f_multimapDictionary.ObjMultimapDictionary[FieldName] = HighlightArr;
                }
                else
                    f_multimapDictionary.Add(FieldName, new HighlightTokens(Word, MessageClass.m_textHighlightColor, objTemplate, GetMailPreviewSearchMode(p_SearchMode)));
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddEntryToMultiMapDictionary", ex);
            }
        }

        internal MailPreview.SearchMode GetMailPreviewSearchMode(ISearch.SearchMode p_SearchMode)
        {
            // Maps the engine's search mode to the preview's value of the same name; any other
            // mode falls back to GeneralSearch.
            MailPreview.SearchMode swithcedSearchMode = MailPreview.SearchMode.GeneralSearch;
            try
            {
                switch (p_SearchMode)
                {
                    case ISearch.SearchMode.FuzzySearch:
                        swithcedSearchMode = MailPreview.SearchMode.FuzzySearch;
                        break;
                    case ISearch.SearchMode.GeneralSearch:
                        swithcedSearchMode = MailPreview.SearchMode.GeneralSearch;
                        break;
                    case ISearch.SearchMode.PROXIMITY_WITHING0_SENTENCE:
                        swithcedSearchMode = MailPreview.SearchMode.PROXIMITY_WITHING0_SENTENCE;
                        break;
                    case ISearch.SearchMode.RegularExpression:
                        swithcedSearchMode = MailPreview.SearchMode.RegularExpression;
                        break;
                    case ISearch.SearchMode.WordWheelProximity:
                        swithcedSearchMode = MailPreview.SearchMode.WordWheelProximity;
                        break;
                    case ISearch.SearchMode.WordWheel:
                        swithcedSearchMode = MailPreview.SearchMode.WordWheel;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetMailPreviewSearchMode", ex);
            }
            return swithcedSearchMode;
        }

        private bool IsRegexField(string FieldName, List<string> RegexFieldNames)
        {
            // True only when the list is non-empty and contains the name exactly, with case
            // counted.
            string METHOD_NAME = "IsRegexField";
            bool IsRegexField = false;
            try
            {
                if (RegexFieldNames != null && RegexFieldNames.Count > 0 && RegexFieldNames.Contains(FieldName))
                {
                    IsRegexField = true;
                }
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            return IsRegexField;
        }

        /// <summary>
        /// This function creates a ds of all the filters i.e.  it will create a highlight tokens list
        ///  1) Category is none - then entire body is highlighted
        ///  2) Category is not none, then corresponding body, subject, fromaddress, toaddress... is highlighted
        /// </summary>
        /// <param name="p_objQueryBuilder"></param>
        /// <param name="p_SearchType"></param>
        /// <returns></returns>
        private Dictionary<MessagingItemType, MultimapDictionary> createHighlightingTokensForRegexSearch(QueryBuilderClass p_objQueryBuilder, SearchUserControl.SearchType p_SearchType)
        {
            // Builds tokens for regex-style searches straight from the UI filters: each
            // FilterType.None filter's Operand2 becomes one RegularExpression token under its
            // mapped field name or names. PreDefined searches give the WEB_ADDRESS template, all
            // others NONE. No global-text tokens are added.
            Dictionary<MessagingItemType, MultimapDictionary> HighlightpTokensDictionary = new Dictionary<MessagingItemType, MultimapDictionary>();
            try
            {              
                MultimapDictionary objMultimapDictionary = null;
                
                // create filters for other than global filter
                if (p_objQueryBuilder.m_filtersFromUI != null)
                {
                    foreach (KeyValuePair<MessagingItemType, Dictionary<FilterType, ArrayList>> Key in p_objQueryBuilder.m_filtersFromUI)
                    {
   
                        ArrayList Filters = null;
                        objMultimapDictionary = new MultimapDictionary();

                        try
                        {
                            if (Key.Value.ContainsKey(FilterType.None))
                            {
                                Filters = Key.Value[FilterType.None];
                            }

                            if (Filters == null)
                            {
                                continue;
                            }

                            foreach (var value in Filters)
                            {
                                Filter item = null;

                                try
                                {
                                    if (!(value is Filter))
                                        continue;
                                    item = (Filter)value;
                                    RegularExpressionTemplate objTemplate = RegularExpressionTemplate.NONE;
                                    if (p_SearchType == SearchUserControl.SearchType.PreDefined)
                                    {
                                        objTemplate = RegularExpressionTemplate.WEB_ADDRESS;
                                    }

                                    string ActualFieldNameVar = null;

                                    // The field name comes only from GetActualFieldNameEvent; with
                                    // no handler or a null result the Contains call below throws
                                    // and that filter is skipped after logging.
                                    if (this.GetActualFieldNameEvent != null)
                                        ActualFieldNameVar = this.GetActualFieldNameEvent(item.Operand1);

                                    if (!ActualFieldNameVar.Contains(","))
                                    {
                                        objMultimapDictionary.Add(ActualFieldNameVar, new HighlightTokens(item.Operand2, MessageClass.m_textHighlightColor, objTemplate, MailPreview.SearchMode.RegularExpression));
                                    }
                                    else
                                    {
                                        foreach (string fieldname in ActualFieldNameVar.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                        {
                                            objMultimapDictionary.Add(fieldname, new HighlightTokens(item.Operand2, MessageClass.m_textHighlightColor, objTemplate, MailPreview.SearchMode.RegularExpression));
                                        }
                                    }

                                }
                                catch (Exception ex)
                                {
                                    SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
                                }
                                finally
                                {
                                    item = null;
                                }
                            }

                            HighlightpTokensDictionary.Add(Key.Key, objMultimapDictionary);
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
                        }
                        finally
                        {
                            Filters = null;
                            objMultimapDictionary = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "createHighlightingTokens", ex);
            }
            return HighlightpTokensDictionary;
        }
        #endregion

        internal string GetHtmlBodyFromByteArr(TORTEZA.SysMessagingItems.Mail objMail)
        {
            // Decodes a mail's raw HTML bytes into a string. The codepage stored on the mail wins;
            // otherwise the charset named in the HTML is used, or UTF-8 when none is found or its
            // name holds unicode. The bytes are read once as UTF-8 only to find the charset text.
            // Null comes back for a missing or empty body, or when the encoding name is unknown.
            string HTMLBody = "";
            string msgStr = null;
            try
            {
                if (objMail != null && objMail.ByteArrHtmlBody != null && objMail.ByteArrHtmlBody.Length != 0)
                {
                    string rawBody = new System.Text.UTF8Encoding().GetString(objMail.ByteArrHtmlBody);
                    string search = "charset=";
                    // The charset value runs from after charset= to the next quote, else the next
                    // semicolon, else the next space. Example: content="text/html;
                    // charset=iso-8859-1" gives iso-8859-1.
                    int boundary1 = rawBody.IndexOf(search, StringComparison.OrdinalIgnoreCase);
                    int boundary2 = -1;
                    int length = 0;
                    System.Text.Encoding encoding = null;
                    if (boundary1 != -1)
                    {
                        boundary1 += search.Length;
                        boundary2 = rawBody.IndexOf("\"", boundary1 + 1);
                        if (boundary2 == -1)
                        {
                            boundary2 = rawBody.IndexOf(";", boundary1 + 1);
                        }
                        if (boundary2 == -1)
                        {
                            boundary2 = rawBody.IndexOf(" ", boundary1 + 1);
                        }
                        if (boundary2 != -1 && boundary2 > boundary1)
                        {
                            length = boundary2 - boundary1;
                        }
                        if (length > 0)
                        {
                            HTMLBody = rawBody.Substring(boundary1, length);
                        }
                    }
                    // A codepage of -1 skips the stored value and falls back to the charset text.
                    if (objMail.InternetCodepage != -1)
                    {
                        encoding = System.Text.Encoding.GetEncoding(objMail.InternetCodepage);
                    }
                    else if (HTMLBody.Contains("unicode") || HTMLBody.Trim() == "")
                    {
                        encoding = System.Text.Encoding.GetEncoding("utf-8");
                    }
                    else
                    {
                        encoding = System.Text.Encoding.GetEncoding(HTMLBody);
                    }
                    msgStr = encoding.GetString(objMail.ByteArrHtmlBody);
                    rawBody = null;

                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetHtmlBody", ex);
            }
            finally
            {
                objMail = null;
            }
            return msgStr;
        }

        /// <summary>
        /// Raises EnableLoadingToolStrip when a handler is attached.
        /// </summary>
        public void ShowToolStripProgressOnStatucStrip()
        {
            if (EnableLoadingToolStrip != null)
                EnableLoadingToolStrip();
        }

        /// <summary>
        /// Raises DisableLoadingToolStrip when a handler is attached.
        /// </summary>
        public void HideToolStripProgressOnStatucStrip()
        {
            if (DisableLoadingToolStrip != null)
                DisableLoadingToolStrip();
        }

        internal void DeleteTemporaryCaseFiles(Object p_strEmlPath)
        {
            // Deletes the given file only when it sits directly in str_AppDestinationPath, then
            // deletes every file in the preview folder through DeleteFiles. The object parameter
            // matches the WaitCallback signature, and null becomes an empty path that is skipped.
            // All errors are ignored.
            try
            {
                string FilePath = Convert.ToString(p_strEmlPath);

                // Directory names compare with ordinal, case-sensitive equality, so the path
                // setting has to match FileInfo.DirectoryName exactly.
                if (!String.IsNullOrEmpty(FilePath) && File.Exists(FilePath) && new FileInfo(FilePath).DirectoryName.Equals(MessageClass.str_AppDestinationPath))
                {
                    // DeleteFile applies its own rule for eml files on top of this check.
                    DeleteFile(FilePath);
                }

                if (Directory.Exists(MessageClass.str_AppFilePreviewPath))
                {
                    string[] FilesPaths = Directory.GetFiles(MessageClass.str_AppFilePreviewPath, "*.*");
                    DeleteFiles(FilesPaths);
                }
            }
            catch (Exception)
            {
            }
        }

        private void DeleteFiles(string[] FilesPaths)
        {
            // Deletes each listed file, except .eml files whose folder's parent is
            // str_DestinationPath. A failure on one file is ignored and the rest are still tried.
            FileInfo fi = null;
            try
            {
                if (FilesPaths != null && FilesPaths.Length != 0)
                    for (int i = 0; i < FilesPaths.Length; i++)
                    {
                        try
                        {
                            if (FilesPaths[i] != null && File.Exists(FilesPaths[i]))
                            {
                                fi = new FileInfo(FilesPaths[i]);
                                if (fi.Extension.ToLower().Equals(".eml"))
                                {
                                    if (!fi.Directory.Parent.FullName.Equals(MessageClass.str_DestinationPath))
                                        File.Delete(FilesPaths[i]);
                                }
                                else
                                {
                                    File.Delete(FilesPaths[i]);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
            }
            catch (Exception)
            {
            }
        }

        internal void DeleteFile(string FilePath)
        {
            // Deletes any file whose extension does not contain eml; a file whose extension does,
            // such as .eml or .emlx, is deleted only when it sits directly in str_DestinationPath.
            // Errors are ignored.
            FileInfo fi = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    fi = new FileInfo(FilePath);

                    if (fi.Extension.ToLower().Contains("eml"))
                    {
                        if (fi.Directory.FullName.Equals(MessageClass.str_DestinationPath))
                        {
                            File.Delete(FilePath);
                        }
                    }
                    else
                    {
                        File.Delete(FilePath);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                fi = null;
            }
        }

        #region Save Search results

        internal bool SaveSearchResult(SaveOpenResultParams saveParams)
        {
            // Reads the store, replaces any entry with the same name, builds a
            // CompleteSearchResult from the search type and current state, adds the result arrays
            // of selected types and writes the whole store back. Returns the write's result, or
            // false when a step throws.
            ArrayList FolderFilters = null;
            List<string> RegexColumnNames = null;
            try
            {

                m_currentResultName = saveParams.name;
                
                // The store is read from disk on every save, so entries written since the last
                // read are kept.
                SearchStore objSearchStore = BinaryDesirialize(MessageClass.m_SavedResultsFileName);

                Dictionary<string, CompleteSearchResult> savedResultDictionary = objSearchStore.completeSearchResultDictionary;
                // Saving under an existing name overwrites that entry.
                if (savedResultDictionary.ContainsKey(saveParams.name))
                    savedResultDictionary.Remove(saveParams.name);

                CompleteSearchResult completeSearchResultObject = null;

                if ((MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.General ) || 
                    (MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.Proximity))
                {
                    // General and Proximity entries keep the query builder so the search can be
                    // run again on open; PreDefined and Advance entries keep the UI filter details
                    // and the current token map.
                    completeSearchResultObject = new CompleteSearchResult(saveParams.name, m_selectedMessagingItemType, MessageClass.m_SearchTypeWhenSearchWasClicked, m_objQueryBuilder);
                    completeSearchResultObject.m_SearchSubType = saveParams.SelectedSearchSubtype;
                }
                else if (MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.PreDefined)
                {
                    FolderFilters = null;
                    if (GetPreDefinedFilterDetailsEvent != null)
                    {
                        FolderFilters = GetPreDefinedFilterDetailsEvent();
                    }
                    completeSearchResultObject = new CompleteSearchResult(saveParams.name, m_selectedMessagingItemType, SearchUserControl.SearchType.PreDefined, FolderFilters, null, this.m_highlightingTokensDictionary);
                }
                else if (MessageClass.m_SearchTypeWhenSearchWasClicked == SearchUserControl.SearchType.Advance)
                {
                    FolderFilters = null;
                    if (GetDynamicFilterDetailsEvent != null)
                    {
                        FolderFilters = GetDynamicFilterDetailsEvent();
                    }
                    if (GetRegexColNamesForAdvanceSearchEvent != null)
                    {
                        RegexColumnNames = GetRegexColNamesForAdvanceSearchEvent();
                    }
                    completeSearchResultObject = new CompleteSearchResult(saveParams.name, m_selectedMessagingItemType, SearchUserControl.SearchType.Advance, FolderFilters, RegexColumnNames, this.m_highlightingTokensDictionary);
                }

                // Mail, attachment and contact arrays are stored only for selected types whose
                // processor exists.
                if (m_ProcessMailResultItem != null && m_selectedMessagingItemType.ContainsKey(MessagingItemType.MAIL)
                    && m_selectedMessagingItemType[MessagingItemType.MAIL])
                {
                    completeSearchResultObject.m_MailResult = m_ProcessMailResultItem.m_ResultArray;
                }
                if (m_ProcessAttachmentResult != null && m_selectedMessagingItemType.ContainsKey(MessagingItemType.ATTACHMENT) && m_selectedMessagingItemType[MessagingItemType.ATTACHMENT])
                {
                    completeSearchResultObject.m_AttachmentResult = m_ProcessAttachmentResult.m_ResultArray;
                }
                if (m_ProcessContactResult != null && m_selectedMessagingItemType.ContainsKey(MessagingItemType.CONTACTITEM) && m_selectedMessagingItemType[MessagingItemType.CONTACTITEM])
                {
                    completeSearchResultObject.m_ContactResult = m_ProcessContactResult.m_ResultArray;
                }

                if (completeSearchResultObject != null)
                    completeSearchResultObject.SearchSave_Note = saveParams.Note;

                savedResultDictionary.Add(saveParams.name, completeSearchResultObject);

                // The name cache is refreshed before the write, so it lists the new entry even if
                // the write then fails.
                m_savedResultNamesList = new List<string>(savedResultDictionary.Keys);

               return BinarySerializaltion(MessageClass.m_SavedResultsFileName, objSearchStore);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "SaveSearchResult", ex);
                return false;
            }
            finally
            {
                FolderFilters = null;
                RegexColumnNames = null;
            }
        }

        private bool BinarySerializaltion(string p_filePath, SearchStore p_searchStore)
        {
            // Writes the store with BinaryFormatter and returns whether that worked. A store with
            // a null dictionary is never written over an existing file, so the empty default store
            // does not replace saved results.
            FileStream p_file = null;
            try
            {
                if (p_searchStore.completeSearchResultDictionary == null)
                {
                    if (File.Exists(p_filePath))
                        return true;
                }

                // The old file is deleted first only when it sits directly in str_DestinationPath.
                if (File.Exists(p_filePath) && new FileInfo(p_filePath).DirectoryName.Equals(MessageClass.str_DestinationPath))
                {
                    File.Delete(p_filePath);
                }


                p_file = new System.IO.FileStream(p_filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                new BinaryFormatter().Serialize(p_file, p_searchStore);
                p_file.Close();

                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "BinarySerializaltion", ex);
                return false;
            }
            finally
            {
                if (p_file != null)
                {
                    p_file.Close();
                    p_file = null;
                }

                p_searchStore = null;
            }
           
        }

        /// <summary>
        /// Drops only the cached name list; the file is not touched.
        /// </summary>
        internal void clearSavedResults()
        {
            try
            {
                m_savedResultNamesList = null;
            }
            catch (Exception ex) { SearchUserControl.LogError(CLASS_NAME, "clearSavedResults", ex); }
        }

        #endregion

        #region Open Search results
        internal bool OpenSearchResult(string p_name)
        {
            // Opens a saved result by name. General and Proximity entries restore the query
            // builder and item types, refill the UI through OnLoadFilters and run again through
            // StartSearchEvent; PreDefined and Advance entries go to
            // OpenAdvanceOrPredefinedSearchResult. The count reported from here is 0, and
            // OnSearchCompleted is raised even on failure.
            int TotalResultFound = 0;
            try
            {
                SearchStore objSearchStore = BinaryDesirialize(MessageClass.m_SavedResultsFileName);

                Dictionary<string, CompleteSearchResult> savedResultDictionary = objSearchStore.completeSearchResultDictionary;

                // Subtype handed to the UI until the entry's own subtype is read.
                string searchSubtype = "General Search";

                // An unknown name changes nothing but still returns true.
                if (savedResultDictionary.Count > 0 && savedResultDictionary.ContainsKey(p_name))
                {
                    this.ResetAll();
                    m_savedResultNamesList = new List<string>(savedResultDictionary.Keys);

                    // Search type is General Search or Proximity Search
                    if ((savedResultDictionary[p_name].m_SearchType == SearchUserControl.SearchType.General) ||
                        (savedResultDictionary[p_name].m_SearchType == SearchUserControl.SearchType.Proximity))
                    {
                        // Proximity entries are recorded as General here; the preview methods read
                        // this field to pick their path.
                        MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.General;
                        m_objQueryBuilder = savedResultDictionary[p_name].m_objQueryBuilder;
                        searchSubtype = savedResultDictionary[p_name].m_SearchSubType;
                        // The saved item-type map replaces the current one, so the search run next
                        // uses the types saved with the entry.
                        m_selectedMessagingItemType = savedResultDictionary[p_name].m_selectedMessagingItemType;


                        // populate data and trigger search event so that search starts
                        if (this.OnLoadFilters != null)
                        {
                            OnLoadFilters(p_name, m_objQueryBuilder, savedResultDictionary[p_name].m_SearchType, searchSubtype);
                        }

                        if (this.StartSearchEvent != null)
                        {
                            if( savedResultDictionary[p_name].m_SearchType == SearchUserControl.SearchType.General)
                            {
                                StartSearchEvent(SearchUserControl.SearchType.General);
                            }
                            else if (savedResultDictionary[p_name].m_SearchType == SearchUserControl.SearchType.Proximity)
                            {
                                StartSearchEvent(SearchUserControl.SearchType.Proximity);
                            }
                        }
                    }
                    else
                    {
                        OpenAdvanceOrPredefinedSearchResult(objSearchStore, p_name, ref TotalResultFound);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "OpenSearchResult", ex);
                return false;
            }
            finally
            {
                if (this.OnUpdateFoundResultItemCount != null)
                    OnUpdateFoundResultItemCount(TotalResultFound);

                if (OnSearchCompleted != null)
                    OnSearchCompleted.Invoke();
            }
        }

        private void OpenAdvanceOrPredefinedSearchResult(SearchStore p_searchStore, string p_Name, ref int p_totalResultCount)
        {
            // Restores a PreDefined or Advance entry: the saved token map and item types, the UI
            // filters through the load events, and for Advance the regex column names, then runs
            // the search again. The first element of m_FilterDetails must be DynamicFilterDetails
            // for Advance or PreDefinedFilterDetails for PreDefined; anything else throws and is
            // logged.
            SearchUserControl.SearchType SearchType = SearchUserControl.SearchType.PreDefined;
            try
            {
                Dictionary<string, CompleteSearchResult> savedResultDictionary = p_searchStore.completeSearchResultDictionary;

                if (savedResultDictionary.Count > 0 && savedResultDictionary.ContainsKey(p_Name))
                {
                    this.ResetAll();
                    m_savedResultNamesList = new List<string>(savedResultDictionary.Keys);
                    m_highlightingTokensDictionary = savedResultDictionary[p_Name].m_HighlightingTokens;
                    m_selectedMessagingItemType = savedResultDictionary[p_Name].m_selectedMessagingItemType;             

                    if (savedResultDictionary[p_Name].m_SearchType == SearchUserControl.SearchType.Advance)
                    {
                        // SearchType starts as PreDefined and is changed only here, so an entry of
                        // neither type runs again as PreDefined.
                        SearchType = SearchUserControl.SearchType.Advance;
                        MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.Advance;
                        if (this.LoadAdvanceSearchFiltersEvent != null)
                        {
                            LoadAdvanceSearchFiltersEvent(p_Name, ((DynamicFilterDetails)savedResultDictionary[p_Name].m_FilterDetails[0]).FolderFilters, savedResultDictionary[p_Name].m_FilterDetails);
                        }

                        if (this.SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent != null)
                        {
                            SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent(savedResultDictionary[p_Name].m_RegexColumnNames);
                        }
                    }
                    else if (savedResultDictionary[p_Name].m_SearchType == SearchUserControl.SearchType.PreDefined)
                    {
                        SearchType = SearchUserControl.SearchType.PreDefined;
                        MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.PreDefined;
                        if (this.LoadPreDefinedSearchFiltersEvent != null)
                        {
                            LoadPreDefinedSearchFiltersEvent(p_Name, ((PreDefinedFilterDetails)savedResultDictionary[p_Name].m_FilterDetails[0]).FolderIDs, savedResultDictionary[p_Name].m_FilterDetails);
                        }
                    }

                    // populate data and trigger search event so that search starts
                    if (this.StartSearchEvent != null)
                    {
                        StartSearchEvent(SearchType);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "OpenAdvanceOrPredefinedSearchResult", ex);
            }
        }
        #endregion

        /// <summary>
        /// CAlled when search result file is empty.
        /// </summary>
        /// <param name="sender"></param>
        internal void CreateSearchResultFile(object sender)
        {
            // Writes the default saved-results file holding an empty store when no file exists; an
            // existing file is left alone.
            try
            {
                if (!File.Exists(MessageClass.m_SavedResultsFileName))
                    BinarySerializaltion(MessageClass.m_SavedResultsFileName, new SearchStore(null));
            }
            catch (Exception ex) { SearchUserControl.LogError(CLASS_NAME, "CreateSearchResultFile", ex); }
        }

        private SearchStore BinaryDesirialize(string p_filePath)
        {
            // Reads the saved store from p_filePath with BinaryFormatter. When the file is
            // missing, the default saved-results file is written with an empty store and the open
            // is tried again. Any other failure is logged and a SearchStore built with null is
            // returned.
            SearchStore p_object = new SearchStore(null);
            FileStream p_file = null;
            try
            {
                p_file = null;
                try
                {
                    p_file = File.OpenRead(p_filePath);
                }
                catch (FileNotFoundException)
                {
                    if (p_file != null)
                    {
                        p_file.Close();
                    }

                    // The file is recreated under MessageClass.m_SavedResultsFileName while the
                    // retry opens p_filePath, so the retry succeeds only when the two name the
                    // same file.
                    BinarySerializaltion(MessageClass.m_SavedResultsFileName, new SearchStore(null));

                    p_file = File.OpenRead(p_filePath);
                }
                BinaryFormatter binFormatter = new BinaryFormatter();
                p_object = (SearchStore)binFormatter.Deserialize(p_file);
                p_file.Close();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "BinaryDesirialize", ex);
            }
            finally
            {
                if (p_file != null)
                {
                    p_file.Close();
                    p_file = null;
                }
            }
            return p_object;
        }

        internal List<string> getSavedResultsNameList()
        {    
            // Reads the store on every call and returns the refreshed cache of names in the
            // dictionary's enumeration order; null after an error.
            try
            {
                Dictionary<string, CompleteSearchResult> savedResultDictionary = BinaryDesirialize(MessageClass.m_SavedResultsFileName).completeSearchResultDictionary;
                m_savedResultNamesList = new List<string>(savedResultDictionary.Keys);
                return m_savedResultNamesList;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getSavedResultsNameList", ex);
                return null;
            }
        }

        internal Dictionary<string, string> getSavedResultsNameDict()
        {
            // Maps each saved name to the note saved with it; null after an error.
            Dictionary<string, string> m_savedResultNamesDict = null;
            try
            {
                m_savedResultNamesDict = new Dictionary<string, string>();
                Dictionary<string, CompleteSearchResult> savedResultDictionary = BinaryDesirialize(MessageClass.m_SavedResultsFileName).completeSearchResultDictionary;
                foreach (string key in savedResultDictionary.Keys)
                {
                    m_savedResultNamesDict.Add(key, savedResultDictionary[key].SearchSave_Note);
                }

                return m_savedResultNamesDict;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getSavedResultsNameList", ex);
                return null;
            }
        }

        private void getAllFieldNames(ISearch.Result result, out string[] p_fieldNames)
        {
            // Lists the names of the result's public fields through reflection; properties are not
            // included. On failure the names gathered so far are returned.
            List<string> fieldNameslist = new List<string>();
            try
            {
                System.Reflection.FieldInfo[] objFieldInfo = result.GetType().GetFields();
                foreach (System.Reflection.FieldInfo item in objFieldInfo)
                {
                    fieldNameslist.Add(item.Name);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "getAllFieldNames", ex);
            }
            p_fieldNames = fieldNameslist.ToArray();
        }

        internal Tokens[] GetFirstOccurrence(string p_CompleteString)
        {
            // Builds the short auto-preview of a plain-text body as alternating plain and
            // highlighted Tokens: text before each match, then the match, in order of position. It
            // stops adding matches once more than 100 characters are out, then adds a tail up to
            // m_intAutoPreviewMaxChars in total. An empty body gives one plain space token.
            List<Tokens> TokensList = new List<Tokens>();
            try
            {
                if (string.IsNullOrEmpty(p_CompleteString))
                {
                    TokensList.Add(new Tokens(" ", false, MessageClass.m_textHighlightColor));
                    return TokensList.ToArray();
                }

                int charactersCount = 0;

                HighlightTokens[] tokens = this.getTokenArray("Body", MessagingItemType.MAIL);
                // Positions are sorted by start index; when two tokens match at the same index
                // only the first is kept.
                SortedDictionary<int, string> positionDictionary = getHighlightTokenPositions(p_CompleteString, tokens);
                int count = 0;
                int lastIndex = 0;
                string LastMatch = p_CompleteString;
                string substring;
                foreach (KeyValuePair<int, string> items in positionDictionary)
                {
                    if (charactersCount > 100)
                        break;
                    substring = "";
                    // Distance from the end of the previous match. Example: matches at 5 (length
                    // 3) and 12: the first gives text 0 to 5 and then the match, lastIndex becomes
                    // 8, and the second match starts 4 characters into the remaining text.
                    int nextMatchStartPosition = Convert.ToInt32(items.Key) - lastIndex;
                    if (nextMatchStartPosition > 0)
                    {
                        substring = LastMatch.Substring(0, nextMatchStartPosition);
                    }
                    // Only before the first match, when it lies more than 20 characters in, the
                    // leading text is cut back to start at the last newline, carriage return or
                    // full stop before it, and trailing newlines and dots are trimmed.
                    if (count == 0 && nextMatchStartPosition > 20)
                    {
                        int index = LastMatch.LastIndexOfAny(new char[] { '\n', '\r', '.' }, nextMatchStartPosition);
                        if (index > 0)
                        {
                            substring = LastMatch.Substring(index, nextMatchStartPosition - index);
                        }
                        substring = substring.TrimEnd(new char[] { '\n', '.' });
                    }
                    // The length is counted before escape characters are removed.
                    charactersCount += substring.Length;
                    substring = removeEscapeSequenceChars(substring);
                    TokensList.Add(new Tokens(substring, false, MessageClass.m_textHighlightColor));

                    lastIndex = lastIndex + nextMatchStartPosition;
                    LastMatch = LastMatch.Substring(nextMatchStartPosition);
                    charactersCount += items.Value.ToString().Length;
                    substring = LastMatch.Substring(0, items.Value.ToString().Length);
                    substring = removeEscapeSequenceChars(substring);
                    TokensList.Add(new Tokens(substring, true, MessageClass.m_textHighlightColor));
                    lastIndex = lastIndex + items.Value.ToString().Length;
                    LastMatch = LastMatch.Substring(items.Value.ToString().Length);
                    count++;

                }
                // The tail is added only while under the maximum and fills up to it. Example: a
                // maximum of 200 with 130 characters out takes at most 70 more.
                if (!string.IsNullOrEmpty(LastMatch) && charactersCount < MessageClass.m_intAutoPreviewMaxChars)
                {
                    if (LastMatch.Length > MessageClass.m_intAutoPreviewMaxChars - charactersCount)
                    {
                        substring = LastMatch.Substring(0, MessageClass.m_intAutoPreviewMaxChars - charactersCount);
                    }
                    else if (string.IsNullOrEmpty(LastMatch))
                    {
                        substring = " ";
                    }
                    else
                    {
                        substring = LastMatch;
                    }
                    substring = removeEscapeSequenceChars(substring);
                    TokensList.Add(new Tokens(substring, false, MessageClass.m_textHighlightColor));
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetFirstOccurrence", ex);
            }

            return TokensList.ToArray();
        }

        private string removeEscapeSequenceChars(string p_string)
        {
            // Drops newline, carriage return, tab and backspace characters so each preview token
            // stays on one line.
            p_string = p_string.Replace("\n", "");
            p_string = p_string.Replace("\r", "");
            p_string = p_string.Replace("\t", "");
            p_string = p_string.Replace("\b", "");
            return p_string;
        }

        /// <summary>
        /// This funciton returns a sorted dictionary with key as index of the token and the actual value of teh token
        /// this function is used in case the highlighting search modes do not produce a proper display string
        /// Example test@abc.com GetMatchesList fails because it tries to highlight test inside test@abc.com
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        private SortedDictionary<int, string> getHighlightTokenPositions(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Maps start index to matched text for the token matches in the text, sorted by
            // position. Regex tokens with the starts-with or ends-with template add only the first
            // match of their anchored pattern; every other token adds all its matches. An index
            // already taken keeps its first text.
            SortedDictionary<int, string> positionDictionary = new SortedDictionary<int, string>();
            if (f_HighlightTokensArray != null)
            {
                foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
                {
                    try
                    {
                        string value = highlightpTokens.value;

                        if (highlightpTokens.objSearchMode == MailPreview.SearchMode.RegularExpression)
                        {
                            if (highlightpTokens.objRegexTemplate == RegularExpressionTemplate.VALUE_STARTS_WITH)
                            {
                                // Example: a starts-with token abc becomes ^[^\w]*abc, matching
                                // only at the start of the text after non-word characters.
                                value = GetReqularExpression(value, highlightpTokens.objRegexTemplate);
                                AddPosition(p_CompleteString, ref positionDictionary, value);
                            }
                            else if (highlightpTokens.objRegexTemplate == RegularExpressionTemplate.VALUE_ENDS_WITH)
                            {
                                value = GetReqularExpression(value, highlightpTokens.objRegexTemplate);
                                AddPosition(p_CompleteString, ref positionDictionary, value);
                            }
                            else
                            {
                                value = highlightpTokens.value;
                                AddPositions(p_CompleteString, ref positionDictionary, value);
                            }
                        }
                        else
                        {
                            value = highlightpTokens.value;
                            AddPositions(p_CompleteString, ref positionDictionary, value);
                        }
                    }
                    catch (Exception) { }
                }
            }
            return positionDictionary;
        }

        private void AddPosition(string p_CompleteString, ref SortedDictionary<int, string> positionDictionary, string Expression)
        {
            try
            {
                // Adds only the first case-insensitive match; a match at an index already present
                // makes Add throw, and the error is logged.
                Match m = Regex.Match(p_CompleteString, Expression, RegexOptions.IgnoreCase);
                if (m != null && m.Success)
                {
                    positionDictionary.Add(m.Index, p_CompleteString.Substring(m.Index, m.Value.Length));
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddPosition", ex);
            }
        }

        /// <summary>
        /// This function adds the position indexes to the positions object
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="positionDictionary"></param>
        /// <param name="Expression"></param>
        private void AddPositions(string p_CompleteString, ref SortedDictionary<int, string> positionDictionary, string Expression)
        {
            try
            {
                // Adds every case-insensitive match; one whose index is already present is skipped
                // silently.
                MatchCollection matchs = Regex.Matches(p_CompleteString, Expression, RegexOptions.IgnoreCase);
                foreach (Match m in matchs)
                {
                    try
                    {
                        positionDictionary.Add(m.Index, p_CompleteString.Substring(m.Index, m.Value.Length));
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddPosition", ex);
            }
        }
        /// <summary>
        /// THis function takes a complete string and a bunch of tokens and returns all the occurences of the tokens
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        private SortedDictionary<int, string> getHighlightTokenPositionsForRegexSearch(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Every match of every token, case-insensitive, with the first text per index kept and
            // all errors ignored.
            SortedDictionary<int, string> positionDictionary = new SortedDictionary<int, string>();
            try
            {
                if (f_HighlightTokensArray != null)
                {
                    foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
                    {
                        try
                        {
                            foreach (Match m in Regex.Matches(p_CompleteString, highlightpTokens.value, RegexOptions.IgnoreCase))
                            {
                                try
                                {
                                    positionDictionary.Add(m.Index, p_CompleteString.Substring(m.Index, m.Value.Length));
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception) { }
            return positionDictionary;
        }

        /// <summary>
        /// Converts a given string with html tags to plain text
        /// This was used earlier to create firstocurrance tokens in case of external email but
        /// now that we save html or rtf body in the result file directly this is no longer required 
        /// - kept just in case
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetPlainTextFromHtml(string source)
        {
            // Copies each character outside angle brackets into a buffer as long as the source and
            // returns the filled part. A > with no < before it only ends the skipping, and
            // entities such as &amp; are kept as written. Null or empty input gives null.
            char[] array = null;
            int arrayIndex = 0;
            bool inside = false;
            try
            {
                if (!string.IsNullOrEmpty(source))
                {
                    array = new char[source.Length];

                    for (int i = 0; i < source.Length; i++)
                    {
                        char let = source[i];
                        if (let == '<')
                        {
                            inside = true;
                            continue;
                        }
                        if (let == '>')
                        {
                            inside = false;
                            continue;
                        }
                        if (!inside)
                        {
                            array[arrayIndex] = let;
                                arrayIndex++;
                        }
                    }
                }
            }
            catch (Exception)
            { }
            if (array != null)
            {
                return new string(array, 0, arrayIndex);
            }
            return null;
        }

        /// <summary>
        /// This function is used to highlight the tokens in a string in case the highlighting search modes do not produce a proper display string
        /// Example test@abc.com GetMatchesList fails because it tries to highlight test inside test@abc.com
        /// 
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        internal string[] getCaseSensitiveHighlightTokens(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Finds how each token is actually spelled in the text and returns each distinct
            // spelling once, in the order found. Outside regex mode the token loses end
            // backslashes and quotes and is matched against a copy with special characters turned
            // into spaces; that copy keeps every position, so the spelling is cut from the
            // original at the same index. Example: token foo in "a FOO b" gives FOO.
            List<string> CaseSensitiveTokens = new List<string>();


            foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
            {
                try
                {
                    string tocompare = "";
                    string value = null;
                    if (MessageClass.m_strSearchMode != ISearch.SearchMode.RegularExpression)
                    {
                        tocompare = removeSpecialChars_forStandardAnalyzer(p_CompleteString);
                        value = highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' });
                    }
                    else
                    {
                        tocompare = p_CompleteString;
                        value = highlightpTokens.value;
                    }

                    foreach (Match match in Regex.Matches(tocompare, value, RegexOptions.IgnoreCase))
                    {
                        try
                        {
                            string MatchedValue = null;
                            if(MessageClass.m_strSearchMode != ISearch.SearchMode.RegularExpression)
                            {
                                MatchedValue = p_CompleteString.Substring(match.Index, highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }).ToString().Length);
                            }
                            else
                            {
                                MatchedValue = p_CompleteString.Substring(match.Index, match.Length);
                            }
                            if (!CaseSensitiveTokens.Contains(MatchedValue))
                            {
                                CaseSensitiveTokens.Add(MatchedValue);
                            }
                            MatchedValue = null;
                        }
                        catch (Exception) { }
                    }
                }
                catch (Exception) { }
            }
            return CaseSensitiveTokens.ToArray();
        }


        /// <summary>
        /// This function is used to highlight the tokens in a string in case of wild card search
        /// Example test@abc.com
        /// 
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        internal string getHighlightedBodyForWildCardSearch(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Lookbehind assertion not to highlight values in the attributes or scripts
            string noAttributeValue = @"(?<!<[^>]*)";
            // Lookbehind assertion not to highlight tags like &nbsp; or &amp; in the body
            string noHTMLTags = @"(?<!&[^;]*)";
            string noHtmlHead = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";
            // Replaces each match of each token's pattern, ignoring case, with the same text
            // inside a span. Wildcard patterns include the separator around the word, so the
            // evaluator moves a leading or trailing non-alphanumeric character outside the span.
            // Example: the match " foo," becomes " <span ...> foo</span>,". An invalid pattern is
            // skipped.
            string data = p_CompleteString;
            foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
            {
                try
                {
                    data = System.Text.RegularExpressions.Regex.Replace(data, highlightpTokens.value + noAttributeValue + noHTMLTags + noHtmlHead, new MatchEvaluator(m =>
                      {  
                            string str = m.Value;
                            string StartChar = null;
                            string EndChar = null;
                            GetStartCharacterOrEndCharacterIfItisSecialChar(str, out StartChar, out EndChar);
                            if (!string.IsNullOrEmpty(StartChar))
                                str = str.TrimStart(new char[] { StartChar[0] });
                            if (!string.IsNullOrEmpty(EndChar))
                                str = str.TrimEnd(new char[] { EndChar[0] });
                            bool bstartwithblank = str.StartsWith(" ");
                            bool bendswithblank = str.EndsWith(" ");
                            if (bstartwithblank && bendswithblank)
                            {
                                return Convert.ToString(StartChar) + " <span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + str + "</span> " + Convert.ToString(EndChar);
                            }
                            else if (bstartwithblank)
                            {
                                return Convert.ToString(StartChar) + " <span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + str + "</span>" + Convert.ToString(EndChar);
                            }
                            else if (bendswithblank)
                            {
                                return Convert.ToString(StartChar) + "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + str + "</span> " + Convert.ToString(EndChar);
                            }
                            else
                            {
                                return Convert.ToString(StartChar) + "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + str + "</span>" + Convert.ToString(EndChar);
                            }
                      }),RegexOptions.IgnoreCase);
                }
                catch (Exception) { }
            }
            return data;
        }

        /// <summary>
        /// This function returns a start Character and an End Character if a matchedString starts or ends with a special characters
        /// </summary>
        /// <param name="MatchedValue"></param>
        /// <param name="StartChar"></param>
        /// <param name="EndChar"></param>
        private void GetStartCharacterOrEndCharacterIfItisSecialChar(string MatchedValue, out string StartChar, out string EndChar)
        {
            // Looks at the match with outer whitespace trimmed and returns its first and last
            // characters when they are not letters or digits, else null. Example: "(abc," gives (
            // and a comma; "abc" gives null for both.
            StartChar = null;
            EndChar = null;
            try
            {
                if (!string.IsNullOrEmpty(MatchedValue))
                {
                    MatchedValue = MatchedValue.Trim();
                    if (!char.IsLetterOrDigit(MatchedValue[0]))
                    {
                        StartChar = MatchedValue[0].ToString();
                    }
                    if (!char.IsLetterOrDigit(MatchedValue[MatchedValue.Length - 1]))
                    {
                        EndChar = MatchedValue[MatchedValue.Length - 1].ToString();
                    }
                }
            }
            catch (Exception exp)
            {
                 SearchUserControl.LogError(CLASS_NAME, "GetStartCharacterOrEndCharacterIfItisSecialChar", exp);
            }
        }

        /// <summary>
        /// This function does the following
        /// 1) if (token) occurs in between four values i.e. begining of sentence, endofsentence, space, space or - or , or ; > incase of multiple tokens (token1 | token2 | token3)
        /// 2) if (token) occurs in between two values i.e. space, space or space or - or , or ; 
        /// Incase of single token (token1) there is no requirement for condition no 1 becaues, the regex expression itself has been defined in the way to handle begining and ending of sentences
        /// for multiple tokens there is no need for this condition , because regx expression definition is based on space not begining or end of sentence , 
        /// so say if user searches for hello , hell => index of hello is 0 and we need a space begining the search word, in this case hell will be highlighted before the end of sentence. so it is important to have this check. 
        /// </summary>
        /// <param name="WildCardPattern"></param>
        /// <returns></returns>
        private string GetRegularExpressionPatternForWildCardString(string WildCardPattern)
        {
            // Builds 17 alternatives from the wildcard word, with * as [a-zA-z0-9]* and ? as one
            // such character, each framed by a left context (start of text, a character from [\s ,
            // ;], &nbsp; or >) and a right context (such a character, &nbsp;, end of text or the
            // start of a tag). Other characters of the word are not escaped. Empty input gives
            // null.
            string strValue = null;
            try
            {
                if (!string.IsNullOrEmpty(WildCardPattern))
                {
                    string str = WildCardPattern;
                    str = str.Replace("*", @"[a-zA-z0-9]*");
                    str = str.Replace("?", @"[a-zA-z0-9]");
                    // Example: te?t gives ([\s , ;]te[a-zA-z0-9]t[\s , ;]); the class holds
                    // whitespace, space, comma and semicolon.
                    str = @"([\s , ;]" + str + @"[\s , ;])";// end of string should be the word to be highlighted
                    string str1 = WildCardPattern;
                    str1 = str1.Replace("*", @"[a-zA-z0-9]*");
                    str1 = str1.Replace("?", @"[a-zA-z0-9]");
                    str1 = @"(&nbsp;" + str1 + @"&nbsp;)";
                    string str2 = WildCardPattern;
                    str2 = str2.Replace("*", @"[a-zA-z0-9]*");
                    str2 = str2.Replace("?", @"[a-zA-z0-9]");
                    str2 = @"(^" + str2 + @"[\s , ;])";// end of string should be the word to be highlighted
                    string str3 = WildCardPattern;
                    str3 = str3.Replace("*", @"[a-zA-z0-9]*");
                    str3 = str3.Replace("?", @"[a-zA-z0-9]");
                    str3 = @"(^" + str3 + @"&nbsp;)";// end of string should be the word to be highlighted
                    string str3_1 = WildCardPattern;
                    str3_1 = str3_1.Replace("*", @"[a-zA-z0-9]*");
                    str3_1 = str3_1.Replace("?", @"[a-zA-z0-9]");
                    // The word at the start of the text, followed by optional separators and then
                    // a tag.
                    str3_1 = @"(^" + str3_1 + @"[\s , ;]*<)";// end of string should be the word to be highlighted
                    string str3_2 = WildCardPattern;
                    str3_2 = str3_2.Replace("*", @"[a-zA-z0-9]*");
                    str3_2 = str3_2.Replace("?", @"[a-zA-z0-9]");
                    str3_2 = @"(^" + str3_2 + @"&nbsp;*<)";// end of string should be the word to be highlighted
                    string str3_3 = WildCardPattern;
                    str3_3 = str3_3.Replace("*", @"[a-zA-z0-9]*");
                    str3_3 = str3_3.Replace("?", @"[a-zA-z0-9]");
                    // The word as the whole text.
                    str3_3 = @"(^" + str3_3 +@"$)";
                    string str4 = WildCardPattern;
                    str4 = str4.Replace("*", @"[a-zA-z0-9]*");
                    str4 = str4.Replace("?", @"[a-zA-z0-9]");
                    str4 = @"([\s , ;]" + str4 + @"$)";// end of string should be the word to be highlighted
                    string str5 = WildCardPattern;
                    str5 = str5.Replace("*", @"[a-zA-z0-9]*");
                    str5 = str5.Replace("?", @"[a-zA-z0-9]");
                    str5 = @"(&nbsp;" + str5 + @"$)";
                    string str6 = WildCardPattern;
                    str6 = str6.Replace("*", @"[a-zA-z0-9]*");
                    str6 = str6.Replace("?", @"[a-zA-z0-9]");
                    str6 = @"([\s , ;]" + str6 + @"[\s , ;]*<)";// end of string should be the word to be highlighted
                    string str7 = WildCardPattern;
                    str7 = str7.Replace("*", @"[a-zA-z0-9]*");
                    str7 = str7.Replace("?", @"[a-zA-z0-9]");
                    str7 = @"(&nbsp;" + str7 + @"&nbsp;*<)";// end of string should be the word to be highlighted
                    string str8 = WildCardPattern;
                    str8 = str8.Replace("*", @"[a-zA-z0-9]*");
                    str8 = str8.Replace("?", @"[a-zA-z0-9]");
                    // The word right after the end of a tag.
                    str8 = @"(>" + str8 + @"[\s , ;])";// end of string should be the word to be highlighted
                    string str9 = WildCardPattern;
                    str9 = str9.Replace("*", @"[a-zA-z0-9]*");
                    str9 = str9.Replace("?", @"[a-zA-z0-9]");
                    str9 = @"(>" + str9 + @"&nbsp)";// end of string should be the word to be highlighted
                    string str10 = WildCardPattern;
                    str10 = str10.Replace("*", @"[a-zA-z0-9]*");
                    str10 = str10.Replace("?", @"[a-zA-z0-9]");
                    str10 = @"(>" + str10 + @"[\s , ;]*<)";// end of string should be the word to be highlighted
                    string str11 = WildCardPattern;
                    str11 = str11.Replace("*", @"[a-zA-z0-9]*");
                    str11 = str11.Replace("?", @"[a-zA-z0-9]");
                    str11 = @"(>" + str11 + @"&nbsp;*<)";// end of string should be the word to be highlighted
                    string str12 = WildCardPattern;
                    str12 = str12.Replace("*", @"[a-zA-z0-9]*");
                    str12 = str12.Replace("?", @"[a-zA-z0-9]");
                    str12 = @"([\s , ;]" + str12 + @"&nbsp;)";// end of string should be the word to be highlighted
                    string str13 = WildCardPattern;
                    str13 = str13.Replace("*", @"[a-zA-z0-9]*");
                    str13 = str13.Replace("?", @"[a-zA-z0-9]");
                    str13 = @"(&nbsp;" + str13 + @"[\s , ;])";// end of string should be the word to be highlighted

                    strValue = str + @"|" + str1 + @"|" + str2 + @"|" + str3 + @"|" + str3_1 + @"|" + str3_2 + @"|" + str3_3 + @"|" + str4 + @"|" + str5 +
                                @"|" + str6 + @"|" + str7 + @"|" + str8 + @"|" + str9 + @"|" + str10 + @"|" + str11 + @"|" + str12 + @"|" + str13;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetRegularExpressionPatternForWildCardString", ex);
            }
            return strValue;
        }

        public string WildcardToRegex(string pattern)
        {
            // Escapes the pattern, then turns * into a run and ? into at most one character from
            // [a-zA-z0-9]. Example: a.b* becomes a\.b[a-zA-z0-9]*. Unlike the pattern builder
            // above, ? is optional here and no separators are added.
            if (!string.IsNullOrEmpty(pattern))
            {
                return Regex.Escape(pattern).Replace(@"\*", @"[a-zA-z0-9]*").Replace(@"\?", @"[a-zA-z0-9]?");
            }
            return pattern;
        }

        /// <summary>
        /// This function finds the tokens and highlights them based on the regular expression template given
        /// 
        /// </summary>
        /// <param name="p_CompleteString"></param>
        /// <param name="f_HighlightTokensArray"></param>
        /// <returns></returns>
        internal string FindAndHighlightTokens(string p_CompleteString, HighlightTokens[] f_HighlightTokensArray)
        {
            // Highlights tokens by template. NONE and WEB_ADDRESS tokens highlight every match
            // through plain string replacement of the cleaned matched text; VALUE_STARTS_WITH and
            // VALUE_ENDS_WITH highlight only the first or last match, and only when
            // CheckIfMatchIsValid confirms the value opens or closes the text. A failed check
            // returns at once, skipping any later tokens.
            string p_NewCompleteString = p_CompleteString;
            string temp = null;

            // so that first occurance index is known
            string noAttr = null;
            string noHtmlTags = null;
            string noHtmlHead = null;
            string MatchedString = null;
            int index = -1;
            int length = -1;
            try
            {
                if (!string.IsNullOrEmpty(p_CompleteString))
                {
                    foreach (HighlightTokens highlightpTokens in f_HighlightTokensArray)
                    {
                        try
                        {
                            if ((highlightpTokens.objRegexTemplate == RegularExpressionTemplate.NONE) ||
                                (highlightpTokens.objRegexTemplate == RegularExpressionTemplate.WEB_ADDRESS))
                            {
                                noAttr = @"(?<!<[^>]*)";
                                noHtmlTags = @"(?<!&[^;]*)";
                                noHtmlHead = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";
                                // End backslashes and then quotes are trimmed, and the rest is
                                // used as a regex.
                                string pattern = highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' });

                                MatchCollection matchs = Regex.Matches(p_NewCompleteString, pattern, RegexOptions.IgnoreCase);

                                foreach (Match item in matchs)
                                {
                                    try
                                    {
                                        // The matched text loses doubled quotes, markup fragments,
                                        // closing anchors and outer spaces, and its backslashes
                                        // are doubled, before it is replaced.
                                        MatchedString = item.Value;
                                        // following are the chars that should be replaced if they are at morethan one places
                                        MatchedString = MatchedString.Replace("''", "'");

                                        // remove below attributes
                                        // can come from web address?? - just a safeguard to remove noise
                                        MatchedString = RemoveUnwantedStringFromMatchedString(MatchedString);
                                        MatchedString = MatchedString.Replace("</a>", " ");

                                        // following are the chars that should be replaced if they are at morethan one places
                                        MatchedString = MatchedString.Replace("\\", "\\\\");
                                        MatchedString = MatchedString.Trim();

                                        string replaceWith = "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + MatchedString + "</span>";
                                        // String.Replace wraps every literal, case-sensitive
                                        // occurrence of the cleaned text in the whole string, not
                                        // only this match.
                                        p_NewCompleteString = p_NewCompleteString.Replace(MatchedString, replaceWith);
                                        MatchedString = null;
                                        temp = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        SearchUserControl.LogError(CLASS_NAME, "FindAndHighlightTokens", ex);
                                    }
                                }
                            }
                            else
                            {
                                // Lookbehind assertion not to highlight values in the attributes or scripts
                                noAttr = @"(?<!<[^>]*)";
                                // Lookbehind assertion not to highlight &lt; &gt; &amp; in the subject or any other field value
                                noHtmlTags = @"(?<!&[^;]*)";
                                // Here the lookbehinds are placed before the pattern, so they are
                                // tested at the start of the match.
                                noHtmlHead = @"(?<!<[Hh][Ee][Aa][Dd]*$[Hh][Ee][Aa][Dd]>*)";

                                bool ShouldReplace = false;
                                if (highlightpTokens.objRegexTemplate == RegularExpressionTemplate.VALUE_STARTS_WITH)
                                {

                                    // [^\w]* lets the value follow any run of non-word characters,
                                    // such as punctuation or spaces before it.
                                    temp = @"[^\w]*" + highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' });
                                    
                                    // create reg ex to find the first occurence of the index
                                    Match literalMatch = Regex.Match(p_NewCompleteString, noAttr + noHtmlTags + noHtmlHead + temp, RegexOptions.IgnoreCase);
                                    if (literalMatch != null && literalMatch.Success)
                                    {
                                        // An invalid first match ends the whole method, returning
                                        // the text as changed so far.
                                        if (!CheckIfMatchIsValid(p_NewCompleteString, highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }), literalMatch.Index, literalMatch.Length, highlightpTokens.objRegexTemplate))
                                        {
                                            return p_NewCompleteString;
                                        }
                                        MatchedString = literalMatch.Value;
                                        index = literalMatch.Index;
                                        length = literalMatch.Length;
                                        ShouldReplace = true;
                                    }
                                }
                                else if (highlightpTokens.objRegexTemplate == RegularExpressionTemplate.VALUE_ENDS_WITH)
                                {
                                    temp = @"[^\w]*" + highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' });
                                    // create reg ex to find the last occurence of the index
                                    MatchCollection literalMatches = Regex.Matches(p_NewCompleteString, noAttr + noHtmlTags + noHtmlHead + temp, RegexOptions.IgnoreCase);
                                    if (literalMatches != null && literalMatches.Count > 0)
                                    {
                                        // Ends-with takes the last match in the text.
                                        Match literalMatch = literalMatches[literalMatches.Count - 1];
                                        if (!CheckIfMatchIsValid(p_NewCompleteString, highlightpTokens.value.Trim(new char[] { '\\' }).Trim(new char[] { '"' }), literalMatch.Index, literalMatch.Length, highlightpTokens.objRegexTemplate))
                                        {
                                            return p_NewCompleteString;
                                        }
                                        MatchedString = literalMatch.Value;
                                        index = literalMatch.Index;
                                        length = literalMatch.Length;
                                        ShouldReplace = true;
                                    }
                                }

                                if (!string.IsNullOrEmpty(MatchedString) && ShouldReplace)
                                {
                                    // following are the chars that should be replaced if they are at morethan one places
                                    MatchedString = MatchedString.Replace("''", "'");
                                    MatchedString = RemoveUnwantedStringFromMatchedString(MatchedString);
                                    MatchedString = MatchedString.Replace("</a>", " ");

                                    // following are the chars that should be replaced if they are at morethan one places
                                    MatchedString = MatchedString.Replace("\\", "\\\\");
                                    MatchedString = MatchedString.Trim();

                                    string replaceWith = "<span style=background-color:" + ColorTranslator.ToHtml(MessageClass.m_textHighlightColor) + ">" + MatchedString + "</span>";

                                    // Only this match is replaced, at its recorded index and
                                    // length, so other occurrences stay as they are.
                                    p_NewCompleteString = ReplaceOneOccurance(p_NewCompleteString, MatchedString, replaceWith, index, length);
                                    MatchedString = null;
                                    temp = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "FindAndHighlightTokens", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "FindAndHighlightTokens", ex);
            }
            finally
            {
                p_CompleteString = null;
                f_HighlightTokensArray = null;
                temp = null;
                noAttr = null;
                noHtmlTags = null;
                noHtmlHead = null;
                MatchedString = null;
            }
            return p_NewCompleteString;
        }

        /// <summary>
        /// This function Replaces a Title Tag with blank if title is present in the Html string
        /// </summary>
        /// <param name="HtmlBody"></param>
        /// <param name="NumberOfCharsRemoved"></param>
        /// <returns></returns>
        private string ReplaceTitleTagWithBlank(string HtmlBody,  out int NumberOfCharsRemoved)
        {
            // Removes a <title> element when a <head tag exists: anywhere when there is no <body,
            // or only before </head> when there is one. The text is returned unchanged when no
            // title is found.
            string METHOD_NAME = "ReplaceTitleTagWithBlank";
            string strReturnString = HtmlBody;
            string StartTag = "<title>";
            string EndTag = "</title>";
            string BodyTag = "<body";
            string HeadTag = "<head";
            string EndHeadTag = "</head>";
            NumberOfCharsRemoved = -1;

            try
            {
                if (!string.IsNullOrEmpty(strReturnString))
                {
                    int bodyTagIndex = -1;
                    if (strReturnString.Contains(BodyTag))
                    {
                        bodyTagIndex = strReturnString.IndexOf(BodyTag);

                    }
                    if (bodyTagIndex == -1)
                    {
                        // head tag is there
                        if (strReturnString.Contains(HeadTag))
                        {
                            int indexinString = strReturnString.IndexOf(StartTag);
                            int endTagIndex = strReturnString.IndexOf(EndTag);
                            if(indexinString!=-1)
                            {
                                strReturnString = strReturnString.Replace(strReturnString.Substring(indexinString, endTagIndex + EndTag.Length), "");
                                NumberOfCharsRemoved = indexinString + endTagIndex + EndTag.Length + 1;
                            }
                        }
                    }
                    else
                    {
                        int headEndIndex = -1;
                        if (strReturnString.Contains(HeadTag))
                        {
                            int headStartIndex = strReturnString.IndexOf(HeadTag);
                            headEndIndex = strReturnString.IndexOf(EndHeadTag);
                            if (headStartIndex != -1)
                            {
                                int indexInString = -1;
                                int endTagIndex = -1;
                                indexInString = strReturnString.IndexOf(StartTag);
                                endTagIndex = strReturnString.IndexOf(EndTag);
                                if (indexInString != -1 && indexInString < headEndIndex)
                                {
                                    strReturnString = strReturnString.Replace(strReturnString.Substring(indexInString, endTagIndex + EndTag.Length), "");
                                    NumberOfCharsRemoved = indexInString + endTagIndex + EndTag.Length + 1;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                SearchUserControl.LogError(CLASS_NAME, METHOD_NAME, exp);
            }
            return strReturnString;
        }

        /// <summary>
        /// This function, removes all the strings between the tags with opening character < with closing charater> and also removes all the 
        /// strings starting with opening tag <
        /// </summary>
        /// <param name="MatchedString"></param>
        /// <returns></returns>
        private string RemoveUnwantedStringFromMatchedString(string MatchedString)
        {
            string METHODNAME = "RemoveUnwantedStringFromMatchedString";
            // Removes tag fragments until no < or > is left, then trims. Each round cuts out a
            // piece starting at the first <, running to the end when there is no >, and a lone >
            // is simply dropped. Example: <b>foo becomes foo.
            string RemoveUnwantedStringFromMatchedString = MatchedString;
          
            try
            {
                if (!string.IsNullOrEmpty(RemoveUnwantedStringFromMatchedString))
                {
                    while ((RemoveUnwantedStringFromMatchedString.Contains("<")) || (RemoveUnwantedStringFromMatchedString.Contains(">")))
                    {
                        if (RemoveUnwantedStringFromMatchedString.Contains("<"))
                        {
                            if (RemoveUnwantedStringFromMatchedString.Contains(">"))
                            {
                                RemoveUnwantedStringFromMatchedString = RemoveUnwantedStringFromMatchedString.Replace(RemoveUnwantedStringFromMatchedString.Substring(RemoveUnwantedStringFromMatchedString.IndexOf("<"), RemoveUnwantedStringFromMatchedString.IndexOf(">") + 1), "");
                            }
                            else
                            {
                                RemoveUnwantedStringFromMatchedString = RemoveUnwantedStringFromMatchedString.Replace(RemoveUnwantedStringFromMatchedString.Substring(RemoveUnwantedStringFromMatchedString.IndexOf("<")), "");
                            }
                        }
                        else
                        {
                            RemoveUnwantedStringFromMatchedString = RemoveUnwantedStringFromMatchedString.Replace(">", "");
                        }
                    }
                }
                if (!string.IsNullOrEmpty(RemoveUnwantedStringFromMatchedString))
                {
                    RemoveUnwantedStringFromMatchedString = RemoveUnwantedStringFromMatchedString.Trim();
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                MatchedString = null;
                METHODNAME = null;
            }
            return RemoveUnwantedStringFromMatchedString;
        }

        /// <summary>
        /// This function checks if a matched string is valid if it is a beginning of sentence or end of sentence match
        /// </summary>
        /// <param name="OriginalText"></param>
        /// <param name="SearchToken"></param>
        /// <param name="TokenStartIndex"></param>
        /// <param name="Length"></param>
        /// <param name="p_Template"></param>
        /// <returns></returns>
        private bool CheckIfMatchIsValid(string OriginalText, string SearchToken, int TokenStartIndex, int Length, RegularExpressionTemplate p_Template)
        {
            // Passes the check to the starts-with or ends-with test; any other template gives
            // false.
            bool bResult = false;
            if (p_Template == RegularExpressionTemplate.VALUE_STARTS_WITH)
            {
                bResult = CheckIfStringStartWithSearchToken(OriginalText, SearchToken, TokenStartIndex, Length);
            }
            else
                if (p_Template == RegularExpressionTemplate.VALUE_ENDS_WITH)
                {
                    bResult = CheckIfStringEndsWithSearchToken(OriginalText, SearchToken, TokenStartIndex, Length);
                }
            OriginalText = null;
            SearchToken = null;
            return bResult;
        }

        /// <summary>
        /// This function checks if a string starts with a token , i.e. if there are no other words before it .
        /// 
        /// </summary>
        /// <param name="OriginalText"></param>
        /// <param name="SearchToken"></param>
        /// <param name="TokenStartIndex"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        private bool CheckIfStringStartWithSearchToken(string OriginalText, string SearchToken, int TokenStartIndex, int Length)
        {
            // Takes the text up to the end of the match, removes CRLF pairs, entities such as
            // &nbsp; and tags, and tests that the token begins what remains after optional
            // non-word characters. True means no other text stands before the value.
            string METHODNAME = "CheckIfStringStartWithSearchToken";
            string OriginalString = null;
            string htmlTagStart = "<";
            string htmlTagEnds = ">";
            bool bResult = false;
            string strToMatch = null;
            string Nbsp = "&[A-za-zA-Z]+;";
            try
            {
                int nStartIndexOfTag = -1;
                int nEndIndexOfTag = -1;
                if (!string.IsNullOrEmpty(OriginalText))
                {
                    // get original string starting from token to be searched
                    OriginalString = OriginalText.Substring(0, TokenStartIndex + Length);
                    // intermediate fix to remove the \n and \r from strings
                    OriginalString = OriginalString.Replace("\r\n", "");

                    // for string like &nbsp;
                    OriginalString = System.Text.RegularExpressions.Regex.Replace(OriginalString, Nbsp, "");

                    nStartIndexOfTag = OriginalString.IndexOf(htmlTagStart);
                    while ((!string.IsNullOrEmpty(OriginalString) && (nStartIndexOfTag != -1)))
                    {
                        nStartIndexOfTag = OriginalString.IndexOf(htmlTagStart);
                        nEndIndexOfTag = OriginalString.IndexOf(htmlTagEnds);
                        if (nStartIndexOfTag == -1 || nEndIndexOfTag == -1)
                        {
                            break;
                        }
                        else
                        {
                            OriginalString = OriginalString.Replace(OriginalString.Substring(nStartIndexOfTag, nEndIndexOfTag + 1), "");
                            OriginalString = OriginalString.TrimStart();
                        }
                    }

                    if (!string.IsNullOrEmpty(OriginalString))
                    {
                        OriginalString = OriginalString.Trim();
                        strToMatch = GetReqularExpression(SearchToken, RegularExpressionTemplate.VALUE_STARTS_WITH);
                        Match objMatch = Regex.Match(OriginalString, strToMatch, RegexOptions.IgnoreCase);
                        if (objMatch != null && objMatch.Success)
                        {
                            bResult = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                Nbsp = null;
                OriginalText = null;
                SearchToken = null;
                strToMatch = null;
                OriginalString = null;
                htmlTagStart = null;
                htmlTagEnds = null;
                METHODNAME = null;
            }
            return bResult;
        }

        /// <summary>
        ///  This function checks if a string ends with a token , i.e. if there are no other words after it .
        /// </summary>
        /// <param name="OriginalText"></param>
        /// <param name="SearchToken"></param>
        /// <param name="TokenStartIndex"></param>
        /// <param name="Length"></param>
        /// <returns></returns>
        private bool CheckIfStringEndsWithSearchToken(string OriginalText, string SearchToken, int TokenStartIndex, int Length)
        {
            // Takes the text from the match start, removes line breaks, every space and entities,
            // strips tags, and tests that the token ends what remains, followed only by non-word
            // characters. True means no other text stands after the value.
            string METHODNAME = "CheckIfStringEndsWithSearchToken";
            string OriginalString = null;
            string htmlTagStart = "<";
            string htmlTagEnds = ">";
            bool bResult = false;
            string strToMatch = null;
            string Nbsp = "&[A-za-zA-Z]+;";
            try
            {
                int nStartIndexOfTag = -1;
                int nEndIndexOfTag = -1;
                if (!string.IsNullOrEmpty(OriginalText))
                {
                    // get original string starting from token to be searched
                    OriginalString = OriginalText.Substring(TokenStartIndex);
                    // intermediate fix to remove the \n and \r from strings
                    OriginalString = OriginalString.Replace("\r\n", "");
                    OriginalString = OriginalString.Replace("\n", "");
                    OriginalString = OriginalString.Replace(" ", "");

                    // for string like &nbsp;
                    OriginalString = System.Text.RegularExpressions.Regex.Replace(OriginalString, Nbsp, "");

                    nStartIndexOfTag = OriginalString.IndexOf(htmlTagStart);
                    while ((!string.IsNullOrEmpty(OriginalString) && (nStartIndexOfTag != -1)))
                    {
                        nStartIndexOfTag = OriginalString.IndexOf(htmlTagStart);
                        nEndIndexOfTag = OriginalString.IndexOf(htmlTagEnds);
                        if (nStartIndexOfTag == -1 || nEndIndexOfTag == -1)
                        {
                            break;
                        }
                        else
                        {
                            if ((OriginalString.Length - 1) == nEndIndexOfTag)
                            {
                                OriginalString = OriginalString.Replace(OriginalString.Substring(nStartIndexOfTag), "");
                                OriginalString = OriginalString.Trim();
                            }
                            else
                            {
                                OriginalString = OriginalString.Replace(OriginalString.Substring(nStartIndexOfTag, nEndIndexOfTag), "");
                                OriginalString = OriginalString.Trim();
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(OriginalString))
                    {
                        OriginalString = OriginalString.Trim();
                        strToMatch = GetReqularExpression(SearchToken, RegularExpressionTemplate.VALUE_ENDS_WITH);
                        Match objMatch = Regex.Match(OriginalString, strToMatch, RegexOptions.IgnoreCase);
                        if (objMatch != null && objMatch.Success)
                        {
                            bResult = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                Nbsp = null;
                OriginalText = null;
                SearchToken = null;
                strToMatch = null;
                OriginalString = null;
                htmlTagStart = null;
                htmlTagEnds = null;
                METHODNAME = null;
            }
            return bResult;
        }

        /// <summary>
        /// This function finds the first occurrence of token within a body excluding header tags
        /// </summary>
        /// <param name="OriginalText"></param>
        /// <param name="SearchToken"></param>
        /// <param name="p_template"></param>
        /// <param name="MatchedString"></param>
        /// <returns></returns>
        private int FindOneOccuranceWithinBody(string OriginalText, string SearchToken, RegularExpressionTemplate p_template, out string MatchedString)
        {
            // Looks for the first starts-with or ends-with match inside the body element, skipping
            // text inside tags, and returns its index in the original text together with the
            // matched text, or -1 when nothing is found.
            string METHODNAME = "FindOneOccurance";
            int FirstOccuranceIndex = -1;
            string bodyTag = "<body";
            string bodyEnd = "</body>";
            string htmlTagStart = ">";
            string htmlTagEnds = "<";
            string strToMatch = null;
            MatchedString = null;
            try
            {
                if (!string.IsNullOrEmpty(OriginalText))
                {
                  
                    if (OriginalText.ToLower().Contains(bodyTag))
                    {
                        string str =OriginalText.Substring(OriginalText.IndexOf(bodyTag), OriginalText.LastIndexOf(bodyEnd));
                        // removing influenced part of string
                        int indexin_ = str.IndexOf(htmlTagStart);
                        string str1 = str.Substring(indexin_ + 1);
                        if (!string.IsNullOrEmpty(str1))
                        {
                            str1 = str1.Trim();
                            //search first occurrence  of search token
                            if (p_template == RegularExpressionTemplate.VALUE_STARTS_WITH)
                            {

                                // here we got to care about token match within a tag. by starting with token and the end of token is in another tag
                                // so to avaoid wrong match first we try to check within the tag starting with our token
                                if (str1.Contains(htmlTagEnds))
                                {
                                    int endExploredIndex = str1.IndexOf(htmlTagEnds);
                                    string curstr = str1;
                                    bool bfirst = true;
                                    int endExp = 0;
                                    while (!string.IsNullOrEmpty(curstr) && endExploredIndex == 0)
                                    {                                                                               
                                        try
                                        {
                                            int starttag = curstr.IndexOf(htmlTagStart);
                                            if (starttag != -1)
                                            { 
                                                curstr = curstr.Substring(curstr.IndexOf(htmlTagStart) + 1);
                                                if (bfirst)
                                                {
                                                    bfirst = false;
                                                    endExploredIndex = curstr.IndexOf(htmlTagEnds);
                                                    endExp = starttag + endExploredIndex + 1;
                                                }
                                                else
                                                {
                                                    int shouldbe0 = endExploredIndex;
                                                    endExploredIndex = curstr.IndexOf(htmlTagEnds);
                                                    if (endExploredIndex != -1)
                                                    {
                                                        endExp = endExp + starttag + 1;
                                                    }
                                                    else
                                                    {
                                                        endExp = endExp + starttag;
                                                        endExploredIndex = shouldbe0;
                                                    }
                                                }                                              
                                            }
                                        }
                                        catch(Exception)
                                        { } 
                                    }
                                    // this means that there is no new test to be explored
                                    if (endExploredIndex > 0)
                                    {
                                        strToMatch = GetReqularExpression(SearchToken, p_template);
                                        Match objMatch = Regex.Match(curstr, strToMatch, RegexOptions.IgnoreCase);
                                        if (objMatch != null && objMatch.Success)
                                        {
                                            int matchIndex = objMatch.Index;
                                            if (endExp != 0)
                                            {
                                                matchIndex = endExp;
                                            }
                                            MatchedString = objMatch.Value;
                                            int q = indexin_;
                                            q = matchIndex + q + 1;
                                            FirstOccuranceIndex = OriginalText.IndexOf(bodyTag) + q + 1;                                            
                                        }
                                    }
                                }
                                else
                                {
                                    strToMatch = GetReqularExpression(SearchToken, p_template);
                                    Match objMatch = Regex.Match(str1, strToMatch, RegexOptions.IgnoreCase);
                                    if (objMatch != null && objMatch.Success)
                                    {
                                        int matchIndex = objMatch.Index;
                                        MatchedString = objMatch.Value;
                                        int q = indexin_;
                                        q = matchIndex + q + 1;
                                        FirstOccuranceIndex = OriginalText.IndexOf(bodyTag) + q + 1;
                                    }
                                }
                            }
                            else if (p_template == RegularExpressionTemplate.VALUE_ENDS_WITH)
                            {
                                if (str1.Contains(htmlTagStart))
                                {
                                    int beginAtThTag = str1.LastIndexOf(htmlTagStart);
                                    int exploredTag = beginAtThTag;
                                    string curStr = str1;
                                    bool bfirst = true;
                                    int exploredTagIndex = -1;
                                    while (!string.IsNullOrEmpty(curStr) && exploredTag == (curStr.Length - 1) )
                                    {                                       
                                        try 
                                        {
                                            if (bfirst)
                                            {
                                                bfirst = false;
                                                exploredTag = curStr.IndexOf(htmlTagStart);
                                                exploredTagIndex = curStr.LastIndexOf(htmlTagEnds);
                                            }
                                            else
                                            {
                                                curStr = curStr.Substring(0, exploredTagIndex);
                                                exploredTag = curStr.IndexOf(htmlTagStart);
                                                exploredTagIndex = curStr.LastIndexOf(htmlTagEnds);
                                            }                                            
                                        }
                                        catch(Exception)
                                        { }
                                    }
                                    if (beginAtThTag < (curStr.Length - 1))
                                    {
                                        strToMatch = GetReqularExpression(SearchToken, p_template);
                                        Match objMatch = Regex.Match(curStr, strToMatch, RegexOptions.IgnoreCase);
                                        if (objMatch != null && objMatch.Success)
                                        {
                                            int matchIndex = objMatch.Index;
                                            MatchedString = objMatch.Value;
                                            int q = indexin_;
                                            q = matchIndex + q + 1;
                                            FirstOccuranceIndex = OriginalText.IndexOf(bodyTag) + q + 1;
                                        }
                                    }
                                }
                                else
                                {
                                    strToMatch = GetReqularExpression(SearchToken, p_template);
                                    Match objMatch = Regex.Match(str1, strToMatch, RegexOptions.IgnoreCase);
                                    if (objMatch != null && objMatch.Success)
                                    {
                                        int matchIndex = objMatch.Index;
                                        MatchedString = objMatch.Value;
                                        int q = indexin_;
                                        q = matchIndex + q + 1;
                                        FirstOccuranceIndex = OriginalText.IndexOf(bodyTag) + q + 1;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            return FirstOccuranceIndex;
        }

        public string ReplaceOneOccurance(string text, string search, string replace, int Index, int length)
        {
            // Replaces length characters at Index with replace; search is only checked for being
            // non-empty. Example: ("abcdef", "cd", "X", 2, 2) gives abXef. A range past the end
            // throws inside and the text comes back unchanged.
            string METHODNAME = "ReplaceOneOccurance";
            string strResult = text;
            try
            {
                if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(search))
                {
                    strResult = text.Substring(0, Index) + replace + text.Substring(Index + length);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                text = null;
                search = null;
                replace = null;
                METHODNAME = null;
            }
            return strResult;
        }

        /// <summary>
        ///  Gets a regular expression on a given template 
        /// </summary>
        /// <param name="Token"></param>
        /// <param name="p_template"></param>
        /// <returns></returns>
        private string GetReqularExpression(string Token, RegularExpressionTemplate p_template)
        {
            
            string METHODNAME = "GetReqularExpression";
            string strReturnValue = null;
            // Builds the anchored template pattern: starts-with gives ^[^\w]*Token and ends-with
            // gives Token[^\w]*$, with the token inserted unescaped. Any other template gives
            // null.
            string noHtmlHead = @"[^\w]";
            try
            {
                if (p_template == RegularExpressionTemplate.VALUE_STARTS_WITH)
                {
                    strReturnValue = @"^" + noHtmlHead + @"*" + Token;
                }
                else if (p_template == RegularExpressionTemplate.VALUE_ENDS_WITH)
                {
                    strReturnValue = Token + noHtmlHead + @"*$";
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            return strReturnValue;
        }

        internal Tokens[] GetTokensForAutoPreview(TORTEZA.SysMessagingItems.Mail p_objEmailItem)
        {
            // Picks a plain-text body for the auto-preview: the HTML body, else HTML decoded from
            // the byte array, else RTF read through a RichTextBox, else the plain body. It then
            // builds the first-occurrence tokens from it. A null mail is logged and gives null.
            string str = string.Empty;
            Tokens[] FirstOccurrenceTokens = null;
            try
            {
                if (p_objEmailItem == null)
                {
                    SearchUserControl.LogError(CLASS_NAME, "GetTokensForAutoPreview", new Exception("f_objEmailItem is null"));
                    return null;
                }
                if (!string.IsNullOrEmpty(p_objEmailItem.HTMLBody))
                {
                    str = p_objEmailItem.HTMLBody;
                    str = HTMLToPlainText(str).Replace('\r', '\n');
                }
                else if (p_objEmailItem.ByteArrHtmlBody != null && p_objEmailItem.ByteArrHtmlBody.Length != 0)
                {
                    // A null decode goes through HTMLToPlainText as an empty string, which
                    // GetFirstOccurrence turns into a single space token.
                    str = GetHtmlBodyFromByteArr(p_objEmailItem);
                    str = HTMLToPlainText(str).Replace('\r', '\n');
                }
                else if (!string.IsNullOrEmpty(p_objEmailItem.RTFBody))
                {
                    // The RichTextBox converts the RTF to plain text and is disposed right after
                    // its Text is read.
                    System.Windows.Forms.RichTextBox r = new System.Windows.Forms.RichTextBox();
                    r.Rtf = p_objEmailItem.RTFBody;
                    str = r.Text;
                    r.Dispose();
                } // end of else f_objEmailItem.HTMLBody is null or empty
                else
                {
                    str = p_objEmailItem.Body;
                }

                if (!string.IsNullOrEmpty(str))
                {
                    str = str.Trim();
                }

                FirstOccurrenceTokens = GetFirstOccurrence(str);
                return FirstOccurrenceTokens;

            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetTokensForAutoPreview", ex);
            }
            finally
            {
                p_objEmailItem = null;
            }

            return FirstOccurrenceTokens;
        }

        /// <summary>
        /// This function converts HtmlToPlainText
        /// The converted plain text is needed for antomatic email preivew feature where
        /// we show the tokens in a small simple text without html. 
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string HTMLToPlainText(string source)
        {
            // Converts HTML to one line of plain text with regex passes: whitespace collapsed,
            // head, script and style blocks removed, block tags and then every tag stripped, a few
            // named entities turned into text, other short entities dropped. Line breaks become
            // spaces first because the block patterns use a dot, which does not match a newline.
            string escaped = "";

            try
            {
                escaped = source.Replace("\r", " "); // replace newline with space
                escaped = escaped.Replace("\n", " "); // replace newline with space
                escaped = escaped.Replace("\t", string.Empty); // strip all tab chars		
                escaped = Regex.Replace(escaped, "( )+", " ");// elim all dup spaces - needed for pattern match to work
                // Opening and closing head tags are first reduced to bare <head> and </head>, so
                // the block pattern below needs only one form; script and style get the same
                // treatment.
                escaped = Regex.Replace(escaped, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase); // only match <head>
                escaped = Regex.Replace(escaped, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase); // only match </head>
                escaped = Regex.Replace(escaped, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase); // strip <head></head>
                escaped = Regex.Replace(escaped, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase); // only match <script>
                escaped = Regex.Replace(escaped, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase); // only match </script>
                escaped = Regex.Replace(escaped, "(<script>).*(</script>)", string.Empty, RegexOptions.IgnoreCase); // strip <script></script>	
                escaped = Regex.Replace(escaped, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase); // only match <style>
                escaped = Regex.Replace(escaped, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase); // only match </style>
                escaped = Regex.Replace(escaped, "(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase); // strip <style></style>
                escaped = Regex.Replace(escaped, "<( )*td([^>])*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<( )*br( )*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<( )*li( )*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<( )*div([^>])*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<( )*tr([^>])*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<( )*p([^>])*>", string.Empty, RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "<[^>]*>", string.Empty, RegexOptions.IgnoreCase); // this one must be last!!!!!!!!!!!!!!!	
                escaped = Regex.Replace(escaped, " ", " ", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&bull;", " * ", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&lsaquo;", "<", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&rsaquo;", ">", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&trade;", "(tm)", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&frasl;", "/", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&lt;", "<", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&gt;", ">", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&copy;", "(c)", RegexOptions.IgnoreCase);
                escaped = Regex.Replace(escaped, "&reg;", "(r)", RegexOptions.IgnoreCase);
                // Any remaining entity with two to six characters between & and ; is removed, such
                // as &amp; or &#160;.
                escaped = Regex.Replace(escaped, "&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);
                escaped = escaped.Replace("\r", "\n");
                escaped = escaped.Replace("\r", " "); // replace newline with space
                escaped = escaped.Replace("\t", string.Empty); // strip all tab chars

                // Stip comments
                escaped = Regex.Replace(escaped, "<!--([^>])*>*<([^>])*-->", " ");

                // any left over
                escaped = Regex.Replace(escaped, "<(.|\n)*?>", " ");

                return escaped;
            }

            catch (OutOfMemoryException outofmemory)
            {
                // Out-of-memory is logged with the input length, and the text converted up to that
                // point is returned.
                SearchUserControl.LogError(CLASS_NAME, "HTMLToPlainText(source.Length = " + source.Length.ToString() + ")", outofmemory);
                return escaped;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "HTMLToPlainText", ex);
                return escaped;
            }
            finally
            {
                source = null;
            }
        }

        /// <summary>
        /// A start index and length, both -1 until set.
        /// </summary>
        internal class MatchDetails
        {
            internal int StartIndex = -1;
            internal int Length = -1;
        }
        #region DeSerialization

        /// <summary>
        /// This function deserilaizes the result file
        /// </summary>
        /// <param name="p_strDeSerialiseFilePath"></param>
        /// <returns></returns>
        public ISearch.KeywordSearchResult DeSerialize(string p_strDeSerialiseFilePath)
        {
            // Reads a keyword search result file with BinaryFormatter. Returns null when the file
            // is missing or cannot be read as a KeywordSearchResult; the stream is closed in every
            // case.
            string METHODNAME = "DeSerialize";
            FileStream objFileStream = null;
            BinaryFormatter objBinaryFormat = null;
            ISearch.KeywordSearchResult searchResult = null;
            try
            {
                objBinaryFormat = new BinaryFormatter();
                
                //if file is not found already , we will return empty result set
                if (!File.Exists(p_strDeSerialiseFilePath))
                    return searchResult;
                
                objFileStream = File.Open(p_strDeSerialiseFilePath, FileMode.Open);
                searchResult = (ISearch.KeywordSearchResult)objBinaryFormat.Deserialize(objFileStream);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }
            finally
            {
                if (objFileStream != null)
                {
                    objFileStream.Close();
                }

                objFileStream = null;
                objBinaryFormat = null;
            }
            METHODNAME = null;
            return searchResult;
        }

        #endregion

        #region KeyWordSearchModeSupport

        public bool ProcessKeyWordSearchResult(string Keyword, string path)
        {
            // Loads a keyword result file: builds highlight tokens from the keyword as a general
            // search, queues mail and attachment results to their processors, then blocks on
            // MessageClass.KeywordLoadEvwnt. KeywordLoadCount goes up once per queued list.
            // Returns false when the file is missing or unreadable or a step throws;
            // OnSearchCompleted is raised either way.
            int TotalResultFound = 0;
            ISearch.KeywordSearchResult searchResult = null;

            bool KeywordSearchResultStatus = false;

            try
            {
                this.ResetAll();
                // A fresh builder holds the keyword as global text only for token building; no
                // engine query is made on this path.
                m_objQueryBuilder = new QueryBuilderClass();
                m_objQueryBuilder.m_globalFilter = Keyword;
                m_highlightingTokensDictionary = createHighlightingTokens(m_objQueryBuilder, SearchUserControl.SearchType.General, ISearch.SearchMode.GeneralSearch, null);


                // The mail processor is created or reset even when the file holds no mail results.
                createObject_ProcessMailResult();

                searchResult = DeSerialize(path);

                if (searchResult == null)
                {
                    Exception exp = new Exception("searchResult is null.");
                    SearchUserControl.LogError(CLASS_NAME, "OpenSearchResult", exp);
                    return false;
                }

                if (searchResult != null && searchResult.MailResult != null && searchResult.MailResult.Count > 0)
                {
                    KeywordSearchResultStatus = true;

                    TotalResultFound = TotalResultFound + searchResult.TotalMailHits;
                    if (m_ProcessMailResultItem != null)
                        m_ProcessMailResultItem.ClearAllCheckedEntry(MessagingItemType.MAIL);

                    // this is required so that from next file onwards dataset shd remain appended
                    Interlocked.Increment(ref MessageClass.KeywordLoadCount);

                    ProcessResultItem.ProcessResultItem.ProcessResultParams objParamsMail = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                    objParamsMail.ResultArray = searchResult.MailResult;
                    objParamsMail.ResultsCount = searchResult.TotalMailHits;
                    System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessMailResultItem.ProcessResult, objParamsMail);
                }

                if (searchResult != null && searchResult.AttachmentResult != null && searchResult.AttachmentResult.Count > 0)
                {
                    KeywordSearchResultStatus = true;
                    // The attachment processor is created or reset only when the file holds
                    // attachment results.
                    createObject_ProcessAttachmentResult();
                    TotalResultFound = TotalResultFound + searchResult.TotalAttachmentHits;
                    m_ProcessAttachmentResult.ClearAllCheckedEntry(MessagingItemType.ATTACHMENT);

                    // this is required so that from next file onwards dataset shd remain appended
                    Interlocked.Increment(ref MessageClass.KeywordLoadCount);

                    ProcessResultItem.ProcessResultItem.ProcessResultParams objParamsAttachment = new ProcessResultItem.ProcessResultItem.ProcessResultParams();
                    objParamsAttachment.ResultArray = searchResult.AttachmentResult;
                    objParamsAttachment.ResultsCount = searchResult.TotalAttachmentHits;
                    System.Threading.ThreadPool.QueueUserWorkItem(m_ProcessAttachmentResult.ProcessResult, objParamsAttachment);

                }

                if (KeywordSearchResultStatus)
                {
                    // Waits with no timeout, and only when at least one list was queued; the
                    // caller's thread stays blocked until the event is set.
                    MessageClass.KeywordLoadEvwnt.WaitOne();
                }

                return true;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "OpenSearchResult", ex);
                return false;
            }
            finally
            {
                if (this.OnUpdateFoundResultItemCount != null)
                    OnUpdateFoundResultItemCount(TotalResultFound);

                if (OnSearchCompleted != null)
                    OnSearchCompleted.Invoke();
            }
        }

        #endregion
        internal void CheckOrUncheckedResults(TabPage p_TabPage, bool p_CheckState)
        {
            // Applies the check state to the processor behind the tab, chosen by the tab page's
            // Name; other names do nothing. The processor must already exist, otherwise the call
            // fails and is logged.
            try
            {
                if (p_TabPage.Name == "tabPageMail")
                {
                    m_ProcessMailResultItem.CheckAll = p_CheckState;
                    m_ProcessMailResultItem.CheckOrUncheckAll(p_TabPage, p_CheckState);
                }
                else if (p_TabPage.Name == "tabPageAttachment")
                {
                    m_ProcessAttachmentResult.CheckAll = p_CheckState;
                    m_ProcessAttachmentResult.CheckOrUncheckAll(p_TabPage, p_CheckState);
                }
                else if (p_TabPage.Name == "tabPageAppointmentItem")
                {
                    m_ProcessCalenderResult.CheckAll = p_CheckState;
                    m_ProcessCalenderResult.CheckOrUncheckAll(p_TabPage, p_CheckState);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckedResults", ex);
            }
        }

        internal string GetNumberInFormat(long Number)
        {
            // Formats the number with the currency pattern, an empty symbol and no decimals,
            // grouping the last three digits and then pairs. Example: 1234567 gives 12,34,567. A
            // negative number comes out in parentheses, the default negative currency pattern of a
            // new NumberFormatInfo.
            string METHODNAME = "GetNumberInFormat";

            string numInFormat = null;

            NumberFormatInfo formatter = null;
            try
            {
                formatter = new NumberFormatInfo();
                formatter.CurrencyGroupSeparator = ",";
                formatter.CurrencyGroupSizes = new int[] { 3, 2 };
                formatter.CurrencySymbol = "";
                numInFormat = Number.ToString("c0", formatter);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, METHODNAME, ex);
            }

            formatter = null;
            return numInFormat;
        }
     

        #region Events

        /// <summary>
        /// Signature for a new table and its visible-column map; the map is null for contact
        /// tables.
        /// </summary>
        internal delegate void DataTableCreated(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, ClassDataTable.GridViewHeaderDetails> visibleColumnsDictionary);
        internal delegate void DataTableUpdated(int p_start, int p_end);

        internal delegate void delegate_enableResultSet(string p_tableName);

        internal delegate List<CompleteSearchResult> GetSavedSearchHighlightTokens();

        /// <summary>
        /// Signature of the engine call: the handler runs the query and assigns p_Result before it
        /// returns, since callers read it right after.
        /// </summary>
        internal delegate void StartSearchButtonClick(SearchParams p_params, out SearchReturnTypeParams p_Result);

        /// <summary>
        /// Signature for fetching the object behind a result id.
        /// </summary>
        internal delegate object GetResultObject(object p_ID);

        internal delegate void searchCompleted();

        internal delegate void StopSearchEngine();

        internal delegate void searchStoped();

        /// <summary>
        /// Signature for refilling the General or Proximity UI from a saved query builder, search
        /// type and subtype.
        /// </summary>
        internal delegate void LoadFilters(string p_name, QueryBuilderClass p_objQueryBuilder, SearchUserControl.SearchType p_searchType, string p_strSearchSubType);

        /// <summary>
        /// Signature for reporting the total number of hits found.
        /// </summary>
        internal delegate void UpdateFoundResultItemCount(int p_resultCount);       

        internal delegate void dEnableLoadingToolStrip();

        internal delegate void dDisableLoadingToolStrip();

        internal delegate void ShowDataTableProcessing(string p_tableName);
        internal delegate void HideDataTableProcessing(string p_tableName);

        internal delegate void LoadAdvanceSearchFiltersDelegate(string SavedResultName, List<Filter> FolderFilters, ArrayList FilterDetails);

        internal delegate void LoadPreDefinedSearchFiltersDelegate(string SavedResultName, List<Filter> FolderFilters, ArrayList FilterDetails);

        internal delegate ArrayList GetDynamicFilterDetailsDelegate();

        internal delegate ArrayList GetPreDefinedFilterDetailsDelegate();

        /// <summary>
        /// Signature for mapping a filter's field name to the name or comma-separated names used as
        /// token keys.
        /// </summary>
        internal delegate string GetActualFieldNameDelegate(string FieldName);

        internal delegate void ShowOrHideTopCheckBoxDelegate(bool Visible);

        internal delegate List<string> GetRegexColNamesForAdvanceSearchDelegate();

        internal delegate void SetRegexColNamesOnOpenSearchResultsForAdvanceSearchDelegate(List<string> RegexFieldNames);

        /// <summary>
        /// Signature for looking up the regex template of a field.
        /// </summary>
        internal delegate RegularExpressionTemplate GetRegexTemplateObjectDelegate(string RegexTemplate);

        /// <summary>
        /// Signature for fetching results by item type, start index and paging flag.
        /// </summary>
        internal delegate List<Result> OnGetSearchResultsDelegate(GetResultsParams objGetResultsParams);

        /// <summary>
        /// Signature for running a search of the given type again.
        /// </summary>
        internal delegate void StartSearchDelegate(SearchUserControl.SearchType p_SearchType);

        /// <summary>
        /// Signature for getting a body back with matches wrapped in span tags, as read by
        /// ExtractTokensFromHighlightedScript.
        /// </summary>
        internal delegate string GetHighlightedToken(string p_body,ISearch.MessagingItemType p_MessagingItemType);

        #endregion

    }
}
