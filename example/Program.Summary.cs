// The example's summary command: a calibration summary from the instrument or from an analysis file, saved and read back.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Prints the instrument's summary of the type (or the one made from the analysis file), then saves it, reads it back and prints the read one.</summary>
        [Command("summary", "summary <calibration type> [analysis file]")]
        public static void Summary(string[] args, TextWriter output)
        {
            if (args.Length == 0 || args.Length > 2)
            {
                throw new ArgumentException("Usage: summary <calibration type> [analysis file]");
            }
            var type = (CalibrationTypes)Enum.Parse(typeof(CalibrationTypes), args[0], true);
            var summary = Summary(type, args.Length > 1 ? args[1] : null);
            if (summary == null || summary.InstrumentResponse == null)
            {
                output.WriteLine("No {0} summary{1}.", args[0], summary == null ? "" : " response");
                return;
            }
            output.WriteLine(Describe(summary));
            var read = SaveAndRead(type, summary);
            output.WriteLine("Read back: {0}", read == null ? "refused" : Describe(read));
        }

        /// <summary>The instrument's summary of the type, or the one made from the analysis file: the open document of that path (as `analyze` left it), else the file loaded.</summary>
        public static ICalibrationSummaryBase Summary(CalibrationTypes type, string analysisFile = null)
        {
            if (analysisFile == null)
            {
                return Instrument.CreateCalSummaryFromInstrument(type);
            }
            var path = Path.GetFullPath(analysisFile);
            var doc = App.DocumentManager.Documents.OfType<ResultsDoc>().LastOrDefault(d => d.Results.FullFileName != null && Path.GetFullPath(d.Results.FullFileName) == path);
            return Instrument.CreateSpecificCalSummary(type, (doc ?? (ResultsDoc)App.LoadFileSynchronous(DocumentType.RESULTS, path)).Results);
        }

        /// <summary>Saves the summary (FastWrite) and reads it back through ReadDerivedCalSummary; null when refused.</summary>
        public static ICalibrationSummaryBase SaveAndRead(CalibrationTypes type, ICalibrationSummaryBase summary)
        {
            using (var stream = new MemoryStream())
            {
                ((IVeryFastSerializable)summary).FastWrite(new BinaryWriter(stream), null);
                stream.Position = 0;
                return Instrument.ReadDerivedCalSummary(type, new BinaryReader(stream));
            }
        }

        /// <summary>The summary's class and public values (response, standards, rows), sources as file paths.</summary>
        public static string Describe(ICalibrationSummaryBase summary)
        {
            var sources = ((CalibrationSummaryBase)summary).SourceFiles.Select(test => test.AbsoluteFilePath).Concat(((CalibrationSummaryBase)summary).SourceFilePaths);
            return summary.GetType().Name + "\n  " + Values(summary, "\n  ") + "\n  Sources=[" + string.Join("; ", sources) + "]";
        }

        private static string Values(object item, string separator = " ")
        {
            return string.Join(separator, item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && !p.Name.StartsWith("Source") && p.PropertyType != typeof(object))
                .Select(p => p.Name + "=" + Value(p.GetValue(item))));
        }

        private static string Value(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return text;
                case DateTime time:
                    return time.ToString("o");
                case IEnumerable list:
                    return "[" + string.Join("; ", list.Cast<object>().Select(Value)) + "]";
                case float number:
                    return number.ToString("R", CultureInfo.InvariantCulture);
                default:
                    return value.GetType().IsPrimitive || value is Enum || value is Guid ? Convert.ToString(value, CultureInfo.InvariantCulture) : "{" + Values(value) + "}";
            }
        }
    }
}
