namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The message class of the item an attachment holds: a contact, an appointment, a mail (note)
    /// or a plain document.
    /// </summary>
    public enum IPMClassType
    {
        IPM_NOTE = 0,
        IPM_CONTACT = 1,
        IPM_APPOINTMENT = 2,
        IPM_DOCUMENT = 3
    }
}
