using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Base of the messaging items (Mail and the other item kinds) that the readers hand to the
    /// search engine and the writers.
    /// </summary>
    [Serializable]
    public class GenericMessageItem
    {
    }
}
