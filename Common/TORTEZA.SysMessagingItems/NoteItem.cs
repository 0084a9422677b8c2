namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A sticky note.
    /// </summary>
    [System.Serializable]
    public class NoteItem : GenericMessageItem
    {
    }
}
