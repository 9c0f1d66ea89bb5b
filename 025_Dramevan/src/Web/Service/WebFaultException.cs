using System.Net;
using System.ServiceModel;

// Mono's System.ServiceModel.Web has no WebFaultException: the site's own copies (built into this
// assembly, so its code binds to them) carry the HTTP status; ErrorHandler answers with it.
namespace System.ServiceModel.Web
{
    public class WebFaultException : FaultException
    {
        public WebFaultException(HttpStatusCode statusCode) : base(statusCode.ToString()) { StatusCode = statusCode; }

        public HttpStatusCode StatusCode { get; private set; }
    }

    public class WebFaultException<T> : FaultException<T>
    {
        public WebFaultException(T detail, HttpStatusCode statusCode) : base(detail) { StatusCode = statusCode; }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
