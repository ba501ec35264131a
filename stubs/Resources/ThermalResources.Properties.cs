// Stand-in for the suite's CalroVex.ThermalResources.Properties library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.ThermalResources.Properties
{
    public class Resources
    {
    }
}
