/*
 * Pairs a folder ID with a calendar ID and compares both by value.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a calendar item: its folder and its ID within that folder.
    /// </summary>
    [Serializable]
    public class AppointmentID
    {
        public FolderID m_objFolderID;
        public string strCalendarID;

        public AppointmentID(FolderID p_objFolderID, string p_strCalendarID)
        {
            m_objFolderID = p_objFolderID;
            strCalendarID = p_strCalendarID;
        }

        public override bool Equals(object obj)
        {
            AppointmentID l_objOther = obj as AppointmentID;
            // The static object.Equals treats two null folders as equal and otherwise uses
            // FolderID's own comparison.
            return l_objOther != null && Equals(l_objOther.m_objFolderID, m_objFolderID) && l_objOther.strCalendarID == strCalendarID;
        }

        public override int GetHashCode()
        {
            // Hashes only the calendar ID, with null as "", which stays consistent because equal
            // items always share it.
            return (strCalendarID ?? "").GetHashCode();
        }
    }
}
