using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI;
using Tests.TestHelpers;
using Xunit;
using static Tests.TestHelpers.SearchWindow;

namespace Tests.SearchUI
{
    /// <summary>
    /// The search program's jobs, through its own start (Program.CreateSearchForm) on a folder of
    /// .eml files made here, driven through the search control's own buttons and lists.
    /// </summary>
    public class SearchProgramTests
    {
        #region Helpers

        /// <summary>
        /// Three mails with "zeppelin" (two in the body, one in an attached text file) and one
        /// without.
        /// </summary>
        private static string MakeMailFolder()
        {
            string l_strFolder = Path.Combine(Path.GetTempPath(), "SearchUITests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(l_strFolder, "mails"));
            WriteMail(l_strFolder, "a.eml", "Alice <alice@example.com>", "Budget meeting", "Mon, 01 Jun 2020 10:00:00 +0000",
                "multipart/mixed; boundary=\"XX\"",
                "--XX\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nThe quarterly budget is ready.\r\n" +
                "--XX\r\nContent-Type: text/plain; name=\"notes.txt\"\r\nContent-Disposition: attachment; filename=\"notes.txt\"\r\n\r\n" +
                "The budget notes mention the zeppelin project.\r\n--XX--\r\n");
            WriteMail(l_strFolder, "b.eml", "Carol <carol@example.com>", "Lunch", "Tue, 02 Jun 2020 12:00:00 +0000",
                "text/plain; charset=utf-8", "Shall we have lunch on Friday?\r\nThe zeppelin museum is nearby.\r\n");
            WriteMail(l_strFolder, "c.eml", "Dave <dave@example.com>", "Holiday photos", "Wed, 03 Jun 2020 09:00:00 +0000",
                "text/plain; charset=utf-8", "Here are the photos from the zeppelin trip.\r\n");
            WriteMail(l_strFolder, "d.eml", "Erin <erin@example.com>", "Invoice", "Thu, 04 Jun 2020 09:00:00 +0000",
                "text/plain; charset=utf-8", "Please pay the invoice.\r\n");
            return l_strFolder;
        }

        /// <summary>
        /// Starts the program on a new mail folder, shows its window and hands it to the test; the
        /// program's window stays open, any other window (an alert) is closed and reported.
        /// </summary>
        private static List<string> RunSearchWindow(Action<string, Form, Control> p_Test)
        {
            string l_strFolder = MakeMailFolder();
            return SearchWindow.Run(Path.Combine(l_strFolder, "mails"), Path.Combine(l_strFolder, "work"),
                (p_objForm, p_objSearch) => p_Test(l_strFolder, p_objForm, p_objSearch));
        }

        /// <summary>
        /// Types the text into the general search box, clicks Search and waits for the search to end.
        /// </summary>
        private static void Search(Control p_objSearch, string p_strText)
        {
            SearchUserControl l_objSearch = (SearchUserControl)p_objSearch;
            bool l_blStarted = false;
            SearchUserControl.SearchProcessStarted l_objStarted = () => l_blStarted = true;
            l_objSearch.OnSearchStarted += l_objStarted;
            Find<TextBox>(p_objSearch, "txtSearchString").Text = p_strText;
            Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch").PerformClick();
            // The click first stops the previous search, which completes too; the new search has
            // ended once it has started and completed.
            WaitFor(() => l_blStarted && l_objSearch.SearchState == enumSearchState.Completed);
            l_objSearch.OnSearchStarted -= l_objStarted;
        }

        /// <summary>
        /// The text of every row of the result list on the result tab of the given name.
        /// </summary>
        private static List<string> ResultRows(Control p_objSearch, string p_strTabName)
        {
            TabControl l_objTabs = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
            TabPage l_objPage = l_objTabs.TabPages[p_strTabName];
            if (l_objPage == null)
                return new List<string>();
            DataGridView l_objGrid = AllControls(l_objPage).OfType<DataGridView>().Single();
            return l_objGrid.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToList();
        }

        /// <summary>
        /// Runs the program's Main in an AppDomain of its own (Main sets the visual styles of its
        /// domain) and gives the windows and alerts it showed.
        /// </summary>
        public class MainRunner : MarshalByRefObject
        {
            public List<string> RunMain(string[] p_arrArgs)
            {
                return WindowCatcher.Run(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(Program).Assembly.Location, p_arrArgs));
            }
        }

        #endregion

        [Fact]
        public void Start_OnAFolderThatIsNotThere_SaysSoAndEnds()
        {
            string l_strFolder = Path.Combine(Path.GetTempPath(), "SearchUITests", Guid.NewGuid().ToString("N"));
            AppDomain l_objDomain = AppDomain.CreateDomain("SearchUI", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                MainRunner l_objRunner = (MainRunner)l_objDomain.CreateInstanceAndUnwrap(typeof(MainRunner).Assembly.FullName, typeof(MainRunner).FullName);
                Assert.Equal(new[] { "MessageBoxForm: PrinoVex Search | The mail folder " + l_strFolder + " does not exist." }, l_objRunner.RunMain(new[] { l_strFolder }));
            }
            finally
            {
                AppDomain.Unload(l_objDomain);
            }
        }

        [Fact]
        public void Start_IndexesTheFolderAndShowsTheSearchWindow()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objForm, p_objSearch) =>
            {
                Assert.True(p_objForm.Visible);
                Assert.Equal("General Search", Find<TabControl>(p_objSearch, "tabControl_Search").TabPages["tabPage_GeneralSearch"].Text);
                Assert.True(Find<TextBox>(p_objSearch, "txtSearchString").Visible);
                // The engine's mail index of the folder was written.
                Assert.NotEmpty(Directory.GetDirectories(Path.Combine(p_strFolder, "work", "index"), "MailStorage", SearchOption.AllDirectories));
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void GeneralSearch_ShowsMatchingMailsAndAttachmentsWithTheFoundCount()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objForm, p_objSearch) =>
            {
                // An empty search box finds nothing and says so.
                Search(p_objSearch, "");
                Label l_lblNoResult = Find<Label>(p_objSearch, "lblNoResult");
                Assert.True(l_lblNoResult.Visible);
                Assert.Equal("No result found.", l_lblNoResult.Text);

                Search(p_objSearch, "zeppelin");
                WaitFor(() => ResultRows(p_objSearch, "tabPageMail").Count == 2 && ResultRows(p_objSearch, "tabPageAttachment").Count == 1);
                Assert.Equal("3", Find<Label>(p_objSearch, "lblFoundItems").Text);
                Assert.False(l_lblNoResult.Visible);
                List<string> l_lstMails = ResultRows(p_objSearch, "tabPageMail");
                Assert.Contains(l_lstMails, r => r.Contains("Lunch"));
                Assert.Contains(l_lstMails, r => r.Contains("Holiday photos"));
                Assert.Contains(ResultRows(p_objSearch, "tabPageAttachment"), r => r.Contains("notes.txt"));
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void SelectingAResult_ShowsTheMailInThePreviewWithTheHitsHighlighted()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objForm, p_objSearch) =>
            {
                Search(p_objSearch, "zeppelin");
                WaitFor(() => ResultRows(p_objSearch, "tabPageMail").Count == 2);
                Panel l_objPreviewPane = Find<SplitContainer>(p_objSearch, "splitContainer1").Panel2;
                Func<TextBox> l_objHeader = () => AllControls(l_objPreviewPane).OfType<TextBox>().FirstOrDefault(t => t.Name == "txtHeader");
                // On the Mail tab the first mail found is shown at once; the other one is picked in
                // the list.
                TabControl l_objResultTabs = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
                TabPage l_objMailPage = l_objResultTabs.TabPages["tabPageMail"];
                l_objResultTabs.SelectedTab = l_objMailPage;
                WaitFor(() => l_objHeader() != null && l_objHeader().Text.Contains("Subject: "));
                string l_strOther = l_objHeader().Text.Contains("Subject: Lunch") ? "Holiday photos" : "Lunch";
                DataGridView l_objGrid = AllControls(l_objMailPage).OfType<DataGridView>().Single();
                l_objGrid.ClearSelection();
                l_objGrid.Rows[ResultRows(p_objSearch, "tabPageMail").FindIndex(r => r.Contains(l_strOther))].Selected = true;

                WaitFor(() => l_objHeader().Text.Contains("Subject: " + l_strOther));
                RichTextBox l_rtbBody = AllControls(l_objPreviewPane).OfType<RichTextBox>().Single();
                Assert.Contains(l_strOther == "Lunch" ? "The zeppelin museum is nearby." : "photos from the zeppelin trip", l_rtbBody.Text);
                l_rtbBody.Select(l_rtbBody.Text.IndexOf("zeppelin", StringComparison.Ordinal), "zeppelin".Length);
                Assert.True(l_rtbBody.SelectionFont.Bold);
                l_rtbBody.Select(0, 4);
                Assert.False(l_rtbBody.SelectionFont.Bold);
            });
            Assert.Empty(l_lstAlerts);
        }
    }
}
