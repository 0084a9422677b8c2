// Stand-in for Microsoft.Exchange.WebServices.Data.Appointment and Task (EWS managed API): they
// keep every property set on them, recurrence included; they can only be created in a calendar /
// task folder. No invitation is ever sent.
using System;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum SendInvitationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }
    public enum SendInvitationsOrCancellationsMode { SendToNone, SendOnlyToAll, SendToAllAndSaveCopy }
    public enum LegacyFreeBusyStatus { Free, Tentative, Busy, OOF, WorkingElsewhere, NoData }
    public enum TaskStatus { NotStarted, InProgress, Completed, WaitingOnOthers, Deferred }

    [Serializable]
    public class AttendeeCollection : List<EmailAddress>
    {
        /// <summary>
        /// Adds and returns a plain EmailAddress in this stub, whereas the EWS collection holds
        /// Attendee objects, a subclass of EmailAddress that also carries the attendee's response.
        /// </summary>
        public EmailAddress Add(string smtpAddress)
        {
            EmailAddress attendee = new EmailAddress { Address = smtpAddress };
            Add(attendee);
            return attendee;
        }
    }

    [Serializable]
    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service)
        {
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeZoneInfo StartTimeZone { get; set; }
        public TimeZoneInfo EndTimeZone { get; set; }
        public bool IsAllDayEvent { get; set; }
        public string Location { get; set; }
        public bool IsResponseRequested { get; set; }
        public LegacyFreeBusyStatus LegacyFreeBusyStatus { get; set; } = LegacyFreeBusyStatus.Busy;
        public Recurrence Recurrence { get; set; }
        public AttendeeCollection RequiredAttendees { get; } = new AttendeeCollection();
        public AttendeeCollection OptionalAttendees { get; } = new AttendeeCollection();
        public AttendeeCollection Resources { get; } = new AttendeeCollection();

        public void Save(FolderId destinationFolderId, SendInvitationsMode sendInvitationsMode)
        {
            Save(destinationFolderId);
        }

        public void Save(WellKnownFolderName destinationFolderName, SendInvitationsMode sendInvitationsMode)
        {
            Save(destinationFolderName);
        }

        public void Update(ConflictResolutionMode conflictResolutionMode, SendInvitationsOrCancellationsMode sendInvitationsOrCancellationsMode)
        {
            Update(conflictResolutionMode);
        }

        internal override string[] RequiredFolderClass
        {
            get { return new[] { "IPF.Appointment", "Cannot create a calendar item in a non-calendar folder." }; }
        }
    }

    [Serializable]
    public class Task : Item
    {
        public Task(ExchangeService service) : base(service)
        {
        }

        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CompleteDate { get; set; }
        public TaskStatus Status { get; set; }
        public double PercentComplete { get; set; }
        public int? ActualWork { get; set; }
        public int? TotalWork { get; set; }
        public string Mileage { get; set; }
        public string BillingInformation { get; set; }
        public StringList Companies { get; } = new StringList();
        public Recurrence Recurrence { get; set; }

        internal override string[] RequiredFolderClass
        {
            get { return new[] { "IPF.Task", "Cannot create a task in a non-task Folder." }; }
        }
    }
}
