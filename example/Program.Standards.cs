// Commands of the experiment and calibration views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Sets the user level (and the current test's type and segments); returns ExtraSignalList.</summary>
        public static Dictionary<int, string> ExtraSignals(ApplicationUserLevel level, MercuryProcedureType? type = null, params SegmentType[] segments)
        {
            // The changes below are made on the test service's current test, so they remain after
            // the call returns.
            var test = Instrument.TheTestService.Current;
            // The user level is set on every call, whether or not a type is given.
            Instrument.TheApplicationService.UserLevel = level;
            if (type != null)
            {
                test.TestType = type.Value;
                // Clearing first leaves the procedure with exactly the given segment types, in
                // order; a type with no segments leaves it empty.
                test.Procedure.Segments.Clear();
                segments.ToList().ForEach(s => test.Procedure.Segments.Add(new Segment(s)));
            }
            return Instrument.ExtraSignalList(false);
        }

        /// <summary>GetTestList(), or with a mode GetTestList(mode, user level or Service).</summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> TestTypes(params string[] args)
        {
            // With no arguments, the parameterless overload is used. Otherwise the first argument
            // is the mode and the second, if present, the user level, which defaults to Service;
            // so TestTypes("x") means mode x at Service level.
            return args.Length == 0 ? Instrument.GetTestList()
                : Instrument.GetTestList(Parse<MercuryTestMode>(args[0]), Parse(args.Skip(1), ApplicationUserLevel.Service));
        }

        /// <summary>The Cp standards, and whether they came from the file.</summary>
        public static List<MercuryHeatCpStandard> CpStandards(out bool fromFile)
        {
            var standards = Instrument.GetHeatCpStandards();
            // fromFile is true when the list differs from DefaultHeatCpStandards in length, order,
            // or any element under the element type's default equality.
            fromFile = !standards.SequenceEqual(Instrument.DefaultHeatCpStandards);
            return standards;
        }

        /// <summary>Writes the extra signals.</summary>
        [Command("signals", "signals [user level] [test type [segment type...]]")]
        public static void Signals(string[] args, TextWriter output)
        {
            // The first argument is the user level, User if missing. The second, if present, is
            // the test type and the rest are segment types. For example, "Service HeatFlow Ramp"
            // gives Service, HeatFlow and [Ramp]; with a single argument the current test is left
            // unchanged.
            var signals = ExtraSignals(Parse(args, ApplicationUserLevel.User), args.Length > 1 ? Parse<MercuryProcedureType>(args[1]) : (MercuryProcedureType?)null,
                args.Skip(2).Select(Parse<SegmentType>).ToArray());
            // Prints the number of extra signals against all known signals, then each dictionary
            // entry in KeyValuePair's "[key, value]" form.
            output.WriteLine("{0} of {1}: {2}", signals.Count, Instrument.AllKnownSignals().Count, string.Join(", ", signals));
        }

        /// <summary>Sets the cortex's sampling mode.</summary>
        [Command("sampling", "sampling <Single|Dual>")]
        public static void Sampling(string[] args, TextWriter output)
        {
            ((SDTInstrument)Instrument.TheMercuryInstrument).Cortex.SamplingMode = Parse<SampleModeEnum>(args[0]);
        }

        /// <summary>Writes the test types with their names.</summary>
        [Command("tests", "tests [mode [user level]]")]
        public static void Tests(string[] args, TextWriter output)
        {
            // The same argument rules as TestTypes apply: none, a mode, or a mode and a user
            // level.
            foreach (var test in TestTypes(args))
            {
                output.WriteLine("  {0}: {1}", test.Key, Instrument.GetTestTypeName(test.Key));
            }
        }

        /// <summary>Writes the test modes.</summary>
        [Command("modes", "modes [user level]")]
        public static void Modes(string[] args, TextWriter output)
        {
            // The user level defaults to Service here, whereas the signals command defaults to
            // User.
            output.WriteLine("  " + string.Join(", ", Instrument.GetModeList(Parse(args, ApplicationUserLevel.Service))));
        }

        /// <summary>Writes the standards and heat flow types.</summary>
        [Command("standards", "standards")]
        public static void Standards(string[] args, TextWriter output)
        {
            foreach (var standard in Instrument.GetTemperatureStandardTable())
            {
                // Curie standards show only their temperature; the others add their enthalpy in
                // J/g.
                output.WriteLine("  {0}: {1} °C{2}", standard.UserName, standard.UserTemperature, standard.IsCurie ? " (Curie)" : ", " + standard.UserEnthalpy + " J/g");
            }
            bool fromFile;
            // fromFile describes the whole list, so every standard shows either the CpFile path or
            // "default".
            foreach (var standard in CpStandards(out fromFile))
            {
                output.WriteLine("  {0}: {1} values ({2})", standard.UserName, standard.UserCpValues.Count, fromFile ? CpFile : "default");
            }
            // Casts the integers 0 to 3 to MercuryHeatFlowType and prints their user strings.
            output.WriteLine("  " + string.Join(", ", Enumerable.Range(0, 4).Select(i => Instrument.HeatFlowEnumToUserString((MercuryHeatFlowType)i))));
        }

        /// <summary>Saves the Cp standards.</summary>
        [Command("save-standards", "save-standards")]
        public static void SaveStandards(string[] args, TextWriter output)
        {
            // The save reports only success or failure; the path shown is CpFile, worked out here.
            output.WriteLine(Instrument.SaveHeatCpStandardTableToFile() ? "Saved to " + CpFile : "Not saved");
        }

        /// <summary>Writes the tray, then a new pan.</summary>
        [Command("tray", "tray")]
        public static void Tray(string[] args, TextWriter output)
        {
            // One newly created pan is listed after the tray. Cast throws InvalidCastException if
            // any pan is not ITareablePan, whereas WriteState skips such pans.
            foreach (var pan in Instrument.TheTestService.Tray.Concat(new[] { Instrument.CreatePan() }).Cast<ITareablePan>())
            {
                output.WriteLine("  {0} {1} {2} {3} {4}", pan.PanNumber, pan.PanType, pan.SensorPosition, pan.TareState, pan.Tare);
            }
        }

        /// <summary>Resets the current test's sample.</summary>
        [Command("reset-sample", "reset-sample")]
        public static void ResetSample(string[] args, TextWriter output)
        {
            // The current test must be an ISdtTest, or the cast throws.
            var test = (ISdtTest)Instrument.TheTestService.Current;
            Instrument.ResetTestSampleInfo(test);
            // The fields are printed after the reset, so they show the reset values.
            output.WriteLine("Reference pan {0} {1} {2} mg, masses {3} {4}, B '{5}'", test.ReferencePanNumber, test.ReferencePan.PanType,
                test.ReferencePan.PanMass.DoubleValue, test.SampleMassCal.DoubleValue, test.ReferenceMassCal.DoubleValue, test.SampleBName);
        }

        private static string CpFile
        {
            // The path is built again on each read, from AllUsersInstrumentPath, a Misc folder and
            // HeatCpStandards.std.
            get { return Path.Combine(Instrument.TheApplicationService.AllUsersInstrumentPath, "Misc", "HeatCpStandards.std"); }
        }

        private static T Parse<T>(string text)
        {
            // Matching ignores case, and Enum.Parse also accepts a numeric string such as "1".
            // Unknown text throws ArgumentException.
            return (T)Enum.Parse(typeof(T), text, true);
        }

        private static ApplicationUserLevel Parse(IEnumerable<string> args, ApplicationUserLevel level)
        {
            // Only the first element is used; an empty sequence gives the fallback level.
            return args.Any() ? Parse<ApplicationUserLevel>(args.First()) : level;
        }
    }
}
