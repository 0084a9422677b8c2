using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.IMailboxWriter
{
    /// <summary>
    /// Base of each mailbox writer's factory: CreateInstance signs in and returns the writer, or null.
    /// </summary>
    public abstract class IMailboxWriterFactory
    {
        public abstract IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam);
    }
}
