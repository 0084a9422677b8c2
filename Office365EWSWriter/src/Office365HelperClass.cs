/*
 * Declares an internal class that has no fields, methods or other members.
 */
using Microsoft.Identity.Client;
using TORTEZA.ADExchangeManager;
using TORTEZA.SysMessagingItems;
using Logger;
using Microsoft.Exchange.WebServices.Data;
using TORTEZA.Writer.SysWriterCommon;
using TORTEZA.Writer;


namespace Office365EWSWriter
{
    class Office365HelperClass
    {




    }
}
