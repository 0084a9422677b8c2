using System;
using System.IO;
using System.Windows.Forms;
using SysFramework.Tools;
using SYSLocalLibrary;

namespace SelriVel.Tools.SearchUI
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must run before any window is created. SetCompatibleTextRenderingDefault
            // throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The folder of .eml files comes from the command line; the index, the saved results
            // and the preview files are kept beside the program.
            string l_strMailFolder = args.Length > 0 ? Path.GetFullPath(args[0]) : Directory.GetCurrentDirectory();
            if (!Directory.Exists(l_strMailFolder))
            {
                SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, "The mail folder " + l_strMailFolder + " does not exist.", Choice.OK, IconType.Error);
                return;
            }
            Application.Run(CreateSearchForm(l_strMailFolder, Path.Combine(SearchHost.ProgramFolder, "SearchData")));
        }

        /// <summary>
        /// Indexes the .eml files of the mail folder and returns the search window over them. The
        /// work folder receives the index, the saved results and the preview files.
        /// </summary>
        public static Form CreateSearchForm(string p_strMailFolder, string p_strWorkFolder)
        {
            SearchHost l_objHost = new SearchHost(p_strMailFolder, p_strWorkFolder);
            l_objHost.IndexFolder();

            SearchUserControl.SearchUserControlParams l_objParams = new SearchUserControl.SearchUserControlParams();
            l_objParams.AppStoragePath = l_objHost.StoreFolder;
            l_objParams.LocalLibrary = new ClassResourceManager("SelriVel.Tools.SearchUI.Properties.Strings", typeof(Program).Assembly);
            l_objParams.SelectedLang = "en-US";
            l_objParams.IndexingFields_XML_FileName = Path.Combine(SearchHost.ProgramFolder, "XML", "IndexAttribute.xml");
            l_objParams.GridViewHeaders_XML_FileName = Path.Combine(SearchHost.ProgramFolder, "XML", "GridViewHeaders.xml");
            l_objParams.ShowFilterControl = true;
            l_objParams.ShowAttachemnts = true;
            l_objParams.ShowCalendars = true;
            l_objParams.ShowContacts = false;
            l_objParams.PerformGlobalSearchOnSingleConcatenatedField = true;

            SearchUserControl l_objSearchUserControl = new SearchUserControl(l_objParams);
            l_objSearchUserControl.Dock = DockStyle.Fill;
            l_objSearchUserControl.PreviewFolderPath = l_objHost.PreviewFolder;
            l_objSearchUserControl.SaveSearchResultsStoragePath = l_objHost.StoreFolder;
            l_objSearchUserControl.ShowPreDefinedSearch = true;
            l_objSearchUserControl.ShowAdvanceSearch = true;
            l_objSearchUserControl.ShowProximitySearch = true;
            l_objHost.Attach(l_objSearchUserControl);

            Form l_objForm = new Form();
            l_objForm.Text = MessageClass.PRODUCT_NAME + " - " + p_strMailFolder;
            l_objForm.Size = new System.Drawing.Size(1200, 800);
            l_objForm.Controls.Add(l_objSearchUserControl);
            return l_objForm;
        }
    }
}
