// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX library (not in this repository): only the members the plug-in uses.
// Layouts (this stand-in's own, little-endian, lists after their Int32 count): each response writes its fields in the
// order they are declared here; the calibration responses (MercuryResponse) start with GUID (16 bytes) and
// TimeApplied (ticks); enums are Int32, floats Single, a point is its fields in order.
// SampleModeEnum and SDTCmdSetProcedureAction live here because every plug-in file that uses them imports this
// namespace (the procedure's layout is MercuryProcedure's, see InstrumentMercury.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryInstrumentService;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>How many samples the SDT measures at once. SingleSample is another name of Single.</summary>
    public enum SampleModeEnum
    {
        Single = 0,
        Dual,
        SingleSample = Single
    }

    /// <summary>The command that sends a procedure to the SDT. Its SetupSection is an SDTSetupSectionData from construction on, and FromBinary fills that same object. Layout: MercuryProcedure's (see InstrumentMercury.cs).</summary>
    public class SDTCmdSetProcedureAction : CalroVex.InstrumentMercury.MercuryProcedure
    {
        /// <summary>An empty procedure with an empty SDT setup section.</summary>
        public SDTCmdSetProcedureAction()
        {
            SetupSection = new CalroVex.InstrumentMercurySdt.SDTSetupSectionData();
        }
    }

    /// <summary>Answer to GetTemperatureCalibration: the temperature calibration, measured against correct temperatures.</summary>
    public class SDTCmdGetTemperatureCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.Temperature.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Temperature; }
        }

        /// <summary>The number of table rows, as the instrument counts them.</summary>
        public uint NumberOfPoints { get; set; }

        /// <summary>The table rows; empty at first.</summary>
        public List<SDTTemperatureOffsetTable> TemperatureTableList { get; set; } = new List<SDTTemperatureOffsetTable>();

        /// <summary>Writes GUID, TimeApplied, then NumberOfPoints, TemperatureTableList.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            writer.Write(NumberOfPoints);
            ProtocolBinary.WriteList(writer, TemperatureTableList, (w, p) => { w.Write(p.Measured); w.Write(p.Correct); });
        }

        /// <summary>Reads GUID, TimeApplied, then NumberOfPoints, TemperatureTableList.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            NumberOfPoints = reader.ReadUInt32();
            TemperatureTableList = ProtocolBinary.ReadList(reader, r => new SDTTemperatureOffsetTable { Measured = r.ReadSingle(), Correct = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetThermocoupleType: the thermocouple type fitted.</summary>
    public class SDTCmdGetThermocoupleTypeResponse : InstrumentItemBase
    {
        /// <summary>The thermocouple type.</summary>
        public MercuryThermocoupleTypeEnum ThermocoupleType { get; set; }

        /// <summary>Writes ThermocoupleType.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)ThermocoupleType);
        }

        /// <summary>Reads ThermocoupleType.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            ThermocoupleType = (MercuryThermocoupleTypeEnum)reader.ReadInt32();
        }
    }

    /// <summary>A point of the heat flow calibration.</summary>
    public class MercuryHeatFlowCalibrationPoint
    {
        /// <summary>The temperature, in °C.</summary>
        public float Temperature { get; set; }

        /// <summary>The baseline delta T, in µV.</summary>
        public float Baseline { get; set; }

        /// <summary>The E curve (cell constant) value.</summary>
        public float ECurve { get; set; }
    }

    /// <summary>A point of the dual delta T calibration.</summary>
    public class SDTDualDeltaTPoints
    {
        /// <summary>The temperature, in °C.</summary>
        public float Temperature { get; set; }

        /// <summary>The sample (A) delta T, in µV.</summary>
        public float SampleDeltaT { get; set; }

        /// <summary>The reference (B) delta T, in µV.</summary>
        public float ReferenceDeltaT { get; set; }
    }

    /// <summary>A point of the dual weight calibration.</summary>
    public class SDTDualWeightPoints
    {
        /// <summary>The temperature, in °C.</summary>
        public float Temperature { get; set; }

        /// <summary>The sample (A) weight.</summary>
        public float SampleWeight { get; set; }

        /// <summary>The reference (B) weight.</summary>
        public float ReferenceWeight { get; set; }
    }

    /// <summary>A point of the delta T baseline (signal setup) calibration.</summary>
    public class SdtDeltaTBaselineValues
    {
        /// <summary>The temperature, in °C.</summary>
        public float Temp { get; set; }

        /// <summary>The baseline delta T.</summary>
        public float Baseline { get; set; }
    }

    /// <summary>A row of the cell constant (K-cell) calibration.</summary>
    public class SdtEnthalpyTable
    {
        /// <summary>The cell constant.</summary>
        public float CellConstant { get; set; }

        /// <summary>The temperature it applies at, in °C.</summary>
        public float Temperature { get; set; }

        /// <summary>The cell constant, in the invariant culture.</summary>
        public override string ToString()
        {
            return CellConstant.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A row of the temperature calibration.</summary>
    public class SDTTemperatureOffsetTable
    {
        /// <summary>The temperature measured, in °C.</summary>
        public float Measured { get; set; }

        /// <summary>The correct (known) temperature, in °C.</summary>
        public float Correct { get; set; }
    }

    /// <summary>GET actions of the SDT controller; the substatus of each answer. The numbers are fixed.</summary>
    public enum SDTGenericActions
    {
        GetKCellCalibration = 0x03000001,
        GetRevCp = 0x03000003,
        GetThermocoupleType = 0x03000002,
        GetExothermDown = 0x03000004,
        GetBaselineCalibration = 0x03000005,
        GetWeightCalibration = 0x03000006,
        GetHeatFlowCalibration = 0x03000007,
        GetProcedure = 0x03000000,
        GetInitialWeight = 0x03000008,
        GetInitialReferenceWeight = 0x03000009,
        GetSampleMode = 0x0300000A,
        GetRoomTempCalibration = 0x0300000B,
        GetFurnaceRoomTempCalibration = 0x0300000C,
        GetTemperatureCalibration = 0x0300000D,
        GetDualWeightCalibration = 0x0300000E,
        GetDualDeltaTCalibration = 0x0300000F
    }

    /// <summary>Answer to GetBaselineCalibration: the delta T baseline (signal setup) calibration.</summary>
    public class SDTCmdGetDeltaTBaselineCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.SignalSetup.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.SignalSetup; }
        }

        /// <summary>The number of points, as the instrument counts them.</summary>
        public int NumberofPoints { get; set; }

        /// <summary>The points; empty at first.</summary>
        public List<SdtDeltaTBaselineValues> CalPoints { get; set; } = new List<SdtDeltaTBaselineValues>();

        /// <summary>Writes GUID, TimeApplied, then NumberofPoints, CalPoints.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            writer.Write(NumberofPoints);
            ProtocolBinary.WriteList(writer, CalPoints, (w, p) => { w.Write(p.Temp); w.Write(p.Baseline); });
        }

        /// <summary>Reads GUID, TimeApplied, then NumberofPoints, CalPoints.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            NumberofPoints = reader.ReadInt32();
            CalPoints = ProtocolBinary.ReadList(reader, r => new SdtDeltaTBaselineValues { Temp = r.ReadSingle(), Baseline = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetDualDeltaTCalibration: the dual delta T calibration.</summary>
    public class SDTCmdGetDualDeltaTCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.DualDeltaT.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.DualDeltaT; }
        }

        /// <summary>The points; empty at first.</summary>
        public List<SDTDualDeltaTPoints> DualDeltaTList { get; set; } = new List<SDTDualDeltaTPoints>();

        /// <summary>Writes GUID, TimeApplied, then DualDeltaTList.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            ProtocolBinary.WriteList(writer, DualDeltaTList, (w, p) => { w.Write(p.Temperature); w.Write(p.SampleDeltaT); w.Write(p.ReferenceDeltaT); });
        }

        /// <summary>Reads GUID, TimeApplied, then DualDeltaTList.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            DualDeltaTList = ProtocolBinary.ReadList(reader, r => new SDTDualDeltaTPoints { Temperature = r.ReadSingle(), SampleDeltaT = r.ReadSingle(), ReferenceDeltaT = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetDualWeightCalibration: the dual weight calibration.</summary>
    public class SDTCmdGetDualWeightCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.DualWeight.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.DualWeight; }
        }

        /// <summary>The points; empty at first.</summary>
        public List<SDTDualWeightPoints> DualWeightList { get; set; } = new List<SDTDualWeightPoints>();

        /// <summary>Writes GUID, TimeApplied, then DualWeightList.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            ProtocolBinary.WriteList(writer, DualWeightList, (w, p) => { w.Write(p.Temperature); w.Write(p.SampleWeight); w.Write(p.ReferenceWeight); });
        }

        /// <summary>Reads GUID, TimeApplied, then DualWeightList.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            DualWeightList = ProtocolBinary.ReadList(reader, r => new SDTDualWeightPoints { Temperature = r.ReadSingle(), SampleWeight = r.ReadSingle(), ReferenceWeight = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetExothermDown: the direction exotherms are plotted in.</summary>
    public class SDTCmdGetExothermDownResponse : InstrumentItemBase
    {
        /// <summary>The exotherm direction.</summary>
        public MercuryExothermDirectionEnum ExothermDirection { get; set; }

        /// <summary>Writes ExothermDirection.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)ExothermDirection);
        }

        /// <summary>Reads ExothermDirection.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            ExothermDirection = (MercuryExothermDirectionEnum)reader.ReadInt32();
        }
    }

    /// <summary>Answer to GetFurnaceRoomTempCalibration: the furnace room temperature calibration, with the fields of the room temperature one.</summary>
    public class SDTCmdGetFurnaceRoomTempResponse : SDTCmdGetRoomTempResponse
    {
    }

    /// <summary>Answer to GetHeatFlowCalibration: the heat flow calibration.</summary>
    public class SDTCmdGetHeatFlowCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.HeatFlow.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.HeatFlow; }
        }

        /// <summary>The points; empty at first.</summary>
        public List<MercuryHeatFlowCalibrationPoint> ListOfCalibrationPoints { get; set; } = new List<MercuryHeatFlowCalibrationPoint>();

        /// <summary>Writes GUID, TimeApplied, then ListOfCalibrationPoints.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            ProtocolBinary.WriteList(writer, ListOfCalibrationPoints, (w, p) => { w.Write(p.Temperature); w.Write(p.Baseline); w.Write(p.ECurve); });
        }

        /// <summary>Reads GUID, TimeApplied, then ListOfCalibrationPoints.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            ListOfCalibrationPoints = ProtocolBinary.ReadList(reader, r => new MercuryHeatFlowCalibrationPoint { Temperature = r.ReadSingle(), Baseline = r.ReadSingle(), ECurve = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetInitialReferenceWeight: the initial reference weight, with the fields of the initial sample weight.</summary>
    public class SDTCmdGetInitialRefWeightResponse : SDTCmdGetInitialWeightResponse
    {
    }

    /// <summary>Answer to GetInitialWeight: the sample weight at the start.</summary>
    public class SDTCmdGetInitialWeightResponse : InstrumentItemBase
    {
        /// <summary>The weight, in mg.</summary>
        public float Weight_mg { get; set; }

        /// <summary>Writes Weight_mg.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write(Weight_mg);
        }

        /// <summary>Reads Weight_mg.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Weight_mg = reader.ReadSingle();
        }
    }

    /// <summary>Answer to GetKCellCalibration: the cell constant (K-cell) calibration.</summary>
    public class SDTCmdGetKCellCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.HeatCapacity.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.HeatCapacity; }
        }

        /// <summary>The table rows; empty at first.</summary>
        public List<SdtEnthalpyTable> TemperatureTableList { get; set; } = new List<SdtEnthalpyTable>();

        /// <summary>Writes GUID, TimeApplied, then TemperatureTableList.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            ProtocolBinary.WriteList(writer, TemperatureTableList, (w, p) => { w.Write(p.CellConstant); w.Write(p.Temperature); });
        }

        /// <summary>Reads GUID, TimeApplied, then TemperatureTableList.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            TemperatureTableList = ProtocolBinary.ReadList(reader, r => new SdtEnthalpyTable { CellConstant = r.ReadSingle(), Temperature = r.ReadSingle() });
        }
    }

    /// <summary>Answer to GetRevCp: the reversing heat capacity calibration.</summary>
    public class SDTCmdGetRevHeatCapacityCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.RevCp.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.RevCp; }
        }

        /// <summary>The number of table rows, as the instrument counts them.</summary>
        public int RevHeatCapacityTableRows { get; set; }

        /// <summary>The table rows (temperature, Cp factor); empty at first.</summary>
        public List<HeatCapacityValues> RevHeatCapacityTable { get; set; } = new List<HeatCapacityValues>();

        /// <summary>Writes GUID, TimeApplied, then RevHeatCapacityTableRows, RevHeatCapacityTable.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            writer.Write(RevHeatCapacityTableRows);
            ProtocolBinary.WriteList(writer, RevHeatCapacityTable, (w, p) => { w.Write(p.Temp); w.Write(p.Cp); });
        }

        /// <summary>Reads GUID, TimeApplied, then RevHeatCapacityTableRows, RevHeatCapacityTable.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            RevHeatCapacityTableRows = reader.ReadInt32();
            RevHeatCapacityTable = ProtocolBinary.ReadList(reader, r => new HeatCapacityValues(r.ReadSingle(), r.ReadSingle()));
        }
    }

    /// <summary>Answer to GetRoomTempCalibration: the room temperature calibration.</summary>
    public class SDTCmdGetRoomTempResponse : InstrumentItemBase
    {
        /// <summary>The identifier of the calibration; Guid.Empty when none was applied.</summary>
        public Guid GUID { get; set; }

        /// <summary>When the calibration was applied; DateTime.MinValue when the instrument gave no time.</summary>
        public DateTime TimeApplied { get; set; } = DateTime.MinValue;

        /// <summary>The temperature measured, in °C.</summary>
        public float MeasuredTemperature { get; set; }

        /// <summary>The correct temperature, in °C.</summary>
        public float CorrectTemperature { get; set; }

        /// <summary>Writes GUID, TimeApplied, MeasuredTemperature, CorrectTemperature.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            ProtocolBinary.WriteGuid(writer, GUID);
            ProtocolBinary.WriteDateTime(writer, TimeApplied);
            writer.Write(MeasuredTemperature);
            writer.Write(CorrectTemperature);
        }

        /// <summary>Reads GUID, TimeApplied, MeasuredTemperature, CorrectTemperature.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            GUID = ProtocolBinary.ReadGuid(reader);
            TimeApplied = ProtocolBinary.ReadDateTime(reader);
            MeasuredTemperature = reader.ReadSingle();
            CorrectTemperature = reader.ReadSingle();
        }
    }

    /// <summary>Answer to GetSampleMode: single or dual sample.</summary>
    public class SDTCmdGetSampleModeResponse : InstrumentItemBase
    {
        /// <summary>The sampling mode.</summary>
        public SampleModeEnum Mode { get; set; }

        /// <summary>Writes Mode.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            writer.Write((int)Mode);
        }

        /// <summary>Reads Mode.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            Mode = (SampleModeEnum)reader.ReadInt32();
        }
    }

    /// <summary>Answer to GetWeightCalibration: the weight calibration of both beams.</summary>
    public class SDTCmdGetWeightCalibrationResponse : MercuryResponse
    {
        /// <summary>Always CalibrationTypes.WeightCal.</summary>
        public override CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.WeightCal; }
        }

        /// <summary>The reference beam reading, in mV.</summary>
        public float ReferenceBeamWeight { get; set; }

        /// <summary>The reference beam reading at 200 °C, in mV.</summary>
        public float ReferenceBeamWeightAt200C { get; set; }

        /// <summary>The reference beam gain, in mg/mV.</summary>
        public float ReferenceBeamGain { get; set; }

        /// <summary>The sample beam reading, in mV.</summary>
        public float SampleBeamWeight { get; set; }

        /// <summary>The sample beam reading at 200 °C, in mV.</summary>
        public float SampleBeamWeightAt200C { get; set; }

        /// <summary>The sample beam gain, in mg/mV.</summary>
        public float SampleBeamGain { get; set; }

        /// <summary>The ratio of the beams.</summary>
        public float WeightRatio { get; set; }

        /// <summary>The reference weight used, in mg.</summary>
        public float ReferenceWeight { get; set; }

        /// <summary>The sample weight used, in mg.</summary>
        public float SampleWeight { get; set; }

        /// <summary>Writes GUID, TimeApplied, then ReferenceBeamWeight, ReferenceBeamWeightAt200C, ReferenceBeamGain, SampleBeamWeight, SampleBeamWeightAt200C, SampleBeamGain, WeightRatio, ReferenceWeight, SampleWeight.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            base.Write(writer, protocolVersion);
            writer.Write(ReferenceBeamWeight);
            writer.Write(ReferenceBeamWeightAt200C);
            writer.Write(ReferenceBeamGain);
            writer.Write(SampleBeamWeight);
            writer.Write(SampleBeamWeightAt200C);
            writer.Write(SampleBeamGain);
            writer.Write(WeightRatio);
            writer.Write(ReferenceWeight);
            writer.Write(SampleWeight);
        }

        /// <summary>Reads GUID, TimeApplied, then ReferenceBeamWeight, ReferenceBeamWeightAt200C, ReferenceBeamGain, SampleBeamWeight, SampleBeamWeightAt200C, SampleBeamGain, WeightRatio, ReferenceWeight, SampleWeight.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            base.Read(reader, protocolVersion);
            ReferenceBeamWeight = reader.ReadSingle();
            ReferenceBeamWeightAt200C = reader.ReadSingle();
            ReferenceBeamGain = reader.ReadSingle();
            SampleBeamWeight = reader.ReadSingle();
            SampleBeamWeightAt200C = reader.ReadSingle();
            SampleBeamGain = reader.ReadSingle();
            WeightRatio = reader.ReadSingle();
            ReferenceWeight = reader.ReadSingle();
            SampleWeight = reader.ReadSingle();
        }
    }
}
