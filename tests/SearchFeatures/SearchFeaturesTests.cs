using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI;
using SelriVel.Tools.SearchUI.Classes;
using Tests.TestHelpers;
using Xunit;

namespace Tests.SearchFeatures
{
    /// <summary>
    /// The search program's query builder, search modes, predefined, advanced and proximity
    /// searches, stop, settings and keywords, through its own start (Program.CreateSearchForm) on
    /// mails made here, driven through the search control's own buttons, lists and dialogs.
    /// </summary>
    public class SearchFeaturesTests
    {
        #region Helpers

        /// <summary>
        /// Four mails: a (budget meeting, a phone number, an attachment with "zeppelin"), b and c
        /// (zeppelin in the body; c holds a web address), d (invoice).
        /// </summary>
        private static string MakeMailFolder()
        {
            string l_strFolder = Path.Combine(Path.GetTempPath(), "SearchFeaturesTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(l_strFolder, "mails"));
            WriteMail(l_strFolder, "a.eml", "Alice <alice@example.com>", "Budget meeting", "Mon, 01 Jun 2020 10:00:00 +0000",
                "multipart/mixed; boundary=\"XX\"",
                "--XX\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nThe quarterly budget is ready. Call me at 555-123-4567.\r\n" +
                "--XX\r\nContent-Type: text/plain; name=\"notes.txt\"\r\nContent-Disposition: attachment; filename=\"notes.txt\"\r\n\r\n" +
                "The budget notes mention the zeppelin project.\r\n--XX--\r\n");
            WriteMail(l_strFolder, "b.eml", "Carol <carol@example.com>", "Lunch", "Tue, 02 Jun 2020 12:00:00 +0000",
                "text/plain; charset=utf-8", "Shall we have lunch on Friday?\r\nThe zeppelin museum is nearby.\r\n");
            WriteMail(l_strFolder, "c.eml", "Dave <dave@example.com>", "Holiday photos", "Wed, 03 Jun 2020 09:00:00 +0000",
                "text/plain; charset=utf-8", "Here are the photos from the zeppelin trip, see www.example.org for more.\r\n");
            WriteMail(l_strFolder, "d.eml", "Erin <erin@example.com>", "Invoice", "Thu, 04 Jun 2020 09:00:00 +0000",
                "text/plain; charset=utf-8", "Please pay the invoice before the meeting.\r\n");
            return l_strFolder;
        }

        private static void WriteMail(string p_strFolder, string p_strName, string p_strFrom, string p_strSubject, string p_strDate, string p_strContentType, string p_strBody)
        {
            File.WriteAllText(Path.Combine(p_strFolder, "mails", p_strName),
                "From: " + p_strFrom + "\r\nTo: Bob <bob@example.com>\r\nSubject: " + p_strSubject + "\r\nDate: " + p_strDate +
                "\r\nMIME-Version: 1.0\r\nContent-Type: " + p_strContentType + "\r\n\r\n" + p_strBody);
        }

        /// <summary>
        /// Starts the program on a new mail folder and hands its search control to the test; the
        /// program's window and the dialogs the test fills stay open, any other window (an alert)
        /// is answered with the given answer (or closed) and reported.
        /// </summary>
        private static List<string> RunSearchWindow(Action<SearchUserControl> p_Test, Func<Form, DialogResult> p_Answer = null)
        {
            string l_strFolder = MakeMailFolder();
            return WindowCatcher.Run(() =>
            {
                Form l_objForm = Program.CreateSearchForm(Path.Combine(l_strFolder, "mails"), Path.Combine(l_strFolder, "work"));
                try
                {
                    l_objForm.Show();
                    SearchUserControl l_objSearch = l_objForm.Controls.OfType<SearchUserControl>().Single();
                    WaitFor(() => l_objSearch.Created);
                    p_Test(l_objSearch);
                }
                finally
                {
                    l_objForm.Close();
                }
            }, 120000, p_objForm => p_objForm.Controls.OfType<SearchUserControl>().Any() || p_objForm is KeywordForm || p_objForm is SearchSettingsForm, p_Answer);
        }

        private static void WaitFor(Func<bool> p_Condition, int p_iTimeoutMs = 30000)
        {
            DateTime l_dtEnd = DateTime.Now.AddMilliseconds(p_iTimeoutMs);
            while (!p_Condition())
            {
                if (DateTime.Now > l_dtEnd)
                    throw new TimeoutException("Condition not met in time");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control p_objParent, string p_strName) where T : Control
        {
            return (T)p_objParent.Controls.Find(p_strName, true).Single();
        }

        private static IEnumerable<Control> AllControls(Control p_objParent)
        {
            foreach (Control l_objChild in p_objParent.Controls)
            {
                yield return l_objChild;
                foreach (Control l_objGrandChild in AllControls(l_objChild))
                    yield return l_objGrandChild;
            }
        }

        /// <summary>
        /// Runs the click (a search button) and waits until the search it starts has ended.
        /// </summary>
        private static void RunSearch(SearchUserControl p_objSearch, Action p_Click)
        {
            bool l_blStarted = false;
            SearchUserControl.SearchProcessStarted l_objStarted = () => l_blStarted = true;
            p_objSearch.OnSearchStarted += l_objStarted;
            p_Click();
            try { WaitFor(() => l_blStarted && p_objSearch.SearchState == enumSearchState.Completed); }
            catch (TimeoutException) { throw new TimeoutException("started=" + l_blStarted + " state=" + p_objSearch.SearchState); }
            p_objSearch.OnSearchStarted -= l_objStarted;
            // Result rows are added by the control's result workers after the search ends.
            DateTime l_dtEnd = DateTime.Now.AddMilliseconds(1500);
            while (DateTime.Now < l_dtEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Selects the search mode of the general search box, types the text and clicks Search.
        /// </summary>
        private static void GeneralSearch(SearchUserControl p_objSearch, string p_strMode, string p_strText)
        {
            ComboBox l_cmbMode = FilterControl(p_objSearch).m_ComboBx_SearchType;
            l_cmbMode.SelectedItem = l_cmbMode.Items.Cast<ComboBoxItem>().Single(i => i.ItemName == p_strMode);
            Find<TextBox>(p_objSearch, "txtSearchString").Text = p_strText;
            RunSearch(p_objSearch, () => Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch").PerformClick());
        }

        private static FiltersUserControl FilterControl(SearchUserControl p_objSearch)
        {
            return Find<Panel>(p_objSearch, "pnlFilter").Controls.OfType<FiltersUserControl>().Single();
        }

        /// <summary>
        /// The subjects (mails) or file names (attachments) on the result tab of the given name,
        /// sorted; none when the tab is not there.
        /// </summary>
        private static List<string> Hits(SearchUserControl p_objSearch, string p_strTabName)
        {
            TabPage l_objPage = Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages[p_strTabName];
            if (l_objPage == null)
                return new List<string>();
            DataGridView l_objGrid = AllControls(l_objPage).OfType<DataGridView>().Single();
            string l_strColumn = p_strTabName == "tabPageMail" ? "Subject" : "File Name";
            int l_iColumn = l_objGrid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == l_strColumn).Index;
            return l_objGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[l_iColumn].Value)).OrderBy(s => s).ToList();
        }

        private static List<string> MailHits(SearchUserControl p_objSearch)
        {
            return Hits(p_objSearch, "tabPageMail");
        }

        #endregion

        [Fact]
        public void SearchModes_EachModeFindsItsOwnHits()
        {
            List<string> l_lstAlerts = RunSearchWindow(p_objSearch =>
            {
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos", "Lunch" }, MailHits(p_objSearch));
                Assert.Equal(new[] { "notes.txt" }, Hits(p_objSearch, "tabPageAttachment"));

                GeneralSearch(p_objSearch, "General Search", "zepelin");
                Assert.Empty(MailHits(p_objSearch));

                GeneralSearch(p_objSearch, "Fuzzy Search", "zepelin");
                Assert.Equal(new[] { "Holiday photos", "Lunch" }, MailHits(p_objSearch));

                GeneralSearch(p_objSearch, "Wildcard Search", "lu?ch");
                Assert.Equal(new[] { "Lunch" }, MailHits(p_objSearch));

                GeneralSearch(p_objSearch, "Regular Expression Search", "inv[a-z]+e");
                Assert.Equal(new[] { "Invoice" }, MailHits(p_objSearch));

                GeneralSearch(p_objSearch, "General Search", "meetings");
                Assert.Empty(MailHits(p_objSearch));

                GeneralSearch(p_objSearch, "Stem Search", "meetings");
                Assert.Equal(new[] { "Budget meeting", "Invoice" }, MailHits(p_objSearch));
            });
            Assert.Empty(l_lstAlerts);
        }
    }
}
