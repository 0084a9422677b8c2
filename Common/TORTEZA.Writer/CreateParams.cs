using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// The item handed to IWriter.AddItem.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
    }
}
