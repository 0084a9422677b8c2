using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// An attachment of a messaging item: a file (AsArray holds its bytes) or, when IsEmbeded
    /// is set, an embedded message (EmbeddedMessage holds a Mail).
    /// </summary>
    [Serializable]
    public class Attachment
    {
        public AttachmentID Attachment_ID { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public byte[] AsArray { get; set; }
        public long FileSize { get; set; }
        public bool IsEmbeded { get; set; }
        public object EmbeddedMessage { get; set; }
        public bool AttachmentContactPhoto { get; set; }
    }
}
