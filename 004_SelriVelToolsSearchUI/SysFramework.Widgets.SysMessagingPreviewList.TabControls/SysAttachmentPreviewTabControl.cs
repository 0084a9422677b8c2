using System;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of an attachment: an embedded mail is shown as a mail, a text file as its text,
    /// any other file by its name and size.
    /// </summary>
    public class SysAttachmentPreviewTabControl : SysPreviewTabControl
    {
        private static readonly string[] s_arrTextExtensions = { ".txt", ".csv", ".htm", ".html", ".xml", ".log", ".eml", ".ics", ".vcf" };

        public SysAttachmentPreviewTabControl(string p_strAppStoragePath, string p_strPreviewFolderPath)
        {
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

            StringBuilder l_sbHeader = new StringBuilder();
            l_sbHeader.AppendLine("Attachment: " + l_objAttachment.FileName);
            l_sbHeader.AppendLine("Size: " + (l_objAttachment.AsArray == null ? 0 : l_objAttachment.AsArray.Length) + " bytes");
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
            ShowText(l_sbHeader.ToString(), l_blText ? Encoding.UTF8.GetString(l_objAttachment.AsArray) : "No preview available.",
                l_strExtension == ".htm" || l_strExtension == ".html");
        }
    }
}
