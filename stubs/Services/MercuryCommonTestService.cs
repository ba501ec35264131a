// Stand-in for the suite's CalroVex.MercuryCommonTestService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>A test: what is run on one sample, with the procedure, the pans and the sample information.</summary>
    public interface ITest
    {
        /// <summary>The queue the test is in.</summary>
        CalroVex.MercuryCommonTestService.MercuryTestStatus Status { get; set; }

        /// <summary>True when the test is selected in its queue.</summary>
        bool IsSelected { get; set; }

        /// <summary>The kind of test.</summary>
        CalroVex.InstrumentSupport.MercuryProcedureType TestType { get; set; }

        /// <summary>The test's procedure.</summary>
        CalroVex.MercuryCommonTestService.IProcedure Procedure { get; }

        /// <summary>The tray position of the sample pan.</summary>
        int SamplePanNumber { get; set; }

        /// <summary>The sample pan.</summary>
        CalroVex.MercuryCommonTestService.Model.TestPan SamplePan { get; }

        /// <summary>The type of the sample pan, with its description.</summary>
        CalroVex.InstrumentSupport.MercuryPanTypeInfo SelectedPanType { get; }

        /// <summary>The calibration standard the test runs on (null when it runs on none).</summary>
        CalroVex.InstrumentSupport.MercuryStandardBase Standard { get; set; }

        /// <summary>The identity of the automatic calibration the test belongs to (Guid.Empty when none).</summary>
        Guid AutoCalibrationGuid { get; set; }

        /// <summary>The calibrations applied when the test ran.</summary>
        List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> AppliedCalibrations { get; }

        /// <summary>The temperature tolerance a verification run must meet, in °C.</summary>
        double VerificationCriteriaTemperature { get; set; }

        /// <summary>The enthalpy tolerance a verification run must meet, in percent.</summary>
        double VerificationCriteriaEnthalpy { get; set; }

        /// <summary>The sample's name.</summary>
        string SampleName { get; set; }

        /// <summary>The operator's name.</summary>
        string Operator { get; set; }

        /// <summary>The project's name.</summary>
        string Project { get; set; }

        /// <summary>The user's comments.</summary>
        string Comments { get; set; }

        /// <summary>The full path of the test's results file.</summary>
        string AbsoluteFilePath { get; set; }

        /// <summary>Writes the test as key=value lines, one line for each segment.</summary>
        void WriteTo(TextWriter writer);

        /// <summary>Fills the test from the lines WriteTo wrote, reading to the end of the reader.</summary>
        void ReadFrom(TextReader reader);
    }

    /// <summary>A procedure: its segments in order.</summary>
    public interface IProcedure
    {
        /// <summary>The segments, in the order they run.</summary>
        ObservableCollection<CalroVex.MercuryCommonTestService.ISegment> Segments { get; }
    }

    /// <summary>An SDT procedure: the segments and the SDT's end-of-test settings.</summary>
    public interface ISdtProcedure : CalroVex.MercuryCommonTestService.IProcedure
    {
        /// <summary>True when the furnace is cooled with air at the end of the test.</summary>
        bool AirCoolEnable { get; set; }

        /// <summary>Air cooling goes on until the temperature is below this.</summary>
        CalroVex.MercuryCommonTestService.Model.ValidatableDouble CoolUntilTemperature { get; }

        /// <summary>The units of the procedure's temperatures.</summary>
        string TemperatureUnits { get; set; }

        /// <summary>The wait at the end of the test, in minutes.</summary>
        CalroVex.MercuryCommonTestService.Model.ValidatableDouble EndOfTestDelay { get; }
    }

    /// <summary>A segment of a procedure.</summary>
    public interface ISegment
    {
        /// <summary>The kind of segment.</summary>
        CalroVex.MercuryCommonTestService.Enums.SegmentType Type { get; }
    }

    /// <summary>A test of the SDT: adds the reference (or second sample) pan and the SDT's options.</summary>
    public interface ISdtTest : CalroVex.MercuryCommonTestService.ITest
    {
        /// <summary>The tray position of the reference pan.</summary>
        int ReferencePanNumber { get; set; }

        /// <summary>The reference pan (the second sample's pan in dual-sample mode).</summary>
        CalroVex.MercuryCommonTestService.Model.TestPan ReferencePan { get; }

        /// <summary>The sample mass a calibration uses, in mg.</summary>
        CalroVex.MercuryCommonTestService.Model.ValidatableDouble SampleMassCal { get; }

        /// <summary>The reference mass a calibration uses, in mg.</summary>
        CalroVex.MercuryCommonTestService.Model.ValidatableDouble ReferenceMassCal { get; }

        /// <summary>The second sample's name in dual-sample mode.</summary>
        string SampleBName { get; set; }

        /// <summary>True when the test starts without waiting for the weight to settle.</summary>
        bool SkipWeightStabilization { get; set; }

        /// <summary>True when the test uses calibrations made from runs rather than the default ones.</summary>
        bool UseRunBasedCalibrations { get; set; }
    }

    /// <summary>The instrument plug-in's side of the test service: what the service asks the plug-in for.</summary>
    public interface IMercuryFunctions
    {
        /// <summary>The tray the instrument uses by default.</summary>
        List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan> GetDefaultTray();
    }

    /// <summary>Holds the tests (the current one and the queues), the tray and the standards.</summary>
    public interface ITestService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>The test being edited.</summary>
        CalroVex.MercuryCommonTestService.ITest Current { get; set; }

        /// <summary>The pans of the tray.</summary>
        List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan> Tray { get; }

        /// <summary>The tests waiting to run, in order.</summary>
        List<CalroVex.MercuryCommonTestService.ITest> Scheduled { get; }

        /// <summary>The tests that have run, in order.</summary>
        List<CalroVex.MercuryCommonTestService.ITest> Completed { get; }

        /// <summary>The temperature and cell-constant standards.</summary>
        List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> TemperatureStandardList { get; set; }

        /// <summary>The heat-capacity standards.</summary>
        List<CalroVex.InstrumentSupport.MercuryHeatCpStandard> HeatCpStandardsList { get; set; }

        /// <summary>The instrument plug-in the service works for.</summary>
        CalroVex.MercuryCommonTestService.IMercuryFunctions TriosPluginDelegate { get; set; }

        /// <summary>Puts the test at the end of the queue (Scheduled or Completed) and selects it.</summary>
        void AddToQueue(CalroVex.MercuryCommonTestService.MercuryTestStatus queue, CalroVex.MercuryCommonTestService.ITest test);

        /// <summary>Unselects every test of the queues.</summary>
        void UnselectAll();

        /// <summary>Makes the last selected test of the queues the current one (if any is selected) and tells the listeners that the current test changed.</summary>
        void NotifyCurrent();
    }

    /// <summary>The test service of the SDT.</summary>
    public interface ISdtTestService : CalroVex.MercuryCommonTestService.ITestService
    {
        /// <summary>True while the tray's pans are being brought in line with the instrument, so that the changes are not taken for the user's.</summary>
        bool IgnorePanChanges { get; set; }
    }

    /// <summary>The queue a test is in.</summary>
    public enum MercuryTestStatus
    {
        NotStarted = 0,
        Completed,
        Scheduled
    }
}
