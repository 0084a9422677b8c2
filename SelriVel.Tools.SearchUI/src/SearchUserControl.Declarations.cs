/*
 * Declares the nested types and delegate signatures that the SearchUserControl partial class works
 * with, and holds no search logic of its own. Public delegates give the shapes of the callbacks a
 * host supplies, such as fetching results, folder and reader IDs, highlighted text and log
 * entries. Private delegates give the shapes of the control's own internal calls. The enums name
 * conjunctions and search kinds. The small classes only hold fields: SearchDetails groups a
 * SearchIn set of flags with FieldDetails entries keyed by string, and StartSearchParams and
 * SearchUserControlParams carry settings into a search and into the control.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using PrinoVex.ISearch;
using SelriVel.Tools.SearchUI.Classes;
using SelriVel.UI.MailPreview;
using SysFramework.Tools.SysMVPCommon;
using SYSLocalLibrary;

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl : MVPUserControlView
    {
        #region SearchUserControl - Variable Declarations
        #region "Delegats"
        /// <summary>
        /// A handler receives a whole SearchDetails, with its search kind, content flags and
        /// per-field filters, as one object.
        /// </summary>
        public delegate void AddLogDelegate(SearchDetails objSearchDetails);


        public delegate System.Windows.Forms.ContextMenuStrip GetContextMenuObject();

        public delegate List<string> GetFieldsToSearchInDelegate(RegularExpressionDetails p_ExpressionDetails);

        /// <summary>
        /// Returns its data through the out parameter, so every handler must assign the list before
        /// it returns.
        /// </summary>
        public delegate void GetFolderIDs(out List<object> p_folderIdArray);

        /// <summary>
        /// Takes the item body and its messaging item type and returns a string built from them.
        /// </summary>
        public delegate string GetHighlightedToken(string p_body, PrinoVex.ISearch.ISearch.MessagingItemType p_MessagingItemType);

        public delegate string GetOriginalFieldNameDelegate(string FieldName);

        public delegate object GetProperFieldNameDelegate(object p_FieldName, object SelectedTemplate);

        /// <summary>
        /// Like GetFolderIDs, but fills a list of strings instead of a list of objects through the
        /// out parameter.
        /// </summary>
        public delegate void GetReaderIDs(out List<string> p_folderIdArray);

        public delegate RegularExpressionTemplate GetRegexTemplateObjectDelegate(string RegexTemplate);

        public delegate void HideProcessing();

        public delegate void KeywordCSVNameAndList(string csvFileName, string KeywordList);

        /// <summary>
        /// Maps one GetResultsParams to a list of ISearch.Result objects, so the caller receives
        /// the results as its return value.
        /// </summary>
        public delegate List<PrinoVex.ISearch.ISearch.Result> OnGetSearchResultsDelegate
            (PrinoVex.ISearch.GetResultsParams objGetResultsParams);

        public delegate void ResetSearchDelegate();

        public delegate void SearchProcessCompleted();

        public delegate void SearchProcessKeywordComplete();

        public delegate void SearchProcessKeywordStart(string keyword);

        public delegate void SearchProcessStarted();

        public delegate void SelectFolders(List<string> p_folderIdArray);


        public delegate void ShowProcessing();

        /// <summary>
        /// The search setup goes in as SearchParams and the outcome comes back through the out
        /// parameter, so a handler must assign objSearchReturnTypeParam.
        /// </summary>
        public delegate void StartSearchEventHandler(PrinoVex.ISearch.SearchParams p_Params, 
            out SearchReturnTypeParams objSearchReturnTypeParam);

        public delegate void StopSearchEngine();
        /// <summary>
        /// The private delegates below can't be seen outside SearchUserControl; each one fixes the
        /// argument list of one internal operation.
        /// </summary>
        private delegate void Controlvisibility(bool visible);

        private delegate void DisableControlsOnStartSearchDelegate(SearchType searchType);

        private delegate void NoParamDelegate();

        private delegate void SelectSearchTabDelegate(TabPage p_TabPage);

        private delegate void SetColorToSearchToolStripDelegate(Color p_Color);

        private delegate void SetHeightDelegate(float Height, SizeType sizeType);

        private delegate void ShowOrHideTopCheckBoxDelegate(bool Visible);

        /// <summary>
        /// Carries a filter name, its QueryBuilderClass, the search kind and a sub-type string
        /// together in one call.
        /// </summary>
        private delegate void delegate_LoadFilters(
                                                    string p_name,
                                                    QueryBuilderClass p_objQueryBuilder,
                                                    SearchType p_searchType,
                                                    string P_strSearchSubType);

        private delegate void delegate_RowSelectionChanged(object p_objItem);

        /// <summary>
        /// Takes the paged table together with a dictionary of visible column headers keyed by
        /// string.
        /// </summary>
        private delegate void delegate_createDataTable(DataTableWithPaging p_dataTableWithPaging,
            Dictionary<string, ClassDataTable.GridViewHeaderDetails> p_visibleColumnsDictionary);

        private delegate void delegate_dataTableUpdated(int p_start, int p_end);

        private delegate void delegate_enableResultSet(string p_tableName);

        private delegate string delegate_getGlobalFilter(bool p_blRegularExpression);

        private delegate ArrayList delegate_getSelectedItem();

        private delegate void delegate_insertSearchResult(DataRow p_dataRow, string p_tagValue);

        private delegate void delegate_showProgressIndicatorImage(bool p_show);
        private delegate void delegate_update();
        #endregion




        /// <summary>
        /// No explicit values are given, so NONE is 0, AND 1, OR 2 and NOT 3. A Conjunction field
        /// that is never assigned, such as FieldDetails.objConjunction, therefore reads as NONE.
        /// Each Description text matches its member name.
        /// </summary>
        public enum Conjunction
        {
            [System.ComponentModel.Description("NONE")]
            NONE,
            [System.ComponentModel.Description("AND")]
            AND,
            [System.ComponentModel.Description("OR")]
            OR,
            [System.ComponentModel.Description("NOT")]
            NOT
        }

        /// <summary>
        /// The kind of search being built. The numbers are fixed at 0 to 4, so any stored or cast
        /// int maps to the same member even if the list is reordered; add new kinds with new
        /// numbers rather than renumbering.
        /// </summary>
        public enum SearchType
        {
            [System.ComponentModel.Description("General")]
            General = 0,
            [System.ComponentModel.Description("PreDefined")]
            PreDefined = 1,
            [System.ComponentModel.Description("Advance")]
            Advance = 2,
            [System.ComponentModel.Description("Proximity")]
            Proximity = 3,
            [System.ComponentModel.Description("Unknown")]
            Unknown = 4
        }


        /// <summary>
        /// Nested with no access modifier, so it is private to SearchUserControl; ON is 0 and OFF
        /// is 1.
        /// </summary>
        enum enumOnOffState
        {
            ON,
            OFF,

        }

        #endregion SearchUserControl - Variable Declarations

        /// <summary>
        /// The constructor sets nothing, so all four flags start false and a caller must switch on
        /// each kind of content to include.
        /// </summary>
        public class SearchIn
        {
            public bool Mails;
            public bool Attachments;
            public bool Contacts;
            public bool Appointments;

            public SearchIn()
            {
            }
        }

        /// <summary>
        /// One field's filter: the field, the text to search for, how it joins the next field, and
        /// optional category, sub-category and regex template names. Every member is a public field
        /// with no validation.
        /// </summary>
        public class FieldDetails
        {
            #region FieldDetails - Data members

            public string FieldName;
            public string SearchString;
            public Conjunction objConjunction;
            public string Category;
            public string SubCategory;

            public string RegexTemplate;

            #endregion FieldDetails - Data members

            #region FieldDetails - Constructors

            #endregion FieldDetails - Constructors

            #region FieldDetails - Overriden methods
            #endregion FieldDetails - Overriden methods

            #region FieldDetails - Wrapper properties

            #endregion FieldDetails - Wrapper properties

            #region FieldDetails - Event handlers

            #endregion FieldDetails - Event handlers

            #region FieldDetails - Methods

            #endregion FieldDetails - Methods
        }

        /// <summary>
        /// ConjunctionForNextField is kept as text and starts as the string "0", not as a
        /// Conjunction value.
        /// </summary>
        internal class QueryDetails
        {
            #region QueryDetails - Data members

            internal string ConjunctionForNextField = "0";
            internal QueryBuilderClass objQueryBuilder;

            #endregion QueryDetails - Data members

            #region QueryDetails - Constructors

            #endregion QueryDetails - Constructors

            #region QueryDetails - Overriden methods
            #endregion QueryDetails - Overriden methods

            #region QueryDetails - Wrapper properties

            #endregion QueryDetails - Wrapper properties

            #region QueryDetails - Event handlers

            #endregion QueryDetails - Event handlers

            #region QueryDetails - Methods

            #endregion QueryDetails - Methods
        }

        /// <summary>
        /// Bundles what a search start needs: the query builders, the ISearch mode, the search
        /// kind, and the folder, reader and regex field lists. No constructor sets these, so every
        /// reference field is null until assigned.
        /// </summary>
        internal class StartSearchParams
        {
            #region StartSearchParams - Data members

            internal ArrayList objQueryBuilders;
            internal PrinoVex.ISearch.ISearch.SearchMode objSearchMode;
            internal SearchType searchType;
            internal List<object> folderIdArray;
            internal List<string> ReaderIdArray;
            internal List<string> RegexFieldNames;

            #endregion StartSearchParams - Data members

            #region StartSearchParams - Constructors

            #endregion StartSearchParams - Constructors

            #region StartSearchParams - Overriden methods
            #endregion StartSearchParams - Overriden methods

            #region StartSearchParams - Wrapper properties

            #endregion StartSearchParams - Wrapper properties

            #region StartSearchParams - Event handlers

            #endregion StartSearchParams - Event handlers

            #region StartSearchParams - Methods

            #endregion StartSearchParams - Methods
        }

        /// <summary>
        /// objDictFilterDetails is null until a caller creates it, and keys in the dictionary can't
        /// repeat, so each key holds at most one FieldDetails.
        /// </summary>
        public class SearchDetails
        {
            #region SearchDetails - Data members

            public SearchType objSearchType;
            public SearchIn objSearchIn;
            public Dictionary<string, FieldDetails> objDictFilterDetails;

            #endregion SearchDetails - Data members

            #region SearchDetails - Constructors

            #endregion SearchDetails - Constructors

            #region SearchDetails - Overriden methods
            #endregion SearchDetails - Overriden methods

            #region SearchDetails - Wrapper properties

            #endregion SearchDetails - Wrapper properties

            #region SearchDetails - Event handlers

            #endregion SearchDetails - Event handlers

            #region SearchDetails - Methods

            #endregion SearchDetails - Methods
        }

        /// <summary>
        /// The host fills this to configure the control. Every Show flag on the first line starts
        /// true, so a host hides content by setting a flag false, while ShowUniqueResults and the
        /// other bools start false and the strings start null.
        /// </summary>
        public class SearchUserControlParams
        {

            public bool ShowMails = true, ShowContacts = true, ShowAttachemnts = true, ShowCalendars = true,
            ShowTasks = true, ShowJournal = true, ShowStickyNotes = true;
            public string IndexingFields_XML_FileName, GridViewHeaders_XML_FileName;
            public string AppStoragePath, searchResultsArchivePath;
            public ClassResourceManager LocalLibrary;
            public string SelectedLang;
            public bool ShowFilterControl;
            public bool ShowUniqueResults = false;
            public bool PerformGlobalSearchOnSingleConcatenatedField;
            public TORTEZA.MailExaminerCommon.SearchUserControlDisplayOptions DispalyOptions;
         
        }

        /// <summary>
        /// The item for p_ID comes back through the out parameter, which the handler must assign.
        /// </summary>
        public delegate void requestResultObjectEventHandler(object p_ID, out object p_resultItem);
        /// <summary>
        /// Returns a dictionary of string pairs for one tag name and item ID.
        /// </summary>
        public delegate Dictionary<string,string> requestTagDescriptionObjectEventHandler(string TagName, object ItemId);
    }
}
