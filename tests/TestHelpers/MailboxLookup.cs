using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Exchange.WebServices.Data;

namespace Tests.TestHelpers
{
    /// <summary>
    /// Reads back what a writer saved in the EWS stand-in's store: a folder by its path, and the
    /// items in a folder.
    /// </summary>
    public static class MailboxLookup
    {
        /// <summary>
        /// The folder reached from the root through the display names given, or null.
        /// </summary>
        public static Folder FindFolder(this Mailbox p_objMailbox, params string[] p_arrDisplayNames)
        {
            Folder l_objFolder = p_objMailbox.Folders.First(f => f.ParentFolderId == null);
            foreach (string l_strName in p_arrDisplayNames)
            {
                l_objFolder = p_objMailbox.Folders.FirstOrDefault(f => l_objFolder.Id.Equals(f.ParentFolderId) && string.Equals(f.DisplayName, l_strName, StringComparison.OrdinalIgnoreCase));
                if (l_objFolder == null)
                    return null;
            }
            return l_objFolder;
        }

        public static IEnumerable<Item> ItemsIn(this Mailbox p_objMailbox, Folder p_objFolder)
        {
            return p_objMailbox.Items.Where(i => p_objFolder.Id.Equals(i.ParentFolderId));
        }
    }
}
