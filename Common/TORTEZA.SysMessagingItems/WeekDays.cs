namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Day of the week of a yearly recurrence.
    /// </summary>
    public enum WeekDays { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
}
