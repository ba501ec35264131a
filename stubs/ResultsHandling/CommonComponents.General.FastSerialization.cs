// Stand-in for the suite's CalroVex.CommonComponents.General.FastSerialization library (not in this repository): only the members the plug-in uses.
using System;
using System.IO;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>Receives the messages of a fast read (for example a header of another object type).</summary>
    public interface IFastSerializationLog
    {
        /// <summary>Records one message.</summary>
        void Log(string message);
    }

    /// <summary>An object that writes itself to, and reads itself from, a binary stream framed by a FastSerializationWriteHelper2 header.</summary>
    public interface IVeryFastSerializable
    {
        /// <summary>Writes the object.</summary>
        void FastWrite(BinaryWriter writer, object o);

        /// <summary>Reads the object; returns false when the stream holds another object type or a newer version.</summary>
        bool FastRead(BinaryReader reader, IFastSerializationLog log = null, object o = null);
    }

    /// <summary>Writes the header of a fast-serialized object: its type id (Int16), its version (byte) and the length of its content in bytes (Int32), little-endian. PreWrite writes the header with a length of 0; PostWrite, after the content, writes the real length into it. The stream must be seekable.</summary>
    public class FastSerializationWriteHelper2
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly BinaryWriter _writer;
        private long _lengthPosition = -1;

        /// <summary>Creates the helper for one object.</summary>
        public FastSerializationWriteHelper2(short objectTypeId, byte version, BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, nameof(writer));
            _objectTypeId = objectTypeId;
            _version = version;
            _writer = writer;
        }

        /// <summary>Writes the header with a length placeholder.</summary>
        public void PreWrite()
        {
            if (!_writer.BaseStream.CanSeek)
            {
                throw new InvalidOperationException("Fast serialization needs a seekable stream.");
            }

            _writer.Write(_objectTypeId);
            _writer.Write(_version);
            _writer.Flush();
            _lengthPosition = _writer.BaseStream.Position;
            _writer.Write(0);
        }

        /// <summary>Writes the length of the content written since PreWrite into the header, and leaves the stream at the end of the content.</summary>
        public void PostWrite()
        {
            if (_lengthPosition < 0)
            {
                throw new InvalidOperationException("PostWrite called before PreWrite.");
            }

            _writer.Flush();
            Stream stream = _writer.BaseStream;
            long end = stream.Position;
            long length = end - (_lengthPosition + sizeof(int));
            stream.Position = _lengthPosition;
            _writer.Write(checked((int)length));
            _writer.Flush();
            stream.Position = end;
        }
    }

    /// <summary>Reads and checks the header that FastSerializationWriteHelper2 writes. PreRead reads the header and accepts it when it has the expected type id and a version not newer than the reader's; PostRead moves the stream to the end of the object's content, past any part the reader did not read. The stream must be seekable.</summary>
    public class FastSerializationReadHelper2
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly BinaryReader _reader;
        private readonly IFastSerializationLog _log;
        private readonly object _owner;
        private long _contentStart = -1;
        private int _length;

        /// <summary>Creates the helper for one object.</summary>
        /// <param name="objectTypeId">The type id the header must hold.</param>
        /// <param name="version">The newest version the reader understands.</param>
        /// <param name="reader">The reader, positioned at the header.</param>
        /// <param name="log">Receives a message when the header is refused (may be null).</param>
        /// <param name="owner">The object being read (named in the messages).</param>
        public FastSerializationReadHelper2(short objectTypeId, byte version, BinaryReader reader, IFastSerializationLog log, object owner)
        {
            CheckParameter.ForNull(reader, nameof(reader));
            _objectTypeId = objectTypeId;
            _version = version;
            _reader = reader;
            _log = log;
            _owner = owner;
        }

        /// <summary>Reads the header. Returns false, leaving the stream at the end of the header, when the type id differs or the version is newer than the reader's.</summary>
        public bool PreRead(out byte version, out int length)
        {
            if (!_reader.BaseStream.CanSeek)
            {
                throw new InvalidOperationException("Fast serialization needs a seekable stream.");
            }

            short objectTypeId = _reader.ReadInt16();
            version = _reader.ReadByte();
            length = _reader.ReadInt32();
            _contentStart = _reader.BaseStream.Position;
            _length = length;

            string ownerName = _owner == null ? "object" : _owner.GetType().Name;
            if (objectTypeId != _objectTypeId)
            {
                _log?.Log(string.Format("{0}: object type {1} found where {2} was expected.", ownerName, objectTypeId, _objectTypeId));
                return false;
            }

            if (version > _version)
            {
                _log?.Log(string.Format("{0}: version {1} is newer than the supported version {2}.", ownerName, version, _version));
                return false;
            }

            return true;
        }

        /// <summary>Moves the stream to the end of the object's content.</summary>
        public void PostRead()
        {
            if (_contentStart < 0)
            {
                throw new InvalidOperationException("PostRead called before PreRead.");
            }

            _reader.BaseStream.Position = _contentStart + _length;
        }
    }
}
