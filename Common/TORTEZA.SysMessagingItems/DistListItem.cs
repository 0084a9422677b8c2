/*
 * Holds a distribution list's name, bodies, categories and members as plain settable properties.
 */
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A distribution list: its name and members.
    /// </summary>
    [System.Serializable]
    public class DistListItem : GenericMessageItem
    {
        #region Properties

        public DistListID DistList_ID { get; set; }
        public string FolderPath { get; set; }
        /// <summary>
        /// DLName and Subject are separate fields; nothing here sets one from the other.
        /// </summary>
        public string DLName { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        public string Categories { get; set; }
        /// <summary>
        /// Starts empty; each DistListEntry pairs a display name with an e-mail ID.
        /// </summary>
        public List<DistListEntry> Members { get; set; } = new List<DistListEntry>();

        #endregion
    }
}
