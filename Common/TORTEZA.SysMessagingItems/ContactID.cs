/*
 * Pairs a folder ID with a contact ID; equality and hashing both go through the joined unique ID.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a contact: its folder and its ID within that folder.
    /// </summary>
    [Serializable]
    public class ContactID
    {
        public FolderID m_objFolderID;
        public string strContactID;

        public ContactID(FolderID p_objFolderID, string p_strContactID)
        {
            m_objFolderID = p_objFolderID;
            strContactID = p_strContactID;
        }

        public string GetUniqueID()
        {
            // Joins with "_", e.g. folder "R1_F2" and contact "C3" give "R1_F2_C3"; a null folder
            // makes this, Equals and GetHashCode throw.
            return m_objFolderID.GetUniqueFolderID() + "_" + strContactID;
        }

        public override bool Equals(object obj)
        {
            ContactID l_objOther = obj as ContactID;
            return l_objOther != null && l_objOther.GetUniqueID() == GetUniqueID();
        }

        public override int GetHashCode()
        {
            return GetUniqueID().GetHashCode();
        }
    }
}
