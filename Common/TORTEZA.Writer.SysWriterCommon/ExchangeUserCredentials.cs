namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// A target mailbox (SamAccountName; its SMTP address when found) and the admin account
    /// that signs in for it.
    /// </summary>
    public class ExchangeUserCredentials
    {
        public string SamAccountName { get; set; }
        public string UserSMTPAdd { get; set; }
        public bool SearchInSubDomain { get; set; }
        public AdminCredentials UserAdmin { get; set; } = new AdminCredentials();
    }
}
