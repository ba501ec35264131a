// Stand-in for the suite's CalroVex.AppCommonContainer library (not in this repository): only the members the plug-in uses.
using Unity;

namespace CalroVex.AppCommonContainer
{
    /// <summary>A bootstrapper: it sets up the container that the application's parts resolve their services from.</summary>
    public interface IBootstrapper
    {
        /// <summary>The container set up by the bootstrapper.</summary>
        IUnityContainer Container { get; }
    }

    /// <summary>Holds the process-wide bootstrapper.</summary>
    public static class BootstrapperSingleton
    {
        /// <summary>The process-wide bootstrapper (null until one is set).</summary>
        public static IBootstrapper TheBootstrapper { get; set; }
    }
}
