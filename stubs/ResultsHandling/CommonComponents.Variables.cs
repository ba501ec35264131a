// Stand-in for the suite's CalroVex.CommonComponents.Variables library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
    public interface IVariablesApp
    {
    }

    public class VariablesManager
    {
    }

    public class Variable
    {
    }

    public static class VariableConstants
    {
    }
}
