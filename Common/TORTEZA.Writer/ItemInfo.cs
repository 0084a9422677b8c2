namespace TORTEZA.Writer
{
    /// <summary>
    /// What a writer reports about one item it exported or failed to export.
    /// </summary>
    public class ItemInfo
    {
        public string ReaderID;
        public ItemType Type;
        public string Subject;
        public string FolderPath;
        public string ExportedEntryID;
    }
}
