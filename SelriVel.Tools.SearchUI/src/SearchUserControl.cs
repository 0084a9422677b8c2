/*
 * Hosts the search screen: a user runs predefined, advanced or proximity searches, and each is
 * handed to a BusinessLogic object to run on a thread-pool thread. Most configuration properties
 * read and write static fields on MessageClass, so their values are shared by every instance
 * rather than held per control. Each search type has its own BackgroundWorker. Its DoWork clears
 * the saved-result name and stops any running search. Its RunWorkerCompleted handler then disables
 * the competing inputs, builds a query builder, raises AddLogEvent and queues the search. Host
 * callbacks such as result, tag-description and field lookups are exposed as events and forwarded
 * only when a handler is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.ISearch;
using SysFramework.Tools.SysMVPCommon;
using SysFramework.Widgets.SysMessagingPreviewList.TabControls;
using SelriVel.Tools.SearchUI.Classes;
using SelriVel.Tools.SearchUI.UserControls;

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl : MVPUserControlView
    {
        #region Class Constants
        /// <summary>
        /// Passed as the class argument to every LogError and LogInfo call here, so log entries
        /// from this control share one source label.
        /// </summary>
        private const string CLASS_NAME = "SearchUserControl";
        #endregion

        #region ENumeration

        #endregion

        #region Events

        public event SearchUserControl.OnGetSearchResultsDelegate OnGetSearchResults;
        public event SearchUserControl.ResetSearchDelegate OnResetSearch;
        #endregion

        #region Property

        /// <summary>
        /// Reads and writes MessageClass.PRODUCT_NAME directly, so setting it on one instance
        /// changes the value seen by every other instance and by any code that reads that static
        /// field.
        /// </summary>
        public string ProductName
        {
            get { return MessageClass.PRODUCT_NAME; }
            set { MessageClass.PRODUCT_NAME = value; }
        }

        /// <summary>
        /// Backed only by this instance's field, unlike the MessageClass-backed properties around
        /// it; it is null until a host sets it.
        /// </summary>
        public string SaveSearchResultsStoragePath
        {
            get { return m_SaveSearchResultsStoragePath; }
            set { m_SaveSearchResultsStoragePath = value; }
        }

        /// <summary>
        /// Hands out the static MessageClass dictionary itself, a reference type, so a caller that
        /// adds or removes entries changes the shared dictionary for all instances.
        /// </summary>
        public Dictionary<string, Image> ColumnNamesAndTheirHeaderImages
        {
            get { return MessageClass.m_HeaderColNamesAndTheirImages; }
            set { MessageClass.m_HeaderColNamesAndTheirImages = value; }
        }

        /// <summary>
        /// The predefined, advance and proximity Show flags are plain instance flags that default
        /// to false; their setters only store the value.
        /// </summary>
        private bool m_ShowPreDefinedSearch = false;
        public bool ShowPreDefinedSearch
        {
            get { return m_ShowPreDefinedSearch; }
            set { m_ShowPreDefinedSearch = value; }
        }

        /// <summary>
        /// Wraps m_OnRequestTagDescription for the preview tabs. A null item ID returns null
        /// without asking the host, and an exception from the host handler is logged and also
        /// yields null. Example: a tag name with a null ID returns null and raises no event.
        /// </summary>
        private Dictionary<string, string> m_SysPreviewTabControl_RequestTagDescription(string TagName, object p_itemID)
        {
            try
            {
                if (p_itemID != null)
                    return m_OnRequestTagDescription(TagName, p_itemID);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_SysPreviewTabControl_RequestTagDescription", ex);
            }
            finally
            {
                p_itemID = null;
            }
            return null;
        }

        private bool m_ShowAdvanceSearch = false;
        public bool ShowAdvanceSearch
        {
            get { return m_ShowAdvanceSearch; }
            set { m_ShowAdvanceSearch = value; }
        }

        private bool m_ShowProximitySearch = false;
        public bool ShowProximitySearch
        {
            get { return m_ShowProximitySearch; }
            set { m_ShowProximitySearch = value; }
        }



        /// <summary>
        /// Tab visibility settings for the mail, attachment and calendar preview tabs are held per
        /// instance; these properties only store and return them.
        /// </summary>
        private SysPreviewTabControl.TabsVisibilityDetails m_MailTabsVisibility;
        public SysPreviewTabControl.TabsVisibilityDetails MailTabs
        {
            get { return m_MailTabsVisibility; }
            set { m_MailTabsVisibility = value; }
        }
        private SysPreviewTabControl.TabsVisibilityDetails m_AttachmentTabsVisibility;
        public SysPreviewTabControl.TabsVisibilityDetails AttachmentTabs
        {
            get { return m_AttachmentTabsVisibility; }
            set { m_AttachmentTabsVisibility = value; }
        }
        private SysPreviewTabControl.TabsVisibilityDetails m_CalendarTabsVisibility;
        public SysPreviewTabControl.TabsVisibilityDetails CalendarTabs
        {
            get { return m_CalendarTabsVisibility; }
            set { m_CalendarTabsVisibility = value; }
        }

        /// <summary>
        /// The log4net logger lives in MessageClass.m_objLogFile, so one logger is shared by all
        /// instances and by anything else that logs through MessageClass.
        /// </summary>
        public log4net.ILog AppLogObject
        {
            get { return MessageClass.m_objLogFile; }
            set { MessageClass.m_objLogFile = value; }
        }

        /// <summary>
        /// The getter returns the instance field, while the setter also writes
        /// MessageClass.m_gridViewHeadersXMLFileName. The instance field starts from the static
        /// value current when the instance was created, so a later write to the static alone is not
        /// seen through this getter.
        /// </summary>
        public string GridViewHeaders_XMLFileName
        {
            get { return m_gridViewHeadersFileName; }
            set { m_gridViewHeadersFileName = value; MessageClass.m_gridViewHeadersXMLFileName = value; }
        }

        /// <summary>
        /// Stored as MessageClass.m_FiltersXMLFileName, so the filter file name is shared across
        /// instances.
        /// </summary>
        public string Index_XMLFileName
        {
            get { return MessageClass.m_FiltersXMLFileName; }
            set { MessageClass.m_FiltersXMLFileName = value; }
        }

        /// <summary>
        /// Name of the currently opened saved result; each search worker's DoWork sets it to empty,
        /// so it is cleared whenever a new predefined, advanced or proximity search begins.
        /// </summary>
        private string m_savedResult_name = "";
        /// <summary>
        /// Exposed read-write through SearchState; the property stores the value without further
        /// action.
        /// </summary>
        private enumSearchState m_searchState;

        public enumSearchState SearchState
        {
            get { return m_searchState; }
            set { m_searchState = value; }
        }

        /// <summary>
        /// Context menu supplied by the host for the results grid, stored and returned as given.
        /// </summary>
        ContextMenuStrip m_GridViewContextMenu;

        public ContextMenuStrip GridViewContextMenu
        {
            get { return m_GridViewContextMenu; }
            set { m_GridViewContextMenu = value; }
        }

        /// <summary>
        /// Also set first in the constructor from the params object, before init runs.
        /// </summary>
        public string AppStoragePath
        {
            get { return MessageClass.m_AppStoragePath; }
            set { MessageClass.m_AppStoragePath = value; }
        }

        public string Image_NoPreviewAvailableFilePath
        {
            get { return MessageClass.str_Image_NoPreviewAvailableFilePath; }
            set { MessageClass.str_Image_NoPreviewAvailableFilePath = value; }
        }

        public string AttachmentIconPathXML
        {
            get { return MessageClass.m_AttachIconPathXML; }
            set { MessageClass.m_AttachIconPathXML = value; }
        }

        /// <summary>
        /// This property is for setting font to be used across the application for controls
        /// </summary>
        public Font CommonFont
        {
            get { return MessageClass.m_font; }
            set
            {
                try
                {
                    // Shows the wait cursor for the duration of the recursive font update through
                    // the child controls.
                    Cursor.Current = Cursors.WaitCursor;

                    // Stored in the shared static before being applied, so the getter returns the
                    // new font even if applying it fails.
                    MessageClass.m_font = value;

                    SetFont(MessageClass.m_font, this.Controls);
                }
                catch (Exception ex)
                {
                    LogError(CLASS_NAME, "Set property: CommonFont", ex);
                }
                finally
                {
                    // Runs even when SetFont throws, so the cursor is always put back to the
                    // default.
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        #endregion

        #region Method Overrides

        #endregion

        #region User Variables
        private object m_ProgressIndicatorLock = new object();
        private int m_referenceCountProgressIndicator = 0;
        private BusinessLogic m_objBusinessLogicLayer;
        /// <summary>
        /// Folder and reader ID lists passed to StartRegularExprSearch in the advanced search
        /// parameters; both start null.
        /// </summary>
        private List<object> m_folderIdArray = null;
        private List<string> m_ReaderIdArray = null;
        /// <summary>
        /// Initialized from the MessageClass static at construction, so each instance begins with
        /// whatever file name was current at that moment.
        /// </summary>
        private string m_gridViewHeadersFileName = MessageClass.m_gridViewHeadersXMLFileName;
        private string m_PreviouslySelectedMailsEmlFilePath = string.Empty;

        private string m_PreviewFolderPath;

        public string PreviewFolderPath
        {
            get { return m_PreviewFolderPath; }
            set { m_PreviewFolderPath = value; }
        }

        /// <summary>
        /// Tab name of ResultDatatableName's
        /// </summary>
        private Dictionary<string, TabPage> m_resultTabPages;
        /// <summary>
        /// One BackgroundWorker per search type (advance, predefined, proximity); each is created
        /// in the constructor and wired to its own DoWork and RunWorkerCompleted handlers.
        /// </summary>
        private BackgroundWorker m_AdvanceSearchBackGroundWorker;
        private string m_TabPage_AdvanceSearch = "";
        private BackgroundWorker m_PreDefinedSearchBackGroundWorker;
        private string m_TabPage_PreDefinedSearch = "";
        private string m_TabPage_GeneralSearch = "";

        private BackgroundWorker m_ProximitySearchBackgroundWorker;
        private string m_TabPage_Proximity = "";

        private float m_Control_Prev_ExpansionHeight = 0f;
        private Color m_Control_Default_Color = Color.FromArgb(227, 239, 255);

        private bool m_CheckAll;
        /// <summary>
        /// Created empty at the end of the constructor; it stays null if an earlier constructor
        /// step throws, because the catch skips the remaining steps.
        /// </summary>
        private Dictionary<string, Color> m_TabNameAndBackColor = null;

        private SearchUserControl.SearchType m_CurrentSearchType;

        /// <summary>
        /// Events the host subscribes to. The shown methods raise AddLogEvent,
        /// GetFieldsToSearchInEvent, OnResultRequest and OnRequestTagDescription only after a null
        /// check, so an event with no subscriber is skipped silently.
        /// </summary>
        public event StopSearchEngine OnStopSearchEngine;
        public event GetFolderIDs OnGetFolderID;
        public event GetReaderIDs OnGetReaderID;
        public event SelectFolders OnSelectFolders;
        public event StartSearchEventHandler OnSearchClick;
        public event SearchProcessStarted OnSearchStarted;
        public event SearchProcessCompleted OnSearchCompleted;
        public event requestResultObjectEventHandler OnResultRequest;
        public event requestTagDescriptionObjectEventHandler OnRequestTagDescription;
        public event ShowProcessing OnShowProcessing;
        public event HideProcessing OnHideProcessing;
        public event GetContextMenuObject OngettingContextMenuObj;
        public event SearchProcessKeywordStart OnProcessKeywordStart;
        public event SearchProcessKeywordComplete OnProcessKeywordComplete;
        public event KeywordCSVNameAndList KeywordCSVNameAndKeywordList;
        public event AddLogDelegate AddLogEvent;
        public event GetFieldsToSearchInDelegate GetFieldsToSearchInEvent;
        public event GetOriginalFieldNameDelegate GetOriginalFieldNameEvent;
        public event GetRegexTemplateObjectDelegate GetRegexTemplateObjectEvent;
        public event GetProperFieldNameDelegate GetProperFieldNameEvent;
        public event GetHighlightedToken OnGetHighlightedTokenEvent;


        /// <summary>
        /// A virtual hook around OnResultRequest. The out value stays null when no handler is
        /// attached, and an exception from the handler is logged rather than rethrown.
        /// </summary>
        protected virtual void m_OnResultRequest(object p_ID, out object p_resultItem)
        {
            // Assigned up front because an out parameter must be set on every path, including the
            // path through the catch block.
            p_resultItem = null;
            try
            {
                if (OnResultRequest != null)
                    OnResultRequest(p_ID, out p_resultItem);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_OnResultRequest", ex);
            }
            finally
            {
                p_ID = null;
            }
        }

        /// <summary>
        /// Returns the host's dictionary, or null when no handler is attached or the handler
        /// throws.
        /// </summary>
        protected virtual Dictionary<string, string> m_OnRequestTagDescription(string TagName, object Item)
        {
            try
            {
                if (OnRequestTagDescription != null)
                    return OnRequestTagDescription(TagName, Item);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_OnRequestTagDescription", ex);
            }
            return null;
        }

        /// <summary>
        /// An instance field with the same name as the MessageClass one; the
        /// ColumnNamesAndTheirHeaderImages property uses the static field, not this one.
        /// </summary>
        private Dictionary<string, Image> m_HeaderColNamesAndTheirImages;

        private string m_SaveSearchResultsStoragePath = null;
        /// <summary>
        /// Preview tab controls for each item kind (mail, calendar, contact, attachment); all start
        /// null.
        /// </summary>
        private SysMailPreviewTabControl m_MailPreviewTabControl = null;
        private SysCalendarPreviewTabControl m_CalendarPreviewTabControl = null;
        private SysContactPreviewTabControl m_ContactPreviewTabControl = null;
        private SysAttachmentPreviewTabControl m_AttachmentPreviewTabControl = null;

        private FiltersUserControl m_filterUserControl = null;//Control for Filter index Searching

        private AcceptSearchResultName m_FormAcceptSearchResultName = null;
        private SavedSearchResultsForm m_SavedSearchResultsForm = null;
        private SearchSettingsForm m_searchSettingsForm = null;
        /// <summary>
        /// Win32 DeleteObject from gdi32 releases a GDI object handle, such as the HBITMAP returned
        /// by Bitmap.GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Win32 GetFocus returns the handle of the window with keyboard focus on the calling
        /// thread's message queue, or zero if there is none.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetFocus")]
        private static extern IntPtr GetFocus();

        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Button button1;
        private Button button2;
        private TextBox textBox1;
        private Panel panel2;
        private Panel panel3;
        private ComboBox comboBox1;
        private ToolTip toolTip;
        private DataGridViewTextBoxColumn Criteria;
        private TableLayoutPanel tableLayoutLeftPanel;
        private Label lblSearch;
        private TextBox txtSearchString;
        private Panel pnlSettings;
        private Label lblResult;
        private Label lblFoundItems;
        private Label lblFoundItems_;
        private Panel pnlSearchResult;
        private TabControl CustomTabSearchResult;
        private Button btnSearchProgress;
        private Label lblNoResult;
        private Button btnLoadWordsFromFile;
        private Button btnOpenSavedResult;
        private Button btnSaveResult;
        private ToolStrip toolStripSearch;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem openSavedSearchResultsToolStripMenuItem;
        private ToolStripMenuItem saveSearchResultToolStripMenuItem;
        private ToolStripMenuItem startSearchToolStripMenuItem;
        private ToolStripMenuItem closeSearchResultsToolStripMenuItem;
        private ToolStripMenuItem stopSearchToolStripMenuItem;
        private ToolStripButton btnStartNewSearch;
        private ToolStripButton btnStopSearch;
        private ToolStripButton btnCloseSearchResults;
        private ToolStripButton btnOpenSavedSearchResults;
        private ToolStripButton btnSaveSearchResult;
        private Panel pnlGlobalFilter;
        private Button btnExpandQueryBuilder;
        private Button btnStopCurrentSearch;
        private ToolStripButton toolStripButtonAutoPreview;
        private ToolStripSeparator toolStripSeparator2;
        private PictureBox pictureBoxProgressIndicator;
        private Label lblLoadingResultCount;
        private BackgroundWorker backgroundWorkerStartSearch;
        private ToolStripSplitButton toolStripSplitButtonSave;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private Label lblStartIndex;
        private Label lblEndIndex;
        private NonFlickerSplitContainer splitContainer1;
        private BackgroundWorker bgWorkerOpenSavedResult;
        private PictureBox pictureBoxShowProgress;
        private Panel pnlFilter;
        private ToolStripButton toolStripButtonSearchSettings;
        private ToolStripSeparator toolStripSeparator3;
        private Label lblProcessing;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripBtn_AddKeywords;
        private TabControl tabControl_Search;
        private TabPage tabPage_GeneralSearch;
        private TableLayoutPanel tableLayoutPnl_GeneralSearch;
        private TabPage tabPage_PreDefined;
        private TabPage tabPage_AdvanceSearch;
        private PreDefinedSearch PreDefinedSearchUserControl;
        private AdvanceSearch AdvanceSearchUserControl;
        /// <summary>
        /// The only public control field, so hosts can read or toggle the select-all check box
        /// directly.
        /// </summary>
        public CheckBox checkAllItem;
        private TabPage tabPage_Proximity;
        private ComboBox Combx_GlobalConjection;
        private ProximitySearch proximitySearch1;
        private Button btnSearch;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public SearchUserControl(SearchUserControl.SearchUserControlParams objParams)
        {
            // Every step runs inside one try block. If any step throws, the rest are skipped, the
            // error is logged and the control is still constructed.
            try
            {
                // These values go into MessageClass statics before init is called, so they are
                // already in place when init runs and they apply to every instance.
                AppStoragePath = objParams.AppStoragePath;
                MessageClass.ShowContacts = objParams.ShowContacts;
                MessageClass.ShowCalendar = objParams.ShowCalendars;
                MessageClass.ShowAttachments = objParams.ShowAttachemnts;
                MessageClass.PerformGlobalSearchOnSingleConcatenatedField = objParams.PerformGlobalSearchOnSingleConcatenatedField;
                MessageClass.ShowUniqueResults = objParams.ShowUniqueResults;
                init(objParams.IndexingFields_XML_FileName, objParams.GridViewHeaders_XML_FileName, objParams.searchResultsArchivePath, objParams.LocalLibrary, objParams.SelectedLang);
                // visibleFilterControl is called only to hide the filter; a true flag leaves its
                // current visibility alone.
                if (!objParams.ShowFilterControl)
                    visibleFilterControl(false);

                // Display options are optional; a null value skips setDisplayOptions entirely.
                if (objParams.DispalyOptions != null)
                {
                    setDisplayOptions(objParams.DispalyOptions);
                }

                InitializeAdvanceSearchBackgroundWorker();
                InitializePreDefinedSearchBackgroundWorker();
                InitializeProximitySearchBackgroundWorker();

                m_TabNameAndBackColor = new Dictionary<string, Color>();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, CLASS_NAME, ex);
            }
            finally
            {
                objParams = null;
            }
        }

        #region Predefined Search 

        private void InitializePreDefinedSearchBackgroundWorker()
        {
            // Unlike the advance worker, this one does not set WorkerSupportsCancellation, so it
            // keeps the BackgroundWorker default of false.
            m_PreDefinedSearchBackGroundWorker = new BackgroundWorker();
            m_PreDefinedSearchBackGroundWorker.DoWork += new DoWorkEventHandler(m_PreDefinedSearchBackGroundWorker_DoWork);
            m_PreDefinedSearchBackGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_PreDefinedSearchBackGroundWorker_RunWorkerCompleted);
        }
        #endregion

        #region Proximity search

        /// <summary>
        /// Initialize background worker for proximity search
        /// </summary>
        private void InitializeProximitySearchBackgroundWorker()
        {
            m_ProximitySearchBackgroundWorker = new BackgroundWorker();
            m_ProximitySearchBackgroundWorker.DoWork += new DoWorkEventHandler(m_ProximitySearchBackgroundWorker_DoWork);
            m_ProximitySearchBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_ProximitySearchBackgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Triggers when background worker for proximity search completed
        /// </summary>
        private void m_ProximitySearchBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork has stopped any earlier search. BackgroundWorker raises this event
            // through the synchronization context it captured when started, normally the UI
            // thread, so the UI updates below run there.
            SearchUserControl.SearchDetails searchDetails = null;
            try
            {
                // A cancelled run does nothing: no controls change, nothing is logged and no
                // search is queued.
                if (!e.Cancelled)
                {
                    // Records in the shared MessageClass field which search type was started, for
                    // any code that reads that field later.
                    MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.Proximity;
                    // For Proximity no branch in DisableControlsOnStartSearch matches, so this
                    // call changes no control.
                    DisableControlsOnStartSearch(SearchUserControl.SearchType.Proximity);
                    UpdateUI_SearchStarted();

                    // Built before the search is queued, so an exception here is logged and no
                    // search starts.
                    QueryBuilderClass objQueryBuilder = GenerateQueryBuilderForProximitySearch();

                    //Log Add
                    if (AddLogEvent != null)
                    {
                        // Details come from the proximity control; when it returns null,
                        // AddLogEvent is still raised, with null.
                        searchDetails = proximitySearch1.GetSearchDetails();
                        if (searchDetails != null)
                        {
                            searchDetails.objSearchIn = GetSearchInObject();
                            searchDetails.objSearchType = SearchUserControl.SearchType.Proximity;
                        }
                        AddLogEvent(searchDetails);
                    }

                    SearchUserControl.StartSearchParams p = new SearchUserControl.StartSearchParams();
                    // Proximity mode with a single query builder wrapped in an ArrayList; unlike
                    // the advanced path, no folder, reader or regex field lists are set.
                    p.objSearchMode = ISearch.SearchMode.Proximity;
                    p.objQueryBuilders = new System.Collections.ArrayList();
                    p.objQueryBuilders.Add(objQueryBuilder);
                    p.searchType = SearchUserControl.SearchType.Proximity;
                    // StartSearch runs on a thread-pool thread, so this handler returns at once
                    // and the UI stays responsive; exceptions inside StartSearch are not caught by
                    // this try block.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(m_objBusinessLogicLayer.StartSearch), p);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_ProximitySearchBackgroundWorker_RunWorkerCompleted", ex);
            }
            finally
            {
                searchDetails = null;
            }
        }

        /// <summary>
        /// Runs on a worker thread. Because errors are caught and logged here, DoWork returns
        /// normally and the completed handler still runs.
        /// </summary>
        private void m_ProximitySearchBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //make the saved result name to null on new search
                m_savedResult_name = string.Empty;

                // StopSearch is called from the worker thread rather than the UI thread, with the
                // same false argument used by all three search workers.
                StopSearch(false);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_ProximitySearchBackgroundWorker_DoWork", ex);
            }
        }
        #endregion

        /// <summary>
        /// Initialize advance search background worker
        /// </summary>
        private void InitializeAdvanceSearchBackgroundWorker()
        {
            // The advance worker is the only one of the three that sets
            // WorkerSupportsCancellation, so only it accepts CancelAsync; BackgroundWorker throws
            // InvalidOperationException otherwise.
            m_AdvanceSearchBackGroundWorker = new BackgroundWorker();
            m_AdvanceSearchBackGroundWorker.WorkerSupportsCancellation = true;
            m_AdvanceSearchBackGroundWorker.DoWork += new DoWorkEventHandler(m_AdvanceSearchBackGroundWorker_DoWork);
            m_AdvanceSearchBackGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_AdvanceSearchBackGroundWorker_RunWorkerCompleted);
        }

        #region Pre defined Search

        #endregion

        /// <summary>
        /// Event triggers when predefined control ,wants full file path on the basis on selected field with respect to expression and locations
        /// </summary>
        private List<String> PreDefinedSearchUserControl_GetFieldsToSearchInEvent(RegularExpressionDetails p_ExpressionDetails)
        {
            // Forwards to the host and returns null when no handler is attached; nothing here
            // catches, so exceptions from the handler reach the caller.
            if (GetFieldsToSearchInEvent != null)
                return GetFieldsToSearchInEvent(p_ExpressionDetails);
            return null;
        }

        #region Advance search user control

        /// <summary>
        /// Add Log event from advance search control
        /// </summary>
        private void AdvanceSearchUserControl_AddLogEvent(SearchUserControl.SearchDetails objSearchDetails)
        {
            // Sets objSearchIn from the current item-kind selection before forwarding, so each log
            // entry records where the search looked; a null details object is forwarded as null.
            String strmName = "AdvanceSearchUserControl_AddLogEvent";
            try
            {
                if (AddLogEvent != null)
                {
                    if (objSearchDetails != null)
                    {
                        objSearchDetails.objSearchIn = GetSearchInObject();
                    }
                    AddLogEvent(objSearchDetails);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, strmName, ex);
            }
            finally
            {
                objSearchDetails = null;
            }
        }

        /// <summary>
        /// Add Log event from predefined search control
        /// </summary>
        private void PreDefinedSearchUserControl_AddLogEvent(SearchUserControl.SearchDetails objSearchDetails)
        {
            // Same as the advance version: fills objSearchIn and forwards, or does nothing when no
            // handler is attached.
            String strmName = "PreDefinedSearchUserControl_AddLogEvent";
            try
            {
                if (AddLogEvent != null)
                {
                    if (objSearchDetails != null)
                    {
                        objSearchDetails.objSearchIn = GetSearchInObject();
                    }
                    AddLogEvent(objSearchDetails);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, strmName, ex);
            }
            finally
            {
                objSearchDetails = null;
            }
        }

        /// <summary>
        /// Make an object with proper searching in option (mail, attachment, cntacts and appointments)
        /// </summary>
        private SearchUserControl.SearchIn GetSearchInObject()
        {
            String strmName = null;
            // Created before the try, so the method always returns an object; with no business
            // layer or no selection map, its flags stay as the SearchIn constructor left them.
            SearchUserControl.SearchIn objSearchIn = new SearchUserControl.SearchIn();
            try
            {
                if (m_objBusinessLogicLayer != null && m_objBusinessLogicLayer.m_selectedMessagingItemType != null)
                {
                    foreach (KeyValuePair<MessagingItemType, Boolean> item in m_objBusinessLogicLayer.m_selectedMessagingItemType)
                    {
                        // Only entries marked true count, and keys are matched by comparing
                        // lower-cased enum names; a kind other than the four checked below is
                        // ignored. Example: {MAIL: true, ATTACHMENT: false} sets Mails and leaves
                        // Attachments untouched.
                        if (item.Value)
                        {
                            //Do the check on MessingItemType
                            if (item.Key.ToString().ToLower() == MessagingItemType.MAIL.ToString().ToLower())
                            {
                                objSearchIn.Mails = true;
                            }
                            else if (item.Key.ToString().ToLower() == MessagingItemType.ATTACHMENT.ToString().ToLower())
                            {
                                objSearchIn.Attachments = true;
                            }
                            else if (item.Key.ToString().ToLower() == MessagingItemType.CONTACTITEM.ToString().ToLower())
                            {
                                objSearchIn.Contacts = true;
                            }
                            else if (item.Key.ToString().ToLower() == MessagingItemType.APPOINTMENTITEM.ToString().ToLower())
                            {
                                objSearchIn.Appointments = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, strmName, ex);
            }
            finally
            {
                strmName = null;
            }
            return objSearchIn;
        }
        #endregion

        /// <summary>
        /// Background worker on completed event for predefined search
        /// </summary>
        private void m_PreDefinedSearchBackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Mirrors the proximity handler, but disables the advanced control and the filter
            // panels and queues a SearchString-mode search.
            SearchUserControl.SearchDetails searchDetails = null;
            try
            {
                if (!e.Cancelled)
                {
                    MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.PreDefined;
                    DisableControlsOnStartSearch(SearchUserControl.SearchType.PreDefined);
                    UpdateUI_SearchStarted();

                    // Built before queuing, so a failure here is logged and no search starts.
                    QueryBuilderClass objQueryBuilder = GenerateQueryBuilderForPreDefinedSearch();

                    //Log Add
                    if (AddLogEvent != null)
                    {
                        searchDetails = PreDefinedSearchUserControl.GetSearchDetails();
                        if (searchDetails != null)
                        {
                            searchDetails.objSearchIn = GetSearchInObject();
                            searchDetails.objSearchType = SearchUserControl.SearchType.PreDefined;
                        }
                        AddLogEvent(searchDetails);
                    }

                    SearchUserControl.StartSearchParams p = new SearchUserControl.StartSearchParams();
                    // Uses SearchString mode like the advanced path, but starts through
                    // StartSearch rather than StartRegularExprSearch.
                    p.objSearchMode = ISearch.SearchMode.SearchString;
                    p.objQueryBuilders = new System.Collections.ArrayList();
                    p.objQueryBuilders.Add(objQueryBuilder);
                    p.searchType = SearchUserControl.SearchType.PreDefined;
                    // Only the query builder is passed, without the folder, reader and regex lists
                    // that the advanced path supplies.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(m_objBusinessLogicLayer.StartSearch), p);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_PreDefinedSearchBackGroundWorker_RunWorkerCompleted", ex);
            }
            finally
            {
                searchDetails = null;
            }
        }

        /// <summary>
        /// Reset predefined search and advance search
        /// </summary>
        /// <param name="p_CurrentSearchType"></param>
        private void ResetDataOfOtherSearchTabControls(SearchUserControl.SearchType p_CurrentSearchType)
        {
            try
            {
                // PreDefined clears the advanced control and Advance clears the predefined one;
                // both then call ResetAll. Unknown clears both controls without ResetAll, and any
                // other type, such as Proximity, changes nothing.
                if (p_CurrentSearchType == SearchUserControl.SearchType.PreDefined)
                {
                    if (AdvanceSearchUserControl != null)
                    {
                        this.AdvanceSearchUserControl.ResetValues();
                        // ResetAll sits inside the null check, so it runs only when the other
                        // control exists.
                        ResetAll();
                    }
                }
                else if (p_CurrentSearchType == SearchUserControl.SearchType.Advance)
                {
                    if (PreDefinedSearchUserControl != null)
                    {
                        this.PreDefinedSearchUserControl.ResetValues();
                        ResetAll();
                    }


                }
                else if (p_CurrentSearchType == SearchUserControl.SearchType.Unknown)
                {
                    if (AdvanceSearchUserControl != null)
                    {
                        this.AdvanceSearchUserControl.ResetValues();
                    }
                    if (PreDefinedSearchUserControl != null)
                    {
                        this.PreDefinedSearchUserControl.ResetValues();
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ResetDataOfOtherSearchTabControls", ex);
            }
        }

        /// <summary>
        /// Same steps as the proximity DoWork: clears the saved-result name, then stops any running
        /// search off the UI thread.
        /// </summary>
        private void m_PreDefinedSearchBackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //make the saved result name to null on new search
                m_savedResult_name = string.Empty;

                StopSearch(false);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_PreDefinedSearchBackGroundWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// Builds the advanced query, logs the search and queues a regular-expression search; it
        /// proceeds without looking at e.Cancelled, unlike the predefined and proximity handlers.
        /// </summary>
        private void m_AdvanceSearchBackGroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SearchUserControl.SearchDetails searchDetails = null;
            try
            {
                MessageClass.m_SearchTypeWhenSearchWasClicked = SearchUserControl.SearchType.Advance;
                DisableControlsOnStartSearch(SearchUserControl.SearchType.Advance);
                UpdateUI_SearchStarted();

                List<string> RegexFields = null;
                // This call also waits for the folder-ID thread, so m_folderIdArray and
                // m_ReaderIdArray are read below only after GetFolderIDArray has returned.
                Object objQueryBuilder = GenerateQueryBuilderForAdvanceSearch(out RegexFields);

                //Log Add
                if (AddLogEvent != null)
                {
                    searchDetails = AdvanceSearchUserControl.GetSearchDetails();
                    if (searchDetails != null)
                    {
                        searchDetails.objSearchIn = GetSearchInObject();
                        searchDetails.objSearchType = SearchUserControl.SearchType.Advance;
                    }
                    AddLogEvent(searchDetails);
                }

                SearchUserControl.StartSearchParams p = new SearchUserControl.StartSearchParams();
                // Casting null succeeds, so a missing advance control or a failed build gives a
                // null query list here rather than an exception.
                p.objQueryBuilders = (System.Collections.ArrayList)objQueryBuilder;
                p.folderIdArray = m_folderIdArray;
                p.ReaderIdArray = m_ReaderIdArray;
                p.objSearchMode = ISearch.SearchMode.SearchString;
                p.searchType = SearchUserControl.SearchType.Advance;
                // RegexFieldNames comes from the advance control's GenerateQueryBuilderClass and
                // is passed through unchanged.
                p.RegexFieldNames = RegexFields;
                // Only the advanced path calls StartRegularExprSearch, again on a thread-pool
                // thread.
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(m_objBusinessLogicLayer.StartRegularExprSearch), p);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_AdvanceSearchBackGroundWorker_RunWorkerCompleted", ex);
            }
            finally
            {
                searchDetails = null;//Object is declare in the method do clear it
            }
        }

        /// <summary>
        /// Disable controls when search starts
        /// </summary>
        private void DisableControlsOnStartSearch(SearchUserControl.SearchType searchType)
        {
            try
            {
                // When called from a non-UI thread, Invoke re-enters this method on the UI thread
                // and blocks the caller until it returns.
                if (this.InvokeRequired)
                {
                    this.Invoke(new DisableControlsOnStartSearchDelegate(DisableControlsOnStartSearch), searchType);
                }
                else
                {
                    // Advance disables the predefined control and PreDefined the advanced one, and
                    // both disable the two filter panels. Unknown disables both search controls
                    // but leaves the panels alone, and any other value, such as Proximity, changes
                    // nothing.
                    if (searchType == SearchUserControl.SearchType.Advance)
                    {
                        if (PreDefinedSearchUserControl != null) PreDefinedSearchUserControl.Enabled = false;
                        pnlFilter.Enabled = false;
                        this.pnlGlobalFilter.Enabled = false;
                    }
                    else if (searchType == SearchUserControl.SearchType.PreDefined)
                    {
                        if (AdvanceSearchUserControl != null) AdvanceSearchUserControl.Enabled = false;
                        pnlFilter.Enabled = false;
                        this.pnlGlobalFilter.Enabled = false;
                    }
                    else if (searchType == SearchUserControl.SearchType.Unknown)
                    {
                        if (PreDefinedSearchUserControl != null) PreDefinedSearchUserControl.Enabled = false;
                        if (AdvanceSearchUserControl != null) AdvanceSearchUserControl.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "DisableControlsOnStartSearch", ex);
            }
        }

        /// <summary>
        /// Enable controls when search stops
        /// </summary>
        private void EnableControlsOnStopSearch()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Marshals to the UI thread synchronously, so controls are enabled before a
                    // worker-thread caller continues.
                    this.Invoke(new NoParamDelegate(EnableControlsOnStopSearch));
                }
                else
                {
                    // Turns every search control and panel back on regardless of which search type
                    // disabled it, so it undoes any branch of DisableControlsOnStartSearch.
                    if (PreDefinedSearchUserControl != null) PreDefinedSearchUserControl.Enabled = true;
                    pnlFilter.Enabled = true;
                    this.pnlGlobalFilter.Enabled = true;
                    if (AdvanceSearchUserControl != null) AdvanceSearchUserControl.Enabled = true;
                    pnlFilter.Enabled = true;
                    this.pnlGlobalFilter.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "EnableControlsOnStopSearch", ex);
            }
        }

        /// <summary>
        /// Same clearing and stopping as the other two DoWork handlers, on a worker thread, with
        /// errors logged so the completed handler still runs.
        /// </summary>
        private void m_AdvanceSearchBackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //make the saved result name to null on new search
                m_savedResult_name = string.Empty;

                StopSearch(false);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_AdvanceSearchBackGroundWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// Returns Query Builder for AdvanceSearch
        /// </summary>
        /// <returns></returns>
        private System.Collections.ArrayList GenerateQueryBuilderForAdvanceSearch(out List<String> RegexFieldNames)
        {
            // Returns null when there is no advance control or the build throws. RegexFieldNames
            // is set to null first because out parameters must be assigned on every path.
            System.Collections.ArrayList objQueryBuilder = null;
            RegexFieldNames = null;
            try
            {
                LogInfo(CLASS_NAME, "GenerateQueryBuilderForAdvanceSearch", "Start");
                // GetFolderIDArray runs on a dedicated thread while the query builder is generated
                // on this one, so the two pieces of work overlap.
                System.Threading.Thread objThread = new System.Threading.Thread(new System.Threading.ThreadStart(GetFolderIDArray));
                objThread.Name = "ThreadGetFolderId";
                objThread.Start();
                // With no advance control, objQueryBuilder and RegexFieldNames both stay null.
                if (AdvanceSearchUserControl != null)
                {
                    objQueryBuilder = AdvanceSearchUserControl.GenerateQueryBuilderClass(out RegexFieldNames);
                }
                // Join blocks until the folder-ID thread ends; the IsAlive check skips the wait
                // when that thread has already finished.
                if (objThread.IsAlive)
                    objThread.Join();//wait till the thread is completed
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "GenerateQueryBuilderForAdvanceSearch", ex);
            }
            return objQueryBuilder;
        }
    }
}
