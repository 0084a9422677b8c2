/*
 * Carries one task as a serializable bag of values: its identity (a TaskID of folder and ID),
 * three forms of the body, dates, status and work figures, reminder settings, recurrence and
 * attachments. It holds no logic of its own; whatever builds or writes a task reads and sets these
 * properties directly.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A task: dates, status, progress, reminder, recurrence and attachments.
    /// </summary>
    [Serializable]
    public class TaskItem : GenericMessageItem
    {
        #region Properties

        public TaskID Task_ID { get; set; }
        public string FolderPath { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        public DateTime CommonStart { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime DateCompleted { get; set; }
        public Status Status { get; set; }
        public int PercentComplete { get; set; }
        public int ActualWork { get; set; }
        public int TotalWork { get; set; }
        /// <summary>
        /// Stored as an int rather than the enum; a new task starts at olImportanceNormal, which is
        /// 1.
        /// </summary>
        public int Importance { get; set; } = (int)olImportance.olImportanceNormal;
        public int Sensitivity { get; set; }
        public bool ReminderSet { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public DateTime ReminderTime { get; set; }
        public string Categories { get; set; }
        public string Mileage { get; set; }
        public string Companies { get; set; }
        public string BillingInformation { get; set; }
        public bool IsRecurring { get; set; }
        public ItemRecurrence ObjectRecurrence { get; set; }
        /// <summary>
        /// Starts as an empty list, so attachments can be added to a new item without a null check;
        /// it is null only if a caller assigns null.
        /// </summary>
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        #endregion
    }
}
