using System.Data;

namespace TORTEZA.Writer.IMailboxWriter
{
    /// <summary>
    /// IMailboxWriter with the migrated-ID members.
    /// </summary>
    public interface ImailBoxWriter2 : IMailboxWriter
    {
        bool Deseriallize(string p_DeserializePath);
        DataTable GetMigratedIDCollection(string p_dataFilePath);
    }
}
