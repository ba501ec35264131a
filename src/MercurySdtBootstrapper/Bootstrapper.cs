using System;
using System.Collections.Generic;
using CalroVex.AppCommonContainer;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.MercuryCommonSignalsService;
using CommonServiceLocator;
using Prism.Regions;
using Unity;

namespace CalroVex.MercurySdtBootstrapper
{
    /// <summary>
    /// The SDT instrument's bootstrapper: a container holding what the plug-in resolves (the
    /// instrument's signals service and the region manager), made the provider of the common
    /// service locator.
    /// </summary>
    public class Bootstrapper : IBootstrapper
    {
        /// <summary>
        /// Sets up the container for the instrument and points the service locator at it. The
        /// instrument's services must exist already (its base constructor creates them).
        /// </summary>
        /// <param name="instrument">the instrument the bootstrapper serves</param>
        public Bootstrapper(TriosMercurySdtInstrument instrument)
        {
            Container = new UnityContainer();

            // Without a signals service nothing is registered for it, and the locator answers
            // null, which SdtSignalToVariableDictionary takes as "nothing to fill".
            if (instrument.TheSignalsService != null)
            {
                Container.RegisterInstance<ISignalsService>(instrument.TheSignalsService);
            }

            Container.RegisterInstance<IRegionManager>(new RegionManager());

            var locator = new UnityServiceLocator(Container);
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        /// <summary>
        /// The container.
        /// </summary>
        public IUnityContainer Container { get; }

        /// <summary>
        /// The SDT control-panel view that the real-time tool window shows. The view is WPF, which
        /// does not run here, so no view is made: this is null, which the instrument's cast to
        /// UIElement passes through.
        /// </summary>
        public object ControlPanel
        {
            get { return null; }
        }
    }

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
