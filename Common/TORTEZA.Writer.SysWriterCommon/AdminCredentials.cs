namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// User name and password of the admin account in ExchangeUserCredentials.UserAdmin.
    /// </summary>
    public class AdminCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
