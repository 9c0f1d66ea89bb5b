/*
 * A service attribute creates one error handler from a type and attaches it to each channel
 * dispatcher. That handler logs every unhandled exception. For web faults and non-fault
 * exceptions, it replaces the reply with a JSON body carrying an HTTP status.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using Dramevan.Web.Helpers;

namespace Dramevan.Web.Service.ServiceBehaviors
{
    /// <summary>Adds an error handler of the given type to every channel dispatcher of the service.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceErrorBehaviorAttribute : Attribute, IServiceBehavior
    {
        private readonly Type _errorHandlerType;

        public ServiceErrorBehaviorAttribute(Type errorHandlerType) { _errorHandlerType = errorHandlerType; }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // One handler instance is shared by every dispatcher. The type needs a parameterless
            // constructor and must implement IErrorHandler, or the host fails here while opening.
            var handler = (IErrorHandler)Activator.CreateInstance(_errorHandlerType);
            // Dispatchers that are not ChannelDispatcher instances are skipped by the
            // null-conditional call.
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
                (dispatcher as ChannelDispatcher)?.ErrorHandlers.Add(handler);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }
    }

    /// <summary>Logs a service's unhandled exception and answers the REST caller with status 500 and the message.</summary>
    public class ErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            LoggerManager.LogException(error);
            // Returning true tells WCF the error has been handled, so it does not abort the
            // session or instance context.
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // A web fault answers with its status and its detail; another fault is left to WCF.
            object body = error.Message;
            // Any non-fault exception, such as an ArgumentException, ends with this 500 status and
            // its Message as a JSON string body.
            var status = HttpStatusCode.InternalServerError;
            var type = error.GetType();
            if (error is WebFaultException) status = ((WebFaultException)error).StatusCode;
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(WebFaultException<>))
            {
                // The generic fault is read by reflection because its T is unknown here. A
                // WebFaultException<string>("bad", BadRequest) answers with status 400 and the
                // body "bad".
                status = (HttpStatusCode)type.GetProperty("StatusCode").GetValue(error);
                body = type.GetProperty("Detail").GetValue(error);
            }
            else if (error is FaultException) return;
            // The serializer follows the body's runtime type. A null detail falls back to string.
            fault = Message.CreateMessage(version, "", body, new System.Runtime.Serialization.Json.DataContractJsonSerializer(body?.GetType() ?? typeof(string)));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            // Both properties are needed: the first makes the web encoder write JSON, and the
            // second sets the HTTP status and content type of the reply.
            fault.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { StatusCode = status, Headers = { [HttpResponseHeader.ContentType] = "application/json; charset=utf-8" } });
        }
    }
}
