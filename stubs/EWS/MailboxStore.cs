// The store of the EWS stand-in (stands in for the Office 365 mailbox server): one folder per
// mailbox under the folder named by the setting "EWSStoreFolder" (default EWSStore beside the
// program), holding folders.bin (the folder tree) and one <item id>.bin per item, so what a writer
// saved can be read back, by this or a later run. A new mailbox starts with the root, Calendar,
// Contacts and Tasks folders.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Microsoft.Exchange.WebServices.Data
{
    public class Mailbox
    {
        internal Mailbox(string smtpAddress, string directory)
        {
            SmtpAddress = smtpAddress;
            Directory = directory;
        }

        public string SmtpAddress { get; private set; }
        internal string Directory { get; private set; }
        public List<Folder> Folders { get; internal set; } = new List<Folder>();
        public List<Item> Items { get; } = new List<Item>();

        internal FolderId WellKnownFolderId(WellKnownFolderName name)
        {
            return Folders.First(f => f.WellKnownName == name).Id;
        }

        internal Folder GetFolder(FolderId id)
        {
            Folder folder = id == null ? null : Folders.FirstOrDefault(f => f.Id.Equals(id));
            if (folder == null)
            {
                throw new ServiceResponseException("The specified folder could not be found in the store.");
            }
            return folder;
        }

        internal Item GetItem(ItemId id)
        {
            Item item = id == null ? null : Items.FirstOrDefault(i => i.Id.Equals(id));
            if (item == null)
            {
                throw new ServiceResponseException("The specified object was not found in the store.");
            }
            return item;
        }
    }

    public static class MailboxStore
    {
        private static readonly Dictionary<string, Mailbox> m_objMailboxes = new Dictionary<string, Mailbox>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The mailbox of an SMTP address, loaded from the store folder, or made new.
        /// </summary>
        public static Mailbox Open(string smtpAddress)
        {
            lock (m_objMailboxes)
            {
                Mailbox mailbox;
                if (m_objMailboxes.TryGetValue(smtpAddress, out mailbox))
                {
                    return mailbox;
                }
                string storeFolder = ConfigurationManager.AppSettings["EWSStoreFolder"];
                mailbox = new Mailbox(smtpAddress, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrEmpty(storeFolder) ? "EWSStore" : storeFolder, smtpAddress.ToLowerInvariant()));
                if (File.Exists(Path.Combine(mailbox.Directory, "folders.bin")))
                {
                    mailbox.Folders = (List<Folder>)Read(Path.Combine(mailbox.Directory, "folders.bin"));
                    mailbox.Items.AddRange(System.IO.Directory.GetFiles(mailbox.Directory, "*.bin").Where(f => Path.GetFileName(f) != "folders.bin").Select(f => (Item)Read(f)));
                }
                else
                {
                    Folder root = NewWellKnownFolder(WellKnownFolderName.MsgFolderRoot, "Top of Information Store", null, null);
                    mailbox.Folders.Add(root);
                    mailbox.Folders.Add(NewWellKnownFolder(WellKnownFolderName.Calendar, "Calendar", "IPF.Appointment", root.Id));
                    mailbox.Folders.Add(NewWellKnownFolder(WellKnownFolderName.Contacts, "Contacts", "IPF.Contact", root.Id));
                    mailbox.Folders.Add(NewWellKnownFolder(WellKnownFolderName.Tasks, "Tasks", "IPF.Task", root.Id));
                    SaveFolders(mailbox);
                }
                m_objMailboxes.Add(smtpAddress, mailbox);
                return mailbox;
            }
        }

        internal static void SaveFolders(Mailbox mailbox)
        {
            Write(Path.Combine(mailbox.Directory, "folders.bin"), mailbox.Folders);
        }

        /// <summary>
        /// Stores a copy of the item, over its earlier copy.
        /// </summary>
        internal static void SaveItem(Mailbox mailbox, Item item)
        {
            Item copy = Clone(item);
            mailbox.Items.RemoveAll(i => i.Id.Equals(item.Id));
            mailbox.Items.Add(copy);
            Write(Path.Combine(mailbox.Directory, item.Id.UniqueId + ".bin"), copy);
        }

        internal static T Clone<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                stream.Position = 0;
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        private static Folder NewWellKnownFolder(WellKnownFolderName name, string displayName, string folderClass, FolderId parentId)
        {
            return new Folder(null) { Id = new FolderId(name.ToString()), DisplayName = displayName, FolderClass = folderClass, ParentFolderId = parentId, WellKnownName = name };
        }

        private static void Write(string path, object value)
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }

        private static object Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
