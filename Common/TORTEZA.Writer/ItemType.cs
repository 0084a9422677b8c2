namespace TORTEZA.Writer
{
    /// <summary>
    /// Kind of item named in an ItemInfo.
    /// </summary>
    public enum ItemType
    {
        Mail,
        Contact,
        Calendar,
        Task,
        DistList,
        Journal,
        Note
    }
}
