// Stand-in for the suite's CalroVex.CommonComponents.Analysis.ThermalTransforms library (not in this repository): only the members the plug-in uses.

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>The suite's three-run heat-capacity analysis. The plug-in only registers it, so the stand-in carries only its type.</summary>
    public class HeatCapacityThreeRunsTransformation : ITransformation
    {
        /// <summary>The type name it is registered under.</summary>
        public const string TypeName = "HeatCapacityThreeRuns";

        /// <summary>The type name it is registered under.</summary>
        public string Type
        {
            get { return TypeName; }
        }
    }
}
