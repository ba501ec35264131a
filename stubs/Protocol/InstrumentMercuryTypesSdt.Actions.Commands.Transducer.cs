// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public enum SDTTransducerGenericActions
    {
    }

    public class SDTTransducerGetRefPreWeighDataResponse
    {
    }

    public class SDTTransducerGetSamplePreWeighDataResponse
    {
    }
}
