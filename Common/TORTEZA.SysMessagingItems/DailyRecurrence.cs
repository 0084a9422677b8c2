namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Every Interval days.
    /// </summary>
    [System.Serializable]
    public class DailyRecurrence : RecurrenceRange
    {
        public int Interval { get; set; }
    }
}
