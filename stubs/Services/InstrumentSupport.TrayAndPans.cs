// Stand-in for the suite's CalroVex.InstrumentSupport.TrayAndPans library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentSupport.TrayAndPans
{
    public interface IThermalPan
    {
    }

    public interface ITareablePan : CalroVex.InstrumentSupport.TrayAndPans.IThermalPan
    {
    }

    public class TareablePan : CalroVex.InstrumentSupport.TrayAndPans.ITareablePan
    {
    }
}
