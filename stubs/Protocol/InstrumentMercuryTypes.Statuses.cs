// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Statuses library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Statuses
{
    public enum MercuryFurnacePositionState
    {
    }

    public enum MercuryProgressModeEnum
    {
    }
}
