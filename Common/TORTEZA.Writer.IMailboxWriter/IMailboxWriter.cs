using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer.IMailboxWriter
{
    #region Delegates
    public delegate void UserAuthentication();
    public delegate void ExportCompleted();
    #endregion

    /// <summary>
    /// A writer into a live mailbox: IWriter plus stop / resume and the end-of-export event.
    /// </summary>
    public interface IMailboxWriter : IWriter
    {
        event UserAuthentication eve_UserAuthentication;
        event ExportCompleted OnExportCompleted;

        bool StopMailboxWriter();
        object GetSkippedMailList();
        bool Resume();
        bool Serialize(string SerializeobjPath);
        bool DeSerialize(string SerializeobjPath);
        void RaiseExportCompleted();
        void AppendChunk(Folder objFolder, DocumentChunk objDocumentChunk);
    }
}
