using System;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// This Enum represents the type of the filter either the filter is specific to certain item OR is Global.
    /// <para><see cref="Global"/> Selected when the filter should apply to All MessagingItemType, 
    /// and same work i range of dates, is applied on All MessagingItemType.</para>
    /// <para><see cref="None"/> Selected when the filter should not Global and Filters should Apply to each MessagingItemType </para>
    /// </summary>
    [Serializable]
    public enum FilterType
    {
        /// <summary>
        /// None applies the filter to each item type separately, and Global applies it across all
        /// item types.
        /// </summary>
        None = 0,
        Global = 1
    }
}
