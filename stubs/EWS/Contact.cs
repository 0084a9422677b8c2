// Stand-in for Microsoft.Exchange.WebServices.Data.Contact and ContactGroup (EWS managed API):
// they keep every property set on them; they can only be created in a contacts folder.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum PhysicalAddressKey { Business, Home, Other }
    public enum ImAddressKey { ImAddress1, ImAddress2, ImAddress3 }
    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }
    public enum PhoneNumberKey
    {
        AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, CompanyMainPhone, HomeFax, HomePhone, HomePhone2,
        Isdn, MobilePhone, OtherFax, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone
    }

    [Serializable]
    public class DictionaryProperty<TKey, TEntry> : Dictionary<TKey, TEntry>
    {
        public DictionaryProperty()
        {
        }

        protected DictionaryProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryOrRegion { get; set; }
    }

    [Serializable]
    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service)
        {
        }

        public DictionaryProperty<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get; } = new DictionaryProperty<PhysicalAddressKey, PhysicalAddressEntry>();
        public DictionaryProperty<ImAddressKey, string> ImAddresses { get; } = new DictionaryProperty<ImAddressKey, string>();
        public DictionaryProperty<PhoneNumberKey, string> PhoneNumbers { get; } = new DictionaryProperty<PhoneNumberKey, string>();
        public DictionaryProperty<EmailAddressKey, EmailAddress> EmailAddresses { get; } = new DictionaryProperty<EmailAddressKey, EmailAddress>();
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string NickName { get; set; }
        public string FileAs { get; set; }
        public string SpouseName { get; set; }
        public StringList Children { get; } = new StringList();
        public DateTime? Birthday { get; set; }
        public DateTime? WeddingAnniversary { get; set; }
        public string CompanyName { get; set; }
        public StringList Companies { get; } = new StringList();
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string Profession { get; set; }
        public string OfficeLocation { get; set; }
        public string Manager { get; set; }
        public string AssistantName { get; set; }
        public string BusinessHomePage { get; set; }

        public void SetContactPicture(byte[] content)
        {
            Attachments.RemoveAll(a => a.IsContactPhoto);
            Attachments.AddFileAttachment("ContactPicture.jpg", content).IsContactPhoto = true;
        }

        internal override string[] RequiredFolderClass
        {
            get { return new[] { "IPF.Contact", "Cannot create a contact in a non-contact folder." }; }
        }
    }

    [Serializable]
    public class GroupMember
    {
        /// <summary>
        /// A member with its display name and SMTP address.
        /// </summary>
        public GroupMember(string name, string smtpAddress)
        {
            AddressInformation = new EmailAddress { Name = name, Address = smtpAddress };
        }

        public EmailAddress AddressInformation { get; private set; }
    }

    /// <summary>
    /// A plain list in this stub, whereas the EWS collection also offers helpers such as AddOneOff.
    /// </summary>
    [Serializable]
    public class GroupMemberCollection : List<GroupMember>
    {
    }

    [Serializable]
    public class ContactGroup : Item
    {
        public ContactGroup(ExchangeService service) : base(service)
        {
        }

        public string DisplayName { get; set; }
        public GroupMemberCollection Members { get; } = new GroupMemberCollection();

        internal override string[] RequiredFolderClass
        {
            get { return new[] { "IPF.Contact", "Cannot create a contact in a non-contact folder." }; }
        }
    }
}
