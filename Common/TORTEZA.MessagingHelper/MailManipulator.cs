/*
 * Turns a Mail into a MimeKit message and writes it out: ToMimeMessage copies sender, recipients,
 * subject, date, bodies and attachments, calling itself for each embedded mail, and the two
 * convert methods write that message either as .eml or, through an in-memory .eml, as .msg. The
 * RTF helper stands alone.
 */
using System;
using System.IO;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Converts messaging items to files (MIME .eml).
    /// </summary>
    public class MailManipulator
    {
        /// <summary>
        /// Writes the mail, with its attachments and embedded messages, as a MIME .eml file at
        /// p_strEmlPath.
        /// </summary>
        public void convertEmailItemToEml(ref Mail p_objMail, string p_strEmlPath, string p_strTempFolder)
        {
            MimeMessage l_objMessage = ToMimeMessage(p_objMail);
            l_objMessage.WriteTo(p_strEmlPath);
            // Set only after WriteTo returns, so a failed write leaves the mail's earlier path in
            // place.
            p_objMail.m_strEMLFilePath = p_strEmlPath;
        }

        /// <summary>
        /// Writes the mail, with its attachments and embedded messages, as an Outlook .msg file at
        /// p_strMsgPath.
        /// </summary>
        public void convertEmailItemToMsg(ref Mail p_objMail, string p_strMsgPath, string p_strTempFolder)
        {
            using (MemoryStream l_objEml = new MemoryStream())
            using (FileStream l_objMsg = File.Create(p_strMsgPath))
            {
                ToMimeMessage(p_objMail).WriteTo(l_objEml);
                // WriteTo leaves the stream at its end; rewinding lets the converter read the
                // message from the start.
                l_objEml.Position = 0;
                MsgKit.Converter.ConvertEmlToMsg(l_objEml, l_objMsg);
            }
        }

        /// <summary>
        /// Converts an RTF body to HTML; returns null when the text is not RTF it can read.
        /// </summary>
        public string Convert_RTF_to_HTML_UsingAspose(string p_strRtf)
        {
            try
            {
                return RtfPipe.Rtf.ToHtml(p_strRtf);
            }
            catch (Exception)
            {
                // Any parse error ends here, so callers get null rather than an exception.
                return null;
            }
        }

        private static MimeMessage ToMimeMessage(Mail p_objMail)
        {
            MimeMessage l_objMessage = new MimeMessage();
            // A sender is added when either part is present; the missing part becomes an empty
            // string.
            if (!string.IsNullOrEmpty(p_objMail.SenderEmailAddress) || !string.IsNullOrEmpty(p_objMail.SenderName))
                l_objMessage.From.Add(new MailboxAddress(p_objMail.SenderName ?? "", p_objMail.SenderEmailAddress ?? ""));
            AddAddresses(l_objMessage.To, p_objMail.To);
            AddAddresses(l_objMessage.Cc, p_objMail.CC);
            AddAddresses(l_objMessage.Bcc, p_objMail.BCC);
            l_objMessage.Subject = p_objMail.Subject ?? "";
            // DateTime.MinValue marks an unset send time, so no Date is copied for it.
            if (p_objMail.SentOn != DateTime.MinValue)
                l_objMessage.Date = p_objMail.SentOn;

            BodyBuilder l_objBuilder = new BodyBuilder();
            l_objBuilder.TextBody = p_objMail.Body;
            l_objBuilder.HtmlBody = p_objMail.HTMLBody;
            if (p_objMail.Attachments != null)
            {
                // A nameless file attachment is named "attachment" plus its extension, e.g. ".pdf"
                // gives "attachment.pdf".
                foreach (Attachment l_objAttachment in p_objMail.Attachments)
                {
                    // Only an embedded Mail becomes a nested message part; other embedded objects
                    // fall through to the byte branch, and attachments with no bytes are left out.
                    if (l_objAttachment.IsEmbeded && l_objAttachment.EmbeddedMessage is Mail)
                        l_objBuilder.Attachments.Add(new MessagePart { Message = ToMimeMessage((Mail)l_objAttachment.EmbeddedMessage) });
                    else if (l_objAttachment.AsArray != null)
                        l_objBuilder.Attachments.Add(string.IsNullOrEmpty(l_objAttachment.FileName) ? "attachment" + l_objAttachment.Extension : l_objAttachment.FileName, l_objAttachment.AsArray);
                }
            }
            l_objMessage.Body = l_objBuilder.ToMessageBody();
            return l_objMessage;
        }

        private static void AddAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            InternetAddressList l_objParsed;
            // Semicolons become commas so lists separated either way parse; if the text does not
            // parse, the field stays empty.
            if (!string.IsNullOrEmpty(p_strAddresses) && InternetAddressList.TryParse(p_strAddresses.Replace(';', ','), out l_objParsed))
                p_objList.AddRange(l_objParsed);
        }
    }
}
