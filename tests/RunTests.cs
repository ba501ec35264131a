/*
 * Runs tests through the instrument's RunTest on small text files written into a per-instance
 * temporary folder. It checks the scalars, sample size, zone types and save-reopen round trip of
 * the results. Write saves text under a name and returns the path. NewTest builds a scheduled test
 * bound to the started instrument's services, and Run pairs that test with a fixed three-line data
 * file. Dispose deletes the folder recursively.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalCommon;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class RunTests : IDisposable
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly TriosMercurySdtInstrument _instrument = SdtHost.Program.Start(new StringWriter());

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void RunRecordsTheAnswersAsScalarsAndThePointsUnderTheirVariables()
        {
            // A baseline calibration with a fresh GUID is held, so the run records it as
            // BaselineCalId; heat flow, which is not held, records Guid.Empty.
            var baseline = new SDTCmdGetDeltaTBaselineCalibrationResponse { GUID = Guid.NewGuid() };
            ((SDTInstrument)_instrument.TheMercuryInstrument).Cortex.ApplyCalibration(baseline);

            // Test lines are key=value; SamplePan fields are separated by semicolons, with pan
            // number 1, type Hermetic and sample mass 12.5. In the data the line after the comment
            // heads the columns, and the two point rows come back in order as time 0 and 75 and
            // temperature 50 and 75.
            var results = SdtHost.Program.RunTest(Write("a.test", "TestType=HeatFlow\nSamplePan=1;Hermetic;50;12.5\nSegment=Ramp;20;600"), Write("a.dat", "# time, temperature\n54 103\n0 50\n75 75"), Path.Combine(_folder, "a.results"));

            var scalars = results.ScalarPool.MainBucket;
            Assert.Equal(baseline.GUID.ToString(), scalars[ThermalScalarIds.BaselineCalId].GetString());
            Assert.Equal(Guid.Empty.ToString(), scalars[ThermalScalarIds.HeatFlowCalId].GetString());
            Assert.Equal(1, scalars[ThermalScalarIds.ThermocoupleType_int].GetInt());
            Assert.True(scalars[ScalarIds.IsExothermDown].GetBool());
            Assert.Equal("Hermetic", scalars[ThermalScalarIds.PanTypeId].GetString());
            Assert.False(scalars[ThermalScalarIds.IsDualSampleMode].GetBool());
            // The 12.5 mg sample mass is stored scaled by 1e-6 and compared to 12 decimal places.
            Assert.Equal(12.5e-6, ((SampleThermal)results.Sample).SampleSize, 12);
            Assert.Equal(new[] { 0.0, 75.0 }, results[0].Matrix.GetDoubles(VariableConstants.ExperimentTimeSeconds, 0, 2, true));
            Assert.Equal(new[] { 50.0, 75.0 }, results[0].Matrix.GetDoubles(VariableConstants.Temperature, 0, 2, true));
            Assert.True(File.Exists(results.FullFileName));
        }

        [Theory]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControlHigh, true, ProcedureType.AutomatedCalibration, RampType_Used.TempCalHiCurie)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControlHigh, false, ProcedureType.AutomatedCalibration, RampType_Used.TempCalHi)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControl, true, ProcedureType.TemperatureRampIsothermHold, 101)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControl, false, ProcedureType.TemperatureRampIsothermHold, 102)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControlParallel, false, ProcedureType.TemperatureRampIsothermHold, 103)]
        [InlineData(MercuryProcedureType.StdOpt_StdOptHighRes, false, ProcedureType.Custom, 4)]
        [InlineData(MercuryProcedureType.Purge, false, ProcedureType.Environment, RampType_Used.Ramp)]
        [InlineData(MercuryProcedureType.Cp, false, ProcedureType.TemperatureRampIsothermHold, RampType_Used.Ramp)]
        public void EachTestTypeGetsItsZone(MercuryProcedureType type, bool curie, ProcedureType zoneType, int rampType)
        {
            // Every case gets a Nickel standard whose last argument is the curie flag; only the
            // temperature-control types depend on it (high: TempCalHiCurie or TempCalHi; standard:
            // 101 or 102), while the other types map to fixed zones.
            var test = NewTest(type);
            test.Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, "Nickel", 358f, curie);

            var zone = Run(test)[0];

            Assert.Equal(zoneType, zone.ProcedureType);
            Assert.Equal(rampType, zone.RampType);
        }

        [Theory]
        [InlineData(MercuryProcedureType.HeatFlow, 12.5)]
        [InlineData(MercuryProcedureType.CpMDSC, 10.0)]
        public void SampleSizeIsTheInitialWeightExceptForTheMassCalTypes(MercuryProcedureType type, double milligrams)
        {
            var test = NewTest(type);
            // The two masses differ so the case shows which one is used: HeatFlow takes the 12.5
            // pan mass, CpMDSC takes the 10 mass-calibration value.
            test.SamplePan.SampleMass.DoubleValue = 12.5;
            test.SampleMassCal.DoubleValue = 10;

            Assert.Equal(milligrams * 1e-6, ((SampleThermal)Run(test).Sample).SampleSize, 12);
        }

        [Fact]
        public void ReopenedFileHoldsWhatWasSaved()
        {
            var test = NewTest(MercuryProcedureType.AutoHeatCap);
            // Reference pan 7, a Sapphire standard and a ramp to 600 at rate 20 give the saved
            // file values that a reopen must keep.
            test.ReferencePanNumber = 7;
            test.Standard = new MercuryHeatCpStandard(DefaultStandardsEnum.Sapphire, "Sapphire", 1500f, 25f, null);
            test.Procedure.Segments.Add(new CalroVex.MercuryCommonTestService.Model.RampSegment { InstrumentItemSegment = new CalroVex.InstrumentMercuryTypes.Segments.MercuryRampSegment { Rate = 20, FinalTemperature = 600 } });
            var saved = Run(test);

            var opened = SdtHost.Program.OpenResults(saved.FullFileName);
            var again = Path.Combine(_folder, "again.results");
            // The reopened file is saved under a new name so the two saved files can be compared
            // line by line.
            opened.Save(again);

            // The opened sample also holds the exotherm flag that CompleteReloadData set.
            Func<string, string[]> lines = path => File.ReadAllLines(path).Where(line => !line.StartsWith(ScalarIds.IsExothermDown.ToString())).ToArray();
            Assert.Equal(lines(saved.FullFileName), lines(again));
            Assert.Equal(saved.Records.Count, opened.Records.Count);
            // Reopening exposes the setup section's ProcedureID as procedureGUID and the reference
            // pan as the string "7".
            Assert.Equal(((SDTSetupSectionData)saved.InstrumentLayerProcedure.SetupSection).ProcedureID.ToString(), opened.Metadata["procedureGUID"]);
            Assert.Equal("7", opened.Metadata["referencepannumber"]);
        }

        private SdtTest NewTest(MercuryProcedureType type)
        {
            // Dispatcher.CurrentDispatcher binds the test to the calling thread's dispatcher,
            // creating one if that thread has none.
            return new SdtTest(_instrument.TheTestService, Dispatcher.CurrentDispatcher, _instrument.TheUnitsService, _instrument.TheMercuryInstrument, _instrument.TheApplicationService, MercuryTestStatus.Scheduled) { TestType = type };
        }

        private ResultsFileMercury Run(SdtTest test)
        {
            // Every Run in a test reuses run.dat and run.results, overwriting the earlier files.
            return _instrument.RunTest(test, Write("run.dat", "103 117\n50 1\n60 1"), Path.Combine(_folder, "run.results"));
        }

        private string Write(string name, string text)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
