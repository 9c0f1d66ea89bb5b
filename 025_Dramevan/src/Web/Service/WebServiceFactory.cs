using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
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
            var host = CreateServiceHost(type, baseAddresses);
            // Mono's host takes only [ServiceBehavior] from the service's attributes: the site's own
            // (the error behaviour) are added here.
            foreach (IServiceBehavior behavior in type.GetCustomAttributes(typeof(IServiceBehavior), true))
                if (behavior.GetType().Assembly == type.Assembly) host.Description.Behaviors.Add(behavior);
            return host;
        }
    }
}
