// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM library (not in this repository): only the members the plug-in uses.
// Layouts (this stand-in's own, little-endian): gas type responses are their GasType (Int32); the sample flow rate
// response is FlowRate (Single), PrimaryGasPercent (Single), PrimaryChannel (Int32), SecondaryChannel (Int32).
using System.IO;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM
{
    /// <summary>A gas input of the blending module.</summary>
    public enum BlendingChannelSelectionEnum
    {
        Input1 = 0,
        Input2,
        Input3,
        Input4
    }

    /// <summary>GET actions of the blending gas delivery module; the substatus of each answer.</summary>
    public enum MercuryBlendingGDMGenericActions
    {
        GetGas03Type = 0x01020000,
        GetGas04Type = 0x01020001,
        GetSampleFlowRate = 0x01020002
    }

    /// <summary>Answer to GetGas03Type: the gas on input 3.</summary>
    public class MercuryBlendingGDMGetGas3TypeResponse : InstrumentItemBase
    {
        /// <summary>The gas type on input 3.</summary>
        public MercurySourceTwoGasType GasType { get; set; }

        /// <summary>Writes GasType.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)GasType);
        }

        /// <summary>Reads GasType.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            GasType = (MercurySourceTwoGasType)reader.ReadInt32();
        }
    }

    /// <summary>Answer to GetGas04Type: the type of gas 4, with the fields of the gas 3 answer.</summary>
    public class MercuryBlendingGDMGetGas4TypeResponse : MercuryBlendingGDMGetGas3TypeResponse
    {
    }

    /// <summary>Answer to GetSampleFlowRate: the total sample flow and how it is blended from two channels.</summary>
    public class MercuryBlendingGDMGetSampleFlowRateResponse : InstrumentItemBase
    {
        /// <summary>The total sample flow, in mL/min.</summary>
        public float FlowRate { get; set; }

        /// <summary>The share of the primary channel (A), in percent; channel B has the rest.</summary>
        public float PrimaryGasPercent { get; set; }

        /// <summary>The gas input of channel A.</summary>
        public BlendingChannelSelectionEnum PrimaryChannel { get; set; }

        /// <summary>The gas input of channel B.</summary>
        public BlendingChannelSelectionEnum SecondaryChannel { get; set; }

        /// <summary>Writes FlowRate, PrimaryGasPercent, PrimaryChannel, SecondaryChannel.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(FlowRate);
            writer.Write(PrimaryGasPercent);
            writer.Write((int)PrimaryChannel);
            writer.Write((int)SecondaryChannel);
        }

        /// <summary>Reads FlowRate, PrimaryGasPercent, PrimaryChannel, SecondaryChannel.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            FlowRate = reader.ReadSingle();
            PrimaryGasPercent = reader.ReadSingle();
            PrimaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
            SecondaryChannel = (BlendingChannelSelectionEnum)reader.ReadInt32();
        }
    }
}
