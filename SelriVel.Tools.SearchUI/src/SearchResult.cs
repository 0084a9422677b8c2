namespace SelriVel.Tools.SearchUI
{
    using PrinoVex.ISearch;

    /// <summary>
    /// This class holds the result as well as the message object 
    /// </summary>
    [System.Serializable]
    class SearchResult
    {
        /// <summary>
        /// ISearch result
        /// </summary>
        public ISearch.Result m_objResult { get; set; }

        /// <summary>
        /// message object - can also be an attachment object
        /// </summary>
        public object m_searchItem { get; set; }

        /// <summary>
        /// Common constructor
        /// </summary>
        /// <param name="p_objResult"> ISearch result</param>
        /// <param name="p_searchItem">Dataset subitem object</param>
        public SearchResult(ISearch.Result p_objResult, object p_searchItem)
        {
            // Pairs a search hit with its item, which may be a message or an attachment, hence
            // object. Both are stored as given, and null is accepted.
            m_objResult = p_objResult;
            m_searchItem = p_searchItem;
        }
    }
}
