// The example's run commands: record a test's run into a results file and open a results file again.
using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySDTTestService;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Runs the test file's test on the instrument with the data file and saves the results file.</summary>
        [Command("run", "run <test file> <data file> <results file>")]
        public static void Run(string[] args, TextWriter output)
        {
            CheckArguments(args, 3, "run <test file> <data file> <results file>");
            var results = RunTest(args[0], args[1], args[2]);
            output.WriteLine("Recorded {0}: {1} records, {2} points", results.FullFileName, results.Records.Count, results[results.Count - 1].Matrix.PointCount);
        }

        /// <summary>Opens a results file and writes its test type, zones and scalars (the file's, then the summary's).</summary>
        [Command("open", "open <results file>")]
        public static void Open(string[] args, TextWriter output)
        {
            CheckArguments(args, 1, "open <results file>");
            var results = OpenResults(args[0]);
            output.WriteLine("Test type: {0}", results.TestObject.TestType);
            for (int i = 0; i < results.Count; i++)
            {
                output.WriteLine("Zone {0}: {1}, ramp type {2}, {3} points", i, results[i].ProcedureType, results[i].RampType, results[i].Matrix.PointCount);
            }
            foreach (var scalar in results.ScalarPool.MainBucket.Scalars.Concat(results.GetSummaryScalars().Scalars))
            {
                output.WriteLine("  {0} = {1}", ScalarName(scalar.Id), scalar.GetString());
            }
        }

        private static string ScalarName(Guid id)
        {
            var field = typeof(ThermalScalarIds).GetFields().Concat(typeof(ScalarIds).GetFields()).FirstOrDefault(f => id.Equals(f.GetValue(null)));
            return field == null ? id.ToString() : field.Name;
        }

        /// <summary>Reads an SDT test from a test file (SdtTest.WriteTo's lines) and runs it through the instrument's RunTest.</summary>
        public static ResultsFileMercury RunTest(string testFile, string dataFile, string resultsFile)
        {
            return Instrument.RunTest(ReadTest(testFile), dataFile, resultsFile);
        }

        /// <summary>Reads an SDT test from a test file (SdtTest.WriteTo's lines).</summary>
        public static SdtTest ReadTest(string testFile)
        {
            var test = new SdtTest(Instrument.TheTestService, Dispatcher.CurrentDispatcher, Instrument.TheUnitsService, Instrument.TheMercuryInstrument, Instrument.TheApplicationService, MercuryTestStatus.Scheduled);
            using (var reader = new StreamReader(testFile))
            {
                test.ReadFrom(reader);
            }
            return test;
        }

        /// <summary>Opens a results file as the suite does, through the host's document manager.</summary>
        public static ResultsFileMercury OpenResults(string resultsFile)
        {
            return (ResultsFileMercury)((IResultsDoc)App.LoadFileSynchronous(DocumentType.RESULTS, resultsFile)).Results;
        }

        private static void CheckArguments(string[] args, int count, string usage)
        {
            if (args.Length != count)
            {
                throw new ArgumentException("Usage: " + usage);
            }
        }
    }
}
