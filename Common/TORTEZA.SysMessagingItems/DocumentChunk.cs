namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A part of a document handed to a writer in pieces.
    /// </summary>
    public class DocumentChunk
    {
    }
}
