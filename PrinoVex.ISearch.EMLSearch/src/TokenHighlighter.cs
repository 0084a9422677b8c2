namespace PrinoVex.ISearch.EMLSearch
{
    #region References
    using System;
    using Lucene.Net.Analysis;
    using Lucene.Net.Search;
    using Lucene.Net.Search.Highlight;
    #endregion

    /// <summary>
    /// Marks the words of a text that the last keyword search matched, each hit wrapped as
    /// &lt;span style=background-color:Yellow&gt;word&lt;/span&gt; (the markup that the search
    /// program reads back). The whole text is returned, unchanged where nothing matched.
    /// </summary>
    internal class TokenHighlighter
    {
        private string m_ClassName = "TokenHighlighter";
        private const string HIGHLIGHT_START = "<span style=background-color:Yellow>";
        private const string HIGHLIGHT_END = "</span>";

        internal string GetHighlightedToken(string p_strBody, Analyzer p_objAnalyzer, BooleanQuery p_objQuery)
        {
            string l_strHighlighted = p_strBody;
            try
            {
                if (!string.IsNullOrEmpty(p_strBody) && p_objAnalyzer != null && p_objQuery != null)
                {
                    // Hits of any field of the query count; wildcard and fuzzy terms are expanded
                    // against the words of the text itself.
                    Highlighter l_objHighlighter = new Highlighter(new SimpleHTMLFormatter(HIGHLIGHT_START, HIGHLIGHT_END), new QueryScorer(p_objQuery));
                    l_objHighlighter.TextFragmenter = new NullFragmenter();
                    l_objHighlighter.MaxDocCharsToAnalyze = p_strBody.Length;
                    l_strHighlighted = l_objHighlighter.GetBestFragment(p_objAnalyzer, "", p_strBody) ?? p_strBody;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetHighlightedToken -> " + ex.StackTrace + ex.Message);
            }
            return l_strHighlighted;
        }
    }
}
