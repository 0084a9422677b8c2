using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.ISearch;
using SelriVel.Tools.SearchUI;
using SelriVel.Tools.SearchUI.Classes;
using SelriVel.Tools.SearchUI.UserControls;
using Tests.TestHelpers;
using Xunit;
using static Tests.TestHelpers.SearchWindow;

namespace Tests.SearchFeatures
{
    /// <summary>
    /// The search program's search modes, query builder, predefined, advanced and proximity
    /// searches, stop, search settings and keywords, through its own start
    /// (Program.CreateSearchForm) on mails made here, driven through the search control's own
    /// buttons, lists and dialogs.
    /// </summary>
    public class SearchFeaturesTests
    {
        private const string ANOTHER_RESULT_OPEN = "Another search result is open";
        private const string SEARCH_BUSY = "A search is running";

        #region Helpers

        /// <summary>
        /// Four mails: a (budget meeting, a phone number, an attached text with "zeppelin"), b
        /// (lunch, zeppelin), c (holiday photos, zeppelin) and d (invoice); and a calendar item
        /// (zeppelin flight); and as many zeppelin reports ("Report 000"..) as asked for.
        /// </summary>
        private static string MakeMailFolder(int p_iReports)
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
                "text/plain; charset=utf-8", "Here are the photos from the zeppelin trip.\r\n");
            WriteMail(l_strFolder, "d.eml", "Erin <erin@example.com>", "Invoice", "Thu, 04 Jun 2020 09:00:00 +0000",
                "text/plain; charset=utf-8", "Please pay the invoice before the meeting.\r\n");
            File.WriteAllText(Path.Combine(l_strFolder, "mails", "e.ics"), "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Zeppelin flight\r\n" +
                "DESCRIPTION:Board the zeppelin at noon.\r\nDTSTART:20200605T100000Z\r\nDTEND:20200605T120000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            for (int i = 0; i < p_iReports; i++)
                WriteMail(l_strFolder, "r" + i.ToString("000") + ".eml", "Frank <frank@example.com>", "Report " + i.ToString("000"), "Fri, 05 Jun 2020 09:00:00 +0000",
                    "text/plain; charset=utf-8", "The zeppelin report " + i + ".\r\n");
            return l_strFolder;
        }

        /// <summary>
        /// Starts the program on a new mail folder and hands its search control to the test. The
        /// program's window and the dialogs a test fills stay open; a message box gets the answer
        /// that p_Answer gives for its text (closed if none) and is reported.
        /// </summary>
        private static List<string> RunSearchWindow(Action<string, SearchUserControl> p_Test, Func<string, DialogResult> p_Answer = null, int p_iReports = 0)
        {
            string l_strFolder = MakeMailFolder(p_iReports);
            return SearchWindow.Run(Path.Combine(l_strFolder, "mails"), Path.Combine(l_strFolder, "work"),
                (p_objForm, p_objSearch) => p_Test(l_strFolder, p_objSearch), 120000,
                p_objForm => p_objForm is KeywordForm || p_objForm is SearchSettingsForm, p_Answer);
        }

        /// <summary>
        /// A user's click on a control that has no PerformClick (picture boxes, labels).
        /// </summary>
        private static void Click(Control p_objControl)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p_objControl, new object[] { EventArgs.Empty });
        }

        private static void Select(ComboBox p_cmbBox, string p_strItemName)
        {
            p_cmbBox.SelectedItem = p_cmbBox.Items.Cast<object>().Single(i => (i is ComboBoxItem ? ((ComboBoxItem)i).ItemName : i.ToString()) == p_strItemName);
        }

        private static void SelectSearchTab(SearchUserControl p_objSearch, string p_strTabName)
        {
            TabControl l_objTabs = Find<TabControl>(p_objSearch, "tabControl_Search");
            l_objTabs.SelectedTab = l_objTabs.TabPages[p_strTabName];
            Pump(100);
        }

        /// <summary>
        /// Runs the click (a search button) and waits until the search it starts has ended and
        /// its result rows are loaded.
        /// </summary>
        private static void RunSearch(SearchUserControl p_objSearch, Action p_Click)
        {
            bool l_blStarted = false;
            SearchUserControl.SearchProcessStarted l_objStarted = () => l_blStarted = true;
            p_objSearch.OnSearchStarted += l_objStarted;
            p_Click();
            WaitFor(() => l_blStarted && p_objSearch.SearchState == enumSearchState.Completed);
            p_objSearch.OnSearchStarted -= l_objStarted;
            WaitForResultRows(p_objSearch);
        }

        /// <summary>
        /// Selects the search mode of the general search box, types the text and clicks Search.
        /// </summary>
        private static void GeneralSearch(SearchUserControl p_objSearch, string p_strMode, string p_strText)
        {
            Select(FilterControl(p_objSearch).m_ComboBx_SearchType, p_strMode);
            Find<TextBox>(p_objSearch, "txtSearchString").Text = p_strText;
            RunSearch(p_objSearch, () => Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch").PerformClick());
        }

        private static FiltersUserControl FilterControl(SearchUserControl p_objSearch)
        {
            return Find<Panel>(p_objSearch, "pnlFilter").Controls.OfType<FiltersUserControl>().Single();
        }

        /// <summary>
        /// Opens a dialog through p_Open and, once it shows, fills it through p_Fill (which
        /// closes it).
        /// </summary>
        private static void UseDialog<T>(Action p_Open, Action<T> p_Fill) where T : Form
        {
            bool l_blFilled = false;
            System.Windows.Forms.Timer l_objTimer = new System.Windows.Forms.Timer { Interval = 100 };
            l_objTimer.Tick += delegate
            {
                T l_objDialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (l_objDialog == null)
                    return;
                l_objTimer.Stop();
                l_blFilled = true;
                p_Fill(l_objDialog);
            };
            l_objTimer.Start();
            p_Open();
            l_objTimer.Dispose();
            Assert.True(l_blFilled);
        }

        /// <summary>
        /// The subjects (mails, calendar items) or file names (attachments) on the result tab of
        /// the given name, sorted; none when the tab is not there.
        /// </summary>
        private static List<string> Hits(SearchUserControl p_objSearch, string p_strTabName = "tabPageMail")
        {
            TabPage l_objPage = Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages[p_strTabName];
            if (l_objPage == null)
                return new List<string>();
            DataGridView l_objGrid = AllControls(l_objPage).OfType<DataGridView>().Single();
            string l_strColumn = p_strTabName == "tabPageAttachment" ? "File Name" : "Subject";
            int l_iColumn = l_objGrid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == l_strColumn).Index;
            return l_objGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[l_iColumn].Value)).OrderBy(s => s).ToList();
        }

        /// <summary>
        /// True when the mail preview shows the text in bold (a highlighted hit).
        /// </summary>
        private static bool PreviewShowsInBold(SearchUserControl p_objSearch, string p_strText)
        {
            RichTextBox l_rtbBody = AllControls(Find<SplitContainer>(p_objSearch, "splitContainer1").Panel2).OfType<RichTextBox>().FirstOrDefault(r => r.Text.Contains(p_strText));
            if (l_rtbBody == null)
                return false;
            l_rtbBody.Select(l_rtbBody.Text.IndexOf(p_strText, StringComparison.Ordinal), p_strText.Length);
            return l_rtbBody.SelectionFont.Bold;
        }

        private static DialogResult AnswerNoToSaving(string p_strMessage)
        {
            return p_strMessage.StartsWith(ANOTHER_RESULT_OPEN) ? DialogResult.No : DialogResult.None;
        }

        #endregion

        [Fact]
        public void SearchModes_EachModeOfTheSearchBoxFindsItsOwnHits()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos", "Lunch" }, Hits(p_objSearch));
                Assert.Equal(new[] { "notes.txt" }, Hits(p_objSearch, "tabPageAttachment"));

                // A misspelling: found only by the fuzzy search.
                GeneralSearch(p_objSearch, "General Search", "zepelin");
                Assert.Empty(Hits(p_objSearch));
                GeneralSearch(p_objSearch, "Fuzzy Search", "zepelin");
                Assert.Equal(new[] { "Holiday photos", "Lunch" }, Hits(p_objSearch));

                GeneralSearch(p_objSearch, "Wildcard Search", "lu?ch");
                Assert.Equal(new[] { "Lunch" }, Hits(p_objSearch));

                GeneralSearch(p_objSearch, "Regular Expression Search", "inv[a-z]{1,3}e");
                Assert.Equal(new[] { "Invoice" }, Hits(p_objSearch));
                // The preview highlights the match itself, not as many letters as the pattern has.
                WaitFor(() => PreviewShowsInBold(p_objSearch, "invoice"));
                Assert.False(PreviewShowsInBold(p_objSearch, "before"));

                // Another form of the word: found only by the stem search.
                GeneralSearch(p_objSearch, "General Search", "meetings");
                Assert.Empty(Hits(p_objSearch));
                GeneralSearch(p_objSearch, "Stem Search", "meetings");
                Assert.Equal(new[] { "Budget meeting", "Invoice" }, Hits(p_objSearch));
            }, AnswerNoToSaving);
            Assert.NotEmpty(l_lstAlerts);
            Assert.All(l_lstAlerts, a => Assert.Contains(ANOTHER_RESULT_OPEN, a));
        }

        [Fact]
        public void QueryBuilder_CriteriaAndDateRangeNarrowTheSearch()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                // The query builder shows under the search box from the start.
                Assert.True(Find<Panel>(p_objSearch, "pnlFilter").Visible);
                FiltersUserControl l_objFilters = FilterControl(p_objSearch);
                ((Button)l_objFilters.BtnAddCriteria).PerformClick();
                Control l_objRow = Find<ComboBox>(l_objFilters, "cmbField").Parent;
                Select((ComboBox)l_objRow.Controls["cmbField"], "MAIL|Subject");
                l_objRow.Controls["txtValue"].Text = "lunch";
                ComboBox l_cmbGlobalConjunction = Find<ComboBox>(p_objSearch, "Combx_GlobalConjection");

                // The search text joined to the criterion by AND, NOT and OR.
                Select(l_cmbGlobalConjunction, "AND");
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Lunch" }, Hits(p_objSearch));
                Select(l_cmbGlobalConjunction, "NOT");
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos" }, Hits(p_objSearch));
                l_objRow.Controls["txtValue"].Text = "invoice";
                Select(l_cmbGlobalConjunction, "OR");
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos", "Invoice", "Lunch" }, Hits(p_objSearch));

                // A date range on the sent date, of whole days: of the two zeppelin mails (2 and 3
                // June) only the later one was sent on 3 June (at 09:00, within its last day).
                Select((ComboBox)l_objRow.Controls["cmbField"], "MAIL|SentOn");
                DateTimePicker l_dtpFrom = (DateTimePicker)l_objRow.Controls["dtpFrom"];
                DateTimePicker l_dtpTo = (DateTimePicker)l_objRow.Controls["dtpTo"];
                Assert.True(l_dtpFrom.Visible);
                l_dtpFrom.Value = new DateTime(2020, 6, 3);
                l_dtpTo.Value = new DateTime(2020, 6, 3);
                Select(l_cmbGlobalConjunction, "AND");
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos" }, Hits(p_objSearch));

                // A range that ends before it starts is refused and nothing is searched.
                l_dtpFrom.Value = new DateTime(2020, 6, 5);
                l_dtpTo.Value = new DateTime(2020, 6, 3);
                bool l_blStarted = false;
                p_objSearch.OnSearchStarted += () => l_blStarted = true;
                Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch").PerformClick();
                Pump(500);
                Assert.False(l_blStarted);
                Assert.Equal(new[] { "Holiday photos" }, Hits(p_objSearch));
            }, AnswerNoToSaving);
            Assert.Equal("MessageBoxForm: PrinoVex Search | The date filter range is not valid.", l_lstAlerts.Last());
            Assert.All(l_lstAlerts.Take(l_lstAlerts.Count - 1), a => Assert.Contains(ANOTHER_RESULT_OPEN, a));
        }

        [Fact]
        public void PredefinedSearch_FindsTheMailsThatHoldTheTemplate()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                SelectSearchTab(p_objSearch, "tabPage_PreDefined");
                PreDefinedSearch l_objPreDefined = Find<PreDefinedSearch>(p_objSearch, "PreDefinedSearchUserControl");
                Select(Find<ComboBox>(l_objPreDefined, "comboBox_Category"), "Numbers");
                Select(Find<ComboBox>(l_objPreDefined, "comboBox_ExpressionTemplate"), "Phone Number");
                RunSearch(p_objSearch, () => Find<Button>(l_objPreDefined, "btnSearch").PerformClick());
                // "555-123-4567" is a match in the text of the budget mail only, and is highlighted
                // in its preview.
                Assert.Equal(new[] { "Budget meeting" }, Hits(p_objSearch));
                WaitFor(() => PreviewShowsInBold(p_objSearch, "555-123-4567"));
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void AdvancedSearch_CriteriaRowsFindTheMatchingMails()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                SelectSearchTab(p_objSearch, "tabPage_AdvanceSearch");
                AdvanceSearch l_objAdvance = Find<AdvanceSearch>(p_objSearch, "AdvanceSearchUserControl");
                Action<int, string, string, string, string> l_SetRow = (p_iRow, p_strField, p_strTemplate, p_strValue, p_strConjunction) =>
                {
                    Select(Find<ComboBox>(l_objAdvance, "comboBox_SearchFields_" + p_iRow), p_strField);
                    Select(Find<ComboBox>(l_objAdvance, "comboBox_RegExpTemplates_" + p_iRow), p_strTemplate);
                    Find<TextBox>(l_objAdvance, "txt_Val_" + p_iRow).Text = p_strValue;
                    Select(Find<ComboBox>(l_objAdvance, "comboBox_Conjunction_" + p_iRow), p_strConjunction);
                };
                Click(Find<PictureBox>(l_objAdvance, "pict_AddCriteria_1"));

                // Subject starts with "lun" OR ends with "budget": the whole subject starts or
                // ends so ("Budget meeting" only holds the word).
                l_SetRow(1, "Subject", "StartsWith", "Lun", "OR");
                l_SetRow(2, "Subject", "EndsWith", "budget", "OR");
                RunSearch(p_objSearch, () => Click(Find<PictureBox>(l_objAdvance, "pict_Search")));
                Assert.Equal(new[] { "Lunch" }, Hits(p_objSearch));
                // Both rows are matched in the subject's untokenised copy.
                Assert.Equal(new[] { "SubjectNotAnalyzed" }, l_objAdvance.GetRegexFieldNames());

                // Body contains "zeppelin" AND subject starts with "Holiday photos" (two words).
                l_SetRow(1, "Body", "Contains", "zeppelin", "AND");
                l_SetRow(2, "Subject", "StartsWith", "Holiday photos", "OR");
                RunSearch(p_objSearch, () => Click(Find<PictureBox>(l_objAdvance, "pict_Search")));
                Assert.Equal(new[] { "Holiday photos" }, Hits(p_objSearch));
                // The preview highlights the value of the body's row.
                WaitFor(() => PreviewShowsInBold(p_objSearch, "zeppelin"));
            }, AnswerNoToSaving);
            Assert.All(l_lstAlerts, a => Assert.Contains(ANOTHER_RESULT_OPEN, a));
        }

        [Fact]
        public void ProximitySearch_FindsTwoWordsWithinTheDistance()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                SelectSearchTab(p_objSearch, "tabPage_Proximity");
                ProximitySearch l_objProximity = Find<ProximitySearch>(p_objSearch, "proximitySearch1");
                TextBox l_txtWords = Find<TextBox>(l_objProximity, "textBox_ProximityGlobalSearch");
                // The distance is typed into the box's own text box, as a user types it.
                TextBox l_txtDistance = Find<NumericUpDown>(l_objProximity, "numericUpDown_Distance").Controls.OfType<TextBox>().Single();
                Button l_btnSearch = Find<Button>(l_objProximity, "btnSearch");
                // "The zeppelin museum is nearby": two words lie between the two.
                l_txtWords.Text = "zeppelin nearby";
                l_txtDistance.Text = "2";
                RunSearch(p_objSearch, () => l_btnSearch.PerformClick());
                Assert.Equal(new[] { "Lunch" }, Hits(p_objSearch));
                l_txtDistance.Text = "1";
                RunSearch(p_objSearch, () => l_btnSearch.PerformClick());
                Assert.Empty(Hits(p_objSearch));

                // One word is refused and nothing is searched.
                l_txtWords.Text = "zeppelin";
                bool l_blStarted = false;
                p_objSearch.OnSearchStarted += () => l_blStarted = true;
                l_btnSearch.PerformClick();
                Pump(500);
                Assert.False(l_blStarted);
            }, AnswerNoToSaving);
            Assert.Equal(new[] { "MessageBoxForm: PrinoVex Search | Please enter at least two words for a proximity search." }, l_lstAlerts.Where(a => !a.Contains(ANOTHER_RESULT_OPEN)));
        }

        [Fact]
        public void StopAndNewSearchAndClose_EndTheSearchAndClearTheResults()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                // The engine is held in each search until the test lets it go, as a slow search
                // over many mails would be.
                ManualResetEvent l_objGate = new ManualResetEvent(true);
                bool l_blInEngine = false;
                FieldInfo l_objField = typeof(SearchUserControl).GetField("OnSearchClick", BindingFlags.NonPublic | BindingFlags.Instance);
                SearchUserControl.StartSearchEventHandler l_objEngine = (SearchUserControl.StartSearchEventHandler)l_objField.GetValue(p_objSearch);
                l_objField.SetValue(p_objSearch, new SearchUserControl.StartSearchEventHandler((SearchParams p_objParams, out SearchReturnTypeParams p_objResult) =>
                {
                    l_blInEngine = true;
                    l_objEngine(p_objParams, out p_objResult);
                    l_objGate.WaitOne();
                }));
                TextBox l_txtSearch = Find<TextBox>(p_objSearch, "txtSearchString");
                Button l_btnSearch = Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch");
                Action<Action> l_StopRunningSearch = p_Stop =>
                {
                    l_objGate.Reset();
                    l_blInEngine = false;
                    l_txtSearch.Text = "zeppelin";
                    l_btnSearch.PerformClick();
                    WaitFor(() => l_blInEngine && p_objSearch.SearchState == enumSearchState.Running);
                    p_Stop();
                    Pump(300);
                    l_objGate.Set();
                    WaitFor(() => p_objSearch.SearchState != enumSearchState.Running);
                    Pump(1500);
                    Assert.Equal(0, Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages.Count);
                };

                // Stop: asks, then ends the running search with no results shown.
                l_StopRunningSearch(() => Find<Button>(p_objSearch, "btnStopCurrentSearch").PerformClick());

                // Start Search while a search runs: asks, then stops it.
                l_StopRunningSearch(() => ((ToolStripMenuItem)Find<ToolStrip>(p_objSearch, "toolStripSearch").Items.OfType<ToolStripDropDownButton>().Single()
                    .DropDownItems["startSearchToolStripMenuItem"]).PerformClick());

                // The search runs normally after being stopped; closing its results asks whether
                // to save them first, and on No clears them and the search box.
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Equal(new[] { "Holiday photos", "Lunch" }, Hits(p_objSearch));
                Find<ToolStrip>(p_objSearch, "toolStripSearch").Items["btnCloseSearchResults"].PerformClick();
                WaitFor(() => Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages.Count == 0);
                Assert.Equal("", l_txtSearch.Text);
            }, p_strMessage => p_strMessage.StartsWith(SEARCH_BUSY) ? DialogResult.Yes : AnswerNoToSaving(p_strMessage));
            Assert.Equal(3, l_lstAlerts.Count);
            Assert.Contains(SEARCH_BUSY, l_lstAlerts[0]);
            Assert.Contains(SEARCH_BUSY, l_lstAlerts[1]);
            Assert.Contains(ANOTHER_RESULT_OPEN, l_lstAlerts[2]);
        }

        [Fact]
        public void SearchSettings_TheNextSearchLooksOnlyInTheChosenItemTypes()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                ToolStripItem l_btnSettings = Find<ToolStrip>(p_objSearch, "toolStripSearch").Items["toolStripButtonSearchSettings"];
                Action<string[]> l_Choose = p_arrItemTypes => UseDialog<SearchSettingsForm>(() => l_btnSettings.PerformClick(), p_objDialog =>
                {
                    CheckedListBox l_chkItemTypes = Find<CheckedListBox>(p_objDialog, "chkItemTypes");
                    for (int i = 0; i < l_chkItemTypes.Items.Count; i++)
                        l_chkItemTypes.SetItemChecked(i, p_arrItemTypes.Contains(l_chkItemTypes.Items[i].ToString()));
                    Find<Button>(p_objDialog, "btnSave").PerformClick();
                    if (p_objDialog.Visible)
                        Find<Button>(p_objDialog, "btnCancel").PerformClick();
                });

                // Attachments and calendar items, no mails.
                l_Choose(new[] { "ATTACHMENT", "CALENDAR" });
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Empty(Hits(p_objSearch));
                Assert.Equal(new[] { "notes.txt" }, Hits(p_objSearch, "tabPageAttachment"));
                Assert.Equal(new[] { "Zeppelin flight" }, Hits(p_objSearch, "tabPageAppointmentItem"));

                // None is refused; the choice stays.
                l_Choose(new string[0]);
                GeneralSearch(p_objSearch, "General Search", "zeppelin");
                Assert.Empty(Hits(p_objSearch));
                Assert.Equal(new[] { "notes.txt" }, Hits(p_objSearch, "tabPageAttachment"));
                Assert.Equal(new[] { "Zeppelin flight" }, Hits(p_objSearch, "tabPageAppointmentItem"));
            }, AnswerNoToSaving);
            Assert.Equal(new[] {
                "MessageBoxForm: PrinoVex Search | Saved successfully.",
                "MessageBoxForm: PrinoVex Search | Select at least one item type to search in." },
                l_lstAlerts.Where(a => !a.Contains(ANOTHER_RESULT_OPEN)));
        }

        [Fact]
        public void Keywords_EachKeywordIsSearchedAndItsResultsLoad()
        {
            List<string> l_lstAlerts = RunSearchWindow((p_strFolder, p_objSearch) =>
            {
                string l_strCSVFile = Path.Combine(p_strFolder, "keywords.csv");
                File.WriteAllText(l_strCSVFile, "zeppelin\r\n");
                List<string> l_lstLoaded = new List<string>();
                p_objSearch.OnProcessKeywordComplete += () => l_lstLoaded.Add(Find<Label>(p_objSearch, "lblFoundItems").Text);

                UseDialog<KeywordForm>(() => Find<ToolStrip>(p_objSearch, "toolStripSearch").Items["toolStripBtn_AddKeywords"].PerformClick(), p_objDialog =>
                {
                    Find<TextBox>(p_objDialog, "txtKeywords").Text = "invoice";
                    Find<TextBox>(p_objDialog, "txtCSVFile").Text = l_strCSVFile;
                    Find<Button>(p_objDialog, "btnOk").PerformClick();
                });

                // The typed keyword first (one mail), then the one of the CSV file (103 mails, more
                // than the engine's first batch of 100, and an attachment); the last one loaded
                // stays on show, and its result file holds all its hits: Select All checks them all.
                WaitFor(() => l_lstLoaded.Count == 2);
                Assert.Equal(new[] { "1", "104" }, l_lstLoaded);
                DataGridView l_objGrid = AllControls(Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages["tabPageMail"]).OfType<DataGridView>().Single();
                WaitFor(() => l_objGrid.Rows.Count == 50);
                Find<CheckBox>(p_objSearch, "checkAllItem").Checked = true;
                Assert.Equal(103, p_objSearch.GetSelectedItems().OfType<TORTEZA.SysMessagingItems.MailID>().Select(m => m.GetUniqueID()).Distinct().Count());
                WaitFor(() => Hits(p_objSearch, "tabPageAttachment").SequenceEqual(new[] { "notes.txt" }));
            }, null, 101);
            Assert.Empty(l_lstAlerts);
        }
    }
}
