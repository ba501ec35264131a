// Stand-in for the suite's CalroVex.MercuryCommonTestService.Model library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class RampSegment
    {
    }

    public class SegmentType1
    {
    }
}
