using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Recurrence of a calendar item or task: the pattern kind, its dates, and the settings of
    /// the daily, weekly, monthly or yearly pattern that the kind selects.
    /// </summary>
    [Serializable]
    public class ItemRecurrence
    {
        public RecType m_RecurrencePattern;
        public RecType RecurrencePattern { get { return m_RecurrencePattern; } set { m_RecurrencePattern = value; } }
        public DateTime RecurrenceStartDate { get; set; }
        public DateTime RecurrenceEndDate { get; set; }
        public DailyRecurrence DailyRecurrence { get; set; } = new DailyRecurrence();
        public WeeklyRecurrence WeeklyRecurrence { get; set; } = new WeeklyRecurrence();
        public MonthlyRecurrence MonthlyRecurrence { get; set; } = new MonthlyRecurrence();
        public YearlyRecurrence YearlyRecurrence { get; set; } = new YearlyRecurrence();
    }
}
