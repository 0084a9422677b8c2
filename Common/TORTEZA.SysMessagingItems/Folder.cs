namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A source folder handed to a writer. m_folderPath is "\\Mailbox\Parent\Name"
    /// (two leading backslashes, one between names); m_strMailboxName is its first name.
    /// </summary>
    [System.Serializable]
    public class Folder
    {
        public string m_folderPath;
        public string m_strMailboxName;
        public FolderType m_FolderType;
    }
}
