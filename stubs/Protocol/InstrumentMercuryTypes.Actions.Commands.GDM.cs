// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM library (not in this repository): only the members the plug-in uses.
// Layouts (this stand-in's own, little-endian): each response is its one field, an enum as Int32 or a bool as one byte.
using System.IO;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>Answer to GetSampleGasInput: the gas input the sample gas comes from.</summary>
    public class MercuryGDMGetSampleGasInputResponse : InstrumentItemBase
    {
        /// <summary>The selected sample gas input.</summary>
        public MercurySampleGasInputState SampleGasInput { get; set; }

        /// <summary>Writes SampleGasInput.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)SampleGasInput);
        }

        /// <summary>Reads SampleGasInput.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            SampleGasInput = (MercurySampleGasInputState)reader.ReadInt32();
        }
    }

    /// <summary>Answer to GetSourceOneGasType: the gas on source one.</summary>
    public class MercuryGDMGetSourceOneGasResponse : InstrumentItemBase
    {
        /// <summary>The gas type on source one.</summary>
        public MercurySourceTwoGasType SourceOneSampleGas { get; set; }

        /// <summary>Writes SourceOneSampleGas.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)SourceOneSampleGas);
        }

        /// <summary>Reads SourceOneSampleGas.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            SourceOneSampleGas = (MercurySourceTwoGasType)reader.ReadInt32();
        }
    }

    /// <summary>Answer to GetSourceTwoGasType: the gas on source two.</summary>
    public class MercuryGDMGetSourceTwoGasTypeResponse : InstrumentItemBase
    {
        /// <summary>The gas type on source two.</summary>
        public MercurySourceTwoGasType SourceTwoSampleGas { get; set; }

        /// <summary>Writes SourceTwoSampleGas.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)SourceTwoSampleGas);
        }

        /// <summary>Reads SourceTwoSampleGas.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            SourceTwoSampleGas = (MercurySourceTwoGasType)reader.ReadInt32();
        }
    }

    /// <summary>GET actions of the gas delivery module; the substatus of each answer.</summary>
    public enum GDMGenericActions
    {
        GetStopOnFlowError = 0x01010000,
        GetSourceOneGasType = 0x0101000A,
        GetSourceTwoGasType = 0x01010008,
        GetSampleGasInput = 0x01010007
    }

    /// <summary>Answer to GetStopOnFlowError: whether a flow error stops the run.</summary>
    public class MercuryGDMGetStopOnFlowErrorResponse : InstrumentItemBase
    {
        /// <summary>True when a flow error stops the run.</summary>
        public bool StopOnFlowError { get; set; }

        /// <summary>Writes StopOnFlowError.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(StopOnFlowError);
        }

        /// <summary>Reads StopOnFlowError.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            StopOnFlowError = reader.ReadBoolean();
        }
    }
}
