// Stand-in for the suite's CalroVex.CommonComponents.Analysis.MercuryDataTransforms library (not in this repository): only the members the plug-in uses.

namespace CalroVex.CommonComponents.Analysis.MercuryDataTransforms
{
    /// <summary>The suite's analysis that adds a TGA temperature signal. The plug-in only registers it, so the stand-in carries only its type.</summary>
    public class AddTGATemperatureTransformation : ITransformation
    {
        /// <summary>The type name it is registered under.</summary>
        public const string TypeName = "AddTGATemperature";

        /// <summary>The type name it is registered under.</summary>
        public string Type
        {
            get { return TypeName; }
        }
    }
}
