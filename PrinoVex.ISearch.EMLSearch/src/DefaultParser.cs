namespace PrinoVex.ISearch.EMLSearch
{
    #region References
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using MimeKit;
    #endregion

    /// <summary>
    /// Extracts the text of an attachment file for indexing: the headers and body of a message
    /// (.eml), the text of text-like files; an empty string for any other type.
    /// </summary>
    internal class DefaultParser
    {
        private string m_ClassName = "DefaultParser";

        /// <summary>
        /// Extensions whose files are read as they are; markup files lose their tags.
        /// </summary>
        private const string TEXT_EXTENSIONS = ".txt,.text,.log,.csv,.xml,.htm,.html,.ics,.vcf";

        internal string Extract(string p_strFilePath)
        {
            string l_strText = "";
            try
            {
                string l_strExt = Path.GetExtension(p_strFilePath).ToLower();
                if (l_strExt == ".eml")
                {
                    l_strText = ExtractMessage(MimeMessage.Load(p_strFilePath));
                }
                else if (l_strExt.Length > 0 && TEXT_EXTENSIONS.Split(',').Contains(l_strExt))
                {
                    l_strText = File.ReadAllText(p_strFilePath);
                    if (l_strExt == ".htm" || l_strExt == ".html" || l_strExt == ".xml")
                    {
                        l_strText = StripTags(l_strText);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> Extract -> FileName:: " + p_strFilePath + " " + ex.StackTrace + ex.Message);
            }
            return l_strText;
        }

        /// <summary>
        /// Sender, recipients, subject and body of a message, then the same for each message
        /// attached to it.
        /// </summary>
        private string ExtractMessage(MimeMessage p_objMessage)
        {
            StringBuilder l_sbText = new StringBuilder();
            l_sbText.AppendLine(p_objMessage.From.ToString());
            l_sbText.AppendLine(p_objMessage.To.ToString());
            l_sbText.AppendLine(p_objMessage.Cc.ToString());
            l_sbText.AppendLine(p_objMessage.Subject);
            if (p_objMessage.TextBody != null)
            {
                l_sbText.AppendLine(p_objMessage.TextBody);
            }
            else if (p_objMessage.HtmlBody != null)
            {
                l_sbText.AppendLine(StripTags(p_objMessage.HtmlBody));
            }
            foreach (MimeEntity l_objAttachment in p_objMessage.Attachments)
            {
                if (l_objAttachment is MessagePart)
                {
                    l_sbText.AppendLine(ExtractMessage(((MessagePart)l_objAttachment).Message));
                }
            }
            return l_sbText.ToString();
        }

        private static string StripTags(string p_strMarkup)
        {
            return System.Net.WebUtility.HtmlDecode(Regex.Replace(p_strMarkup, "<[^>]*>", " "));
        }
    }
}
