namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Every year in MonthOfYearEnum: on DayOfMonth (RecSubType.Day), or on the WeekEnum-th WeekDaysEnum.
    /// </summary>
    [System.Serializable]
    public class YearlyRecurrence : RecurrenceRange
    {
        public Months MonthOfYearEnum { get; set; }
        public RecSubType RecSubType { get; set; }
        public string DayOfMonth { get; set; }
        public WeekDays WeekDaysEnum { get; set; }
        public WeekOfMonth WeekEnum { get; set; } = WeekOfMonth.First;
    }
}
