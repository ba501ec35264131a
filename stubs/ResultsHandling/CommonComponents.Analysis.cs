// Stand-in for the suite's CalroVex.CommonComponents.Analysis library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisManager
    {
    }
}
