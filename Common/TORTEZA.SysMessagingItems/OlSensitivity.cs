namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Values of an item's Sensitivity.
    /// </summary>
    public enum OlSensitivity { olNormal = 0, olPersonal = 1, olPrivate = 2, olConfidential = 3 }
}
