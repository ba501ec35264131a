// Stand-in for the suite's CalroVex.TAResourcesXAML.SupportClasses.Validators library (not in this repository): only the members the plug-in uses.

namespace CalroVex.TAResourcesXAML.SupportClasses.Validators
{
    /// <summary>A property whose value the user interface validates.</summary>
    public interface IValidatableProperty
    {
        /// <summary>The property's value.</summary>
        object Value { get; }
    }
}
