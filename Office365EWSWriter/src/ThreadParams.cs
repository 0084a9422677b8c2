/*
 * Declares two data holders. ThreadParams is a per-slot record: the writer stores an
 * ExchangeService in it, and each worker clears its IsProcessing. SerializeParams is marked
 * Serializable so that an item, its folder and its file bytes can be kept and replayed.
 */
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using Microsoft.Exchange.WebServices.Data;
using System;

namespace Office365EWSWriter
{
    public class ThreadParams
    {
        public FolderId f_objFolderID;
        public CreateParams f_objCreateParams;
        public bool f_Result;
        public TORTEZA.SysMessagingItems.Folder f_Folder;
        public bool IsProcessing;
        public ExchangeService f_objExchangeService;
        public EmailMessage f_objMail;
        public Appointment f_objCal;
        public Contact f_objContact;
    }

    [Serializable]
    public class SerializeParams
    {
        public GenericMessageItem GenericMessageItem;
        public TORTEZA.SysMessagingItems.Folder SysFolderObj;
        public Byte[] TempEmlBytes;
    }

}
