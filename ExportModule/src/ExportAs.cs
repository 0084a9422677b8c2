namespace ExportModule
{
    /// <summary>
    /// The live targets an export can write to: an on-premises Exchange server or Office 365.
    /// </summary>
    public enum ExportAs
    {
        EXCHANGE,
        Office365
    }
}
