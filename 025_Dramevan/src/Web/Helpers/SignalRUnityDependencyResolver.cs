/*
 * Lets SignalR take services from a Unity container. Types registered there are resolved by Unity,
 * and any other type falls back to SignalR's built-in resolver.
 */
using Microsoft.AspNet.SignalR;
using Unity;
using System;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR.Hubs;

namespace Dramevan.Web.Helpers
{
    public class SignalRUnityDependencyResolver : DefaultDependencyResolver
    {
        private readonly IUnityContainer _container;

        public SignalRUnityDependencyResolver(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container", "Containet cannot be null");
            }

            _container = container;
        }

        public override object GetService(Type serviceType)
        {
            // Checking registration first stops Unity from building unregistered types itself, so
            // SignalR's own default services stay in effect.
            if (!_container.IsRegistered(serviceType))
            {
                return base.GetService(serviceType);
            }

            return _container.Resolve(serviceType);
        }

        public override IEnumerable<object> GetServices(Type serviceType)
        {
            if (!_container.IsRegistered(serviceType))
            {
                return base.GetServices(serviceType);
            }

            // This lookup for multiple instances uses the same rule as GetService: the container
            // is used only when the type is registered in it.
            return _container.ResolveAll(serviceType);
        }
    }
}
