// Stand-in for the suite's CalroVex.Mercury.General.Transformations library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalroVex.Mercury.General.Transformations
{
    /// <summary>A calibration transformation an auto-calibration can run: it tells why it refused last.</summary>
    public interface IMercuryAutoCalSupportedTransformation
    {
        /// <summary>The outcome of the last check or transform.</summary>
        CalroVex.ThermalCommon.Calibration.AutoCalResult LastResult { get; }
    }

    /// <summary>A Mercury calibration transformation as an auto-calibration checks it.</summary>
    public interface IMercuryTransformationBase
    {
        /// <summary>True when the files can be transformed; the outcome is given in result.</summary>
        bool CanTransform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> files, out CalroVex.ThermalCommon.Calibration.AutoCalResult result);
    }

    /// <summary>The base of the Mercury calibration transformations: the common checks of the input files, the outcome of the last check (LastResult), and the metadata every analysis file gets.</summary>
    public abstract class MercuryTransformationBase : CalroVex.CommonComponents.Analysis.ITransformation, CalroVex.Mercury.General.Transformations.IMercuryTransformationBase, CalroVex.Mercury.General.Transformations.IMercuryAutoCalSupportedTransformation
    {
        private static readonly string[] CopiedMetadataKeys = { "procedureGUID", "serialNumber" };

        /// <summary>The transformation's type name (its key in the analysis manager).</summary>
        public abstract string Type { get; }

        /// <summary>The text added to the names of the files made.</summary>
        public abstract string FileNameModifier { get; }

        /// <summary>The transformation's name as the user sees it.</summary>
        public abstract string TransformationName { get; }

        /// <summary>The views the files made are shown in.</summary>
        public abstract CalroVex.CommonComponents.ResultsHandler.ResultsDocDefaultViews DefaultViews { get; }

        /// <summary>The outcome of the last check or transform.</summary>
        public CalroVex.ThermalCommon.Calibration.AutoCalResult LastResult { get; set; }

        /// <summary>True when the checks tell why they refuse in debug notifications.</summary>
        public bool CanTransformLoggingEnabled { get; set; }

        /// <summary>True when the zone exists and holds at least minPoints points.</summary>
        /// <param name="file">the file</param>
        /// <param name="zoneIndex">the zone's index</param>
        /// <param name="minPoints">the fewest points accepted</param>
        public static bool HasCalData(CalroVex.CommonComponents.ResultsHandler.ResultsFile file, int zoneIndex, int minPoints)
        {
            if (file == null || zoneIndex < 0 || zoneIndex >= file.Count)
            {
                return false;
            }

            var matrix = file[zoneIndex].Matrix;
            return matrix != null && matrix.PointCount >= minPoints;
        }

        /// <summary>True when the zone holds every variable; the name of each missing one (its Guid when the variable is not known) is added to missingVariables, one per line.</summary>
        /// <param name="file">the file</param>
        /// <param name="variables">the variables needed</param>
        /// <param name="zoneIndex">the zone's index</param>
        /// <param name="missingVariables">collects the missing variables' names</param>
        public static bool HasVariables(CalroVex.CommonComponents.ResultsHandler.ResultsFile file, List<Guid> variables, int zoneIndex, ref StringBuilder missingVariables)
        {
            if (missingVariables == null)
            {
                missingVariables = new StringBuilder();
            }

            if (file == null || zoneIndex < 0 || zoneIndex >= file.Count)
            {
                missingVariables.AppendLine("zone " + zoneIndex + " is missing");
                return false;
            }

            var matrix = file[zoneIndex].Matrix;
            var allFound = true;
            foreach (var variable in variables)
            {
                if (!matrix.ContainsVariable(variable))
                {
                    var known = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(variable);
                    missingVariables.AppendLine(known == null ? variable.ToString() : known.Name);
                    allFound = false;
                }
            }

            return allFound;
        }

        /// <summary>The base check: the list is there and not empty. Sets LastResult (Ok, or InsufficientData when refused).</summary>
        public virtual bool CanTransform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> results)
        {
            if (results == null || results.Count == 0 || results.Any(file => file == null))
            {
                LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.InsufficientData;
                return false;
            }

            LastResult = CalroVex.ThermalCommon.Calibration.AutoCalResult.Ok;
            return true;
        }

        /// <summary>True when the chosen zones of one file can be transformed: never in general.</summary>
        public virtual bool CanTransform(CalroVex.CommonComponents.ResultsHandler.ResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        /// <summary>Runs CanTransform(files) and gives its LastResult.</summary>
        public bool CanTransform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> files, out CalroVex.ThermalCommon.Calibration.AutoCalResult result)
        {
            var possible = CanTransform(files);
            result = LastResult;
            return possible;
        }

        /// <summary>Makes the analysis files from the input files.</summary>
        public abstract List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> Transform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> results, out int baseFileIndex);

        /// <summary>Sets the calibration summaries of an analysis file; false when one cannot be made.</summary>
        public abstract bool SetAnalysisSummarries(CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis file, CalroVex.Mercury.General.TriosMercuryCommonInstrument instrument);

        /// <summary>Gives the analysis file what every analysis has: the first input file's "procedureGUID" and "serialNumber" metadata, and the tests of the Mercury input files (under ResultsFileMercuryCalAnalysis.SourceTestsKey in MetadataEx).</summary>
        public virtual void SetAnalysisScalarsAndMeta(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> inputFiles, CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis analysisFile)
        {
            var inputMetadata = inputFiles[0].Metadata;
            foreach (var key in CopiedMetadataKeys)
            {
                string value;
                if (inputMetadata.TryGetValue(key, out value))
                {
                    analysisFile.Metadata[key] = value;
                }
            }

            analysisFile.MetadataEx[CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis.SourceTestsKey] = inputFiles
                .OfType<CalroVex.Mercury.General.ResultsFileMercury>()
                .Where(file => file.TestObject != null)
                .Select(file => file.TestObject)
                .ToList();
        }

        /// <summary>The serial number of the instrument the analysis comes from, for the analysis file's name: its "serialNumber" metadata, or "Unknown" when it has none.</summary>
        protected string GetSerialNumber(CalroVex.CommonComponents.ResultsHandler.ResultsFile analysisFile)
        {
            string serialNumber;
            return analysisFile.Metadata.TryGetValue("serialNumber", out serialNumber) && !string.IsNullOrEmpty(serialNumber)
                ? serialNumber
                : CalroVex.ThermalResources.Properties.Resources.Unknown;
        }
    }
}
