using System;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Enum describing different mail dataitem type.
    /// </summary>
    [Serializable]
    public enum MessagingItemType
    {
        /// <summary>
        /// The explicit values fix the numbering, which matters for a serializable enum; NONE is 4,
        /// not the last value.
        /// </summary>
        MAIL = 0,
        CONTACTITEM = 1,
        ATTACHMENT = 2,
        CALENDAR = 3,
        NONE = 4,
        APPOINTMENTITEM = 5,
    }
}
