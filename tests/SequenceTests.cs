using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class SequenceTests : IDisposable
    {
        private const string Status = "[Status] 10834: Auto calibration: ";
        private const string Failed = "[Warning] 10834: Auto calibration failed: ";
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/data/");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly TriosMercurySdtInstrument _instrument = SdtHost.Program.Start(new StringWriter());

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        // The shipped runs under each auto type, as one queue: the auto-cal of the type runs its transform and applies,
        // or warns. Control (joined with TempCalibration) passes the type check and lacks points; Low is refused.
        [Theory]
        [InlineData(MercuryProcedureType.AutoBaseline, "empty-pan", Status + "DTA Signal Setup completed successfully.", CalibrationTypes.Baseline, true)]
        [InlineData(MercuryProcedureType.AutoCalLowTempHeatFlow, "empty-pan sapphire", Status + "Heat Flow Calibration completed successfully.", CalibrationTypes.HeatFlow, true)]
        [InlineData(MercuryProcedureType.AutoCalHighTempHeatFlow, "weight-empty weight-run", Status + "Weight Calibration completed successfully.", CalibrationTypes.WeightCal, true)]
        [InlineData(MercuryProcedureType.AutoHeatCap, "sapphire", Status + "Heat Capacity Calibration completed successfully.", CalibrationTypes.RevCp, true)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControl, "empty-pan", Failed + "Chosen files data format issue", CalibrationTypes.Temperature, false)]
        [InlineData(MercuryProcedureType.AutoSDTTemperatureControlLow, "empty-pan", Failed + "Not valid analysis type", CalibrationTypes.Temperature, false)]
        public void EachAutoCalTypeCalibratesThroughItsTransformOrWarns(MercuryProcedureType type, string runs, string last, CalibrationTypes calibration, bool applied)
        {
            var notifications = Sequence(type, Guid.NewGuid(), runs);

            Assert.StartsWith(Status + "Analyzing", notifications.First());
            Assert.Equal(last, notifications.Last());
            var held = _instrument.TheMercuryInstrument.Cortex.GetCalibration(calibration);
            Assert.Equal(applied, held != null);
            Assert.Same(held, _instrument.CreateCalSummaryFromInstrument(calibration)?.InstrumentResponse);
        }

        // Two queues of one weight run each: an empty Guid gets no calibration; a new Guid a new auto-cal holding only its
        // own run (refused, the weight transform giving one run no reason); the same Guid the auto-cal that kept the
        // first run, so the pair calibrates.
        [Theory]
        [InlineData("", "", "")]
        [InlineData("a", "b", Failed + "Success")]
        [InlineData("a", "a", Status + "Weight Calibration completed successfully.")]
        public void TheGuidDecidesWhichAutoCalTakesTheTest(string first, string second, string last)
        {
            Func<string, Guid> guid = name => name == "" ? Guid.Empty : new Guid(name.PadLeft(32, '0'));
            Sequence(MercuryProcedureType.AutoCalHighTempHeatFlow, guid(first), "weight-empty");

            Assert.Equal(last, Sequence(MercuryProcedureType.AutoCalHighTempHeatFlow, guid(second), "weight-run").LastOrDefault() ?? "");
        }

        // A finished test the host gives no results file for: without a document-view application the calibration
        // stops after its first status; with one, it reports that there are no results.
        [Theory]
        [InlineData(true, "[Status] 10834: Auto Cal:Weight Calibration \"No results found!\"")]
        [InlineData(false, "[Debug] 0: MainApp as IDocViewApp is null! Not completing AutoCalibration")]
        public void WithoutResultsTheCalibrationStops(bool host, string last)
        {
            var test = SdtHost.Program.ReadTest(Data + "weight-empty.test");
            test.AutoCalibrationGuid = Guid.NewGuid();
            MainApp.App = host ? SdtHost.Program.App : null;
            MainAppNotify.Clear();

            _instrument.ContinueSequence(test);

            Assert.Equal(new[] { Status + "Analyzing Weight Calibration...", last }, MainAppNotify.Notifications);
        }

        // Runs the shipped test files (with a Script segment added) under the type and Guid as one queue.
        private List<string> Sequence(MercuryProcedureType type, Guid guid, string runs)
        {
            var names = runs.Split(' ');
            var tests = names.Select(name =>
            {
                var test = SdtHost.Program.ReadTest(Data + name + ".test");
                test.TestType = type;
                test.AutoCalibrationGuid = guid;
                test.Procedure.Segments.Add(new Segment(SegmentType.Script));
                return (ITest)test;
            }).ToList();
            return SdtHost.Program.RunSequence(tests, names.Select(name => Data + name + ".dat").ToList(), _folder);
        }
    }
}
