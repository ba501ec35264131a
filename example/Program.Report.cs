// Example commands for a results file's report sections, graph defaults, printout and K-cell export (issue 5).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Writes a results file's report sections (headers marked "=="), each zone's graph defaults and exotherm direction; clones the file and disposes the clone (the document stays open).</summary>
        [Command("report", "report <results file>")]
        public static void Report(string[] args, TextWriter output)
        {
            CheckArguments(args, 1, "report <results file>");
            var results = OpenResults(args[0]);
            foreach (var section in ReportSections(results))
            {
                output.WriteLine("[{0}]", section.Key);
                foreach (var row in section.Value)
                {
                    output.WriteLine(row.Length > 3 && row[3] == "H" ? "  == {0} ({2})" : "  {0}: {1} ({2})", row[0], row[1], row.ElementAtOrDefault(2));
                }
            }
            for (int i = 0; i < results.Count; i++)
            {
                var calculator = results.CreateCalculator(results[i].Matrix);
                var defaults = calculator.GetGraphAxisDefaults(results[i].RampType);
                output.WriteLine("Zone {0} graph ({1}): axis 0 [{2}], axis 2 [{3}], exotherm down: {4}", i, calculator.GetType().Name,
                    string.Join(", ", defaults.GetVariables(0).Select(HostApp.VariableLabel)), string.Join(", ", defaults.GetVariables(2).Select(HostApp.VariableLabel)),
                    calculator.GetGraphTextItem(ScalarIds.IsExothermDown).GetString());
            }
            using (var copy = (ResultsFileMercury)results.Clone())
            {
                output.WriteLine("Clone: {0}, {1} records, {2} zones", copy.GetType().Name, copy.Records.Count, copy.Count);
            }
        }

        /// <summary>The report sections of a results file from its GET records, as the suite's results view asks for them.</summary>
        public static Dictionary<string, List<string[]>> ReportSections(ResultsFileMercury results)
        {
            var gets = results.Records.OfType<MercuryGetRecord>().ToList();
            return new Dictionary<string, List<string[]>>
            {
                { "Procedure", results.GetProcedureParameters(gets).ToList() },
                { "Signals", results.GetLocalizedSignalsList(gets).ToList() },
                { "Configuration", results.GetConfigurationParameters(gets).ToList() },
                { "Versions", results.GetVersionParameters(gets).ToList() },
                { "Calibrations", results.GetCalibrationLog(gets).ToList() }
            };
        }

        /// <summary>Writes the printout of a results file.</summary>
        [Command("print", "print <results file>")]
        public static void Print(string[] args, TextWriter output)
        {
            CheckArguments(args, 1, "print <results file>");
            output.Write(OpenResults(args[0]).Print());
        }

        /// <summary>Writes the K-cell line of a results file, as the suite's export does.</summary>
        [Command("kcell", "kcell <results file>")]
        public static void KCell(string[] args, TextWriter output)
        {
            CheckArguments(args, 1, "kcell <results file>");
            output.WriteLine(KCellLine(OpenResults(args[0])) ?? "No K-cell calibration in the file.");
        }

        /// <summary>The line WriteKCell writes for the file (through IThermalKCellResults), or null when it writes none.</summary>
        public static string KCellLine(ResultsFileMercury results)
        {
            var writer = new StringWriter();
            ((IThermalKCellResults)results).WriteKCell(writer, (SampleThermal)results.Sample);
            return writer.ToString().Length == 0 ? null : writer.ToString().TrimEnd();
        }

        /// <summary>Makes the instrument hold a K-cell (points °C:constant) or dual delta T (°C:A µV:B µV) calibration, applied now.</summary>
        [Command("hold", "hold <kcell|dualdeltat> <point>...")]
        public static void Hold(string[] args, TextWriter output)
        {
            var points = args.Skip(1).Select(p => p.Split(':').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToList();
            MercuryResponse calibration;
            if (args[0] == "kcell")
            {
                calibration = new SDTCmdGetKCellCalibrationResponse { TemperatureTableList = points.Select(p => new SdtEnthalpyTable { Temperature = p[0], CellConstant = p[1] }).ToList() };
            }
            else
            {
                calibration = new SDTCmdGetDualDeltaTCalibrationResponse { DualDeltaTList = points.Select(p => new SDTDualDeltaTPoints { Temperature = p[0], SampleDeltaT = p[1], ReferenceDeltaT = p[2] }).ToList() };
            }
            calibration.GUID = Guid.NewGuid();
            calibration.TimeApplied = DateTime.Now;
            ((CalroVex.InstrumentMercurySdt.SDTInstrument)Instrument.TheMercuryInstrument).Cortex.ApplyCalibration(calibration);
            output.WriteLine("Held: {0} with {1} points", calibration.CalibrationType, points.Count);
        }
    }
}
