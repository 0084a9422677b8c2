namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A journal entry.
    /// </summary>
    [System.Serializable]
    public class JournalItem : GenericMessageItem
    {
    }
}
