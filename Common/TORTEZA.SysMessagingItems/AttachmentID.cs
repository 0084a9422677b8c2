using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies an attachment; the reader that made it chooses the ID text.
    /// </summary>
    [Serializable]
    public class AttachmentID
    {
        public string m_strAttachmentID;

        /// <summary>
        /// The kind of item the attachment holds (document, mail, contact, appointment).
        /// </summary>
        public IPMClassType m_objItemType = IPMClassType.IPM_DOCUMENT;

        public AttachmentID(string p_strAttachmentID)
        {
            m_strAttachmentID = p_strAttachmentID;
        }

        public string GetUniqueID()
        {
            return m_strAttachmentID;
        }

        public override bool Equals(object obj)
        {
            AttachmentID l_objOther = obj as AttachmentID;
            return l_objOther != null && l_objOther.GetUniqueID() == GetUniqueID();
        }

        public override int GetHashCode()
        {
            return (GetUniqueID() ?? "").GetHashCode();
        }
    }
}
