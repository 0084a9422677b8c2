/*
 * Holds one named search as a serializable record: selected item types, search type, query
 * builder, per-type result lists, filter details, regex column names and highlighting tokens. Each
 * of the three constructors stores only the references it receives. Fields a constructor does not
 * take stay null, or the enum default for m_SearchType. m_SearchSubType keeps its initial text. An
 * exception during construction is passed to SearchUserControl.LogError instead of propagating.
 */
namespace SelriVel.Tools.SearchUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TORTEZA.SysMessagingItems;
    using PrinoVex.ISearch;

    /// <summary>
    /// Summary description for CompleteSearchResult.
    /// </summary>
    [System.Serializable]
    class CompleteSearchResult
    {
        public Dictionary<MessagingItemType, bool> m_selectedMessagingItemType;
        public SearchUserControl.SearchType m_SearchType;
        /// <summary>
        /// No constructor sets this, so every instance starts with this text until a caller assigns
        /// another.
        /// </summary>
        public string m_SearchSubType = "General Search";
        public string SearchSave_Note;
        public QueryBuilderClass m_objQueryBuilder;
        public ArrayList m_FilterDetails;

        public string name { get; set; }

        public List<ISearch.Result> m_MailResult;
        public List<ISearch.Result> m_AttachmentResult;
        public List<ISearch.Result> m_ContactResult;

        /// <summary>
        /// One multimap of highlighting tokens per item type; only the third constructor fills it.
        /// </summary>
        public Dictionary<MessagingItemType, MultimapDictionary> m_HighlightingTokens;
        public List<string> m_RegexColumnNames;



        /// <summary>
        /// Stores the mail, attachment and contact result lists; m_SearchType is not set here and
        /// keeps the enum's default value.
        /// </summary>
        public CompleteSearchResult(
                string p_name,
                Dictionary<MessagingItemType, bool> p_selectedMessagingItemType,
                QueryBuilderClass p_objQueryBuilder,
                List<ISearch.Result> p_MailResult,
                List<ISearch.Result> p_AttachmentResult,
                List<ISearch.Result> p_ContactResult
            )
        {
            try
            {
                this.name = p_name;
                this.m_selectedMessagingItemType = p_selectedMessagingItemType;
                this.m_objQueryBuilder = p_objQueryBuilder;
                this.m_MailResult = p_MailResult;
                this.m_AttachmentResult = p_AttachmentResult;
                this.m_ContactResult = p_ContactResult;
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError("CompleteSearchResult", "CompleteSearchResult", exc);
            }
        }

        /// <summary>
        /// Records the query setup without result lists, which remain null.
        /// </summary>
        public CompleteSearchResult(string p_name, Dictionary<MessagingItemType,
                                     bool> p_selectedMessagingItemType, SearchUserControl.SearchType p_SearchType,
            QueryBuilderClass p_objQueryBuilder)
        {
            try
            {
                this.name = p_name;
                this.m_selectedMessagingItemType = p_selectedMessagingItemType;
                this.m_SearchType = p_SearchType;
                this.m_objQueryBuilder = p_objQueryBuilder;
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError("CompleteSearchResult", "CompleteSearchResult", exc);
            }
        }

        /// <summary>
        /// Stores filter details, regex column names and highlighting tokens instead of a query
        /// builder, which remains null.
        /// </summary>
        public CompleteSearchResult(string p_name, Dictionary<MessagingItemType,
                                     bool> p_selectedMessagingItemType, SearchUserControl.SearchType p_SearchType,
            ArrayList FilterDetails, List<string> RegexColumnNames,
            Dictionary<MessagingItemType, MultimapDictionary> HighlightingTokens)
        {
            try
            {
                this.name = p_name;
                this.m_selectedMessagingItemType = p_selectedMessagingItemType;
                this.m_SearchType = p_SearchType;
                this.m_FilterDetails = FilterDetails;
                this.m_RegexColumnNames = RegexColumnNames;
                this.m_HighlightingTokens = HighlightingTokens;
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError("CompleteSearchResult", "CompleteSearchResult", exc);
            }
        }

    }
}
