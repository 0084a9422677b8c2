namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Every Interval weeks on WeekDays: a ';' list of day numbers (0 = Sunday) or day names.
    /// </summary>
    [System.Serializable]
    public class WeeklyRecurrence : RecurrenceRange
    {
        public int Interval { get; set; }
        public string WeekDays { get; set; }
    }
}
