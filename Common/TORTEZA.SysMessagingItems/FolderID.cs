using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a folder within a mailbox. Its unique form is "ReaderID_FolderID" (one search
    /// token), and GetFolderObject reads that form back.
    /// </summary>
    [Serializable]
    public class FolderID
    {
        private const char SEPARATOR = '_';

        public MailboxID m_objMailboxId;
        public string m_strFolderID;

        public FolderID(string p_strReaderID, string p_strFolderID)
        {
            m_objMailboxId = new MailboxID(p_strReaderID);
            m_strFolderID = p_strFolderID;
        }

        public string GetUniqueFolderID()
        {
            return m_objMailboxId.m_strReaderID + SEPARATOR + m_strFolderID;
        }

        /// <summary>
        /// Reads a folder ID from its unique form; throws FormatException when the text is not one.
        /// </summary>
        public static FolderID GetFolderObject(string p_strUniqueFolderID)
        {
            int l_iPos = p_strUniqueFolderID == null ? -1 : p_strUniqueFolderID.IndexOf(SEPARATOR);
            if (l_iPos <= 0)
                throw new FormatException("Not a unique folder ID: '" + p_strUniqueFolderID + "'");
            return new FolderID(p_strUniqueFolderID.Substring(0, l_iPos), p_strUniqueFolderID.Substring(l_iPos + 1));
        }

        public override bool Equals(object obj)
        {
            FolderID l_objOther = obj as FolderID;
            return l_objOther != null && l_objOther.GetUniqueFolderID() == GetUniqueFolderID();
        }

        public override int GetHashCode()
        {
            return GetUniqueFolderID().GetHashCode();
        }
    }
}
