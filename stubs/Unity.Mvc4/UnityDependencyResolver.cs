// Stand-in for Unity.Mvc4: MVC asks the Unity container for controllers and services; a type the container
// cannot build (an interface nobody registered) is left to MVC's defaults.
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Unity;

namespace Unity.Mvc4
{
    public class UnityDependencyResolver : IDependencyResolver
    {
        private readonly IUnityContainer _container;

        public UnityDependencyResolver(IUnityContainer container) { _container = container; }

        public object GetService(Type serviceType)
        {
            if ((serviceType.IsInterface || serviceType.IsAbstract) && !_container.IsRegistered(serviceType))
                return null;
            try { return _container.Resolve(serviceType); }
            catch (ResolutionFailedException) { return null; }
        }

        public IEnumerable<object> GetServices(Type serviceType) => _container.ResolveAll(serviceType);
    }
}
