using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a distribution list: its folder and its ID within that folder.
    /// </summary>
    [Serializable]
    public class DistListID
    {
        public FolderID m_objFolderID;
        public string strDistributionListID;

        public DistListID(FolderID p_objFolderID, string p_strDistributionListID)
        {
            m_objFolderID = p_objFolderID;
            strDistributionListID = p_strDistributionListID;
        }
    }
}
