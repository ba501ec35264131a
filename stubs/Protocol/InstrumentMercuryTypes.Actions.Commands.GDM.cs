// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM
{
    public class MercuryGDMGetSampleGasInputResponse
    {
    }

    public class MercuryGDMGetSourceOneGasResponse
    {
    }

    public class MercuryGDMGetSourceTwoGasTypeResponse
    {
    }

    public enum GDMGenericActions
    {
    }

    public class MercuryGDMGetStopOnFlowErrorResponse
    {
    }
}
