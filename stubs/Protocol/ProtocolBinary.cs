// Stand-in helper (this repository's own, no suite counterpart): the field encodings that the protocol stand-ins
// share. Little-endian; a Guid is its 16 bytes; a DateTime is its ticks; a string is length-prefixed (BinaryWriter's
// own form); a list is its Int32 count followed by its items.
using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.InstrumentSupport
{
    internal static class ProtocolBinary
    {
        /// <summary>Writes a Guid as its 16 bytes.</summary>
        public static void WriteGuid(BinaryWriter writer, Guid value)
        {
            writer.Write(value.ToByteArray());
        }

        /// <summary>Reads a Guid written by WriteGuid; throws EndOfStreamException when fewer than 16 bytes remain.</summary>
        public static Guid ReadGuid(BinaryReader reader)
        {
            return new Guid(ReadExactly(reader, 16));
        }

        /// <summary>Writes a DateTime as its ticks.</summary>
        public static void WriteDateTime(BinaryWriter writer, DateTime value)
        {
            writer.Write(value.Ticks);
        }

        /// <summary>Reads a DateTime written by WriteDateTime.</summary>
        public static DateTime ReadDateTime(BinaryReader reader)
        {
            return new DateTime(reader.ReadInt64());
        }

        /// <summary>Writes a list as its Int32 count followed by each item, written by writeItem.</summary>
        public static void WriteList<T>(BinaryWriter writer, List<T> list, Action<BinaryWriter, T> writeItem)
        {
            writer.Write(list.Count);
            foreach (T item in list)
            {
                writeItem(writer, item);
            }
        }

        /// <summary>Reads a list written by WriteList into a new list; a negative count is invalid data.</summary>
        public static List<T> ReadList<T>(BinaryReader reader, Func<BinaryReader, T> readItem)
        {
            int count = ReadCount(reader);
            var list = new List<T>(Math.Min(count, 1024));
            for (int i = 0; i < count; i++)
            {
                list.Add(readItem(reader));
            }
            return list;
        }

        /// <summary>Writes a block of bytes after its Int32 length.</summary>
        public static void WriteBytes(BinaryWriter writer, List<byte> bytes)
        {
            writer.Write(bytes.Count);
            writer.Write(bytes.ToArray());
        }

        /// <summary>Reads a block of bytes written by WriteBytes.</summary>
        public static List<byte> ReadBytes(BinaryReader reader)
        {
            int count = ReadCount(reader);
            return new List<byte>(ReadExactly(reader, count));
        }

        /// <summary>Reads an Int32 count; a negative count is invalid data.</summary>
        public static int ReadCount(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            if (count < 0)
            {
                throw new InvalidDataException("Negative count: " + count);
            }
            return count;
        }

        private static byte[] ReadExactly(BinaryReader reader, int count)
        {
            byte[] bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException("Expected " + count + " bytes, found " + bytes.Length);
            }
            return bytes;
        }
    }
}
