namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A sticky note.
    /// </summary>
    public class NoteItem : GenericMessageItem
    {
    }
}
