namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Week of the month of a monthly / yearly recurrence (Last = 5).
    /// </summary>
    public enum WeekOfMonth { First = 1, Second, Third, Fourth, Last }
}
