namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// What IMailboxWriterFactory.CreateInstance needs: a temp folder, the user (an
    /// ExchangeUserCredentials) and whether to impersonate the target mailbox.
    /// </summary>
    public class CreateMailboxWriterParams
    {
        public string tempPath;
        public object userInfo;
        public bool ISOffice365UserImpersonation;
    }
}
