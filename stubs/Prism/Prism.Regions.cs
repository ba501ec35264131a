// Stand-in for the suite's Prism.Regions library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace Prism.Regions
{
    public interface IRegionManager
    {
    }
}
