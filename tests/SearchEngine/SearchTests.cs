/*
 * Checks single searches on the shared fixture index: each search mode on one field, folder and
 * date filters, highlighting, and stopping and resetting a search. Highlighting and GetResult
 * depend on the state that the last Search left in the same engine instance, and ResetSearch
 * clears that state.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using Xunit;
using static Tests.SearchEngine.EngineHelper;

namespace Tests.SearchEngine
{
    public class SearchEngineSearchTests : IClassFixture<MailboxIndex>
    {
        private readonly string m_strIndex;
        private static readonly FolderID[] BothFolders = { Inbox, Sent };

        public SearchEngineSearchTests(MailboxIndex p_objIndex)
        {
            m_strIndex = p_objIndex.IndexFolder;
        }

        /// <summary>
        /// Each row gives a mode, a field, the text, an optional third operand (set only on the
        /// proximity rows) and the expected ids, comma-separated in the order Ids returns them.
        /// quick fox with 2 finds m1, but quick dog finds nothing.
        /// </summary>
        [Theory]
        [InlineData(ISearch.SearchMode.eMail_Contains, "Subject", "report", null, "m1,m4")]
        [InlineData(ISearch.SearchMode.eMail_Contains_AND, "Body", "quik", null, "m1,m4")]
        [InlineData(ISearch.SearchMode.eMail_Contains_NEAR, "Body", "lazy", null, "m1")]
        [InlineData(ISearch.SearchMode.eMail_Contains_WordStem, "Body", "runs", null, "m2")]
        [InlineData(ISearch.SearchMode.eMail_RegularExpression, "Body", @"^\d{2}$", null, "m3")]
        [InlineData(ISearch.SearchMode.eMail_ProximitySearch, "Body", "quick fox", "2", "m1")]
        [InlineData(ISearch.SearchMode.eMail_ProximitySearch, "Body", "quick dog", "2", "")]
        [InlineData(ISearch.SearchMode.eMail_Contains, "Body", "zebra", null, "")]
        public void SearchInEachMode_GivesTheMatchingMails(ISearch.SearchMode p_Mode, string p_strField, string p_strText, string p_strOperand3, string p_strExpected)
        {
            SearchReturnTypeParams l_objResult = NewEngine(m_strIndex).Search(Search(m_strIndex, p_Mode, ISearch.MessagingItemType.eMail, BothFolders, Words(p_strField, p_strText, ISearch.Conjuntions.NONE, p_strOperand3)));

            // RemoveEmptyEntries turns an empty expected string into no ids. So the zebra and
            // quick dog rows expect no results and a TotalHits of 0.
            string[] l_arrExpected = p_strExpected.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(l_arrExpected, Ids(l_objResult.Results));
            Assert.Equal(l_arrExpected.Length, l_objResult.TotalHits);
        }

        [Fact]
        public void SearchWithFolderAndDateFilters_KeepsOnlyTheMailsInside()
        {
            ISearch l_objEngine = NewEngine(m_strIndex);

            Assert.Equal(new[] { "m1" }, Ids(l_objEngine.Search(Search(m_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, new[] { Inbox }, Words("Subject", "report"))).Results));
            // No folder filter: the mails of every folder.
            SearchParams l_objAllFolders = Search(m_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, BothFolders, Words("Subject", "report"));
            // Removing the reader id entry from the filter dictionary drops the folder limit that
            // the helper set. So m4, which the Inbox-only search leaves out, is found too.
            l_objAllFolders.DicFilterObj.Remove(ISearch.SearchFilterItem.READER_ID_FILTER);
            Assert.Equal(new[] { "m1", "m4" }, Ids(l_objEngine.Search(l_objAllFolders).Results));
            // The subject filter's AND joins it to the received-date range of 15 to 31 January
            // 2024. That range keeps m4 and leaves m1 out, and the regular-expression mode must
            // honour the same range.
            Assert.Equal(new[] { "m4" }, Ids(l_objEngine.Search(Search(m_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, BothFolders,
                Words("Subject", "report", ISearch.Conjuntions.AND), Dates("ReceivedDateTime", "2024-01-15", "2024-01-31"))).Results));
            Assert.Equal(new[] { "m4" }, Ids(l_objEngine.Search(Search(m_strIndex, ISearch.SearchMode.eMail_RegularExpression, ISearch.MessagingItemType.eMail, BothFolders,
                Words("Subject", "^rep", ISearch.Conjuntions.AND), Dates("ReceivedDateTime", "2024-01-15", "2024-01-31"))).Results));
        }

        [Fact]
        public void HighlightAfterSearch_MarksTheHitsInTheBody()
        {
            ISearch l_objEngine = NewEngine(m_strIndex);
            l_objEngine.Search(Search(m_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, BothFolders, Words("Body", "quick")));

            // GetHighlightedToken marks terms from the engine's last search, here quick. quickly
            // is wrapped as well, and each hit gets its own yellow span.
            string l_strHighlighted = l_objEngine.GetHighlightedToken("The quick fox ran quickly home", ISearch.MessagingItemType.eMail);

            Assert.Equal("The <span style=background-color:Yellow>quick</span> fox ran <span style=background-color:Yellow>quickly</span> home", l_strHighlighted);
            // the search program reads the hits back with this pattern (BusinessLogic.ExtractTokensFromHighlightedScript)
            Assert.Equal(new[] { "quick", "quickly" }, Regex.Matches(l_strHighlighted, "<span.*?>(.*?)<\\/span>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void StopSearch_EndsTheRunningSearch_AndResetSearch_DropsItsResults()
        {
            ISearch l_objEngine = NewEngine(m_strIndex);
            SearchParams l_objParams = Search(m_strIndex, ISearch.SearchMode.eMail_Contains, ISearch.MessagingItemType.eMail, BothFolders, Words("Subject", "report"));

            // A search clears the stop flag as it starts, so a stop requested before that is lost;
            // StopSearch must end one of a few searches that it is asked to stop throughout.
            bool l_blStopped = false;
            // Makes up to 20 tries. Each try runs the search on another thread while this thread
            // calls StopSearch for as long as that thread lives. The result starts non-null, so
            // only a null returned by Search, the sign of a stopped search, ends the loop.
            for (int l_iTry = 0; l_iTry < 20 && !l_blStopped; l_iTry++)
            {
                SearchReturnTypeParams l_objStopped = new SearchReturnTypeParams();
                Thread l_objSearch = new Thread(() => l_objStopped = l_objEngine.Search(l_objParams));
                l_objSearch.Start();
                while (l_objSearch.IsAlive)
                    l_objEngine.StopSearch();
                l_blStopped = l_objStopped == null;
            }
            Assert.True(l_blStopped);

            // After a stop the same engine still searches normally, and GetResult from position 1
            // returns its two hits.
            Assert.Equal(new[] { "m1", "m4" }, Ids(l_objEngine.Search(l_objParams).Results));
            Assert.Equal(2, l_objEngine.GetResult(new GetResultsParams { itemType = ISearch.MessagingItemType.eMail, StartCount = 1 }).Count);

            // ResetSearch drops the last search. GetResult then gives null and highlighting gives
            // an empty string, since no search terms remain.
            l_objEngine.ResetSearch();
            Assert.Null(l_objEngine.GetResult(new GetResultsParams { itemType = ISearch.MessagingItemType.eMail, StartCount = 1 }));
            Assert.Equal("", l_objEngine.GetHighlightedToken("a quick fox", ISearch.MessagingItemType.eMail));
        }
    }
}
