// Stand-in for the suite's CalroVex.InstrumentMercury library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercury
{
    public static class MercuryEventsIdsFactory
    {
    }

    public class MercuryInstrumentItemSegmentFactory
    {
        public virtual List<CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment> SupportedSegmentInstances { get { throw new NotImplementedException("STUBTODO"); } }
        public virtual CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment CreateSegmentForId(uint id) { throw new NotImplementedException("STUBTODO"); }
    }

    public class MercuryProcedure : CalroVex.InstrumentSupport.IMercuryProcedure
    {
    }

    public class MercurySetRealTimeSignalsCommand
    {
    }

    public class MercuryLogger
    {
    }

    public class MercuryProcedurePreamble
    {
    }
}
