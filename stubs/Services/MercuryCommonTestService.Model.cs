// Stand-in for the suite's CalroVex.MercuryCommonTestService.Model library (not in this repository): only the members the plug-in uses.

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>A segment of a test's procedure, of the given kind.</summary>
    public class Segment : CalroVex.MercuryCommonTestService.ISegment
    {
        /// <summary>Creates a segment of the kind.</summary>
        public Segment(CalroVex.MercuryCommonTestService.Enums.SegmentType type)
        {
            Type = type;
        }

        /// <summary>The kind of segment.</summary>
        public CalroVex.MercuryCommonTestService.Enums.SegmentType Type { get; }

        /// <summary>The segment as the instrument runs it (null when not set).</summary>
        public CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment InstrumentItemSegment { get; set; }
    }

    /// <summary>A ramp segment, with the instrument's form of it.</summary>
    public class RampSegment : CalroVex.MercuryCommonTestService.Model.Segment
    {
        /// <summary>Creates a ramp segment with no instrument form yet.</summary>
        public RampSegment()
            : base(CalroVex.MercuryCommonTestService.Enums.SegmentType.Ramp)
        {
        }
    }

    /// <summary>A dynamic ramped isothermal segment: its value is its start temperature as text.</summary>
    public class SegmentType1 : CalroVex.MercuryCommonTestService.Model.Segment
    {
        /// <summary>Creates the segment with an empty value.</summary>
        public SegmentType1()
            : base(CalroVex.MercuryCommonTestService.Enums.SegmentType.Type1)
        {
            Value = "";
        }

        /// <summary>The segment's value as the user typed it.</summary>
        public string Value { get; set; }
    }

    /// <summary>A number that the user interface edits and validates.</summary>
    public class ValidatableDouble : CalroVex.TAResourcesXAML.SupportClasses.Validators.IValidatableProperty
    {
        /// <summary>The number.</summary>
        public double DoubleValue { get; set; }

        /// <summary>The number, boxed.</summary>
        public object Value
        {
            get { return DoubleValue; }
        }
    }

    /// <summary>A pan of a test: its position, type, and the masses of the pan and of the sample in it.</summary>
    public class TestPan : CalroVex.InstrumentSupport.TrayAndPans.IThermalPan
    {
        /// <summary>The tray position of the pan.</summary>
        public int PanNumber { get; set; }

        /// <summary>The pan's type.</summary>
        public CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; set; }

        /// <summary>The pan's mass, in mg.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble PanMass { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();

        /// <summary>The sample's mass, in mg.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble SampleMass { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();

        /// <summary>The pan type's name as shown to the user.</summary>
        public string UserStringPanType
        {
            get { return CalroVex.InstrumentSupport.MercuryPanTypes.GetName(PanType); }
        }
    }
}
