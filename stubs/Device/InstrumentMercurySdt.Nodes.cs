// Stand-in for the suite's CalroVex.InstrumentMercurySdt.Nodes library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    public class SDTCortexNode : CalroVex.InstrumentMercurySdt.Nodes.ISDTCortex
    {
    }

    public interface ISDTCortex
    {
    }

    public interface ISDTPCU
    {
    }

    public interface ICortexSignalSelection
    {
    }
}
