namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Every Interval days.
    /// </summary>
    public class DailyRecurrence : RecurrenceRange
    {
        public int Interval { get; set; }
    }
}
