// Stand-in for the suite's CalroVex.MercuryCommonTestService.Enums library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonTestService.Enums
{
    public enum SegmentType
    {
    }
}
