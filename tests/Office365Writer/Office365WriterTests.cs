/*
 * End-to-end tests of the Office 365 mailbox writer, built from a few helpers. Connect validates
 * an account and builds a writer through the factory, wiring its success and failure events into
 * per-instance lists. Source and Added turn a subfolder name into a source folder under a random
 * root. Write hands one item to the writer, and ItemsIn reads what landed in the store back out
 * through MailboxStore. Each test adds folders before it writes items, then checks both the stored
 * items and the events raised. Some state outlives a test: the InternetCheckHost setting changed
 * by SetCheckHost and the static token maps on ADOperations belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using MimeKit;
using Office365EWSWriter;
using TORTEZA.ADExchangeManager;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.IMailboxWriter;
using TORTEZA.Writer.SysWriterCommon;
using Tests.TestHelpers;
using Xunit;
using EwsFolder = Microsoft.Exchange.WebServices.Data.Folder;
using SysFolder = TORTEZA.SysMessagingItems.Folder;

namespace Tests
{
    /// <summary>
    /// The Office 365 writer as its host drives it: factory -> AddFolder -> AddItem -> events -> Resume,
    /// read back from the EWS stand-in's store. Accounts: stubs/ADExchangeManager/O365Accounts.txt.
    /// </summary>
    public class Office365WriterTests
    {
        private const string ADMIN = "admin@contoso.test", ADMIN_PWD = "Admin#365";
        private const string USER1 = "user1@contoso.test", USER1_PWD = "User1#365", USER2 = "user2@contoso.test";

        /// <summary>
        /// Receives every ItemInfo that the writer's OnExportSuccess event raises. xUnit builds a
        /// new instance for each test, so this list starts empty in every test, and Assert.Single
        /// on it means exactly one item succeeded.
        /// </summary>
        private readonly List<ItemInfo> m_Success = new List<ItemInfo>();
        /// <summary>
        /// Receives every ItemInfo that the writer's OnExportFailure event raises, and starts empty
        /// in each test like the success list.
        /// </summary>
        private readonly List<ItemInfo> m_Failure = new List<ItemInfo>();
        /// <summary>
        /// "Src" plus the first 8 hex digits of a fresh GUID, for example "Src1a2b3c4d". Every
        /// folder a test creates sits under this root, so tests sharing a mailbox don't find each
        /// other's folders or items.
        /// </summary>
        private readonly string m_strRoot = "Src" + Guid.NewGuid().ToString("N").Substring(0, 8);

        #region Helpers

        /// <summary>
        /// Validates the mailbox as the export view does, then creates the writer through the factory.
        /// </summary>
        private IMailboxWriter Connect(string p_strMailbox, string p_strAdmin, string p_strPassword, bool p_blImpersonate)
        {
            // Its result is ignored, and it doesn't throw for the rejected logins the connection
            // test checks. The null that Connect returns for those logins therefore comes from the
            // factory.
            new ADOperations().ValidateOffice365EmailID(p_strMailbox, p_strAdmin, p_strPassword, p_blImpersonate);
            ExchangeUserCredentials l_objCreds = new ExchangeUserCredentials { SamAccountName = p_strMailbox };
            l_objCreds.UserAdmin.UserName = p_strAdmin;
            l_objCreds.UserAdmin.Password = p_strPassword;
            // Each writer gets its own new temp directory, so writers made within one test never
            // share cached files.
            string l_strTemp = Path.Combine(Path.GetTempPath(), "o365w-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strTemp);
            IMailboxWriter l_objWriter = new Office365EWSFactory().CreateInstance(new CreateMailboxWriterParams { tempPath = l_strTemp, userInfo = l_objCreds, ISOffice365UserImpersonation = p_blImpersonate });
            // For credentials that don't validate, the factory returns null; Connect then returns
            // that null with no handlers attached.
            if (l_objWriter != null)
            {
                // The list Add methods are bound as method groups, so each raised ItemInfo is
                // appended in the order the writer reports it.
                l_objWriter.OnExportSuccess += m_Success.Add;
                l_objWriter.OnExportFailure += m_Failure.Add;
            }
            return l_objWriter;
        }

        private IMailboxWriter OpenWriter()
        {
            // The admin account writing to its own mailbox, without impersonation, is the setup
            // most tests use.
            return Connect(ADMIN, ADMIN, ADMIN_PWD, false);
        }

        private SysFolder Source(string p_strSub, FolderType p_Type)
        {
            // Builds the path as two backslashes, the root, and an optional backslash-joined
            // subpath. For example, "Inbox\Projects" gives \\SrcXXXXXXXX\Inbox\Projects and null
            // gives just \\SrcXXXXXXXX. The mailbox name is the root as well.
            return new SysFolder { m_folderPath = @"\\" + m_strRoot + (p_strSub == null ? "" : @"\" + p_strSub), m_strMailboxName = m_strRoot, m_FolderType = p_Type };
        }

        private SysFolder Added(IMailboxWriter p_objWriter, string p_strSub, FolderType p_Type)
        {
            SysFolder l_objFolder = Source(p_strSub, p_Type);
            // The assert requires AddFolder to report the folder as newly added for this writer;
            // on the same writer a second add of the same path returns false.
            Assert.True(p_objWriter.AddFolder(l_objFolder));
            return l_objFolder;
        }

        private bool Write(IMailboxWriter p_objWriter, SysFolder p_objFolder, GenericMessageItem p_objItem)
        {
            // The writer takes items wrapped in CreateParams; only the generic message item is set
            // here.
            return p_objWriter.AddItem(p_objFolder, new CreateParams { objGenericMsgItem = p_objItem });
        }

        private List<Item> ItemsIn(string p_strSub, string p_strMailbox = ADMIN)
        {
            // Opens the store, finds the folder by root and subfolder name, and copies its items
            // into a list, so later asserts see a snapshot. With the default mailbox it reads the
            // admin's store; pass another address to look elsewhere.
            return MailboxStore.Open(p_strMailbox).ItemsIn(MailboxStore.Open(p_strMailbox).FindFolder(m_strRoot, p_strSub)).ToList();
        }

        /// <summary>
        /// Points the writer's InternetCheckHost setting (tests/App.config) at the given host, in the
        /// settings Mono's ConfigurationManager has loaded (its RefreshSection reloads nothing).
        /// </summary>
        private static void SetCheckHost(string p_strHost)
        {
            // ConfigurationManager keeps its loaded configuration in a static non-public field.
            // Reading it by reflection reaches the same object the writer reads its app settings
            // from.
            object l_objSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration l_objConfig = (Configuration)l_objSystem.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l_objSystem);
            // The change is made in memory only and holds for the whole process, so any test that
            // sets an unresolvable host must put "localhost" back, as the Resume test does in its
            // finally block.
            l_objConfig.AppSettings.Settings["InternetCheckHost"].Value = p_strHost;
        }

        private static FolderID SourceFolderID()
        {
            // The second part, "f1", reappears in exported entry IDs. Item "mail1" in this folder
            // is reported as "f1_mail1".
            return new FolderID("reader1", "f1");
        }

        private static AppointmentItem NewAppointment(string p_strSubject, DateTime p_dtStart, ItemRecurrence p_objRecurrence)
        {
            // End is always 30 minutes after Start, and IsRecurring follows from whether a
            // recurrence is given. The subject also serves as the appointment's source ID, so
            // subjects must differ within a test.
            return new AppointmentItem { Subject = p_strSubject, Start = p_dtStart, End = p_dtStart.AddMinutes(30), IsRecurring = p_objRecurrence != null, RecurrenceObject = p_objRecurrence, Appointment_ID = new AppointmentID(SourceFolderID(), p_strSubject) };
        }

        #endregion

        #region Jobs

        [Fact]
        public void Connect_GivesWriterForOwnAndImpersonatedMailbox_AndNoneForWrongCredentials()
        {
            IMailboxWriter l_objOwn = OpenWriter();
            // The admin's credentials, with impersonation on, open USER1's mailbox.
            IMailboxWriter l_objImpersonated = Connect(USER1, ADMIN, ADMIN_PWD, true);

            Assert.NotNull(l_objOwn);
            Assert.NotNull(l_objImpersonated);
            // The folder must land in USER1's mailbox and not in the admin's, which the next two
            // asserts check.
            Assert.True(l_objImpersonated.AddFolder(Source(null, FolderType.NOTE)));
            Assert.NotNull(MailboxStore.Open(USER1).FindFolder(m_strRoot));
            Assert.Null(MailboxStore.Open(ADMIN).FindFolder(m_strRoot));
            // A bad password gives no writer rather than an exception.
            Assert.Null(Connect(USER2, USER2, "wrong password", false));
            Assert.Null(Connect(USER2, USER1, USER1_PWD, true)); // user1 may not impersonate
        }

        [Fact]
        public void AddFolder_RecreatesTheFolderTreeWithEachFolderKind()
        {
            // Folders are added parent before child, the order in which the nested Projects folder
            // can be placed under Inbox.
            IMailboxWriter l_objWriter = OpenWriter();

            Added(l_objWriter, null, FolderType.NOTE);
            Added(l_objWriter, "Inbox", FolderType.NOTE);
            Added(l_objWriter, @"Inbox\Projects", FolderType.NOTE);
            Added(l_objWriter, "Calendar", FolderType.APPOINTMENT);
            Added(l_objWriter, "Contacts", FolderType.CONTACT);
            Added(l_objWriter, "Tasks", FolderType.TASK);

            Mailbox l_objBox = MailboxStore.Open(ADMIN);
            // Each FolderType maps to a folder class: NOTE to IPF.Note, APPOINTMENT to
            // IPF.Appointment, CONTACT to IPF.Contact, and TASK to IPF.Task.
            Assert.Equal("IPF.Note", l_objBox.FindFolder(m_strRoot).FolderClass);
            Assert.Equal("IPF.Note", l_objBox.FindFolder(m_strRoot, "Inbox", "Projects").FolderClass);
            Assert.Equal("IPF.Appointment", l_objBox.FindFolder(m_strRoot, "Calendar").FolderClass);
            Assert.Equal("IPF.Contact", l_objBox.FindFolder(m_strRoot, "Contacts").FolderClass);
            Assert.Equal("IPF.Task", l_objBox.FindFolder(m_strRoot, "Tasks").FolderClass);
            Assert.False(l_objWriter.AddFolder(Source("Inbox", FolderType.NOTE))); // already there
        }

        [Fact]
        public void AddItem_WritesMailFromItsEml()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objInbox = Added(l_objWriter, "Inbox", FolderType.NOTE);
            // The inner message is attached as a MessagePart, so it travels inside the outer MIME
            // rather than as a file.
            MimeMessage l_objInner = new MimeMessage { Subject = "Inner note", Body = new TextPart("plain") { Text = "inner text" } };
            l_objInner.From.Add(new MailboxAddress("Dave", "dave@fabrikam.test"));
            MimeMessage l_objMessage = new MimeMessage { Subject = "Quarterly report" };
            l_objMessage.From.Add(new MailboxAddress("Alice", "alice@fabrikam.test"));
            l_objMessage.To.Add(new MailboxAddress("Bob", "bob@contoso.test"));
            l_objMessage.To.Add(new MailboxAddress("Carol", "carol@contoso.test"));
            l_objMessage.Cc.Add(new MailboxAddress("Dan", "dan@contoso.test"));
            // Setting both a text and an HTML body gives an alternative part; the asserts below
            // expect the HTML one to be kept.
            BodyBuilder l_objBody = new BodyBuilder { TextBody = "Numbers attached.", HtmlBody = "<p>Numbers <b>attached</b>.</p>" };
            l_objBody.Attachments.Add("report.txt", new byte[] { 81, 49, 59, 81, 50 });
            l_objBody.Attachments.Add(new MessagePart { Message = l_objInner });
            l_objMessage.Body = l_objBody.ToMessageBody();
            string l_strEml = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
            l_objMessage.WriteTo(l_strEml);
            DateTime l_dtReceived = new DateTime(2024, 3, 1, 9, 30, 0, DateTimeKind.Utc);
            // The Mail carries no Cc and no attachment fields, so the Cc recipient and the
            // attachments seen later can only have come from the .eml file.
            Mail l_objMail = new Mail { m_strEMLFilePath = l_strEml, Subject = "Quarterly report", To = "bob@contoso.test;carol@contoso.test", SenderName = "Alice", SenderEmailAddress = "alice@fabrikam.test", ReceivedDateTime = l_dtReceived, m_objMail_ID = new MailID(SourceFolderID(), "mail1") };

            Assert.True(Write(l_objWriter, l_objInbox, l_objMail));

            EmailMessage l_objSaved = Assert.IsType<EmailMessage>(Assert.Single(ItemsIn("Inbox")));
            Assert.Equal("Quarterly report", l_objSaved.Subject);
            // Recipients keep the order they have in the message.
            Assert.Equal(new[] { "bob@contoso.test", "carol@contoso.test" }, l_objSaved.ToRecipients.Select(a => a.Address));
            Assert.Equal("dan@contoso.test", Assert.Single(l_objSaved.CcRecipients).Address);
            Assert.Equal("alice@fabrikam.test", l_objSaved.From.Address);
            Assert.Equal(BodyType.HTML, l_objSaved.Body.BodyType);
            Assert.Contains("Numbers <b>attached</b>", l_objSaved.Body.Text);
            // The embedded message is saved as an attachment named from its subject plus ".eml".
            Assert.Equal(new[] { "report.txt", "Inner note.eml" }, l_objSaved.Attachments.Select(a => a.Name));
            Assert.Equal("Q1;Q2", System.Text.Encoding.ASCII.GetString(l_objSaved.Attachments[0].Content));
            Assert.Equal("Inner note", MimeMessage.Load(new MemoryStream(l_objSaved.Attachments[1].Content)).Subject);
            // The received time is expected as the value of the extended property with tag 0x0E06,
            // equal to ReceivedDateTime and in UTC.
            Assert.Equal(l_dtReceived, l_objSaved.ExtendedProperties.Single(p => p.PropertyDefinition.Tag == 0x0E06).Value);
            Assert.True(l_objSaved.IsRead);
            ItemInfo l_objInfo = Assert.Single(m_Success);
            Assert.Equal(TORTEZA.Writer.ItemType.Mail, l_objInfo.Type);
            // The entry ID is the source folder's "f1", an underscore, and the item ID "mail1".
            Assert.Equal("f1_mail1", l_objInfo.ExportedEntryID);
            Assert.False(File.Exists(l_strEml)); // the cached .eml goes once written
        }

        [Fact]
        public void AddItem_WritesContact()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objContacts = Added(l_objWriter, "Contacts", FolderType.CONTACT);
            // Children holds two names separated by a semicolon, and the body is given only as
            // RTF.
            ContactItem l_objContact = new ContactItem
            {
                Subject = "Ann Lee", FirstName = "Ann", LastName = "Lee", Suffix = "Jr.", JobTitle = "Buyer", CompanyName = "Fabrikam",
                BusinessAddressStreet = "1 Quay", BusinessAddressCity = "Oslo", MobileTelephoneNumber = "+47 555 0100",
                Email1Address = "ann@fabrikam.test", Email1DisplayName = "Ann Lee", Children = "Tom;Eva", Birthday = new DateTime(1990, 5, 17),
                RTFBody = @"{\rtf1\ansi Met at the {\b expo}.\par}", Contact_ID = new ContactID(SourceFolderID(), "c1")
            };

            Assert.True(Write(l_objWriter, l_objContacts, l_objContact));

            Contact l_objSaved = Assert.IsType<Contact>(Assert.Single(ItemsIn("Contacts")));
            Assert.Equal("Ann", l_objSaved.GivenName);
            Assert.Equal("Lee", l_objSaved.Surname);
            Assert.Equal("Buyer", l_objSaved.JobTitle);
            Assert.Equal("Fabrikam", l_objSaved.CompanyName);
            Assert.Equal("Oslo", l_objSaved.PhysicalAddresses[PhysicalAddressKey.Business].City);
            Assert.Equal("+47 555 0100", l_objSaved.PhoneNumbers[PhoneNumberKey.MobilePhone]);
            Assert.Equal("ann@fabrikam.test", l_objSaved.EmailAddresses[EmailAddressKey.EmailAddress1].Address);
            // The semicolon-separated Children string is stored as two separate entries.
            Assert.Equal(new[] { "Tom", "Eva" }, l_objSaved.Children);
            Assert.True(l_objSaved.Birthday.HasValue);
            // Suffix has no typed field on the saved contact and is checked through the extended
            // property with tag 0x3A05.
            Assert.Equal("Jr.", l_objSaved.ExtendedProperties.Single(p => p.PropertyDefinition.Tag == 0x3A05).Value);
            Assert.Equal(BodyType.HTML, l_objSaved.Body.BodyType);
            // The RTF is converted to an HTML body, and its bold group comes out as a strong
            // element.
            Assert.Contains("<strong>expo</strong>", l_objSaved.Body.Text);
            Assert.Equal(TORTEZA.Writer.ItemType.Contact, Assert.Single(m_Success).Type);
        }

        [Fact]
        public void AddItem_WritesDistributionList()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            // The folder is added with the CONTACTGROUP kind, and the list is written into it.
            SysFolder l_objContacts = Added(l_objWriter, "Contacts", FolderType.CONTACTGROUP);
            // Categories here are separated by commas, and the assert below expects two
            // categories.
            DistListItem l_objList = new DistListItem { DLName = "Project team", Subject = "Project team", Categories = "Work,Team", DistList_ID = new DistListID(SourceFolderID(), "dl1") };
            l_objList.Members.Add(new DistListEntry { Name = "Ann Lee", EmailID = "ann@fabrikam.test" });
            l_objList.Members.Add(new DistListEntry { Name = "Tom Ray", EmailID = "tom@fabrikam.test" });

            Assert.True(Write(l_objWriter, l_objContacts, l_objList));

            ContactGroup l_objSaved = Assert.IsType<ContactGroup>(Assert.Single(ItemsIn("Contacts")));
            Assert.Equal("Project team", l_objSaved.DisplayName);
            // Members keep their order, and each member's display name and address are stored
            // separately.
            Assert.Equal(new[] { "Ann Lee", "Tom Ray" }, l_objSaved.Members.Select(m => m.AddressInformation.Name));
            Assert.Equal(new[] { "ann@fabrikam.test", "tom@fabrikam.test" }, l_objSaved.Members.Select(m => m.AddressInformation.Address));
            Assert.Equal(new[] { "Work", "Team" }, l_objSaved.Categories);
            // The success event reports the list's subject with a "DL: " prefix.
            Assert.Equal("DL: Project team", Assert.Single(m_Success).Subject);
        }

        [Fact]
        public void AddItem_WritesAppointmentWithItsRecurrence()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objCalendar = Added(l_objWriter, "Calendar", FolderType.APPOINTMENT);
            DateTime l_dtStart = new DateTime(2024, 4, 1, 9, 0, 0);
            ItemRecurrence l_objRecurrence = new ItemRecurrence { m_RecurrencePattern = RecType.Week, RecurrenceStartDate = l_dtStart.Date, RecurrenceEndDate = new DateTime(2024, 6, 1) };
            // Week days given as numbers separated by semicolons. The assert below shows 1 mapping
            // to Monday and 3 to Wednesday.
            l_objRecurrence.WeeklyRecurrence.WeekDays = "1;3";
            l_objRecurrence.WeeklyRecurrence.Interval = 1;
            // EndAfter with 10 occurrences is set alongside a recurrence end date; the saved
            // pattern is expected to carry the count of 10.
            l_objRecurrence.WeeklyRecurrence.EndAfter = true;
            l_objRecurrence.WeeklyRecurrence.Occurrence = 10;
            AppointmentItem l_objItem = NewAppointment("Stand-up", l_dtStart, l_objRecurrence);
            l_objItem.Location = "Room 4";
            l_objItem.Body = "Weekly sync";
            // The To addresses become required attendees, in the same order.
            l_objItem.To = "bob@contoso.test;carol@contoso.test";
            l_objItem.ReminderSet = true;
            l_objItem.ReminderMinutesBeforeStart = 15;

            Assert.True(Write(l_objWriter, l_objCalendar, l_objItem));

            Appointment l_objSaved = Assert.IsType<Appointment>(Assert.Single(ItemsIn("Calendar")));
            Assert.Equal("Stand-up", l_objSaved.Subject);
            Assert.Equal("Room 4", l_objSaved.Location);
            Assert.Equal(l_dtStart, l_objSaved.Start);
            Assert.Equal(l_dtStart.AddMinutes(30), l_objSaved.End);
            Assert.Equal("Weekly sync", l_objSaved.Body.Text);
            Assert.Equal(new[] { "bob@contoso.test", "carol@contoso.test" }, l_objSaved.RequiredAttendees.Select(a => a.Address));
            Assert.True(l_objSaved.IsReminderSet);
            Assert.Equal(15, l_objSaved.ReminderMinutesBeforeStart);
            Recurrence.WeeklyPattern l_objPattern = Assert.IsType<Recurrence.WeeklyPattern>(l_objSaved.Recurrence);
            Assert.Equal("Monday,Wednesday", string.Join(",", l_objPattern.DaysOfTheWeek));
            Assert.Equal(1, l_objPattern.Interval);
            Assert.Equal(10, l_objPattern.NumberOfOccurrences);
            Assert.Equal(TORTEZA.Writer.ItemType.Calendar, Assert.Single(m_Success).Type);
        }

        [Fact]
        public void AddItem_WritesTask()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objTasks = Added(l_objWriter, "Tasks", FolderType.TASK);
            TaskItem l_objTask = new TaskItem
            {
                Subject = "File taxes", StartDate = new DateTime(2024, 4, 2), DueDate = new DateTime(2024, 4, 15), DateCompleted = new DateTime(2024, 4, 10),
                Status = Status.olTaskComplete, PercentComplete = 100, Companies = "Acme;Globex", Mileage = "12 km", BillingInformation = "Client A",
                Categories = "Home", Importance = (int)olImportance.olImportanceHigh, Task_ID = new TaskID(SourceFolderID(), "t1")
            };

            Assert.True(Write(l_objWriter, l_objTasks, l_objTask));

            Task l_objSaved = Assert.IsType<Task>(Assert.Single(ItemsIn("Tasks")));
            Assert.Equal("File taxes", l_objSaved.Subject);
            Assert.Equal(new DateTime(2024, 4, 2), l_objSaved.StartDate);
            Assert.Equal(new DateTime(2024, 4, 15), l_objSaved.DueDate);
            Assert.Equal(new DateTime(2024, 4, 10), l_objSaved.CompleteDate);
            Assert.Equal(TaskStatus.Completed, l_objSaved.Status);
            Assert.Equal(100, l_objSaved.PercentComplete);
            Assert.Equal(new[] { "Acme", "Globex" }, l_objSaved.Companies);
            Assert.Equal("12 km", l_objSaved.Mileage);
            Assert.Equal("Client A", l_objSaved.BillingInformation);
            Assert.Equal(new[] { "Home" }, l_objSaved.Categories);
            Assert.Equal(Importance.High, l_objSaved.Importance);
            Assert.Equal(TORTEZA.Writer.ItemType.Task, Assert.Single(m_Success).Type);
        }

        [Fact]
        public void AddItem_ForAFolderNotAdded_FailsThroughOnExportFailure()
        {
            IMailboxWriter l_objWriter = OpenWriter();

            // The folder was never added to this writer, so the item has no target. AddItem
            // returns false and raises one failure and no success.
            Assert.False(Write(l_objWriter, Source("Nowhere", FolderType.NOTE), new Mail { Subject = "Lost" }));

            Assert.Single(m_Failure);
            Assert.Empty(m_Success);
        }

        [Fact]
        public void AddItem_JournalAndNoteItemsFail()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            // A JOURNAL folder is accepted, yet neither journal nor note items can be written into
            // it.
            SysFolder l_objFolder = Added(l_objWriter, "Journal", FolderType.JOURNAL);

            Assert.False(Write(l_objWriter, l_objFolder, new JournalItem()));
            Assert.False(Write(l_objWriter, l_objFolder, new NoteItem()));

            // Each rejected item raises its own failure event, and nothing is stored.
            Assert.Equal(2, m_Failure.Count);
            Assert.Empty(ItemsIn("Journal"));
        }

        [Fact]
        public void Resume_WritesTheItemsKeptWhileOffline_AndNothingOnceStopped()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objInbox = Added(l_objWriter, "Inbox", FolderType.NOTE);
            int l_iCompleted = 0;
            // Counts how often the writer reports the whole export as done.
            l_objWriter.OnExportCompleted += () => l_iCompleted++;
            // With nothing kept from earlier, Resume completes at once and raises the completed
            // event once.
            Assert.True(l_objWriter.Resume()); // nothing kept: the export is complete
            Assert.Equal(1, l_iCompleted);
            MimeMessage l_objMessage = new MimeMessage { Subject = "Kept offline", Body = new TextPart("plain") { Text = "from the kept EML" } };
            string l_strEml = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
            l_objMessage.WriteTo(l_strEml);
            // Items written while offline are kept in a SerializedObjects directory next to the
            // writer's assembly.
            string l_strKept = Path.Combine(Path.GetDirectoryName(typeof(Office365EWSFactory).Assembly.Location), "SerializedObjects");
            // Files already there from earlier runs are recorded first, so only the new file is
            // counted below.
            string[] l_arrEarlier = Directory.GetFiles(l_strKept);
            try
            {
                // Pointing the connectivity check at a name that can't be resolved makes the
                // writer act offline.
                SetCheckHost("mailsearch.invalid"); // a reserved name that never resolves
                // Offline, AddItem returns false and raises a failure, but keeps the item to be
                // written later.
                Assert.False(Write(l_objWriter, l_objInbox, new Mail { m_strEMLFilePath = l_strEml, Subject = "Kept offline", m_objMail_ID = new MailID(SourceFolderID(), "m6") }));
                File.Delete(l_strEml); // the host drops its copy: the writer keeps the bytes
                Assert.Single(m_Failure);
                Assert.Single(Directory.GetFiles(l_strKept).Except(l_arrEarlier)); // kept beside the program

                // Once the check host resolves again, Resume writes the kept item.
                SetCheckHost("localhost");
                Assert.True(l_objWriter.Resume());
                // The item may appear only after Resume returns, so the test polls the store until
                // the count reaches one.
                SearchWindow.WaitFor(() => ItemsIn("Inbox").Count == 1);
                // The body comes from the kept bytes, even though the .eml file was deleted after
                // the failed write.
                Assert.Contains("from the kept EML", Assert.IsType<EmailMessage>(ItemsIn("Inbox")[0]).Body.Text);
                Assert.Equal(2, l_iCompleted); // the resumed export is complete too

                SetCheckHost("mailsearch.invalid");
                // A second item is kept offline, and then the writer is stopped.
                Assert.False(Write(l_objWriter, l_objInbox, new Mail { Subject = "Stopped", Body = "text", m_objMail_ID = new MailID(SourceFolderID(), "m7") }));
                Assert.True(l_objWriter.StopMailboxWriter());
            }
            finally
            {
                // Restores the process-wide setting even if an assert above failed, so later tests
                // aren't left offline.
                SetCheckHost("localhost");
            }
            // After the stop, Resume still returns true, yet the item kept before stopping is not
            // written: only the first kept item is in the Inbox.
            Assert.True(l_objWriter.Resume());
            Assert.Equal(new[] { "Kept offline" }, ItemsIn("Inbox").Select(i => i.Subject));
        }

        #endregion

        #region Rules

        [Fact]
        public void Mail_WithoutAReadableEml_IsBuiltFromItsFields_WithEmbeddedMessagesAsEmlAndMsg()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objInbox = Added(l_objWriter, "Inbox", FolderType.NOTE);
            // The inner Mail has no .eml path, so it too has to be built from its fields when it
            // is embedded.
            Mail l_objInner = new Mail { Subject = "Old thread", Body = "earlier text", SenderEmailAddress = "dave@fabrikam.test", To = "bob@contoso.test" };
            Mail l_objMail = new Mail { Subject = "Fields only", To = "bob@contoso.test", HTMLBody = "<p>hi</p>", m_objMail_ID = new MailID(SourceFolderID(), "m2") };
            // The saved attachment name is FileName joined with Extension, here "notes.txt".
            l_objMail.Attachments.Add(new TORTEZA.SysMessagingItems.Attachment { FileName = "notes", Extension = ".txt", AsArray = new byte[] { 65 } });
            // An embedded message with no Extension keeps its FileName and is written as MIME,
            // whose subject the asserts check.
            l_objMail.Attachments.Add(new TORTEZA.SysMessagingItems.Attachment { FileName = "Fwd.eml", IsEmbeded = true, EmbeddedMessage = l_objInner });
            // With the ".msg" extension, the same embedded message is written in the format whose
            // leading bytes the assert below checks.
            l_objMail.Attachments.Add(new TORTEZA.SysMessagingItems.Attachment { FileName = "Old", Extension = ".msg", IsEmbeded = true, EmbeddedMessage = l_objInner });
            string l_strBadEml = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
            // This file can't be read as a message, so the writer must fall back to the Mail's own
            // fields.
            File.WriteAllBytes(l_strBadEml, new byte[] { 0, 1, 2, 255 });
            Mail l_objUnreadable = new Mail { m_strEMLFilePath = l_strBadEml, Subject = "Broken MIME", To = "bob@contoso.test", Body = "plain text", m_objMail_ID = new MailID(SourceFolderID(), "m3") };
            // An HTML body whose charset is quoted and followed by " />", and an RTF body that the
            // HTML converter can't read (its code page is unknown).
            Mail l_objMetaCharset = new Mail { Subject = "Meta charset", ByteArrHtmlBody = System.Text.Encoding.UTF8.GetBytes("<html><head><meta charset=\"utf-8\" /></head><body>Caf\u00e9</body></html>"), m_objMail_ID = new MailID(SourceFolderID(), "m8") };
            // Even with its body given as raw HTML bytes, this mail keeps its attachment.
            l_objMetaCharset.Attachments.Add(new TORTEZA.SysMessagingItems.Attachment { FileName = "menu", Extension = ".txt", AsArray = new byte[] { 65 } });
            // The RTF declares a code page the HTML converter can't use; the assert expects the
            // plain text to come through with the accented letter intact.
            Mail l_objRtf = new Mail { Subject = "RTF only", RTFBody = @"{\rtf1\ansi\ansicpg99999 Caf\'e9 at noon}", m_objMail_ID = new MailID(SourceFolderID(), "m9") };

            Assert.True(Write(l_objWriter, l_objInbox, l_objMail));
            Assert.True(Write(l_objWriter, l_objInbox, l_objUnreadable));
            Assert.True(Write(l_objWriter, l_objInbox, l_objMetaCharset));
            Assert.True(Write(l_objWriter, l_objInbox, l_objRtf));

            List<EmailMessage> l_objSaved = ItemsIn("Inbox").Cast<EmailMessage>().ToList();
            EmailMessage l_objFields = l_objSaved.Single(m => m.Subject == "Fields only");
            Assert.Equal("bob@contoso.test", Assert.Single(l_objFields.ToRecipients).Address);
            Assert.Equal("<p>hi</p>", l_objFields.Body.Text);
            Assert.Equal(new[] { "notes.txt", "Fwd.eml", "Old.msg" }, l_objFields.Attachments.Select(a => a.Name));
            Assert.Equal("Old thread", MimeMessage.Load(new MemoryStream(l_objFields.Attachments[1].Content)).Subject);
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, l_objFields.Attachments[2].Content.Take(4)); // an OLE compound file
            EmailMessage l_objFallback = l_objSaved.Single(m => m.Subject == "Broken MIME");
            // For the fallback mail no MIME content is stored, which shows the unreadable file was
            // not used.
            Assert.Null(l_objFallback.MimeContent);
            Assert.Equal("plain text", l_objFallback.Body.Text);
            EmailMessage l_objMeta = l_objSaved.Single(m => m.Subject == "Meta charset");
            // The declared charset is honoured, so the accented character survives the decoding.
            Assert.Contains("<body>Caf\u00e9</body>", l_objMeta.Body.Text);
            Assert.Equal(new[] { "menu.txt" }, l_objMeta.Attachments.Select(a => a.Name));
            Assert.Equal("Caf\u00e9 at noon", l_objSaved.Single(m => m.Subject == "RTF only").Body.Text.Trim());
        }

        [Fact]
        public void Folders_AlreadyInTheMailboxAreReused_AndItemsOfAnotherKindAreMovedIntoMailFolders()
        {
            // A first writer creates the Inbox and is then dropped.
            Added(OpenWriter(), "Inbox", FolderType.NOTE);
            IMailboxWriter l_objWriter = OpenWriter(); // a later export: its folder cache is empty
            // The second writer reports the folder as added even though it already exists in the
            // mailbox.
            SysFolder l_objInbox = Added(l_objWriter, "Inbox", FolderType.NOTE);
            Mail l_objMail = new Mail { Subject = "Second run", Body = "text", m_objMail_ID = new MailID(SourceFolderID(), "m4") };
            TaskItem l_objTask = new TaskItem { Subject = "Call back", Task_ID = new TaskID(SourceFolderID(), "t2") };
            ContactItem l_objContact = new ContactItem { Subject = "Eva", FirstName = "Eva", Contact_ID = new ContactID(SourceFolderID(), "c2") };

            Assert.True(Write(l_objWriter, l_objInbox, l_objMail));
            // An appointment, a task and a contact are all written into the mail folder, next to
            // the mail.
            Assert.True(Write(l_objWriter, l_objInbox, NewAppointment("Lunch", new DateTime(2024, 4, 3, 12, 0, 0), null)));
            Assert.True(Write(l_objWriter, l_objInbox, l_objTask));
            Assert.True(Write(l_objWriter, l_objInbox, l_objContact));

            Mailbox l_objBox = MailboxStore.Open(ADMIN);
            EwsFolder l_objRoot = l_objBox.FindFolder(m_strRoot);
            // Only one root folder exists, with one child, so the existing folders were reused
            // rather than duplicated.
            Assert.Single(l_objBox.Folders, f => f.DisplayName == m_strRoot);
            Assert.Single(l_objBox.Folders, f => l_objRoot.Id.Equals(f.ParentFolderId));
            // Contacts are compared by first name, the other items by subject. All four items are
            // sorted and expected in the one folder.
            Assert.Equal(new[] { "Call back", "Eva", "Lunch", "Second run" }, ItemsIn("Inbox").Select(i => i is Contact ? ((Contact)i).GivenName : i.Subject).OrderBy(s => s));
        }

        [Fact]
        public void Recurrences_AndAllDayEvents_KeepTheirPattern()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objCalendar = Added(l_objWriter, "Calendar", FolderType.APPOINTMENT);
            SysFolder l_objTasks = Added(l_objWriter, "Tasks", FolderType.TASK);
            DateTime l_dtStart = new DateTime(2024, 1, 9, 8, 0, 0);
            // A daily recurrence every 2 days with no end; the saved pattern must have neither an
            // end date nor a count.
            ItemRecurrence l_objDaily = new ItemRecurrence { m_RecurrencePattern = RecType.Day, RecurrenceStartDate = l_dtStart.Date };
            l_objDaily.DailyRecurrence.Interval = 2;
            l_objDaily.DailyRecurrence.NoEndDate = true;
            ItemRecurrence l_objMonthly = new ItemRecurrence { m_RecurrencePattern = RecType.Month, RecurrenceStartDate = l_dtStart.Date, RecurrenceEndDate = new DateTime(2024, 12, 31) };
            // The Week subtype with a weekday name and a week index gives a relative monthly
            // pattern, such as every second Tuesday.
            l_objMonthly.MonthlyRecurrence.RecSubType = RecSubType.Week;
            l_objMonthly.MonthlyRecurrence.Week_Day = "Tuesday";
            l_objMonthly.MonthlyRecurrence.Week = WeekOfMonth.Second;
            l_objMonthly.MonthlyRecurrence.Interval = 1;
            // EndBy makes the recurrence end date the pattern's end date.
            l_objMonthly.MonthlyRecurrence.EndBy = true;
            ItemRecurrence l_objYearly = new ItemRecurrence { m_RecurrencePattern = RecType.Year, RecurrenceStartDate = l_dtStart.Date };
            l_objYearly.YearlyRecurrence.RecSubType = RecSubType.Day;
            l_objYearly.YearlyRecurrence.MonthOfYearEnum = Months.MONTH_MARCH;
            // The day of the month is given as a string and read back as the integer 15.
            l_objYearly.YearlyRecurrence.DayOfMonth = "15";
            l_objYearly.YearlyRecurrence.EndAfter = true;
            l_objYearly.YearlyRecurrence.Occurrence = 3;
            // The task recurrence is set through RecurrencePattern rather than
            // m_RecurrencePattern, and its days are given as a name rather than a number; both
            // forms must work.
            ItemRecurrence l_objTaskWeekly = new ItemRecurrence { RecurrencePattern = RecType.Week, RecurrenceStartDate = l_dtStart.Date, RecurrenceEndDate = new DateTime(2024, 3, 1) };
            l_objTaskWeekly.WeeklyRecurrence.WeekDays = "Friday";
            l_objTaskWeekly.WeeklyRecurrence.Interval = 1;
            l_objTaskWeekly.WeeklyRecurrence.EndBy = true;
            AppointmentItem l_objAllDay = NewAppointment("Holiday", new DateTime(2024, 5, 1, 10, 30, 0), null);
            l_objAllDay.End = new DateTime(2024, 5, 2, 10, 30, 0);
            // An all-day event whose start and end carry a time of day. The asserts expect both
            // cut back to midnight of their own day.
            l_objAllDay.AllDayEvent = true;

            Assert.True(Write(l_objWriter, l_objCalendar, NewAppointment("Gym", l_dtStart, l_objDaily)));
            Assert.True(Write(l_objWriter, l_objCalendar, NewAppointment("Review", l_dtStart, l_objMonthly)));
            Assert.True(Write(l_objWriter, l_objCalendar, NewAppointment("Anniversary", l_dtStart, l_objYearly)));
            Assert.True(Write(l_objWriter, l_objCalendar, l_objAllDay));
            // A task is made recurring through IsRecurring together with ObjectRecurrence.
            Assert.True(Write(l_objWriter, l_objTasks, new TaskItem { Subject = "Report", IsRecurring = true, ObjectRecurrence = l_objTaskWeekly, Task_ID = new TaskID(SourceFolderID(), "t3") }));

            Dictionary<string, Appointment> l_objSaved = ItemsIn("Calendar").Cast<Appointment>().ToDictionary(a => a.Subject);
            Recurrence.DailyPattern l_objGym = Assert.IsType<Recurrence.DailyPattern>(l_objSaved["Gym"].Recurrence);
            Assert.Equal(2, l_objGym.Interval);
            Assert.Null(l_objGym.EndDate);
            Assert.Null(l_objGym.NumberOfOccurrences);
            Recurrence.RelativeMonthlyPattern l_objReview = Assert.IsType<Recurrence.RelativeMonthlyPattern>(l_objSaved["Review"].Recurrence);
            Assert.Equal(DayOfTheWeek.Tuesday, l_objReview.DayOfTheWeek);
            Assert.Equal(DayOfTheWeekIndex.Second, l_objReview.DayOfTheWeekIndex);
            Assert.Equal(new DateTime(2024, 12, 31), l_objReview.EndDate);
            Recurrence.YearlyPattern l_objAnniversary = Assert.IsType<Recurrence.YearlyPattern>(l_objSaved["Anniversary"].Recurrence);
            Assert.Equal(Month.March, l_objAnniversary.Month);
            Assert.Equal(15, l_objAnniversary.DayOfMonth);
            Assert.Equal(3, l_objAnniversary.NumberOfOccurrences);
            Assert.True(l_objSaved["Holiday"].IsAllDayEvent);
            Assert.Equal(new DateTime(2024, 5, 1), l_objSaved["Holiday"].Start);
            Assert.Equal(new DateTime(2024, 5, 2), l_objSaved["Holiday"].End);
            Recurrence.WeeklyPattern l_objReport = Assert.IsType<Recurrence.WeeklyPattern>(Assert.IsType<Task>(Assert.Single(ItemsIn("Tasks"))).Recurrence);
            Assert.Equal("Friday", string.Join(",", l_objReport.DaysOfTheWeek));
            Assert.Equal(new DateTime(2024, 3, 1), l_objReport.EndDate);
        }

        [Fact]
        public void AddItem_RenewsATokenAboutToExpire()
        {
            IMailboxWriter l_objWriter = OpenWriter();
            SysFolder l_objInbox = Added(l_objWriter, "Inbox", FolderType.NOTE);
            // The token and account maps are static and keyed by account, so this change is seen
            // by everything in the process that uses the admin account.
            string l_strOldToken = ADOperations.tokenMapping[ADMIN];
            DateTimeOffset l_dtExpired = DateTimeOffset.Now.AddMinutes(-1);
            // Same token as before, but with an expiry one minute in the past, so the next write
            // has to renew it.
            ADOperations.accountMapping[ADMIN] = new AuthenticationResult(l_strOldToken, false, ADMIN, l_dtExpired, l_dtExpired, "local", null, null, new string[0], Guid.NewGuid());

            Assert.True(Write(l_objWriter, l_objInbox, new Mail { Subject = "After renewal", Body = "text", m_objMail_ID = new MailID(SourceFolderID(), "m5") }));

            // A new token is stored for the account, and the write still succeeds.
            Assert.NotEqual(l_strOldToken, ADOperations.tokenMapping[ADMIN]);
            Assert.Single(ItemsIn("Inbox"));
        }

        #endregion
    }
}
