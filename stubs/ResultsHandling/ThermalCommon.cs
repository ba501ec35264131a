// Stand-in for the suite's CalroVex.ThermalCommon library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.ThermalCommon
{
    public interface IThermalKCellResults
    {
    }

    public class ResultsMatrixCalculatorThermal : CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator
    {
        public ResultsMatrixCalculatorThermal(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix)
            : base(matrix)
        {
        }
    }

    public class SampleThermal : CalroVex.CommonComponents.ResultsHandler.Sample
    {
    }

    public class ThermalCommonVariablesLoader
    {
    }

    public class ThermalScalarIds
    {
    }

    public static class ThermalUtils
    {
    }

    public static class ThermalVariableConstants
    {
    }
}
