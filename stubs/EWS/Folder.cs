// Stand-in for the folder types of Microsoft.Exchange.WebServices.Data (EWS managed API): folders
// live in the local mailbox store (MailboxStore.cs); a second folder of the same name under one
// parent is refused, as the server does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    [Serializable]
    public class FolderId
    {
        /// <summary>
        /// Only this code can build an id here, whereas the EWS class has public constructors that
        /// take a unique id or a well-known folder name.
        /// </summary>
        internal FolderId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; private set; }

        public override bool Equals(object obj)
        {
            FolderId other = obj as FolderId;
            return other != null && other.UniqueId == UniqueId;
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }
    }

    [Serializable]
    public class Folder
    {
        [NonSerialized]
        private ExchangeService m_objService;

        public Folder(ExchangeService service)
        {
            m_objService = service;
        }

        public FolderId Id { get; internal set; }
        public FolderId ParentFolderId { get; internal set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }
        internal WellKnownFolderName? WellKnownName { get; set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            Mailbox mailbox = service.OpenMailbox();
            lock (mailbox)
            {
                return mailbox.Folders.First(f => f.WellKnownName == name).CopyFor(service);
            }
        }

        /// <summary>
        /// Creates the folder under parentFolderId.
        /// </summary>
        public void Save(FolderId parentFolderId)
        {
            Mailbox mailbox = m_objService.OpenMailbox();
            lock (mailbox)
            {
                mailbox.GetFolder(parentFolderId);
                if (mailbox.Folders.Any(f => parentFolderId.Equals(f.ParentFolderId) && string.Equals(f.DisplayName, DisplayName, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ServiceResponseException("A folder with the specified name already exists.");
                }
                // A folder that already has an Id gets a fresh one and is added again here,
                // whereas the EWS class refuses to save a folder that is not new.
                Id = new FolderId(Guid.NewGuid().ToString("N"));
                ParentFolderId = parentFolderId;
                mailbox.Folders.Add(MailboxStore.Clone(this));
                MailboxStore.SaveFolders(mailbox);
            }
        }

        internal Folder CopyFor(ExchangeService service)
        {
            Folder copy = MailboxStore.Clone(this);
            copy.m_objService = service;
            return copy;
        }
    }

    [Serializable]
    public class CalendarFolder : Folder
    {
        public CalendarFolder(ExchangeService service) : base(service)
        {
            FolderClass = "IPF.Appointment";
        }
    }

    [Serializable]
    public class ContactsFolder : Folder
    {
        public ContactsFolder(ExchangeService service) : base(service)
        {
            FolderClass = "IPF.Contact";
        }
    }

    [Serializable]
    public class TasksFolder : Folder
    {
        public TasksFolder(ExchangeService service) : base(service)
        {
            FolderClass = "IPF.Task";
        }
    }

    public abstract class PropertyDefinitionBase
    {
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName");
    }

    public enum LogicalOperator { And, Or }

    public abstract class SearchFilter
    {
        internal abstract bool Matches(Folder folder);

        /// <summary>
        /// The folder's display name contains the value (ignoring case).
        /// </summary>
        public class ContainsSubstring : SearchFilter
        {
            private readonly string m_strValue;

            public ContainsSubstring(PropertyDefinitionBase propertyDefinition, string value)
            {
                // The property definition is dropped, so matching always reads DisplayName,
                // whereas the EWS filter tests the property it is given.
                m_strValue = value;
            }

            internal override bool Matches(Folder folder)
            {
                return folder.DisplayName != null && folder.DisplayName.IndexOf(m_strValue, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public class SearchFilterCollection : SearchFilter
        {
            private readonly LogicalOperator m_Operator;
            private readonly SearchFilter[] m_objFilters;

            public SearchFilterCollection(LogicalOperator logicalOperator, params SearchFilter[] searchFilters)
            {
                m_Operator = logicalOperator;
                m_objFilters = searchFilters;
            }

            internal override bool Matches(Folder folder)
            {
                return m_Operator == LogicalOperator.Or ? m_objFilters.Any(f => f.Matches(folder)) : m_objFilters.All(f => f.Matches(folder));
            }
        }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; private set; }
    }

    /// <summary>
    /// Only the folders are kept in this stub, whereas the EWS results also give TotalCount,
    /// MoreAvailable and NextPageOffset for paging.
    /// </summary>
    public class FindFoldersResults
    {
        public List<Folder> Folders { get; } = new List<Folder>();
    }
}
