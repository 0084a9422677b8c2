using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies the mailbox (reader) that a folder belongs to.
    /// </summary>
    [Serializable]
    public class MailboxID
    {
        public string m_strReaderID;

        public MailboxID(string p_strReaderID)
        {
            m_strReaderID = p_strReaderID;
        }
    }
}
