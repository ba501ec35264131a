// Stand-in for the suite's CalroVex.MercuryDeviceSupport library (not in this repository): only the members the plug-in uses.
// Layouts (this stand-in's own): a MercuryResponse starts with GUID (16 bytes) and TimeApplied (ticks, Int64), then the
// derived response's fields; MercuryInstrumentItemBinaryWriter writes an item's bytes after their Int32 length.
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.InstrumentSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>User texts of the instrument enums.</summary>
    public static class LocalizedEnums
    {
        /// <summary>The user text of a gas type: "Unknown" for Unknown, the enum name otherwise.</summary>
        public static string GasSourceTypeToUserString(MercurySourceTwoGasType gasType)
        {
            if (gasType == MercurySourceTwoGasType.Unknown)
            {
                return "Unknown";
            }
            return gasType.ToString();
        }
    }

    /// <summary>Reads an item written by MercuryInstrumentItemBinaryWriter.</summary>
    public static class MercuryInstrumentItemBinaryReader
    {
        /// <summary>Reads the Int32 length and that many bytes, and fills the item from them (protocol version 0); throws when the bytes run short or the item cannot read them.</summary>
        public static void ReadFromBinary(InstrumentItemBase item, BinaryReader reader)
        {
            List<byte> bytes = ProtocolBinary.ReadBytes(reader);
            Exception error;
            if (!item.FromBinary(bytes, 0, out error))
            {
                throw new InvalidDataException("Cannot read " + item.GetType().Name, error);
            }
        }
    }

    /// <summary>Writes an item into a stream of other data.</summary>
    public static class MercuryInstrumentItemBinaryWriter
    {
        /// <summary>Writes the item's bytes (protocol version 0) after their Int32 length.</summary>
        public static void WriteToBinary(InstrumentItemBase item, BinaryWriter writer)
        {
            ProtocolBinary.WriteBytes(writer, item.ToBinary(0));
        }
    }

    /// <summary>Base of the calibration responses: the calibration's kind, identifier and time applied.</summary>
    public abstract class MercuryResponse : CalroVex.InstrumentSupport.InstrumentItemBase, CalroVex.InstrumentSupport.IMercuryCalibration
    {
        /// <summary>The kind of calibration; fixed for each response class.</summary>
        public abstract CalibrationTypes CalibrationType { get; }

        /// <summary>The identifier of the calibration; Guid.Empty when none was applied.</summary>
        public Guid GUID { get; set; }

        /// <summary>When the calibration was applied; DateTime.MinValue when the instrument gave no time.</summary>
        public DateTime TimeApplied { get; set; } = DateTime.MinValue;

        /// <summary>Writes GUID and TimeApplied; derived responses write their fields after calling this.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            ProtocolBinary.WriteGuid(writer, GUID);
            ProtocolBinary.WriteDateTime(writer, TimeApplied);
        }

        /// <summary>Reads GUID and TimeApplied; derived responses read their fields after calling this.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            GUID = ProtocolBinary.ReadGuid(reader);
            TimeApplied = ProtocolBinary.ReadDateTime(reader);
        }
    }
}
