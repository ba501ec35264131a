// Stand-in for the suite's CalroVex.MercuryCommonSignalsService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonSignalsService
{
    public interface ISignalsService
    {
    }

    public interface IMercuryVariable
    {
    }
}
