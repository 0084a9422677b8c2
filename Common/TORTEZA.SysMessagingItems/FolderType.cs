namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Kind of items a folder holds.
    /// </summary>
    public enum FolderType
    {
        NOTE,
        APPOINTMENT,
        CONTACT,
        CONTACTGROUP,
        TASK,
        JOURNAL,
        STICKYNOTE,
        OTHERS
    }
}
