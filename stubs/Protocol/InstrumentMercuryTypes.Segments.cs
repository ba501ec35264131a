// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Segments library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Segments
{
    public abstract class InstrumentItemSegment
    {
    }

    public enum CalorimetryDefinedSegmentTypes
    {
    }

    public class MercuryEquilibrateSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
    }

    public class MercuryIsothermalSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
    }

    public class MercuryRampSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
    }
}
