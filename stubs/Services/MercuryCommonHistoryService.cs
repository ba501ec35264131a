// Stand-in for the suite's CalroVex.MercuryCommonHistoryService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonHistoryService
{
    public enum Actions
    {
    }

    public class Record
    {
    }
}
