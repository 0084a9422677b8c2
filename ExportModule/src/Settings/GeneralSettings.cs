using System.Data;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule.Settings
{
    /// <summary>
    /// The choices made on the export settings pages, read when the export runs.
    /// </summary>
    public static class GeneralSettings
    {
        /// <summary>
        /// One row per target mailbox; the Exchange validation writes the "User SMTP Address" column.
        /// </summary>
        public static DataTable m_dtMailboxInfo;
        public static bool m_UseImpersonationO365;
        /// <summary>
        /// The first Office 365 credentials that passed validation; the export writes with these.
        /// </summary>
        public static ExchangeUserCredentials m_objO365UserCredentials { get; set; }
        public static bool m_bIsMailboxNameInvalid;
        public static bool m_bApplyDateFilter;
        public static bool m_bInternetMessageHeader;
    }
}
