// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer library (not in this repository): only the members the plug-in uses.
// Layouts (this stand-in's own, little-endian): each pre-weigh response is its WeightReading (Single).
using System.IO;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    /// <summary>GET actions of the SDT transducer; the substatus of each answer.</summary>
    public enum SDTTransducerGenericActions
    {
        GetSamplePreWeighData = 0x04000000,
        GetRefPreWeighData = 0x04000001
    }

    /// <summary>Answer to GetRefPreWeighData: the reference pre-weigh reading, with the fields of the sample one.</summary>
    public class SDTTransducerGetRefPreWeighDataResponse : SDTTransducerGetSamplePreWeighDataResponse
    {
    }

    /// <summary>Answer to GetSamplePreWeighData: the sample pre-weigh reading.</summary>
    public class SDTTransducerGetSamplePreWeighDataResponse : InstrumentItemBase
    {
        /// <summary>The weight read, in mg.</summary>
        public float WeightReading { get; set; }

        /// <summary>Writes WeightReading.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(WeightReading);
        }

        /// <summary>Reads WeightReading.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            WeightReading = reader.ReadSingle();
        }
    }
}
