namespace SelriVel.UI.MailPreview
{
    /// <summary>
    /// The kind of pattern a highlight token stands for.
    /// </summary>
    public enum RegularExpressionTemplate
    {
        NONE = 0,
        WEB_ADDRESS = 1,
        VALUE_STARTS_WITH = 2,
        VALUE_ENDS_WITH = 3,
        EXACT_MATCH_WHOLEWORD = 4,
        EmailAddress = 5
    }
}
