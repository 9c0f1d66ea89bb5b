using System;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web.Compilation;

namespace Dramevan.Web.Service
{
    /// <summary>
    /// Hosts a REST service named in a .svc file: resolves the type the file names and hands it to
    /// the web service host factory.
    /// </summary>
    public class WebServiceFactory : WebServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            var type = BuildManager.GetType(constructorString, true);
            var host = new Host(type, baseAddresses);
            // Mono's host takes only [ServiceBehavior] from the service's attributes: the site's own
            // (the error behaviour) are added here.
            foreach (IServiceBehavior behavior in type.GetCustomAttributes(typeof(IServiceBehavior), true))
                if (behavior.GetType().Assembly == type.Assembly) host.Description.Behaviors.Add(behavior);
            return host;
        }

        /// <summary>The web service host, with the site's web behaviour on the endpoints it makes.</summary>
        private class Host : WebServiceHost
        {
            public Host(Type type, Uri[] baseAddresses) : base(type, baseAddresses) { }

            protected override void OnOpening()
            {
                base.OnOpening();
                foreach (var endpoint in Description.Endpoints)
                {
                    endpoint.Behaviors.Remove<WebHttpBehavior>();
                    endpoint.Behaviors.Add(new Behavior());
                }
            }
        }

        /// <summary>
        /// Answers in JSON, which the callers read (the contracts name no format). Mono hands only an
        /// operation's own exceptions to the error handler: a request whose parameters cannot be read
        /// and an unknown operation reach it here, as web faults with 400 and 404.
        /// </summary>
        private class Behavior : WebHttpBehavior
        {
            public Behavior() { DefaultOutgoingResponseFormat = WebMessageFormat.Json; }

            protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
            {
                return new Formatter(base.GetRequestDispatchFormatter(operationDescription, endpoint), false);
            }

            protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
            {
                return new Formatter(base.GetReplyDispatchFormatter(operationDescription, endpoint), operationDescription.SyncMethod.ReturnType == typeof(void));
            }

            public override void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                base.ApplyDispatchBehavior(endpoint, endpointDispatcher);
                endpointDispatcher.DispatchRuntime.UnhandledDispatchOperation.Invoker = new UnknownOperation();
            }
        }

        /// <summary>The dispatcher answers through the error handler for an exception thrown as an operation's.</summary>
        private static Exception Fault(string message, HttpStatusCode status)
        {
            return new TargetInvocationException(new WebFaultException<string>(message, status));
        }

        /// <summary>
        /// A formatter whose request that cannot be read is a bad request and whose empty answer goes
        /// without a body (Mono's reply fails writing an empty JSON one).
        /// </summary>
        private class Formatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter _formatter;
            private readonly bool _empty;

            public Formatter(IDispatchMessageFormatter formatter, bool empty) { _formatter = formatter; _empty = empty; }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                try { _formatter.DeserializeRequest(message, parameters); }
                catch (Exception ex) { throw Fault(ex.Message, HttpStatusCode.BadRequest); }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                var reply = _formatter.SerializeReply(messageVersion, parameters, result);
                if (_empty) ((HttpResponseMessageProperty)reply.Properties[HttpResponseMessageProperty.Name]).SuppressEntityBody = true;
                return reply;
            }
        }

        /// <summary>The invoker of an unknown operation: not found.</summary>
        private class UnknownOperation : IOperationInvoker
        {
            public object[] AllocateInputs() { return new object[1]; }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                throw Fault("No such operation", HttpStatusCode.NotFound);
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) { throw new NotSupportedException(); }
            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) { throw new NotSupportedException(); }
            public bool IsSynchronous { get { return true; } }
        }
    }
}
