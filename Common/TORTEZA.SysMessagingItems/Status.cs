namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Status of a task.
    /// </summary>
    public enum Status { olTaskNotStarted, olTaskInProgress, olTaskComplete, olTaskWaiting, olTaskDeferred }
}
