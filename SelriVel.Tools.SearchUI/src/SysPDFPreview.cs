/*
 * A WinForms control that previews a PDF one page at a time. Setting FileByteArray runs
 * initWebBrowser, which puts a fresh viewer into panel2, subscribes the page-change handler and
 * renders page 1; the Previous and Next buttons then raise eViewPageChanged with the new page. To
 * render, iTextSharp copies the current page into a new one-page document in memory, corrects its
 * rotation and writes it into PreviewFolderPath as the source name plus the page number plus
 * ".pdf". A new BackgroundWorker then passes that path to LoadPdfInControl, which moves to the UI
 * thread to point the viewer at the file. FullPath and PreviewFolderPath must be set before
 * rendering, because the output name and folder come from them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using PDFView;

namespace SelriVel.Tools.SearchUI
{
    public class SysPDFPreview : UserControl
    {
        /// <summary>
        /// Passed as the class name to SearchUserControl.LogError in each catch block.
        /// </summary>
        public const string CLASSNAME = "SysPDFPreview";

        #region Copied From v9.0.23
        /// <summary>
        /// A 1-based page number, as iTextSharp's GetImportedPage expects; it starts at 1 and also
        /// forms part of each output file name.
        /// </summary>
        private int m_intcuurentViwedPage = 1;

        /// <summary>
        /// Set from reader.NumberOfPages on each render, and 0 until the first one; btnNext_Click
        /// uses it as the upper bound.
        /// </summary>
        private int m_NumberOfPages;
        public int CurrentViewedPage
        {
            get
            {
                return m_intcuurentViwedPage;
            }
            set
            {
                m_intcuurentViwedPage = value;
            }
        }

        private byte[] m_byteArrayOfPDFFile;
        private string m_strFullPdfPath = string.Empty;
        private string m_strPreviewFilePath = string.Empty;
        private string m_strPreviewFolderPath;
        private PDFView.PDFViewer m_objPdfViewer;

        public string PreviewFolderPath
        {
            get { return m_strPreviewFolderPath; }
            set { m_strPreviewFolderPath = value; }
        }

        public string PreviewFilePath
        {
            get { return m_strPreviewFilePath; }
            set { m_strPreviewFilePath = value; }
        }

        public int NumberOfPages
        {
            get
            {
                return m_NumberOfPages;
            }
            set
            {
                m_NumberOfPages = value;
            }
        }

        public string FullPath
        {
            get
            {
                return m_strFullPdfPath;
            }
            set
            {
                m_strFullPdfPath = value;
            }
        }

        /// <summary>
        /// Assigning this rebuilds the viewer at once: non-null bytes render page 1, and null shows
        /// the "no preview" image.
        /// </summary>
        public byte[] FileByteArray
        {
            get { return m_byteArrayOfPDFFile; }
            set
            {
                m_byteArrayOfPDFFile = value;
                initWebBrowser();
            }
        }


        public delegate void dViewPageChanged(int pageToBeViewed, byte[] p_PdffileByteArray);
        public event dViewPageChanged eViewPageChanged;

        /// <summary>
        /// The signature used by LoadPdfInControl to call itself again through Control.Invoke.
        /// </summary>
        public delegate void dLoadFileForPreviewInBGWorker(string p_strCompleteFilePath);

        /// <summary>
        /// Any exception from building the layout is logged, not thrown, so the constructor always
        /// returns.
        /// </summary>
        public SysPDFPreview()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, CLASSNAME, ex);
            }
        }

        /// <summary>
        /// initWebBrowser runs here before any byte array is set, so it takes its null branch and
        /// clears panel2. LoadFirstPage then renders from the file on disk.
        /// </summary>
        public SysPDFPreview(string p_strFullPathOfPdf)
        {
            try
            {
                InitializeComponent();
                initWebBrowser();
                LoadFirstPage(p_strFullPathOfPdf);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, CLASSNAME, ex);
            }
        }

        /// <summary>
        /// Records the requested page, then re-renders from the byte array. With null bytes only
        /// the page number changes.
        /// </summary>
        private void SysPDFPreview_eViewPageChanged(int pageToBeViewed, byte[] p_PDFbyteArray)
        {
            try
            {
                string l_FilePath = null;
                m_intcuurentViwedPage = pageToBeViewed;
                if (p_PDFbyteArray != null)
                {
                    ReadPdfFileInToMemoryStream(ref l_FilePath, p_PDFbyteArray);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "SysPDFPreview_eViewPageChanged", ex);
            }
        }

        /// <summary>
        /// Disposes any earlier viewer and clears panel2 before adding a new viewer, so panel2
        /// holds just one. With no bytes, it loads Images\NoPreviewAvailable.gif from the folder of
        /// the executing assembly as panel2's background image.
        /// </summary>
        public void initWebBrowser()
        {
            try
            {
                if (m_objPdfViewer != null)
                {
                    m_objPdfViewer.Dispose();
                }
                m_objPdfViewer = null;

                if (m_byteArrayOfPDFFile != null)
                {
                    m_objPdfViewer = null;
                    m_objPdfViewer = new PDFView.PDFViewer();

                    this.panel2.Controls.Clear();


                    this.panel2.Controls.Add(m_objPdfViewer);
                    m_objPdfViewer.Visible = true;
                    m_objPdfViewer.Dock = DockStyle.Fill;

                    this.eViewPageChanged += new dViewPageChanged(SysPDFPreview_eViewPageChanged);
                    // Calls the handler directly instead of raising the event, which resets the
                    // current page to 1 and renders it.
                    SysPDFPreview_eViewPageChanged(1, m_byteArrayOfPDFFile);
                }
                else
                {
                    this.panel2.Controls.Clear();
                    this.panel2.BackgroundImage = Image.FromFile(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                        @"\Images\NoPreviewAvailable.gif");
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "initWebBrowser", ex);
            }
        }

        /// <summary>
        /// Stores the path and renders the page held in m_intcuurentViwedPage, which is 1 unless it
        /// was changed earlier.
        /// </summary>
        public void LoadFirstPage(string p_strFullPdfPath)
        {
            String l_FilePath = String.Empty;
            try
            {

                m_strFullPdfPath = p_strFullPdfPath;

                ReadPdfFileInToMemoryStream(ref l_FilePath);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "LoadFirstPage, FullPdfPath: " + p_strFullPdfPath, ex);
            }
        }

        private string filePath;
        /// <summary>
        /// The byte-array overload stores the name here so its outer catch can include it in the
        /// log message.
        /// </summary>
        private string filename;
        Image image;

        /// <summary>
        /// Reads the PDF straight from the file at m_strFullPdfPath. Any exception is caught and
        /// nothing is logged.
        /// </summary>
        private void ReadPdfFileInToMemoryStream(ref string FilePath)
        {
            try
            {
                // Takes the text after the last backslash, so "C:\docs\report.pdf" gives
                // "report.pdf". With no backslash, LastIndexOf returns -1 and the whole string is
                // kept.
                string filename = m_strFullPdfPath.Substring(
                    m_strFullPdfPath.LastIndexOf(@"\") + 1,
                    m_strFullPdfPath.Length - m_strFullPdfPath.LastIndexOf(@"\") - 1);

                // "report.pdf" becomes "report". A name with no dot makes Substring throw, which
                // ends the method in the catch.
                string l_strFileName = filename.Substring(0, filename.LastIndexOf("."));

                lblAttachName.Text = Convert.ToString(m_intcuurentViwedPage);
                FilePath = String.Empty;
                iTextSharp.text.Document doc = new iTextSharp.text.Document();


                PdfReader reader = new PdfReader(m_strFullPdfPath);
                using (MemoryStream ms = new MemoryStream())
                {
                    PdfWriter writer = PdfWriter.GetInstance(doc, ms);

                    doc.Open();

                    PdfContentByte cb = writer.DirectContent;
                    m_NumberOfPages = reader.NumberOfPages;

                    PdfImportedPage page = writer.GetImportedPage(reader, m_intcuurentViwedPage);
                    int intRetation = reader.GetPageRotation(m_intcuurentViwedPage);

                    // The matrix (0,-1,1,0,0,h) maps (x,y) to (y, h-x), turning the page a quarter
                    // turn and lifting it by the rotated height h. In this overload, 90 and 270
                    // both use this same matrix.
                    if (intRetation == 90 || intRetation == 270)
                    {
                        cb.AddTemplate(
                            page, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(m_intcuurentViwedPage).Height);
                    }
                    else
                    {
                        cb.AddTemplate(page, 1f, 0, 0, 1f, 0, 0);
                    }

                    // Closing the document finishes writing the PDF into ms before ms.ToArray is
                    // read; MemoryStream.ToArray still works after the stream is closed.
                    reader.Close();
                    doc.Close();

                    if (!Directory.Exists(m_strPreviewFolderPath))
                    {
                        Directory.CreateDirectory(m_strPreviewFolderPath);
                    }

                    // A file left by an earlier render, such as "report3.pdf" for page 3, is
                    // reused rather than overwritten.
                    if (!File.Exists(
                        m_strPreviewFolderPath + "\\" + l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf"))
                    {
                        File.WriteAllBytes(
                            m_strPreviewFolderPath + "\\" + l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf", ms.ToArray());
                    }
                    FilePath = m_strPreviewFolderPath + "\\" + l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf";
                }


                // DoWork runs on a thread-pool thread, which is why LoadPdfInControl has to
                // marshal back to the UI thread.
                BackgroundWorker M_bgWorker22 = new BackgroundWorker();
                M_bgWorker22.DoWork += new DoWorkEventHandler(
                    m_LoadTheFileOnTheControl_DoWork);
                M_bgWorker22.RunWorkerAsync(FilePath);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads the PDF from the byte array, but still uses m_strFullPdfPath for the output file
        /// name and as the fallback target.
        /// </summary>
        private void ReadPdfFileInToMemoryStream(ref string FilePath,
                                                 byte[] P_byteArrayFilePath)
        {
            PdfReader reader = null;
            PdfImportedPage page = null;
            PdfWriter writer = null;

            try
            {
                filename = m_strFullPdfPath.Substring(
                    m_strFullPdfPath.LastIndexOf(@"\") + 1,
                    m_strFullPdfPath.Length - m_strFullPdfPath.LastIndexOf(@"\") - 1);
                // Unlike the Substring form in the other overload, GetFileNameWithoutExtension
                // does not throw on a name with no dot.
                string l_strFileName = Path.GetFileNameWithoutExtension(filename);

                lblAttachName.Text = Convert.ToString(m_intcuurentViwedPage);
                FilePath = String.Empty;
                try
                {
                    reader = new PdfReader(P_byteArrayFilePath);
                }
                catch (Exception ex)
                {
                    // Bytes iTextSharp can't read are written as-is to FullPath, the viewer is
                    // pointed straight at that file, and the viewer is disabled. This path needs
                    // m_objPdfViewer to exist, as it does when initWebBrowser calls in.
                    SearchUserControl.LogError(
                        CLASSNAME,
                        "ReadPdfFileInToMemoryStream, filePath : " + filename, ex);

                    File.WriteAllBytes(m_strFullPdfPath,
                        P_byteArrayFilePath);

                    FilePath = m_strFullPdfPath;
                    m_objPdfViewer.UseWaitCursor = true;
                    m_objPdfViewer.FileName = FilePath;
                    m_objPdfViewer.UseWaitCursor = false;
                    m_objPdfViewer.Enabled = false;
                    return;
                }

                iTextSharp.text.Document doc = new iTextSharp.text.Document();

                using (MemoryStream ms = new MemoryStream())
                {
                    try
                    {
                        writer = PdfWriter.GetInstance(doc, ms);

                        doc.Open();

                        PdfContentByte cb = writer.DirectContent;
                        m_NumberOfPages = reader.NumberOfPages;

                        page = writer.GetImportedPage(reader, m_intcuurentViwedPage);
                    }
                    catch (Exception ex)
                    {
                        // If opening the writer or importing the page fails, for example when the
                        // page number is out of range, the raw bytes are shown the same way, but
                        // the viewer stays enabled.
                        SearchUserControl.LogError(
                            CLASSNAME,
                            "ReadPdfFileInToMemoryStream, FilePath: " + FilePath,
                            ex);

                        File.WriteAllBytes(m_strFullPdfPath,
                                           P_byteArrayFilePath);
                        FilePath = m_strFullPdfPath;

                        m_objPdfViewer.UseWaitCursor = true;
                        m_objPdfViewer.FileName = FilePath;
                        m_objPdfViewer.UseWaitCursor = false;

                        return;
                    }
                    int intRetation = reader.GetPageRotation(m_intcuurentViwedPage);
                    // Width and height come from the rotated page size and serve as the offsets
                    // that move the turned page back into view.
                    float width = reader.GetPageSizeWithRotation(m_intcuurentViwedPage).Width;
                    float height = reader.GetPageSizeWithRotation(m_intcuurentViwedPage).Height;

                    // Each matrix maps (x,y) into place for the rotation: 0 is the identity, 90
                    // gives (y, h-x), 180 gives (w-x, h-y) and 270 gives (w-y, x). For example, at
                    // 180 on a 612×792 page, the point (0,0) lands at (612,792). Any other
                    // rotation throws; the outer catch logs it and no file is written.
                    switch (intRetation)
                    {
                        case 0:
                            writer.DirectContent.AddTemplate(page, 1, 0, 0, 1, 0, 0);
                            break;
                        case 90:
                            writer.DirectContent.AddTemplate(page, 0, -1F, 1F, 0, 0, height);
                            break;
                        case 180:
                            writer.DirectContent.AddTemplate(page, -1, 0, 0, -1, width, height);
                            break;
                        case 270:
                            writer.DirectContent.AddTemplate(page, 0, 1, -1F, 0, width, 0);
                            break;
                        default:
                            throw new InvalidOperationException(
                                string.Format("Unexpected page rotation: [{0}].", intRetation));
                    }

                    reader.Close();
                    doc.Close();

                    if (!Directory.Exists(m_strPreviewFolderPath))
                    {
                        Directory.CreateDirectory(m_strPreviewFolderPath);
                    }

                    // Both branches write the file, so in this overload a new render always
                    // replaces an earlier file of the same name.
                    if (!File.Exists(
                        Path.Combine(m_strPreviewFolderPath, l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf")))
                    {
                        File.WriteAllBytes(
                            Path.Combine(m_strPreviewFolderPath, l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf"),
                            ms.ToArray());
                    }
                    else
                    {
                        File.WriteAllBytes(
                            Path.Combine(m_strPreviewFolderPath, l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf"),
                            ms.ToArray());
                    }
                    FilePath = Path.Combine(m_strPreviewFolderPath, l_strFileName + m_intcuurentViwedPage.ToString() + ".pdf");
                }

                BackgroundWorker M_bgWorker22 = new BackgroundWorker();
                if (!M_bgWorker22.IsBusy)
                {
                    M_bgWorker22.DoWork += new DoWorkEventHandler(m_LoadTheFileOnTheControl_DoWork);
                    M_bgWorker22.RunWorkerAsync(FilePath);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "ReadPdfFileInToMemoryStream, File name: " + filename, ex);
            }
        }

        /// <summary>
        /// Runs off the UI thread; the argument is the output file path passed to RunWorkerAsync.
        /// </summary>
        private void m_LoadTheFileOnTheControl_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                String l_FilePath = Convert.ToString(e.Argument);
                LoadPdfInControl(l_FilePath);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "m_LoadTheFileOnTheControl_DoWork", ex);
            }
        }

        /// <summary>
        /// When called from a worker thread, it calls itself again on the UI thread through Invoke,
        /// which blocks the worker until that call finishes. The wait cursor is on only while
        /// FileName is being set.
        /// </summary>
        public void LoadPdfInControl(string p_strFilePath)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new dLoadFileForPreviewInBGWorker(LoadPdfInControl),
                   new object[] { p_strFilePath });
                }
                else
                {
                    m_objPdfViewer.UseWaitCursor = true;
                    m_objPdfViewer.FileName = p_strFilePath;
                    m_objPdfViewer.UseWaitCursor = false;
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "LoadPdfInControl, FilePath: " + p_strFilePath, ex);
            }
        }

        #endregion

        #region SysPDFPreview - Event handlers

        /// <summary>
        /// Clamps at page 1, so pressing Previous on page 1 goes 1 → 0 → 1. The event still fires
        /// and re-renders the same page.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                m_intcuurentViwedPage--;
                if (m_intcuurentViwedPage == 0)
                {
                    m_intcuurentViwedPage = 1;
                }
                if (eViewPageChanged != null)
                {
                    eViewPageChanged(m_intcuurentViwedPage, m_byteArrayOfPDFFile);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "btnPrevious_Click", ex);
            }
        }

        /// <summary>
        /// Clamps at m_NumberOfPages, so on page 5 of 5 it goes 5 → 6 → 5. Before any render, when
        /// the count is 0, it goes 1 → 2 → 1.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                m_intcuurentViwedPage++;
                if (m_intcuurentViwedPage > m_NumberOfPages)
                {
                    m_intcuurentViwedPage--;
                }
                if (eViewPageChanged != null)
                {
                    eViewPageChanged(m_intcuurentViwedPage, m_byteArrayOfPDFFile);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASSNAME, "btnNext_Click", ex);
            }
        }

        #endregion SysPDFPreview - Event handlers
        #region Undisplayed Designer Code
        private System.ComponentModel.IContainer components;
        TableLayoutPanel tableLayoutPanel1;
        Panel panel2;
        Panel panel3;
        Button btnPrevious;
        Button btnNext;
        Label lblAttachmentName;
        Label lblAttachName;

        /// <summary>
        /// Disposes the designer component container when it exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-row table: row 0 is the 30-pixel panel3 holding the "Page No : " label,
        /// lblAttachName for the page number, and the Previous and Next buttons, and row 1 is
        /// panel2, which hosts the viewer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(SysPDFPreview));
            tableLayoutPanel1 = new TableLayoutPanel();
            panel2 = new Panel();
            panel3 = new Panel();
            lblAttachName = new Label();
            lblAttachmentName = new Label();
            btnNext = new Button();
            btnPrevious = new Button();
            tableLayoutPanel1.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel2, 0, 1);
            tableLayoutPanel1.Controls.Add(panel3, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tableLayoutPanel1.Size = new System.Drawing.Size(914, 504);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(3, 33);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(908, 468);
            panel2.TabIndex = 1;
            // 
            // panel3
            // 
            panel3.Controls.Add(lblAttachName);
            panel3.Controls.Add(lblAttachmentName);
            panel3.Controls.Add(btnNext);
            panel3.Controls.Add(btnPrevious);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(0, 0);
            panel3.Margin = new Padding(0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(914, 30);
            panel3.TabIndex = 2;
            // 
            // lblAttachName
            // 
            lblAttachName.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left);
            lblAttachName.AutoSize = true;
            lblAttachName.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblAttachName.Location = new System.Drawing.Point(75, 9);
            lblAttachName.Name = "lblAttachName";
            lblAttachName.Size = new System.Drawing.Size(0, 13);
            lblAttachName.TabIndex = 3;
            // 
            // lblAttachmentName
            // 
            lblAttachmentName.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left);
            lblAttachmentName.AutoSize = true;
            lblAttachmentName.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblAttachmentName.ForeColor = System.Drawing.SystemColors.ControlText;
            lblAttachmentName.Location = new System.Drawing.Point(15, 9);
            lblAttachmentName.Name = "lblAttachmentName";
            lblAttachmentName.Size = new System.Drawing.Size(61, 13);
            lblAttachmentName.TabIndex = 2;
            lblAttachmentName.Text = "Page No : ";
            // 
            // btnNext
            // 
            btnNext.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnNext.BackgroundImage = ((Image)(resources.GetObject("btnNext.BackgroundImage")));
            btnNext.BackgroundImageLayout = ImageLayout.Stretch;
            btnNext.FlatStyle = FlatStyle.Flat;
            btnNext.Location = new System.Drawing.Point(852, 4);
            btnNext.Margin = new Padding(0);
            btnNext.Name = "btnNext";
            btnNext.Size = new System.Drawing.Size(43, 23);
            btnNext.TabIndex = 1;
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += new EventHandler(btnNext_Click);
            // 
            // btnPrevious
            // 
            btnPrevious.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            btnPrevious.BackgroundImage = ((Image)(resources.GetObject("btnPrevious.BackgroundImage")));
            btnPrevious.BackgroundImageLayout = ImageLayout.Stretch;
            btnPrevious.FlatStyle = FlatStyle.Flat;
            btnPrevious.Location = new System.Drawing.Point(801, 4);
            btnPrevious.Margin = new Padding(0);
            btnPrevious.Name = "btnPrevious";
            btnPrevious.Size = new System.Drawing.Size(46, 23);
            btnPrevious.TabIndex = 0;
            btnPrevious.UseVisualStyleBackColor = true;
            btnPrevious.Click += new EventHandler(btnPrevious_Click);
            // 
            // SysPDFPreview
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "SysPDFPreview";
            Size = new System.Drawing.Size(914, 504);
            tableLayoutPanel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
