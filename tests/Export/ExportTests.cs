using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExportModule;
using Microsoft.Exchange.WebServices.Data;
using SelriVel.Tools.SearchUI;
using Tests.TestHelpers;
using TORTEZA.SysMessagingItems;
using Xunit;
using static Tests.TestHelpers.SearchWindow;

namespace Tests.Export
{
    /// <summary>
    /// The export jobs: "Export Selected" of the search program opens the export view
    /// (ExportModule.ExportOptionView), which shows the settings of ExportSettings.xml, validates
    /// the target mailbox and writes the mails through the Office 365 writer into the EWS
    /// stand-in's store, where they are read back. Accounts: stubs/ADExchangeManager/O365Accounts.txt.
    /// </summary>
    public class ExportTests
    {
        private const string ADMIN = "admin@contoso.test", ADMIN_PWD = "Admin#365", USER1 = "user1@contoso.test";

        /// <summary>A folder name no other test uses, so the store's folders of this test are its own.</summary>
        private readonly string m_strRoot = "Exp" + Guid.NewGuid().ToString("N").Substring(0, 8);

        #region Helpers

        private static string WriteEml(string p_strFolder, string p_strSubject, DateTime p_dtDate)
        {
            Directory.CreateDirectory(p_strFolder);
            string l_strPath = Path.Combine(p_strFolder, Guid.NewGuid().ToString("N") + ".eml");
            File.WriteAllText(l_strPath, "From: Alice <alice@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: " + p_strSubject +
                "\r\nDate: " + p_dtDate.ToString("ddd, dd MMM yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " +0000" +
                "\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nAbout " + p_strSubject + ".\r\n");
            return l_strPath;
        }

        /// <summary>A mail as the search program reads it, in the folder p_strFolder (below this test's root).</summary>
        private Mail NewMail(string p_strFolder, string p_strSubject, DateTime p_dtReceived)
        {
            Mail l_objMail = new Mail();
            l_objMail.m_objMail_ID = new MailID(new FolderID("eml", "1"), p_strSubject);
            l_objMail.Subject = p_strSubject;
            l_objMail.To = "Bob <bob@example.com>";
            l_objMail.SentOn = l_objMail.ReceivedDateTime = p_dtReceived;
            l_objMail.FolderPath = m_strRoot + "\\" + p_strFolder;
            l_objMail.m_strEMLFilePath = WriteEml(Path.Combine(Path.GetTempPath(), "ExportTests", m_strRoot), p_strSubject, p_dtReceived);
            return l_objMail;
        }

        /// <summary>
        /// Shows the export view on the items and hands it to the test; alerts are closed and returned.
        /// </summary>
        private static List<string> RunView(ArrayList p_arrItems, Action<ExportOptionView> p_Test)
        {
            return WindowCatcher.Run(() =>
            {
                ExportOptionView l_objView = new ExportOptionView(p_arrItems);
                try
                {
                    l_objView.Show();
                    p_Test(l_objView);
                }
                finally
                {
                    l_objView.Close();
                }
            }, 120000, p_objForm => p_objForm is ExportOptionView || p_objForm.Text == "Color");
        }

        private static void SignIn(Control p_objView, string p_strUser, string p_strPassword)
        {
            Find<TextBox>(p_objView, "txtAdminUser").Text = p_strUser;
            Find<TextBox>(p_objView, "txtPassword").Text = p_strPassword;
        }

        private static void Export(Control p_objView)
        {
            Find<Button>(p_objView, "btnExport").PerformClick();
        }

        /// <summary>The subjects of the items in a folder of a mailbox in the store (none if there is no such folder).</summary>
        private List<string> Subjects(string p_strMailbox, params string[] p_arrFolders)
        {
            Microsoft.Exchange.WebServices.Data.Folder l_objFolder = MailboxStore.Open(p_strMailbox).FindFolder(new[] { m_strRoot }.Concat(p_arrFolders).ToArray());
            if (l_objFolder == null)
                return new List<string>();
            return MailboxStore.Open(p_strMailbox).ItemsIn(l_objFolder).Select(i => i.Subject).OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Clicks the cell of the colour dialog's palette with the given colour, then OK, or with
        /// none Cancel (from a timer, as the dialog is modal).
        /// </summary>
        private static void PickColour(Control p_objColourBox, Color? p_objColour)
        {
            Timer l_objTimer = new Timer { Interval = 100 };
            l_objTimer.Tick += (s, e) =>
            {
                Form l_objDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Color");
                if (l_objDialog == null)
                    return;
                l_objTimer.Stop();
                if (p_objColour.HasValue)
                {
                    Control l_objCell = AllControls(l_objDialog).First(c => c.GetType().Name == "SmallColorControl"
                        && ((Color)c.GetType().GetProperty("InternalColor").GetValue(c)).ToArgb() == p_objColour.Value.ToArgb());
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_objCell, new object[] { EventArgs.Empty });
                }
                AllControls(l_objDialog).OfType<Button>().First(b => b.Text == (p_objColour.HasValue ? "OK" : "Cancel")).PerformClick();
            };
            l_objTimer.Start();
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p_objColourBox, new object[] { EventArgs.Empty });
            l_objTimer.Dispose();
        }

        /// <summary>
        /// Ticks the check box of a row of the search result list, as a click on it does.
        /// </summary>
        private static void CheckRow(DataGridView p_objGrid, int p_iRow)
        {
            Rectangle l_objCell = p_objGrid.GetCellDisplayRectangle(0, p_iRow, false);
            MouseEventArgs l_objClick = new MouseEventArgs(MouseButtons.Left, 1, l_objCell.X + l_objCell.Width / 2, l_objCell.Y + l_objCell.Height / 2, 0);
            typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(p_objGrid, new object[] { new DataGridViewCellMouseEventArgs(0, p_iRow, l_objCell.Width / 2, l_objCell.Height / 2, l_objClick) });
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p_objGrid, new object[] { l_objClick });
        }

        #endregion

        /// <summary>
        /// From the search program's start: "Export Selected" opens the export view on the checked
        /// mails, which then go into the mailbox, in the folder of the mail folder. "Select All"
        /// also checks the attachment hits, which the export leaves out and does not count.
        /// </summary>
        [Fact]
        public void ExportSelected_OpensTheExportViewOnTheCheckedMails()
        {
            string l_strMails = Path.Combine(Path.GetTempPath(), "ExportTests", m_strRoot, m_strRoot);
            WriteEml(l_strMails, "Budget zeppelin", new DateTime(2020, 6, 1, 10, 0, 0));
            WriteEml(l_strMails, "Lunch zeppelin", new DateTime(2020, 6, 2, 12, 0, 0));
            File.WriteAllText(Path.Combine(l_strMails, "plan.eml"), "From: Alice <alice@example.com>\r\nSubject: Plan\r\nDate: Wed, 03 Jun 2020 09:00:00 +0000" +
                "\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"B\"\r\n\r\n--B\r\nContent-Type: text/plain\r\n\r\nSee the plan.\r\n" +
                "--B\r\nContent-Type: text/plain; name=\"plan.txt\"\r\nContent-Disposition: attachment; filename=\"plan.txt\"\r\n\r\nThe zeppelin plan.\r\n--B--\r\n");
            List<string> l_lstExported = new List<string>();

            List<string> l_lstWindows = SearchWindow.Run(l_strMails, Path.Combine(l_strMails, "..", "work"), (p_objForm, p_objSearch) =>
            {
                Find<TextBox>(p_objSearch, "txtSearchString").Text = "zeppelin";
                Find<Button>(Find<Panel>(p_objSearch, "pnlGlobalFilter"), "btnSearch").PerformClick();
                TabControl l_objResults = Find<TabControl>(p_objSearch, "CustomTabSearchResult");
                TabPage l_objMailPage = null, l_objAttachmentPage = null;
                WaitFor(() => (l_objMailPage = l_objResults.TabPages["tabPageMail"]) != null
                    && AllControls(l_objMailPage).OfType<DataGridView>().Single().Rows.Count == 2
                    && Find<Button>(l_objMailPage, "btnExportSelected").Enabled
                    && (l_objAttachmentPage = l_objResults.TabPages["tabPageAttachment"]) != null
                    && AllControls(l_objAttachmentPage).OfType<DataGridView>().Single().Rows.Count == 1);
                // The attachment hits may show their tab last: back to the mails, as a user would.
                l_objResults.SelectedTab = l_objMailPage;
                DataGridView l_objGrid = AllControls(l_objMailPage).OfType<DataGridView>().Single();
                Button l_btnExportSelected = Find<Button>(l_objMailPage, "btnExportSelected");

                // The export view (modal) is driven from a timer: sign in, export, close.
                Timer l_objTimer = new Timer { Interval = 100 };
                l_objTimer.Tick += (s, e) =>
                {
                    ExportOptionView l_objView = Application.OpenForms.OfType<ExportOptionView>().FirstOrDefault();
                    if (l_objView == null)
                        return;
                    l_objTimer.Stop();
                    SignIn(l_objView, ADMIN, ADMIN_PWD);
                    Export(l_objView);
                    l_lstExported.Add(Find<Label>(l_objView, "lblStatus").Text);
                    l_objView.Close();
                };

                // None checked: the view opens on no items.
                l_objTimer.Start();
                l_btnExportSelected.PerformClick();

                int l_iRow = l_objGrid.Rows.Cast<DataGridViewRow>().ToList().FindIndex(r => r.Cells.Cast<DataGridViewCell>().Any(c => Convert.ToString(c.Value) == "Lunch zeppelin"));
                CheckRow(l_objGrid, l_iRow);
                l_objTimer.Start();
                l_btnExportSelected.PerformClick();

                Find<CheckBox>(p_objSearch, "checkAllItem").Checked = true;
                l_objTimer.Start();
                l_btnExportSelected.PerformClick();
                l_objTimer.Dispose();
            }, 120000, p_objForm => p_objForm is ExportOptionView);

            Assert.Equal(new[] { "0 of 0 items exported.", "1 of 1 items exported.", "2 of 2 items exported." }, l_lstExported);
            Assert.Equal(3, l_lstWindows.Count(w => w.Contains("items exported")));
            Assert.Equal(new[] { "Budget zeppelin", "Lunch zeppelin", "Lunch zeppelin" }, Subjects(ADMIN));
        }

        /// <summary>
        /// The date filter is under the target's "General Settings": a valid date range limits
        /// what is exported; From after To, or a date in the future, shows "Invalid Date" and
        /// blocks the export.
        /// </summary>
        [Fact]
        public void DateFilter_LimitsTheExportAndBlocksAnInvalidRange()
        {
            ArrayList l_arrMails = new ArrayList
            {
                NewMail("Inbox", "January", new DateTime(2020, 1, 10)),
                NewMail("Inbox", "February", new DateTime(2020, 2, 10)),
                NewMail("Inbox", "March", new DateTime(2020, 3, 31, 23, 59, 0)),
                NewMail("Inbox", "April", new DateTime(2020, 4, 1)),
            };
            List<string> l_lstInvalid = new List<string>();
            bool l_blShown = false;

            List<string> l_lstAlerts = RunView(l_arrMails, p_objView =>
            {
                SignIn(p_objView, ADMIN, ADMIN_PWD);
                Find<Button>(p_objView, "sysBtnGeneralSettings").PerformClick();
                l_blShown = Find<CheckBox>(p_objView, "sysCheckBoxDateFilter").Visible;
                Find<CheckBox>(p_objView, "sysCheckBoxDateFilter").Checked = true;
                DateTimePicker l_objFrom = Find<DateTimePicker>(p_objView, "dateTimePickerFromDate");
                DateTimePicker l_objTo = Find<DateTimePicker>(p_objView, "dateTimePickerToDate");
                Label l_lblInvalid = Find<Label>(p_objView, "syslblInvalidDate");

                l_objFrom.Value = new DateTime(2020, 3, 1);
                l_objTo.Value = new DateTime(2020, 1, 1);
                l_lstInvalid.Add(l_lblInvalid.Visible + " " + l_lblInvalid.Text);
                Export(p_objView);

                l_objFrom.Value = new DateTime(2020, 2, 1);
                l_objTo.Value = DateTime.Now.AddDays(2);
                l_lstInvalid.Add(l_lblInvalid.Visible + " " + l_lblInvalid.Text);
                Export(p_objView);

                // The last day counts whole, whatever time of day the To picker holds.
                l_objTo.Value = new DateTime(2020, 3, 31, 12, 0, 0);
                l_lstInvalid.Add(l_lblInvalid.Visible.ToString());
                Export(p_objView);
            });

            Assert.True(l_blShown);
            Assert.Equal(new[] { "True Invalid Date", "True Invalid Date", "False" }, l_lstInvalid);
            Assert.Equal(3, l_lstAlerts.Count);
            Assert.EndsWith("| Invalid Date", l_lstAlerts[0]);
            Assert.EndsWith("| Invalid Date", l_lstAlerts[1]);
            Assert.EndsWith("| 2 of 4 items exported.", l_lstAlerts[2]);
            Assert.Equal(new[] { "February", "March" }, Subjects(ADMIN, "Inbox"));
        }

        /// <summary>
        /// The naming convention, delimiter and paper preference pages show the values of
        /// ExportSettings.xml, and keep what the user chooses while the view is open.
        /// </summary>
        [Fact]
        public void NamingAndPaperPreference_ShowTheSettingsAndHoldTheChoices()
        {
            List<string> l_lstShown = new List<string>(), l_lstHeld = new List<string>();
            Func<Control, string> l_Describe = p_objView => string.Join(", ",
                Find<ComboBox>(p_objView, "cmbNamingConvention").SelectedItem, Find<ComboBox>(p_objView, "cmb_Delimier").SelectedItem,
                Find<RadioButton>(p_objView, "rdbPortrait").Checked ? "Portrait" : "Landscape", Find<ComboBox>(p_objView, "cmBoxPageSize").SelectedItem,
                Find<TextBox>(p_objView, "sysTxtBxHeaderText").Text, Find<TextBox>(p_objView, "sysTxtBxFooterText").Text,
                Find<ComboBox>(p_objView, "SysCmbBoxPdfFont").SelectedItem, Find<NumericUpDown>(p_objView, "PageFontSize").Value, Find<Label>(Find<TabPage>(p_objView, "tabPagePaperPreference"), "sysLabel1").Text);

            RunView(new ArrayList(), p_objView =>
            {
                l_lstShown.Add(l_Describe(p_objView));
                l_lstShown.Add(Find<ComboBox>(p_objView, "cmbNamingConvention").Items.Count + " conventions, " + Find<ComboBox>(p_objView, "cmb_Delimier").Items.Count
                    + " delimiters, " + Find<ComboBox>(p_objView, "cmBoxPageSize").Items.Count + " page sizes, " + Find<ComboBox>(p_objView, "SysCmbBoxPdfFont").Items.Count + " fonts");

                Find<ComboBox>(p_objView, "cmbNamingConvention").SelectedItem = "MD5";
                Find<ComboBox>(p_objView, "cmb_Delimier").SelectedItem = "-";
                Find<RadioButton>(p_objView, "rdbLandscape").Checked = true;
                Find<ComboBox>(p_objView, "cmBoxPageSize").SelectedItem = "Letter";
                Find<TextBox>(p_objView, "sysTxtBxHeaderText").Text = "Case 42";
                Find<TextBox>(p_objView, "sysTxtBxFooterText").Text = "Confidential";
                Find<ComboBox>(p_objView, "SysCmbBoxPdfFont").SelectedItem = "Courier";
                Find<NumericUpDown>(p_objView, "PageFontSize").Value = 5;
                PickColour(Find<ComboBox>(p_objView, "cmbx_pdf_fontcolor"), Color.Red);
                PickColour(Find<ComboBox>(p_objView, "cmbx_pdf_fontcolor"), null); // cancelled: the colour stays
                // Another page and another target in between keep the choices.
                Find<TabControl>(p_objView, "tabExportOptions").SelectedIndex = 2;
                Find<ComboBox>(p_objView, "cmbExportAs").SelectedIndex = 1;
                Find<TabControl>(p_objView, "tabExportOptions").SelectedIndex = 0;
                l_lstHeld.Add(l_Describe(p_objView));
            });

            Assert.Equal(new[] { "Subject_Date, _, Portrait, A4, , , Helvetica, 3, Black", "6 conventions, 4 delimiters, 4 page sizes, 5 fonts" }, l_lstShown);
            Assert.Equal("MD5, -, Landscape, Letter, Case 42, Confidential, Courier, 5, Red", l_lstHeld.Single());
        }

        /// <summary>
        /// A font colour that is not one of the named colours is refused with the code's note, and
        /// the colour stays as it was.
        /// </summary>
        [Fact]
        public void PaperPreference_RefusesAFontColourOutsideTheList()
        {
            string l_strColour = null;
            List<string> l_lstAlerts = RunView(new ArrayList(), p_objView =>
            {
                PickColour(Find<ComboBox>(p_objView, "cmbx_pdf_fontcolor"), Color.FromArgb(255, 128, 128));
                l_strColour = Find<Label>(Find<TabPage>(p_objView, "tabPagePaperPreference"), "sysLabel1").Text + " " + Find<ComboBox>(p_objView, "cmbx_pdf_fontcolor").BackColor.Name;
            });

            Assert.Equal("Black Black", l_strColour);
            Assert.Single(l_lstAlerts);
            Assert.Contains("| Note:- Only Black, Red, Green, Blue, Yellow, Aqua, Fuchsia, Lime, Teal, Grey, Maroon, Purple, Navy, White, Silver and Olive colors are supported.", l_lstAlerts[0]);
        }

        /// <summary>
        /// Office 365 target: the mailbox is validated before the export (a wrong password fails);
        /// without impersonation the admin's own mailbox is written, with it the mailbox named.
        /// </summary>
        [Fact]
        public void Office365Target_ValidatesTheMailboxWithAndWithoutImpersonation()
        {
            ArrayList l_arrMails = new ArrayList { NewMail("Inbox", "Report", new DateTime(2021, 5, 1)) };

            List<string> l_lstAlerts = RunView(l_arrMails, p_objView =>
            {
                SignIn(p_objView, ADMIN, "wrong password");
                Export(p_objView);

                SignIn(p_objView, ADMIN, ADMIN_PWD);
                Export(p_objView);

                Find<CheckBox>(p_objView, "chkImpersonation").Checked = true;
                Find<TextBox>(p_objView, "txtMailbox").Text = USER1;
                Export(p_objView);
            });

            Assert.Equal(3, l_lstAlerts.Count);
            Assert.EndsWith("| The mailbox could not be validated. Check the user name, the password and the mailbox.", l_lstAlerts[0]);
            Assert.EndsWith("| 1 of 1 items exported.", l_lstAlerts[1]);
            Assert.EndsWith("| 1 of 1 items exported.", l_lstAlerts[2]);
            Assert.Equal(new[] { "Report" }, Subjects(ADMIN, "Inbox"));
            Assert.Equal(new[] { "Report" }, Subjects(USER1, "Inbox"));
        }

        /// <summary>
        /// Exchange target: the mailbox user is looked up in the directory, which fills its SMTP
        /// address (none after a failed lookup, also after a found one); there is no on-premises
        /// Exchange writer, so nothing is written.
        /// </summary>
        [Fact]
        public void ExchangeTarget_LooksUpTheMailboxAndShowsItsSmtpAddress()
        {
            ArrayList l_arrMails = new ArrayList { NewMail("Inbox", "Report", new DateTime(2021, 5, 1)) };
            List<string> l_lstSmtp = new List<string>();

            List<string> l_lstAlerts = RunView(l_arrMails, p_objView =>
            {
                Find<ComboBox>(p_objView, "cmbExportAs").SelectedIndex = 1;
                Find<TextBox>(p_objView, "txtMailbox").Text = "user1";
                SignIn(p_objView, "admin", "wrong password");
                Export(p_objView);
                l_lstSmtp.Add(Find<TextBox>(p_objView, "txtSMTPAddress").Text);

                SignIn(p_objView, "admin", ADMIN_PWD);
                Export(p_objView);
                l_lstSmtp.Add(Find<TextBox>(p_objView, "txtSMTPAddress").Text);

                SignIn(p_objView, "admin", "wrong password");
                Export(p_objView);
                l_lstSmtp.Add(Find<TextBox>(p_objView, "txtSMTPAddress").Text);

                SignIn(p_objView, "admin", ADMIN_PWD);
                Find<TextBox>(p_objView, "txtMailbox").Text = "nobody";
                Export(p_objView);
                l_lstSmtp.Add(Find<TextBox>(p_objView, "txtSMTPAddress").Text);
            });

            Assert.Equal(new[] { "", USER1, "", "" }, l_lstSmtp);
            Assert.Equal(4, l_lstAlerts.Count);
            Assert.EndsWith("| The mailbox could not be validated. Check the user name, the password and the mailbox.", l_lstAlerts[0]);
            Assert.EndsWith("| Mailbox found: " + USER1 + ". Export to an on-premises Exchange server is not available.", l_lstAlerts[1]);
            Assert.Empty(Subjects(USER1, "Inbox"));
        }

        /// <summary>
        /// The export recreates the mails' folders in the mailbox and writes each mail into its
        /// folder; the mails' own .eml files stay.
        /// </summary>
        [Fact]
        public void Export_WritesTheMailsIntoTheirFolders()
        {
            Mail l_objProject = NewMail("Inbox\\Projects", "Project plan", new DateTime(2021, 3, 1));
            ArrayList l_arrMails = new ArrayList
            {
                NewMail("Inbox", "Welcome", new DateTime(2021, 1, 1)),
                NewMail("Inbox", "Invoice", new DateTime(2021, 2, 1)),
                l_objProject,
                NewMail("Sent Items", "Reply", new DateTime(2021, 4, 1)),
            };

            List<string> l_lstAlerts = RunView(l_arrMails, p_objView =>
            {
                SignIn(p_objView, ADMIN, ADMIN_PWD);
                Export(p_objView);
            });

            Assert.EndsWith("| 4 of 4 items exported.", l_lstAlerts.Single());
            Assert.Equal(new[] { "Invoice", "Welcome" }, Subjects(ADMIN, "Inbox"));
            Assert.Equal(new[] { "Project plan" }, Subjects(ADMIN, "Inbox", "Projects"));
            Assert.Equal(new[] { "Reply" }, Subjects(ADMIN, "Sent Items"));
            Assert.Contains("About Project plan.", MailboxStore.Open(ADMIN).ItemsIn(MailboxStore.Open(ADMIN).FindFolder(m_strRoot, "Inbox", "Projects")).Single().Body.Text);
            Assert.True(File.Exists(l_objProject.m_strEMLFilePath));
        }
    }
}
