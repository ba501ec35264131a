// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Segments library (not in this repository): only the members the plug-in uses.
// A segment's bytes are its values in order (little-endian floats); the procedure writes its id before them.
using System.IO;

namespace CalroVex.InstrumentMercuryTypes.Segments
{
    /// <summary>A segment of an instrument procedure: its id and its values.</summary>
    public abstract class InstrumentItemSegment : CalroVex.InstrumentSupport.InstrumentItemBase
    {
        /// <summary>The segment's id, the value a segment factory creates it for.</summary>
        public abstract uint SegmentId { get; }
    }

    /// <summary>Ids of the calorimetry segments.</summary>
    public enum CalorimetryDefinedSegmentTypes
    {
        SDT_EQUILIBRATE = 0,
        SDT_ISOTHERMAL,
        SDT_RAMP
    }

    /// <summary>Equilibrate at a temperature.</summary>
    public class MercuryEquilibrateSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
        /// <summary>SDT_EQUILIBRATE.</summary>
        public override uint SegmentId
        {
            get { return (uint)CalorimetryDefinedSegmentTypes.SDT_EQUILIBRATE; }
        }

        /// <summary>The temperature to equilibrate at, in °C.</summary>
        public float Temperature { get; set; }

        /// <summary>Writes Temperature.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(Temperature);
        }

        /// <summary>Reads Temperature.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Temperature = reader.ReadSingle();
        }
    }

    /// <summary>Hold the temperature for a time.</summary>
    public class MercuryIsothermalSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
        /// <summary>SDT_ISOTHERMAL.</summary>
        public override uint SegmentId
        {
            get { return (uint)CalorimetryDefinedSegmentTypes.SDT_ISOTHERMAL; }
        }

        /// <summary>How long to hold, in minutes.</summary>
        public float Duration { get; set; }

        /// <summary>Writes Duration.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(Duration);
        }

        /// <summary>Reads Duration.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Duration = reader.ReadSingle();
        }
    }

    /// <summary>Ramp at a rate to a final temperature.</summary>
    public class MercuryRampSegment : CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment
    {
        /// <summary>SDT_RAMP.</summary>
        public override uint SegmentId
        {
            get { return (uint)CalorimetryDefinedSegmentTypes.SDT_RAMP; }
        }

        /// <summary>The heating rate, in °C/min.</summary>
        public float Rate { get; set; }

        /// <summary>The temperature the ramp ends at, in °C.</summary>
        public float FinalTemperature { get; set; }

        /// <summary>Writes Rate, FinalTemperature.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(Rate);
            writer.Write(FinalTemperature);
        }

        /// <summary>Reads Rate, FinalTemperature.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Rate = reader.ReadSingle();
            FinalTemperature = reader.ReadSingle();
        }
    }
}
