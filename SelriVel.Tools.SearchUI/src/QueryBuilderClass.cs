/*
 * Turns search input into ISearch.Filter objects grouped for a later query. UI text and date
 * filters and the global search text go into m_filtersFromUI, keyed by item type and then filter
 * type. Folder and reader selections fill the separate m_FolderFilters and m_ReaderFilters lists.
 * Attachment and item-type filters come back as new lists. m_FilterCriteriaMainDictionary must be
 * filled before the name-based type checks or AddGolobalFilter run, since they look criteria up
 * there. Methods log exceptions through SearchUserControl.LogError instead of throwing, so a
 * failure shows as a missing filter or a false result.
 */
namespace SelriVel.Tools.SearchUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.XPath;
    using SelriVel.Tools.SearchUI;
    using TORTEZA.SysMessagingItems;
    using PrinoVex.ISearch;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Reviewed.")]

    [Serializable]
    public class QueryBuilderClass
    {
        #region constants

        /// <summary>
        /// Passed as the class name to every LogError call in this class.
        /// </summary>
        private const string CLASS_NAME = "QueryBuilderClass";

        #endregion

        #region variables

        /// <summary>
        /// Read only by the single "All" field branch of AddGolobalFilter; the per-field branch
        /// uses the enum default instead.
        /// </summary>
        internal ISearch.Conjuntions m_globalFilterConjection;

        #endregion

        #region properties

        /// <summary>
        /// Raw global search text; the methods that read it trim whitespace and require something
        /// other than double quotes before building a filter.
        /// </summary>
        internal string m_globalFilter { get; set; }

        //  primary key = MessagingItemType
        //  value = dictionary with 
        //              primary key = FilterType
        //              value = ArrayList containing the filters for the given MessagingItemType and FilterType
        //  this variable stores the corresponding filters
        internal Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>> m_filtersFromUI { get; set; }

        //  all filters that are related to the current folder selection
        //  these filters are for the item type MAIL
        //  stored seperately since these standard filters are used only for ITEM type mails
        internal List<ISearch.Filter> m_FolderFilters { get; set; }

        /// <summary>
        /// Rebuilt on each call to AddFolderAndReaderFiltersToFiltersList; Reset does not clear it.
        /// </summary>
        internal List<ISearch.Filter> m_ReaderFilters { get; set; }

        //  Primary key = MessagingItemType
        //  value = dictionary with 
        //              primary key = filter criteria name
        //              value = criteria
        internal Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> m_FilterCriteriaMainDictionary { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Clears folder filters, UI filters and the global text. Reader filters, the criteria
        /// dictionary and the global conjunction are left as they are. m_filtersFromUI is recreated
        /// lazily by the next add.
        /// </summary>
        internal void Reset()
        {
            try
            {
                m_FolderFilters = null;
                m_filtersFromUI = null;
                m_globalFilter = null;
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "Reset", exc);
            }
        }



        internal bool isDateFilter(FilterCriteria p_criteria)
        {
            try
            {
                if (p_criteria != null)
                {
                    // Compares FieldType with the name of SearchType.DateTime, ignoring case, so
                    // "datetime" also counts; a null criteria yields false.
                    if (string.Equals(p_criteria.FieldType, ISearch.SearchType.DateTime.ToString(), StringComparison.OrdinalIgnoreCase) == true)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "isDateFilter", exc);
            }

            return false;
        }

        internal bool isDateFilter(string p_name, MessagingItemType p_itemType)
        {
            try
            {
                // A missing item type makes the indexer throw, and that is logged and answered
                // with false; an unknown criteria name also gives false.
                if (m_FilterCriteriaMainDictionary[p_itemType].TryGetValue(p_name, out FilterCriteria criteria) == true)
                {
                    return this.isDateFilter(criteria);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "isDateFilter", exc);
            }

            return false;
        }

        internal bool isBooleanFilter(FilterCriteria p_criteria)
        {
            try
            {
                if (p_criteria != null)
                {
                    // Matches the literal "Boolean", ignoring case, rather than an enum name.
                    if (string.Equals(p_criteria.FieldType, "Boolean", StringComparison.OrdinalIgnoreCase) == true)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "isBooleanFilter", exc);
            }

            return false;
        }

        internal bool isBooleanFilter(string p_name, MessagingItemType p_itemType)
        {
            try
            {
                // Same lookup rules as the date overload: a missing item type or unknown name
                // yields false.
                if (m_FilterCriteriaMainDictionary[p_itemType].TryGetValue(p_name, out FilterCriteria criteria) == true)
                {
                    return this.isBooleanFilter(criteria);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "isBoolFilter", exc);
            }

            return false;
        }


        /// <summary>
        /// Shared path for text and date filters. Operand2 is trimmed of whitespace before being
        /// stored; Operand1 and Operand3 are kept as given. Filters are appended without any
        /// duplicate check.
        /// </summary>
        private void AddToFiltersList(
                string p_Operand1,
                string p_Operand2,
                string p_Operand3,
                ISearch.Conjuntions p_Conjuntion,
                ISearch.SearchType p_SearchType,
                MessagingItemType p_messagingItemType,
                FilterType p_filterType
            )
        {
            try
            {
                // Null or empty Operand2 returns before any dictionary is created, so nothing
                // changes.
                if (string.IsNullOrEmpty(p_Operand2) == true)
                {
                    return;
                }

                // The outer and per-item-type dictionaries are created before Operand1 is checked.
                // An empty Operand1 can therefore still leave an item-type entry with an empty
                // inner dictionary.
                if (m_filtersFromUI == null)
                {
                    m_filtersFromUI = new Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>>();
                }

                if (this.m_filtersFromUI.ContainsKey(p_messagingItemType) == false)
                {
                    this.m_filtersFromUI.Add(p_messagingItemType, new Dictionary<FilterType, ArrayList>());
                }

                if (!string.IsNullOrEmpty(p_Operand1))
                {
                    ISearch.Filter filter = CreateFilterObject(p_Operand1, p_Operand2.Trim(), p_Operand3, p_Conjuntion, p_SearchType);

                    // Each filter type gets its own list on first use, and later filters are
                    // appended to it.
                    if (this.m_filtersFromUI[p_messagingItemType].ContainsKey(p_filterType) == false)
                    {
                        m_filtersFromUI[p_messagingItemType].Add(p_filterType, new ArrayList());
                    }

                    m_filtersFromUI[p_messagingItemType][p_filterType].Add(filter);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddToFiltersList", exc);
            }
            finally
            {
                p_Operand1 = null;
                p_Operand2 = null;
                p_Operand3 = null;
            }
        }

        /// <summary>
        /// Copies the five arguments onto a new Filter and returns it. If a setter throws, the
        /// error is logged and the object is returned holding whatever was assigned before the
        /// failure.
        /// </summary>
        internal ISearch.Filter CreateFilterObject(
                    string p_Operand1,
                    string p_Operand2,
                    string p_Operand3,
                    ISearch.Conjuntions p_Conjuntion,
                    ISearch.SearchType p_Type
            )
        {
            ISearch.Filter objFilter = new ISearch.Filter();

            try
            {
                objFilter.Operand1 = p_Operand1;
                objFilter.Operand2 = p_Operand2;
                objFilter.Operand3 = p_Operand3;
                objFilter.Conjuntion = p_Conjuntion;
                objFilter.Type = p_Type;
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "CreateFilterObject", exc);
            }

            return objFilter;
        }

        /// <summary>
        /// Discards and rebuilds both folder and reader filter lists. The explicit reader IDs come
        /// first. Then each folder adds a filter on its unique folder ID and, for a reader ID not
        /// yet seen among the folders, a reader filter. Every filter here uses
        /// MessageClass.FOLDER_ID, OR and ExactMatch. Example: readers ["R1"] and folders A(R1),
        /// B(R1), C(R2) give three folder filters and reader filters R1, R1, R2. The explicit list
        /// is not part of the de-duplication.
        /// </summary>
        internal void AddFolderAndReaderFiltersToFiltersList(List<object> m_folderIdArray, List<string> p_ReaderIdArray)
        {
            List<string> tempReaderIDArray = null;

            try
            {
                this.m_FolderFilters = new List<ISearch.Filter>();
                tempReaderIDArray = new List<string>();
                // m_ReaderFilters must exist before AddReaderFilter runs, because that method
                // appends to it.
                this.m_ReaderFilters = new List<ISearch.Filter>();

                //  Add the reader IDs to the reader filters list
                this.AddReaderFilter(p_ReaderIdArray);

                // A null or empty folder list leaves m_FolderFilters as an empty list, not null.
                if (m_folderIdArray != null && m_folderIdArray.Count > 0)
                {
                    for (int i = 0; i < m_folderIdArray.Count; i++)
                    {
                        try
                        {
                            object objFolder = m_folderIdArray[i];
                            // An element that is not a FolderID throws here; the per-folder catch
                            // logs it and the loop moves on to the next folder.
                            FolderID folder = (FolderID)objFolder;

                            try
                            {
                                // Kept in its own try so that a failure building the folder filter
                                // still lets the reader-ID step below run for this folder.
                                ISearch.Filter folderFilter = CreateFilterObject(
                                                                    p_Operand1: MessageClass.FOLDER_ID,
                                                                    p_Operand2: folder.GetUniqueFolderID().Trim(),
                                                                    p_Operand3: null,
                                                                    p_Conjuntion: ISearch.Conjuntions.OR,
                                                                    p_Type: ISearch.SearchType.ExactMatch
                                                                );

                                this.m_FolderFilters.Add(folderFilter);
                            }
                            catch (Exception exc)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", exc);
                            }

                            // Records each reader ID the first time a folder brings it, so folders
                            // sharing a mailbox reader add only one reader filter.
                            if (tempReaderIDArray.Contains(folder.m_objMailboxId.m_strReaderID) == false)
                            {
                                tempReaderIDArray.Add(folder.m_objMailboxId.m_strReaderID);

                                //  Add the reader ID also as filter - cause if multi reader then we search over all reader IDs and
                                //  search inside this filter. The reader ID field is a root attribute but if we just add it to the filter list (other than the filter lits)
                                //  then there will be a mismatch an the filter searcher will not be able to find the filter cause it does not get the root attribute for that item and therefore the
                                //  corresponding mail will therfore not be searched
                                //  and there will not be a coresponding result for the mail
                                try
                                {
                                    ISearch.Filter readerFilter = CreateFilterObject(
                                                                p_Operand1: MessageClass.FOLDER_ID,
                                                                p_Operand2: folder.m_objMailboxId.m_strReaderID.Trim(),
                                                                p_Operand3: null,
                                                                p_Conjuntion: ISearch.Conjuntions.OR,
                                                                p_Type: ISearch.SearchType.ExactMatch
                                                            );

                                    this.m_ReaderFilters.Add(readerFilter);
                                }
                                catch (Exception exc)
                                {
                                    SearchUserControl.LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", exc);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            SearchUserControl.LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", exc);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", exc);
            }
        }

        /// <summary>
        /// Appends one OR, ExactMatch filter on MessageClass.FOLDER_ID per reader ID, trimmed,
        /// keeping list order and duplicates. A null or empty list adds nothing. A null entry
        /// throws at Trim, is logged, and is skipped while the loop continues.
        /// </summary>
        private void AddReaderFilter(List<string> m_ReaderIdArray)
        {
            string reader = null;
            try
            {
                if (m_ReaderIdArray == null || m_ReaderIdArray.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < m_ReaderIdArray.Count; i++)
                {
                    try
                    {
                        reader = m_ReaderIdArray[i];

                        ISearch.Filter filter = CreateFilterObject(
                                                            p_Operand1: MessageClass.FOLDER_ID,
                                                            p_Operand2: reader.Trim(),
                                                            p_Operand3: null,
                                                            p_Conjuntion: ISearch.Conjuntions.OR,
                                                            p_Type: ISearch.SearchType.ExactMatch
                                                        );

                        this.m_ReaderFilters.Add(filter);
                    }
                    catch (Exception exc)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "AddReaderFilter", exc);
                    }
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddReaderFilter", exc);
            }
        }

        internal void AddTextFilterToFiltersList(string p_Operand1, string p_Operand2, string p_operand3, string p_strConjuntion,
            MessagingItemType p_itemType, FilterType p_filterType)
        {
            try
            {
                // Maps the UI code "0", "1" or "2" to a conjunction; see stringToConjuntion.
                ISearch.Conjuntions p_Conjuntion = this.stringToConjuntion(p_strConjuntion);
                string cleanedText = p_Operand2;

                // Accepts text only if something remains after trimming whitespace and then double
                // quotes. So "" and " \"\" " are dropped, while "\"abc\"" passes untrimmed and
                // keeps its quotes, since AddToFiltersList trims only whitespace.
                if (string.IsNullOrEmpty(cleanedText) == false && string.IsNullOrEmpty(cleanedText.Trim().Trim(new char[] { '"' })) == false)
                {
                    this.AddToFiltersList(p_Operand1, p_Operand2, p_operand3, p_Conjuntion, ISearch.SearchType._General,
                        p_itemType, p_filterType);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddTextFilterToFiltersList", exc);
            }
        }

        /// <summary>
        /// Rebuilds the Global filter list for one item type from m_globalFilter. It needs
        /// non-empty text besides quotes and a criteria entry for that item type. Otherwise the
        /// existing Global list is left untouched.
        /// </summary>
        internal void AddGolobalFilter(MessagingItemType p_messagingItemType)
        {
            try
            {
                // Per-field global filters take the enum's default conjunction rather than
                // m_globalFilterConjection.
                ISearch.Conjuntions globalFilterConjunction = default(ISearch.Conjuntions);
                string searchString = null;

                if (string.IsNullOrEmpty(this.m_globalFilter) == false)
                {
                    searchString = m_globalFilter.Trim();
                }

                if (string.IsNullOrEmpty(searchString) == false &&
                    string.IsNullOrEmpty(searchString.Trim(new char[] { '"' })) == false &&
                    this.m_FilterCriteriaMainDictionary.ContainsKey(p_messagingItemType) == true)
                {
                    if (m_filtersFromUI == null)
                    {
                        m_filtersFromUI = new Dictionary<MessagingItemType, Dictionary<FilterType, ArrayList>>();
                    }

                    if (m_filtersFromUI.ContainsKey(p_messagingItemType) == false)
                    {
                        m_filtersFromUI[p_messagingItemType] = new Dictionary<FilterType, ArrayList>();
                    }

                    // Replacing the Global list on every call keeps repeated searches from piling
                    // up filters from earlier text.
                    if (m_filtersFromUI[p_messagingItemType].ContainsKey(FilterType.Global) == true)
                    {
                        m_filtersFromUI[p_messagingItemType].Remove(FilterType.Global);
                    }

                    m_filtersFromUI[p_messagingItemType].Add(FilterType.Global, new System.Collections.ArrayList());

                    // MessageClass decides between one filter per criteria field and one filter on
                    // a single "All" field.
                    if (MessageClass.PerformGlobalSearchOnSingleConcatenatedField == false)
                    {
                        // One filter per non-date criteria, using the trimmed text and an empty
                        // Operand3. Example: criteria Subject, From and Received (DateTime) with
                        // text " invoice " give two filters, Subject=invoice and From=invoice. A
                        // failure on one criteria is logged and the rest continue.
                        foreach (FilterCriteria criteria in this.m_FilterCriteriaMainDictionary[p_messagingItemType].Values)
                        {
                            try
                            {
                                string fieldName = criteria.Name;

                                if (this.isDateFilter(criteria) == false)
                                {
                                    ISearch.Filter filter = this.CreateFilterObject(
                                            p_Operand1: fieldName,
                                            p_Operand2: searchString,
                                            p_Operand3: "",
                                            p_Conjuntion: globalFilterConjunction,
                                            p_Type: ISearch.SearchType._General
                                        );

                                    this.m_filtersFromUI[p_messagingItemType][FilterType.Global].Add(filter);
                                }
                            }
                            catch (Exception exc)
                            {
                                SearchUserControl.LogError(CLASS_NAME, "AddGolobalFilter: apply filter to all criteria", exc);
                            }
                        }
                    }

                    // criteria = "ALL"
                    else
                    {
                        // Here the untrimmed m_globalFilter is used, with m_globalFilterConjection
                        // and a null Operand3.
                        string fieldName = "All";
                        ISearch.SearchType type = ISearch.SearchType._General;
                        ISearch.Filter filter = this.CreateFilterObject(
                                fieldName,
                                p_Operand2: m_globalFilter,
                                p_Operand3: null,
                                p_Conjuntion: this.m_globalFilterConjection,
                                p_Type: type
                            );

                        this.m_filtersFromUI[p_messagingItemType][FilterType.Global].Add(filter);
                    }

                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddGolobalFilter", exc);
            }
        }

        /// <summary>
        /// Returns a new list holding at most one OR, ExactMatch filter on the global text. Live
        /// mode searches the "ATTACHMENT_NOT_ANALYZED" field, and every other mode uses
        /// MessageClass.ATTACHMENT. Text that is empty or only quotes yields an empty list.
        /// </summary>
        internal ArrayList GetAttachmentFilters(ISearch.SearchMode p_SearchMode)
        {
            ArrayList filters = null;
            string p_Operand2 = null;

            try
            {
                filters = new ArrayList();
                // If m_globalFilter is null, Trim throws; the error is logged and the empty list
                // created above is returned.
                p_Operand2 = m_globalFilter.Trim();

                if (string.IsNullOrEmpty(p_Operand2) == false &&
                    string.IsNullOrEmpty(p_Operand2.Trim(new char[] { '"' })) == false)
                {
                    ISearch.Filter docTypeFilter = null;

                    if (p_SearchMode != ISearch.SearchMode.Live)
                    {
                        docTypeFilter = CreateFilterObject(
                                p_Operand1: MessageClass.ATTACHMENT,
                                p_Operand2: m_globalFilter.Trim(),
                                p_Operand3: null,
                                p_Conjuntion: ISearch.Conjuntions.OR,
                                p_Type: ISearch.SearchType.ExactMatch
                            );
                    }
                    else
                    {
                        docTypeFilter = CreateFilterObject(
                                p_Operand1: "ATTACHMENT_NOT_ANALYZED",
                                p_Operand2: m_globalFilter.Trim(),
                                p_Operand3: null,
                                p_Conjuntion: ISearch.Conjuntions.OR,
                                p_Type: ISearch.SearchType.ExactMatch
                            );
                    }

                    filters.Add(docTypeFilter);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetAttachmentFilters", exc);
            }
            finally
            {
                p_Operand2 = null;
            }

            return filters;
        }

        /// <summary>
        /// Returns a new list with one AND, ExactMatch filter on MessageClass.ITEMTYPE, or an empty
        /// list when the item type has no mapping.
        /// </summary>
        internal ArrayList GetItemTypeFilter(MessagingItemType p_itemType)
        {
            ArrayList filters = null;
            string mappedItemType = null;

            try
            {
                filters = new ArrayList();
                mappedItemType = this.Map_ISearchItemTypeToMessagingItemType(p_itemType);

                if (string.IsNullOrEmpty(mappedItemType) == false)
                {
                    ISearch.Filter typeFilter = CreateFilterObject(
                            p_Operand1: MessageClass.ITEMTYPE,
                            p_Operand2: mappedItemType,
                            p_Operand3: null,
                            p_Conjuntion: ISearch.Conjuntions.AND,
                            p_Type: ISearch.SearchType.ExactMatch
                        );

                    filters.Add(typeFilter);
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetItemTypeFilter", exc);
            }
            finally
            {
                mappedItemType = null;
            }

            return filters;
        }

        /// <summary>
        /// Maps contact, calendar, mail and attachment to ISearch.ItemType names via ToString. Any
        /// other type gives an empty string, which GetItemTypeFilter treats as "no filter".
        /// </summary>
        private string Map_ISearchItemTypeToMessagingItemType(MessagingItemType p_itemType)
        {
            string mappedItemType = null;

            try
            {
                switch (p_itemType)
                {
                    case MessagingItemType.CONTACTITEM:
                        mappedItemType = ISearch.ItemType.ContactItem.ToString();
                        break;

                    case MessagingItemType.CALENDAR:
                        mappedItemType = ISearch.ItemType.CalendarItem.ToString();
                        break;

                    case MessagingItemType.MAIL:
                        mappedItemType = ISearch.ItemType.MailItem.ToString();
                        break;

                    case MessagingItemType.ATTACHMENT:
                        mappedItemType = ISearch.ItemType.Attachment.ToString();
                        break;

                    default:
                        mappedItemType = string.Empty;
                        break;
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "Map_ISearchItemTypeToMessagingItemType", exc);
            }

            return mappedItemType;
        }

        /// <summary>
        /// "0" gives OR, "1" AND, "2" NOT. Any other string, including null, which a string switch
        /// sends to default, gives OR.
        /// </summary>
        private ISearch.Conjuntions stringToConjuntion(string p_strConjuntion)
        {
            ISearch.Conjuntions p_Conjuntion = default(ISearch.Conjuntions);

            try
            {
                switch (p_strConjuntion)
                {
                    case "0":
                        p_Conjuntion = ISearch.Conjuntions.OR;
                        break;
                    case "1":
                        p_Conjuntion = ISearch.Conjuntions.AND;
                        break;
                    case "2":
                        p_Conjuntion = ISearch.Conjuntions.NOT;
                        break;
                    default:
                        p_Conjuntion = ISearch.Conjuntions.OR;
                        break;
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError(CLASS_NAME, "stringToConjuntion", exc);
            }

            return p_Conjuntion;
        }

        /// <summary>
        /// Date filters always go into the FilterType.None list with SearchType.DateTime. Unlike
        /// the text path, there is no quote check: only a null or empty Operand2 is dropped. This
        /// method has no try of its own; the two calls it makes log their own exceptions.
        /// </summary>
        internal void AddDateFilterToFiltersList(string p_Operand1, string p_Operand2, string p_Operand3, string p_strConjuntion,
            MessagingItemType p_itemType)
        {
            ISearch.Conjuntions p_Conjuntion = this.stringToConjuntion(p_strConjuntion);

            this.AddToFiltersList(p_Operand1, p_Operand2, p_Operand3, p_Conjuntion, ISearch.SearchType.DateTime,
                        p_itemType, FilterType.None);
        }

        #endregion
    }
}
