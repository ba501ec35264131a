// The example host: does the suite's part and no more. It installs the host stand-in, constructs the SDT instrument
// plug-in the way the suite does, prints what started, then reads one command a line until the input ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.Sys;
using CalroVex.Utils;

namespace SdtHost
{
    /// <summary>
    /// Marks a method of the program as the handler of a typed command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
        /// <summary>
        /// Names the command and says how it is typed.
        /// </summary>
        public CommandAttribute(string name, string usage)
        {
            Name = name;
            Usage = usage;
        }

        /// <summary>
        /// The word that starts the command.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The command with its arguments, as help shows it.
        /// </summary>
        public string Usage { get; }
    }

    /// <summary>
    /// The example host program. Each command is a method marked with <see cref="CommandAttribute"/> that takes the
    /// typed arguments and writes its output.
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// The host application stand-in.
        /// </summary>
        public static HostApp App { get; private set; }

        /// <summary>
        /// The instrument plug-in.
        /// </summary>
        public static TriosMercurySdtInstrument Instrument { get; private set; }

        /// <summary>
        /// Starts the host, then runs the commands typed on standard input until it ends.
        /// </summary>
        public static int Main(string[] args)
        {
            Start(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Execute(line, Console.Out);
            }
            return 0;
        }

        /// <summary>
        /// Installs the host stand-in as the application, constructs the instrument with it as UI handler, and writes
        /// what started: the registered transformations, the bootstrapper and the number of SDT signals known.
        /// </summary>
        public static TriosMercurySdtInstrument Start(TextWriter output)
        {
            App = new HostApp();
            MainApp.App = App;
            Instrument = new TriosMercurySdtInstrument(App, new INST_ACCESS());
            App.Instrument = Instrument;

            var types = AnalysisManager.Instance.TransformationTypes.ToList();
            output.WriteLine("Transformations registered: {0}", types.Count);
            foreach (var type in types)
            {
                output.WriteLine("  {0}", type);
            }
            output.WriteLine("Bootstrapper: {0}", BootstrapperSingleton.TheBootstrapper.GetType().FullName);
            output.WriteLine("SDT signals known: {0}", Instrument.TheSignalsService.Keys(MercuryInstrumentTypes.Sdt).Count());
            output.WriteLine("Type a command (help lists them).");
            return Instrument;
        }

        /// <summary>
        /// Runs one typed command line; an unknown command or a failure is written, not thrown.
        /// </summary>
        public static void Execute(string line, TextWriter output)
        {
            var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }

            MethodInfo command;
            if (!Commands.TryGetValue(words[0], out command))
            {
                output.WriteLine("Unknown command: {0} (help lists the commands)", words[0]);
                return;
            }

            try
            {
                command.Invoke(null, new object[] { words.Skip(1).ToArray(), output });
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine("Error: {0}", e.InnerException.Message);
            }
        }

        /// <summary>
        /// Lists the commands.
        /// </summary>
        [Command("help", "help")]
        public static void Help(string[] args, TextWriter output)
        {
            foreach (var command in Commands.Values.OrderBy(m => m.GetCustomAttribute<CommandAttribute>().Name))
            {
                output.WriteLine("  {0}", command.GetCustomAttribute<CommandAttribute>().Usage);
            }
        }

        private static readonly Dictionary<string, MethodInfo> Commands = typeof(Program)
            .GetMethods(BindingFlags.Public | BindingFlags.Static)
            .Where(m => m.GetCustomAttribute<CommandAttribute>() != null)
            .ToDictionary(m => m.GetCustomAttribute<CommandAttribute>().Name);
    }
}
