namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Kind of recurrence pattern.
    /// </summary>
    public enum RecType { Day, Week, Month, Year }
}
