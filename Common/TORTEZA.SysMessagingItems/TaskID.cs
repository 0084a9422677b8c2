using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a task: its folder and its ID within that folder.
    /// </summary>
    [Serializable]
    public class TaskID
    {
        public FolderID m_objFolderID;
        public string strTaskID;

        public TaskID(FolderID p_objFolderID, string p_strTaskID)
        {
            m_objFolderID = p_objFolderID;
            strTaskID = p_strTaskID;
        }
    }
}
