/*
 * Chooses and drives the preview control for a search result's attachment file. Office files go to
 * the AxFramerControl or to a "no preview" image, PDFs go to a PDF viewer, and every other file is
 * navigated to in a WebBrowser. Each ShowAttachmentPreview overload first checks the extension
 * with IsFileOfTypeMSOffice. It then reads the installed Word, Excel and PowerPoint generation
 * from the registry through GetOfficeComponentPath and stores it in the shared static
 * OFFICEINSTALLED. It also looks up the file's own format generation with
 * GetMSOfficeFileVersionAndType and compares the two. The Excel helpers find a running Excel
 * through COM and close workbooks opened from the preview folder, killing every Excel process as a
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.Cryptography;
using AxDSOFramer;
using System.Drawing.Drawing2D;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Holds no preview state of its own beyond a font. Controls are passed in by ref, so a control
    /// created here (a PDF viewer or WebBrowser) replaces the caller's null reference and is reused
    /// on the next call.
    /// </summary>
    internal class AttachmentPreview
    {

        #region vireable declaration
        /// <summary>
        /// Passed as the class label to every SearchUserControl.LogError call in this class, so log
        /// entries from here can be told apart.
        /// </summary>
        public const string CLASS_NAME = "AttachmentPreview";

        /// <summary>
        /// Carries one attachment into ShowAttachmentPreview. The string fields start as empty
        /// strings rather than null.
        /// </summary>
        internal class AttachmentsDetails
        {
            /// <summary>
            /// Raw content of the attachment, handed to the SysPDFPreview viewer by the second
            /// overload. It is left null unless the caller fills it.
            /// </summary>
            internal byte[] AttachmentFileByteArray;
            internal string Body = string.Empty;
            internal string RtfBody = string.Empty;
            internal string HtmlBody = string.Empty;
            /// <summary>
            /// Full file path of the attachment. The preview methods take its extension to classify
            /// the file, pass it to AxFramerControl.Open, and use it as the navigation target for
            /// the WebBrowser and PDF viewer.
            /// </summary>
            internal string AttachmentPath = string.Empty;
        }
        /// <summary>
        /// Application family of an Office file, as mapped from its extension by
        /// GetMSOfficeFileVersionAndType.
        /// </summary>
        internal enum MSOfficeFileType
        {
            Word = 0,
            Powerpoint = 1,
            Excel = 2,
            /// <summary>
            /// Never produced by the extension table, which maps every entry to Word, Powerpoint or
            /// Excel. IsOfficeDocument returns false for it.
            /// </summary>
            None = 3
        }
        /// <summary>
        /// One row of the extension table: the extension without its dot, the application family,
        /// and whether the format belongs to the 2007-or-above or the 2003-or-below generation.
        /// </summary>
        internal class MSOfficeFileDetails
        {
            internal MSOfficeFileType FileType;
            internal string extension = string.Empty;
            /// <summary>
            /// This default is always replaced by the constructor's argument, since the only
            /// constructor sets all three fields.
            /// </summary>
            internal OfficeComponent OfficeVersion = OfficeComponent.EXCEL2007ORABOVE;
            internal MSOfficeFileDetails(string ext, MSOfficeFileType filetype, OfficeComponent officeVer)
            {
                this.extension = ext;
                this.FileType = filetype;
                this.OfficeVersion = officeVer;
            }
        }

        /// <summary>
        /// Serves two purposes. It describes the generation of a file's format, and it describes
        /// the generation of the Office application found installed. ShowAttachmentPreview compares
        /// one against the other.
        /// </summary>
        internal enum OfficeComponent
        {
            /// <summary>
            /// Returned by GetOfficeComponentPath when no install path is found, when the path has
            /// no backslash, or when the registry read fails. The preview code then shows the
            /// no-preview image.
            /// </summary>
            NONE,
            /// <summary>
            /// The three 2003ORBELOW values also act as the query keys passed to
            /// GetOfficeComponentPath. Each selects the executable name looked up in the registry
            /// for that application.
            /// </summary>
            WORD2003ORBELOW,
            WORD2007ORABOVE,
            EXCEL2003ORBELOW,
            EXCEL2007ORABOVE,
            PPT2003ORBELOW,
            PPT2007ORABOVE
        }

        /// <summary>
        /// Snapshot of the detected generation of Word, Excel and PowerPoint, built fresh from
        /// three registry probes each time an Office attachment is previewed.
        /// </summary>
        internal class OfficeComponentVersion
        {
            internal OfficeComponent word;
            internal OfficeComponent excel;
            internal OfficeComponent ppt;

            internal OfficeComponentVersion(OfficeComponent word, OfficeComponent excel, OfficeComponent ppt)
            {
                this.word = word;
                this.excel = excel;
                this.ppt = ppt;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the shared font for this instance. The try only guards the assignment and logs
        /// under the class name if it fails.
        /// </summary>
        public AttachmentPreview(System.Drawing.Font f_objFont)
        {
            try
            {
                f_objCommonFont = f_objFont;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// Font supplied at construction and kept for the lifetime of this instance.
        /// </summary>
        private System.Drawing.Font f_objCommonFont;
        #endregion
        /// <summary>
        /// Static, so it is shared by every AttachmentPreview instance. Each Office preview
        /// overwrites it before reading it, so its value reflects the most recent preview call.
        /// </summary>
        internal static AttachmentPreview.OfficeComponentVersion OFFICEINSTALLED;

        #region public function/ methods
        /// <summary>
        /// Function to show attachment
        /// </summary>
        /// <param name="p_objAttachmentDetails">list that contain attachment details</param>
        /// <param name="p_objWebBrowser">web browser control where attachement to be shown</param>
        /// <param name="p_objAxFramerControl">ActiveX control to show ms office documebt</param>
        /// <param name="p_pnlNormalView">panel that contains webbrowser and ActiveX control.</param>
        internal void ShowAttachmentPreview(AttachmentsDetails p_objAttachmentDetails, ref System.Windows.Forms.WebBrowser p_objWebBrowser, ref AxFramerControl p_objAxFramerControl, ref Panel p_pnlNormalView, string fileExtention, ref PDFView.PDFViewer p_objPdfViewer)
        {
            try
            {
                // Shows the wait cursor for the whole dispatch. The finally block restores the
                // default cursor even when an exception is caught, so the cursor never stays busy.
                Cursor.Current = Cursors.WaitCursor;
                // A null or extension-less path makes IsFileOfTypeMSOffice log and return false.
                // Such a file then falls through to the PDF check or to the WebBrowser branch.
                if (this.IsFileOfTypeMSOffice(p_objAttachmentDetails.AttachmentPath))
                {
                    bool bOpenDoc_for_Word_2007 = false;
                    bool bOpenxls_for_Excel_2007 = false;
                    bool bOpenppt_for_PPT_2007 = false;
                    // Probes the registry on every call rather than caching. An Office install or
                    // removal between previews is therefore picked up, at the cost of six registry
                    // reads at most per Office preview.
                    OFFICEINSTALLED = new OfficeComponentVersion(GetOfficeComponentPath(OfficeComponent.WORD2003ORBELOW),
                        GetOfficeComponentPath(OfficeComponent.EXCEL2003ORBELOW),
                        GetOfficeComponentPath(OfficeComponent.PPT2003ORBELOW));
                    // Returns null for an extension missing from its table. Because the table
                    // holds the same 22 extensions that IsFileOfTypeMSOffice accepts, a file that
                    // passed the check above normally gets a non-null result here.
                    MSOfficeFileDetails mSOfficeFileDetails = this.GetMSOfficeFileVersionAndType(p_objAttachmentDetails.AttachmentPath);
                    if (mSOfficeFileDetails != null)
                    {
                        if (mSOfficeFileDetails.FileType == MSOfficeFileType.Word)
                        {
                            // NONE means the registry gave no usable path for winword.exe. In that
                            // case the else branch below shows the no-preview image instead of
                            // trying the framer control.
                            if (OFFICEINSTALLED.word != AttachmentPreview.OfficeComponent.NONE)
                            {
                                // The flag is true only when the install folder name yields a
                                // version of 12 or more, as decided in GetOfficeComponentPath.
                                if (OFFICEINSTALLED.word == OfficeComponent.WORD2007ORABOVE)
                                    bOpenDoc_for_Word_2007 = true;
                                // In this overload a Word file of either generation opens in the
                                // framer only when the installed Word is 2007 or above. With an
                                // older Word, both generations get the no-preview image.
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.WORD2007ORABOVE)
                                {
                                    if (bOpenDoc_for_Word_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        // Clearing DocumentText first means a missing image file
                                        // leaves a blank page in the browser instead of the
                                        // previously shown attachment.
                                        p_objWebBrowser.DocumentText = "";
                                        // The image is looked up in an Images folder next to the
                                        // executing assembly. When it is not there, no navigation
                                        // happens at all.
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.WORD2003ORBELOW)
                                {
                                    if (bOpenDoc_for_Word_2007)
                                    {
                                        // Makes the framer the only visible control before Open,
                                        // hiding the PDF viewer and WebBrowser only when they
                                        // already exist.
                                        p_objAxFramerControl.Visible = true;
                                        if(p_objPdfViewer!=null)
                                        p_objPdfViewer.Visible = false;
                                        if(p_objWebBrowser!=null)
                                        p_objWebBrowser.Visible = false;
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                            }
                            else
                            {
                                p_objWebBrowser.DocumentText = "";
                                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                    p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                            }
                        }
                        else if (mSOfficeFileDetails.FileType == MSOfficeFileType.Excel)
                        {
                            // Excel follows the same rule as Word. A workbook of either generation
                            // opens in the framer only when the installed Excel reports version 12
                            // or more.
                            if (OFFICEINSTALLED.excel != AttachmentPreview.OfficeComponent.NONE)
                            {
                                if (OFFICEINSTALLED.excel == OfficeComponent.EXCEL2007ORABOVE)
                                    bOpenxls_for_Excel_2007 = true;
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.EXCEL2007ORABOVE)
                                {
                                    if (bOpenxls_for_Excel_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.EXCEL2003ORBELOW)
                                {
                                    if (bOpenxls_for_Excel_2007)
                                    {
                                        // Here Visible is set after Open, whereas the Word 2003
                                        // branch above sets visibility before opening.
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                        p_objAxFramerControl.Visible = true;
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else
                                {
                                    p_objWebBrowser.DocumentText = "";
                                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                        p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                }
                            }
                        }
                        else if (mSOfficeFileDetails.FileType == MSOfficeFileType.Powerpoint)
                        {
                            // PowerPoint follows the same pattern. The framer is used only when
                            // the installed PowerPoint is 2007 or above, and any other case shows
                            // the no-preview image.
                            if (OFFICEINSTALLED.ppt != AttachmentPreview.OfficeComponent.NONE)
                            {
                                if (OFFICEINSTALLED.ppt == OfficeComponent.PPT2007ORABOVE)
                                    bOpenppt_for_PPT_2007 = true;
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.PPT2007ORABOVE)
                                {
                                    if (bOpenppt_for_PPT_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.PPT2003ORBELOW)
                                {
                                    if (bOpenppt_for_PPT_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                            }
                            else
                            {
                                p_objWebBrowser.DocumentText = "";
                                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                    p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                            }
                        }
                        else if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                    }
                    else
                    {
                        // Reached when the extension is not in the lookup table. The browser is
                        // blanked and pointed at the no-preview image.
                        p_objWebBrowser.DocumentText = "";
                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                    }
                }
                else if (fileExtention.ToLower().Equals(".pdf"))
                {
                    // Creates the PDF viewer lazily on first use and adds it to the panel. Because
                    // the parameter is ref, the caller keeps the new instance for later previews.
                    if (p_objPdfViewer == null)
                    {
                        p_objPdfViewer = new PDFView.PDFViewer();
                        p_pnlNormalView.Controls.Add(p_objPdfViewer);
                        p_objWebBrowser.Visible = false;
                        p_objAxFramerControl.Visible = false;
                        p_objPdfViewer.Visible = true;
                    }
                    // These null checks let the method run when the caller never created a
                    // WebBrowser or framer control.
                    if (p_objWebBrowser != null)
                        p_objWebBrowser.Visible = false;
                    if (p_objAxFramerControl != null)
                        p_objAxFramerControl.Visible = false;
                    p_objPdfViewer.Visible = true;
                    // Setting FileName is the last step, after visibility is settled, so the
                    // viewer loads only once it is shown.
                    p_objPdfViewer.FileName = p_objAttachmentDetails.AttachmentPath;
                }
                else
                {
                    // Any file that is neither Office nor PDF, such as HTML, text or images, is
                    // shown by the WebBrowser.
                    if (p_objAxFramerControl != null)
                        p_objAxFramerControl.Visible = false;
                    if(p_objPdfViewer!=null)
                    p_objPdfViewer.Visible = false;
                    // Creates the browser lazily, docked to fill the panel, and hands it back to
                    // the caller through the ref parameter.
                    if (p_objWebBrowser == null)
                    {
                        p_objWebBrowser = new WebBrowser();
                        p_objWebBrowser.Dock = DockStyle.Fill;
                        p_pnlNormalView.Controls.Add(p_objWebBrowser);
                    }
                    p_objWebBrowser.Visible = true;
                    // The local file path is used directly as the navigation target, so the
                    // browser itself decides how to render the file.
                    p_objWebBrowser.Navigate(p_objAttachmentDetails.AttachmentPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the branches above, including a null extension argument or an
                // Open error, ends here. Only the WebBrowser is left visible, it shows the
                // no-preview image when that file exists, and the error is logged under
                // "ShowAttachment".
                if (p_objAxFramerControl != null)
                    p_objAxFramerControl.Visible = false;
                if (p_objPdfViewer != null)
                    p_objPdfViewer.Visible = false;
                if (p_objWebBrowser != null)
                {
                    p_objWebBrowser.Visible = true;
                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                        p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                }
                SearchUserControl.LogError(CLASS_NAME, "ShowAttachment", ex);
            }
            finally
            {
                // Runs on both success and failure, pairing with the wait cursor set at the start.
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// If some error occured and due to that some workbook doesnt get closed -->Method calls 
        /// to kill excel instances to Avoid multiple excel application instance on Failure in WorkBook
        /// </summary>
        public void KillExcelInstanceIfWorkBookZFailure()
        {
            // Walks every running process on the machine. The try wraps the whole loop, so an
            // exception from one Kill or name read ends the loop, and any later processes are left
            // running.
            try
            {
                System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcesses();
                foreach (Process ProcessFile in procs)
                {
                    // The match is an exact, case-sensitive comparison with "EXCEL", which is the
                    // name Process gives Excel without the .exe suffix. Every Excel process is
                    // killed, not only ones started by this tool.
                    if ((ProcessFile.ProcessName.ToString().Equals("EXCEL")))
                        ProcessFile.Kill();
                }
            }
            catch (Exception ex)
            {
                // Logged under the label "ShowAttachmentPreview", not under this method's own
                // name.
                SearchUserControl.LogError(CLASS_NAME, "ShowAttachmentPreview", ex);
            }
        }
        /// <summary>
        /// While previewing a WOrkbook if Excel dirctory having other WorkBook Already opened and when we export-->Causes Failure
        /// So to avoid such to happen we close only Those WorkBook Which are already opened through this tool       
        /// </summary>
        public void KillExcelOpenedWorkBook()
        {
            try
            {
                    // Returns null when no Excel instance is registered as running. In that case
                    // there is nothing to close and the method does nothing.
                    Microsoft.Office.Interop.Excel.Application ExcelApp = this.TryGetExistingExcelApplication();
                    if ((ExcelApp != null))
                    {

                        object Opt = System.Reflection.Missing.Value;
                        // Walks every open workbook in the running Excel and closes only those
                        // whose folder matches the preview folder. Workbooks the user opened
                        // elsewhere are left open.
                        Workbooks collection = ExcelApp.Workbooks;
                        System.GC.Collect();
                        foreach (Workbook Workbook in collection)
                        {
                            string wfn = Workbook.FullName;
                            // Workbooks never saved to disk have a FullName with no backslash,
                            // such as a bare book name. They are skipped because they have no
                            // folder to compare.
                            if (wfn.LastIndexOf("\\") < 0)
                                continue;
                            // Keeps everything before the last backslash. For example,
                            // "C:\Preview\a.xlsx" yields "C:\Preview".
                            string wfp = wfn.Substring(0, wfn.LastIndexOf("\\"));
                            // An exact, case-sensitive string comparison. The preview path must
                            // match in case and must have no trailing backslash for a workbook to
                            // be closed. The call passes true for saving changes.
                            if (wfp.Equals(MessageClass.str_AppFilePreviewPath))
                                Workbook.Close(true, Opt, Opt);
                        }
                    }
            }
            catch (Exception ex)
            {
                // Any COM or enumeration failure falls back to killing every Excel process, so a
                // stuck workbook cannot survive into the next preview. The error is logged under
                // "TryGetExistingExcelApplication".
                SearchUserControl.LogError(CLASS_NAME, "TryGetExistingExcelApplication", ex);
                this.KillExcelInstanceIfWorkBookZFailure();
            }
        }
        //Gets the running Excel application instance, if any
        public Microsoft.Office.Interop.Excel.Application TryGetExistingExcelApplication()
        {
            try
            {
                // GetActiveObject looks up the Excel instance registered in the COM Running Object
                // Table. It throws COMException when Excel is not running.
                return (Microsoft.Office.Interop.Excel.Application)Marshal.GetActiveObject("Excel.Application");
            }
            catch (COMException ex)
            {
                // Only COMException is caught and turned into null, so other exception types reach
                // the caller. KillExcelOpenedWorkBook catches them and falls back to killing
                // Excel.
                SearchUserControl.LogError(CLASS_NAME, "TryGetExistingExcelApplication", ex);
                return null;
            }
        }
        /// <summary>
        /// Function to show attachment
        /// </summary>
        /// <param name="p_objAttachmentDetails">list that contain attachment details</param>
        /// <param name="p_objWebBrowser">web browser control where attachement to be shown</param>
        /// <param name="p_objAxFramerControl">ActiveX control to show ms office documebt</param>
        /// <param name="p_pnlNormalView">panel that contains webbrowser and ActiveX control.</param>
        internal void ShowAttachmentPreview(AttachmentsDetails p_objAttachmentDetails, ref System.Windows.Forms.WebBrowser p_objWebBrowser, ref AxFramerControl p_objAxFramerControl, ref Panel p_pnlNormalView, string fileExtention, ref SysPDFPreview p_objPdfViewer)
        {
            // This overload targets the SysPDFPreview viewer. It also sends older-format Word,
            // Excel and PowerPoint files to the framer even when the installed application is 2003
            // or below.
            try
            {
                if (this.IsFileOfTypeMSOffice(p_objAttachmentDetails.AttachmentPath))
                {
                    // Runs before the framer opens anything, so a workbook left open in the
                    // preview folder by an earlier preview is closed first.
                    this.KillExcelOpenedWorkBook();
                    bool bOpenDoc_for_Word_2007 = false;
                    bool bOpenxls_for_Excel_2007 = false;
                    bool bOpenppt_for_PPT_2007 = false;
                    // Same registry probe as the other overload, overwriting the shared static
                    // snapshot.
                    OFFICEINSTALLED = new OfficeComponentVersion(GetOfficeComponentPath(OfficeComponent.WORD2003ORBELOW),
                        GetOfficeComponentPath(OfficeComponent.EXCEL2003ORBELOW),
                        GetOfficeComponentPath(OfficeComponent.PPT2003ORBELOW));
                    MSOfficeFileDetails mSOfficeFileDetails = this.GetMSOfficeFileVersionAndType(p_objAttachmentDetails.AttachmentPath);
                    if (mSOfficeFileDetails != null)
                    {
                        if (mSOfficeFileDetails.FileType == MSOfficeFileType.Word)
                        {
                            if (OFFICEINSTALLED.word != OfficeComponent.NONE)
                            {
                                if (OFFICEINSTALLED.word == OfficeComponent.WORD2007ORABOVE)
                                    bOpenDoc_for_Word_2007 = true;
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.WORD2007ORABOVE)
                                {
                                    if (bOpenDoc_for_Word_2007)
                                    {
                                        // Brings the framer to the front and hides the other two
                                        // controls, when they exist, before opening a 2007-format
                                        // Word file on a 2007-or-above Word.
                                        p_objAxFramerControl.Visible = true;
                                        if (p_objPdfViewer != null)
                                            p_objPdfViewer.Visible = false;
                                        if (p_objWebBrowser != null)
                                            p_objWebBrowser.Visible = false;
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.WORD2003ORBELOW)
                                {
                                    // The two conditions here cover both values of the flag. A
                                    // 2003-format Word file is therefore always opened in the
                                    // framer once any Word install is detected, whatever its
                                    // generation.
                                    if (bOpenDoc_for_Word_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else if (!bOpenDoc_for_Word_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                            }
                            else
                            {
                                p_objWebBrowser.DocumentText = "";
                                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                    p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                            }
                        }
                        else if (mSOfficeFileDetails.FileType == MSOfficeFileType.Excel)
                        {
                            if (OFFICEINSTALLED.excel != OfficeComponent.NONE)
                            {
                                if (OFFICEINSTALLED.excel == OfficeComponent.EXCEL2007ORABOVE)
                                    bOpenxls_for_Excel_2007 = true;
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.EXCEL2007ORABOVE)
                                {
                                    if (bOpenxls_for_Excel_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.EXCEL2003ORBELOW)
                                {
                                    // The same applies to 2003-format workbooks: any detected
                                    // Excel leads to opening in the framer.
                                    if (bOpenxls_for_Excel_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else if (!bOpenxls_for_Excel_2007)
                                    {
                                        // Writes an entry through the error log to record that
                                        // both the installed Excel and the file are of the older
                                        // generation. The file is still opened right after.
                                        SelriVel.Tools.SearchUI.SearchUserControl.LogError(CLASS_NAME, "ShowAttachment", new Exception("Excel 2003 installed and file is of 2003."));
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else
                                {
                                    p_objWebBrowser.DocumentText = "";
                                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                        p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                }
                            }
                            else
                            {
                                p_objWebBrowser.DocumentText = "";
                                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                    p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                            }
                        }
                        else if (mSOfficeFileDetails.FileType == MSOfficeFileType.Powerpoint)
                        {
                            if (OFFICEINSTALLED.ppt != OfficeComponent.NONE)
                            {
                                if (OFFICEINSTALLED.ppt == OfficeComponent.PPT2007ORABOVE)
                                    bOpenppt_for_PPT_2007 = true;
                                if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.PPT2007ORABOVE)
                                {
                                    if (bOpenppt_for_PPT_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                                else if (mSOfficeFileDetails.OfficeVersion == OfficeComponent.PPT2003ORBELOW)
                                {
                                    // A 2003-format presentation opens in the framer whenever
                                    // PowerPoint is detected, as with Word and Excel above.
                                    if (bOpenppt_for_PPT_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else if (!bOpenppt_for_PPT_2007)
                                    {
                                        p_objAxFramerControl.Open(p_objAttachmentDetails.AttachmentPath);
                                    }
                                    else
                                    {
                                        p_objWebBrowser.DocumentText = "";
                                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                                    }
                                }
                            }
                            else
                            {
                                p_objWebBrowser.DocumentText = "";
                                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                                    p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                            }
                        }
                        else if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                    }
                    else
                    {
                        p_objWebBrowser.DocumentText = "";
                        if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                            p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                    }
                }
                else if (fileExtention.ToLower().Equals(".pdf"))
                {
                    // Creates and adds the SysPDFPreview on first use and returns it to the caller
                    // through ref, as in the other overload.
                    if (p_objPdfViewer == null)
                    {
                        p_objPdfViewer = new SysPDFPreview();
                        p_pnlNormalView.Controls.Add(p_objPdfViewer);
                        p_objWebBrowser.Visible = false;
                        p_objAxFramerControl.Visible = false;
                        p_objPdfViewer.Visible = true;
                    }
                    if (p_objWebBrowser != null)
                        p_objWebBrowser.Visible = false;
                    if (p_objAxFramerControl != null)
                        p_objAxFramerControl.Visible = false;
                    p_objPdfViewer.Visible = true;
                    string strFullPath = p_objAttachmentDetails.AttachmentPath;
                    // Sets three inputs on the viewer: the attachment's full path, the shared
                    // preview folder from MessageClass, and the raw bytes carried in the
                    // attachment details.
                    p_objPdfViewer.FullPath = strFullPath;
                    p_objPdfViewer.PreviewFolderPath = MessageClass.str_AppFilePreviewPath;
                    p_objPdfViewer.FileByteArray = p_objAttachmentDetails.AttachmentFileByteArray;
                }
                else
                {
                    if (p_objAxFramerControl != null)
                        p_objAxFramerControl.Visible = false;
                 
                     if (p_objPdfViewer != null)
                         p_objPdfViewer.Visible = false;

                    // Unlike the other overload, no browser is created here. When the caller
                    // passes a null WebBrowser, a non-Office, non-PDF file gets no preview.
                    if (p_objWebBrowser != null)
                     {
                        // Removes any child controls hosted inside the browser before it is reused
                        // for the next file.
                        p_objWebBrowser.Controls.Clear();
                        p_pnlNormalView.Enabled = true;                        
                        p_objWebBrowser.Visible = true;                     
                            p_objWebBrowser.Navigate(p_objAttachmentDetails.AttachmentPath);
                    }
                }
                // Re-enables the panel after every successful branch, including the Office and PDF
                // paths.
                p_pnlNormalView.Enabled = true;
            }
            catch (Exception ex)
            {
                // Same recovery as the other overload: hide the framer and PDF viewer, show the
                // browser with the no-preview image, and log under "ShowAttachment".
                if (p_objAxFramerControl != null)
                    p_objAxFramerControl.Visible = false;
                if (p_objPdfViewer != null)
                    p_objPdfViewer.Visible = false;
                if (p_objWebBrowser != null)
                {
                    p_objWebBrowser.Visible = true;
                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif"))
                        p_objWebBrowser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                }
                SearchUserControl.LogError(CLASS_NAME, "ShowAttachment", ex);
            }
            finally
            {
                // Set in finally, so the shared MessageClass flag becomes true after every call,
                // whether the preview succeeded or failed.
                MessageClass.obj_isCopyDone = true;
                p_objAttachmentDetails = null;
            }
        }
        /// <summary>
        /// Webbrowser control navigating event
        /// To navigate to NoPreviewAvailable.gif if any html files has dead link
        /// </summary>
        /// <param name="sender">web browser control.</param>
        /// <param name="e">event args</param>
        private void p_objWebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                // The handler reads the sending browser from sender, so one handler can serve any
                // WebBrowser it is attached to.
                WebBrowser obj_browser = (WebBrowser)sender;
                String urlString = e.Url.ToString();
                // Both prefixes are the browser's built-in error pages for a cancelled navigation
                // and a DNS failure. Matching them catches dead links inside a previewed HTML
                // file.
                if (urlString.StartsWith("res://ieframe.dll/navcancl.htm") || urlString.StartsWith("res://ieframe.dll/dnserror"))
                {
                    e.Cancel = true;
                    // The error page is cancelled and the browser is sent to the no-preview image.
                    // Unlike the other paths, this one does not check that the image file exists
                    // first.
                    obj_browser.Navigate(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Images\\NoPreviewAvailable.gif");
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "webBrowser_AttachmentPreview_Navigating", ex);
            }

        }
        /// <summary>
        /// Function to get the ms office file type and version from the file extension
        /// </summary>
        /// <param name="FilePath">file path</param>
        /// <returns>file details, or null if not an ms office file</returns>
        public MSOfficeFileDetails GetMSOfficeFileVersionAndType(string FilePath)
        {
            // The table is rebuilt on every call. Dictionary.Add throws on a duplicate key, so
            // each extension must appear only once or the first try logs and returns with a partly
            // filled table.
            Dictionary<string, MSOfficeFileDetails> MSOfficeFilesList = new Dictionary<string, MSOfficeFileDetails>();
            MSOfficeFileDetails officefile = null;
            try
            {
                // Keys are lower-case extensions without the leading dot, which matches how the
                // lookup below normalises the file's extension.
                MSOfficeFilesList.Add("docx",new MSOfficeFileDetails("docx",MSOfficeFileType.Word,OfficeComponent.WORD2007ORABOVE));
                MSOfficeFilesList.Add("docm", new MSOfficeFileDetails("docm", MSOfficeFileType.Word, OfficeComponent.WORD2007ORABOVE));
                MSOfficeFilesList.Add("dotx", new MSOfficeFileDetails("dotx", MSOfficeFileType.Word, OfficeComponent.WORD2007ORABOVE));
                MSOfficeFilesList.Add("dotm", new MSOfficeFileDetails("dotm", MSOfficeFileType.Word, OfficeComponent.WORD2007ORABOVE));

                
                MSOfficeFilesList.Add("xlsx", new MSOfficeFileDetails("xlsx", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xlsm", new MSOfficeFileDetails("xlsm", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xltx", new MSOfficeFileDetails("xltx", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xltm", new MSOfficeFileDetails("xltm", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xlsb", new MSOfficeFileDetails("xlsb", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xlam", new MSOfficeFileDetails("xlam", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));
                MSOfficeFilesList.Add("xll", new MSOfficeFileDetails("xll", MSOfficeFileType.Excel, OfficeComponent.EXCEL2007ORABOVE));


                MSOfficeFilesList.Add("pptx", new MSOfficeFileDetails("pptx", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("pptm", new MSOfficeFileDetails("pptm", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("potx", new MSOfficeFileDetails("potx", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("potm", new MSOfficeFileDetails("potm", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("ppam", new MSOfficeFileDetails("ppam", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("ppsx", new MSOfficeFileDetails("ppsx", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
                MSOfficeFilesList.Add("ppsm", new MSOfficeFileDetails("ppsm", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2007ORABOVE));
            

                // These four entries mark the older generation. Note that "csv" is grouped with
                // Excel as an older-format file.
                MSOfficeFilesList.Add("doc", new MSOfficeFileDetails("doc", MSOfficeFileType.Word, OfficeComponent.WORD2003ORBELOW));
                MSOfficeFilesList.Add("ppt", new MSOfficeFileDetails("ppt", MSOfficeFileType.Powerpoint, OfficeComponent.PPT2003ORBELOW));
                MSOfficeFilesList.Add("csv", new MSOfficeFileDetails("csv", MSOfficeFileType.Excel, OfficeComponent.EXCEL2003ORBELOW));
                MSOfficeFilesList.Add("xls", new MSOfficeFileDetails("xls", MSOfficeFileType.Excel, OfficeComponent.EXCEL2003ORBELOW));
            }
            catch (Exception ex)
            { 
                SearchUserControl.LogError(CLASS_NAME, "isMSOfficeFileOfVersion2007", ex);
            }
            try
            {
                // A null or empty path, or a path with no extension, raises an exception that is
                // caught and logged just below. The method then returns null.
                if (string.IsNullOrEmpty(FilePath))
                    throw new Exception("File Path is null.");
                string extenstion = Path.GetExtension(FilePath);
                if (string.IsNullOrEmpty(extenstion))
                    throw new Exception("Invalid File. File does not have any extension");
                // Path.GetExtension returns the last extension with its dot. For example,
                // "C:\tmp\Report.XLSX" gives ".XLSX", which becomes "XLSX" here and "xlsx" in the
                // lookup, mapping to Excel and EXCEL2007ORABOVE.
                extenstion = extenstion.TrimStart(new char[] { '.' });
                if(MSOfficeFilesList.ContainsKey(extenstion.ToLower()))
                {
                    officefile = MSOfficeFilesList[extenstion.ToLower()];                
                }
                // An extension not in the table leaves officefile null, which the preview methods
                // treat as "no preview available".
                return officefile;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "isMSOfficeFileOfVersion2007", ex);
            } return officefile;
        }

        /// <summary>
        /// Function to get the installed version of an office component
        /// </summary>
        /// <returns>installed office component version, or NONE</returns>
        private OfficeComponent GetOfficeComponentPath(OfficeComponent p_officeComponent)
        {
            // Path starts empty, and an empty path at the end means NONE. Each registry failure is
            // logged but does not stop the search.
            string path = string.Empty;
            string filename = string.Empty;
            try
            {
                // Only the three 2003ORBELOW values choose an executable. Any other argument
                // leaves filename empty.
                switch (p_officeComponent)
                {
                    case OfficeComponent.WORD2003ORBELOW:
                        filename = "winword.exe";
                        break;
                    case OfficeComponent.EXCEL2003ORBELOW:
                        filename = "excel.exe";
                        break;
                    case OfficeComponent.PPT2003ORBELOW:
                        filename = "powerpnt.exe";
                        break;
                    default:
                        break;
                }
                // The per-user App Paths key is checked first. When it gives no path, the
                // machine-wide key below is tried.
                RegistryKey rk = Registry.CurrentUser;
                try
                {
                    // Opened read-only. A key without a "Path" value makes ToString throw on the
                    // null result; that is logged here, and path stays empty so the machine-wide
                    // lookup still runs.
                    rk = rk.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + filename, false);
                    if (rk != null)
                        path = rk.GetValue("Path").ToString();
                }
                catch (Exception ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "GetOfficeComponentPath", ex);
                }
                // rk is reset to the machine root whether or not the user key was found, so the
                // Close below acts on the LocalMachine key or on the subkey opened from it.
                rk = Registry.LocalMachine;
                if (string.IsNullOrEmpty(path))
                {
                    try
                    {
                        rk = rk.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + filename, false);
                        if (rk != null)
                            path = rk.GetValue("Path").ToString();
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "GetOfficeComponentPath", ex);
                    }
                }
                if (rk != null)
                    rk.Close();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetOfficeComponentPath", ex);
                return (OfficeComponent.NONE);
            }
            // The generation is read from the name of the install folder, not from the
            // executable's file version.
            if (!string.IsNullOrEmpty(path))
            {
                string tempverion = string.Empty;
                int version = 0;
                // Trailing backslashes are removed first, so the last path segment is the folder
                // name and not an empty string.
                path = path.TrimEnd(new char[] { '\\' });
                if (path.LastIndexOf('\\') != -1)
                {
                    // For "C:\Apps\Office14\", trimming gives "C:\Apps\Office14", the substring
                    // from the last backslash is "\Office14", and trimming backslashes leaves
                    // "Office14".
                    tempverion = path.Substring(path.LastIndexOf('\\'));
                    tempverion = tempverion.Trim(new char[] { '\\' });
                    // A folder named just "Office" in any case is treated as version 11, which
                    // falls below the threshold of 12.
                    if (tempverion.ToUpper() == "OFFICE")
                        tempverion = "11";
                    try
                    {
                        // Takes the last two characters and parses them. "Office14" gives 14, and
                        // "Office12" gives 12. A shorter segment or a non-numeric pair leaves
                        // version at 0, which counts as the older generation.
                        if (tempverion.Length >= 2)
                        {
                            tempverion = tempverion.Substring(tempverion.Length - 2);
                            version = Convert.ToInt32(tempverion);
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "GetOfficeComponentPath", ex);
                    }
                    // Version 12 or more maps to the 2007ORABOVE value for the requested
                    // application, and anything lower, including 0 from a failed parse, maps to
                    // 2003ORBELOW.
                    switch (p_officeComponent)
                    {
                        case OfficeComponent.WORD2003ORBELOW:
                            if (version >= 12)
                                return (OfficeComponent.WORD2007ORABOVE);
                            else
                                return (OfficeComponent.WORD2003ORBELOW);                             
                        case OfficeComponent.EXCEL2003ORBELOW:
                            if (version >= 12)
                                return (OfficeComponent.EXCEL2007ORABOVE);
                            else
                                return (OfficeComponent.EXCEL2003ORBELOW);
                        case OfficeComponent.PPT2003ORBELOW:
                            if (version >= 12)
                                return (OfficeComponent.PPT2007ORABOVE);
                            else
                                return (OfficeComponent.PPT2003ORBELOW);
                        default:
                            break;
                    }
                }
            }
            // Reached when no path was found, the path had no backslash, or the argument was not
            // one of the three query values.
            return (OfficeComponent.NONE);
        }
        /// <summary>
        /// To check whether file is MS Office file or not 
        /// </summary>
        /// <param name="FilePath">File Path with extension</param>
        /// <returns>bool</returns>
        private bool IsFileOfTypeMSOffice(string FilePath)
        {
            // Stays false unless an exact match is found, so any failure below yields false rather
            // than an exception.
            bool isMSOfficeFile = false;
            // The same 22 extensions as the GetMSOfficeFileVersionAndType table. Keep the two
            // lists in step, or a file can pass this check and then get a null lookup.
            string[] arrMSOfficeFileExtension = {
                                                "docx", //Word-Word 2007
                                                "docm", //Word-Word 2007
                                                "dotx", //Word-Word 2007
                                                "dotm", //Word-Word 2007
                       
                                                "xlsx", //Excel-Excel 2007
                                                "xlsm", //Excel-Excel 2007
                                                "xltx", //Excel-Excel 2007
                                                "xltm", //Excel-Excel 2007
                                                "xlsb", //Excel-Excel 2007
                                                "xlam", //Excel-Excel 2007
                                                "xll", //Excel-Excel 2007
                  
                                                "pptx", //PowerPoint-PowerPoint 2007                     
                                                "pptm", //PowerPoint-PowerPoint 2007
                                                "potx", //PowerPoint-PowerPoint 2007
                                                "potm", //PowerPoint-PowerPoint 2007
                                                "ppam", //PowerPoint-PowerPoint 2007
                                                "ppsx", //PowerPoint-PowerPoint 2007
                                                "ppsm", //PowerPoint-PowerPoint 2007
                                                
                                                "doc", //Word-Word Binary
                                                "xls", //Excel-Excel Binary
                                                "csv", //Excel-Excel 03
                                                "ppt"            //PowerPoint-PowerPoint Binary - 97-2003                                          
                                               };
            try
            {
                // Null or empty paths and extension-less files throw into the outer catch. They
                // are logged and reported as not Office.
                if (string.IsNullOrEmpty(FilePath))
                    throw new Exception("File Path is null.");
                string extenstion = Path.GetExtension(FilePath);
                if (string.IsNullOrEmpty(extenstion))
                    throw new Exception("Invalid File. File does not have any extension");
                // Only the first leading dot is relevant, since Path.GetExtension returns a single
                // extension such as ".docx".
                extenstion = extenstion.TrimStart(new char[] { '.' });
                for (int i = 0; i < arrMSOfficeFileExtension.Length; i++)
                {
                    try
                    {
                        // The comparison lower-cases both sides, so "REPORT.DOCX" and
                        // "report.docx" both match. The loop stops at the first hit.
                        if (arrMSOfficeFileExtension[i] != "" && arrMSOfficeFileExtension[i].ToLower() == extenstion.ToLower())
                        {
                            isMSOfficeFile = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "IsFileOfTypeMSOffice", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "IsFileOfTypeMSOffice", ex);
            }
            // True only for one of the 22 listed extensions. Any other extension, a missing
            // extension, or a null path gives false.
            return isMSOfficeFile;
        }

        /// <summary>
        /// Returns whether the document is Office or not
        /// </summary>
        /// <param name="p_MSOfficeFileType"></param>
        /// <returns></returns>
        public bool IsOfficeDocument(MSOfficeFileType p_MSOfficeFileType)
        {
            // Reports true for the three application families and false for None.
            switch (p_MSOfficeFileType)
            {
                case MSOfficeFileType.Excel:
                    return true;
                case MSOfficeFileType.Word:
                    return true;
                case MSOfficeFileType.Powerpoint:
                    return true;
                case MSOfficeFileType.None:
                    return false;
                // Any other value outside the declared members, for example one made by casting an
                // integer, is treated as not an Office document.
                default:
                    return false;
            }
        }
        #endregion
    }
}
