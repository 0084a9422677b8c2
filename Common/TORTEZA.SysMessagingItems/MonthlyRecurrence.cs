namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Every Interval months: on DayOfMonth (RecSubType.Day), or on the Week-th Week_Day.
    /// </summary>
    [System.Serializable]
    public class MonthlyRecurrence : RecurrenceRange
    {
        public RecSubType RecSubType { get; set; }
        public int Interval { get; set; }
        public string DayOfMonth { get; set; }
        public string Week_Day { get; set; }
        public WeekOfMonth Week { get; set; } = WeekOfMonth.First;
    }
}
