using System;
using System.Drawing;

namespace SelriVel.UI.MailPreview
{
    /// <summary>
    /// One text to highlight in a preview, with its colour, its pattern kind and the search mode
    /// it came from. Serializable because saved search results keep it.
    /// </summary>
    [Serializable]
    public class HighlightTokens
    {
        public string value;
        public Color objColor;
        public RegularExpressionTemplate objRegexTemplate;
        public SearchMode objSearchMode;

        public HighlightTokens(string p_value, Color p_objColor, RegularExpressionTemplate p_objRegexTemplate, SearchMode p_objSearchMode)
        {
            value = p_value;
            objColor = p_objColor;
            objRegexTemplate = p_objRegexTemplate;
            objSearchMode = p_objSearchMode;
        }
    }
}
