// Stand-in for the suite's CalroVex.InstrumentMercurySdt.Nodes.Transducer library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer
{
    public interface ISDTTransducer
    {
    }
}
