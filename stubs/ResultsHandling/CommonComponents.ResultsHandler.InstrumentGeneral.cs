// Stand-in for the suite's CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>An instrument that can take in data from other files (data import).</summary>
    public interface IInstrumentDataImportSupport
    {
        /// <summary>The variables an imported file may hold.</summary>
        List<Guid> AllowedVariablesForImport { get; }

        /// <summary>Creates the results file the imported data goes into.</summary>
        ResultsFile CreateResultsFileForImport();

        /// <summary>Sets the procedure type and ramp type of an imported zone.</summary>
        void SetProcedureAndRampTypeForImport(ResultsZone step, List<Guid> variables);
    }

    /// <summary>The kind of instrument a results file comes from.</summary>
    public enum InstrumentType
    {
        /// <summary>The Mercury SDT.</summary>
        MercurySDT = 0,

        /// <summary>The Mercury SDT (second name of MercurySDT).</summary>
        MercurySdt = MercurySDT,

        /// <summary>A high-resolution (pressure) DSC.</summary>
        HRPDSC = 1
    }

    /// <summary>A document that belongs to an instrument.</summary>
    public interface IHasInstrument
    {
        /// <summary>The instrument (the plug-in's instrument object), or null.</summary>
        object Instrument { get; }
    }

    /// <summary>Kind of procedure a results zone holds. The calibration zones that the analyses add (AutoCalibration, MercuryCalTemp) are the Calibration zones that summaries look up.</summary>
    public enum ProcedureType
    {
        Custom = 0,
        TemperatureRampIsothermHold = 1,
        Environment = 2,
        AutomatedCalibration = 3,
        Calibration = 4,
        AutoCalibration = Calibration,
        MercuryCalTemp = Calibration,
        SDTAnalysis = 5,
        Blank = 6
    }

    /// <summary>The measuring range of an instrument.</summary>
    public enum InstrumentRange
    {
        /// <summary>High resolution.</summary>
        HiRes = 0
    }
}
