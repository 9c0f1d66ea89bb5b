/*
 * Builds a WCF service host for a duplex service type, using a polling-duplex, binary-encoded HTTP
 * binding plus a metadata exchange endpoint at mex.
 */
using System;
using Dramevan.Web.Service.Messages;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Activation;

namespace Dramevan.Web.Service
{
    public abstract class DuplexServiceFactory<T> : ServiceHostFactoryBase where T : Interfaces.IUniversalDuplexContract, new()
    {
        /// <summary>
        /// Created once in the constructor; every host this factory builds wraps this same
        /// instance.
        /// </summary>
        private T serviceInstance; 
        /// <summary>
        /// IIS hosting
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString,  Uri[] baseAddresses)
        {
            // Passing an instance rather than a type makes the host serve all calls with that
            // single object.
            ServiceHost host = new ServiceHost(this.serviceInstance, baseAddresses);
          
            var elements = new BindingElement[]
            {
                new PollingDuplexBindingElement{InactivityTimeout = new TimeSpan(12, 0, 0)},
                new BinaryMessageEncodingBindingElement(),
                new HttpTransportBindingElement{KeepAliveEnabled = true }
            };
            var binding = new CustomBinding(elements);
            // The receive timeout is one hour longer than the twelve-hour polling inactivity
            // timeout.
            binding.ReceiveTimeout = new TimeSpan(13,0,0);
            host.AddServiceEndpoint(typeof(Interfaces.IUniversalDuplexContract), binding, "");
            host.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexHttpBinding(), "mex");
            return host;
        }

        protected DuplexServiceFactory()
        {
            this.serviceInstance = new T();
           
        }
    }
}
