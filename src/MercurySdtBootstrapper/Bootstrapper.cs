using CalroVex.AppCommonContainer;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.MercuryCommonSignalsService;
using CommonServiceLocator;
using Prism.Regions;
using Unity;
using Unity.ServiceLocation;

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

            Container.RegisterInstance<ISignalsService>(instrument.TheSignalsService);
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
}
