namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Values of a calendar item's BusyStatus.
    /// </summary>
    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3, olWorkingElsewhere = 4, olNoData = 5 }
}
