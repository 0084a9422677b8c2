// Stand-in for Microsoft.Exchange.WebServices.Data.Recurrence and its patterns (EWS managed API):
// a pattern with its start and either an end date, a number of occurrences, or no end.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December }
    public enum DayOfTheWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum DayOfTheWeekIndex { First, Second, Third, Fourth, Last }

    [Serializable]
    public abstract class Recurrence
    {
        private DateTime? m_dtEndDate;
        private int? m_iNumberOfOccurrences;

        protected Recurrence()
        {
        }

        protected Recurrence(DateTime startDate)
        {
            StartDate = startDate;
        }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Setting an end date drops the number of occurrences, and the other way round.
        /// </summary>
        public DateTime? EndDate
        {
            get { return m_dtEndDate; }
            set { m_dtEndDate = value; m_iNumberOfOccurrences = null; }
        }

        public int? NumberOfOccurrences
        {
            get { return m_iNumberOfOccurrences; }
            // Any count is kept here, zero and negatives too; the EWS managed API throws for a
            // count below 1.
            set { m_iNumberOfOccurrences = value; m_dtEndDate = null; }
        }

        public void NeverEnds()
        {
            m_dtEndDate = null;
            m_iNumberOfOccurrences = null;
        }

        [Serializable]
        public abstract class IntervalPattern : Recurrence
        {
            protected IntervalPattern()
            {
                Interval = 1;
            }

            protected IntervalPattern(DateTime startDate, int interval) : base(startDate)
            {
                Interval = interval;
            }

            /// <summary>
            /// Any interval is kept here; the EWS managed API throws for an interval below 1.
            /// </summary>
            public int Interval { get; set; }
        }

        [Serializable]
        public sealed class DailyPattern : IntervalPattern
        {
            public DailyPattern()
            {
            }

            public DailyPattern(DateTime startDate, int interval) : base(startDate, interval)
            {
            }
        }

        [Serializable]
        public sealed class WeeklyPattern : IntervalPattern
        {
            public WeeklyPattern(DateTime startDate, int interval, params DayOfTheWeek[] daysOfTheWeek) : base(startDate, interval)
            {
                DaysOfTheWeek.AddRange(daysOfTheWeek);
            }

            public List<DayOfTheWeek> DaysOfTheWeek { get; } = new List<DayOfTheWeek>();
        }

        [Serializable]
        public sealed class MonthlyPattern : IntervalPattern
        {
            public MonthlyPattern(DateTime startDate, int interval, int dayOfMonth) : base(startDate, interval)
            {
                DayOfMonth = dayOfMonth;
            }

            public int DayOfMonth { get; set; }
        }

        [Serializable]
        public sealed class RelativeMonthlyPattern : IntervalPattern
        {
            public RelativeMonthlyPattern(DateTime startDate, int interval, DayOfTheWeek dayOfTheWeek, DayOfTheWeekIndex dayOfTheWeekIndex) : base(startDate, interval)
            {
                DayOfTheWeek = dayOfTheWeek;
                DayOfTheWeekIndex = dayOfTheWeekIndex;
            }

            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }
        }

        [Serializable]
        public sealed class YearlyPattern : Recurrence
        {
            public YearlyPattern(DateTime startDate, Month month, int dayOfMonth) : base(startDate)
            {
                Month = month;
                DayOfMonth = dayOfMonth;
            }

            public Month Month { get; set; }
            public int DayOfMonth { get; set; }
        }

        [Serializable]
        public sealed class RelativeYearlyPattern : Recurrence
        {
            public RelativeYearlyPattern(DateTime startDate, Month month, DayOfTheWeek dayOfTheWeek, DayOfTheWeekIndex dayOfTheWeekIndex) : base(startDate)
            {
                Month = month;
                DayOfTheWeek = dayOfTheWeek;
                DayOfTheWeekIndex = dayOfTheWeekIndex;
            }

            public Month Month { get; set; }
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }
        }
    }
}
