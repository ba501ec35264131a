/*
 * Checks the report sections, graph defaults, heat flow sign, printout and disposal of a results
 * file made by running a shipped test file against a shipped data file. Each test gets a fresh
 * instance, and so its own temporary folder and a freshly started host whose device can be changed
 * before Open runs the test and reopens the saved results. ReportSections returns lists of string
 * rows keyed by section name. Value finds a row by the key in its third column and returns its
 * second column. Dispose removes the folder and everything written into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercurySDTTestService;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Goes four levels up from the test binary folder to the example data directory; the
        /// trailing slash lets callers append file names by plain concatenation.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/data/");
        /// <summary>
        /// Each instance creates a uniquely named folder when it is constructed, so tests running
        /// in parallel never share a run.results path.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// The cast exposes Cortex, so a test can set the sampling mode or apply calibrations
        /// before Open records them.
        /// </summary>
        private readonly SDTInstrument _device = (SDTInstrument)SdtHost.Program.Start(new StringWriter()).TheMercuryInstrument;

        public void Dispose()
        {
            // The recursive flag is needed because Open and Save leave files in the folder; a
            // non-recursive delete throws on a non-empty directory.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ReportShowsTheRecordedAnswersAfterTheBaseRows()
        {
            var sections = SdtHost.Program.ReportSections(Open());

            Assert.Equal("25.1 mg", Value(sections["Procedure"], "SampleMass"));
            Assert.Equal("Temperature", Value(sections["Signals"], "Signal2"));
            // Base rows come first, so the key column of the first Configuration and Versions row
            // holds a base key rather than a recorded answer.
            Assert.Equal("InstrumentType", sections["Configuration"][0][2]);
            Assert.Equal("Type R", Value(sections["Configuration"], "ThermocoupleType"));
            Assert.Equal("ProtocolVersion", sections["Versions"][0][2]);
            Assert.Equal("2.1.0", Value(sections["Versions"], "TransducerVersion"));
            // No calibration is applied to the fresh device, so ten calibration rows read
            // NotApplied.
            Assert.Equal(10, sections["Calibrations"].Count(row => row[2] == "NotApplied"));
        }

        [Fact]
        public void DualModeLabelsTheRowsSampleAAndB()
        {
            // The mode is set before Open, so the run records dual sampling and the report labels
            // the sample rows A and B.
            _device.Cortex.SamplingMode = SampleModeEnum.Dual;

            var sections = SdtHost.Program.ReportSections(Open());

            Assert.Equal("Sample A Name", sections["Procedure"][1][0]);
            Assert.Equal("0 mg", Value(sections["Procedure"], "SampleBMass"));
            // The unweighed B sample reads "0 mg", while its pre-weigh value is formatted to three
            // decimals.
            Assert.Equal("0.000 mg", Value(sections["Procedure"], "SampleBMassPreWeigh"));
            Assert.Equal("Dual Sample", Value(sections["Configuration"], "SamplingMode"));
        }

        [Fact]
        public void MissingRecordsGiveUnknownOrNotAvailableAndShortOnesErrorReading()
        {
            var file = Open();
            // Removing these records by Substatus makes the report fall back: Procedure and
            // Signals read Error Reading, SPreWeigh reads Not Available and SamplingMode reads
            // Unknown.
            file.Records.RemoveAll(r => new[] { (uint)SDTGenericActions.GetProcedure, (uint)SDTGenericActions.GetSampleMode, (uint)SDTTransducerGenericActions.GetSamplePreWeighData }.Contains(((MercuryGetRecord)r).Substatus));
            var kCell = (MercuryGetRecord)file.Records.First(r => ((MercuryGetRecord)r).Substatus == (uint)SDTGenericActions.GetKCellCalibration);
            // Keeping only the first 8 bytes leaves the cell-constant record too short to read.
            kCell.Data = kCell.Data.GetRange(0, 8);

            var sections = SdtHost.Program.ReportSections(file);

            Assert.Equal("Error Reading", Value(sections["Procedure"], "Procedure"));
            Assert.Equal("Not Available", Value(sections["Procedure"], "SPreWeigh"));
            Assert.Equal("Error Reading", Value(sections["Signals"], "Signals"));
            Assert.Equal("Unknown", Value(sections["Configuration"], "SamplingMode"));
            var calibrations = sections["Calibrations"];
            // The value sits in the row after the CellConstantCalibration heading, hence FindIndex
            // + 1.
            Assert.Equal("ErrorReading", calibrations[calibrations.FindIndex(row => row[2] == "CellConstantCalibration") + 1][2]);
        }

        [Theory]
        [InlineData(ApplicationUserLevel.Sales, 1)]
        [InlineData(ApplicationUserLevel.Service, 0)]
        public void CalibrationGuidShowsOnlyUpToSales(ApplicationUserLevel level, int guidRows)
        {
            HoldKCell();
            // UserLevel is global application state set by each case; Sales sees one GUID row and
            // Service sees none, while both see the held constant 1.05.
            MainApp.App.UserLevel = level;

            var calibrations = SdtHost.Program.ReportSections(Open())["Calibrations"];

            Assert.Equal("1.05", Value(calibrations, "CellConstant"));
            Assert.Equal(guidRows, calibrations.Count(row => row[0] == "GUID"));
        }

        [Fact]
        public void DualDeltaTRowsLabelTheReferenceValueB()
        {
            // One dual delta T point at 100, with 1.5 for the sample side and 1.25 for the
            // reference side; the DegreesC row shows them as A and B.
            _device.Cortex.ApplyCalibration(new SDTCmdGetDualDeltaTCalibrationResponse { GUID = Guid.NewGuid(), DualDeltaTList = { new SDTDualDeltaTPoints { Temperature = 100, SampleDeltaT = 1.5f, ReferenceDeltaT = 1.25f } } });

            Assert.Equal("Delta T A 1.5 µV, Delta T B 1.25 µV", Value(SdtHost.Program.ReportSections(Open())["Calibrations"], "DegreesC"));
        }

        [Fact]
        public void RampType4GraphDefaultsAreAddedOnce()
        {
            var file = Open("highres.test");
            // highres.test gives a first zone of ramp type 4, whose defaults put raw sample
            // temperature on axis 0 and delta T heat flow on axis 2 and flag exotherms as plotted
            // down.
            var calculator = file.CreateCalculator(file[0].Matrix);

            var defaults = calculator.GetGraphAxisDefaults(file[0].RampType);

            Assert.IsType<ResultsMatrixCalculatorMercurySdt>(calculator);
            Assert.Equal(new[] { ThermalVariableConstants.SampleTempRawC }, defaults.GetVariables(0));
            Assert.Equal(new[] { ThermalVariableConstants.HeatFlowDeltaTUV }, defaults.GetVariables(2));
            Assert.True(calculator.GetGraphTextItem(ScalarIds.IsExothermDown).GetBool());
        }

        [Fact]
        public void OpeningTogglesHeatFlowOnlyWhenTheSampleFlagDisagreesWithTheRecords()
        {
            var file = Open();
            // Holds the first three heat flow values as first opened, for comparison after each
            // reopen.
            var heatFlow = file[0].Matrix.GetDoubles(VariableConstants.HeatFlow, 0, 3, true);
            // reopen sets the sample's exotherm flag, saves under a new name, reopens the file
            // from FullFileName and returns the same three values.
            Func<bool, double[]> reopen = down =>
            {
                ((SampleThermal)file.Sample).IsExothermDown = down;
                file.Save(Path.Combine(_folder, down + ".results"));
                return SdtHost.Program.OpenResults(file.FullFileName)[0].Matrix.GetDoubles(VariableConstants.HeatFlow, 0, 3, true);
            };

            Assert.Equal(heatFlow, reopen(true));
            // With the flag true the values return unchanged; with it false they come back
            // negated.
            Assert.Equal(heatFlow.Select(value => -value), reopen(false));
        }

        [Fact]
        public void KCellLineIsTheHeldCellConstant()
        {
            HoldKCell();

            // KCellLine joins the label and the held cell constant with a tab.
            Assert.Equal("Kcell\t1.05", SdtHost.Program.KCellLine(Open()));
        }

        [Fact]
        public void PrintoutShowsTheReferencePansOwnType()
        {
            var printout = Open("highres.test").Print();

            Assert.Contains("Sample Pan Type : Hermetic", printout);
            Assert.Contains("Reference Pan Type : None", printout);
        }

        [Fact]
        public void DisposeReleasesOnlyTheFilesOwnTestService()
        {
            var file = Open();
            // The clone carries every record but gets its own test service, so each side's
            // delegate can be checked on its own.
            var clone = (ResultsFileMercury)file.Clone();
            Assert.Equal(file.Records.Count, clone.Records.Count);
            var own = (SdtTestService)file.TestService;
            var clones = (SdtTestService)clone.TestService;

            // Disposing the clone clears only the clone's delegate; the original keeps its own
            // until it is disposed as well, which also sets its TestService to null.
            clone.Dispose();
            Assert.Null(clones.TriosPluginDelegate);
            Assert.NotNull(own.TriosPluginDelegate);
            file.Dispose();

            Assert.Null(own.TriosPluginDelegate);
            Assert.Null(file.TestService);
        }

        private ResultsFileMercury Open(string test = "sapphire.test")
        {
            // Every call writes to the same run.results, so a second Open in one test overwrites
            // the first file.
            var path = Path.Combine(_folder, "run.results");
            SdtHost.Program.RunTest(Data + test, Data + "sapphire.dat", path);
            return SdtHost.Program.OpenResults(path);
        }

        private void HoldKCell()
        {
            _device.Cortex.ApplyCalibration(new SDTCmdGetKCellCalibrationResponse { GUID = Guid.NewGuid(), TemperatureTableList = { new SdtEnthalpyTable { CellConstant = 1.05f } } });
        }

        private static string Value(List<string[]> rows, string key)
        {
            // ElementAtOrDefault tolerates rows shorter than three columns; First throws when no
            // row has the key, which fails the test.
            return rows.First(row => row.ElementAtOrDefault(2) == key)[1];
        }
    }
}
