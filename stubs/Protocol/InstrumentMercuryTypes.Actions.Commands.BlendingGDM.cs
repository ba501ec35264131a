// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
    public enum BlendingChannelSelectionEnum
    {
    }

    public enum MercuryBlendingGDMGenericActions
    {
    }

    public class MercuryBlendingGDMGetGas3TypeResponse
    {
    }

    public class MercuryBlendingGDMGetGas4TypeResponse
    {
    }

    public class MercuryBlendingGDMGetSampleFlowRateResponse
    {
    }
}
