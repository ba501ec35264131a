// Stand-in for Prism's Prism.Regions library (Prism is not served by the package registry): only the members the plug-in uses.
using System.Collections.Generic;

namespace Prism.Regions
{
    /// <summary>Manages the regions of the user interface and the views shown in them.</summary>
    public interface IRegionManager
    {
        /// <summary>Asks the region to show the view.</summary>
        /// <param name="regionName">name of the region</param>
        /// <param name="source">name of the view</param>
        void RequestNavigate(string regionName, string source);
    }

    /// <summary>The region manager. The stand-in has no user interface: it records each navigation asked for, in order.</summary>
    public class RegionManager : IRegionManager
    {
        /// <summary>The navigations asked for, oldest first: region name (key) and view name (value).</summary>
        public List<KeyValuePair<string, string>> Navigations { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>Records that the region was asked to show the view.</summary>
        /// <param name="regionName">name of the region</param>
        /// <param name="source">name of the view</param>
        public void RequestNavigate(string regionName, string source)
        {
            Navigations.Add(new KeyValuePair<string, string>(regionName, source));
        }
    }
}
