namespace SelriVel.UI.MailPreview
{
    /// <summary>
    /// How the preview finds the text of a highlight token in a body.
    /// </summary>
    public enum SearchMode
    {
        GeneralSearch = 0,
        FuzzySearch = 1,
        PROXIMITY_WITHING0_SENTENCE = 2,
        RegularExpression = 3,
        WordWheelProximity = 4,
        WordWheel = 5
    }
}
