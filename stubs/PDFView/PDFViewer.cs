// Stand-in for PDFView.PDFViewer (a PDF viewer control): a plain control that names the PDF file it was given,
// so that the attachment preview and SysPDFPreview run where no PDF viewer control can be had.
using System.IO;
using System.Windows.Forms;

namespace PDFView
{
    public class PDFViewer : UserControl
    {
        private readonly Label m_lblFile = new Label();
        private string m_FileName;

        public PDFViewer()
        {
            m_lblFile.Dock = DockStyle.Fill;
            m_lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Controls.Add(m_lblFile);
        }

        /// <summary>The PDF to show; the stand-in shows its name.</summary>
        public string FileName
        {
            get { return m_FileName; }
            set
            {
                m_FileName = value;
                m_lblFile.Text = string.IsNullOrEmpty(value) ? "" : "PDF: " + Path.GetFileName(value);
            }
        }
    }
}
