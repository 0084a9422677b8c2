/*
 * Checks how filter conjunctions combine, and that oversized field values still leave an item
 * findable. Most searches run against the shared fixture index, each through a fresh engine. The
 * long-value test builds its own index in a new folder.
 */
using System;
using System.Collections.Generic;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using Xunit;
using static Tests.SearchEngine.EngineHelper;

namespace Tests.SearchEngine
{
    public class SearchEngineRulesTests : IClassFixture<MailboxIndex>
    {
        private readonly string m_strIndex;

        public SearchEngineRulesTests(MailboxIndex p_objIndex)
        {
            m_strIndex = p_objIndex.IndexFolder;
        }

        /// <summary>
        /// Runs one mail search over Inbox and Sent with the given filters and returns the hit ids.
        /// It opens a new engine each time, so no search state carries over between calls.
        /// </summary>
        private string[] Find(ISearch.SearchMode p_Mode, params PrinoVex.ISearch.ISearch.Filter[] p_arrFields)
        {
            return Ids(NewEngine(m_strIndex).Search(Search(m_strIndex, p_Mode, ISearch.MessagingItemType.eMail, new[] { Inbox, Sent }, p_arrFields)).Results);
        }

        [Fact]
        public void FilterConjunctions_JoinTheNextFilter()
        {
            // A filter's conjunction links it to the filter after it. quick AND lazy leaves only
            // m1, quick NOT lazy drops m1 and leaves m4, and lazy OR running gives m1 and m2.
            Assert.Equal(new[] { "m1" }, Find(ISearch.SearchMode.eMail_Contains, Words("Body", "quick", ISearch.Conjuntions.AND), Words("Body", "lazy")));
            Assert.Equal(new[] { "m4" }, Find(ISearch.SearchMode.eMail_Contains, Words("Body", "quick", ISearch.Conjuntions.NOT), Words("Body", "lazy")));
            Assert.Equal(new[] { "m1", "m2" }, Find(ISearch.SearchMode.eMail_Contains, Words("Body", "lazy", ISearch.Conjuntions.OR), Words("Body", "running")));
            Assert.Equal(new[] { "m1" }, Find(ISearch.SearchMode.eMail_RegularExpression, Words("Body", "^qu", ISearch.Conjuntions.AND), Words("Body", "^la")));
            Assert.Equal(new[] { "m4" }, Find(ISearch.SearchMode.eMail_RegularExpression, Words("Body", "^qu", ISearch.Conjuntions.NOT), Words("Body", "^la")));
            // The quotes keep the two words together as one phrase in the subject.
            Assert.Equal(new[] { "m1", "m4" }, Find(ISearch.SearchMode.eMail_Contains, Words("Subject", "\"quarterly report\"")));
        }

        [Fact]
        public void ValuesTooLongForOneTerm_DoNotLoseTheItem()
        {
            string l_strIndex = NewFolder();
            // The body's second word is one unbroken run of 40000 letters, yet the search below
            // must still find the mail by its first word through the combined field.
            IndexParams l_objLong = Mail(Inbox, "long", "Long one", "needle " + new string('x', 40000), new DateTime(2024, 5, 1));
            l_objLong.ConcatAllSearchableFieldsIntoNewField = true;
            l_objLong.SearchableFieldNames = new List<string> { "Body" };
            l_objLong.FieldAndItsIndexType = new Dictionary<string, ISearch.IndexType> { { "Subject", ISearch.IndexType.NoAnalyzed } };
            Dictionary<AttachmentID, Attachment> l_dicStore = new Dictionary<AttachmentID, Attachment>();
            // The attachment's text is built the same way, so it too must stay findable by its
            // first word.
            Attach(l_objLong, l_dicStore, "long-a1", "big.txt", FileAttachment("big.txt", System.Text.Encoding.ASCII.GetBytes("haystack " + new string('y', 40000))));
            IndexAll(NewEngine(l_strIndex), l_strIndex, new[] { l_objLong }, l_dicStore);

            ISearch l_objEngine = NewEngine(l_strIndex);
            Assert.Equal(new[] { "long" }, Ids(l_objEngine.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains_NEAR, ISearch.MessagingItemType.eMail, new[] { Inbox }, Words("All", "needle"))).Results));
            Assert.Equal(new[] { "long-a1" }, Ids(l_objEngine.Search(Search(l_strIndex, ISearch.SearchMode.eMail_Contains_NEAR, ISearch.MessagingItemType.eMailAttachment, new[] { Inbox }, Words("ATTACHMENT", "haystack"))).Results));
        }
    }
}
