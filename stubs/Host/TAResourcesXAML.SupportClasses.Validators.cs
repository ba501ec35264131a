// Stand-in for the suite's CalroVex.TAResourcesXAML.SupportClasses.Validators library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.TAResourcesXAML.SupportClasses.Validators
{
    public interface IValidatableProperty
    {
    }
}
