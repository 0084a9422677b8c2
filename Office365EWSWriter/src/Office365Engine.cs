/*
 * Writes generic mail, contact, calendar, task and distribution-list items into an Office 365
 * mailbox through EWS, after turning each one into the matching EWS object. Authenticate builds an
 * ExchangeService from the cached OAuth token of the given account, and that service must then be
 * passed to AddFolder, addItem and the Convert methods. addItem picks a converter by the item's
 * runtime type name, saves the result into the target folder with paced retries, and fills an
 * ItemInfo record for the caller. Items that still fail can be appended to a binary file with
 * SeriliazeFailedObject and later replayed one by one to the eve_ExportDeserialisedObj handlers by
 * DeSerializeObjects; the two share the record count and the stop flag. Every text field passes
 * through the same instance regex, which deletes invalid path characters except '<' and '>'.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Exchange.WebServices.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using TORTEZA;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using TORTEZA.ADExchangeManager;
using Logger;
using Folder = Microsoft.Exchange.WebServices.Data.Folder;
using MessagingHelper = TORTEZA.MessagingHelper;

namespace Office365EWSWriter
{


    /// <summary>
    /// Each instance owns its failed-item counter, stop flag, temp path and cleaning regex. The
    /// logger, userId and folderId are static and are shared by every instance in the process.
    /// </summary>
    public class Office365Engine
    {
        /// <summary>
        /// Shared by all instances and created with an empty name, so each call passes the class
        /// and method names itself to tell its entries apart.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        #region Variables
        private List<Item> m_ObjArrOfItems;
        public FolderId m_CurrentFolderID;
        /// <summary>
        /// SeriliazeFailedObject sets this to true as soon as it is called, even when the write
        /// then fails. No code in this class sets it back to false.
        /// </summary>
        public bool m_IsPaused;
        /// <summary>
        /// True once at least one failed item has been appended to the retry file.
        /// DeSerializeObjects clears it in its finally block, together with the counter, whether or
        /// not the replay succeeded.
        /// </summary>
        internal bool m_isItemSerialised;
        /// <summary>
        /// Becomes true the first time a replayed record is handed to an eve_ExportDeserialisedObj
        /// handler. It stays false when no handler is attached, because records are then read but
        /// not passed on.
        /// </summary>
        internal bool m_isItemDeSerialised;
        /// <summary>
        /// Number of records this instance has appended to the retry file. DeSerializeObjects reads
        /// exactly this many objects back and then resets it to 0. The count is kept only in
        /// memory, so a file written by another instance is read only as far as this number allows,
        /// which may be 0 records.
        /// </summary>
        internal int m_noOfSerItem;
        /// <summary>
        /// Set by StopExportProcess and read by DeSerializeObjects before each record. Nothing here
        /// resets it, so after one stop every later replay on this instance ends before its first
        /// record.
        /// </summary>
        internal bool isExportStopped;
        /// <summary>
        /// Holds the record most recently read by DeSerializeObjects. Each iteration overwrites it
        /// and then raises the event with that same object.
        /// </summary>
        internal SerializeParams m_objSerializeParams;
        /// <summary>
        /// Folder for the temporary EML or MSG files made from embedded messages. Each file is
        /// named m_strTempPath + "\" + a new GUID + extension, and it is deleted right after its
        /// bytes are attached. The field starts as an empty string, and no code inside this class
        /// sets it.
        /// </summary>
        internal string m_strTempPath;
        /// <summary>
        /// Every Authenticate call overwrites this with the account id at its start, before any
        /// check. After several calls on any instance it therefore holds the most recent account
        /// tried, whether the sign-in succeeded or not.
        /// </summary>
        public static string userId = "";
        private string m_strInvalidCharacters;
        /// <summary>
        /// Built once in the constructor from m_strInvalidCharacters. It is used with
        /// m_replacementString on recipients, subjects, bodies, names and categories, and it
        /// deletes every single character that falls in its character class.
        /// </summary>
        private System.Text.RegularExpressions.Regex m_regEx;
        /// <summary>
        /// Empty, so each regex match is deleted rather than replaced with another character. For
        /// example, a subject with one forbidden character between two words comes back with the
        /// two words joined at that point.
        /// </summary>
        private string m_replacementString;
        public static List<Folder> folderId = null;

        #region Serialization
        /// <summary>
        /// Handlers receive each replayed SerializeParams. DeSerializeObjects calls them
        /// synchronously, so the next record is not read until every handler has returned, and an
        /// exception from a handler ends the replay.
        /// </summary>
        public delegate void ExportDeserialisedObj(SerializeParams m_objSerializeParams);
        public event ExportDeserialisedObj eve_ExportDeserialisedObj;
        #endregion
        #endregion

        #region Constructors
        public Office365Engine()
            : base()
        {
            m_ObjArrOfItems = new List<Item>();
            // Starts with an empty SerializeParams so that m_objSerializeParams is never null
            // before the first replay.
            m_objSerializeParams = new SerializeParams();
            m_strTempPath = "";
            // Starts from the characters that Path.GetInvalidPathChars reports. The class built
            // from them decides which characters every cleaned field loses.
            m_strInvalidCharacters = new string(System.IO.Path.GetInvalidPathChars());
            m_replacementString = "";
            // Removing '<' and '>' from the set keeps them out of the character class. HTML markup
            // in bodies and addresses written in angle brackets therefore pass through the regex
            // unchanged.
            m_strInvalidCharacters = m_strInvalidCharacters.Replace("<", "");
            m_strInvalidCharacters = m_strInvalidCharacters.Replace(">", "");
            // Square brackets turn the characters into one regex character class, so a match is
            // any single listed character. For a set of three characters x, y and z, the pattern
            // would be "[xyz]".
            m_strInvalidCharacters = "[" + m_strInvalidCharacters + "]";
            // Compiled into a Regex object once per instance and reused for every field of every
            // item that this instance converts.
            m_regEx = new System.Text.RegularExpressions.Regex(m_strInvalidCharacters);
        }
        #endregion
        #region Source Interface Handling

        /// <summary>
        /// Returns a ready ExchangeService, or null when the account has no cached token, the
        /// version is not one of the six listed, or the test bind fails. The token comes from
        /// ADOperations: an entry in accountMapping with less than 15 min 59 s left is refreshed
        /// first, then tokenMapping supplies the string that is wrapped in OAuthCredentials. The
        /// password is only tested for being non-empty and is not sent. The fixed EWS endpoint is
        /// used instead of autodiscover.
        /// </summary>
        internal ExchangeService Authenticate(string p_office365UserId, string p_office365UserPassword, ExchangeVersion p_serverVersion)
        {
            ExchangeService service = null;
            try
            {
                try
                {

                    userId = p_office365UserId;
                    string AccessToken = null;
                    Microsoft.Identity.Client.AuthenticationResult authResult;
                    // If the account has no entry, authResult stays null and reading ExpiresOn on
                    // the next line throws. The catch below logs that and returns null, so a
                    // cached sign-in for this exact id is a precondition.
                    ADOperations.accountMapping.TryGetValue(p_office365UserId, out authResult);
                    // Refreshes when less than 15 min 59 s of validity remain, which includes an
                    // already expired token whose difference is negative. With 10 minutes left the
                    // difference is 00:10:00, below the threshold, so RefreshToken runs; with 20
                    // minutes left it is 00:20:00 and the cached token is reused.
                    if (((authResult.ExpiresOn.LocalDateTime.Subtract(System.DateTime.Now)) < new TimeSpan(0, 15, 59)))
                    {
                        // Runs before the tokenMapping lookup below, so the token string read next
                        // is whatever RefreshToken leaves under this id, not the one checked
                        // above.
                        ADOperations.RefreshToken(p_office365UserId);
                    }
                    // Reads the access token by the same id. The value goes into OAuthCredentials
                    // unchanged, and any failure it causes shows up at the Folder.Bind call rather
                    // than here.
                    ADOperations.tokenMapping.TryGetValue(p_office365UserId, out AccessToken);
                    // ServicePointManager is process-wide, so this callback replaces certificate
                    // checking for every HTTPS connection the process opens afterwards, not only
                    // for this service. The callback passes only certificates that have no policy
                    // errors.
                    ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
                    // Only these six ExchangeVersion values build a service. Any other value
                    // leaves service null, skips the block below and returns null without logging
                    // anything.
                    switch (p_serverVersion)
                    {
                        case ExchangeVersion.Exchange2007_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2007_SP1);
                            break;
                        case ExchangeVersion.Exchange2010:
                            service = new ExchangeService(ExchangeVersion.Exchange2010);
                            break;
                        case ExchangeVersion.Exchange2010_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
                            break;
                        case ExchangeVersion.Exchange2010_SP2:
                            service = new ExchangeService(ExchangeVersion.Exchange2010_SP2);
                            break;
                        case ExchangeVersion.Exchange2013:
                            service = new ExchangeService(ExchangeVersion.Exchange2013);
                            break;
                        case ExchangeVersion.Exchange2013_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2013_SP1);
                            break;
                        default:
                            break;
                    }
                    // The service is configured only when both the account id and the password are
                    // non-empty. The password plays no other part in the sign-in below, which uses
                    // only the token.
                    if (service != null && !string.IsNullOrEmpty(p_office365UserId) && !string.IsNullOrEmpty(p_office365UserPassword))
                    {
                        service.TraceEnabled = false;
                        service.EnableScpLookup = false; //disable auto discovery for generic drivers
                        // The endpoint is fixed, so no autodiscover lookup happens and every
                        // account is served through the same Office 365 EWS URL.
                        service.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
                        // OAuthCredentials sends the token as a bearer credential on each request.
                        // The token string is captured here once, so this service object keeps
                        // using it until Authenticate is called again.
                        service.Credentials = new OAuthCredentials(AccessToken);

                        if ((service != null) && (service.Url != null))
                        {
                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(service.Url);

                            if (request != null)
                            {
                                request.KeepAlive = false;
                                request.SendChunked = true;
                                request.ReadWriteTimeout = int.MaxValue;
                                request.Timeout = int.MaxValue;
                                // int.MaxValue milliseconds is about 24.8 days, so EWS calls made
                                // through this service in effect never time out on the client
                                // side.
                                service.Timeout = int.MaxValue;
                                service.TraceEnabled = false;
                            }
                            // Binding the message folder root is the first real call to the
                            // server. A bad token, missing rights or no connection throws here,
                            // and the method returns null instead of handing back a service that
                            // fails later.
                            Folder.Bind(service, WellKnownFolderName.MsgFolderRoot);
                        }
                    }

                }
                catch (AutodiscoverLocalException autodiscoverExp)
                {
                    // Logged and turned into a null return, so callers must check for null before
                    // using the service.
                    m_objLogFile.LogError("Office365Engine", "Authenticate", autodiscoverExp);
                    return null;
                }
                catch (Exception exp)
                {
                    // Any other failure, including the null authResult case above, is logged and
                    // also ends in null.
                    m_objLogFile.LogError("Office365Engine", "Authenticate", exp);
                    return null;
                }
            }
            catch (Exception outerExp)
            {
                m_objLogFile.LogError("Office365Engine", "Authenticate", outerExp);
            }

            return service;
        }
        /// <summary>
        /// Works like the overload above but also sets ImpersonatedUserId. Every call made with the
        /// returned service then acts on the mailbox of p_ImpersonatedUserID, while the token still
        /// belongs to p_office365UserId.
        /// </summary>
        internal ExchangeService Authenticate(string p_office365UserId, string p_office365UserPassword, ExchangeVersion p_serverVersion, string p_ImpersonatedUserID)
        {
            ExchangeService service = null;
            try
            {
                try
                {
                    userId = p_office365UserId;
                    string AccessToken = null;
                    Microsoft.Identity.Client.AuthenticationResult authResult;
                    ADOperations.accountMapping.TryGetValue(p_office365UserId, out authResult);
                    // Same refresh rule as the other overload. A token with 16 minutes left gives
                    // 00:16:00, which is not below 00:15:59, so it is reused as is.
                    if (((authResult.ExpiresOn.LocalDateTime.Subtract(System.DateTime.Now)) < new TimeSpan(0, 15, 59)))
                    {
                        ADOperations.RefreshToken(p_office365UserId);
                    }
                    ADOperations.tokenMapping.TryGetValue(p_office365UserId, out AccessToken);


                    ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
                    switch (p_serverVersion)
                    {
                        case ExchangeVersion.Exchange2007_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2007_SP1);
                            break;
                        case ExchangeVersion.Exchange2010:
                            service = new ExchangeService(ExchangeVersion.Exchange2010);
                            break;
                        case ExchangeVersion.Exchange2010_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
                            break;
                        case ExchangeVersion.Exchange2010_SP2:
                            service = new ExchangeService(ExchangeVersion.Exchange2010_SP2);
                            break;
                        case ExchangeVersion.Exchange2013:
                            service = new ExchangeService(ExchangeVersion.Exchange2013);
                            break;
                        case ExchangeVersion.Exchange2013_SP1:
                            service = new ExchangeService(ExchangeVersion.Exchange2013_SP1);
                            break;
                        default:
                            break;
                    }
                    if (service != null && !string.IsNullOrEmpty(p_office365UserId) && !string.IsNullOrEmpty(p_office365UserPassword))
                    {
                        service.TraceEnabled = false;
                        service.EnableScpLookup = false; //disable auto discovery for generic drivers
                        service.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
                        service.Credentials = new OAuthCredentials(AccessToken);
                        // Impersonation is keyed by SMTP address, so p_ImpersonatedUserID must be
                        // the target mailbox's SMTP address. The token's account needs EWS
                        // impersonation rights on that mailbox, or the bind below fails and null
                        // is returned.
                        ImpersonatedUserId impersonatedUserID = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, p_ImpersonatedUserID);
                        service.ImpersonatedUserId = impersonatedUserID;
                        if ((service != null) && (service.Url != null))
                        {
                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(service.Url);

                            if (request != null)
                            {
                                request.KeepAlive = false;
                                request.SendChunked = true;
                                request.ReadWriteTimeout = int.MaxValue;
                                request.Timeout = int.MaxValue;
                                service.Timeout = int.MaxValue;
                                service.TraceEnabled = false;
                            }
                            // Impersonation is already set, so this bind opens the impersonated
                            // mailbox's root and checks access to that mailbox rather than to the
                            // signed-in account's own.
                            Folder.Bind(service, WellKnownFolderName.MsgFolderRoot);
                        }
                    }

                }
                catch (Microsoft.Exchange.WebServices.Data.AutodiscoverLocalException autodiscoverExp)
                {
                    m_objLogFile.LogError("Office365Engine", "Authenticate", autodiscoverExp);
                    return null;
                }
                catch (Exception exp)
                {
                    m_objLogFile.LogError("Office365Engine", "Authenticate", exp);
                    return null;
                }
            }
            catch (Exception outerExp)
            {
                m_objLogFile.LogError("Office365Engine", "Authenticate", outerExp);
            }

            return service;
        }
        /// <summary>
        /// Returns true only when the item was saved into f_tempFolderID, either directly or by
        /// saving it into the default folder of its kind and moving it there. Up to three passes
        /// are made. Server-busy errors with the listed messages wait 3 minutes and other listed
        /// transient errors wait 1 minute before the next pass; any other error, or lost name
        /// resolution, returns false at once. f_itemInfo is filled with type, subject, folder path
        /// and exported entry id for the caller's record.
        /// </summary>
        internal bool addItem(FolderId f_tempFolderID, GenericMessageItem f_genMsgItem, ref ItemInfo f_itemInfo, ExchangeService p_ObjExchangeService)
        {
            // Also serves as the loop's exit flag. A pass that saves, including a fallback save
            // inside the catch, sets it, and the next pass breaks out at the top.
            bool f_bol_ItemAdded = false;
            string _strLogFunName = "addItem";
            string _strGenMgsItemInstance = "";
            // The converted objects are declared outside the retry loop so the catch block can
            // save the same converted object into a default folder without converting again.
            EmailMessage tempMail = null;
            Contact perContact = null;
            Appointment appointment = null;
            Task task = null;
            ContactGroup contGroup = null;
            AppointmentItem appointmentTempItem = null;
            TaskItem taskTempItem = null;
            ContactItem contactTempItem = null;
            #region item-based switch
            // The outer try catches anything that escapes the inner handlers and still returns the
            // current flag.
            try
            {
                //Checking for Internet Connection.
                if (!InternetConnection())
                {
                    // When the check host's name does not resolve, nothing is attempted and false
                    // is returned, so the caller sees a failed item rather than a wait.
                    return f_bol_ItemAdded;
                }

                //Retrying in case of Exceptions.
                for (int i = 1; i <= 3; i++)
                {

                    // Example: pass 1 throws the non-calendar-folder error, the fallback saves and
                    // moves the appointment and sets the flag, then pass 2 stops here and the
                    // method returns true.
                    if (f_bol_ItemAdded)     //Break the loop if item was already added.
                        break;

                    // When the item, the service or the folder id is null, each of the three
                    // passes skips everything and the method returns false without logging.
                    if (f_genMsgItem != null && p_ObjExchangeService != null && f_tempFolderID != null)
                    {
                        // The full runtime type name is upper-cased so the case labels below can
                        // be written in capitals. Only those exact type names are handled; a
                        // derived class with another name falls to default and is not saved.
                        _strGenMgsItemInstance = f_genMsgItem.GetType().ToString().ToUpperInvariant();
                        try
                        {
                            switch (_strGenMgsItemInstance)
                            {
                                #region MAIL CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                                    TORTEZA.SysMessagingItems.Mail tempGenMail = f_genMsgItem as TORTEZA.SysMessagingItems.Mail;      //Get the Mail item inside the Wrapper.
                                    p_ObjExchangeService.TraceEnabled = false;
                                    // ConvertGenericEmailToEWSEmail always returns the
                                    // EmailMessage it creates, possibly only partly filled after a
                                    // logged error, so the null check below passes for any mail.
                                    tempMail = ConvertGenericEmailToEWSEmail(tempGenMail, p_ObjExchangeService);    //Get the converted EWS  item from generic item.
                                    // The type is recorded before the save, so even a failed mail
                                    // leaves the caller an ItemInfo marked as mail.
                                    f_itemInfo.Type = ItemType.Mail;    //Storing info for Item registry.
                                    if (tempMail != null)
                                    {
                                        f_itemInfo.Subject = tempGenMail.Subject;
                                        f_itemInfo.FolderPath = tempGenMail.FolderPath;
                                        // The entry id joins the source folder id and the mail id
                                        // with an underscore. For example, folder id "F1" and mail
                                        // id "M9" give "F1_M9".
                                        f_itemInfo.ExportedEntryID = tempGenMail.m_objMail_ID.m_objFolderID.m_strFolderID + "_" + tempGenMail.m_objMail_ID.m_strMailID;
                                        string strMeg = null;
                                        // SaveMail makes up to three attempts of its own, with
                                        // waits, and reports the last error text through strMeg.
                                        // That text decides whether the MIME rebuild below runs.
                                        f_bol_ItemAdded = SaveMail(tempMail, f_tempFolderID, ref strMeg);    //Save the email item to the folder.
                                        if (!string.IsNullOrEmpty(strMeg))
                                        {
                                            // These two errors come from the MIME-based create, so
                                            // the mail is rebuilt from its fields instead. The
                                            // cached EML file is deleted and its path cleared
                                            // before converting again.
                                            if (strMeg.ToUpper().Contains("INVALID MIME") || strMeg.Contains("Operation would change object type, which is not permitted"))
                                            {
                                                try
                                                {
                                                    if (System.IO.File.Exists(tempGenMail.m_strEMLFilePath))
                                                    {
                                                        System.IO.File.Delete(tempGenMail.m_strEMLFilePath);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    m_objLogFile.LogError("Office365Engine", _strLogFunName + ":EMLPATH: ", e);
                                                }
                                                // Clearing the path makes File.Exists false inside
                                                // ConvertGenericEmailToEWSEmail. The converter then
                                                // takes the field-by-field branch and adds the
                                                // attachments itself instead of sending MIME
                                                // content.
                                                tempGenMail.m_strEMLFilePath = null;
                                                tempMail = ConvertGenericEmailToEWSEmail(tempGenMail, p_ObjExchangeService);    //Get the converted EWS  item from generic item.
                                                f_itemInfo.Type = ItemType.Mail;    //Storing info for Item registry.
                                                if (tempMail != null)
                                                {
                                                    f_itemInfo.Subject = tempGenMail.Subject;
                                                    f_itemInfo.FolderPath = tempGenMail.FolderPath;
                                                    f_itemInfo.ExportedEntryID = tempGenMail.m_objMail_ID.m_objFolderID.m_strFolderID + "_" + tempGenMail.m_objMail_ID.m_strMailID;
                                                    string _strMeg = null;
                                                    // The second SaveMail result replaces the first. Its
                                                    // error text goes to a separate variable and is not
                                                    // examined.
                                                    f_bol_ItemAdded = SaveMail(tempMail, f_tempFolderID, ref _strMeg);    //Save the email item to the folder.
                                                }
                                            }
                                        }
                                        // A mail that still fails returns here at once, so the
                                        // outer loop never repeats a mail. Its retries are the
                                        // ones inside SaveMail: up to three for the MIME attempt
                                        // and three for the rebuilt one.
                                        if (!f_bol_ItemAdded)
                                        {
                                            return f_bol_ItemAdded;
                                        }

                                        //Delete the cached EML file of the mail item once it is added
                                        if (f_bol_ItemAdded)
                                        {
                                            try
                                            {
                                                // After a successful save the cached EML file is no
                                                // longer needed. A failure to delete it is only
                                                // logged, and the result stays true.
                                                if (System.IO.File.Exists(tempGenMail.m_strEMLFilePath))
                                                {
                                                    System.IO.File.Delete(tempGenMail.m_strEMLFilePath);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                m_objLogFile.LogError("Office365Engine", _strLogFunName + ":EMLPATH: ", e);
                                            }
                                        }
                                    }
                                    break;
                                #endregion
                                #region CONTACT CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                                    contactTempItem = f_genMsgItem as TORTEZA.SysMessagingItems.ContactItem;       //Get the contact item inside the Wrapper.
                                    // The contact converter also always returns the Contact it
                                    // creates, so the save below runs even when some fields failed
                                    // to convert.
                                    perContact = ConvertContactToEWSContact(contactTempItem, p_ObjExchangeService);  //Get the converted EWS  item from generic item.
                                    f_itemInfo.Type = ItemType.Contact; //Storing info for Item registry.
                                    if (perContact != null)
                                    {
                                        f_itemInfo.Subject = contactTempItem.Subject;
                                        f_itemInfo.FolderPath = contactTempItem.FoldePath;
                                        f_itemInfo.ExportedEntryID = contactTempItem.Contact_ID.m_objFolderID.m_strFolderID + "_" + contactTempItem.Contact_ID.strContactID;
                                        // Save throws on any server refusal. The message about a
                                        // non-contact folder sends control to the fallback in the
                                        // catch below, which reuses perContact.
                                        perContact.Save(f_tempFolderID);//Save the contact item to the folder.
                                        f_bol_ItemAdded = true;
                                    }
                                    break;
                                #endregion
                                #region CALENDAR CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                                    appointmentTempItem = f_genMsgItem as TORTEZA.SysMessagingItems.AppointmentItem;      //Get the calendar item inside the Wrapper. 
                                    // Both TraceFlags and TraceEnabled are reset on the caller's
                                    // service object, so tracing also stays off for later calls
                                    // made with that service.
                                    p_ObjExchangeService.TraceFlags = 0;
                                    p_ObjExchangeService.TraceEnabled = false;
                                    appointment = ConvertCalendarTOEWSCalendar(appointmentTempItem, p_ObjExchangeService);   //Get the converted EWS  item from generic item.
                                    f_itemInfo.Type = ItemType.Calendar;    //Storing info for Item registry.
                                    if (appointment != null)
                                    {
                                        f_itemInfo.Subject = appointmentTempItem.Subject;
                                        f_itemInfo.FolderPath = appointmentTempItem.FolderPath;
                                        f_itemInfo.ExportedEntryID = appointmentTempItem.Appointment_ID.m_objFolderID.m_strFolderID + "_" + appointmentTempItem.Appointment_ID.strCalendarID;
                                        // SendToNone stores the appointment without sending
                                        // meeting requests to the attendees that the converter
                                        // copied onto it.
                                        appointment.Save(f_tempFolderID, SendInvitationsMode.SendToNone);   //Save the calendar item to the folder.
                                        // The all-day flag is applied by a second request after
                                        // the item exists. The converter has already moved the
                                        // start and end of such items to midnight.
                                        if (appointmentTempItem.AllDayEvent)
                                        {
                                            appointment.IsAllDayEvent = true;
                                            appointment.Update(ConflictResolutionMode.AutoResolve, SendInvitationsOrCancellationsMode.SendToNone);
                                        }
                                        f_bol_ItemAdded = true;
                                    }
                                    if (f_bol_ItemAdded)
                                    {
                                        try
                                        {
                                            // The ICS file on disk is removed only after a
                                            // successful save. If the save throws, control goes to
                                            // the catch and the file stays for the next pass.
                                            if (System.IO.File.Exists(appointmentTempItem.ICSPath))
                                            {
                                                System.IO.File.Delete(appointmentTempItem.ICSPath);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            m_objLogFile.LogError("Office365Engine", _strLogFunName + ":ICSPath: ", e);
                                        }
                                    }
                                    break;
                                #endregion
                                #region TASK CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                                    taskTempItem = f_genMsgItem as TORTEZA.SysMessagingItems.TaskItem;      //Get the Task item inside the Wrapper.
                                    task = ConvertTaskToEWSTask(taskTempItem, p_ObjExchangeService);   //Get the converted EWS  item from generic item.
                                    f_itemInfo.Type = ItemType.Task;    //Storing info for Item registry.
                                    if (task != null)
                                    {
                                        f_itemInfo.Subject = taskTempItem.Subject;
                                        f_itemInfo.FolderPath = taskTempItem.FolderPath;
                                        f_itemInfo.ExportedEntryID = taskTempItem.Task_ID.m_objFolderID.m_strFolderID + "_" + taskTempItem.Task_ID.strTaskID;
                                        task.Save(f_tempFolderID);  //Save the task item to the folder.
                                        // DateCompleted is sent again by an Update after the first
                                        // save, for any value later than DateTime.MinValue. The
                                        // converter already set CompleteDate before the save.
                                        if (taskTempItem.DateCompleted > DateTime.MinValue)
                                        {
                                            task.CompleteDate = taskTempItem.DateCompleted;
                                            task.Update(ConflictResolutionMode.AutoResolve);
                                        }
                                        f_bol_ItemAdded = true;
                                    }
                                    break;
                                #endregion
                                #region DISTLIST CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM":
                                    TORTEZA.SysMessagingItems.DistListItem distListTempItem = f_genMsgItem as TORTEZA.SysMessagingItems.DistListItem; //Get the contact item inside the Wrapper.
                                    contGroup = ConvertDistListToEWSContactGroup(distListTempItem, p_ObjExchangeService);   //Get the converted EWS  item from generic item.
                                    f_itemInfo.Type = ItemType.DistList;    //Storing info for Item registry.
                                    if (contGroup != null)
                                    {
                                        // The subject recorded for a distribution list is its
                                        // display name with a "DL: " prefix; a list named Sales is
                                        // recorded as "DL: Sales".
                                        f_itemInfo.Subject = "DL: " + contGroup.DisplayName;
                                        f_itemInfo.FolderPath = distListTempItem.FolderPath;
                                        f_itemInfo.ExportedEntryID = distListTempItem.DistList_ID.m_objFolderID.m_strFolderID + "_" + distListTempItem.DistList_ID.strDistributionListID;
                                        contGroup.Save(f_tempFolderID); //Save the DL item to the folder.
                                        f_bol_ItemAdded = true;
                                    }
                                    break;
                                #endregion
                                #region JOURNAL CONVERSION
                                // Journal items are recognised but nothing is saved, so the flag
                                // stays false. All three passes repeat this empty case and the
                                // method returns false; note items behave the same way.
                                case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                                    break;
                                #endregion
                                #region NOTE CONVERSION
                                case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                                    break;
                                #endregion
                                // Any other item type is skipped the same way and ends in false
                                // after three empty passes.
                                default:
                                    break;
                            }
                        }
                        catch (ServerBusyException ex)
                        {
                            // ServerBusyException is the EWS throttling signal. It is logged with
                            // its stack here, and again with its message and pass number below.
                            m_objLogFile.LogError("Office365Engine", _strLogFunName, ex);
                            // A busy error while the check host's name does not resolve is treated
                            // as a lost connection and returns false at once, without waiting.
                            if (InternetConnection())    //To cross check that Exception is throw of Internet Connection Failed.
                            {
                                m_objLogFile.LogError("Office365Engine", _strLogFunName, ": " + ex.Message + " : " + i.ToString());
                                if (ex.Message.Contains("The underlying connection was closed") == true ||       //Exceptions for only Speciifed Cases.
                                    ex.Message.Contains("Unable to read data from the transport connection") == true ||
                                    ex.Message.Contains("The mailbox database is temporarily unavailable") == true)
                                {
                                    // 180000 ms is a 3-minute pause. Three busy errors in a row
                                    // cost about 9 minutes of waiting before the loop runs out and
                                    // returns false.
                                    System.Threading.Thread.Sleep(180000);
                                    continue;   //Continue the loop to Run Loop again to Commit Work
                                }
                                //Exchange back off calls
                                else if (ex.Message.Contains(@"Try again later.") == true)
                                {
                                    // Throttling back-off messages get the same 3-minute pause as
                                    // the connection errors above.
                                    System.Threading.Thread.Sleep(180000);
                                    continue;   //Continue the loop to Run Loop again to Commit Work
                                }
                                else
                                {
                                    // A busy error with any other message ends the method with
                                    // false, without another pass.
                                    return f_bol_ItemAdded;     //Break the loop is Exception are other than defined.
                                }
                            }
                            else
                            {
                                return f_bol_ItemAdded;     //Break the loop as there no internet connections.
                            }
                        }
                        catch (Exception e)
                        {
                            //Going to the default folder when the existing Folder fails.
                            if (e.Message.Contains(@"Cannot create a calendar item in a non-calendar folder")
                                            || e.Message.Contains(@"Cannot create a task in a non-task Folder")
                                            || e.Message.Contains(@"Cannot create a contact in a non-contact folder"))
                            {
                                // The fallback reuses the object converted in the failed pass. It
                                // saves that object into the default Calendar, Tasks or Contacts
                                // folder, which accepts that kind of item, and then moves it into
                                // the target folder with a separate MoveItems call.
                                try
                                {

                                    switch (_strGenMgsItemInstance)
                                    {
                                        case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                                            appointment.Save(WellKnownFolderName.Calendar, SendInvitationsMode.SendToNone);   //Save the calendar item to the folder.
                                            if (appointmentTempItem.AllDayEvent)
                                            {
                                                appointment.IsAllDayEvent = true;
                                                appointment.Update(ConflictResolutionMode.AutoResolve, SendInvitationsOrCancellationsMode.SendToNone);
                                            }
                                            // MoveItems takes the id that the save just assigned.
                                            // The item counts as added only after the move
                                            // returns.
                                            p_ObjExchangeService.MoveItems(new List<ItemId>() { appointment.Id }, f_tempFolderID);
                                            f_bol_ItemAdded = true;
                                            break;
                                        case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                                            // The completion date is reapplied after the fallback
                                            // save in the same way as in the direct path.
                                            task.Save(WellKnownFolderName.Tasks);  //Save the task item to the folder.
                                            if (taskTempItem.DateCompleted > DateTime.MinValue)
                                            {
                                                task.CompleteDate = taskTempItem.DateCompleted;
                                                task.Update(ConflictResolutionMode.AutoResolve);
                                            }
                                            p_ObjExchangeService.MoveItems(new List<ItemId>() { task.Id }, f_tempFolderID);
                                            f_bol_ItemAdded = true;
                                            break;
                                        case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                                            perContact.Save(WellKnownFolderName.Contacts);//Save the contact item to the folder.
                                            // Contacts and distribution lists both fall back to
                                            // the default Contacts folder before the move.
                                            p_ObjExchangeService.MoveItems(new List<ItemId>() { perContact.Id }, f_tempFolderID);
                                            f_bol_ItemAdded = true;
                                            break;
                                        case "TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM":
                                            contGroup.Save(WellKnownFolderName.Contacts); //Save the DL item to the folder.
                                            p_ObjExchangeService.MoveItems(new List<ItemId>() { contGroup.Id }, f_tempFolderID);
                                            f_bol_ItemAdded = true;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                catch (Exception er)
                                {
                                    // A failing fallback is only logged. The loop then goes to the
                                    // next pass, which converts the item again and retries the
                                    // target folder directly.
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName, er);
                                }
                            }
                            else
                            {
                                // Other exceptions get the same message checks as the busy case
                                // but a shorter wait, and they return false when the check host's
                                // name does not resolve.
                                if (InternetConnection())    //To cross check that Exception is throw of Internet Connection Failed.
                                {
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName, ": " + e.Message + " : " + i.ToString());
                                    if (e.Message.Contains("The underlying connection was closed") == true ||       //Exceptions for only Speciifed Cases.
                                        e.Message.Contains("Unable to read data from the transport connection") == true ||
                                        e.Message.Contains("The mailbox database is temporarily unavailable") == true)
                                    {
                                        // 60000 ms is a 1-minute pause, a third of the wait used
                                        // for ServerBusyException. Three such failures cost about
                                        // 3 minutes before false is returned.
                                        System.Threading.Thread.Sleep(60000);
                                        continue;   //Continue the loop to Run Loop again to Commit Work
                                    }
                                    //Exchange back off calls
                                    else if (e.Message.Contains(@"Try again later.") == true)
                                    {
                                        System.Threading.Thread.Sleep(60000);
                                        continue;   //Continue the loop to Run Loop again to Commit Work
                                    }
                                    else
                                    {
                                        // Errors whose message is not in the list are not retried.
                                        return f_bol_ItemAdded;     //Break the loop is Exception are other than defined.
                                    }
                                }
                                else
                                {
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName, e);        //Log else do nothing.
                                    // When the check host's name does not resolve, the error is
                                    // logged with its stack and the item is reported as not added.
                                    return f_bol_ItemAdded;     //Break the loop as there no internet connections.
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown outside the inner try, such as from the connectivity
                // check or the type lookup, and still returns the current flag.
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            // False unless some pass saved the item, directly or through the fallback.
            return f_bol_ItemAdded;
        }

        /// <summary>
        /// Saves one EmailMessage into a folder with up to three attempts and returns true on the
        /// first success. Each failure stores its message in p_strMeg, so after the call it holds
        /// the last error text, which addItem checks for MIME errors. Null arguments return false
        /// without any attempt.
        /// </summary>
        private bool SaveMail(EmailMessage p_objEWSMailItem, FolderId p_objFoderID, ref string p_strMeg)
        {
            string _strLogFunName = "SaveMail";
            bool f_bol_ItemAdded = false;
            try
            {
                if (p_objEWSMailItem != null && p_objFoderID != null)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        try
                        {
                            if (!f_bol_ItemAdded)     //Break the loop if item was already added.
                            {
                                // Save with a folder id creates the message in that folder. On
                                // success the loop breaks at once, so no second copy is made.
                                p_objEWSMailItem.Save(p_objFoderID);//Save the email item to the folder.
                                f_bol_ItemAdded = true;
                                break;
                            }
                        }
                        catch (ServerBusyException exe)
                        {
                            // The message is stored before the decision, so the caller sees it
                            // even when the method returns on the next lines.
                            p_strMeg = exe.Message;
                            m_objLogFile.LogError("Office365Engine", _strLogFunName, exe);
                            // Four transient messages get a 3-minute wait and another attempt. For
                            // example, two 'Try again later.' errors followed by a success take
                            // about 6 minutes and return true.
                            if (exe.Message.Contains(@"The underlying connection was closed") == true ||       //Exceptions for only Speciifed Cases.
                                exe.Message.Contains(@"Unable to read data from the transport connection") == true ||
                                exe.Message.Contains(@"The mailbox database is temporarily unavailable") == true ||
                                exe.Message.Contains(@"Try again later.") == true)
                            {
                                System.Threading.Thread.Sleep(180000);
                                continue;   //Continue the loop to Run Loop again to Commit Work
                            }
                            else
                            {
                                return f_bol_ItemAdded;     //Break the loop is Exception are other than defined.
                            }

                        }
                        catch (ServiceLocalException empitempexe)
                        {
                            // ServiceLocalException is raised by the EWS client library itself
                            // rather than by the server. The same four messages get a 3-minute
                            // wait here, without the connectivity check used below.
                            p_strMeg = empitempexe.Message;
                            if (empitempexe.Message.Contains(@"The underlying connection was closed") == true ||       //Exceptions for only Speciifed Cases.
                                empitempexe.Message.Contains(@"Unable to read data from the transport connection") == true ||
                                empitempexe.Message.Contains(@"The mailbox database is temporarily unavailable") == true ||
                                empitempexe.Message.Contains(@"Try again later.") == true)
                            {
                                System.Threading.Thread.Sleep(180000);
                                continue;   //Continue the loop to Run Loop again to Commit Work
                            }
                            else
                            {
                                return f_bol_ItemAdded;     //Break the loop is Exception are other than defined.
                            }
                        }
                        catch (Exception e)
                        {
                            p_strMeg = e.Message;
                            // For other exceptions a retry depends on name resolution working, and
                            // the wait is 1 minute instead of 3.
                            if (InternetConnection() == true)    //To cross check that Exception is throw of Internet Connection Failed.
                            {
                                m_objLogFile.LogError("Office365Engine", _strLogFunName, ": " + e.Message + " : " + i.ToString());
                                if (e.Message.Contains(@"The underlying connection was closed") == true ||       //Exceptions for only Speciifed Cases.
                                    e.Message.Contains(@"Unable to read data from the transport connection") == true ||
                                    e.Message.Contains(@"The mailbox database is temporarily unavailable") == true ||
                                    e.Message.Contains(@"Try again later.") == true)
                                {
                                    System.Threading.Thread.Sleep(60000);
                                    continue;   //Continue the loop to Run Loop again to Commit Work
                                }
                                else
                                {
                                    return f_bol_ItemAdded;     //Break the loop is Exception are other than defined.
                                }
                            }
                            else
                            {
                                // When the check host's name does not resolve, the attempt ends
                                // with false, and the error text is already stored in p_strMeg.
                                return f_bol_ItemAdded;     //Break the loop as there no internet connections.
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            finally
            {
                p_objEWSMailItem = null;
            }
            // False when all three attempts failed with transient messages, when a non-transient
            // error ended the loop, or when the arguments were null.
            return f_bol_ItemAdded;
        }
        /// <summary>
        /// Checks only that a host name resolves through DNS, not that any mail endpoint answers,
        /// so a working name server alone is enough for true.
        /// </summary>
        private bool InternetConnection()
        {
            try
            {
                // The host comes from the InternetCheckHost app setting, with a fixed public host
                // name used when the key is missing. A lookup failure of any kind means false.
                System.Net.Dns.GetHostEntry(System.Configuration.ConfigurationManager.AppSettings["InternetCheckHost"] ?? "www.google.com");                          //To cross check that Exception is throw of Internet Connection Failed.
                return true;                                                            //Returns True if Got any Host
            }
            catch (Exception e)
            {
                return false;                                                           //Returns False if No Host Found
            }
        }
        /// <summary>
        /// Method for add folder in the Office365 exchange folder.
        /// </summary>
        /// <param name="p_objFolder">Generic folder object</param>
        /// <param name="p_objExchangeService">Exchange server connectivity</param>
        /// <returns>Return Folder created in exchange folder.</returns>
        internal Folder AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder, ExchangeService p_objExchangeService)
        {
            #region defining local Variables
            string _strLogFunName = "AddFolder";
            string[] arrFolders = null;
            char[] splitter = { '\\' };
            Folder _objFolder = null;
            Folder _objRootFolder = null;
            #endregion

            #region try catch block
            try
            {
                #region validating inner folders for Parent folder creation
                // A null or empty path creates nothing and returns null. A null p_objFolder throws
                // here, is logged, and also returns null.
                if (string.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    return _objFolder;
                }
                // Splits on backslashes and drops empty parts, so "\Inbox\\Projects\" gives
                // ["Inbox", "Projects"]. Each part becomes one folder level.
                arrFolders = p_objFolder.m_folderPath.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                // Every path starts at the message folder root, so the first part is looked up or
                // created directly under it.
                _objRootFolder = Folder.Bind(p_objExchangeService, WellKnownFolderName.MsgFolderRoot);
                #endregion--Root folder


                #region storing the original folder path and creating the folder
                if (arrFolders != null)
                {
                    for (int i = 0; i < arrFolders.Length; i++)
                    {
                        string _strFolderName = arrFolders[i];
                        try
                        {
                            if (!string.IsNullOrEmpty(_strFolderName))
                            {
                                _objFolder = new Folder(p_objExchangeService);          //requried to call each tome the a folder is created

                                if (!string.IsNullOrEmpty(p_objFolder.m_FolderType.ToString()))
                                {
                                    // The same folder class is used for every level, parents
                                    // included. For example, a path "Archive\Meetings" of type
                                    // APPOINTMENT gives both levels the class IPF.Appointment.
                                    _objFolder.FolderClass = GetFolderType(p_objFolder.m_FolderType.ToString());
                                }
                                _objFolder.DisplayName = _strFolderName;
                                _objFolder.Save(_objRootFolder.Id);//if already exists then returns error and the nexted catch block is exceuted.
                                // After a successful create, the new folder becomes the parent for
                                // the next part, so the path is built from the top down.
                                _objRootFolder = _objFolder;
                            }
                        }
                        catch (Exception exe)
                        {
                            #region finding inner Folder
                            //find folder: it catches the folder by checking for the results count is more than zero
                            // incase of type undefined array exception not hadled because count is zero.
                            List<SearchFilter> listSearchFilters = new List<SearchFilter>();
                            // ContainsSubstring finds partial matches too, so "Projects" also
                            // matches "Old Projects". The loop below keeps only an exact name
                            // match.
                            listSearchFilters.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, _strFolderName));
                            SearchFilter sf = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, listSearchFilters.ToArray());
                            // Only the current parent's direct children are searched, and at most
                            // 10 matches come back. An exact match that lies beyond the first ten
                            // partial matches is not found.
                            FindFoldersResults findResults = p_objExchangeService.FindFolders(_objRootFolder.Id, sf, new FolderView(10));
                            if (findResults != null)
                            {
                                foreach (Folder f in findResults.Folders)
                                {
                                    try
                                    {
                                        // Names are compared after ToUpper, so "inbox" and "INBOX"
                                        // count as the same folder.
                                        if (f.DisplayName.ToUpper() == arrFolders[i].ToUpper())
                                        {
                                            _objFolder = f;
                                            // The found folder becomes the parent for the next
                                            // part, exactly as a newly created one would.
                                            _objRootFolder = _objFolder;
                                            break;
                                        }
                                    }
                                    catch (Exception er)
                                    {
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }    
                #endregion
            }

            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            // Returns the folder for the last path part, the deepest level reached.
            return _objFolder;
        }

        /// <summary>
        /// To add sub folders
        /// </summary>
        internal Folder AddFolder(FolderId p_ParentFolderID, string p_FolderName, string p_FolderClass, ExchangeService p_objExchangeService)
        {
            #region defining local Variables
            string _strLogFunName = "AddFolder";
            Folder _objFolder = null;
            #endregion
            #region try catch block
            try
            {
                if (!string.IsNullOrEmpty(p_FolderName))
                {
                    // The class string picks the EWS folder type. The labels are case-sensitive,
                    // and any other value, including journal or sticky-note classes, gives a plain
                    // folder with class IPF.Note.
                    switch (p_FolderClass)
                    {
                        case "APPOINTMENT":
                            _objFolder = new CalendarFolder(p_objExchangeService);
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            _objFolder = new ContactsFolder(p_objExchangeService);
                            break;
                        case "TASK":
                            _objFolder = new TasksFolder(p_objExchangeService);
                            break;
                        default:
                            _objFolder = new Folder(p_objExchangeService);
                            _objFolder.FolderClass = "IPF.Note";
                            break;
                    }
                    _objFolder.DisplayName = p_FolderName;
                    // Save fails when the parent already holds a folder with this name. That sends
                    // control to the catch, which finds the existing folder and returns it.
                    _objFolder.Save(p_ParentFolderID);
                }
            }
            catch (Exception e)
            {
                #region finding inner Folder
                //find folder: it catches the folder by checking for the results count is more than zero
                // incase of type undefined array exception not hadled because count is zero.
                List<SearchFilter> listSearchFilters = new List<SearchFilter>();
                listSearchFilters.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, p_FolderName));
                SearchFilter sf = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, listSearchFilters.ToArray());
                // The lookup runs under the same parent, with the same substring filter and the
                // same 10-result limit as the path overload.
                FindFoldersResults findResults = p_objExchangeService.FindFolders(p_ParentFolderID, sf, new FolderView(10));
                if (findResults != null)
                {
                    foreach (Folder f in findResults.Folders)
                    {
                        try
                        {
                            // Only a case-insensitive exact name match is returned; partial
                            // matches are skipped.
                            if (f.DisplayName.ToUpper() == p_FolderName.ToUpper())
                            {
                                _objFolder = f;
                                break;
                            }
                        }
                        catch (Exception er)
                        {
                            m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
                        }
                    }
                }
                #endregion
            }
            #endregion
            return _objFolder;
        }

        /// <summary>
        /// To add sub folder to new Folder at root folder level
        /// </summary>
        internal Folder AddFolder(string p_FolderName, string p_FolderClass, ExchangeService p_objExchangeService)
        {
            #region defining local Variables
            string _strLogFunName = "AddFolder";
            Folder _objFolder = null;
            Folder _objRootFolder = null;
            #endregion
            #region try finally block
            try
            {
                // The root is bound on every call, so each root-level folder costs one extra
                // request before the create.
                _objRootFolder = Folder.Bind(p_objExchangeService, WellKnownFolderName.MsgFolderRoot);
                if (!string.IsNullOrEmpty(p_FolderName))                                                              //Name of Subfolder
                {
                    switch (p_FolderClass)
                    { 
                            //Create the folder provided the type.
                        case "APPOINTMENT":
                            _objFolder = new CalendarFolder(p_objExchangeService);
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            _objFolder = new ContactsFolder(p_objExchangeService);
                            break;
                        case "TASK":
                            _objFolder = new TasksFolder(p_objExchangeService);
                            break;
                        default:
                            _objFolder = new Folder(p_objExchangeService);
                            _objFolder.FolderClass = "IPF.Note";
                            break;
                    }
                    _objFolder.DisplayName = p_FolderName;
                    // A name already in use under the root makes Save throw, and the catch returns
                    // the existing folder instead.
                    _objFolder.Save(_objRootFolder.Id);//if already exists then returns error and the nexted catch block is exceuted.
                }

            }
            catch (Exception e)
            {
                #region finding inner Folder
                //find folder: it catches the folder by checking for the results count is more than zero
                // incase of type undefined array exception not hadled because count is zero.
                List<SearchFilter> listSearchFilters = new List<SearchFilter>();
                listSearchFilters.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, p_FolderName));
                SearchFilter sf = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, listSearchFilters.ToArray());
                // The search covers only the root's direct children, at most 10 partial matches.
                FindFoldersResults findResults = p_objExchangeService.FindFolders(_objRootFolder.Id, sf, new FolderView(10));
                if (findResults != null)
                {
                    foreach (Folder f in findResults.Folders)
                    {
                        try
                        {
                            if (f.DisplayName.ToUpper() == p_FolderName.ToUpper())
                            {
                                _objFolder = f;
                                break;
                            }
                        }
                        catch (Exception er)
                        {
                            m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
                        }
                    }

                }
                #endregion
            }
            #endregion
            return _objFolder;
        }

        #endregion
        #region Convert to EWS
        //Gets the EWS Email from the Generic Email Class
        internal EmailMessage ConvertGenericEmailToEWSEmail(TORTEZA.SysMessagingItems.Mail p_tempMail, ExchangeService p_objExchangeService)
        {
            #region defining local Variables
            // The message is bound to the given service and is always returned, even after errors,
            // possibly only partly filled. A null p_tempMail returns it empty.
            EmailMessage p_objEWSWriter = new EmailMessage(p_objExchangeService); //Generic email message of the wrapper
            char[] seperater = { ';', ',' }; //For extracting Addresslist
            string strData = "";
            #endregion
            #region Internet message Conversion 
            try
            {
                if (p_tempMail != null)
                {
                    // Two branches. When the cached EML file exists, its raw MIME is sent with
                    // selected fields set over it; otherwise the message is built field by field,
                    // attachments included.
                    if (System.IO.File.Exists(p_tempMail.m_strEMLFilePath) == true)
                    {
                        try
                        {
                            byte[] b = null;
                            using (System.IO.FileStream fs = new System.IO.FileStream(p_tempMail.m_strEMLFilePath, System.IO.FileMode.Open))
                            {
                                // The buffer is sized to the file length, so the whole EML file is
                                // held in memory at once.
                                b = new byte[fs.Length];
                                fs.Read(b, 0, b.Length);
                                fs.Close();
                            }

                            // The raw bytes become the message's MIME content. Attachments travel
                            // inside it, which is why this branch adds none itself.
                            p_objEWSWriter.MimeContent = new MimeContent("UTF8", b);


                            #region Properties to be set irrespective of Internet Message setting.
                            #region To Recipients
                            if (!string.IsNullOrEmpty(p_tempMail.To))
                            {
                                p_objEWSWriter.ToRecipients.Clear();
                                // Several recipients are split on ';' or ','. For example, "a;
                                // b,c" gives "a", " b" and "c"; each part is cleaned by the regex
                                // but not trimmed.
                                if (p_tempMail.To.Contains(";") == true || p_tempMail.To.Contains(",") == true)
                                {
                                    string[] _to = p_tempMail.To.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string _Tocc in _to)
                                    {
                                        p_objEWSWriter.ToRecipients.Add(m_regEx.Replace(_Tocc, m_replacementString));
                                    }

                                }
                                else
                                {
                                    p_objEWSWriter.ToRecipients.Add(m_regEx.Replace(p_tempMail.To, m_replacementString));
                                }
                            }
                            #endregion
                            #region CC
                            if (!string.IsNullOrEmpty(p_tempMail.CC))
                            {
                                p_objEWSWriter.CcRecipients.Clear();
                                if (p_tempMail.CC.Contains(";") == true || p_tempMail.CC.Contains(",") == true)
                                {
                                    string[] _cc = p_tempMail.CC.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string _ccc in _cc)
                                    {
                                        p_objEWSWriter.CcRecipients.Add(m_regEx.Replace(_ccc, m_replacementString));
                                    }
                                }
                                else
                                {
                                    p_objEWSWriter.CcRecipients.Add(m_regEx.Replace(p_tempMail.CC, m_replacementString));
                                }
                            }
                            #endregion
                            #region BCC
                            if (!string.IsNullOrEmpty(p_tempMail.BCC))
                            {
                                p_objEWSWriter.BccRecipients.Clear();
                                if (p_tempMail.BCC.Contains(";") == true || p_tempMail.BCC.Contains(",") == true)
                                {
                                    string[] _bcc = p_tempMail.BCC.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string _bccc in _bcc)
                                    {
                                        p_objEWSWriter.BccRecipients.Add(m_regEx.Replace(_bccc, m_replacementString));
                                    }
                                }
                                else
                                {
                                    p_objEWSWriter.BccRecipients.Add(m_regEx.Replace(p_tempMail.BCC, m_replacementString));
                                }
                            }
                            #endregion
                            #region Subject Line
                            if (!string.IsNullOrEmpty(p_tempMail.Subject))
                            {
                                p_objEWSWriter.Subject = null;
                                p_objEWSWriter.Subject = m_regEx.Replace(p_tempMail.Subject, m_replacementString);
                            }
                            #endregion
                            #region Send on behalf
                            if (!string.IsNullOrEmpty(p_tempMail.SentOnBehalfOfEmailAddress))
                            {
                                // The sent-on-behalf address goes into From, while the actual
                                // sender's address and name go into Sender below.
                                p_objEWSWriter.From = new EmailAddress();
                                p_objEWSWriter.From.Address = m_regEx.Replace(p_tempMail.SentOnBehalfOfEmailAddress, m_replacementString);
                            }
                            #endregion
                            #region Modified Send Address
                            if (!string.IsNullOrEmpty(p_tempMail.SenderEmailAddress) || !string.IsNullOrEmpty(p_tempMail.SenderName))
                            {
                                // Sender is set when either the address or the name exists, and
                                // only the parts that are available are filled.
                                p_objEWSWriter.Sender = new EmailAddress();
                                if (!string.IsNullOrEmpty(p_tempMail.SenderEmailAddress))
                                {
                                    p_objEWSWriter.Sender.Address = m_regEx.Replace(p_tempMail.SenderEmailAddress, m_replacementString);
                                }
                                if (!string.IsNullOrEmpty(p_tempMail.SenderName))
                                {
                                    p_objEWSWriter.Sender.Name = m_regEx.Replace(p_tempMail.SenderName, m_replacementString);
                                }
                            }
                            #endregion
                            #region Body
                            // Body sources are tried in this order: the raw HTML bytes, then the
                            // HTML string, then RTF converted to HTML, then plain text. Only the
                            // first available source is used.
                            if (p_tempMail.ByteArrHtmlBody != null)
                            {
                                if (p_tempMail.ByteArrHtmlBody != null)
                                {
                                    byte[] _BbodyHTML = p_tempMail.ByteArrHtmlBody;
                                    // A positive Internet code page picks the decoding; for
                                    // example, 65001 decodes as UTF-8. Zero or a negative value
                                    // falls back to Encoding.Default.
                                    if (p_tempMail.InternetCodepage > 0)
                                    {
                                        strData = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(_BbodyHTML);
                                    }
                                    else
                                    {
                                        strData = System.Text.Encoding.Default.GetString(_BbodyHTML);
                                    }

                                    // A charset declared in the HTML wins over the code page. The
                                    // name is taken from the text decoded above, and the same
                                    // bytes are then decoded again with it.
                                    if (strData.Contains("charset=") == true)
                                    {
                                        int startindex = strData.IndexOf("charset=");
                                        string incharstring = strData.Substring(startindex, (strData.Length - startindex));
                                        // The name runs from after "charset=" and an optional quote to the first quote,
                                        // space, semicolon, slash or ">".
                                        string finalCharSetName = System.Text.RegularExpressions.Regex.Match(incharstring, "^charset=[\"']?([^\"'\\s;/>]*)").Groups[1].Value;
                                        if (finalCharSetName.Contains("\""))
                                        {
                                            finalCharSetName = finalCharSetName.Replace("\"", "");
                                        }
                                        // For example, text containing charset="utf-8" gives the
                                        // name utf-8, and the bytes are decoded as UTF-8. An
                                        // unknown name makes GetEncoding throw; the catch below
                                        // handles it and the rest of this branch stays unset.
                                        strData = System.Text.Encoding.GetEncoding(finalCharSetName).GetString(_BbodyHTML);
                                    }
                                    // Cleaning runs on the decoded text, after the encoding
                                    // choice, so multi-byte characters are judged as characters
                                    // rather than as bytes.
                                    strData = m_regEx.Replace(strData, m_replacementString);
                                    p_objEWSWriter.Body = strData;
                                    // BodyType HTML is set after the string is assigned, so the
                                    // server stores the text as HTML.
                                    p_objEWSWriter.Body.BodyType = BodyType.HTML;
                                }

                            }
                            else if (!string.IsNullOrEmpty(p_tempMail.HTMLBody))
                            {
                                if (p_tempMail.HTMLBody != null)
                                {
                                    if (p_tempMail.ByteArrHtmlBody != null)
                                    {
                                        byte[] _BbodyHTML = p_tempMail.ByteArrHtmlBody;
                                        if (p_tempMail.InternetCodepage > 0)
                                        {
                                            strData = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(_BbodyHTML);
                                        }
                                        else
                                        {
                                            strData = System.Text.Encoding.Default.GetString(_BbodyHTML);
                                        }
                                        p_objEWSWriter.Body = m_regEx.Replace(strData, m_replacementString);
                                    }
                                    else
                                    {
                                        p_objEWSWriter.Body = m_regEx.Replace(p_tempMail.HTMLBody, m_replacementString);
                                    }
                                    p_objEWSWriter.Body.BodyType = BodyType.HTML;
                                }
                            }
                            else if (!string.IsNullOrEmpty(p_tempMail.RTFBody))
                            {
                                if (p_tempMail.RTFBody != null)
                                {
                                    if (p_tempMail.RTFBody != "")
                                    {
                                        System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                        MessagingHelper.MailManipulator writerobj = new MessagingHelper.MailManipulator();
                                        // The messaging helper converts the RTF to HTML. Its
                                        // result is assigned even when null, and only in that case
                                        // does the RichTextBox path below set plain text instead.
                                        string _strHtmlBody = writerobj.Convert_RTF_to_HTML_UsingAspose(p_tempMail.RTFBody);
                                        p_objEWSWriter.Body = _strHtmlBody;
                                        if (_strHtmlBody == null)
                                        {
                                            // The RichTextBox parses the cleaned RTF and exposes
                                            // its plain text. An empty result keeps the body that
                                            // was set above.
                                            rtb.Rtf = m_regEx.Replace(p_tempMail.RTFBody, m_replacementString);
                                            if (!string.IsNullOrEmpty(rtb.Text))
                                            {
                                                p_objEWSWriter.Body = rtb.Text;
                                            }
                                            rtb.Dispose();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                #region Text Body
                                if (p_tempMail.Body != null)
                                {
                                    if (p_tempMail.Body != "")
                                    {
                                        p_objEWSWriter.Body = m_regEx.Replace(p_tempMail.Body, m_replacementString);
                                    }
                                }
                                #endregion
                                //Invalid XML character removal -- sometimes body throws excpetions

                                if (!string.IsNullOrEmpty(p_tempMail.Body))
                                {
                                    // U+FFFE is not a valid XML character and EWS requests are
                                    // XML, so it is stripped from the text body before the save.
                                    if (p_objEWSWriter.Body.Text.Contains("\uFFFE"))
                                    {
                                        p_objEWSWriter.Body.Text = p_objEWSWriter.Body.Text.Replace("\uFFFE", "");
                                    }
                                }
                            }
                            #endregion
                            #region Category
                            if (!string.IsNullOrEmpty(p_tempMail.Categories))
                            {
                                //split if more than two categories was assigned
                                char[] categorySplit = { ',', ';' };
                                // Categories are split on ',' or ';' with empty parts dropped.
                                // Each part is trimmed and kept only if every character is a
                                // letter, digit, '_', space, '/' or '&'. For example, "Red;
                                // Follow-up" keeps "Red" and drops "Follow-up" for its hyphen.
                                string[] _MailCategories = p_tempMail.Categories.Split(categorySplit, StringSplitOptions.RemoveEmptyEntries);

                                p_objEWSWriter.Categories.Clear();
                                foreach (string _category in _MailCategories)
                                {
                                    string _strcategory = _category.Trim();
                                    bool isvalid = _strcategory.All(c => char.IsLetterOrDigit(c) || c.Equals('_') || c.Equals(' ') || c.Equals('/') || c.Equals('&'));
                                    _strcategory = m_regEx.Replace(_strcategory, m_replacementString);

                                    if (isvalid && !string.IsNullOrEmpty(_strcategory))
                                    {
                                        p_objEWSWriter.Categories.Add(_strcategory);
                                    }
                                }
                            }
                            #endregion
                            #endregion Mail.

                            }
                        catch (Exception e)
                        {
                            // A failure here, such as an unknown charset, is logged and the branch
                            // stops. Importance, sensitivity, read state, times and flag below are
                            // still set.
                            m_objLogFile.LogError("Office365Engine", "ConvertGenericEmailToEWSEmail", e);
                        }
                    }
                    else
                    {
                        // Without an EML file every field is set from the generic mail. The
                        // attachments are added below, since no MIME content carries them.
                        if (!string.IsNullOrEmpty(p_tempMail.SentOnBehalfOfEmailAddress))
                        {
                            p_objEWSWriter.From = new EmailAddress();
                            p_objEWSWriter.From.Address = m_regEx.Replace(p_tempMail.SentOnBehalfOfEmailAddress, m_replacementString);
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.SenderEmailAddress) || !string.IsNullOrEmpty(p_tempMail.SenderName))
                        {
                            p_objEWSWriter.Sender = new EmailAddress();
                            if (!string.IsNullOrEmpty(p_tempMail.SenderEmailAddress))
                            {
                                p_objEWSWriter.Sender.Address = m_regEx.Replace(p_tempMail.SenderEmailAddress, m_replacementString);
                            }
                            if (!string.IsNullOrEmpty(p_tempMail.SenderName))
                            {
                                p_objEWSWriter.Sender.Name = m_regEx.Replace(p_tempMail.SenderName, m_replacementString);
                            }
                        }
                        #region To Address Set
                        if (!string.IsNullOrEmpty(p_tempMail.To))
                        {
                            if (p_tempMail.To.Contains(";") == true || p_tempMail.To.Contains(",") == true)
                            {
                                string[] _to = p_tempMail.To.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string _Tocc in _to)
                                {
                                    p_objEWSWriter.ToRecipients.Add(m_regEx.Replace(_Tocc, m_replacementString));
                                }

                            }
                            else
                            {
                                p_objEWSWriter.ToRecipients.Add(m_regEx.Replace(p_tempMail.To, m_replacementString));
                            }
                        }
                        #endregion
                        #region CC Address Set
                        if (!string.IsNullOrEmpty(p_tempMail.CC))
                        {
                            if (p_tempMail.CC.Contains(";") == true || p_tempMail.CC.Contains(",") == true)
                            {
                                string[] _cc = p_tempMail.CC.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string _ccc in _cc)
                                {
                                    p_objEWSWriter.CcRecipients.Add(m_regEx.Replace(_ccc, m_replacementString));
                                }
                            }
                            else
                            {
                                p_objEWSWriter.CcRecipients.Add(m_regEx.Replace(p_tempMail.CC, m_replacementString));
                            }
                        }
                        #endregion
                        #region BCC Address Set
                        if (!string.IsNullOrEmpty(p_tempMail.BCC))
                        {
                            if (p_tempMail.BCC.Contains(";") == true || p_tempMail.BCC.Contains(",") == true)
                            {
                                string[] _bcc = p_tempMail.BCC.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string _bccc in _bcc)
                                {
                                    p_objEWSWriter.BccRecipients.Add(m_regEx.Replace(_bccc, m_replacementString));
                                }
                            }
                            else
                            {
                                p_objEWSWriter.BccRecipients.Add(m_regEx.Replace(p_tempMail.BCC, m_replacementString));
                            }
                        }
                        #endregion
                        #region Subject
                        if (!string.IsNullOrEmpty(p_tempMail.Subject))
                        {
                            p_objEWSWriter.Subject = m_regEx.Replace(p_tempMail.Subject, m_replacementString);
                        }
                        #endregion
                        #region From Address Set
                        // This runs after the sent-on-behalf block. When SenderName is set, From
                        // ends up holding only that name, and the address set above is replaced.
                        if (!string.IsNullOrEmpty(p_tempMail.SenderName))
                        {
                            p_objEWSWriter.From = new EmailAddress();
                            p_objEWSWriter.From.Name = m_regEx.Replace(p_tempMail.SenderName, m_replacementString);
                        }
                        #endregion
                        #region Category
                        if (!string.IsNullOrEmpty(p_tempMail.Categories))
                        {
                            //split if more than two categories was assigned
                            char[] categorySplit = { ',', ';' };
                            string[] _MailCategories = p_tempMail.Categories.Split(categorySplit, StringSplitOptions.RemoveEmptyEntries);

                            foreach (string _category in _MailCategories)
                            {
                                string _strcategory = _category.Trim();
                                bool isvalid = _strcategory.All(c => char.IsLetterOrDigit(c) || c.Equals('_') || c.Equals(' ') || c.Equals('/') || c.Equals('&'));
                                _strcategory = m_regEx.Replace(_strcategory, m_replacementString);

                                if (isvalid && !string.IsNullOrEmpty(_strcategory))
                                {
                                    p_objEWSWriter.Categories.Add(_strcategory);
                                }
                            }
                        }
                        #endregion
                        #region Body
                        // Same body order as the MIME branch, except that here an empty but
                        // non-null HTMLBody or RTFBody string still selects its branch.
                        if (p_tempMail.ByteArrHtmlBody != null)
                        {
                            if (p_tempMail.ByteArrHtmlBody != null)
                            {
                                byte[] _BbodyHTML = p_tempMail.ByteArrHtmlBody;
                                if (p_tempMail.InternetCodepage > 0)
                                {
                                    strData = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(_BbodyHTML);
                                }
                                else
                                {
                                    strData = System.Text.Encoding.Default.GetString(_BbodyHTML);
                                }

                                if (strData.Contains("charset=") == true)
                                {
                                    int startindex = strData.IndexOf("charset=");
                                    string incharstring = strData.Substring(startindex, (strData.Length - startindex));
                                    // The name runs from after "charset=" and an optional quote to the first quote,
                                    // space, semicolon, slash or ">".
                                    string finalCharSetName = System.Text.RegularExpressions.Regex.Match(incharstring, "^charset=[\"']?([^\"'\\s;/>]*)").Groups[1].Value;
                                    if (finalCharSetName.Contains("\""))
                                    {
                                        finalCharSetName = finalCharSetName.Replace("\"", "");
                                    }
                                    // In this branch an unknown charset name throws to the outer
                                    // catch. Attachments, importance, sensitivity, read state,
                                    // times and flag are then all left unset.
                                    strData = System.Text.Encoding.GetEncoding(finalCharSetName).GetString(_BbodyHTML);
                                }
                                strData = m_regEx.Replace(strData, m_replacementString);
                                p_objEWSWriter.Body = strData;
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                        }
                        else if (p_tempMail.HTMLBody != null)
                        {
                            if (p_tempMail.HTMLBody != null)
                            {
                                if (p_tempMail.ByteArrHtmlBody != null)
                                {
                                    byte[] _BbodyHTML = p_tempMail.ByteArrHtmlBody;
                                    if (p_tempMail.InternetCodepage > 0)
                                    {
                                        strData = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(_BbodyHTML);
                                    }
                                    else
                                    {
                                        strData = System.Text.Encoding.Default.GetString(_BbodyHTML);
                                    }

                                    p_objEWSWriter.Body = m_regEx.Replace(strData, m_replacementString);
                                }
                                else
                                {
                                    p_objEWSWriter.Body = m_regEx.Replace(p_tempMail.HTMLBody, m_replacementString);
                                }
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                        }
                        else if (p_tempMail.RTFBody != null)
                        {
                            if (p_tempMail.RTFBody != null)
                            {
                                if (p_tempMail.RTFBody != "")
                                {
                                    System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                    MessagingHelper.MailManipulator writerobj = new MessagingHelper.MailManipulator();
                                    string _strHtmlBody = writerobj.Convert_RTF_to_HTML_UsingAspose(p_tempMail.RTFBody);
                                    p_objEWSWriter.Body = _strHtmlBody;
                                    if (_strHtmlBody == null)
                                    {
                                        rtb.Rtf = m_regEx.Replace(p_tempMail.RTFBody, m_replacementString);
                                        if (!string.IsNullOrEmpty(rtb.Text))
                                        {
                                            p_objEWSWriter.Body = rtb.Text;
                                        }
                                        rtb.Dispose();
                                    }                                }

                            }
                        }
                        else
                        {
                            #region Text Body
                            if (p_tempMail.Body != null)
                            {
                                if (p_tempMail.Body != "")
                                {
                                    p_objEWSWriter.Body = m_regEx.Replace(p_tempMail.Body, m_replacementString);
                                }
                            }
                            #endregion
                            //Invalid XML character removal -- sometimes body throws excpetions
                            if (!string.IsNullOrEmpty(p_tempMail.Body))
                            {
                                if (p_objEWSWriter.Body.Text.Contains("\uFFFE")) 
                                {
                                    p_objEWSWriter.Body.Text = p_objEWSWriter.Body.Text.Replace("\uFFFE", "");
                                }
                            }
                        }
                        #endregion

                        #region Attachment
                        // Attachments are added only in this field-built branch. A list with no
                        // entries clears the collection instead.
                        if (p_tempMail.Attachments != null)
                        {
                            if (p_tempMail.Attachments.Count > 0)
                            {
                                p_objEWSWriter.Attachments.Clear();
                                foreach (TORTEZA.SysMessagingItems.Attachment _Attachment in p_tempMail.Attachments)
                                {
                                    try
                                    {
                                        if (_Attachment.IsEmbeded)
                                        {
                                       
                                            string _strTemppath = "";
                                            // The embedded message must be a Mail. Any other type
                                            // makes the cast throw, which is logged below and
                                            // skips only this attachment.
                                            var _msgtemp = (TORTEZA.SysMessagingItems.Mail)_Attachment.EmbeddedMessage;
                                            //Store the Nested attachment from the mail
                                            var writerobj = new MessagingHelper.MailManipulator();
                                            string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars()); //invalidChars contain individually, need to include Path invalid chars also
                                            for (int iCount = 0; iCount < invalidChars.Length; iCount++)    //invalidChars contain individually, need to include Path invalid chars also
                                            {
                                                char invalid = invalidChars[iCount];
                                                // Removes every invalid file-name and path character
                                                // from the attachment's FileName, changing it on the
                                                // source object. For example, "Re: Plan?" becomes
                                                // "Re Plan".
                                                _Attachment.FileName = _Attachment.FileName.Replace(invalid.ToString(), "");
                                            }
                                            // When the cleaned name has no extension, the
                                            // attachment's Extension is appended; "Re Plan" with
                                            // ".msg" becomes "Re Plan.msg".
                                            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)))
                                            {
                                                _strTemppath = _Attachment.FileName + _Attachment.Extension;
                                            }
                                            else
                                            {
                                                _strTemppath = _Attachment.FileName;
                                            }
                                            string _strTempEmbemmsgpath = "";
                                            byte[] FileBytes = null;
                                            // Only a lower-case ".eml" extension chooses EML
                                            // output. Any other extension, ".EML" included,
                                            // produces an MSG file.
                                            if (System.IO.Path.GetExtension(_strTemppath) == ".eml")
                                            {
                                                // A new GUID names each temp file, so nested
                                                // messages never overwrite one another.
                                                _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".eml";
                                                writerobj.convertEmailItemToEml(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                            }
                                            else
                                            {
                                                _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".msg";
                                                writerobj.convertEmailItemToMsg(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                            }

                                            // The attachment is added only if the converter
                                            // actually produced the file. Otherwise the embedded
                                            // message is left out without a log entry.
                                            if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                            {
                                                FileBytes = System.IO.File.ReadAllBytes(_strTempEmbemmsgpath);
                                                // The attachment is named by the cleaned file name,
                                                // not by the GUID temp name.
                                                p_objEWSWriter.Attachments.AddFileAttachment(_strTemppath, FileBytes);
                                                FileBytes = null;
                                            }
                                            try
                                            {
                                                if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                                {
                                                    // The temp file is removed right after its bytes are
                                                    // read, and a delete failure is ignored.
                                                    System.IO.File.Delete(_strTempEmbemmsgpath);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            //Common Binary
                                        }
                                        else
                                        {
                                            // Ordinary attachments need a name and at least one
                                            // byte; any other attachment is skipped without a log
                                            // entry.
                                            if (!string.IsNullOrEmpty(_Attachment.FileName) && _Attachment.AsArray != null && _Attachment.AsArray.Length != 0)
                                            {
                                                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)) && !string.IsNullOrEmpty(_Attachment.Extension))
                                                {
                                                    string extensionFile = _Attachment.FileName + _Attachment.Extension;
                                                    p_objEWSWriter.Attachments.AddFileAttachment(extensionFile, _Attachment.AsArray);
                                                }
                                                else
                                                {
                                                    p_objEWSWriter.Attachments.AddFileAttachment(_Attachment.FileName, _Attachment.AsArray);
                                                }
                                            }
                                        }

                                    }
                                    catch (Exception e)
                                    {
                                        m_objLogFile.LogError("Office365Engine", "ConvertGenericEmailToEWSEmailAttach in Mail", e);
                                    }
                                }
                            }
                            else
                            {
                                p_objEWSWriter.Attachments.Clear();
                            }
                        }
                        #endregion
                    }
                    #region Importantance
                    //Setting the Importance
                    if (p_tempMail.Importance >= 0 && p_tempMail.Importance < 3)
                    {
                        // Only values 0 to 2 enter the mapping. Anything else leaves the
                        // importance the object already has, which in the MIME branch is the
                        // parsed one.
                        switch (p_tempMail.Importance)
                        {
                            case (Int16)olImportance.olImportanceHigh:
                                p_objEWSWriter.Importance = Importance.High;
                                break;
                            case (Int16)olImportance.olImportanceNormal:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                            case (Int16)olImportance.olImportanceLow:
                                p_objEWSWriter.Importance = Importance.Low;
                                break;
                            default:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                        }
                    }
                    #endregion
                    #region Sensitivity
                    // Negative or unknown sensitivity values leave the property unset, so in the
                    // MIME branch the parsed value stays.
                    if (p_tempMail.Sensitivity >= 0)
                    {
                        switch (p_tempMail.Sensitivity)
                        {
                            case (Int16)OlSensitivity.olNormal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Normal;
                                break;
                            case (Int16)OlSensitivity.olPersonal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Personal;
                                break;
                            case (Int16)OlSensitivity.olPrivate:
                                p_objEWSWriter.Sensitivity = Sensitivity.Private;
                                break;
                            case (Int16)OlSensitivity.olConfidential:
                                p_objEWSWriter.Sensitivity = Sensitivity.Confidential;
                                break;
                            default:
                                break;
                        }
                    }
                    #endregion
                    #region Read
                    // The read state is always set: true unless the source mail is marked unread.
                    if (p_tempMail.UnRead)
                        p_objEWSWriter.IsRead = false;
                    else
                        p_objEWSWriter.IsRead = true;
                    #endregion
                    #region Advanced properties
                    if (p_tempMail.ReceivedDateTime > DateTime.MinValue)
                    {
                        // The received time is written through the extended property tagged 0x0E06
                        // as a UTC string. For example, 14:30:05 local time in a UTC+05:30 zone is
                        // written with the time part T09:00:05Z.
                        p_objEWSWriter.SetExtendedProperty(new ExtendedPropertyDefinition(0x0E06, MapiPropertyType.SystemTime), p_tempMail.ReceivedDateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                    }
                    if (p_tempMail.SentOn > DateTime.MinValue)
                    {
                        // The sent time goes into the tag 0x0039 in the same way, and a value
                        // equal to DateTime.MinValue is skipped.
                        p_objEWSWriter.SetExtendedProperty(new ExtendedPropertyDefinition(0x0039, MapiPropertyType.SystemTime), p_tempMail.SentOn.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                    }
                    // The integer property tagged 0x0E07 is set to 1 on every mail, whatever the
                    // source data holds.
                    p_objEWSWriter.SetExtendedProperty(new ExtendedPropertyDefinition(0x0E07, MapiPropertyType.Integer), "1");
                    #endregion
                    #region Mail Followup Migration
                    try
                    {
                        // A new Flag is always attached. Each flag field sits in its own try, so a
                        // failure in one leaves the others as already set.
                        p_objEWSWriter.Flag = new Flag();
                        if (p_tempMail.FlagStatus >= 0)
                        {
                            // Source status 1 maps to Complete and 2 to Flagged. Any other
                            // non-negative value gives NotFlagged, and a negative one leaves the
                            // new Flag as constructed.
                            switch (p_tempMail.FlagStatus)
                            {
                                case 1:
                                    p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.Complete;
                                    break;
                                case 2:
                                    p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.Flagged;
                                    break;
                                default:
                                    p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.NotFlagged;
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        if (p_tempMail.FlagDueBy > DateTime.MinValue)
                        {
                            p_objEWSWriter.Flag.DueDate = p_tempMail.FlagDueBy;
                        }
                    }
                    catch (Exception ex)
                    { }
                    try
                    {
                        if (p_tempMail.FlagStartBy > DateTime.MinValue)
                        {
                            p_objEWSWriter.Flag.StartDate = (DateTime)p_tempMail.FlagStartBy;
                        }
                    }
                    catch (Exception ex)
                    { }
                    #endregion
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", "ConvertGenericEmailToEWSEmail", e);
            }
            #endregion
            // Returned even after a logged failure, so the return value alone does not show
            // whether the conversion was complete.
            return p_objEWSWriter;
        }
        //Get Contact EWS from the Generic Contact holder class.
        internal Contact ConvertContactToEWSContact(TORTEZA.SysMessagingItems.ContactItem f_sysContactItem, ExchangeService p_objExchangeService)
        {
            #region defining local Variables
            string _strLogFunName = "ConvertContactToEWSContact";
            #endregion
            #region try catch block
            // The Contact is created before the try and is always returned, so a failure part-way
            // still gives addItem a partly filled contact to save.
            Contact p_objEWSWriter = new Contact(p_objExchangeService); //Generic email message of the wrapper
            try
            {
                if (f_sysContactItem != null)
                {
                    #region HTMLBody
                    try
                    {
                        // Body order: the HTML string, then RTF converted to HTML, then
                        // RichTextBox plain text, then the plain body. A failure in this block is
                        // ignored and the contact is built without a body.
                        if (f_sysContactItem.HTMLBody != null)
                        {
                            p_objEWSWriter.Body = m_regEx.Replace(f_sysContactItem.HTMLBody, m_replacementString);
                        }
                        else if (f_sysContactItem.RTFBody != null)
                        {
                            var writerObj = new MessagingHelper.MailManipulator();
                            string _strHTMLCont = writerObj.Convert_RTF_to_HTML_UsingAspose(f_sysContactItem.RTFBody);
                            if (!string.IsNullOrEmpty(_strHTMLCont))
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(_strHTMLCont, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                            else
                            {
                                System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                rtb.Rtf = m_regEx.Replace(f_sysContactItem.RTFBody, m_replacementString);
                                p_objEWSWriter.Body = rtb.Text;
                                rtb.Dispose();
                            }

                        }
                        else if (f_sysContactItem.Body != null)
                        {
                            if (f_sysContactItem.Body != "")
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(f_sysContactItem.Body, m_replacementString);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                    #region Address Handling
                    // The business, home and other address entries are always assigned, even when
                    // every part of them is empty.
                    PhysicalAddressEntry _BusinessPhysicalAddress = new PhysicalAddressEntry();
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessAddressCity))
                    {
                        _BusinessPhysicalAddress.City = m_regEx.Replace(f_sysContactItem.BusinessAddressCity, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessAddressState))
                    {
                        _BusinessPhysicalAddress.State = m_regEx.Replace(f_sysContactItem.BusinessAddressState, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessAddressStreet))
                    {
                        _BusinessPhysicalAddress.Street = m_regEx.Replace(f_sysContactItem.BusinessAddressStreet, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessAddressPostalCode))
                    {
                        _BusinessPhysicalAddress.PostalCode = m_regEx.Replace(f_sysContactItem.BusinessAddressPostalCode, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessAddressCountry))
                    {
                        _BusinessPhysicalAddress.CountryOrRegion = m_regEx.Replace(f_sysContactItem.BusinessAddressCountry, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessHomePage))
                    {
                        p_objEWSWriter.BusinessHomePage = m_regEx.Replace(f_sysContactItem.BusinessHomePage, m_replacementString);
                    }

                    p_objEWSWriter.PhysicalAddresses[PhysicalAddressKey.Business] = _BusinessPhysicalAddress;

                    PhysicalAddressEntry _HomePhysicalAddress = new PhysicalAddressEntry();
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeAddressCity))
                    {
                        _HomePhysicalAddress.City = m_regEx.Replace(f_sysContactItem.HomeAddressCity, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeAddressState))
                    {
                        _HomePhysicalAddress.State = m_regEx.Replace(f_sysContactItem.HomeAddressState, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeAddressStreet))
                    {
                        _HomePhysicalAddress.Street = m_regEx.Replace(f_sysContactItem.HomeAddressStreet, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeAddressPostalCode))
                    {
                        _HomePhysicalAddress.PostalCode = m_regEx.Replace(f_sysContactItem.HomeAddressPostalCode, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeAddressCountry))
                    {
                        _HomePhysicalAddress.CountryOrRegion = m_regEx.Replace(f_sysContactItem.HomeAddressCountry, m_replacementString);
                    }
                    p_objEWSWriter.PhysicalAddresses[PhysicalAddressKey.Home] = _HomePhysicalAddress;

                    PhysicalAddressEntry _OtherPhysicalAddress = new PhysicalAddressEntry();
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherAddressCity))
                    {
                        _OtherPhysicalAddress.City = m_regEx.Replace(f_sysContactItem.OtherAddressCity, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherAddressState))
                    {
                        _OtherPhysicalAddress.State = m_regEx.Replace(f_sysContactItem.OtherAddressState, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherAddressStreet))
                    {
                        _OtherPhysicalAddress.Street = m_regEx.Replace(f_sysContactItem.OtherAddressStreet, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherAddressPostalCode))
                    {
                        _OtherPhysicalAddress.PostalCode = m_regEx.Replace(f_sysContactItem.OtherAddressPostalCode, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherAddressCountry))
                    {
                        _OtherPhysicalAddress.CountryOrRegion = m_regEx.Replace(f_sysContactItem.OtherAddressCountry, m_replacementString);
                    }
                    p_objEWSWriter.PhysicalAddresses[PhysicalAddressKey.Other] = _OtherPhysicalAddress;

                    #endregion
                    //Getting importance from the Contact
                    switch (f_sysContactItem.Importance)
                    {
                        case (Int16)olImportance.olImportanceHigh:
                            p_objEWSWriter.Importance = Importance.High;
                            break;
                        case (Int16)olImportance.olImportanceLow:
                            p_objEWSWriter.Importance = Importance.Low;
                            break;
                        case (Int16)olImportance.olImportanceNormal:
                            p_objEWSWriter.Importance = Importance.Normal;
                            break;
                        default:
                            p_objEWSWriter.Importance = Importance.Normal;
                            break;
                    }
                    #region Instant Messgaing
                    if (!string.IsNullOrEmpty(f_sysContactItem.IMAddress))
                    {
                        // Only the first instant-messaging slot is filled.
                        p_objEWSWriter.ImAddresses[ImAddressKey.ImAddress1] = m_regEx.Replace(f_sysContactItem.IMAddress, m_replacementString);
                    }
                    #endregion
                    #region Job Title
                    if (!string.IsNullOrEmpty(f_sysContactItem.JobTitle))
                    {
                        p_objEWSWriter.JobTitle = m_regEx.Replace(f_sysContactItem.JobTitle, m_replacementString);
                    }
                    #endregion
                    #region Manger Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.ManagerName))
                    {
                        p_objEWSWriter.Manager = m_regEx.Replace(f_sysContactItem.ManagerName, m_replacementString);
                    }
                    #endregion
                    #region Suffix 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Suffix))
                    {
                        // Suffix, hobby, personal home page and title are written through extended
                        // property tags rather than typed properties.
                        ExtendedPropertyDefinition _oriSuffix = new ExtendedPropertyDefinition(0x3A05, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriSuffix, m_regEx.Replace(f_sysContactItem.Suffix, m_replacementString));
                    }
                    #endregion
                    #region First Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.FirstName))
                    {
                        p_objEWSWriter.GivenName = m_regEx.Replace(f_sysContactItem.FirstName, m_replacementString);
                    }
                    #endregion
                    #region Last Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.LastName))
                    {
                        p_objEWSWriter.Surname = m_regEx.Replace(f_sysContactItem.LastName, m_replacementString);
                    }
                    #endregion
                    #region Middle Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.MiddleName))
                    {
                        p_objEWSWriter.MiddleName = m_regEx.Replace(f_sysContactItem.MiddleName, m_replacementString);
                    }
                    #endregion
                    #region NickName 
                    if (!string.IsNullOrEmpty(f_sysContactItem.NickName))
                    {
                        p_objEWSWriter.NickName = m_regEx.Replace(f_sysContactItem.NickName, m_replacementString);
                    }
                    #endregion
                    #region File As 
                    if (!string.IsNullOrEmpty(f_sysContactItem.FileAs))
                    {
                        p_objEWSWriter.FileAs = m_regEx.Replace(f_sysContactItem.FileAs, m_replacementString);
                    }
                    #endregion
                    #region Department 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Department))
                    {
                        p_objEWSWriter.Department = m_regEx.Replace(f_sysContactItem.Department, m_replacementString);
                    }
                    #endregion
                    #region Manger Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.ManagerName))
                    {
                        p_objEWSWriter.Manager = m_regEx.Replace(f_sysContactItem.ManagerName, m_replacementString);
                    }
                    #endregion
                    #region Wife Name 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Spouse))
                    {
                        p_objEWSWriter.SpouseName = m_regEx.Replace(f_sysContactItem.Spouse, m_replacementString);
                    }
                    #endregion
                    #region Office Location 
                    if (!string.IsNullOrEmpty(f_sysContactItem.OfficeLocation))
                    {
                        p_objEWSWriter.OfficeLocation = m_regEx.Replace(f_sysContactItem.OfficeLocation, m_replacementString);
                    }
                    #endregion
                    #region Hobby 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Hobby))
                    {
                        ExtendedPropertyDefinition _oriHobby = new ExtendedPropertyDefinition(0x3A43, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriHobby, m_regEx.Replace(f_sysContactItem.Hobby, m_replacementString));
                    }
                    #endregion
                    #region Location 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Location))
                    {
                        // Location and school are named properties within their property sets,
                        // identified by the numeric ids given.
                        ExtendedPropertyDefinition _oriLocation = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Appointment, 0x8208, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriLocation, m_regEx.Replace(f_sysContactItem.Location, m_replacementString));
                    }
                    #endregion 
                    #region School 
                    if (!string.IsNullOrEmpty(f_sysContactItem.School))
                    {
                        ExtendedPropertyDefinition _oriSchool = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Address, 0x80E9, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriSchool, m_regEx.Replace(f_sysContactItem.School, m_replacementString));
                    }
                    #endregion
                    #region Personal Home Page 
                    if (!string.IsNullOrEmpty(f_sysContactItem.PersonalHomePage))
                    {
                        ExtendedPropertyDefinition _oriPersonalHomePage = new ExtendedPropertyDefinition(0x3A50, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriPersonalHomePage, m_regEx.Replace(f_sysContactItem.PersonalHomePage, m_replacementString));
                    }
                    #endregion
                    #region Title
                    if (!string.IsNullOrEmpty(f_sysContactItem.Title))
                    {
                        ExtendedPropertyDefinition _oriTitle = new ExtendedPropertyDefinition(0x3A45, MapiPropertyType.String);
                        p_objEWSWriter.SetExtendedProperty(_oriTitle, m_regEx.Replace(f_sysContactItem.Title, m_replacementString));
                    }
                    #endregion
                    #region Profession
                    if (!string.IsNullOrEmpty(f_sysContactItem.Profession))
                    {
                        p_objEWSWriter.Profession = m_regEx.Replace(f_sysContactItem.Profession, m_replacementString);
                    }
                    #endregion
                    #region Birthdate 
                    // Both DateTime.MinValue and DateTime.MaxValue mean that there is no birthday.
                    if (f_sysContactItem.Birthday != DateTime.MaxValue && f_sysContactItem.Birthday != DateTime.MinValue)
                    {
                        try
                        {
                            DateTime utcDateTime = f_sysContactItem.Birthday.ToUniversalTime();
                            TimeSpan fTimeSpan = (f_sysContactItem.Birthday - utcDateTime);
                            // For a value not marked UTC, Birthday minus its UTC form equals the
                            // local UTC offset, and that offset is added. In a UTC+02:00 zone a
                            // midnight birthday becomes 02:00 the same day; in a UTC-05:00 zone it
                            // becomes 19:00 the day before.
                            p_objEWSWriter.Birthday = f_sysContactItem.Birthday.Add(fTimeSpan);
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                    #region Anniversary 
                    if (f_sysContactItem.Anniversary != DateTime.MaxValue && f_sysContactItem.Anniversary != DateTime.MinValue)
                    {
                        try
                        {
                            DateTime utcDateTime = f_sysContactItem.Anniversary.ToUniversalTime();
                            TimeSpan fTimeSpan = (f_sysContactItem.Anniversary - utcDateTime);
                            // The anniversary gets the same offset shift, and any failure leaves
                            // it unset.
                            p_objEWSWriter.WeddingAnniversary = f_sysContactItem.Anniversary.Add(fTimeSpan);
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                    #region PhoneNumbers
                    // Phone numbers are copied without the regex cleaning applied to the text
                    // fields.
                    if (!string.IsNullOrEmpty(f_sysContactItem.AssistantTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.AssistantPhone] = (f_sysContactItem.AssistantTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessFaxNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.BusinessFax] = (f_sysContactItem.BusinessFaxNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.BusinessPhone] = (f_sysContactItem.BusinessTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Business2TelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = (f_sysContactItem.Business2TelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.CallbackTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.Callback] = (f_sysContactItem.CallbackTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.CarTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.CarPhone] = (f_sysContactItem.CarTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.CompanyMainTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.CompanyMainPhone] = (f_sysContactItem.CompanyMainTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeFaxNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.HomeFax] = (f_sysContactItem.HomeFaxNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.HomePhone] = (f_sysContactItem.HomeTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Home2TelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.HomePhone2] = (f_sysContactItem.Home2TelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.ISDNNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.Isdn] = (f_sysContactItem.ISDNNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.MobileTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.MobilePhone] = (f_sysContactItem.MobileTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherFaxNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.OtherFax] = (f_sysContactItem.OtherFaxNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.OtherTelephone] = (f_sysContactItem.OtherTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.PagerNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.Pager] = (f_sysContactItem.PagerNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.PrimaryTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.PrimaryPhone] = (f_sysContactItem.PrimaryTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.RadioTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.RadioPhone] = (f_sysContactItem.RadioTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.TelexNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.Telex] = (f_sysContactItem.TelexNumber);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.TTYTDDTelephoneNumber))
                    {
                        p_objEWSWriter.PhoneNumbers[PhoneNumberKey.TtyTddPhone] = (f_sysContactItem.TTYTDDTelephoneNumber);
                    }
                    #endregion

                    #region CompanyName
                    if (!string.IsNullOrEmpty(f_sysContactItem.CompanyName))
                    {
                        p_objEWSWriter.CompanyName = m_regEx.Replace(f_sysContactItem.CompanyName, m_replacementString);
                    }
                    #endregion
                    #region AssistantName
                    if (!string.IsNullOrEmpty(f_sysContactItem.AssistantName))
                    {
                        p_objEWSWriter.AssistantName = m_regEx.Replace(f_sysContactItem.AssistantName, m_replacementString);
                    }
                    #endregion
                    #region EMAIL1
                    EmailAddress add1 = new EmailAddress();
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email1Address))
                    {
                        add1.Address = m_regEx.Replace(f_sysContactItem.Email1Address, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email1DisplayName))
                    {
                        add1.Name = m_regEx.Replace(f_sysContactItem.Email1DisplayName, m_replacementString);
                    }
                    if (add1 != null)
                    {
                        // An address entry is stored only when it has an address; a display name
                        // on its own is dropped.
                        if (!string.IsNullOrEmpty(add1.Address))
                        {
                            p_objEWSWriter.EmailAddresses[EmailAddressKey.EmailAddress1] = add1;
                        }
                    }

                    #endregion
                    #region EMAIL2
                    EmailAddress add2 = new EmailAddress();
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email2Address))
                    {
                        add2.Address = m_regEx.Replace(f_sysContactItem.Email2Address, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email2DisplayName))
                    {
                        add2.Name = m_regEx.Replace(f_sysContactItem.Email2DisplayName, m_replacementString);
                    }
                    if (add2 != null)
                    {
                        if (!string.IsNullOrEmpty(add2.Address))
                        {
                            p_objEWSWriter.EmailAddresses[EmailAddressKey.EmailAddress2] = add2;
                        }
                    }
                    #endregion

                    #region EMAIL3
                    EmailAddress add3 = new EmailAddress();
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email3Address))
                    {
                        add3.Address = m_regEx.Replace(f_sysContactItem.Email3Address, m_replacementString);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email3DisplayName))
                    {
                        add3.Name = m_regEx.Replace(f_sysContactItem.Email3DisplayName, m_replacementString);
                    }
                    if (add3 != null)
                    {
                        if (!string.IsNullOrEmpty(add3.Address))
                        {
                            p_objEWSWriter.EmailAddresses[EmailAddressKey.EmailAddress3] = add3;
                        }
                    }
                    #endregion

                    #region Children
                    if (!string.IsNullOrEmpty(f_sysContactItem.Children))
                    {
                        char[] seperater = { ';', ',' };
                        // Children and companies are split on ';' or ',' with empty parts dropped.
                        // Each part is cleaned but not trimmed.
                        string[] _Children = f_sysContactItem.Children.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string _child in _Children)
                        {
                            p_objEWSWriter.Children.Add(m_regEx.Replace(_child, m_replacementString));
                        }
                    }
                    #endregion
                    #region Companies 
                    if (!string.IsNullOrEmpty(f_sysContactItem.Companies))
                    {
                        char[] seperater = { ';', ',' };
                        string[] _Companies = f_sysContactItem.Companies.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string _Company in _Companies)
                        {
                            p_objEWSWriter.Companies.Add(m_regEx.Replace(_Company, m_replacementString));
                        }
                    }
                    #endregion
                    #region Attachments Migration

                    //Store the Attachment from the contact
                    if (f_sysContactItem.Attachments != null)
                    {
                        if (f_sysContactItem.Attachments.Count > 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment _Attachment in f_sysContactItem.Attachments)
                            {
                                try
                                {
                                    if (_Attachment.IsEmbeded)
                                    {
                                  
                                        string _strTemppath = "";
                                        var _msgtemp = (TORTEZA.SysMessagingItems.Mail)_Attachment.EmbeddedMessage;
                                        //Store the Nested attachment from the mail
                                        var writerobj = new MessagingHelper.MailManipulator();
                                        string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars()); //invalidChars contain individually, need to include Path invalid chars also
                                        for (int iCount = 0; iCount < invalidChars.Length; iCount++)    //invalidChars contain individually, need to include Path invalid chars also
                                        {
                                            char invalid = invalidChars[iCount];
                                            _Attachment.FileName = _Attachment.FileName.Replace(invalid.ToString(), "");
                                        }
                                        if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)))
                                        {
                                            _strTemppath = _Attachment.FileName + _Attachment.Extension;
                                        }
                                        else
                                        {
                                            _strTemppath = _Attachment.FileName;
                                        }
                                        string _strTempEmbemmsgpath = "";
                                        byte[] FileBytes = null;
                                        if (System.IO.Path.GetExtension(_strTemppath) == ".eml")
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".eml";
                                            writerobj.convertEmailItemToEml(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }
                                        else
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".msg";
                                            writerobj.convertEmailItemToMsg(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }

                                        if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                        {
                                            FileBytes = System.IO.File.ReadAllBytes(_strTempEmbemmsgpath);
                                            p_objEWSWriter.Attachments.AddFileAttachment(_strTemppath, FileBytes);
                                            FileBytes = null;
                                        }
                                        try
                                        {
                                            if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                            {
                                                System.IO.File.Delete(_strTempEmbemmsgpath);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        //Common Binary
                                    }
                                    else if (_Attachment.AttachmentContactPhoto)
                                    {
                                        // A contact-photo attachment becomes the contact picture
                                        // instead of an ordinary attachment.
                                        p_objEWSWriter.SetContactPicture(_Attachment.AsArray);
                                    }
                                    else
                                    {
                                        // Unlike mail, ordinary contact attachments are added
                                        // without checking for a name or data. An error is logged
                                        // and skips only that attachment.
                                        if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)) && !string.IsNullOrEmpty(_Attachment.Extension))
                                        {
                                            string extensionFile = _Attachment.FileName + _Attachment.Extension;
                                            p_objEWSWriter.Attachments.AddFileAttachment(extensionFile, _Attachment.AsArray);
                                        }
                                        else
                                        {
                                            p_objEWSWriter.Attachments.AddFileAttachment(_Attachment.FileName, _Attachment.AsArray);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName + "Attach in Contact", e);
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return p_objEWSWriter;
        }
        //Creates the EWS ContactGroup fro GenericDL
        internal ContactGroup ConvertDistListToEWSContactGroup(TORTEZA.SysMessagingItems.DistListItem p_sysDistListItem, ExchangeService p_objExchangeService)
        {
            #region declaring variable
            string _strLogFunName = "ConvertContactToEWSContact";
            #endregion
            #region try catch block
            // Always returned, possibly partly filled; a null source gives an empty group.
            ContactGroup p_objEWSWriter = new ContactGroup(p_objExchangeService); //Generic email message of the wrapper
            try
            {
                if (p_sysDistListItem != null)
                {
                    #region Display Name
                    if (!string.IsNullOrEmpty(p_sysDistListItem.DLName))
                    {
                        p_objEWSWriter.DisplayName = m_regEx.Replace(p_sysDistListItem.DLName, m_replacementString);
                    }
                    #endregion
                    #region BODY
                    // Body order: HTML, then RTF converted to HTML, then RichTextBox plain text,
                    // then the plain body. An empty string selects its branch and sets no body,
                    // without trying the next source.
                    if (p_sysDistListItem.HTMLBody != null)
                    {
                        if (p_sysDistListItem.HTMLBody != "")
                        {
                            p_objEWSWriter.Body = m_regEx.Replace(p_sysDistListItem.HTMLBody, m_replacementString);
                            p_objEWSWriter.Body.BodyType = BodyType.HTML;
                        }
                    }
                    else if (p_sysDistListItem.RTFBody != null)
                    {
                        if (p_sysDistListItem.RTFBody != "")
                        {
                            MessagingHelper.MailManipulator writerobj = new MessagingHelper.MailManipulator();
                            string _strHtmlBody = writerobj.Convert_RTF_to_HTML_UsingAspose(p_sysDistListItem.RTFBody);
                            if (!string.IsNullOrEmpty(_strHtmlBody))
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(_strHtmlBody, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                            else
                            {
                                System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                rtb.Rtf = m_regEx.Replace(p_sysDistListItem.RTFBody, m_replacementString);
                                p_objEWSWriter.Body = rtb.Text;
                                rtb.Dispose();
                            }
                        }
                    }
                    else if (p_sysDistListItem.Body != null)
                    {
                        if (p_sysDistListItem.Body != "")
                        {
                            p_objEWSWriter.Body = m_regEx.Replace(p_sysDistListItem.Body, m_replacementString);
                            p_objEWSWriter.Body.BodyType = BodyType.Text;
                        }
                    }
                    #endregion
                    #region To ADD
                    try
                    {
                        if (p_sysDistListItem.Subject != null)
                        {
                            if (p_sysDistListItem.Subject != "")
                            {
                                p_objEWSWriter.Subject = p_sysDistListItem.DLName;
                            }
                        }
                    }
                    catch (Exception e) { }
                    #endregion
                    #region MemberS
                    //colleect the member to list, single name with different addresses
                    if (p_sysDistListItem.Members != null)
                    {
                        foreach (TORTEZA.SysMessagingItems.DistListEntry m_sysmemberItem in p_sysDistListItem.Members)
                        {
                            GroupMember member = null;
                            // Members need both a name and an e-mail id; a member missing either
                            // is skipped.
                            if (!string.IsNullOrEmpty(m_sysmemberItem.Name) && !string.IsNullOrEmpty(m_sysmemberItem.EmailID))
                            {
                                member = new GroupMember(m_regEx.Replace(m_sysmemberItem.Name, m_replacementString), m_regEx.Replace(m_sysmemberItem.EmailID, m_replacementString));
                                p_objEWSWriter.Members.Add(member);
                            }
                        }
                    }
                    #endregion
                    #region Category
                    if (p_sysDistListItem.Categories != null)
                    {
                        //split if more than two categories was assigned
                        if (p_sysDistListItem.Categories.Contains(','))
                        {
                            // Commas are replaced by semicolons on the source item itself, so the
                            // conversion changes the source's Categories text.
                            p_sysDistListItem.Categories = p_sysDistListItem.Categories.Replace(',', ';');
                        }
                        string[] _contactCategories = p_sysDistListItem.Categories.Split(';');
                        foreach (string _category in _contactCategories)
                        {
                            if (!string.IsNullOrEmpty(_category))
                            {
                                string _strcategory = _category.Trim();
                                // Unlike mail categories, no character filter is applied here.
                                // Each non-empty part is trimmed and then cleaned by the regex.
                                p_objEWSWriter.Categories.Add(m_regEx.Replace(_strcategory, m_replacementString));
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return p_objEWSWriter;
        }
        //Get the Calendar EWS from the Generic Calendar Class
        internal Appointment ConvertCalendarTOEWSCalendar(TORTEZA.SysMessagingItems.AppointmentItem p_sysAppointmentItem, ExchangeService p_objExchangeService)
        {
            #region piblic declaring variable
            string _strLogFunName = "ConvertCalendarTOEWSCalendar";
            #endregion
            #region try catch block
            // Created before the try and always returned, so a failure part-way gives a partly
            // filled appointment.
            Appointment p_objEWSWriter = new Appointment(p_objExchangeService);
            try
            {
                #region Body
                if (p_sysAppointmentItem != null)
                {
                    try
                    {
                        if (p_sysAppointmentItem.HTMLBody != null)
                        {
                            if (p_sysAppointmentItem.HTMLBody != "")
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(p_sysAppointmentItem.HTMLBody, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                        }
                        else if (p_sysAppointmentItem.RTFBody != null)
                        {
                            if (p_sysAppointmentItem.RTFBody != "")
                            {
                                MessagingHelper.MailManipulator writerobj = new MessagingHelper.MailManipulator();
                                string _strHtmlBody = writerobj.Convert_RTF_to_HTML_UsingAspose(p_sysAppointmentItem.RTFBody);
                                if (!string.IsNullOrEmpty(_strHtmlBody))
                                {
                                    p_objEWSWriter.Body = m_regEx.Replace(_strHtmlBody, m_replacementString);
                                    p_objEWSWriter.Body.BodyType = BodyType.HTML;
                                }
                                else
                                {
                                    System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                    rtb.Rtf = m_regEx.Replace(p_sysAppointmentItem.RTFBody, m_replacementString);
                                    p_objEWSWriter.Body = rtb.Text;
                                    rtb.Dispose();
                                }
                            }
                        }
                        else if (p_sysAppointmentItem.Body != null)
                        {
                            if (p_sysAppointmentItem.Body != "")
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(p_sysAppointmentItem.Body, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.Text;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion
                #region Date/Time
                if (p_sysAppointmentItem != null)
                {
                    // Start is copied only when it lies strictly between DateTime.MinValue and
                    // DateTime.MaxValue.
                    if (p_sysAppointmentItem.Start > DateTime.MinValue && p_sysAppointmentItem.Start < DateTime.MaxValue)
                    {
                        if (p_sysAppointmentItem.AllDayEvent == true)
                        {
                            // For all-day items the hours, minutes and seconds are subtracted; a
                            // start at 09:15:30 becomes 00:00:00 the same day. The source item's
                            // Start is changed as well.
                            TimeSpan _TimeSpan = new TimeSpan(p_sysAppointmentItem.Start.Hour, p_sysAppointmentItem.Start.Minute, p_sysAppointmentItem.Start.Second);
                            p_sysAppointmentItem.Start = p_sysAppointmentItem.Start.Subtract(_TimeSpan);
                            p_objEWSWriter.Start = p_sysAppointmentItem.Start;
                        }
                        else
                        {
                            p_objEWSWriter.Start = p_sysAppointmentItem.Start;
                        }
                    }

                    if (p_sysAppointmentItem.End > DateTime.MinValue && p_sysAppointmentItem.End < DateTime.MaxValue)
                    {
                        if (p_sysAppointmentItem.AllDayEvent == true)
                        {
                            // All-day ends keep only the date part, so 10:00 becomes 00:00 the
                            // same day.
                            p_objEWSWriter.End = p_sysAppointmentItem.End.Date;
                        }
                        else
                        {
                            p_objEWSWriter.End = p_sysAppointmentItem.End;
                        }
                    }
                }
                #endregion
                #region Attachments
                //Store the Nested attachment if any
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.IsRecurring == true)
                    {
                        Recurrence oReccur = setRecurrenceForAppointment(p_sysAppointmentItem);
                        // A null recurrence, which setRecurrenceForAppointment returns after an
                        // error, leaves the appointment non-recurring.
                        if (oReccur != null)
                        {
                            p_objEWSWriter.Recurrence = oReccur;
                        }
                    }

                    if (p_sysAppointmentItem.Attachments != null)
                    {
                        if (p_sysAppointmentItem.Attachments.Count > 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment _Attachment in p_sysAppointmentItem.Attachments)
                            {
                                try
                                {
                                    if (_Attachment.IsEmbeded)
                                    {
                                  
                                        string _strTemppath = "";
                                        var _msgtemp = (TORTEZA.SysMessagingItems.Mail)_Attachment.EmbeddedMessage;
                                        //Store the Nested attachment from the mail
                                        var writerobj = new MessagingHelper.MailManipulator();
                                        string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars()); //invalidChars contain individually, need to include Path invalid chars also
                                        for (int iCount = 0; iCount < invalidChars.Length; iCount++)    //invalidChars contain individually, need to include Path invalid chars also
                                        {
                                            char invalid = invalidChars[iCount];
                                            _Attachment.FileName = _Attachment.FileName.Replace(invalid.ToString(), "");
                                        }
                                        if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)))
                                        {
                                            _strTemppath = _Attachment.FileName + _Attachment.Extension;
                                        }
                                        else
                                        {
                                            _strTemppath = _Attachment.FileName;
                                        }
                                        string _strTempEmbemmsgpath = "";
                                        byte[] FileBytes = null;
                                        if (System.IO.Path.GetExtension(_strTemppath) == ".eml")
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".eml";
                                            writerobj.convertEmailItemToEml(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }
                                        else
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".msg";
                                            writerobj.convertEmailItemToMsg(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }

                                        if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                        {
                                            FileBytes = System.IO.File.ReadAllBytes(_strTempEmbemmsgpath);
                                            p_objEWSWriter.Attachments.AddFileAttachment(_strTemppath, FileBytes);
                                            FileBytes = null;
                                        }
                                        try
                                        {
                                            if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                            {
                                                System.IO.File.Delete(_strTempEmbemmsgpath);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        //Common Binary
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(_Attachment.FileName) && _Attachment.AsArray != null && _Attachment.AsArray.Length != 0)
                                        {
                                            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)) && !string.IsNullOrEmpty(_Attachment.Extension))
                                            {
                                                string extensionFile = _Attachment.FileName + _Attachment.Extension;
                                                p_objEWSWriter.Attachments.AddFileAttachment(extensionFile, _Attachment.AsArray);
                                            }
                                            else
                                            {
                                                p_objEWSWriter.Attachments.AddFileAttachment(_Attachment.FileName, _Attachment.AsArray);
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName + "Attach in Calender" , e);
                                }
                            }
                        }
                    }
                }
                #endregion
                #region Subject
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.Subject != null)
                    {
                        if (p_sysAppointmentItem.Subject != "")
                        {
                            p_objEWSWriter.Subject = m_regEx.Replace(p_sysAppointmentItem.Subject, m_replacementString);
                        }
                    }
                }
                #endregion
                #region Location
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.Location != null)
                    {
                        if (p_sysAppointmentItem.Location != "")
                        {
                            p_objEWSWriter.Location = m_regEx.Replace(p_sysAppointmentItem.Location, m_replacementString);
                        }
                    }
                }
                #endregion
                #region Reminder
                if (p_sysAppointmentItem != null)
                {
                    // IsReminderSet is always copied. Minutes and due time are copied only when a
                    // reminder is set, and the due time only when it is neither MinValue nor
                    // MaxValue.
                    p_objEWSWriter.IsReminderSet = p_sysAppointmentItem.ReminderSet;
                    if (p_sysAppointmentItem.ReminderSet)
                    {
                        p_objEWSWriter.ReminderMinutesBeforeStart = p_sysAppointmentItem.ReminderMinutesBeforeStart;
                        if (DateTime.MinValue != p_sysAppointmentItem.ReminderTime && DateTime.MaxValue != p_sysAppointmentItem.ReminderTime)
                        {
                            p_objEWSWriter.ReminderDueBy = p_sysAppointmentItem.ReminderTime;
                        }
                    }
                }
                #endregion
                #region Miscellenous Time zones
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.StartTimeZone != null)
                    {
                        // Only whether the source carries a zone matters; the local machine's zone
                        // is assigned either way.
                        p_objEWSWriter.StartTimeZone = TimeZoneInfo.Local;
                    }
                    if (p_sysAppointmentItem.EndTimeZone != null)
                    {
                        p_objEWSWriter.EndTimeZone = TimeZoneInfo.Local;
                    }
                }

                #endregion
                #region Busy Status -- FreeBusy Status
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.BusyStatus >= 0)
                    {
                        // Unknown non-negative values map to Free, and negative ones leave the
                        // default.
                        switch (p_sysAppointmentItem.BusyStatus)
                        {
                            case (Int16)OlBusyStatus.olFree:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.Free;
                                break;
                            case (Int16)OlBusyStatus.olTentative:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.Tentative;
                                break;
                            case (Int16)OlBusyStatus.olBusy:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.Busy;
                                break;
                            case (Int16)OlBusyStatus.olOutOfOffice:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.OOF;
                                break;
                            case (Int16)OlBusyStatus.olWorkingElsewhere:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.WorkingElsewhere;
                                break;
                            case (Int16)OlBusyStatus.olNoData:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.NoData;
                                break;
                            default:
                                p_objEWSWriter.LegacyFreeBusyStatus = LegacyFreeBusyStatus.Free;
                                break;
                        }
                    }
                }
                #endregion
                #region Importance
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.Importance >= 0 && p_sysAppointmentItem.Importance < 3)
                    {
                        switch (p_sysAppointmentItem.Importance)
                        {
                            case (Int16)olImportance.olImportanceHigh:
                                p_objEWSWriter.Importance = Importance.High;
                                break;
                            case (Int16)olImportance.olImportanceNormal:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                            case (Int16)olImportance.olImportanceLow:
                                p_objEWSWriter.Importance = Importance.Low;
                                break;
                            default:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                        }
                    }
                }
                #endregion
                #region Category
                if (p_sysAppointmentItem.Categories != null)
                {
                    //split if more than two categories was assigned
                    char[] categorySplit = { ',', ';' };
                    // Split keeps empty parts. They pass the character test and are then dropped
                    // by the empty check after trimming, so "Blue,,Green" keeps Blue and Green.
                    string[] _MailCategories = p_sysAppointmentItem.Categories.Split(categorySplit);
                    foreach (string _category in _MailCategories)
                    {
                        // Here the character test runs before trimming, unlike for mail. Spaces
                        // are allowed, so padded names still pass.
                        bool isvalid = _category.All(c => char.IsLetterOrDigit(c) || c.Equals('_') || c.Equals(' ') || c.Equals('/') || c.Equals('&'));
                        if (isvalid == true)
                        {
                            string _strcategory = _category.Trim();
                            _strcategory = m_regEx.Replace(_strcategory, m_replacementString);
                            if (!string.IsNullOrEmpty(_strcategory))
                            {
                                p_objEWSWriter.Categories.Add(_strcategory);
                            }
                        }
                    }
                }
                #endregion
                #region Senstivity
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.Sensitivity >= 0)
                    {
                        switch (p_sysAppointmentItem.Sensitivity)
                        {
                            case (Int16)OlSensitivity.olNormal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Normal;
                                break;
                            case (Int16)OlSensitivity.olPersonal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Personal;
                                break;
                            case (Int16)OlSensitivity.olPrivate:
                                p_objEWSWriter.Sensitivity = Sensitivity.Private;
                                break;
                            case (Int16)OlSensitivity.olConfidential:
                                p_objEWSWriter.Sensitivity = Sensitivity.Confidential;
                                break;
                            default:
                                p_objEWSWriter.Sensitivity = Sensitivity.Normal;
                                break;
                        }
                    }
                }
                #endregion
                #region ResponseRequested
                if (p_sysAppointmentItem != null)
                {
                    if (p_sysAppointmentItem.ResponseRequested == true)
                    {
                        p_objEWSWriter.IsResponseRequested = true;
                    }
                }
                #endregion
                #region Flag Status
                try
                {
                    if (p_sysAppointmentItem.FlagStatus >= 0)
                    {
                        switch (p_sysAppointmentItem.FlagStatus)
                        {
                            case 0:
                                p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.NotFlagged;
                                break;
                            case 1:
                                p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.Complete;
                                break;
                            case 2:
                                p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.Flagged;
                                break;
                            default:
                                p_objEWSWriter.Flag.FlagStatus = ItemFlagStatus.NotFlagged;
                                break;
                        }
                    }

                }
                catch (Exception ex) { }
                #endregion
                #region To address
                // To is preferred over RequiredAttendees. Addresses are split on ';' only, and
                // spaces are trimmed from each one.
                if (!string.IsNullOrEmpty(p_sysAppointmentItem.To)) {
                    string[] _RequiredAttendees = p_sysAppointmentItem.To.Split(';');
                    foreach (string _RequiredAttendee in _RequiredAttendees)
                    {
                        if (!string.IsNullOrEmpty(_RequiredAttendee))
                        {
                            p_objEWSWriter.RequiredAttendees.Add(m_regEx.Replace(_RequiredAttendee.Trim(' '), m_replacementString));
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(p_sysAppointmentItem.RequiredAttendees))
                {
                    string[] _RequiredAttendees = p_sysAppointmentItem.RequiredAttendees.Split(';');
                    foreach (string _RequiredAttendee in _RequiredAttendees)
                    {
                        if (!string.IsNullOrEmpty(_RequiredAttendee))
                        {
                            p_objEWSWriter.RequiredAttendees.Add(m_regEx.Replace(_RequiredAttendee.Trim(' '), m_replacementString));
                        }
                    }
                }
                #endregion
                #region cc address
                if (!string.IsNullOrEmpty(p_sysAppointmentItem.CC))
                {
                    string[] _OptionalAttendees = p_sysAppointmentItem.CC.Split(';');
                    foreach (string _OptionalAttendee in _OptionalAttendees)
                    {
                        if (!string.IsNullOrEmpty(_OptionalAttendee))
                        {
                            try
                            {
                                // Each optional attendee is added in its own try, so one rejected
                                // address does not stop the rest.
                                p_objEWSWriter.OptionalAttendees.Add(m_regEx.Replace(_OptionalAttendee.Trim(' '), m_replacementString));
                            }
                            catch { }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(p_sysAppointmentItem.OptionalAttendees))
                {
                    string[] _OptionalAttendees = p_sysAppointmentItem.OptionalAttendees.Split(';');
                    foreach (string _OptionalAttendee in _OptionalAttendees)
                    {
                        if (!string.IsNullOrEmpty(_OptionalAttendee))
                        {
                            try
                            {
                                p_objEWSWriter.OptionalAttendees.Add(m_regEx.Replace(_OptionalAttendee.Trim(' '), m_replacementString));
                            }
                            catch { }
                        }
                    }
                }
                #endregion
                #region bcc
                if (!string.IsNullOrEmpty(p_sysAppointmentItem.BCC))
                {
                    string[] _Resources = p_sysAppointmentItem.BCC.Split(';');
                    foreach (string _Resource in _Resources)
                    {
                        if (!string.IsNullOrEmpty(_Resource))
                        {
                            try
                            {
                                // BCC entries, or Resources when BCC is empty, become resource
                                // attendees.
                                p_objEWSWriter.Resources.Add(m_regEx.Replace(_Resource.Trim(' '), m_replacementString));
                            }
                            catch { }
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(p_sysAppointmentItem.Resources))
                {
                    string[] _Resources = p_sysAppointmentItem.Resources.Split(';');
                    foreach (string _Resource in _Resources)
                    {
                        if (!string.IsNullOrEmpty(_Resource))
                        {
                            try
                            {
                                p_objEWSWriter.Resources.Add(m_regEx.Replace(_Resource.Trim(' '), m_replacementString));
                            }
                            catch { }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return p_objEWSWriter;
        }
        //Get the TAsk EWS from the Generic Task Class.
        internal Task ConvertTaskToEWSTask(TORTEZA.SysMessagingItems.TaskItem p_sysTaskItem, ExchangeService p_objExchangeService)
        {
            #region public variable init
            string _strLogFunName = "ConvertTaskToEWSTask";
            #endregion
            #region try catch block
            Task p_objEWSWriter = new Task(p_objExchangeService); //Generic email message of the wrapper
            try
            {
                #region CommonStart
                if (p_sysTaskItem != null)
                {
                    if (p_sysTaskItem.CommonStart != DateTime.MinValue)
                    {
                        // CommonStart is set first, and a later StartDate other than MinValue
                        // overwrites it below.
                        p_objEWSWriter.StartDate = p_sysTaskItem.CommonStart;
                    }
                }
                #endregion
                #region Body
                if (p_sysTaskItem != null)
                {
                    try
                    {
                        if (p_sysTaskItem.HTMLBody != null)
                        {
                            if (p_sysTaskItem.HTMLBody != "")
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(p_sysTaskItem.HTMLBody, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.HTML;
                            }
                        }
                        else if (p_sysTaskItem.RTFBody != null)
                        {
                            if (p_sysTaskItem.RTFBody != "")
                            {
                                MessagingHelper.MailManipulator writerobj = new MessagingHelper.MailManipulator();
                                string _strHtmlBody = writerobj.Convert_RTF_to_HTML_UsingAspose(p_sysTaskItem.RTFBody);
                                if (!string.IsNullOrEmpty(_strHtmlBody))
                                {
                                    p_objEWSWriter.Body = m_regEx.Replace(_strHtmlBody, m_replacementString);
                                    p_objEWSWriter.Body.BodyType = BodyType.HTML;
                                }
                                else
                                {
                                    System.Windows.Forms.RichTextBox rtb = new System.Windows.Forms.RichTextBox();
                                    rtb.Rtf = m_regEx.Replace(p_sysTaskItem.RTFBody, m_replacementString);
                                    p_objEWSWriter.Body = rtb.Text;
                                    rtb.Dispose();
                                }
                            }
                        }
                        else if (p_sysTaskItem.Body != null)
                        {
                            if (p_sysTaskItem.Body != "")
                            {
                                p_objEWSWriter.Body = m_regEx.Replace(p_sysTaskItem.Body, m_replacementString);
                                p_objEWSWriter.Body.BodyType = BodyType.Text;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion
                #region Importance
                if (p_sysTaskItem != null)
                {
                    if (p_sysTaskItem.Importance >= 0)
                    {
                        switch (p_sysTaskItem.Importance)
                        {
                            case (Int16)olImportance.olImportanceLow:
                                p_objEWSWriter.Importance = Importance.Low;
                                break;
                            case (Int16)olImportance.olImportanceNormal:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                            case (Int16)olImportance.olImportanceHigh:
                                p_objEWSWriter.Importance = Importance.High;
                                break;
                            default:
                                p_objEWSWriter.Importance = Importance.Normal;
                                break;
                        }
                    }
                }
                #endregion
                #region Status
                if (p_sysTaskItem != null)
                {
                    // Statuses outside the five listed leave the Task's default status.
                    switch (p_sysTaskItem.Status)
                    {
                        case Status.olTaskNotStarted:
                            p_objEWSWriter.Status = TaskStatus.NotStarted;
                            break;
                        case Status.olTaskInProgress:
                            p_objEWSWriter.Status = TaskStatus.InProgress;
                            break;
                        case Status.olTaskComplete:
                            p_objEWSWriter.Status = TaskStatus.Completed;
                            break;
                        case Status.olTaskWaiting:
                            p_objEWSWriter.Status = TaskStatus.WaitingOnOthers;
                            break;
                        case Status.olTaskDeferred:
                            p_objEWSWriter.Status = TaskStatus.Deferred;
                            break;
                    }
                }
                #endregion
                #region Senstivity
                if (p_sysTaskItem != null)
                {
                    if (p_sysTaskItem.Sensitivity >= 0)
                    {
                        switch (p_sysTaskItem.Sensitivity)
                        {
                            case (Int16)OlSensitivity.olNormal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Normal;
                                break;
                            case (Int16)OlSensitivity.olPersonal:
                                p_objEWSWriter.Sensitivity = Sensitivity.Personal;
                                break;
                            case (Int16)OlSensitivity.olPrivate:
                                p_objEWSWriter.Sensitivity = Sensitivity.Private;
                                break;
                            case (Int16)OlSensitivity.olConfidential:
                                p_objEWSWriter.Sensitivity = Sensitivity.Confidential;
                                break;
                            default:
                                p_objEWSWriter.Sensitivity = Sensitivity.Normal;
                                break;
                        }
                    }
                }
                #endregion
                #region Reminder
                // IsReminderSet is always copied, true or false.
                if (p_sysTaskItem.ReminderSet == true)
                {
                    p_objEWSWriter.IsReminderSet = true;
                }
                else
                {
                    p_objEWSWriter.IsReminderSet = false;
                }
                try
                {
                    if (p_sysTaskItem.ReminderMinutesBeforeStart > 0)
                    {
                        // Minutes are set only when positive, and any error from setting them is
                        // ignored.
                        p_objEWSWriter.ReminderMinutesBeforeStart = p_sysTaskItem.ReminderMinutesBeforeStart;
                    }
                }
                catch { };
                
                // Any ReminderTime other than MinValue is used, MaxValue included.
                if (p_sysTaskItem.ReminderTime != DateTime.MinValue)
                    
                {
                    p_objEWSWriter.ReminderDueBy = p_sysTaskItem.ReminderTime;
                }
                #endregion
                #region Subject
                if (p_sysTaskItem.Subject != null)
                {
                    if (p_sysTaskItem.Subject != "")
                    {
                        p_objEWSWriter.Subject = m_regEx.Replace(p_sysTaskItem.Subject, m_replacementString);
                    }
                }
                #endregion
                #region Due Date and Start Date 
                if (p_sysTaskItem != null)
                {
                    if (p_sysTaskItem.DueDate > DateTime.MinValue)
                    {
                        p_objEWSWriter.DueDate = p_sysTaskItem.DueDate;
                    }

                    if (p_sysTaskItem.StartDate > DateTime.MinValue)
                    {
                        p_objEWSWriter.StartDate = p_sysTaskItem.StartDate;
                    }
                }
                #endregion
                #region Date Completed
                if (p_sysTaskItem.DateCompleted > DateTime.MinValue)
                {
                    // CompleteDate is set before the save, and addItem sets it again with an
                    // Update after saving.
                    p_objEWSWriter.CompleteDate = p_sysTaskItem.DateCompleted;
                }
                #endregion
                #region Category
                if (p_sysTaskItem.Categories != null)
                {
                    //split if more than two categories was assigned
                    char[] categorySplit = { ',', ';' };
                    // Same rule as for appointment categories: empty parts left by the split are
                    // dropped after trimming.
                    string[] _MailCategories = p_sysTaskItem.Categories.Split(categorySplit);
                    foreach (string _category in _MailCategories)
                    {
                        bool isvalid = _category.All(c => char.IsLetterOrDigit(c) || c.Equals('_') || c.Equals(' ') || c.Equals('/') || c.Equals('&'));
                        if (isvalid == true)
                        {
                            string _strcategory = _category.Trim();
                            _strcategory = m_regEx.Replace(_strcategory, m_replacementString);
                            if (_strcategory != "")
                            {
                                p_objEWSWriter.Categories.Add(_strcategory);
                            }
                        }
                    }
                }
                #endregion
                #region Percent Complete
                // Percent complete, actual work and total work are copied only when positive.
                if (p_sysTaskItem.PercentComplete > 0)
                {
                    p_objEWSWriter.PercentComplete = p_sysTaskItem.PercentComplete;
                }
                #endregion
                #region Actual and Total Work
                if (p_sysTaskItem.ActualWork > 0)
                {
                    p_objEWSWriter.ActualWork = p_sysTaskItem.ActualWork;
                }
                if (p_sysTaskItem.TotalWork > 0)
                {
                    p_objEWSWriter.TotalWork = p_sysTaskItem.TotalWork;
                }
                #endregion
                #region Mileage
                if (!string.IsNullOrEmpty(p_sysTaskItem.Mileage))
                {
                    p_objEWSWriter.Mileage = p_sysTaskItem.Mileage;
                }
                #endregion
                #region CompaniesBillingInformation
                if (!string.IsNullOrEmpty(p_sysTaskItem.Companies))
                {
                    // Task companies are split on ';' only, whereas contact companies also split
                    // on ','.
                    char[] seperater = { ';' };
                    string[] _Companies = p_sysTaskItem.Companies.Split(seperater, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string _Company in _Companies)
                    {
                        p_objEWSWriter.Companies.Add(m_regEx.Replace(_Company, m_replacementString));
                    }

                }
                #endregion
                #region Billing Info
                if (!string.IsNullOrEmpty(p_sysTaskItem.BillingInformation))
                {
                    p_objEWSWriter.BillingInformation = m_regEx.Replace(p_sysTaskItem.BillingInformation, m_replacementString);
                }
                #endregion
                
                #region Attachments
                //Adding the Recurrence to the Task
                if (p_sysTaskItem.IsRecurring == true && p_sysTaskItem.ObjectRecurrence != null)
                {
                    // The recurrence is built only when the task is recurring and has recurrence
                    // data.
                    Recurrence oReccur = setRecurrenceForTask(p_sysTaskItem);
                    p_objEWSWriter.Recurrence = oReccur;                
                }
                
                if (p_sysTaskItem != null)
                {
                    if (p_sysTaskItem.Attachments != null)
                    {
                        if (p_sysTaskItem.Attachments.Count > 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment _Attachment in p_sysTaskItem.Attachments)
                            {
                                try
                                {
                                    if (_Attachment.IsEmbeded)
                                    {
                                        string _strTemppath = "";
                                        var _msgtemp = (TORTEZA.SysMessagingItems.Mail)_Attachment.EmbeddedMessage;
                                        //Store the Nested attachment from the mail
                                        var writerobj = new MessagingHelper.MailManipulator();
                                        string invalidChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars()); //invalidChars contain individually, need to include Path invalid chars also
                                        for (int iCount = 0; iCount < invalidChars.Length; iCount++)    //invalidChars contain individually, need to include Path invalid chars also
                                        {
                                            char invalid = invalidChars[iCount];
                                            _Attachment.FileName = _Attachment.FileName.Replace(invalid.ToString(), "");
                                        }
                                        if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)))
                                        {
                                            _strTemppath = _Attachment.FileName + _Attachment.Extension;
                                        }
                                        else
                                        {
                                            _strTemppath = _Attachment.FileName;
                                        }
                                        string _strTempEmbemmsgpath = ""; 
                                        byte[] FileBytes = null;
                                        if (System.IO.Path.GetExtension(_strTemppath) == ".eml")
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".eml";
                                            writerobj.convertEmailItemToEml(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }
                                        else
                                        {
                                            _strTempEmbemmsgpath = m_strTempPath + "\\" + Guid.NewGuid().ToString() + ".msg";
                                            writerobj.convertEmailItemToMsg(ref _msgtemp, _strTempEmbemmsgpath, m_strTempPath);
                                        }

                                        if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                        {
                                            FileBytes = System.IO.File.ReadAllBytes(_strTempEmbemmsgpath);
                                            p_objEWSWriter.Attachments.AddFileAttachment(_strTemppath, FileBytes);
                                            FileBytes = null;
                                        }
                                        try
                                        {
                                            if (System.IO.File.Exists(_strTempEmbemmsgpath))
                                            {
                                                System.IO.File.Delete(_strTempEmbemmsgpath);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        //Common Binary
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(_Attachment.FileName) && _Attachment.AsArray != null && _Attachment.AsArray.Length != 0)
                                        {
                                            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(_Attachment.FileName)) && !string.IsNullOrEmpty(_Attachment.Extension))
                                            {
                                                string extensionFile = _Attachment.FileName + _Attachment.Extension;
                                                p_objEWSWriter.Attachments.AddFileAttachment(extensionFile, _Attachment.AsArray);
                                            }
                                            else
                                            {
                                                p_objEWSWriter.Attachments.AddFileAttachment(_Attachment.FileName, _Attachment.AsArray);
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogFile.LogError("Office365Engine", _strLogFunName + "Attach in Task", e);
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return p_objEWSWriter;
        }

        #region Private Set Recurrences
        /// <summary>
        /// Set Outlook Calendar Recurrences based on the request.
        /// USUALLY - "COMPLETED RECTYPE"/"RECURRING RECTYPE"/"SUBRECTYPE"/(DAILY. etc.) from the migration data will be in Start and End Date.
        /// Developed Recurrences or Appointment: Daily/Weekly/Monthly/Yearly.
        /// </summary>
        /// <param name="p_sysAppointmentItem">Appointment Item containing migration data.</param>
        /// <returns> Returns the Recurrence to be applied to outlook Appointment.</returns>
        private Recurrence setRecurrenceForAppointment(TORTEZA.SysMessagingItems.AppointmentItem p_sysAppointmentItem)
        {
            #region declaring variables
            string _strLogFunName = "setRecurrenceForAppointment";
            Recurrence _objOutRecur = null;
            DayOfTheWeek[] _objWeekDays = null;
            #endregion
            #region try catch block
            try
            {
                // Returns null when there is no recurrence data, when the pattern is not one of
                // the four listed, or when an exception occurs before a pattern is built.
                if (p_sysAppointmentItem.RecurrenceObject != null)
                {
                    switch (p_sysAppointmentItem.RecurrenceObject.m_RecurrencePattern)
                    {   
                        case RecType.Day:
                            //Add Daily Recurrence
                            if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Interval > 0)       //Number of Intervals
                            {
                                // A positive interval gives a pattern that repeats every Interval
                                // days, so 2 means every other day. Zero or less uses the
                                // parameterless pattern.
                                _objOutRecur = new Recurrence.DailyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Interval);
                            }
                            else
                            {
                                _objOutRecur = new Recurrence.DailyPattern();
                            }
                             // Start and end dates are applied only when they are not
                             // DateTime.MinValue.
                             if (p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate != DateTime.MinValue)
                            {
                                _objOutRecur.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;             //Recurrence Start Date
                            }
                            if (p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate != DateTime.MinValue) 
                            {
                                _objOutRecur.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;              //Recurrence End
                            }
                            //if End Date=" " or if its not valid then assign recurrence to never end.
                            if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.NoEndDate || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate > p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                //Set the Recurrence to never end
                                if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence > 0)
                                    {
                                        // An end date left at DateTime.MinValue is earlier than
                                        // any real start. With NoEndDate false and Occurrence 10,
                                        // the pattern therefore ends after 10 occurrences.
                                        _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.EndAfter)
                            {
                                // EndAfter sets the occurrence count as given, without the
                                // positive check used above.
                                _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;              //Recurrence Start Date
                                // EndBy keeps the start and end dates, which were already applied
                                // above when not MinValue.
                                _objOutRecur.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                        case RecType.Month:
                            //Add Monthly Recurrence
                            if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.RecSubType == RecSubType.Day)
                            {
                                // DayOfMonth is parsed as an integer, so "15" repeats on the 15th
                                // every Interval months. A non-numeric value throws, is logged,
                                // and null is returned.
                                _objOutRecur = new Recurrence.MonthlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Interval, int.Parse(p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                //Get the Weekdays from the string.
                                _objWeekDays = getWeekDays(p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Week_Day);

                                //Get Week Index.
                                DayOfTheWeekIndex _objIndex = getWeekIndex((int)p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Week);

                                //Add the occurance to recurence
                                _objOutRecur = new Recurrence.RelativeMonthlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Interval, _objWeekDays[0], _objIndex);
                            }
                            // For monthly patterns EndAfter is checked before the no-end case, the
                            // reverse of the daily and weekly order.
                            if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.EndAfter)
                            {
                                _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.NoEndDate || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate > p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence > 0)
                                    {
                                        _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;                  //Recurrence End
                            }
                            break;
                        case RecType.Week:
                            //Add Weekly Recurrence
                            _objWeekDays = getWeekDays(p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.WeekDays);            //Get the weekday
                            // All listed weekdays go into the weekly pattern; the relative monthly
                            // and yearly patterns use only the first one.
                            _objOutRecur = new Recurrence.WeeklyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Interval, _objWeekDays);
                            //Occurances and recurrences
                            if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.NoEndDate || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate > p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence > 0)
                                    {
                                        _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.EndAfter)
                            {
                                _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                        case RecType.Year:
                            //Get the month.
                            Month _objRecMonth = Month.January;
                             // A month value that does not match gives Month's zero value from
                             // setMonthForAppointment.
                             _objRecMonth = setMonthForAppointment(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.MonthOfYearEnum);

                            //Add Yearly Recurrence
                            if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.RecSubType == RecSubType.Day)
                            {
                                // Yearly-by-day uses the month and the parsed day of month; March
                                // with "3" repeats on the third of March every year.
                                _objOutRecur = new Recurrence.YearlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, _objRecMonth, int.Parse(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                //Get the Weekdays.
                                _objWeekDays = getWeekDays(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekDaysEnum.ToString());
                                //Get the index for the week.
                                DayOfTheWeekIndex _objIndex = getWeekIndex((int)p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekEnum);
                                //Set the Recurrence for outlook
                                _objOutRecur = new Recurrence.RelativeYearlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, _objRecMonth, _objWeekDays[0], _objIndex);

                            }
                            //Reccurence and Occurance
                            if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.NoEndDate)
                            {
                                // Yearly ending has no start-after-end case. It checks NoEndDate,
                                // then EndAfter with a positive count, then EndBy.
                                if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.EndAfter)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.Occurrence > 0)
                                {
                                    _objOutRecur.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.Occurrence;
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                    }
                }
            }
             catch (Exception e)
            {
                // An exception after the pattern is created returns that pattern with whatever end
                // settings were applied before the throw.
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return _objOutRecur;
        }

        private Recurrence setRecurrenceForTask(TORTEZA.SysMessagingItems.TaskItem p_sysTaskItem)
        {
            #region declaring variables
            string _strLogFunName = "setRecurrenceForTask";
            Recurrence _objOutRecur = null;
            DayOfTheWeek[] _objWeekDays = null;
            #endregion
            #region try catch block
            try
            {
                // Follows the appointment version but reads ObjectRecurrence, and a few end rules
                // differ as noted below.
                if (p_sysTaskItem.ObjectRecurrence != null)
                {
                    switch (p_sysTaskItem.ObjectRecurrence.RecurrencePattern)
                    {
                        case RecType.Day:
                            //Add Daily Recurrence
                            if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Interval > 0)       //Number of Intervals
                            {
                                _objOutRecur = new Recurrence.DailyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Interval);
                            }
                            else
                            {
                                _objOutRecur = new Recurrence.DailyPattern();
                            }
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate != DateTime.MinValue)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;             //Recurrence Start Date
                            }
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate != DateTime.MinValue)
                            {
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;              //Recurrence End
                            }
                            //if End Date=" " or if its not valid then assign recurrence to never end.
                            if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.NoEndDate || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate > p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                //Set the Recurrence to never end
                                if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence > 0)
                                    {
                                        _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.EndAfter)
                            {
                                _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                        case RecType.Month:
                            //Add Monthly Recurrence
                            if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.RecSubType == RecSubType.Day)
                            {
                                // The monthly-by-day start uses only the date part of the start.
                                _objOutRecur = new Recurrence.MonthlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate.Date, p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Interval, int.Parse(p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                //Get the Weekdays from the string.
                                _objWeekDays = getWeekDays(p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Week_Day);

                                //Get Week Index.
                                DayOfTheWeekIndex _objIndex = getWeekIndex((int)p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Week);

                                //Add the occurance to recurence
                                _objOutRecur = new Recurrence.RelativeMonthlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Interval, _objWeekDays[0], _objIndex);
                            }
                            // Here EndAfter applies only with a positive occurrence count;
                            // otherwise the no-end and end-date cases are tried.
                            if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.EndAfter && p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence > 0)
                            {
                                _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.NoEndDate || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate > p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence > 0)
                                    {
                                        _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;              //Recurrence Start Date
                                // The end-by date is cut to its date part, unlike in the other
                                // patterns.
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate.Date;                  //Recurrence End
                            }
                            break;
                        case RecType.Week:
                            //Add Weekly Recurrence
                            _objWeekDays = getWeekDays(p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.WeekDays);            //Get the weekday
                            _objOutRecur = new Recurrence.WeeklyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Interval, _objWeekDays);
                            // Weekly task patterns apply the start and end dates before the ending
                            // choice, like the daily one; yearly ones do the same below.
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate != DateTime.MinValue)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;             //Recurrence Start Date
                            }
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate != DateTime.MinValue)
                            {
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;              //Recurrence End
                            }
                            //if End Date=" " or if its not valid then assign recurrence to never end.
                            if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.NoEndDate || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate > p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                //Set the Recurrence to never end
                                if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence > 0)
                                    {
                                        _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.EndAfter)
                            {
                                _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                        case RecType.Year:
                            //Get the month.
                            Month _objRecMonth = Month.January;
                            _objRecMonth = setMonthForAppointment(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.MonthOfYearEnum);

                            //Add Yearly Recurrence
                            if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.RecSubType == RecSubType.Day)
                            {
                                _objOutRecur = new Recurrence.YearlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, _objRecMonth, int.Parse(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                //Get the Weekdays.
                                _objWeekDays = getWeekDays(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.WeekDaysEnum.ToString());
                                //Get the index for the week.
                                DayOfTheWeekIndex _objIndex = getWeekIndex((int)p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.WeekEnum);
                                //Set the Recurrence for outlook
                                _objOutRecur = new Recurrence.RelativeYearlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, _objRecMonth, _objWeekDays[0], _objIndex);
                            }
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate != DateTime.MinValue)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;             //Recurrence Start Date
                            }
                            if (p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate != DateTime.MinValue)
                            {
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;              //Recurrence End
                            }
                            if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.NoEndDate)
                            {
                                //Set the Recurrence to never end
                                if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.NoEndDate)
                                {
                                    _objOutRecur.NeverEnds();
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.EndAfter)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.Occurrence > 0)
                                {
                                    _objOutRecur.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.Occurrence;
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.EndBy)
                            {
                                _objOutRecur.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;              //Recurrence Start Date
                                _objOutRecur.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;               //Recurrence End
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return _objOutRecur;
        }

        /// <summary>
        /// Sets the Month for the Appointment- Recurrence
        /// </summary>
        /// <param name="p_Months">Migrated Object MonthsEnum</param>
        /// <returns>Recurrence Months from Outlook Dll</returns>
        private static Month setMonthForAppointment(Months p_Months)
        {
            #region declaring variables
            string _strLogFunName = "setMonthForAppointment";           
            Month _Recmonth = (Month)0;           //default value if switch case for setting recurrence fails : Uninitialized assignment throws error
            #endregion

            #region try catch block
            try
            {
                // Each of the twelve month values maps to the EWS month of the same name. Any
                // other value leaves the zero value set above.
                switch (p_Months)
                {
                    case Months.MONTH_APRIL:
                        _Recmonth = Month.April;
                        break;
                    case Months.MONTH_AUGUST:
                        _Recmonth = Month.August;
                        break;
                    case Months.MONTH_DECEMBER:
                        _Recmonth = Month.December;
                        break;
                    case Months.MONTH_FEB:
                        _Recmonth = Month.February;
                        break;
                    case Months.MONTH_JANUARY:
                        _Recmonth = Month.January;
                        break;
                    case Months.MONTH_JULY:
                        _Recmonth = Month.July;
                        break;
                    case Months.MONTH_JUNE:
                        _Recmonth = Month.June;
                        break;
                    case Months.MONTH_MARCH:
                        _Recmonth = Month.March;
                        break;
                    case Months.MONTH_MAY:
                        _Recmonth = Month.May;
                        break;
                    case Months.MONTH_NOV:
                        _Recmonth = Month.November;
                        break;
                    case Months.MONTH_OCT:
                        _Recmonth = Month.October;
                        break;
                    case Months.MONTH_SEPT:
                        _Recmonth = Month.September;
                        break;
                }
            }

             catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return _Recmonth;
        }

        /// <summary>
        /// Gets the week index for the specified week migrated data.
        /// </summary>
        /// <param name="p_WeekIndex">Migrated data week to get the Outlook equivalent week index.</param>
        /// <returns>Returns the kind of the week_index</returns>
        private DayOfTheWeekIndex getWeekIndex(int p_WeekIndex)
        {
            #region declaring variables
            string _strLogFunName = "getWeekIndex";     //method name
            DayOfTheWeekIndex _WeekDays = DayOfTheWeekIndex.First; //default return type.
            #endregion

            #region try catch block
            try
            {
                // 1 to 4 map to First to Fourth and 5 maps to Last. Any other value, such as 0 or
                // 6, keeps First.
                switch (p_WeekIndex)
                {
                    case 1:
                        _WeekDays = DayOfTheWeekIndex.First;
                        break;
                    case 2:
                        _WeekDays = DayOfTheWeekIndex.Second;
                        break;
                    case 3:
                        _WeekDays = DayOfTheWeekIndex.Third;
                        break;
                    case 4:
                        _WeekDays = DayOfTheWeekIndex.Fourth;
                        break;
                    case 5:
                        _WeekDays = DayOfTheWeekIndex.Last;
                        break;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return _WeekDays;
        }

        /// <summary>
        /// GetWeekdays for the calendar based on the Weekindex.
        /// </summary>
        /// <param name="p_WeekDays">Migrated data to get the Outlook equivalent weekdays enum.</param>
        /// <returns>Dayoftheweek enum in Array type.</returns>
        private DayOfTheWeek[] getWeekDays(string p_WeekDays)
        {
            #region declaring variables
            string _strLogFunName = "getWeekDays";          //method name
            DayOfTheWeek[] _WeekDays = null;                //default return value                 
            int _WeekCount = 0;                             //no of weekday's string splitted.
            string _strDayOfTheWeekAggregator = "";         //holds the splitted string
            #endregion

            #region try catch block
            try
            {
                // Null or empty input returns null, which makes the relative patterns throw when
                // they read the first element.
                if (string.IsNullOrEmpty(p_WeekDays))
                {
                    return _WeekDays;
                }

                string[] _objStrArr = { ";" };
                // Parts are separated by ';' with empty ones dropped, so "Monday;3" gives [Monday,
                // Wednesday].
                string[] _objSplitStr = p_WeekDays.Split(_objStrArr, StringSplitOptions.RemoveEmptyEntries);         //split the string to fetch the respective weekday

                _WeekCount = _objSplitStr.Length;           //store the length of the sting to be used to return result.
                _WeekDays = new DayOfTheWeek[_WeekCount];       //access the size.

                for (int i = 0; i < _WeekCount; i++)
                {
                    _strDayOfTheWeekAggregator = _objSplitStr[i].ToString();
                    try
                    {
                        // A dotted part keeps the text after its first dot, so "DayOfWeek.Friday"
                        // becomes "Friday".
                        if (_strDayOfTheWeekAggregator.Contains("."))
                        {
                            _strDayOfTheWeekAggregator = _strDayOfTheWeekAggregator.Split('.')[1];
                        }
                    }
                    catch (Exception e)
                    { }
                    //get the weekdays.
                    switch (_strDayOfTheWeekAggregator)
                    {
                        // Numbers 0 to 6 run from Sunday to Saturday, and names must match
                        // exactly. A part that matches nothing leaves its array slot at the enum's
                        // default value.
                        case "1":
                        case "Monday":
                            _WeekDays[i] = DayOfTheWeek.Monday;
                            break;
                        case "2":
                        case "Tuesday":
                            _WeekDays[i] = DayOfTheWeek.Tuesday;
                            break;
                        case "3":
                        case "Wednesday":
                            _WeekDays[i] = DayOfTheWeek.Wednesday;
                            break;
                        case "4":
                        case "Thursday":
                            _WeekDays[i] = DayOfTheWeek.Thursday;
                            break;
                        case "5":
                        case "Friday":
                            _WeekDays[i] = DayOfTheWeek.Friday;
                            break;
                        case "6":
                        case "Saturday":
                            _WeekDays[i] = DayOfTheWeek.Saturday;
                            break;
                        case "0":
                        case "Sunday":
                            _WeekDays[i] = DayOfTheWeek.Sunday;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return (_WeekDays);
        }
        #endregion

        #region Private Folder Type
        private string GetFolderType(string p_objFolderType)
        {
            #region default variables
            string _strLogFunName = "GetFolderType";        //method name
            string returningFolder = "";                    //default return value
            #endregion
            #region try catch block
            try
            {
                // Null or empty input returns an empty string. Otherwise the class is picked by a
                // case-sensitive match, and unknown values map to IPF.Note.
                if (!string.IsNullOrEmpty(p_objFolderType))
                {
                    switch (p_objFolderType)
                    {
                        case "APPOINTMENT":
                            returningFolder = "IPF.Appointment";
                            break;
                        case "TASK":
                            returningFolder = "IPF.Task";
                            break;
                        case "JOURNAL":
                            returningFolder = "IPF.Journal";
                            break;
                        case "STICKYNOTE":
                            returningFolder = "IPF.StickyNote";
                            break;
                        case "NOTE":
                        case "OTHERS":  //can have other type
                        case "All":
                            returningFolder = "IPF.Note";
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            returningFolder = "IPF.Contact";
                            break;
                        default:
                            returningFolder = "IPF.Note";                           //Default case other folder are mapped to Note.
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.LogError("Office365Engine", _strLogFunName, e);
            }
            #endregion
            return returningFolder;
        }
        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// SSL certificate validation method: accepts only certificates without policy errors
        /// </summary>
        private bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Auto discovery url callback method when the server info redirects to other url
        /// </summary>
        private Boolean RedirectionUrlValidationCallback(String redirectionUrl)
        {
            // Accepts a redirection only when it equals one fixed autodiscover address exactly;
            // any other target is refused.
            return redirectionUrl == ("https://autodiscover-s.outlook.com/autodiscover/autodiscover.xml");
        }

        internal bool DeSerializeObjects(string SerializeobjPath)
        {
            #region Variables
            // Reads m_noOfSerItem records back from the retry file, raises
            // eve_ExportDeserialisedObj for each, then deletes the file and resets the counters.
            // Returns true when the loop finishes, including an early end on isExportStopped.
            // Returns false on a missing file or any read or handler error.
            string f_strLogFunctionName = "DeSerializeObjects";
            bool f_bol_Close = false;
            System.IO.Stream destFile = null;
            #endregion
            #region 1. Migrate Serialize and Deserialize Methods
            IFormatter f_objserformat = null;
            try
            {
                f_objserformat = new BinaryFormatter();
                // The binder restricts which types the formatter may load from the file; any other
                // type stops the replay with a SerializationException.
                f_objserformat.Binder = new SerializeParamsBinder();
                if (System.IO.File.Exists(SerializeobjPath))
                {
                    destFile = File.Open(SerializeobjPath, FileMode.Open);
                }
                else
                {
                    // A missing file returns false before the second try, so the counters are not
                    // reset on this path.
                    return false;
                }
            }
            catch (Exception eo)
            {
                m_objLogFile.LogError("Office365Engine", f_strLogFunctionName, eo);
            }
            #endregion
            try
            {
                #region 2.1. Serializing objects.
                // BinaryFormatter reads one object graph per call from the current stream
                // position, so the records come back in the order they were appended.
                for (int count = 0; count < m_noOfSerItem; count++)
                {
                    #region 2.1.1 stop export check
                    // The stop flag is checked before each record, so a stop requested during a
                    // handler still lets that record finish.
                    if (isExportStopped)
                        break;
                    #endregion
                    m_objSerializeParams = (SerializeParams)f_objserformat.Deserialize(destFile);
                    #region 2.1.2 DeSerealize Mail Service
                    // Without a handler the records are still read, and they are gone once the
                    // file is deleted.
                    if (eve_ExportDeserialisedObj != null)
                    {

                        m_isItemDeSerialised = true;
                        eve_ExportDeserialisedObj(m_objSerializeParams);
                    }
                    #endregion
                }
                f_bol_Close = true;
                #endregion
            }
            catch (Exception es)
            {
                m_objLogFile.LogError("Office365Engine", f_strLogFunctionName, es);
            }
            finally
            {
                if (destFile != null)
                {
                    // Closing first releases the file handle, so the delete below can succeed.
                    destFile.Close();
                }
                #region 3.1 delete file
                if (System.IO.File.Exists(SerializeobjPath))
                {
                    // The file is deleted even after an error or an early stop, so records not yet
                    // replayed are not kept.
                    System.IO.File.Delete(SerializeobjPath);
                }
                // Resetting the count means the next replay reads only the records written after
                // this point.
                m_noOfSerItem = 0;
                m_isItemSerialised = false;
                #endregion
            }
            return f_bol_Close;
        }
        internal bool SeriliazeFailedObject(string SerializeobjPath, SerializeParams p_ObjSerializeParam)
        {
            #region Variables
            string f_strLogFunctionName = "SeriliazeFailedObject";
            bool f_bol_Close = false;
            // The pause flag is set before anything else, so it is set even when the path is empty
            // or the write fails.
            this.m_IsPaused = true;
            System.IO.Stream destFile = null;
            #endregion
            #region Migrate Serialize and Deserialize Methods
            IFormatter f_objserformat = null;
            try
            {
                f_objserformat = new BinaryFormatter();
                // An empty path is logged and returns false, and nothing is written.
                if (string.IsNullOrEmpty(SerializeobjPath))
                {
                    m_objLogFile.LogError("Office365Engine", f_strLogFunctionName, @"SerializeFilePath is null.");
                    return false;
                }
                // A new file is created, or an existing one is opened at its end, so each call
                // adds one record after the previous ones.
                if (!System.IO.File.Exists(SerializeobjPath))
                    destFile = File.Open(SerializeobjPath, FileMode.OpenOrCreate);
                else
                    destFile = File.Open(SerializeobjPath, FileMode.Append);
            }
            catch (Exception eo)
            {
                m_objLogFile.LogError("Office365Engine", f_strLogFunctionName, eo);
            }
            #endregion
            try
            {
                #region Serializing objects.
                // No binder is used when writing; the binder applies only when the file is read
                // back.
                f_objserformat.Serialize(destFile, p_ObjSerializeParam);
                // Counted only after a successful write. Three failed items in a row give a count
                // of 3, which DeSerializeObjects then reads back.
                m_noOfSerItem++;
                f_bol_Close = true;
                m_isItemSerialised = true;
                #endregion
            }
            catch (Exception es)
            {
                #region catch errors
                m_objLogFile.LogError("Office365Engine", f_strLogFunctionName, es);
                #endregion
            }
            finally
            {
                if (destFile != null)
                {
                    destFile.Close();
                }
            }
            return f_bol_Close;
        }
        internal bool StopExportProcess()
        {
            #region Variables
            string _strLogFunctionName = "StopExportProcess";
            bool f_bol_Close = false;
            #endregion
            try
            {
                #region stop the process
                // Only sets the flag. A running replay ends before its next record, and the method
                // returns true.
                isExportStopped = true;
                f_bol_Close = true;
                #endregion
            }
            catch (Exception es)
            {
                #region catch errors
                m_objLogFile.LogError("Office365Engine", _strLogFunctionName, es);
                #endregion
            }
            return f_bol_Close;
        }

        /// <summary>
        /// Restricts deserialization of the failed-items file to the expected types.
        /// </summary>
        private sealed class SerializeParamsBinder : SerializationBinder
        {
            /// <summary>
            /// Returning null for an allowed name lets the formatter load the type its usual way;
            /// every other name throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Allowed types are SerializeParams itself, lists of strings, types in the generic
                // messaging-item namespace and lists of them, and any type from the EWS managed
                // API assembly.
                if (typeName == typeof(SerializeParams).FullName
                    || (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[System.String,", StringComparison.Ordinal))
                    || (typeName != null && (typeName.StartsWith("TORTEZA.SysMessagingItems.", StringComparison.Ordinal) || typeName.StartsWith("System.Collections.Generic.List`1[[TORTEZA.SysMessagingItems.", StringComparison.Ordinal)))
                    || (assemblyName != null && assemblyName.StartsWith("Microsoft.Exchange.WebServices,", StringComparison.Ordinal)))
                {
                    return null;
                }
                // The exception surfaces in the catch of DeSerializeObjects, which logs it and
                // ends the replay.
                throw new SerializationException("Unexpected type in serialized data: " + typeName);
            }
        }
        

        #endregion
    }
}
