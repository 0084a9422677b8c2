using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI;
using TORTEZA.SysMessagingItems;
using Tests.SearchEngine;
using Tests.TestHelpers;
using Xunit;
using static Tests.TestHelpers.SearchWindow;
using TreeListView = CG.Controls.Grid.TreeListView;

namespace Tests.SearchResults
{
    /// <summary>
    /// The search program's result lists: paging, previews, auto preview, check all, saved
    /// searches and duplicates, through its own start (Program.CreateSearchForm) on mails made
    /// here, driven through the search control's own buttons, lists and dialogs.
    /// </summary>
    public class SearchResultsTests
    {
        #region Helpers

        private static string NewMailFolder()
        {
            string l_strFolder = Path.Combine(Path.GetTempPath(), "SearchResultsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(l_strFolder, "mails"));
            return l_strFolder;
        }

        private static void WriteMail(string p_strFolder, string p_strName, string p_strSubject, string p_strContentType, string p_strBody)
        {
            SearchWindow.WriteMail(p_strFolder, p_strName, "Alice <alice@example.com>", p_strSubject, "Mon, 01 Jun 2020 10:00:00 +0000", p_strContentType, p_strBody);
        }

        /// <summary>
        /// Mails "Message 000".. each with "zeppelin number N" in the body.
        /// </summary>
        private static string MakeNumberedMails(int p_iCount)
        {
            string l_strFolder = NewMailFolder();
            for (int i = 0; i < p_iCount; i++)
                WriteMail(l_strFolder, "m" + i.ToString("000") + ".eml", "Message " + i.ToString("000"), "text/plain", "zeppelin number " + i + "\r\n");
            return l_strFolder;
        }

        /// <summary>
        /// Starts the program on the folder and hands its search control to the test. The
        /// program's window and the save and open dialogs stay open; any other window (an alert)
        /// is closed and reported.
        /// </summary>
        private static List<string> RunSearchWindow(string p_strFolder, Action<SearchUserControl> p_Test)
        {
            return SearchWindow.Run(Path.Combine(p_strFolder, "mails"), Path.Combine(p_strFolder, "work"), (p_objForm, p_objSearch) => p_Test(p_objSearch), 180000,
                p_objForm => p_objForm is AcceptSearchResultName || p_objForm is SavedSearchResultsForm);
        }

        /// <summary>
        /// The first control of the name (names such as btnSearch stand in several panels).
        /// </summary>
        private static T Find<T>(Control p_objParent, string p_strName) where T : Control
        {
            return (T)p_objParent.Controls.Find(p_strName, true).First();
        }

        private static ToolStripItem Tool(SearchUserControl p_objSearch, string p_strName)
        {
            return Find<ToolStrip>(p_objSearch, "toolStripSearch").Items[p_strName];
        }

        /// <summary>
        /// Types the text into the general search box, clicks Search and waits until the search
        /// has ended and its rows are loaded.
        /// </summary>
        private static void Search(SearchUserControl p_objSearch, string p_strText)
        {
            bool l_blStarted = false;
            SearchUserControl.SearchProcessStarted l_objStarted = () => l_blStarted = true;
            p_objSearch.OnSearchStarted += l_objStarted;
            Find<TextBox>(p_objSearch, "txtSearchString").Text = p_strText;
            Find<Button>(p_objSearch, "btnSearch").PerformClick();
            WaitFor(() => l_blStarted && p_objSearch.SearchState == enumSearchState.Completed);
            p_objSearch.OnSearchStarted -= l_objStarted;
            WaitForResultRows(p_objSearch);
        }

        /// <summary>
        /// The result list (the grid) on the result tab of the given name.
        /// </summary>
        private static TreeListView Grid(SearchUserControl p_objSearch, string p_strTabName)
        {
            return (TreeListView)Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages[p_strTabName].Controls.Find("panelListView", true).Single().Controls[0];
        }

        private static List<string> Column(DataGridView p_objGrid, string p_strColumn)
        {
            return p_objGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[p_strColumn].Value)).ToList();
        }

        private static string Text(SearchUserControl p_objSearch, string p_strLabel)
        {
            return Find<Label>(p_objSearch, p_strLabel).Text;
        }

        /// <summary>
        /// Selects the row as a user's click does, waits until the preview pane's control of the
        /// given name shows the given text (if any), and returns the pane.
        /// </summary>
        private static Panel Preview(SearchUserControl p_objSearch, string p_strTabName, int p_iRow, string p_strControl = null, string p_strShown = null)
        {
            TabControl l_objTabs = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
            l_objTabs.SelectedTab = l_objTabs.TabPages[p_strTabName];
            DataGridView l_objGrid = Grid(p_objSearch, p_strTabName);
            Panel l_objPane = Find<SplitContainer>(p_objSearch, "splitContainer1").Panel2;
            // A tab shows its last preview again: its text is cleared, so that the wait below ends
            // on the preview of this row, which is loaded on a worker of its own.
            foreach (Control l_objShown in AllControls(l_objPane).Where(c => c.Name == p_strControl))
                l_objShown.Text = string.Empty;
            l_objGrid.ClearSelection();
            l_objGrid.Rows[p_iRow].Selected = true;
            if (p_strControl != null)
                WaitFor(() => AllControls(l_objPane).Any(c => c.Name == p_strControl && c.Text.Contains(p_strShown)));
            return l_objPane;
        }

        /// <summary>
        /// Holds the mails back from their result list until the calendar tab is on show, as on a
        /// start where the calendar results come first: the search control gets each mail of a
        /// result row from the program's OnResultRequest.
        /// </summary>
        private static void HoldMailsUntilTheCalendarTab(SearchUserControl p_objSearch)
        {
            ManualResetEvent l_objShown = new ManualResetEvent(false);
            Find<TabControl>(p_objSearch, "CustomTabSearchResult").ControlAdded += (s, e) => { if (e.Control.Name == "tabPageAppointmentItem") l_objShown.Set(); };
            FieldInfo l_objEvent = typeof(SearchUserControl).GetField("OnResultRequest", BindingFlags.NonPublic | BindingFlags.Instance);
            SearchUserControl.requestResultObjectEventHandler l_objProgram = (SearchUserControl.requestResultObjectEventHandler)l_objEvent.GetValue(p_objSearch);
            l_objEvent.SetValue(p_objSearch, (SearchUserControl.requestResultObjectEventHandler)((object p_objID, out object p_objItem) =>
            {
                if (p_objID is MailID)
                    l_objShown.WaitOne(30000);
                l_objProgram(p_objID, out p_objItem);
            }));
        }

        /// <summary>
        /// Runs p_Open (which shows the dialog modally); each time the dialog shows, the next
        /// answer fills and clicks it.
        /// </summary>
        private static void AnswerDialog<T>(Action p_Open, params Action<T>[] p_arrAnswers) where T : Form
        {
            int l_iAnswer = 0;
            bool l_blBusy = false;
            System.Windows.Forms.Timer l_objTimer = new System.Windows.Forms.Timer { Interval = 100 };
            l_objTimer.Tick += delegate
            {
                T l_objDialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (l_objDialog == null || l_blBusy || l_iAnswer >= p_arrAnswers.Length)
                    return;
                // Answered from the dialog's own loop, so the alerts it raises can be closed.
                l_blBusy = true;
                l_objDialog.BeginInvoke((MethodInvoker)delegate { p_arrAnswers[l_iAnswer++](l_objDialog); l_blBusy = false; });
            };
            l_objTimer.Start();
            try { p_Open(); }
            finally { l_objTimer.Dispose(); }
        }

        private static void SaveAs(AcceptSearchResultName p_objDialog, string p_strName, string p_strNote)
        {
            Find<TextBox>(p_objDialog, "txtName").Text = p_strName;
            Find<TextBox>(p_objDialog, "txtNote").Text = p_strNote;
            Find<Button>(p_objDialog, "btnOk").PerformClick();
        }

        #endregion

        [Fact]
        public void Paging_RowsPageInAsTheListScrolls_AndTheStartEndLabelsFollow()
        {
            List<string> l_lstAlerts = RunSearchWindow(MakeNumberedMails(120), p_objSearch =>
            {
                Search(p_objSearch, "zeppelin");
                TreeListView l_objGrid = Grid(p_objSearch, "tabPageMail");
                WaitFor(() => l_objGrid.Rows.Count == 50 && Text(p_objSearch, "lblEndIndex") == "49");
                Assert.Equal("0", Text(p_objSearch, "lblStartIndex"));

                // Each notch pages rows in at the end and out at the start, up to the last hit.
                HashSet<string> l_setSeen = new HashSet<string>(Column(l_objGrid, "Subject"));
                for (int i = 0; i < 60 && Text(p_objSearch, "lblEndIndex") != "119"; i++)
                {
                    Wheel(l_objGrid, true);
                    Pump(300);
                    List<string> l_lstRows = Column(l_objGrid, "Subject");
                    Assert.Equal(l_lstRows.Count, l_lstRows.Distinct().Count());
                    l_setSeen.UnionWith(Column(l_objGrid, "Subject"));
                }
                Assert.Equal("70", Text(p_objSearch, "lblStartIndex"));
                Assert.Equal("119", Text(p_objSearch, "lblEndIndex"));
                Assert.Equal(Enumerable.Range(0, 120).Select(i => "Message " + i.ToString("000")), l_setSeen.OrderBy(s => s));

                // A new search starts again at the first page and pages as well.
                Search(p_objSearch, "zeppelin");
                WaitFor(() => Text(p_objSearch, "lblEndIndex") == "49");
                Assert.Equal("0", Text(p_objSearch, "lblStartIndex"));
                Wheel(Grid(p_objSearch, "tabPageMail"), true);
                WaitFor(() => Text(p_objSearch, "lblEndIndex") != "49");

                // The scroll bar's arrow pages as well, up to the last hit, here in a taller window
                // (a page of the list is more than a third of its rows) on rows without snippets; the
                // list stays down where the rows page in: one more click shows its last row. Then a
                // click on a row where it is drawn previews that row.
                p_objSearch.FindForm().Height += 300;
                Tool(p_objSearch, "toolStripButtonAutoPreview").PerformClick();
                DataGridView l_objRows = Grid(p_objSearch, "tabPageMail");
                Assert.Contains("Message 119", PageToTheEnd(p_objSearch, l_objRows, "Subject", 120, () => ClickScrollDown(l_objRows)));
                ClickScrollDown(l_objRows);
                List<DataGridViewRow> l_lstOnShow = l_objRows.Rows.Cast<DataGridViewRow>().Where(r => l_objRows.GetRowDisplayRectangle(r.Index, false).Height > 0).ToList();
                Assert.Equal(l_objRows.Rows.Count - 1, l_lstOnShow.Last().Index);
                DataGridViewRow l_objRow = l_lstOnShow[1];
                System.Drawing.Rectangle l_objBounds = l_objRows.GetRowDisplayRectangle(l_objRow.Index, false);
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(l_objRows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, l_objBounds.Right - 20, l_objBounds.Bottom - 5, 0) });
                WaitFor(() => Find<TextBox>(Find<SplitContainer>(p_objSearch, "splitContainer1").Panel2, "txtHeader").Text.Contains("Subject: " + l_objRow.Cells["Subject"].Value));
            });
            Assert.Equal(new[] { "MessageBoxForm: PrinoVex Search | Another search result is open. Do you want to save it first?" }, l_lstAlerts);
        }

        [Fact]
        public void Previews_ShowTheMailWithItsAttachments_EachAttachment_AndTheCalendarItem()
        {
            string l_strFolder = NewMailFolder();
            string l_strAttachedMail = "From: Carol <carol@example.com>\r\nSubject: Old photos\r\nContent-Type: text/plain\r\n\r\nThe zeppelin photos from last year.";
            WriteMail(l_strFolder, "a.eml", "Trip files", "multipart/mixed; boundary=\"XX\"",
                "--XX\r\nContent-Type: text/plain\r\n\r\nSee the zeppelin files attached.\r\n" +
                "--XX\r\nContent-Type: text/plain; name=\"notes.txt\"\r\nContent-Disposition: attachment; filename=\"notes.txt\"\r\n\r\nNotes about the zeppelin hangar.\r\n" +
                "--XX\r\nContent-Type: message/rfc822\r\nContent-Disposition: attachment\r\n\r\n" + l_strAttachedMail + "\r\n" +
                "--XX\r\nContent-Type: application/pdf; name=\"report.pdf\"\r\nContent-Disposition: attachment; filename=\"report.pdf\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
                Convert.ToBase64String(EngineHelper.Pdf("The zeppelin flight report"), Base64FormattingOptions.InsertLineBreaks) + "\r\n--XX--\r\n");
            File.WriteAllText(Path.Combine(l_strFolder, "mails", "launch.ics"), "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Zeppelin launch\r\nLOCATION:Hangar 3\r\n" +
                "DTSTART:20200605T090000\r\nDTEND:20200605T100000\r\nDESCRIPTION:Watch the zeppelin\\, then lunch.\\nBring a camera.\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");

            List<string> l_lstAlerts = RunSearchWindow(l_strFolder, p_objSearch =>
            {
                Search(p_objSearch, "zeppelin");
                Panel l_objPane = Preview(p_objSearch, "tabPageMail", 0, "txtHeader", "Attachments: notes.txt; Old photos.eml; report.pdf");
                Assert.Contains("Attachments: notes.txt; Old photos.eml; report.pdf", Find<TextBox>(l_objPane, "txtHeader").Text);
                Assert.Equal("See the zeppelin files attached.", Find<RichTextBox>(l_objPane, "rtbBody").Text.Trim());

                // The attached mail is listed as "<subject>.eml", and shown with its size.
                List<string> l_lstNames = Column(Grid(p_objSearch, "tabPageAttachment"), "FileName");
                Assert.Equal(new[] { "Old photos.eml", "notes.txt", "report.pdf" }, l_lstNames.OrderBy(n => n, StringComparer.Ordinal));
                l_objPane = Preview(p_objSearch, "tabPageAttachment", l_lstNames.IndexOf("notes.txt"), "rtbBody", "Notes about the zeppelin hangar.");
                Assert.Equal("Notes about the zeppelin hangar.", Find<RichTextBox>(l_objPane, "rtbBody").Text.Trim());
                l_objPane = Preview(p_objSearch, "tabPageAttachment", l_lstNames.IndexOf("Old photos.eml"), "rtbBody", "The zeppelin photos from last year.");
                Assert.Equal("The zeppelin photos from last year.", Find<RichTextBox>(l_objPane, "rtbBody").Text.Trim());
                Assert.Contains("Size: " + l_strAttachedMail.Length + " bytes", Find<TextBox>(l_objPane, "txtHeader").Text);
                // The PDF goes to the attachment preview, which shows its first page (SysPDFPreview).
                l_objPane = Preview(p_objSearch, "tabPageAttachment", l_lstNames.IndexOf("report.pdf"));
                WaitFor(() => AllControls(l_objPane).Any(c => c.Name == "pnlViewer" && AllControls(c).OfType<Label>().Any(l => l.Text == "PDF: report1.pdf")));
                Assert.True(Find<Panel>(l_objPane, "pnlViewer").Visible);
                Assert.True(File.Exists(Path.Combine(l_strFolder, "work", "preview", "report1.pdf")));

                l_objPane = Preview(p_objSearch, "tabPageAppointmentItem", 0, "txtHeader", "Location: Hangar 3");
                Assert.Contains("Location: Hangar 3", Find<TextBox>(l_objPane, "txtHeader").Text);
                Assert.Contains("Start: " + new DateTime(2020, 6, 5, 9, 0, 0), Find<TextBox>(l_objPane, "txtHeader").Text);
                Assert.Equal("Watch the zeppelin, then lunch.\nBring a camera.", Find<RichTextBox>(l_objPane, "rtbBody").Text.Trim());
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void AutoPreview_OnAndOff_AddsAndRemovesTheSnippetUnderEachMailRow()
        {
            string l_strFolder = MakeNumberedMails(3);
            File.WriteAllText(Path.Combine(l_strFolder, "mails", "flight.ics"), "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Zeppelin flight\r\n" +
                "DTSTART:20200605T090000\r\nDTEND:20200605T100000\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            List<string> l_lstAlerts = RunSearchWindow(l_strFolder, p_objSearch =>
            {
                // The calendar tab comes first and is on show, so the mail tab is made hidden: its
                // rows get their snippets all the same.
                HoldMailsUntilTheCalendarTab(p_objSearch);
                Search(p_objSearch, "zeppelin");
                TabControl l_objTabs = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
                WaitFor(() => l_objTabs.TabPages["tabPageMail"] != null);
                Assert.Equal("tabPageAppointmentItem", l_objTabs.SelectedTab.Name);
                TreeListView l_objGrid = Grid(p_objSearch, "tabPageMail");
                WaitFor(() => l_objGrid.Rows.Count == 3 && l_objGrid.Rows.All(r => r.RowDetails != null));
                // On at the start: each row carries its snippet with the hit marked, below the row.
                foreach (CG.Controls.Grid.Data.TreeListRow l_objRow in l_objGrid.Rows)
                {
                    Tokens[] l_arrTokens = (Tokens[])l_objRow.RowDetails.Data["TokenArray"];
                    Assert.StartsWith("zeppelin number ", string.Concat(l_arrTokens.Select(t => t.value)));
                    Assert.Equal("zeppelin", l_arrTokens.Single(t => t.IsHighlighted).value);
                }
                Func<bool> l_blSnippets = () => ((DataGridView)l_objGrid).Rows.Cast<DataGridViewRow>().All(r => r.Height > 18);
                Assert.True(l_blSnippets());

                Tool(p_objSearch, "toolStripButtonAutoPreview").PerformClick();
                WaitFor(() => ((DataGridView)l_objGrid).Rows.Cast<DataGridViewRow>().All(r => r.Height == 18));
                Tool(p_objSearch, "toolStripButtonAutoPreview").PerformClick();
                WaitFor(l_blSnippets);
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void CheckAll_ChecksEveryHit_UncheckAllClears_AndACheckedRowIsSelected()
        {
            List<string> l_lstAlerts = RunSearchWindow(MakeNumberedMails(105), p_objSearch =>
            {
                Search(p_objSearch, "zeppelin");
                TreeListView l_objGrid = Grid(p_objSearch, "tabPageMail");
                DataGridView l_objRows = l_objGrid;
                WaitFor(() => l_objGrid.Rows.Count == 50);
                CheckBox l_chkAll = Find<CheckBox>(p_objSearch, "checkAllItem");
                Assert.True(l_chkAll.Visible);

                // All hits, also those past the rows loaded so far.
                l_chkAll.Checked = true;
                Assert.Equal(105, p_objSearch.GetSelectedItems().Cast<MailID>().Select(m => m.GetUniqueID()).Distinct().Count());
                Assert.All(l_objRows.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(true, r.Cells[0].Value));

                l_chkAll.Checked = false;
                Assert.Empty(p_objSearch.GetSelectedItems());
                Assert.All(l_objRows.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(false, r.Cells[0].Value));

                // A click on a row's check box.
                System.Drawing.Rectangle l_objCell = l_objRows.GetCellDisplayRectangle(0, 2, false);
                MouseEventArgs l_objClick = new MouseEventArgs(MouseButtons.Left, 1, l_objCell.X + 5, l_objCell.Y + 5, 0);
                typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(l_objRows, new object[] { new DataGridViewCellMouseEventArgs(0, 2, 5, 5, l_objClick) });
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_objRows, new object[] { l_objClick });
                Assert.Equal(new object[] { l_objRows.Rows[2].Cells[1].Value }, p_objSearch.GetSelectedItems().Cast<object>());
            });
            Assert.Empty(l_lstAlerts);
        }

        [Fact]
        public void SaveSaveAsAndOpen_KeepNamedSearches_AndOpeningOneRunsItAgain()
        {
            string l_strFolder = NewMailFolder();
            WriteMail(l_strFolder, "a.eml", "Launch", "text/plain", "The zeppelin launch.\r\n");
            WriteMail(l_strFolder, "b.eml", "Landing", "text/plain", "The zeppelin landing.\r\n");
            WriteMail(l_strFolder, "c.eml", "Fair", "text/plain", "A balloon at the fair.\r\n");

            List<string> l_lstNames = null;
            List<string> l_lstAlerts = RunSearchWindow(l_strFolder, p_objSearch =>
            {
                Tool(p_objSearch, "btnOpenSavedSearchResults").PerformClick();
                Search(p_objSearch, "zeppelin");

                // An empty name is refused, then the result is saved under a name and a note.
                AnswerDialog<AcceptSearchResultName>(() => Tool(p_objSearch, "btnSaveSearchResult").PerformClick(),
                    d => SaveAs(d, "", ""), d => SaveAs(d, "Trip", "both zeppelin mails"));
                Assert.Equal(enumSearchState.Saved, p_objSearch.SearchState);
                // Save as: a name in use (in any case) is refused.
                AnswerDialog<AcceptSearchResultName>(() => ((ToolStripDropDownItem)Tool(p_objSearch, "toolStripDropDownButton1")).DropDownItems["saveAsToolStripMenuItem"].PerformClick(),
                    d => SaveAs(d, "trip", ""), d => SaveAs(d, "Trip copy", ""));

                Search(p_objSearch, "balloon");
                Assert.Equal(new[] { "Fair" }, Column(Grid(p_objSearch, "tabPageMail"), "Subject"));

                // Opening "Trip" loads its search text and runs it again.
                AnswerDialog<SavedSearchResultsForm>(() => Tool(p_objSearch, "btnOpenSavedSearchResults").PerformClick(), d =>
                {
                    ListBox l_lstResults = Find<ListBox>(d, "lstResults");
                    l_lstNames = l_lstResults.Items.Cast<string>().ToList();
                    l_lstResults.SelectedItem = "Trip";
                    Find<Button>(d, "btnOpen").PerformClick();
                });
                WaitFor(() => p_objSearch.SearchState == enumSearchState.Completed && Find<TextBox>(p_objSearch, "txtSearchString").Text == "zeppelin"
                    && Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages["tabPageMail"] != null && Column(Grid(p_objSearch, "tabPageMail"), "Subject").OrderBy(s => s).SequenceEqual(new[] { "Landing", "Launch" }));
            });
            Assert.Equal(new[] { "Trip", "Trip copy" }, l_lstNames.OrderBy(s => s));
            Assert.Equal(new[]
            {
                "MessageBoxForm: PrinoVex Search | There are no saved search results.",
                "MessageBoxForm: PrinoVex Search | Please enter a name for the search result.",
                "MessageBoxForm: PrinoVex Search | The search result was saved successfully.",
                "MessageBoxForm: PrinoVex Search | A search result with this name already exists. Please enter another name.",
                "MessageBoxForm: PrinoVex Search | The search result was saved successfully.",
                "MessageBoxForm: PrinoVex Search | Another search result is open. Do you want to save it first?",
            }, l_lstAlerts);
        }

        [Fact]
        public void RemoveDuplicates_DropsTheMailsWithTheSameHash()
        {
            // More hits than the engine's first batch (100): the duplicates are sought among all.
            string l_strFolder = MakeNumberedMails(105);
            File.Copy(Path.Combine(l_strFolder, "mails", "m001.eml"), Path.Combine(l_strFolder, "mails", "m001 copy.eml"));
            List<string> l_lstAlerts = RunSearchWindow(l_strFolder, p_objSearch =>
            {
                Search(p_objSearch, "zeppelin");
                TreeListView l_objGrid = Grid(p_objSearch, "tabPageMail");
                WaitFor(() => l_objGrid.Rows.Count == 50);
                Button l_btnRemove = Find<Button>(Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages["tabPageMail"], "btnRemoveDuplicates");
                WaitFor(() => l_btnRemove.Enabled);

                l_btnRemove.PerformClick();
                WaitFor(() => Find<Label>(Find<TabControl>(p_objSearch, "CustomTabSearchResult").TabPages["tabPageMail"], "lblFoundCount").Text == "105 [Duplicates removed: 1]");
                // The first page no longer shows the copy's subject twice.
                WaitFor(() => Column(l_objGrid, "Subject").Distinct().Count() == 50);
            });
            Assert.Empty(l_lstAlerts);
        }
    }
}
