// The example's sequence command: runs tests one after another as one automatic calibration, as the suite's execution
// service runs a calibration's queue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Runs the tests with their data files under one new AutoCalibrationGuid; writes the notifications raised and each calibration the instrument then holds anew, with its summary.</summary>
        [Command("sequence", "sequence <test file> <data file>...")]
        public static void Sequence(string[] args, TextWriter output)
        {
            if (args.Length == 0 || args.Length % 2 != 0)
            {
                throw new ArgumentException("Usage: sequence <test file> <data file>...");
            }
            var guid = Guid.NewGuid();
            var tests = args.Where((arg, i) => i % 2 == 0).Select(file => (ITest)ReadTest(file)).ToList();
            tests.ForEach(test => test.AutoCalibrationGuid = guid);
            var cortex = Instrument.TheMercuryInstrument.Cortex;
            var types = Enum.GetValues(typeof(CalibrationTypes)).Cast<CalibrationTypes>().Distinct().ToList();
            var before = types.Select(cortex.GetCalibration).ToList();
            var folder = Path.Combine(Path.GetTempPath(), "SdtSequence-" + guid.ToString("N"));

            output.WriteLine("Sequence {0}, results in {1}", guid, folder);
            output.WriteLine("Notifications raised:");
            RunSequence(tests, args.Where((arg, i) => i % 2 == 1).ToList(), folder).ForEach(line => output.WriteLine("  " + line));
            for (int i = 0; i < types.Count; i++)
            {
                var calibration = cortex.GetCalibration(types[i]);
                if (calibration != before[i])
                {
                    var summary = Instrument.CreateCalSummaryFromInstrument(types[i]);
                    output.WriteLine("Holds {0}: summary {1}", calibration.GetType().Name, summary == null ? "none" : summary.GetType().Name);
                }
            }
        }

        /// <summary>Has the instrument run the tests as one queue (results files in the folder); the notifications raised meanwhile.</summary>
        public static List<string> RunSequence(IList<ITest> tests, IList<string> dataFiles, string folder)
        {
            Directory.CreateDirectory(folder);
            MainAppNotify.Clear();
            Instrument.RunSequence(tests, dataFiles, dataFiles.Select((file, i) => Path.Combine(folder, i + "-" + Path.GetFileNameWithoutExtension(file) + ".results")).ToList());
            return MainAppNotify.Notifications;
        }
    }
}
