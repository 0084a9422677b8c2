// Stand-in for the item base types of Microsoft.Exchange.WebServices.Data (EWS managed API): an
// item keeps every property set on it and is stored in the local mailbox store (MailboxStore.cs)
// by Save / Update; a calendar item, task or contact is refused by a folder of another kind, as the
// server does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BodyType { HTML, Text }
    public enum Importance { Low, Normal, High }
    public enum Sensitivity { Normal, Personal, Private, Confidential }
    public enum ItemFlagStatus { NotFlagged, Flagged, Complete }
    public enum ConflictResolutionMode { NeverOverwrite, AutoResolve, AlwaysOverwrite }
    public enum MapiPropertyType { Integer, String, SystemTime }
    public enum DefaultExtendedPropertySet { Appointment, Address }

    [Serializable]
    public class ItemId
    {
        /// <summary>
        /// Only this code can build an id here, whereas the EWS class has a public constructor that
        /// takes a unique id.
        /// </summary>
        internal ItemId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; private set; }

        public override bool Equals(object obj)
        {
            ItemId other = obj as ItemId;
            return other != null && other.UniqueId == UniqueId;
        }

        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }
    }

    [Serializable]
    public class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// A body of type HTML with the text; no body for no text.
        /// </summary>
        public static implicit operator MessageBody(string textBody)
        {
            return textBody == null ? null : new MessageBody(BodyType.HTML, textBody);
        }
    }

    [Serializable]
    public class StringList : List<string>
    {
    }

    [Serializable]
    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    [Serializable]
    public class EmailAddressCollection : List<EmailAddress>
    {
        public EmailAddress Add(string smtpAddress)
        {
            EmailAddress address = new EmailAddress { Address = smtpAddress };
            Add(address);
            return address;
        }
    }

    [Serializable]
    public class FileAttachment
    {
        public string Name { get; internal set; }
        public byte[] Content { get; internal set; }
        public bool IsContactPhoto { get; internal set; }
    }

    [Serializable]
    public class AttachmentCollection : List<FileAttachment>
    {
        public FileAttachment AddFileAttachment(string name, byte[] content)
        {
            FileAttachment attachment = new FileAttachment { Name = name, Content = content };
            Add(attachment);
            return attachment;
        }
    }

    [Serializable]
    public class Flag
    {
        public ItemFlagStatus FlagStatus { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime StartDate { get; set; }
    }

    [Serializable]
    public class ExtendedPropertyDefinition
    {
        public ExtendedPropertyDefinition(int tag, MapiPropertyType mapiType)
        {
            Tag = tag;
            MapiType = mapiType;
        }

        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, int id, MapiPropertyType mapiType)
        {
            PropertySet = propertySet;
            Id = id;
            MapiType = mapiType;
        }

        public int? Tag { get; private set; }
        public DefaultExtendedPropertySet? PropertySet { get; private set; }
        public int? Id { get; private set; }
        public MapiPropertyType MapiType { get; private set; }

        internal bool SameAs(ExtendedPropertyDefinition other)
        {
            return other.Tag == Tag && other.PropertySet == PropertySet && other.Id == Id && other.MapiType == MapiType;
        }
    }

    [Serializable]
    public class ExtendedProperty
    {
        public ExtendedPropertyDefinition PropertyDefinition { get; internal set; }
        public object Value { get; internal set; }
    }

    [Serializable]
    public class Item
    {
        [NonSerialized]
        private ExchangeService m_objService;

        public Item(ExchangeService service)
        {
            m_objService = service;
        }

        public ItemId Id { get; internal set; }
        public FolderId ParentFolderId { get; internal set; }
        public MessageBody Body { get; set; }
        public string Subject { get; set; }
        public StringList Categories { get; } = new StringList();
        public Importance Importance { get; set; } = Importance.Normal;
        public Sensitivity Sensitivity { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();
        public bool IsReminderSet { get; set; }
        public DateTime ReminderDueBy { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public Flag Flag { get; set; }
        public List<ExtendedProperty> ExtendedProperties { get; } = new List<ExtendedProperty>();

        /// <summary>
        /// Sets a MAPI property; the value is read as the definition's type.
        /// </summary>
        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            switch (extendedPropertyDefinition.MapiType)
            {
                case MapiPropertyType.SystemTime:
                    value = value is string ? DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) : Convert.ToDateTime(value);
                    break;
                case MapiPropertyType.Integer:
                    value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }
            ExtendedProperties.RemoveAll(p => p.PropertyDefinition.SameAs(extendedPropertyDefinition));
            ExtendedProperties.Add(new ExtendedProperty { PropertyDefinition = extendedPropertyDefinition, Value = value });
        }

        public void Save(FolderId parentFolderId)
        {
            // An item that already has an Id is stored again under a fresh id here, whereas the
            // EWS class refuses to save an item that is not new.
            Create(m_objService.OpenMailbox(), parentFolderId);
        }

        public void Save(WellKnownFolderName parentFolderName)
        {
            Mailbox mailbox = m_objService.OpenMailbox();
            Create(mailbox, mailbox.WellKnownFolderId(parentFolderName));
        }

        /// <summary>
        /// Stores the item's current properties over the saved ones.
        /// </summary>
        public void Update(ConflictResolutionMode conflictResolutionMode)
        {
            Mailbox mailbox = m_objService.OpenMailbox();
            lock (mailbox)
            {
                // The conflict mode is ignored, so the stored copy is always replaced, whereas
                // Exchange compares change keys and can refuse the update under NeverOverwrite.
                mailbox.GetItem(Id);
                MailboxStore.SaveItem(mailbox, this);
            }
        }

        /// <summary>
        /// The folder class prefix this kind of item needs, and the server's message otherwise.
        /// </summary>
        internal virtual string[] RequiredFolderClass
        {
            get { return null; }
        }

        /// <summary>
        /// Fills the properties the server derives on creation.
        /// </summary>
        internal virtual void OnCreate()
        {
        }

        private void Create(Mailbox mailbox, FolderId parentFolderId)
        {
            lock (mailbox)
            {
                Folder folder = mailbox.GetFolder(parentFolderId);
                if (RequiredFolderClass != null && (folder.FolderClass == null || !folder.FolderClass.StartsWith(RequiredFolderClass[0], StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ServiceResponseException(RequiredFolderClass[1]);
                }
                OnCreate();
                Id = new ItemId(Guid.NewGuid().ToString("N"));
                ParentFolderId = parentFolderId;
                MailboxStore.SaveItem(mailbox, this);
            }
        }
    }
}
