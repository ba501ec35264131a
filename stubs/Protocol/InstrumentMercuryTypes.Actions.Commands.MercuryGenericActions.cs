// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions library (not in this repository): only the members the plug-in uses.
// Layout (this stand-in's own, little-endian): MercuryGetVersionResponse is Major, Minor, Build (Int32 each).
using System.IO;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions
{
    /// <summary>Answer to a version request: the firmware version of a node.</summary>
    public class MercuryGetVersionResponse : InstrumentItemBase
    {
        /// <summary>The major version.</summary>
        public int Major { get; set; }

        /// <summary>The minor version.</summary>
        public int Minor { get; set; }

        /// <summary>The build number.</summary>
        public int Build { get; set; }

        /// <summary>The version as "Major.Minor.Build".</summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Build);
        }

        /// <summary>Writes Major, Minor, Build.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(Major);
            writer.Write(Minor);
            writer.Write(Build);
        }

        /// <summary>Reads Major, Minor, Build.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Major = reader.ReadInt32();
            Minor = reader.ReadInt32();
            Build = reader.ReadInt32();
        }
    }

    /// <summary>GET actions for the nodes' firmware versions; the substatus of each answer.</summary>
    public enum MercuryVersionActions
    {
        GetTransducerVersion = 0x00010000,
        GetTransducerBootLoaderVersion = 0x00010001,
        GetPCUVersion = 0x00010002,
        GetPCUBootLoaderVersion = 0x00010003,
        GetAutoSamplerVersion = 0x00010004,
        GetAutoSamplerBootLoaderVersion = 0x00010005
    }
}
