// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc
{
    public class SDTCmdGetProcedureAction : CalroVex.InstrumentMercury.MercuryProcedure
    {
    }

    public class SDTCmdSetProcedureAction : CalroVex.InstrumentMercury.MercuryProcedure
    {
    }
}
