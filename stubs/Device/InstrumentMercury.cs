// Stand-in for the suite's CalroVex.InstrumentMercury library (not in this repository): only the members the plug-in uses.
// Binary layouts (this stand-in's own; little-endian, lists after their Int32 count):
//   MercuryProcedure: TemplateType (Int32), IsCalibration (bool), setup section bytes after their Int32 length
//     (0 when there is no section), SignalSection (Int32 each), Segments (each: SegmentId (UInt32), then its values).
//   MercuryProcedurePreamble: Test_TestType (Int32), Test_ProcedureName (string), Test_TestBytes (bytes after their count).
//   MercurySetRealTimeSignalsCommand: Signals (Int32 each).
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
    /// <summary>Ids of the Mercury instrument events (the plug-in only names the class).</summary>
    public static class MercuryEventsIdsFactory
    {
    }

    /// <summary>Creates the segments of a procedure from their ids. The stand-in has no base Mercury segments of its own (the protocol stand-in declares only the three SDT segments, which the SDT factory adds itself): the base list is empty and every id is unknown to the base (CreateSegmentForId gives null); instrument factories derive from this one and add their segments.</summary>
    public class MercuryInstrumentItemSegmentFactory
    {
        /// <summary>A new list, on every call, of one instance of each segment this factory supports (none in the base).</summary>
        public virtual List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get { return new List<InstrumentItemSegment>(); }
        }

        /// <summary>A new segment for the id, or null when the factory does not know the id (every id, in the base).</summary>
        public virtual InstrumentItemSegment CreateSegmentForId(uint id)
        {
            return null;
        }
    }

    /// <summary>A procedure as the instrument runs it: setup section, signals to record and segments. FromBinary fills the existing SetupSection, SignalSection and Segments objects.</summary>
    public class MercuryProcedure : InstrumentItemBase, CalroVex.InstrumentSupport.IMercuryProcedure
    {
        /// <summary>An empty procedure with no setup section and the base segment factory.</summary>
        public MercuryProcedure()
        {
            SignalSection = new List<int>();
            Segments = new List<InstrumentItemSegment>();
            SegmentFactory = new MercuryInstrumentItemSegmentFactory();
        }

        /// <summary>The instrument-specific setup section; derived procedures create it in their constructor.</summary>
        public IInstrumentItem SetupSection { get; protected set; }

        /// <summary>The ids of the signals the procedure records, in order.</summary>
        public List<int> SignalSection { get; private set; }

        /// <summary>The segments, in order.</summary>
        public List<InstrumentItemSegment> Segments { get; private set; }

        /// <summary>The test type the procedure was made from.</summary>
        public MercuryProcedureType TemplateType { get; set; }

        /// <summary>True when the procedure is a calibration.</summary>
        public bool IsCalibration { get; set; }

        /// <summary>The factory that reading uses to create segments from their ids; an unknown id makes the read fail.</summary>
        public MercuryInstrumentItemSegmentFactory SegmentFactory { get; set; }

        /// <summary>Writes the procedure's bytes (protocol version 0) after their Int32 length, so that other data can follow.</summary>
        public void ToStream(Stream stream)
        {
            List<byte> bytes = ToBinary(0);
            var writer = new BinaryWriter(stream);
            writer.Write(bytes.Count);
            writer.Write(bytes.ToArray());
            writer.Flush();
        }

        /// <summary>Writes TemplateType, IsCalibration, the setup section, SignalSection and Segments.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)TemplateType);
            writer.Write(IsCalibration);
            ProtocolBinary.WriteBytes(writer, SetupSection == null ? new List<byte>() : SetupSection.ToBinary(protocolVersion));
            ProtocolBinary.WriteList(writer, SignalSection, (w, signal) => w.Write(signal));
            ProtocolBinary.WriteList(writer, Segments, (w, segment) =>
            {
                w.Write(segment.SegmentId);
                segment.WriteToBinary(w, protocolVersion);
            });
        }

        /// <summary>Reads what Write wrote into this procedure's existing sections. Without a setup section its bytes are skipped; a segment id the factory does not know throws InvalidDataException.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            TemplateType = (MercuryProcedureType)reader.ReadInt32();
            IsCalibration = reader.ReadBoolean();

            List<byte> setupBytes = ProtocolBinary.ReadBytes(reader);
            if (SetupSection != null)
            {
                Exception error;
                if (!SetupSection.FromBinary(setupBytes, protocolVersion, out error))
                {
                    throw new InvalidDataException("Cannot read the setup section", error);
                }
            }

            SignalSection.Clear();
            SignalSection.AddRange(ProtocolBinary.ReadList(reader, r => r.ReadInt32()));

            Segments.Clear();
            int segmentCount = ProtocolBinary.ReadCount(reader);
            for (int i = 0; i < segmentCount; i++)
            {
                uint id = reader.ReadUInt32();
                InstrumentItemSegment segment = SegmentFactory.CreateSegmentForId(id);
                if (segment == null)
                {
                    throw new InvalidDataException("Unknown segment id: " + id);
                }
                segment.ReadFromBinary(reader, protocolVersion);
                Segments.Add(segment);
            }
        }
    }

    /// <summary>The command that chooses the signals the instrument sends in real time.</summary>
    public class MercurySetRealTimeSignalsCommand : InstrumentItemBase
    {
        /// <summary>The ids of the signals, in the order added.</summary>
        public List<int> Signals { get; private set; } = new List<int>();

        /// <summary>Adds a signal id.</summary>
        public void Add(int signalId)
        {
            Signals.Add(signalId);
        }

        /// <summary>Writes Signals.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            ProtocolBinary.WriteList(writer, Signals, (w, signal) => w.Write(signal));
        }

        /// <summary>Reads Signals.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Signals = ProtocolBinary.ReadList(reader, r => r.ReadInt32());
        }
    }

    /// <summary>The instrument's log (the plug-in only attaches one).</summary>
    public class MercuryLogger
    {
    }

    /// <summary>What the user interface knew of the test when the procedure was sent: test type, procedure name and the test's own bytes.</summary>
    public class MercuryProcedurePreamble : InstrumentItemBase
    {
        /// <summary>The test type.</summary>
        public MercuryProcedureType Test_TestType { get; set; }

        /// <summary>The procedure's name.</summary>
        public string Test_ProcedureName { get; set; } = "";

        /// <summary>The test's own bytes; empty when there are none.</summary>
        public List<byte> Test_TestBytes { get; set; } = new List<byte>();

        /// <summary>Writes Test_TestType, Test_ProcedureName, Test_TestBytes.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)Test_TestType);
            writer.Write(Test_ProcedureName ?? "");
            ProtocolBinary.WriteBytes(writer, Test_TestBytes);
        }

        /// <summary>Reads Test_TestType, Test_ProcedureName, Test_TestBytes.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Test_TestType = (MercuryProcedureType)reader.ReadInt32();
            Test_ProcedureName = reader.ReadString();
            Test_TestBytes = ProtocolBinary.ReadBytes(reader);
        }
    }
}
