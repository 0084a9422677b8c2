namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A journal entry.
    /// </summary>
    public class JournalItem : GenericMessageItem
    {
    }
}
