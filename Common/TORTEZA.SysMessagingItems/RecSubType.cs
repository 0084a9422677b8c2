namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Monthly / yearly recurrence on a day number (Day) or on a weekday of a given week (Week).
    /// </summary>
    public enum RecSubType { Day, Week }
}
