using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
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
            return CreateServiceHost(type, baseAddresses);
        }
    }
}
