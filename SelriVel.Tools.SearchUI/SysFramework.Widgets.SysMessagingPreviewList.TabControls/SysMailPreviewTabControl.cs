/*
 * Shows a mail in the preview. SetObjectToView lets the base fill the properties tab, then
 * ShowMail builds the header lines (sender, recipients, CC when present, subject, date, attachment
 * names) and hands them with the body to ShowText. The constructor seeds the base's static storage
 * paths, which every preview instance shares.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;

namespace SysFramework.Widgets.SysMessagingPreviewList.TabControls
{
    /// <summary>
    /// Preview of a mail: sender, recipients, subject, date and attachment names above the body.
    /// </summary>
    public class SysMailPreviewTabControl : SysPreviewTabControl
    {
        public static string AttachmentIconPathXML;

        public bool ShowCommentsView;
        public bool ShowAttachmentView;

        /// <summary>
        /// The paths are static, so the first non-empty value stays; later instances built with
        /// other paths do not change them.
        /// </summary>
        public SysMailPreviewTabControl(string p_strAppStoragePath, string p_strPreviewFolderPath)
        {
            if (string.IsNullOrEmpty(AppDestinationPath))
                AppDestinationPath = p_strAppStoragePath;
            if (string.IsNullOrEmpty(PreviewFolderPath))
                PreviewFolderPath = p_strPreviewFolderPath;
        }

        /// <summary>
        /// How the header and the body are split.
        /// </summary>
        public Orientation SplitterOrientation
        {
            // Horizontal, the base's default, puts the header above the body; Vertical puts it
            // beside the body.
            get { return m_splitContainer.Orientation; }
            set { m_splitContainer.Orientation = value; }
        }

        public override void SetObjectToView(object p_objItem)
        {
            base.SetObjectToView(p_objItem);
            Mail l_objMail = p_objItem as Mail;
            if (l_objMail != null)
                ShowMail(l_objMail);
        }

        /// <summary>
        /// Shows a mail; the attachment preview uses it for embedded mails too.
        /// </summary>
        internal void ShowMail(Mail p_objMail)
        {
            StringBuilder l_sbHeader = new StringBuilder();
            // Without a sender name only the address is shown; with one the line reads Name
            // <address>.
            l_sbHeader.AppendLine("From: " + (string.IsNullOrEmpty(p_objMail.SenderName) ? p_objMail.SenderEmailAddress : p_objMail.SenderName + " <" + p_objMail.SenderEmailAddress + ">"));
            l_sbHeader.AppendLine("To: " + p_objMail.To);
            if (!string.IsNullOrEmpty(p_objMail.CC))
                l_sbHeader.AppendLine("CC: " + p_objMail.CC);
            l_sbHeader.AppendLine("Subject: " + p_objMail.Subject);
            // A SentOn of DateTime.MinValue counts as unset, and the received time is shown
            // instead.
            l_sbHeader.AppendLine("Date: " + (p_objMail.SentOn != DateTime.MinValue ? p_objMail.SentOn : p_objMail.ReceivedDateTime));
            if (p_objMail.Attachments != null && p_objMail.Attachments.Count > 0)
                l_sbHeader.AppendLine("Attachments: " + string.Join("; ", p_objMail.Attachments.ConvertAll(a => a.IsEmbeded ? a.FileName + ".eml" : a.FileName).ToArray()));
            // As in the other previews, HTML is shown only when the plain body is empty and the
            // HTML body is not.
            bool l_blHtml = string.IsNullOrEmpty(p_objMail.Body) && !string.IsNullOrEmpty(p_objMail.HTMLBody);
            ShowText(l_sbHeader.ToString(), l_blHtml ? p_objMail.HTMLBody : p_objMail.Body, l_blHtml);
        }
    }
}
