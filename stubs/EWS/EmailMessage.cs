// Stand-in for Microsoft.Exchange.WebServices.Data.EmailMessage (EWS managed API). On creation,
// MIME content fills the subject, addresses, body and attachments (MimeKit reads it) where the
// message did not set them itself, as the server does.
using System;
using System.IO;
using System.Linq;
using MimeKit;

namespace Microsoft.Exchange.WebServices.Data
{
    [Serializable]
    public class MimeContent
    {
        /// <summary>
        /// The character set is dropped in this stub, whereas the EWS class keeps it in a
        /// CharacterSet property.
        /// </summary>
        public MimeContent(string characterSet, byte[] content)
        {
            Content = content;
        }

        public byte[] Content { get; private set; }
    }

    [Serializable]
    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service)
        {
        }

        public MimeContent MimeContent { get; set; }
        public EmailAddressCollection ToRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection CcRecipients { get; } = new EmailAddressCollection();
        public EmailAddressCollection BccRecipients { get; } = new EmailAddressCollection();
        public EmailAddress From { get; set; }
        public EmailAddress Sender { get; set; }
        public bool IsRead { get; set; }

        internal override void OnCreate()
        {
            if (MimeContent == null)
            {
                return;
            }
            MimeMessage message;
            try
            {
                message = MimeMessage.Load(new MemoryStream(MimeContent.Content));
            }
            catch (FormatException)
            {
                throw new ServiceResponseException("The request failed. Invalid MIME content.");
            }
            if (Subject == null)
            {
                Subject = message.Subject;
            }
            AddAddresses(ToRecipients, message.To);
            AddAddresses(CcRecipients, message.Cc);
            AddAddresses(BccRecipients, message.Bcc);
            MailboxAddress from = message.From.Mailboxes.FirstOrDefault();
            if (From == null && from != null)
            {
                From = new EmailAddress { Name = from.Name, Address = from.Address };
            }
            if (Body == null)
            {
                Body = message.HtmlBody != null ? new MessageBody(BodyType.HTML, message.HtmlBody) : new MessageBody(BodyType.Text, message.TextBody ?? "");
            }
            foreach (MimeEntity entity in message.BodyParts)
            {
                using (MemoryStream content = new MemoryStream())
                {
                    MessagePart part = entity as MessagePart;
                    MimePart file = entity as MimePart;
                    if (part != null)
                    {
                        part.Message.WriteTo(content);
                        Attachments.AddFileAttachment(part.ContentDisposition?.FileName ?? (part.Message.Subject + ".eml"), content.ToArray());
                    }
                    else if (file != null && (file.IsAttachment || !(file is TextPart)))
                    {
                        file.Content.DecodeTo(content);
                        Attachments.AddFileAttachment(file.FileName, content.ToArray());
                    }
                }
            }
        }

        private static void AddAddresses(EmailAddressCollection p_objTarget, InternetAddressList p_objSource)
        {
            if (p_objTarget.Count == 0)
            {
                p_objTarget.AddRange(p_objSource.Mailboxes.Select(m => new EmailAddress { Name = m.Name, Address = m.Address }));
            }
        }
    }
}
