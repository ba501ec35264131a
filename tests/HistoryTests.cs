/*
 * Tests three things. How Program.SendHistory places saved SDT results files into the test
 * service's queues, with Console input answering its prompt. How Program.Import turns a
 * tab-separated file into one results document. How a results file rebuilds its procedure from a
 * binary record through the SDT segment factory. The saved runs are completed heat-flow tests with
 * a 10 mg sample. Tests that inspect queues or documents start the host first and read its
 * services afterwards.
 */
using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    /// <summary>
    /// Files are written under fixed names in the temp folder and are overwritten by later runs.
    /// </summary>
    public class HistoryTests
    {
        /// <summary>
        /// The test is built with null services, as a completed heat-flow test. Its sample mass of
        /// 10 shows later whether the sample was kept. Saving under the same name replaces the
        /// earlier file.
        /// </summary>
        private static string SaveRun(string name)
        {
            var test = new SdtTest(null, null, null, null, null, MercuryTestStatus.Completed) { TestType = MercuryProcedureType.HeatFlow };
            test.SampleMassCal.DoubleValue = 10;
            var path = Path.Combine(Path.GetTempPath(), name + ".sdt");
            new ResultsFileMercurySDT { TestObject = test }.Save(path);
            return path;
        }

        /// <summary>
        /// The answer is supplied through Console.In. Console.Out is pointed at the same writer
        /// SendHistory writes to, so the prompt and the messages end up in one string. Out is set
        /// back before that string is returned.
        /// </summary>
        private static string Send(Actions action, string answer, params string[] files)
        {
            var console = Console.Out;
            var dialog = new StringWriter();
            Console.SetIn(new StringReader(answer));
            Console.SetOut(dialog);
            SdtHost.Program.SendHistory(action, files, dialog);
            Console.SetOut(console);
            return dialog.ToString();
        }

        [Fact]
        public void SendToRunTestQueuesEachFilesTestAndYesGoesToExperiments()
        {
            var service = SdtHost.Program.Start(new StringWriter()).TheTestService;

            // Answering "y" to the prompt accepts it.
            var dialog = Send(Actions.SendToRunTest, "y", SaveRun("a"), SaveRun("b"));

            // The prompt uses the plural form for two files.
            Assert.Contains("Send 2 procedures to the running queue?", dialog);
            Assert.Equal(new[] { MercuryProcedureType.HeatFlow, MercuryProcedureType.HeatFlow }, service.Scheduled.Select(t => t.TestType).ToArray());
            // Both tests are queued in file order, and the last one queued becomes the current
            // test.
            Assert.Same(service.Scheduled[1], service.Current);
            Assert.Equal("Experiments", SdtHost.Program.App.CurrentContext);
        }

        /// <summary>
        /// The columns are: the action, the expected scheduled count, the expected completed count,
        /// and the sample mass; −1 means neither queue holds a test.
        /// </summary>
        [Theory]
        [InlineData(Actions.InsertToRunTest, 1, 0, 0)]
        [InlineData(Actions.SendToRunTest, 1, 0, 10)]
        [InlineData(Actions.InsertToDesignView, 0, 1, 0)]
        [InlineData(Actions.SendToDesignView, 0, 1, 10)]
        [InlineData(Actions.Open, 0, 0, -1)]
        public void EachActionGoesToItsQueueAndOnlySendKeepsTheSample(Actions action, int scheduled, int completed, double sampleMass)
        {
            var service = SdtHost.Program.Start(new StringWriter()).TheTestService;

            // Answering "n" keeps the context from switching to Experiments.
            var dialog = Send(action, "n", SaveRun("one"));

            Assert.Equal(scheduled, service.Scheduled.Count);
            Assert.Equal(completed, service.Completed.Count);
            // DefaultIfEmpty gives −1 when both queues are empty, and Single fails if more than
            // one test landed. The Insert actions expect the mass reset to 0.
            Assert.Equal(sampleMass, service.Scheduled.Concat(service.Completed).Select(t => ((ISdtTest)t).SampleMassCal.DoubleValue).DefaultIfEmpty(-1).Single());
            // Every action except Open shows the prompt.
            Assert.Equal(action != Actions.Open, dialog.Contains("Send 1 procedure to the"));
            // Each action opens exactly one document.
            Assert.Single(SdtHost.Program.App.DocumentManager.Documents);
            Assert.Equal("", SdtHost.Program.App.CurrentContext);
        }

        [Fact]
        public void ImportFillsOneZoneOfTheAllowedColumns()
        {
            SdtHost.Program.Start(new StringWriter());
            var output = new StringWriter();
            var path = Path.GetTempFileName();
            // The header uses the host's variable labels so that Import can match the two columns;
            // two data rows follow.
            File.WriteAllText(path, HostApp.VariableLabel(VariableConstants.Temperature) + "\t" + HostApp.VariableLabel(ThermalVariableConstants.Weight) + "\n30\t10.5\n40\t10.25\n");

            SdtHost.Program.Import(new[] { path }, output);

            // The import yields exactly one results document, and its first zone is checked below.
            var zone = SdtHost.Program.App.DocumentManager.Documents.Cast<ResultsDoc>().Single().Results[0];
            Assert.Equal(ProcedureType.TemperatureRampIsothermHold, zone.ProcedureType);
            Assert.Equal(new[] { VariableConstants.Temperature, ThermalVariableConstants.Weight }, zone.Matrix.Variables);
            // Row 1, the second data row, keeps its weight of 10.25 exactly.
            Assert.Equal(10.25, zone.Matrix.GetDouble(ThermalVariableConstants.Weight, 1));
            Assert.Contains("ramp type 1 (Ramp)", output.ToString());
        }

        [Fact]
        public void TheResultsFileReadsItsProcedureWithTheSdtSegments()
        {
            var file = new ResultsFileMercurySDT();
            // The factory comes from the results file, so the segments added below are the ones it
            // knows how to read back.
            var factory = file.GetDerivedSegmentFactory();
            var procedure = new SDTCmdSetProcedureAction();
            procedure.Segments.AddRange(factory.SupportedSegmentInstances);

            // The procedure's binary form is added as a record under this fixed id, and the file
            // reads its procedure from that record.
            file.AddRecord(new MercuryGetRecord(0x03000000, procedure.ToBinary(0)));

            Assert.IsType<MercuryIsothermalSegment>(factory.CreateSegmentForId(1));
            // The procedure read back holds an equilibrate, an isothermal and a ramp segment, in
            // that order.
            Assert.Equal(new[] { typeof(MercuryEquilibrateSegment), typeof(MercuryIsothermalSegment), typeof(MercuryRampSegment) }, ((MercuryProcedure)file.InstrumentLayerProcedure).Segments.Select(segment => segment.GetType()));
        }
    }
}
