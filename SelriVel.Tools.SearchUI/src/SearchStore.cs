namespace SelriVel.Tools.SearchUI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Search structure to save the last search status
    /// </summary>
    [Serializable]
    class SearchStore
    {
        /// <summary>
        /// The stored search result 
        /// key = searchquery name
        /// valule = search result (bunches of data)
        /// </summary>
        public Dictionary<string, CompleteSearchResult> completeSearchResultDictionary;

        /// <summary>
        /// Save the QueryBuilderObject to the searchStore object
        /// </summary>
        /// <param name="p_objQueryBuilder"></param>
        public SearchStore(Dictionary<string, CompleteSearchResult> p_objQueryBuilder)
        {
            // A null argument is replaced by an empty dictionary, so
            // completeSearchResultDictionary is never null after construction. A non-null
            // dictionary is kept by reference, so the caller's later changes show up here.
            try
            {
                if (p_objQueryBuilder == null)
                {
                    this.completeSearchResultDictionary = new Dictionary<string, CompleteSearchResult>();
                }
                else
                {
                    this.completeSearchResultDictionary = p_objQueryBuilder;
                }
            }
            catch (Exception exc)
            {
                SearchUserControl.LogError("SearchStore", "SearchStore", exc);
            }
        }
    }
}
