// Stand-in for the suite's CalroVex.CommonComponents.Analysis.ThermalTransforms library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>The suite's three-run heat-capacity analysis. The plug-in only registers it, so the stand-in carries only its type; it accepts no files.</summary>
    public class HeatCapacityThreeRunsTransformation : ITransformation
    {
        /// <summary>The type name it is registered under.</summary>
        public const string TypeName = "HeatCapacityThreeRuns";

        /// <summary>The type name it is registered under.</summary>
        public string Type
        {
            get { return TypeName; }
        }

        /// <summary>Always false: the stand-in does not carry the analysis.</summary>
        public bool CanTransform(List<ResultsFile> results)
        {
            return false;
        }

        /// <summary>Makes no files: the stand-in does not carry the analysis.</summary>
        public List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            return new List<ResultsFile>();
        }
    }
}
