/*
 * Checks how one engine pages a large hit list and drops duplicate hits. A first engine indexes
 * 230 mails, and a second engine over the same folder runs the search. Its Search call reports all
 * 230 as TotalHits but returns only 100. Later GetResult calls on that same engine hand out the
 * rest of that search's hits, starting from the given position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using Xunit;
using static Tests.SearchEngine.EngineHelper;
using Result = PrinoVex.ISearch.ISearch.Result;

namespace Tests.SearchEngine
{
    public class SearchEnginePagingTests
    {
        [Fact]
        public void PageThroughMoreThan100Hits_AndRemoveDuplicatesByMD5()
        {
            string l_strIndex = NewFolder();
            // 230 mails; each two in a row are copies (same MD5)
            List<IndexParams> l_lstItems = Enumerable.Range(0, 230).Select(i => Mail(Inbox, "b" + i.ToString("000"), "bulk " + i, "common words", new DateTime(2024, 4, 1), "hash" + (i / 2))).ToList();
            IndexAll(NewEngine(l_strIndex), l_strIndex, l_lstItems, new Dictionary<AttachmentID, Attachment>());

            ISearch l_objEngine = NewEngine(l_strIndex);
            SearchParams l_objParams = Search(l_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, new[] { Inbox }, Words("Body", "common"));
            SearchReturnTypeParams l_objFirst = l_objEngine.Search(l_objParams);
            Assert.Equal(230, l_objFirst.TotalHits);
            Assert.Equal(100, l_objFirst.Results.Count);

            List<Result> l_lstAll = new List<Result>();
            // Start positions are 1-based. Together, 1, 101 and 201 must give back all 230 hits,
            // each mail once, and the first 100 must come in the same order as the Search page.
            foreach (int l_iStart in new[] { 1, 101, 201 })
                l_lstAll.AddRange(l_objEngine.GetResult(new GetResultsParams { itemType = ISearch.MessagingItemType.eMail, StartCount = l_iStart }));
            Assert.Equal(230, l_lstAll.Count);
            Assert.Equal(l_lstItems.Select(p => ((MailID)p.Id).m_strMailID).OrderBy(s => s), Ids(l_lstAll));
            Assert.Equal(Ids(l_objFirst.Results), Ids(l_lstAll.Take(100).ToList()));

            l_objParams.RemoveDuplicateResults = true;
            List<Result> l_lstUnique = l_objEngine.Search(l_objParams).Results;
            Assert.Equal(100, l_lstUnique.Count);
            Assert.Equal(100, l_lstUnique.Select(r => r.MD5).Distinct().Count());
            // The later hits drop the copies of those on the first page too: each hash once in all.
            List<Result> l_lstRest = l_objEngine.GetResult(new GetResultsParams { itemType = ISearch.MessagingItemType.eMail, StartCount = 101 });
            // i / 2 gives the hashes hash0 to hash114, 115 in all. The first page holds 100 of
            // them, so the later hits must add the other 15 and repeat none of the first 100.
            Assert.Equal(Enumerable.Range(0, 115).Select(i => "hash" + i).OrderBy(s => s), l_lstUnique.Concat(l_lstRest).Select(r => r.MD5).OrderBy(s => s));
        }
    }
}
