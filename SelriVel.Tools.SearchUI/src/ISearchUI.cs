namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Marks a control that owns a search UI; the advance search looks its owner up by it.
    /// </summary>
    public interface ISearchUI
    {
    }
}
