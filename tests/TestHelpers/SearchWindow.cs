using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI;
using Xunit;

namespace Tests.TestHelpers
{
    /// <summary>
    /// Drives the search program through its own start (Program.CreateSearchForm) on a folder of
    /// .eml files made by a test, inside WindowCatcher.Run, and finds its controls.
    /// </summary>
    public static class SearchWindow
    {
        #region Mails

        /// <summary>
        /// Writes one .eml file (to Bob) into the "mails" folder of p_strFolder.
        /// </summary>
        public static void WriteMail(string p_strFolder, string p_strName, string p_strFrom, string p_strSubject, string p_strDate, string p_strContentType, string p_strBody)
        {
            File.WriteAllText(Path.Combine(p_strFolder, "mails", p_strName),
                "From: " + p_strFrom + "\r\nTo: Bob <bob@example.com>\r\nSubject: " + p_strSubject + "\r\nDate: " + p_strDate +
                "\r\nMIME-Version: 1.0\r\nContent-Type: " + p_strContentType + "\r\n\r\n" + p_strBody);
        }

        #endregion

        #region Start

        /// <summary>
        /// Starts the program on the mail folder, shows its window and hands it and its search
        /// control to the test. The program's window and the forms for which p_Keep answers true
        /// stay open; a message box gets the answer that p_Answer gives for its text (closed if
        /// none); every window closed or answered is reported.
        /// </summary>
        public static List<string> Run(string p_strMailFolder, string p_strWorkFolder, Action<Form, SearchUserControl> p_Test, int p_iTimeoutMs = 120000,
            Func<Form, bool> p_Keep = null, Func<string, DialogResult> p_Answer = null)
        {
            return WindowCatcher.Run(() =>
            {
                Form l_objForm = Program.CreateSearchForm(p_strMailFolder, p_strWorkFolder);
                SearchUserControl l_objSearch = l_objForm.Controls.OfType<SearchUserControl>().Single();
                try
                {
                    l_objForm.Show();
                    WaitFor(() => l_objSearch.Created);
                    p_Test(l_objForm, l_objSearch);
                }
                finally
                {
                    // A result list's worker ends with a call that waits for this thread: the
                    // window closes once no list is being loaded.
                    WaitFor(() => AllControls(l_objSearch).OfType<ListViewForResults>().All(IsLoaded));
                    l_objForm.Close();
                }
            }, p_iTimeoutMs,
            p_objForm => p_objForm.Controls.OfType<SearchUserControl>().Any() || (p_Keep != null && p_Keep(p_objForm)),
            p_Answer == null ? (Func<Form, DialogResult>)null : p_objForm =>
            {
                // Mono's message box keeps its text in a private field.
                object l_objText = p_objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(p_objForm);
                return l_objText == null ? DialogResult.None : p_Answer(l_objText.ToString());
            });
        }

        #endregion

        #region Waiting and finding

        /// <summary>
        /// Pumps the window's messages until the condition holds; throws after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> p_Condition, int p_iTimeoutMs = 30000)
        {
            DateTime l_dtEnd = DateTime.Now.AddMilliseconds(p_iTimeoutMs);
            while (!p_Condition())
            {
                if (DateTime.Now > l_dtEnd)
                    throw new TimeoutException("Condition not met in time");
                Pump(20);
            }
        }

        /// <summary>
        /// Waits until the result lists hold the rows of the search that has ended (its result
        /// workers add them after it ends): the lists' found counts add up to the search's found
        /// count, each list shows its hits, a page at most, and its worker has ended.
        /// </summary>
        public static void WaitForResultRows(SearchUserControl p_objSearch)
        {
            Label l_lblFound = Find<Label>(p_objSearch, "lblFoundItems");
            TabControl l_objTabs = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
            WaitFor(() =>
            {
                List<ListViewForResults> l_lstLists = l_objTabs.TabPages.Cast<TabPage>().Select(p => AllControls(p).OfType<ListViewForResults>().Single()).ToList();
                return l_lstLists.Sum(l => l.m_DataTableWithPaging.TotalItemsFoundCount) == (l_lblFound.Text.Length == 0 ? 0 : long.Parse(l_lblFound.Text, NumberStyles.AllowThousands))
                    && l_lstLists.All(l => AllControls(l).OfType<DataGridView>().Single().Rows.Count == Math.Min(l.m_DataTableWithPaging.TotalItemsFoundCount, MessageClass.m_ItemsPerPageCount))
                    && l_lstLists.All(IsLoaded);
            });
        }

        /// <summary>
        /// True when the list's worker has ended: it clears isItemFound after its last call to the
        /// window's thread.
        /// </summary>
        private static bool IsLoaded(ListViewForResults p_objList)
        {
            return !((SelriVel.Tools.SearchUI.ProcessResultItem.ProcessResultItem)p_objList.m_DataTableWithPaging).isItemFound;
        }

        /// <summary>
        /// Pumps the window's messages for the given time.
        /// </summary>
        public static void Pump(int p_iMs)
        {
            DateTime l_dtEnd = DateTime.Now.AddMilliseconds(p_iMs);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (DateTime.Now < l_dtEnd);
        }

        /// <summary>
        /// The one control of the name below p_objParent.
        /// </summary>
        public static T Find<T>(Control p_objParent, string p_strName) where T : Control
        {
            return (T)p_objParent.Controls.Find(p_strName, true).Single();
        }

        public static IEnumerable<Control> AllControls(Control p_objParent)
        {
            foreach (Control l_objChild in p_objParent.Controls)
            {
                yield return l_objChild;
                foreach (Control l_objGrandChild in AllControls(l_objChild))
                    yield return l_objGrandChild;
            }
        }

        #endregion

        #region Scrolling

        /// <summary>
        /// Turns the mouse wheel over the list by one notch down (or up).
        /// </summary>
        public static void Wheel(Control p_objGrid, bool p_blDown)
        {
            typeof(Control).GetMethod("OnMouseWheel", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(p_objGrid, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, p_blDown ? -120 : 120) });
        }

        /// <summary>
        /// Clicks the down arrow of the list's scroll bar.
        /// </summary>
        public static void ClickScrollDown(DataGridView p_objGrid)
        {
            ScrollBar l_objBar = (ScrollBar)typeof(DataGridView).GetProperty("VerticalScrollBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_objGrid);
            MouseEventArgs l_objClick = new MouseEventArgs(MouseButtons.Left, 1, l_objBar.Width / 2, l_objBar.Height - 5, 0);
            foreach (string l_strMethod in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(l_strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_objBar, new object[] { l_objClick });
        }

        /// <summary>
        /// Scrolls the result list (p_Scroll) until its end label shows the last of the hits, and
        /// returns the values of the column in the rows seen on the way; no view shows one twice.
        /// </summary>
        public static HashSet<string> PageToTheEnd(SearchUserControl p_objSearch, DataGridView p_objGrid, string p_strColumn, int p_iHits, Action p_Scroll)
        {
            Label l_lblEnd = (Label)p_objSearch.Controls.Find("lblEndIndex", true).Single();
            HashSet<string> l_setSeen = new HashSet<string>();
            DateTime l_dtEnd = DateTime.Now.AddMinutes(1);
            while (true)
            {
                List<string> l_lstRows = p_objGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[p_strColumn].Value)).ToList();
                Assert.Equal(l_lstRows.Count, l_lstRows.Distinct().Count());
                l_setSeen.UnionWith(l_lstRows);
                if (l_lblEnd.Text == Convert.ToString(p_iHits - 1))
                    return l_setSeen;
                if (DateTime.Now > l_dtEnd)
                    throw new TimeoutException("The list did not page to its end");
                // A scroll while rows page in is dropped: the list is scrolled again when the end
                // label has not moved in a while.
                string l_strEnd = l_lblEnd.Text;
                p_Scroll();
                for (int i = 0; i < 10 && l_lblEnd.Text == l_strEnd; i++)
                    Pump(20);
            }
        }

        #endregion
    }
}
