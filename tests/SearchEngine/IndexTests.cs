/*
 * Runs the engine end to end. A fresh engine indexes the MailboxIndex items while the test records
 * the attachment-created and index-complete events. A second engine is then opened on the same
 * folder and checks that subject, calendar-location and attachment-text searches each return
 * exactly the expected IDs.
 */
using System.Collections.Generic;
using System.Linq;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using Xunit;
using static Tests.SearchEngine.EngineHelper;

namespace Tests.SearchEngine
{
    public class SearchEngineIndexTests
    {
        [Fact]
        public void IndexMailsCalendarItemAndAttachments_ThenCloseIndex_EachIsFound()
        {
            string l_strIndex = NewFolder();
            ISearch l_objEngine = NewEngine(l_strIndex);
            List<AttachmentCreatedParam> l_lstCreated = new List<AttachmentCreatedParam>();
            string l_strCompleted = null;
            // The lock protects the list in case the engine raises attachment events from more
            // than one thread.
            l_objEngine.eventAttachmentCreated += p => { lock (l_lstCreated) l_lstCreated.Add(p); };
            l_objEngine.eventIndexComplete += (id, path) => l_strCompleted = id + "|" + path;

            Dictionary<AttachmentID, Attachment> l_dicStore;
            IndexAll(l_objEngine, l_strIndex, MailboxIndex.Items(out l_dicStore), l_dicStore);

            Assert.Equal("SRC1|source", l_strCompleted);
            // Each of m1's three attachments must be reported exactly once. The IDs are sorted so
            // their order doesn't matter.
            Assert.Equal(new[] { "m1-a1", "m1-a2", "m1-a3" }, l_lstCreated.Select(p => p.p_UniqAttachId).OrderBy(s => s));

            // Searching goes through a second engine, so the hits come from the closed index
            // folder and not from the instance that built it.
            ISearch l_objSearcher = NewEngine(l_strIndex);
            FolderID[] l_arrFolders = { Inbox, Sent };
            // report matches m1 in Inbox and m4 in Sent, so both folders are searched.
            Assert.Equal(new[] { "m1", "m4" }, Ids(l_objSearcher.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, l_arrFolders, Words("Subject", "report"))).Results));
            // Lower-case room is expected to find the Location value Room 4.
            Assert.Equal(new[] { "c1" }, Ids(l_objSearcher.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.Calendar, l_arrFolders, Words("Location", "room"))).Results));
            // the text file, the embedded message and the PDF are each found by their own text
            Assert.Equal(new[] { "m1-a1" }, Ids(l_objSearcher.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMailAttachment, l_arrFolders, Words("ATTACHMENT", "budget"))).Results));
            Assert.Equal(new[] { "m1-a2" }, Ids(l_objSearcher.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMailAttachment, l_arrFolders, Words("ATTACHMENT", "overdue"))).Results));
            Assert.Equal(new[] { "m1-a3" }, Ids(l_objSearcher.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMailAttachment, l_arrFolders, Words("ATTACHMENT", "forecast"))).Results));
        }
    }
}
