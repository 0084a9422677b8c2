namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// One member of a distribution list.
    /// </summary>
    [System.Serializable]
    public class DistListEntry
    {
        public string Name { get; set; }
        public string EmailID { get; set; }
    }
}
