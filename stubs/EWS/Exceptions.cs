// Stand-in for the exception types of Microsoft.Exchange.WebServices.Data (EWS managed API).
using System;

namespace Microsoft.Exchange.WebServices.Data
{
    public class ServiceRemoteException : Exception
    {
        public ServiceRemoteException(string message) : base(message) { }
    }

    /// <summary>
    /// Carries only a message here, whereas the EWS class also exposes the server's ErrorCode and
    /// response.
    /// </summary>
    public class ServiceResponseException : ServiceRemoteException
    {
        public ServiceResponseException(string message) : base(message) { }
    }

    public class ServerBusyException : ServiceResponseException
    {
        public ServerBusyException(string message) : base(message) { }
    }

    public class ServiceRequestException : ServiceRemoteException
    {
        public ServiceRequestException(string message) : base(message) { }
    }

    public class ServiceLocalException : Exception
    {
        public ServiceLocalException(string message) : base(message) { }
    }

    public class AutodiscoverLocalException : ServiceLocalException
    {
        public AutodiscoverLocalException(string message) : base(message) { }
    }
}
