// Stand-in for the suite's CalroVex.ThermalCommon.Calibration library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.ThermalCommon.Calibration
{
    public enum AutoCalResult
    {
    }

    public static class AutoCalStates
    {
    }

    public enum AutoCalSubMethod
    {
    }

    public enum RampType
    {
    }
}
