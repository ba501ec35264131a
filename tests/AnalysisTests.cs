/*
 * Tests the SDT calibration analyses from start to finish. Each test writes a data file with one
 * point per degree from 50 °C, taking signal values from Column or from a per-test override. It
 * runs that file as an SdtTest through the instrument into a results file and hands the files to
 * Program.Analyze under an analysis type. An accepted analysis is checked through its zone
 * matrices, scalars and instrument responses. A refused one returns null and is checked through
 * the transformation's LastResult. Each test instance has its own temporary folder and its own
 * host from Program.Start, and Dispose removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryInstrumentService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so the folder and the
    /// host below last for one test only.
    /// </summary>
    public class AnalysisTests : IDisposable
    {
        /// <summary>
        /// The default signal list for Run; the refusal cases pass shorter lists, or append " x",
        /// to get missing-signal and short-data results.
        /// </summary>
        private const string All = "54 103 15 25 91 87 141 117 33 39 166 167 168 169 170";
        /// <summary>
        /// Test text is read line by line as key=value; the runs that act as the empty reference in
        /// the heat-flow and baseline cases use this text.
        /// </summary>
        private const string HeatFlowRun = "TestType=HeatFlow\nSegment=Ramp;10;600";
        /// <summary>
        /// The second weight run, with sample and reference masses set; the first weight run leaves
        /// them unset, and the two runs are compared against each other.
        /// </summary>
        private const string Weighted = "TestType=WeightCalibration\nSampleMassCal=20\nReferenceMassCal=10";
        /// <summary>
        /// A GUID-named folder under the temp path, created when the instance is built, so test
        /// instances never share files.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly TriosMercurySdtInstrument _instrument = SdtHost.Program.Start(new StringWriter());

        /// <summary>
        /// Looked up by the text after "Std=" in Run. "Cp" is 1 at 0 °C and 2 at 1000 °C, so it
        /// reads 1 + T/1000 when linear. "Cp to 500" stops at 500 °C. "Cp from 700" begins above
        /// every point of a run that ends at 600 °C.
        /// </summary>
        private static readonly Dictionary<string, MercuryStandardBase> Standards = new Dictionary<string, MercuryStandardBase>
        {
            { "Cp", new MercuryHeatCpStandard(DefaultStandardsEnum.Sapphire, "Sapphire", 1000f, 0f, new Dictionary<float, float> { { 0f, 1f }, { 1000f, 2f } }) },
            { "Cp to 500", new MercuryHeatCpStandard(DefaultStandardsEnum.Sapphire, "Sapphire", 500f, 0f, new Dictionary<float, float> { { 0f, 1f }, { 500f, 1.5f } }) },
            { "Cp from 700", new MercuryHeatCpStandard(DefaultStandardsEnum.Sapphire, "Sapphire", 1000f, 700f, new Dictionary<float, float> { { 700f, 1.7f }, { 1000f, 2f } }) },
            { "Indium", new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, "Indium", 156.6f, 28.71f) },
            { "Nickel", new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, "Nickel", 358f, true) }
        };

        public void Dispose()
        {
            // Deletes the folder recursively, together with every .dat and .results file the test
            // wrote.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void BaselineIsTheEmptyRunsDeltaTOnA50DegreeGrid()
        {
            // A single empty heat-flow run with no pans is the only input the baseline analysis
            // takes.
            var analysis = SdtHost.Program.Analyze("Baseline", Run(HeatFlowRun));

            // The baseline grid runs from 50 to 600 °C every 50 °C, which gives 12 points; point 5
            // is 50 + 5 × 50 = 300 °C, where Column gives a delta T of 0.1 + 0.001 × 300 = 0.4.
            var grid = analysis.GetZone(ProcedureType.Calibration, 8).Matrix;
            Assert.Equal(12, grid.PointCount);
            Assert.Equal(300, grid.GetDouble(ThermalVariableConstants.RefTempRawC, 5));
            Assert.Equal(0.4, grid.GetDouble(ThermalVariableConstants.UncalibratedDeltaT_C, 5), 12);
            Assert.Equal(0.4f, ((SDTCmdGetDeltaTBaselineCalibrationResponse)analysis.AnalysisSummaries.Single().InstrumentResponse).CalPoints[5].Baseline, 6);
            // The results file name must end in a date of eight digits and a time of four digits.
            Assert.Matches(@"BaselineCalibration_SDT-0001_\d{8}_\d{4}\.results$", analysis.FullFileName);
        }

        // E-curve = sapphire mg x its Cp x heating rate (1/6 °C/s) / (sapphire - empty delta T); InvalidDeltaT when the empty delta T reaches the sapphire's.
        [Theory]
        [InlineData(3, false)]
        [InlineData(0.5, true)]
        public void HeatFlowECurveComesFromTheDeltaTDifference(double multiple, bool invalid)
        {
            // The pan run's delta T is multiple × the empty run's delta T, so the difference at
            // 300 °C is (multiple − 1) × 0.4.
            var analysis = HeatFlow(multiple);

            var ecurve = analysis.GetZone(ProcedureType.Calibration, 7).Matrix;
            Assert.Equal(11, ecurve.PointCount);
            // Point 4 of the 11-point E-curve sits at 300 °C. With multiple 3 the expected value
            // is 25 × Cp(300) / 6 / 0.8. With 0.5 the divisor is −0.2, and the signal is marked
            // invalid.
            Assert.Equal(25 * ThermalUtils.CalculateSdtHeatCapacity(300) / 6 / ((multiple - 1) * 0.4), ecurve.GetDouble(ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve, 4), 9);
            Assert.Equal(invalid, ((ResultsFileMercurySdtCalAnalysis)analysis).InvalidDeltaTSignal);
            // The baseline and heat-flow summaries only: the E-curve zone is no Cp table, so the instrument holds none.
            Assert.Equal(new[] { "SdtCalData", "SdtCalData" }, analysis.AnalysisSummaries.Select(s => s.GetType().Name));
            // Only the heat-flow summary can be rebuilt from the instrument after the commit;
            // there is none for specific heat capacity.
            Assert.NotNull(_instrument.CreateCalSummaryFromInstrument(CalibrationTypes.HeatFlow));
            Assert.Null(_instrument.CreateCalSummaryFromInstrument(CalibrationTypes.SpecificHeatCapacity));
        }

        [Fact]
        public void UncalibratedBaselineZoneHoldsTheEmptyRunsDeltaT()
        {
            // The zone number is the integer value of AutoCalSubMethod.Baseline, not a literal.
            var baseline = HeatFlow(3).GetZone(ProcedureType.Calibration, (int)AutoCalSubMethod.Baseline).Matrix;

            // Point 5 of this zone lies at 350 °C, so the empty run's delta T there is 0.1 + 0.35
            // = 0.45.
            Assert.Equal(0.1 + 0.001 * 350, baseline.GetDouble(ThermalVariableConstants.UncalibratedDeltaT_C, 5), 12);
        }

        // A dynamic ramped isothermal segment from 100 °C or more starts the window at 200 °C: 9 E-curve points to 600 °C.
        [Fact]
        public void RampedIsothermalFrom100StartsTheHeatFlowWindowAt200()
        {
            // Appends a Type1 segment at 150 to both runs, which moves the lower temperature limit
            // of the analysis.
            var analysis = HeatFlow(3, "\nSegment=Type1;150");

            // With the limit at 200 °C, the E-curve covers 200 to 600 °C every 50 °C, which gives
            // 9 points.
            Assert.Equal(200, analysis.ScalarPool.MainBucket[ThermalScalarIds.LowerTempLimit].GetDouble());
            Assert.Equal(9, analysis.GetZone(ProcedureType.Calibration, 7).Matrix.PointCount);
        }

        // Beams: 2 mV (sample, 20 mg) and 1 mV (reference, 10 mg) steps at 200 °C; the weighted run drifts 1.5 and 1.2 times as much to 500 °C.
        [Fact]
        public void WeightCalibrationTakesGainsAndBeamWeightsFromTheStep()
        {
            // The override adds 0.002 and 0.001 to the two beam signals at 200 °C and sets their
            // slopes to 1.5 and 1.2 times those in Column; every other signal uses the Column
            // values.
            var analysis = SdtHost.Program.Analyze("Weight", Run("TestType=WeightCalibration"), Run(Weighted, column: (id, t) => id == 33 ? 0.402 + 0.000015 * (t - 200) : id == 39 ? 0.301 + 0.000012 * (t - 200) : Column(id, t)));

            var weight = (SDTCmdGetWeightCalibrationResponse)analysis.AnalysisSummaries[0].InstrumentResponse;
            // The values are rounded to 4 places and compared in order. The gains come out as 20
            // mg / 2 mV = 10 and 10 mg / 1 mV = 10. The ratio is 5 / 4 = 1.25.
            Assert.Equal(new[] { 10f, 10f, 4f, 5f, 400f, 300f, 1.25f, 20f, 10f }, new[] { weight.SampleBeamGain, weight.ReferenceBeamGain, weight.SampleBeamWeight, weight.ReferenceBeamWeight, weight.SampleBeamWeightAt200C, weight.ReferenceBeamWeightAt200C, weight.WeightRatio, weight.SampleWeight, weight.ReferenceWeight }.Select(v => (float)Math.Round(v, 4)));
            Assert.Equal(9, analysis[0].Matrix.PointCount);
            // The weight grid starts at 200 °C, so point 1 is 250 °C, where the delta T is 0.1 +
            // 0.25 = 0.35.
            Assert.Equal(0.35, analysis[0].Matrix.GetDouble(ThermalVariableConstants.UncalibratedDeltaT_C, 1), 12);
            // The reference beam's line through 200 and 500 °C: 1e-5 V/°C.
            Assert.Equal(10, analysis.ScalarPool.MainBucket[ThermalScalarIds.BaselineSlope_uv_C].GetDouble(), 6);
        }

        // A run file without steps (its zone taken out) is no weight run.
        [Fact]
        public void WeightRefusesARunFileWithoutSteps()
        {
            // The run starts as a valid weight run and is edited on disk below.
            var empty = Run("TestType=WeightCalibration");
            var lines = File.ReadAllLines(empty);
            // Keeps the lines before "[zone 0]" and the lines from "[mercury]" onward, which drops
            // zone 0; if "[mercury]" never appears, everything after the zone is dropped too.
            File.WriteAllLines(empty, lines.TakeWhile(line => line != "[zone 0]").Concat(lines.SkipWhile(line => line != "[mercury]")));
            Assert.Null(SdtHost.Program.Analyze("Weight", empty, Run(Weighted)));
            Assert.Equal(AutoCalResult.IncorrectMethodStructure, LastResult("Weight"));
        }

        // A melt from 150 to 160 °C (dip in delta T of 0.5 °C, in heat flow of 10 mW on 10 mg: 30 J/g) and a 1 mg weight step from 350 to 360 °C.
        [Theory]
        [InlineData("TempCalibration", "Indium", 150f, 0f, 0f, "50,400")]
        [InlineData("TempCalibration", "Nickel", 360f, 0f, 0f, "Curie,308,358,408")]
        [InlineData("KCellCalibration", "Indium", 150f, 30f, -1.99f, "50,400")]
        public void TemperatureAndCellConstantRunsAreMeasured(string type, string standard, float temperature, float enthalpy, float onsetSlope, string window)
        {
            // A triangle that is 0 outside 150–160 °C and −1 at 155 °C; for example, t = 152 gives
            // −(5 − 3) / 5 = −0.4.
            Func<double, double> dip = t => -Math.Max(0, 5 - Math.Abs(t - 155)) / 5;
            // 351 points cover 50 to 400 °C. The override lowers signal 117 from 20 to 19 linearly
            // between 350 and 360 °C.
            var analysis = SdtHost.Program.Analyze("TempCal", Run("TestType=" + type + "\nSamplePan=1;Hermetic;50;10\nSegment=Script;\nStd=" + standard, points: 351,
                column: (id, t) => id == 91 ? Column(id, t) + 0.5 * dip(t) : id == 87 ? Column(id, t) + 10 * dip(t) : id == 117 ? 20 - Math.Min(1, Math.Max(0, (t - 350) / 10)) : Column(id, t)));

            // The rows are kept in MetadataEx, keyed by standard; a single standard gives exactly
            // one row.
            var row = ((Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>)analysis.MetadataEx["TempCalRows"]).Values.Single().Single();
            Assert.Equal(temperature, row.TempMeasured[MercuryHeatFlowType.Default].Float, 3);
            Assert.Equal(enthalpy, row.KCellMeasured[MercuryHeatFlowType.Default].Float, 3);
            Assert.Equal(onsetSlope, row.OnsetSlope[MercuryHeatFlowType.Default].Float, 4);
            // The window appears as the zone's only comment; for nickel it begins with "Curie".
            Assert.Equal(window, analysis[0].Comments.Single());
            Assert.Single(analysis.AnalysisSummaries);
        }

        // Heat flow = 0.8 x 20 mg x 1/6 °C/s x the standard's Cp (1 + T/1000 J/g/°C), after a hold of 0 or 600 s at 50 °C; the grid ends with the run or the standard's table.
        [Theory]
        [InlineData("Cp", 0, 600f)]
        [InlineData("Cp", 100, 600f)]
        [InlineData("Cp to 500", 0, 500f)]
        public void HeatCapacityFactorIsTheStandardsCpOverTheMeasuredCp(string standard, int hold, float last)
        {
            // The run has 551 + hold points. For the first hold + 1 points, both signal 103 and
            // the Cp term stay at 50 °C; after that they follow t − hold.
            var analysis = SdtHost.Program.Analyze("HeatCap", Run("TestType=AutoHeatCap\nSamplePan=1;Hermetic;50;20\nStd=" + standard, points: 551 + hold,
                column: (id, t) => id == 141 ? 0.8 * 20 / 6 * (1 + Math.Max(50, t - hold) / 1000) : id == 103 ? Math.Max(50, t - hold) : Column(id, t)));

            // The number of rows on the 50 °C grid: (600 − 50) / 50 + 1 = 12, or (500 − 50) / 50 +
            // 1 = 10 for "Cp to 500".
            int rows = (int)(last - 50) / 50 + 1;
            // The measured value is 0.8 of the expected one, so every factor is 1 / 0.8 = 1.25,
            // rounded to 9 places before the compare.
            Assert.Equal(Enumerable.Repeat(1.25, rows), analysis[0].Matrix.GetDoubles(ThermalVariableConstants.HeatCapacityCalFactor, 0, analysis[0].Matrix.PointCount, true).Select(v => Math.Round(v, 9)));
            var table = ((SDTCmdGetRevHeatCapacityCalibrationResponse)analysis.AnalysisSummaries.Single().InstrumentResponse).RevHeatCapacityTable;
            // The last entry of the instrument's table holds the same factor at the last grid
            // temperature.
            Assert.Equal(1.25f, table[rows - 1].Cp, 5);
            Assert.Equal(last, table[rows - 1].Temp);
        }

        /// <summary>
        /// Each row gives the analysis type, the test texts separated by '|', the signal ids, and
        /// the result the refusal must report.
        /// </summary>
        [Theory]
        [InlineData("Baseline", "TestType=HeatFlow|TestType=HeatFlow", All, AutoCalResult.TRAN_EXCEPTION_MORE_THAN_1_FILE)]
        [InlineData("Baseline", "TestType=WeightCalibration", All, AutoCalResult.TRAN_EXCEPTION_NOT_RIGHT_PROCEDURE)]
        [InlineData("Baseline", "TestType=HeatFlow\nSamplePan=1;Hermetic;50;25", All, AutoCalResult.TRAN_EXCEPTION_PANS_NOT_NULL)]
        [InlineData("Baseline", "TestType=HeatFlow", "103 15", AutoCalResult.TRAN_EXCEPTION_MISSING_SIGNALS)]
        [InlineData("HeatFlow", HeatFlowRun, All, AutoCalResult.TOO_MANY_FILES_SELECTED)]
        [InlineData("HeatFlow", "TestType=WeightCalibration\nSegment=Ramp;10;600|" + HeatFlowRun, All, AutoCalResult.WRONG_FILE_TYPE)]
        [InlineData("HeatFlow", HeatFlowRun + "|" + HeatFlowRun, "54 15 91 166 167 168 169", AutoCalResult.MISSING_VARIABLE)]
        [InlineData("Weight", "TestType=WeightCalibration\nSampleMassCal=20|" + Weighted, All, AutoCalResult.ReferenceSizeMismatch)]
        [InlineData("Weight", "TestType=WeightCalibration|TestType=WeightCalibration", All, AutoCalResult.ReferenceSizeMismatch)]
        [InlineData("Weight", "TestType=WeightCalibration|" + Weighted, "103 15 91 33", AutoCalResult.MissingChannels)]
        [InlineData("Weight", "TestType=WeightCalibration|" + Weighted, "103 15 91 33 39 x", AutoCalResult.InsufficientData)]
        [InlineData("TempCal", "TestType=HeatFlow\nSegment=Script;", All, AutoCalResult.NotValidAnalysisType)]
        [InlineData("TempCal", "TestType=TempCalibration", All, AutoCalResult.NotValidAnalysisType)]
        [InlineData("TempCal", "TestType=TempCalibration\nSegment=Script;", All + " x", AutoCalResult.ChosenFilesDataFormatIssue)]
        [InlineData("TempCal", "TestType=TempCalibration\nSegment=Script;", "54 103 87 25 91", AutoCalResult.InvalidDataSAAnalysisVarsMissing)]
        [InlineData("HeatCap", "TestType=AutoHeatCap\nSamplePan=1;Hermetic;50;20", All, AutoCalResult.NotValidAnalysisType)]
        [InlineData("HeatCap", "TestType=AutoHeatCap\nStd=Cp", All, AutoCalResult.MissingSampleInformation)]
        [InlineData("HeatCap", "TestType=AutoHeatCap\nSamplePan=1;Hermetic;50;20\nStd=Cp", "54 103", AutoCalResult.MissingChannels)]
        [InlineData("HeatCap", "TestType=AutoHeatCap\nSamplePan=1;Hermetic;50;20\nStd=Cp from 700", All, AutoCalResult.InsufficientData)]
        public void RefusalsTellTheirResult(string type, string tests, string signals, AutoCalResult expected)
        {
            // A signal list ending in "x" records 150 points (to 199 °C).
            var files = tests.Split('|').Select(test => Run(test, signals.Replace(" x", ""), signals.EndsWith("x") ? 150 : 551)).ToArray();

            // A refused analysis returns null instead of throwing.
            Assert.Null(SdtHost.Program.Analyze(type, files));
            Assert.Equal(expected, LastResult(type));
        }

        [Fact]
        public void BaseRefusesNonSdtFilesAndMixedThermocouples()
        {
            var empty = Run(HeatFlowRun);
            // The baseline analysis's own results file is fed back in, and it is refused as not
            // being an SDT file.
            Assert.Null(SdtHost.Program.Analyze("Baseline", SdtHost.Program.Analyze("Baseline", empty).FullFileName));
            Assert.Equal(AutoCalResult.TRAN_EXCEPTION_IS_NOT_SDT_FILE, LastResult("Baseline"));

            ((SDTInstrument)_instrument.TheMercuryInstrument).Settings[(uint)SDTGenericActions.GetThermocoupleType] = new SDTCmdGetThermocoupleTypeResponse { ThermocoupleType = MercuryThermocoupleTypeEnum.mtcNone };
            // The first run was recorded before the thermocouple setting changed and the second
            // after it, so the pair has different thermocouple types.
            Assert.Null(SdtHost.Program.Analyze("HeatFlow", empty, Run(HeatFlowRun)));
            Assert.Equal(AutoCalResult.TRAN_EXCEPTION_THERMALCOUPLE_TYPE_MISMATCH, LastResult("HeatFlow"));
        }

        /// <summary>
        /// Reads the result of the latest Analyze call for the given type name.
        /// </summary>
        private static AutoCalResult LastResult(string type)
        {
            // The type must be the name of a static field on MercurySdtTransformationTypes; the
            // field's string value is the transformation's name.
            var name = (string)typeof(CalibrationTransforms.MercurySdtTransformationTypes).GetField(type).GetValue(null);
            // The transformation comes from the AnalysisManager singleton, so its LastResult
            // reflects whichever run of it came last.
            return ((IMercuryAutoCalSupportedTransformation)CalroVex.CommonComponents.Analysis.AnalysisManager.Instance.GetTransformation(name)).LastResult;
        }

        private ResultsFileMercuryCalAnalysis HeatFlow(double multiple, string segments = "")
        {
            // Runs an empty reference and a run with a 25 mg pan, both with the same segments; the
            // pan run's signal 91 is scaled by multiple.
            return SdtHost.Program.Analyze("HeatFlow#CommitApply", Run(HeatFlowRun + segments), Run("TestType=HeatFlow\nSamplePan=1;Hermetic;50;25\nSegment=Ramp;10;600" + segments, column: (id, t) => id == 91 ? multiple * Column(id, t) : Column(id, t)));
        }

        // Signal values at temperature t (10 °C/min from 50 °C): time, temperatures, delta Ts, heat flows, weight, raw and dual beams.
        private static double Column(int id, double t)
        {
            // Any id not listed returns t itself; at t = 300, for example, id 54 gives 1500 and id
            // 91 gives 0.4.
            switch (id)
            {
                // At 10 °C/min each degree takes 6 s, so time is 6 × (t − 50).
                case 54: return 6 * (t - 50);
                case 91: case 169: case 170: return 0.1 + 0.001 * t;
                case 87: case 141: return 1 + 0.01 * t;
                case 117: return 20;
                case 33: return 0.4 + 0.00001 * (t - 200);
                case 39: return 0.3 + 0.00001 * (t - 200);
                case 167: case 168: return 0.05;
                default: return t;
            }
        }

        // Runs the test (lines; "Std=" names a standard of Standards) with one point a degree from 50 °C and returns the results file.
        private string Run(string test, string signals = All, int points = 551, Func<int, double, double> column = null)
        {
            // One GUID-based name without hyphens serves both the .dat and the .results file.
            var path = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            // Every id must parse as an int, so the caller strips " x" before this call.
            var ids = signals.Split(' ').Select(int.Parse).ToList();
            // The first line holds the ids, followed by one row per degree from 50 to 49 + points.
            // Values are written in round-trip "R" form with the invariant culture, so they read
            // back exactly.
            File.WriteAllLines(path + ".dat", new[] { signals }.Concat(Enumerable.Range(50, points).Select(t => string.Join(" ", ids.Select(id => (column ?? Column)(id, t).ToString("R", CultureInfo.InvariantCulture))))));
            // The test is built on the instrument's own services with Scheduled status before it
            // is run.
            var sdtTest = new SdtTest(_instrument.TheTestService, Dispatcher.CurrentDispatcher, _instrument.TheUnitsService, _instrument.TheMercuryInstrument, _instrument.TheApplicationService, MercuryTestStatus.Scheduled);
            sdtTest.ReadFrom(new StringReader(test));
            var standard = test.Split('\n').FirstOrDefault(line => line.StartsWith("Std="));
            // With no "Std=" line the standard is null; a name missing from Standards throws
            // KeyNotFoundException.
            sdtTest.Standard = standard == null ? null : Standards[standard.Substring(4)];
            // RunTest takes the data file and writes the results file, and its full name is
            // returned for Analyze.
            return _instrument.RunTest(sdtTest, path + ".dat", path + ".results").FullFileName;
        }
    }
}
