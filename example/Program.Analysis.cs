// The example's analysis command: runs a calibration transformation on results files as the suite's analysis command does.
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.Utils;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>Runs the transformation on the results files and writes its refusal, or the analysis file's zones, scalars and summaries.</summary>
        [Command("analyze", "analyze <Baseline|HeatFlow|Weight|TempCal|HeatCap> <results file>...")]
        public static void Analyze(string[] args, TextWriter output)
        {
            if (args.Length < 2)
            {
                throw new System.ArgumentException("Usage: analyze <Baseline|HeatFlow|Weight|TempCal|HeatCap> <results file>...");
            }
            var analysis = Analyze(args[0], args.Skip(1).ToArray());
            if (analysis == null)
            {
                output.WriteLine("Refused: {0}", ((IMercuryAutoCalSupportedTransformation)AnalysisManager.Instance.GetTransformation(TransformationType(args[0].Split('#')[0]))).LastResult);
                return;
            }
            output.WriteLine("Saved {0}", analysis.FullFileName);
            for (int i = 0; i < analysis.Count; i++)
            {
                output.WriteLine("Zone {0}: {1}, ramp type {2}, {3} points", i, analysis[i].Name, analysis[i].RampType, analysis[i].Matrix.PointCount);
            }
            foreach (var scalar in analysis.ScalarPool.MainBucket.Scalars)
            {
                output.WriteLine("  {0} = {1}", ScalarName(scalar.Id), scalar.GetString());
            }
            foreach (var summary in analysis.AnalysisSummaries ?? Enumerable.Empty<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase>())
            {
                output.WriteLine("Summary: {0} ({1})", summary.GetType().Name, summary.InstrumentResponse == null ? "no response" : summary.InstrumentResponse.GetType().Name);
            }
        }

        /// <summary>Opens the results files and has the host's document manager run the transformation (a MercurySdtTransformationTypes field name or a type) on them; the analysis file saved, or null when refused.</summary>
        public static ResultsFileMercuryCalAnalysis Analyze(string type, params string[] resultsFiles)
        {
            var docs = resultsFiles.Select(file => (IAppDoc)App.LoadFileSynchronous(DocumentType.RESULTS, file)).ToList();
            var analyses = App.DocumentManager.Transform(docs, TransformationType(type));
            return analyses.Count == 0 ? null : (ResultsFileMercuryCalAnalysis)((ResultsDoc)analyses[0]).Results;
        }

        private static string TransformationType(string name)
        {
            var type = name.Split('#')[0];
            return (typeof(MercurySdtTransformationTypes).GetField(type)?.GetValue(null) as string ?? type) + name.Substring(type.Length);
        }
    }
}
