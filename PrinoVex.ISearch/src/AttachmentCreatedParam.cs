/*
 * Carries an attachment's id, file path and indexed flag to AttachmentCreated handlers.
 */
namespace PrinoVex.ISearch
{
    public class AttachmentCreatedParam
    {
        public bool IsIndexed;
        public string p_UniqAttachId = string.Empty;
        public string p_AttachFilePath = string.Empty;
    }
}
