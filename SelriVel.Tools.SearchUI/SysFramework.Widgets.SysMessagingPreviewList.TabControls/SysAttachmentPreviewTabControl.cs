using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AxDSOFramer;
using SelriVel.Tools.SearchUI;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of an attachment: an embedded mail is shown as a mail, a text file as its text, a
    /// PDF file through the attachment preview (SysPDFPreview), any other file by its name and
    /// size.
    /// </summary>
    public class SysAttachmentPreviewTabControl : SysPreviewTabControl
    {
        private static readonly string[] s_arrTextExtensions = { ".txt", ".csv", ".htm", ".html", ".xml", ".log", ".eml", ".ics", ".vcf" };

        // The viewers the attachment preview shows a file in, over the body of the normal view.
        private Panel m_pnlViewer = new Panel() { Name = "pnlViewer", Dock = DockStyle.Fill, Visible = false };
        private WebBrowser m_webBrowser = new WebBrowser() { Dock = DockStyle.Fill };
        private AxFramerControl m_axFramerControl = new AxFramerControl() { Dock = DockStyle.Fill };
        private SysPDFPreview m_objPdfPreview;

        public SysAttachmentPreviewTabControl(string p_strAppStoragePath, string p_strPreviewFolderPath)
        {
            m_pnlViewer.Controls.Add(m_webBrowser);
            m_pnlViewer.Controls.Add(m_axFramerControl);
            m_splitContainer.Panel2.Controls.Add(m_pnlViewer);
            if (string.IsNullOrEmpty(AppDestinationPath))
                AppDestinationPath = p_strAppStoragePath;
            if (string.IsNullOrEmpty(PreviewFolderPath))
                PreviewFolderPath = p_strPreviewFolderPath;
        }

        public override void SetObjectToView(object p_objItem)
        {
            base.SetObjectToView(p_objItem);
            Attachment l_objAttachment = p_objItem as Attachment;
            if (l_objAttachment == null)
                return;
            m_pnlViewer.Visible = false;
            m_rtbBody.Visible = true;

            StringBuilder l_sbHeader = new StringBuilder();
            // An attached mail is named by its subject; it is shown as the .eml file it is.
            l_sbHeader.AppendLine("Attachment: " + l_objAttachment.FileName + (l_objAttachment.IsEmbeded ? ".eml" : string.Empty));
            l_sbHeader.AppendLine("Size: " + l_objAttachment.FileSize + " bytes");
            Mail l_objMail = l_objAttachment.EmbeddedMessage as Mail;
            if (l_objAttachment.IsEmbeded && l_objMail != null)
            {
                l_sbHeader.AppendLine("Subject: " + l_objMail.Subject);
                bool l_blHtml = string.IsNullOrEmpty(l_objMail.Body) && !string.IsNullOrEmpty(l_objMail.HTMLBody);
                ShowText(l_sbHeader.ToString(), l_blHtml ? l_objMail.HTMLBody : l_objMail.Body, l_blHtml);
                return;
            }

            string l_strExtension = (Path.GetExtension(l_objAttachment.FileName ?? string.Empty)).ToLowerInvariant();
            bool l_blText = l_objAttachment.AsArray != null && Array.IndexOf(s_arrTextExtensions, l_strExtension) >= 0;
            if (l_objAttachment.AsArray != null && l_strExtension == ".pdf")
            {
                // The file is written to the preview folder and handed to the attachment preview.
                m_txtHeader.Text = l_sbHeader.ToString();
                AttachmentPreview.AttachmentsDetails l_objDetails = new AttachmentPreview.AttachmentsDetails();
                l_objDetails.AttachmentFileByteArray = l_objAttachment.AsArray;
                l_objDetails.AttachmentPath = Path.Combine(PreviewFolderPath, Path.GetFileName(l_objAttachment.FileName));
                File.WriteAllBytes(l_objDetails.AttachmentPath, l_objAttachment.AsArray);
                new AttachmentPreview(Font).ShowAttachmentPreview(l_objDetails, ref m_webBrowser, ref m_axFramerControl, ref m_pnlViewer, l_strExtension, ref m_objPdfPreview);
                if (m_objPdfPreview != null)
                    m_objPdfPreview.Dock = DockStyle.Fill;
                m_rtbBody.Visible = false;
                m_pnlViewer.Visible = true;
                return;
            }
            ShowText(l_sbHeader.ToString(), l_blText ? Encoding.UTF8.GetString(l_objAttachment.AsArray) : "No preview available.",
                l_strExtension == ".htm" || l_strExtension == ".html");
        }
    }
}
