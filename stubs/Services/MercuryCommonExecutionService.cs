// Stand-in for the suite's CalroVex.MercuryCommonExecutionService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonExecutionService
{
    public interface IExecutionService
    {
    }
}
