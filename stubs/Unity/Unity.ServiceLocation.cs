// Stand-in for Unity's service-location adapter (a package not served by the registry): the common service locator over a Unity container.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Unity.ServiceLocation
{
    /// <summary>
    /// The common service locator over a Unity container: a type registered in the container
    /// resolves to its registration; an unregistered one gives null.
    /// </summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Creates the locator over the container.
        /// </summary>
        public UnityServiceLocator(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// The registration of the type under the key, or null when there is none.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.IsRegistered(serviceType, key) ? _container.Resolve(serviceType, key) : null;
        }

        /// <summary>
        /// Every named registration of the type.
        /// </summary>
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
