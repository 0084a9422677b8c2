namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Month of a yearly recurrence.
    /// </summary>
    public enum Months
    {
        MONTH_JANUARY = 1, MONTH_FEB, MONTH_MARCH, MONTH_APRIL, MONTH_MAY, MONTH_JUNE,
        MONTH_JULY, MONTH_AUGUST, MONTH_SEPT, MONTH_OCT, MONTH_NOV, MONTH_DECEMBER
    }
}
