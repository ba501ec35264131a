/*
 * Extends the Mercury segment factory with three SDT segment kinds: equilibrate, isothermal and
 * ramp. The supported-instance list appends them to whatever the base provides, and id-based
 * creation maps the matching SDT ids to new instances while passing every other id to the base
 * factory.
 */
using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public class SDTInstrumentItemSegmentFactory : CalroVex.InstrumentMercury.MercuryInstrumentItemSegmentFactory
    {
        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get
            {
                // The SDT segments are added to the list the base property returns, after the
                // base's own entries.
                var segments = base.SupportedSegmentInstances;
                segments.AddRange(new List<InstrumentItemSegment> { new MercuryEquilibrateSegment(), new MercuryIsothermalSegment(), new MercuryRampSegment() });
                return segments;
            }
        }

        /// <summary>
        /// Creates a concrete instance of segment based on uint index
        /// </summary>
        /// <param name="id">uint representing an InstrumentItemSegmentParameterIndex</param>
        /// <returns>Concrete subclass of segment</returns>
        public override InstrumentItemSegment CreateSegmentForId(uint id)
        {
            // Each matching case returns a fresh segment object, so callers never share an
            // instance between calls.
            switch (id)
            {
                case (uint)(CalorimetryDefinedSegmentTypes.SDT_EQUILIBRATE):
                    {
                        return new MercuryEquilibrateSegment();
                    }
                case (uint)(CalorimetryDefinedSegmentTypes.SDT_ISOTHERMAL):
                    {
                        return new MercuryIsothermalSegment();
                    }
                case (uint)(CalorimetryDefinedSegmentTypes.SDT_RAMP):
                    {
                        return new MercuryRampSegment();
                    }
                // Ids outside the three SDT cases are resolved by the base factory, which decides
                // their result.
                default:
                    return base.CreateSegmentForId(id);
            }
        }
    }
}
