// Stand-in for the suite's CalroVex.ThermalCommon.Analysis library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.ThermalCommon.Analysis
{
    public static class SDTBaselineAnalysisVariables
    {
    }

    public static class SDTDualDeltaTAnalysisVariables
    {
    }

    public static class SDTDualWeightAnalysisVariables
    {
    }

    public static class SDTHeatFlowAnalysisVariables
    {
    }

    public static class SDTTempCalAnalysisVariables
    {
    }

    public static class SDTWeightCalAnalysisVariables
    {
    }

    public class Statistics
    {
    }

    public class TAMatrix
    {
    }
}
