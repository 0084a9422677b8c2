/*
 * Holds one calendar item as plain settable properties; only busy status, importance and the
 * attachment list start with non-default values.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A calendar item: times, attendees, reminder, recurrence and attachments.
    /// </summary>
    [Serializable]
    public class AppointmentItem : GenericMessageItem
    {
        #region Fields

        /// <summary>
        /// Path of the .ics file the item was read from, if any.
        /// </summary>
        public string ICSPath;

        #endregion

        #region Properties

        public AppointmentID Appointment_ID { get; set; }
        public string FolderPath { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>
        /// Unset times stay DateTime.MinValue.
        /// </summary>
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string StartTimeZone { get; set; }
        public string EndTimeZone { get; set; }
        public bool AllDayEvent { get; set; }
        public bool IsRecurring { get; set; }
        /// <summary>
        /// No default: stays null until assigned, whatever IsRecurring says.
        /// </summary>
        public ItemRecurrence RecurrenceObject { get; set; }
        public bool ReminderSet { get; set; }
        /// <summary>
        /// Minutes before Start, kept apart from the absolute ReminderTime below.
        /// </summary>
        public int ReminderMinutesBeforeStart { get; set; }
        public DateTime ReminderTime { get; set; }
        /// <summary>
        /// Stored as the int of the OlBusyStatus value, starting at busy; importance below likewise
        /// starts at normal.
        /// </summary>
        public int BusyStatus { get; set; } = (int)OlBusyStatus.olBusy;
        public int Importance { get; set; } = (int)olImportance.olImportanceNormal;
        public int Sensitivity { get; set; }
        public string Categories { get; set; }
        public bool ResponseRequested { get; set; }
        public int FlagStatus { get; set; }
        /// <summary>
        /// Recipients and attendees are single strings, not parsed here.
        /// </summary>
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string RequiredAttendees { get; set; }
        public string OptionalAttendees { get; set; }
        public string Resources { get; set; }
        /// <summary>
        /// Starts as an empty list, so items without attachments can be enumerated without a null
        /// check unless a caller assigns null.
        /// </summary>
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        #endregion
    }
}
