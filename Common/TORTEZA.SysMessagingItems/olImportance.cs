namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Values of an item's Importance.
    /// </summary>
    public enum olImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }
}
