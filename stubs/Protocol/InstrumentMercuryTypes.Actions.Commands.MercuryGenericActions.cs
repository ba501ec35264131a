// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions
{
    public class MercuryGetVersionResponse
    {
    }

    public enum MercuryVersionActions
    {
    }
}
