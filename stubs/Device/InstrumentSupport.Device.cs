// Stand-in for the suite's instrument interfaces and records (CalroVex.InstrumentSupport, not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.InstrumentSupport
{
    /// <summary>A Mercury instrument: its nodes and its connection state.</summary>
    public interface IMercuryInstrument
    {
        /// <summary>The controller node (temperature control, sampling, calibrations held).</summary>
        IMercuryCortex Cortex { get; }

        /// <summary>The power control unit (furnace motion).</summary>
        IMercuryPCU PCU { get; }

        /// <summary>The transducer (balance beams, tare).</summary>
        IMercuryTransducer Transducer { get; }

        /// <summary>The autosampler.</summary>
        IMercuryAutoSampler AutoSampler { get; }

        /// <summary>True while the instrument is connected.</summary>
        bool IsConnected { get; }

        /// <summary>True when the instrument can tare now.</summary>
        bool CanTare { get; }

        /// <summary>The protocol version the instrument speaks; the version its items are read with.</summary>
        int InstrumentProtocolVersion { get; }

        /// <summary>The kind of Mercury instrument.</summary>
        MercuryInstrumentTypes GetInstrumentType { get; }

        /// <summary>The instrument's serial number (a run's results file carries it as "serialNumber" metadata).</summary>
        string SerialNumber { get; }

        /// <summary>The instrument's log.</summary>
        CalroVex.InstrumentMercury.MercuryLogger Log { get; set; }

        /// <summary>A pan of the instrument's default pan type.</summary>
        CalroVex.InstrumentSupport.TrayAndPans.IThermalPan GetDefaultPanType();

        /// <summary>Loads the test's procedure (returned) and gives the records of its run: the GET answers, then one data record a point of the data file.</summary>
        IMercuryProcedure Run(CalroVex.MercuryCommonTestService.ITest test, string dataFile, out List<IMercuryRecord> records);
    }

    /// <summary>The SDT instrument.</summary>
    public interface ISDTInstrument : CalroVex.InstrumentSupport.IMercuryInstrument
    {
    }

    /// <summary>The controller node of a Mercury instrument.</summary>
    public interface IMercuryCortex
    {
        /// <summary>True while the instrument runs a test or another action.</summary>
        bool InstrumentIsBusy { get; }

        /// <summary>The progress flags of the running action.</summary>
        CalroVex.InstrumentMercuryTypes.Statuses.MercuryProgressMode ProgressMode { get; }

        /// <summary>The control temperature now, in °C.</summary>
        float CurrentControlTemperature { get; }

        /// <summary>The version of the common interface description the controller implements.</summary>
        int CommonIDDVersion { get; }

        /// <summary>The calibration of this type the instrument holds, or null when it holds none.</summary>
        IMercuryCalibration GetCalibration(CalibrationTypes type);
    }

    /// <summary>The power control unit of a Mercury instrument.</summary>
    public interface IMercuryPCU
    {
        /// <summary>True while the unit answers.</summary>
        bool IsOnline { get; }

        /// <summary>Starts opening the furnace; done is called with true when it is open, false when the motion is stopped.</summary>
        void OpenFurnace(Action<bool> done);

        /// <summary>Starts closing the furnace; done is called with true when it is closed, false when the motion is stopped.</summary>
        void CloseFurnace(Action<bool> done);

        /// <summary>Stops a furnace motion.</summary>
        void StopMotion();
    }

    /// <summary>The transducer of a Mercury instrument.</summary>
    public interface IMercuryTransducer
    {
        /// <summary>Tares the pans selected for tare.</summary>
        void StartTareCalibration();
    }

    /// <summary>The autosampler of a Mercury instrument.</summary>
    public interface IMercuryAutoSampler
    {
        /// <summary>True when an autosampler is fitted and answers.</summary>
        bool IsAvailable { get; }
    }

    /// <summary>A calibration held by the instrument.</summary>
    public interface IMercuryCalibration
    {
        /// <summary>The kind of calibration.</summary>
        CalibrationTypes CalibrationType { get; }

        /// <summary>The identifier of the calibration; Guid.Empty when none was applied.</summary>
        Guid GUID { get; set; }
    }

    /// <summary>A record of the instrument's data stream.</summary>
    public interface IMercuryRecord
    {
        /// <summary>The four-character kind of the record, such as "GET ".</summary>
        string Tag { get; }
    }

    /// <summary>The answer to a GET request: Data is a 4-byte header (the substatus, little-endian) followed by the answer's bytes.</summary>
    public class MercuryGetRecord : CalroVex.InstrumentSupport.IMercuryRecord
    {
        /// <summary>An empty record: substatus 0 and a header with no answer bytes.</summary>
        public MercuryGetRecord()
            : this(0u, new List<byte>())
        {
        }

        /// <summary>A record answering the GET action substatus with the given bytes.</summary>
        public MercuryGetRecord(uint substatus, List<byte> payload)
        {
            Substatus = substatus;
            Data = new List<byte>(BitConverter.GetBytes(substatus));
            Data.AddRange(payload);
        }

        /// <summary>"GET ".</summary>
        public string Tag
        {
            get { return "GET "; }
        }

        /// <summary>The GET action answered (a value of one of the *GenericActions enums).</summary>
        public uint Substatus { get; set; }

        /// <summary>The header (4 bytes) followed by the answer's bytes.</summary>
        public List<byte> Data { get; set; }
    }

    /// <summary>A procedure as the instrument runs it.</summary>
    public interface IMercuryProcedure
    {
        /// <summary>The instrument-specific setup section (for the SDT, an SDTSetupSectionData).</summary>
        IInstrumentItem SetupSection { get; }

        /// <summary>The test type the procedure was made from.</summary>
        MercuryProcedureType TemplateType { get; }

        /// <summary>True when the procedure is a calibration.</summary>
        bool IsCalibration { get; }

        /// <summary>Writes the procedure's bytes after their Int32 length.</summary>
        void ToStream(Stream stream);
    }
}
