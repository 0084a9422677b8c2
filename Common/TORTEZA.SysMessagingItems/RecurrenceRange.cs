namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// How a recurrence pattern ends: never, after Occurrence times, or by the end date.
    /// </summary>
    [System.Serializable]
    public class RecurrenceRange
    {
        public bool NoEndDate { get; set; }
        public bool EndAfter { get; set; }
        public bool EndBy { get; set; }
        public int Occurrence { get; set; }
    }
}
