// Stand-in for the suite's CalroVex.Sys library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Sys
{
    public class INST_ACCESS
    {
    }

    public interface IUIHandler
    {
    }
}
