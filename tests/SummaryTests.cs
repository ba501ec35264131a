/*
 * Builds calibration summaries from the instrument's held calibrations, from analyses of shipped
 * runs and from hand-made rows. It checks their standards, responses, cloning, serialization and
 * reload. Each instance starts a host, keeps its Cortex node for applying calibrations, and writes
 * runs into a unique temporary folder. Analysis runs the named tests and passes the results to
 * Program.Analyze. Summary and Row build an analysis file that holds only grouped rows, so the
 * cell-constant and offset arithmetic can be traced on known numbers. P aliases the host Program.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryInstrumentService;
using Xunit;
using P = SdtHost.Program;
using static CalroVex.InstrumentSupport.CalibrationTypes;
using static CalroVex.InstrumentSupport.DefaultStandardsEnum;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class SummaryTests : IDisposable
    {
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/data/");
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly SDTCortexNode _cortex = ((SDTInstrument)P.Start(new StringWriter()).TheMercuryInstrument).Cortex;

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        // A held row at a default standard's temperature gets that standard; any other gets Unknown (cell constant) or Custom (temperature).
        [Fact]
        public void InstrumentSummariesRebuildTheirStandardsFromTheDefaults()
        {
            // One row of each calibration sits at a default standard's temperature (156.6, 231.93)
            // and one does not (500, 300).
            _cortex.ApplyCalibration(new SDTCmdGetKCellCalibrationResponse { TemperatureTableList = { new SdtEnthalpyTable { Temperature = 156.6f }, new SdtEnthalpyTable { Temperature = 500f } } });
            _cortex.ApplyCalibration(new SDTCmdGetTemperatureCalibrationResponse { TemperatureTableList = { new SDTTemperatureOffsetTable { Correct = 231.93f }, new SDTTemperatureOffsetTable { Correct = 300f } } });

            // Without a file, Summary reads the calibrations the instrument holds.
            var kcell = ((SdtKcellCalData)P.Summary(TemperatureControl)).KCellInputAnalysis;
            var temperature = ((SdtTempCalData)P.Summary(Temperature)).TemperatureKCellInputAnalysis;

            Assert.Equal(new[] { Indium, Unknown }, kcell.Keys.ToArray());
            // The Indium row takes enthalpy 28.71 from the defaults; the Unknown row has none and
            // reads 0.
            Assert.Equal(new[] { 28.71f, 0f }, kcell.Values.Select(rows => rows.Single().Standard.UserEnthalpy));
            Assert.Equal(new[] { Tin, Custom }, temperature.Keys.ToArray());
            Assert.Equal(300f, temperature[Custom].Single().Standard.UserTemperature);
            // No heat flow calibration is held, so there is no summary to build.
            Assert.Null(P.Summary(HeatFlow));
        }

        // The instrument selects gas source one (Nitrogen; source two: Air); a run without gas records gives an unknown gas.
        [Fact]
        public void AnalysisSummaryTakesTheFilesGuidGasAndHeatFlowCalibration()
        {
            var heatFlow = Guid.NewGuid();
            _cortex.ApplyCalibration(new SDTCmdGetHeatFlowCalibrationResponse { GUID = heatFlow });
            var file = Analysis("TempCal", "indium-kcell");

            var kcell = (SdtKcellCalData)P.Summary(TemperatureControl, file.FullFileName);

            // The indium run's cell constant comes out as 28.71 / 30 ≈ 0.957, compared to four
            // decimals.
            Assert.Equal(28.71f / 30, ((SDTCmdGetKCellCalibrationResponse)kcell.InstrumentResponse).TemperatureTableList.Single().CellConstant, 4);
            Assert.Equal(Guid.Parse(file.Metadata["procedureGUID"]), kcell.InstrumentResponse.GUID);
            Assert.Equal(MercurySourceTwoGasType.Nitrogen, kcell.GasType);
            Assert.Equal(heatFlow, kcell.Dependencies[HeatFlow]);

            // With the three gas records removed, the next run records no gas, so the summary
            // reads Unknown.
            var settings = ((SDTInstrument)P.Instrument.TheMercuryInstrument).Settings;
            settings.Remove((uint)GDMGenericActions.GetSampleGasInput);
            settings.Remove((uint)GDMGenericActions.GetSourceOneGasType);
            settings.Remove((uint)GDMGenericActions.GetSourceTwoGasType);
            Assert.Equal(MercurySourceTwoGasType.Unknown, ((SdtCalData)P.Summary(TemperatureControl, Analysis("TempCal", "indium-kcell").FullFileName)).GasType);
        }

        // A Cp summary of a run with no Cp standard has none: it copies and saves; a cell-constant summary not yet read has no rows to copy.
        [Fact]
        public void SummariesWithoutStandardOrRowsCopy()
        {
            // A Cp summary of a TempCal analysis has no standard, yet it still clones, saves and
            // reads back.
            var cp = (SdtCpCalData)P.Summary(SpecificHeatCapacity, Analysis("TempCal", "indium-kcell").FullFileName);
            // Built directly, the summary has read no rows, so its clone has none either.
            var kcell = new SdtKcellCalData((ISDTInstrument)P.Instrument.TheMercuryInstrument, P.Instrument.TheTestService);

            Assert.Null(((SdtCpCalData)cp.Clone()).SelectedStandard);
            Assert.NotNull(P.SaveAndRead(SpecificHeatCapacity, cp));
            Assert.Empty(((SdtKcellCalData)kcell.Clone()).KCellInputAnalysis);
        }

        [Theory]
        [InlineData(HeatFlow, "HeatFlow", "empty-pan sapphire")]
        [InlineData(SpecificHeatCapacity, "HeatCap", "sapphire")]
        [InlineData(TemperatureControl, "TempCal", "indium-kcell")]
        [InlineData(Temperature, "TempCal", "indium-temp")]
        public void SummariesReadBackAndCloneEqual(CalibrationTypes type, string analysis, string runs)
        {
            // A space in runs separates several tests that are run into one analysis.
            var summary = P.Summary(type, Analysis(analysis, runs.Split(' ')).FullFileName);

            var read = P.SaveAndRead(type, summary);

            Assert.Equal(P.Describe(summary), P.Describe(read));
            // CopyFrom leaves out the onset slopes and KcellAppliedChecked.
            Assert.Equal(Copied(P.Describe(summary)), Copied(P.Describe((ICalibrationSummaryBase)((CalibrationSummaryBase)summary).Clone())));
        }

        // The rows and source tests are saved with the analysis file and read back when it is loaded.
        [Fact]
        public void LoadedAnalysisGivesTheSameSummary()
        {
            var file = Analysis("TempCal", "indium-temp");

            var loaded = ((CalroVex.Utils.ResultsDoc)P.App.LoadFileSynchronous(CalroVex.Utils.DocumentType.RESULTS, file.FullFileName)).Results;

            Assert.NotSame(file, loaded);
            // Date values are removed before comparing, so only the other values must match
            // between the original and the reloaded file.
            Func<ICalibrationSummaryBase, string> values = summary => Regex.Replace(P.Describe(summary), @"Date=\S+", "");
            Assert.Equal(values(P.Instrument.CreateSpecificCalSummary(Temperature, file)), values(P.Instrument.CreateSpecificCalSummary(Temperature, loaded)));
        }

        // Header: object type (2 bytes), version (1 byte), length; version 1 has no thermocouple type.
        [Fact]
        public void OtherTypesAndNewerVersionsAreRefusedAndVersionOneKeepsNoThermocouple()
        {
            var stream = new MemoryStream();
            ((IVeryFastSerializable)P.Summary(DualDeltaT, Analysis("HeatFlow", "empty-pan", "sapphire").FullFileName)).FastWrite(new BinaryWriter(stream), null);
            // bytes[2] is the version byte of the header; the untouched bytes read back with
            // thermocouple type R, but never as a Temperature summary.
            var bytes = stream.ToArray();
            Func<CalibrationTypes, ICalibrationSummaryBase> read = type => P.Instrument.ReadDerivedCalSummary(type, new BinaryReader(new MemoryStream(bytes)));

            Assert.Equal(MercuryThermocoupleTypeEnum.TC_TYPE_R, ((SdtCalData)read(DualDeltaT)).ThermocoupleType);
            Assert.Null(read(Temperature));
            // Version 3 is newer than the reader accepts, so it returns null; version 1 reads but
            // has no thermocouple.
            bytes[2] = 3;
            Assert.Null(read(DualDeltaT));
            bytes[2] = 1;
            Assert.Equal(MercuryThermocoupleTypeEnum.mtcNone, ((SdtCalData)read(DualDeltaT)).ThermocoupleType);
        }

        // Cell constant = the selected standard's enthalpy over the mean of its applied runs; on loading, only indium's runs, else the first standard's, stay applied.
        [Fact]
        public void ApplyingARunSelectsItsStandardAndClearsTheOthers()
        {
            // Both rows are applied, but loading keeps only Indium's runs, so Indium is selected
            // and the constant is 28.71 / 30.
            var indiumAfterTin = (SdtKcellCalData)Summary(TemperatureControl, Row(Tin, 231.93f, 60.42f, 40f), Row(Indium, 156.6f, 28.71f, 30f));
            Assert.Equal(Indium, indiumAfterTin.SelectedStandard.Standard);
            Assert.Equal(28.71f / 30, ((SDTCmdGetKCellCalibrationResponse)indiumAfterTin.InstrumentResponse).TemperatureTableList.Single().CellConstant, 4);

            var tin = Row(Tin, 231.93f, 60.42f, 60f);
            // The two indium runs average (30 + 20) / 2 = 25, giving 28.71 / 25 ≈ 1.148, and the
            // tin runs are left unapplied.
            var kcell = (SdtKcellCalData)Summary(TemperatureControl, Row(Indium, 156.6f, 28.71f, 30f), Row(Indium, 156.6f, 28.71f, 20f), Row(Tin, 231.93f, 60.42f, 40f), tin);
            var table = ((SDTCmdGetKCellCalibrationResponse)kcell.InstrumentResponse).TemperatureTableList;
            Assert.Equal(28.71f / 25, table.Single().CellConstant, 4);
            Assert.False(tin.ApplyKCell);

            tin.ApplyKCell = true;
            // Recomputing after applying a tin run selects Tin and clears Indium's runs; only
            // tin's run at 60 is applied, giving temperature 231.93 and constant 60.42 / 60.
            kcell.FillResponseWithAverageApplied();

            Assert.Equal(Tin, kcell.SelectedStandard.Standard);
            Assert.DoesNotContain(kcell.KCellInputAnalysis[Indium], row => row.ApplyKCell);
            Assert.Equal(new[] { 231.93f, 60.42f / 60 }, new[] { table.Single().Temperature, table.Single().CellConstant });
            kcell.Dispose();
            // Disposing empties the input rows.
            Assert.Empty(kcell.KCellInputAnalysis);
        }

        // Measured = the mean of the applied runs of a standard; Custom standards give a row per temperature.
        [Fact]
        public void TemperatureOffsetsAverageTheAppliedRunsOfEachStandard()
        {
            // Indium averages its applied runs (150 + 152) / 2 = 151 and skips the unapplied 170;
            // Custom runs at 100 average (99 + 101) / 2 = 100, and at 200 give 205, so there are
            // three points.
            var response = (SDTCmdGetTemperatureCalibrationResponse)Summary(Temperature, Row(Indium, 156.6f, 0f, 150f), Row(Indium, 156.6f, 0f, 152f), Row(Indium, 156.6f, 0f, 170f, false),
                Row(Custom, 100f, 0f, 99f), Row(Custom, 200f, 0f, 205f), Row(Custom, 100f, 0f, 101f)).InstrumentResponse;

            Assert.Equal(new[] { 156.6f, 151f, 100f, 100f, 200f, 205f }, response.TemperatureTableList.SelectMany(row => new[] { row.Correct, row.Measured }));
            Assert.Equal(3u, response.NumberOfPoints);
        }

        // The summary of an analysis file holding only the rows (grouped by standard, as the analysis groups them).
        private static ICalibrationSummaryBase Summary(CalibrationTypes type, params TempCalKCellAnalysis[] rows)
        {
            var file = new ResultsFileMercurySdtCalAnalysis();
            // Rows are stored under TempCalRows, grouped by the standard's enum value.
            file.MetadataEx["TempCalRows"] = rows.GroupBy(row => row.Standard.Standard).ToDictionary(group => group.Key, group => group.ToList());
            return P.Instrument.CreateSpecificCalSummary(type, file);
        }

        private static TempCalKCellAnalysis Row(DefaultStandardsEnum standard, float temperature, float enthalpy, float measured, bool applied = true)
        {
            // One measured value fills both the temperature and cell-constant maps under the
            // Default heat flow type, and the applied flag sets both apply flags.
            return new TempCalKCellAnalysis
            {
                Standard = new MercuryTemperatureKCellStandard(standard, "", temperature, enthalpy),
                TempMeasured = { { MercuryHeatFlowType.Default, new FloatPropertyChangeWrapper { Float = measured } } },
                KCellMeasured = { { MercuryHeatFlowType.Default, new FloatPropertyChangeWrapper { Float = measured } } },
                ApplyTempOffset = applied,
                ApplyKCell = applied
            };
        }

        private static string Copied(string text)
        {
            // Removes every OnsetSlope=[...] list and KcellAppliedChecked value, so a clone can be
            // compared with the original.
            return Regex.Replace(text, @"OnsetSlope=\[[^\]]*\]|KcellAppliedChecked=\w+", "");
        }

        // Runs each shipped test (indium tests with indium.dat) into the folder, then the analysis.
        private ResultsFileMercuryCalAnalysis Analysis(string type, params string[] runs)
        {
            // Tests whose names start with indium share indium.dat; every other test uses the .dat
            // of its own name.
            return P.Analyze(type, runs.Select(run => P.RunTest(Data + run + ".test", Data + (run.StartsWith("indium") ? "indium" : run) + ".dat", Path.Combine(_folder, run + ".results")).FullFileName).ToArray());
        }
    }
}
