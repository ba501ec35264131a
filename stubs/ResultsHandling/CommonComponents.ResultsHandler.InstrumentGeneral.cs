// Stand-in for the suite's CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentDataImportSupport
    {
    }

    public enum InstrumentType
    {
    }

    public interface IHasInstrument
    {
    }

    public enum ProcedureType
    {
    }

    public enum InstrumentRange
    {
    }
}
