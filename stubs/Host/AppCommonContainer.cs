// Stand-in for the suite's CalroVex.AppCommonContainer library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.AppCommonContainer
{
    public static class BootstrapperSingleton
    {
    }
}
