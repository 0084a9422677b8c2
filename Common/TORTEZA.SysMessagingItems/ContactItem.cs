/*
 * Holds one contact as plain settable properties grouped into names, work details, three postal
 * addresses, phone numbers and three e-mail slots, plus the shared body forms and attachments.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A contact with its names, addresses, phone numbers, e-mail addresses and attachments.
    /// </summary>
    [Serializable]
    public class ContactItem : GenericMessageItem
    {
        #region Properties

        /// <summary>
        /// Identifies the contact by folder and contact ID; null until assigned.
        /// </summary>
        public ContactID Contact_ID { get; set; }
        public string FoldePath { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// The body may be kept as plain text, HTML and RTF side by side; nothing here keeps the
        /// three in step.
        /// </summary>
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>
        /// Holds the int of an olImportance value and starts at normal.
        /// </summary>
        public int Importance { get; set; } = (int)olImportance.olImportanceNormal;

        /// <summary>
        /// Name parts are separate strings; FileAs is its own field and is not built from them
        /// here.
        /// </summary>
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
        public string Title { get; set; }
        public string NickName { get; set; }
        public string FileAs { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        public string Hobby { get; set; }
        public string School { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// Both dates default to DateTime.MinValue when never set.
        /// </summary>
        public DateTime Birthday { get; set; }
        public DateTime Anniversary { get; set; }

        /// <summary>
        /// Company, job and web details are free text with no format checks.
        /// </summary>
        public string CompanyName { get; set; }
        public string Companies { get; set; }
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string Profession { get; set; }
        public string OfficeLocation { get; set; }
        public string ManagerName { get; set; }
        public string AssistantName { get; set; }
        public string BusinessHomePage { get; set; }
        public string PersonalHomePage { get; set; }
        public string IMAddress { get; set; }

        /// <summary>
        /// Each of the business, home and other addresses is split into street, city, state, postal
        /// code and country, five fields apiece.
        /// </summary>
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCountry { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressCountry { get; set; }

        /// <summary>
        /// Every phone and fax number is kept as text as given, so formatting and extensions stay
        /// as they were entered.
        /// </summary>
        public string AssistantTelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string ISDNNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }

        /// <summary>
        /// Three e-mail slots, each an address with its display name: Email1Address goes with
        /// Email1DisplayName, and so on up to 3.
        /// </summary>
        public string Email1Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email2Address { get; set; }
        public string Email2DisplayName { get; set; }
        public string Email3Address { get; set; }
        public string Email3DisplayName { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so a contact without attachments can be
        /// enumerated directly.
        /// </summary>
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        #endregion
    }
}
