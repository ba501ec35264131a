// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesSdt
{
    public enum SampleModeEnum
    {
    }
}
