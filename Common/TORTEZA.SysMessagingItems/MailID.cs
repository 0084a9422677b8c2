/*
 * Pairs a folder ID with a mail ID and compares mail IDs by their joined unique text.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a mail item: its folder and its ID within that folder.
    /// </summary>
    [Serializable]
    public class MailID
    {
        public FolderID m_objFolderID;
        public string m_strMailID;

        public MailID(FolderID p_objFolderID, string p_strMailID)
        {
            m_objFolderID = p_objFolderID;
            m_strMailID = p_strMailID;
        }

        public string GetUniqueID()
        {
            // E.g. folder "R1_F2" and mail "M7" give "R1_F2_M7"; a null folder makes this and the
            // methods below throw.
            return m_objFolderID.GetUniqueFolderID() + "_" + m_strMailID;
        }

        public override bool Equals(object obj)
        {
            MailID l_objOther = obj as MailID;
            return l_objOther != null && l_objOther.GetUniqueID() == GetUniqueID();
        }

        public override int GetHashCode()
        {
            // Hashing the same text as Equals keeps equal IDs in the same hash bucket.
            return GetUniqueID().GetHashCode();
        }
    }
}
