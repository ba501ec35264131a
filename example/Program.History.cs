// Example commands for the history view's actions, the test queues, data import and procedure segments (issue 10).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Does a history view action on results files; the dialog reads the answer typed next.</summary>
        [Command("history", "history <action> <results file>...")]
        public static void History(string[] args, TextWriter output)
        {
            SendHistory((Actions)Enum.Parse(typeof(Actions), args[0], true), args.Skip(1), output);
        }

        /// <summary>Passes the action on the files to the instrument as the history view does; writes the queues and context.</summary>
        public static void SendHistory(Actions action, IEnumerable<string> files, TextWriter output)
        {
            Instrument.TheHistoryService_HistoryEvent(action, files.Select(f => new Record(Path.GetFullPath(f))).ToList());
            Queue(null, output);
            output.WriteLine("Documents open: {0}, context: {1}", App.DocumentManager.Documents.Count, App.CurrentContext);
        }

        /// <summary>Lists the queued tests.</summary>
        [Command("queue", "queue")]
        public static void Queue(string[] args, TextWriter output)
        {
            var service = Instrument.TheTestService;
            foreach (ISdtTest test in service.Scheduled.Concat(service.Completed))
            {
                output.WriteLine("  {0} {1}: sample {2} mg, reference pan {3}", test.Status, test.TestType, test.SampleMassCal.DoubleValue, test.ReferencePanNumber);
            }
            output.WriteLine("Scheduled: {0}, Completed: {1}", service.Scheduled.Count, service.Completed.Count);
        }

        /// <summary>Imports a text file of columns through the host; writes the file's zone.</summary>
        [Command("import", "import <text file>")]
        public static void Import(string[] args, TextWriter output)
        {
            var file = App.ImportDataFile(args[0]);
            var zone = file[0];
            var rampName = typeof(RampType_Used).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == zone.RampType);
            output.WriteLine("{0} ({1}): {2} zone, {3} points", file.GetType().Name, file.InstrumentType, file.Count, zone.Matrix.PointCount);
            output.WriteLine("Zone 0: procedure type {0}, ramp type {1} ({2})", zone.ProcedureType, zone.RampType, rampName == null ? "?" : rampName.Name);
            output.WriteLine("Variables: {0}", string.Join(", ", zone.Matrix.Variables.Select(HostApp.VariableLabel)));
        }

        /// <summary>Lists the SDT factory's segments and the segment each id gives; reads a procedure of them through a results file.</summary>
        [Command("segments", "segments")]
        public static void Segments(string[] args, TextWriter output)
        {
            var file = new ResultsFileMercurySDT();
            var factory = file.GetDerivedSegmentFactory();
            output.WriteLine("Supported: {0}", string.Join(", ", factory.SupportedSegmentInstances.Select(s => s.GetType().Name)));
            foreach (uint id in new uint[] { 0, 1, 2, 99 })
            {
                var segment = factory.CreateSegmentForId(id);
                output.WriteLine("  id {0} ({1}): {2}", id, (CalorimetryDefinedSegmentTypes)id, segment == null ? "none (base factory)" : segment.GetType().Name);
            }

            var procedure = new SDTCmdSetProcedureAction();
            procedure.Segments.AddRange(factory.SupportedSegmentInstances);
            file.AddRecord(new MercuryGetRecord(0x03000000, procedure.ToBinary(0)));
            output.WriteLine("Read by the results file: {0}", string.Join(", ", ((MercuryProcedure)file.InstrumentLayerProcedure).Segments.Select(s => s.GetType().Name)));
        }
    }
}
