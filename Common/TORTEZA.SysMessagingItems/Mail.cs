using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A mail item with its headers, bodies and attachments.
    /// </summary>
    [Serializable]
    public class Mail : GenericMessageItem
    {
        #region Fields

        /// <summary>
        /// Path of the .eml file the mail was read from or written to, if any.
        /// </summary>
        public string m_strEMLFilePath;

        /// <summary>
        /// The mail's ID: its folder and its ID within that folder.
        /// </summary>
        public MailID m_objMail_ID;

        #endregion

        #region Properties

        public string Subject { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public DateTime SentOn { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();
        public string FolderPath { get; set; }
        public string SentOnBehalfOfEmailAddress { get; set; }
        public string RTFBody { get; set; }
        public byte[] ByteArrHtmlBody { get; set; }
        public int InternetCodepage { get; set; }
        public long Size { get; set; }
        public string Categories { get; set; }
        public int Importance { get; set; } = (int)olImportance.olImportanceNormal;
        public int Sensitivity { get; set; }
        public bool UnRead { get; set; }
        public int FlagStatus { get; set; }
        public DateTime FlagDueBy { get; set; }
        public DateTime FlagStartBy { get; set; }

        #endregion
    }
}
