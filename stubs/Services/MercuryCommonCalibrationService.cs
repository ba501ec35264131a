// Stand-in for the suite's CalroVex.MercuryCommonCalibrationService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>A summary of one calibration: the instrument's calibration data, when and from which runs it was made.</summary>
    public interface ICalibrationSummaryBase
    {
        /// <summary>The calibration as the instrument holds it.</summary>
        CalroVex.InstrumentSupport.IMercuryCalibration InstrumentResponse { get; }

        /// <summary>When the calibration was made.</summary>
        DateTime Date { get; }

        /// <summary>The user's description of the calibration.</summary>
        string Description { get; }

        /// <summary>The tests of the runs the calibration was made from.</summary>
        List<CalroVex.MercuryCommonTestService.ITest> SourceFiles { get; }

        /// <summary>The purge gas of the runs.</summary>
        CalroVex.InstrumentSupport.MercurySourceTwoGasType GasType { get; }

        /// <summary>The pan type of the runs.</summary>
        CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; }
    }
}
