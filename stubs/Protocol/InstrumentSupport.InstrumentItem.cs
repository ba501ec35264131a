// Stand-in for the suite's instrument-item base (CalroVex.InstrumentSupport, not in this repository): the binary
// form that every protocol item (procedure, response, standard) reads and writes. The layout is this stand-in's
// own: little-endian, fields in order, each list after its count.
using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.InstrumentSupport
{
    /// <summary>An item of the instrument protocol that travels as bytes.</summary>
    public interface IInstrumentItem
    {
        /// <summary>Fills this item from its bytes; false, with the exception, when the bytes cannot be read.</summary>
        bool FromBinary(List<byte> data, int protocolVersion, out Exception error);

        /// <summary>The bytes of this item, as FromBinary reads them.</summary>
        List<byte> ToBinary(int protocolVersion);
    }

    /// <summary>Base of the protocol items: FromBinary and ToBinary go through the item's own Read and Write.</summary>
    public abstract class InstrumentItemBase : IInstrumentItem
    {
        /// <summary>Fills this item from its bytes; false, with the exception, when the bytes run short or are invalid.</summary>
        public bool FromBinary(List<byte> data, int protocolVersion, out Exception error)
        {
            error = null;
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data.ToArray())))
                {
                    Read(reader, protocolVersion);
                }
                return true;
            }
            catch (Exception e)
            {
                error = e;
                return false;
            }
        }

        /// <summary>The bytes of this item, as FromBinary reads them.</summary>
        public List<byte> ToBinary(int protocolVersion)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    Write(writer, protocolVersion);
                }
                return new List<byte>(stream.ToArray());
            }
        }

        /// <summary>Writes this item to a stream of other data.</summary>
        public void WriteToBinary(BinaryWriter writer, int protocolVersion)
        {
            Write(writer, protocolVersion);
        }

        /// <summary>Reads this item from a stream of other data.</summary>
        public void ReadFromBinary(BinaryReader reader, int protocolVersion)
        {
            Read(reader, protocolVersion);
        }

        /// <summary>A copy of this item, made through its bytes.</summary>
        public virtual object Clone()
        {
            var copy = (InstrumentItemBase)Activator.CreateInstance(GetType());
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                Write(writer, 0);
                writer.Flush();
                stream.Position = 0;
                copy.Read(new BinaryReader(stream), 0);
            }
            return copy;
        }

        /// <summary>Writes the item's fields in order.</summary>
        protected abstract void Write(BinaryWriter writer, int protocolVersion);

        /// <summary>Reads the item's fields in the order Write wrote them.</summary>
        protected abstract void Read(BinaryReader reader, int protocolVersion);
    }
}
