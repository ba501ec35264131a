// Stand-in for the suite's CalroVex.InstrumentMercurySdt library (not in this repository), with SDTInstrument, the stand-in
// for the SDT instrument itself (a device): only the members the plug-in uses.
// Layout of SDTSetupSectionData (this stand-in's own, little-endian): ProcedureID (16 bytes), SamplePanNumberToLoad
// (Int32), ReferencePanNumberToLoad (Int32), MercuryPanType (Int32), SkipWeightStabilization (bool), AirCoolEnable
// (bool), CoolUntilTemperature (Single), EndOfRunDelay (Single).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryInstrumentService;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.InstrumentMercurySdt
{
    /// <summary>User texts of SDT enums.</summary>
    public static class LocalizedEnumsValues
    {
        /// <summary>The user text of a thermocouple type: "None", "Type R", or the enum name for the others.</summary>
        public static string ThermalCoupleType(MercuryThermocoupleTypeEnum thermocoupleType)
        {
            switch (thermocoupleType)
            {
                case MercuryThermocoupleTypeEnum.mtcNone:
                    return "None";
                case MercuryThermocoupleTypeEnum.TC_TYPE_R:
                    return "Type R";
                default:
                    return thermocoupleType.ToString();
            }
        }
    }

    /// <summary>The SDT setup section of a procedure: its identifier, the pans to load and the run options.</summary>
    public class SDTSetupSectionData : InstrumentItemBase
    {
        /// <summary>The identifier of the procedure.</summary>
        public Guid ProcedureID { get; set; }

        /// <summary>The tray position of the sample (sample A) pan.</summary>
        public int SamplePanNumberToLoad { get; set; }

        /// <summary>The tray position of the reference (sample B) pan.</summary>
        public int ReferencePanNumberToLoad { get; set; }

        /// <summary>The type of the sample pan.</summary>
        public MercuryPanTypesEnum MercuryPanType { get; set; }

        /// <summary>True when the run does not wait for the weight to settle.</summary>
        public bool SkipWeightStabilization { get; set; }

        /// <summary>True when the furnace is cooled with air at the end of the run.</summary>
        public bool AirCoolEnable { get; set; }

        /// <summary>Air cooling goes on until the temperature is below this, in °C.</summary>
        public float CoolUntilTemperature { get; set; }

        /// <summary>The delay at the end of the run, in minutes.</summary>
        public float EndOfRunDelay { get; set; }

        /// <summary>Writes the fields in the order they are declared.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            ProtocolBinary.WriteGuid(writer, ProcedureID);
            writer.Write(SamplePanNumberToLoad);
            writer.Write(ReferencePanNumberToLoad);
            writer.Write((int)MercuryPanType);
            writer.Write(SkipWeightStabilization);
            writer.Write(AirCoolEnable);
            writer.Write(CoolUntilTemperature);
            writer.Write(EndOfRunDelay);
        }

        /// <summary>Reads the fields in the order Write wrote them.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            ProcedureID = ProtocolBinary.ReadGuid(reader);
            SamplePanNumberToLoad = reader.ReadInt32();
            ReferencePanNumberToLoad = reader.ReadInt32();
            MercuryPanType = (MercuryPanTypesEnum)reader.ReadInt32();
            SkipWeightStabilization = reader.ReadBoolean();
            AirCoolEnable = reader.ReadBoolean();
            CoolUntilTemperature = reader.ReadSingle();
            EndOfRunDelay = reader.ReadSingle();
        }
    }

    /// <summary>The SDT instrument stand-in: its nodes hold the state in memory and commands change it. It starts connected, with the furnace closed, no autosampler and no calibration held.</summary>
    public partial class SDTInstrument : CalroVex.InstrumentSupport.ISDTInstrument
    {
        private const MercuryPanTypesEnum DefaultPanType = MercuryPanTypesEnum.Hermetic;

        /// <summary>A connected instrument speaking protocol version 3, with its nodes at rest.</summary>
        public SDTInstrument()
        {
            Cortex = new SDTCortexNode();
            PCU = new SDTPCUNode();
            Transducer = new SDTTransducerNode(DefaultPanType);
            AutoSampler = new SDTAutoSamplerNode();
            IsConnected = true;
            InstrumentProtocolVersion = 3;
        }

        /// <summary>The serial number.</summary>
        public string SerialNumber { get; set; } = "SDT-0001";

        /// <summary>The controller.</summary>
        public SDTCortexNode Cortex { get; private set; }

        /// <summary>The power control unit.</summary>
        public SDTPCUNode PCU { get; private set; }

        /// <summary>The transducer.</summary>
        public SDTTransducerNode Transducer { get; private set; }

        /// <summary>The autosampler.</summary>
        public SDTAutoSamplerNode AutoSampler { get; private set; }

        /// <summary>The controller.</summary>
        IMercuryCortex IMercuryInstrument.Cortex
        {
            get { return Cortex; }
        }

        /// <summary>The power control unit.</summary>
        IMercuryPCU IMercuryInstrument.PCU
        {
            get { return PCU; }
        }

        /// <summary>The transducer.</summary>
        IMercuryTransducer IMercuryInstrument.Transducer
        {
            get { return Transducer; }
        }

        /// <summary>The autosampler.</summary>
        IMercuryAutoSampler IMercuryInstrument.AutoSampler
        {
            get { return AutoSampler; }
        }

        /// <summary>True while connected.</summary>
        public bool IsConnected { get; set; }

        /// <summary>True when connected, not busy and the furnace is not moving.</summary>
        public bool CanTare
        {
            get
            {
                return IsConnected && !Cortex.InstrumentIsBusy && PCU.FurnacePositionState != MercuryFurnacePositionState.InMotion;
            }
        }

        /// <summary>The protocol version the instrument speaks.</summary>
        public int InstrumentProtocolVersion { get; set; }

        /// <summary>MercuryInstrumentTypes.Sdt.</summary>
        public MercuryInstrumentTypes GetInstrumentType
        {
            get { return MercuryInstrumentTypes.Sdt; }
        }

        /// <summary>The instrument's log.</summary>
        public MercuryLogger Log { get; set; }

        /// <summary>A new untared reference pan in position 0 of the default pan type.</summary>
        public IThermalPan GetDefaultPanType()
        {
            return new TareablePan(0, DefaultPanType, MercurySensorLocation.Reference, MercuryTareState.NeverTared, false, 0f);
        }
    }

    /// <summary>Lists of SDT signal ids the plug-in adds to the extended signals.</summary>
    public static class SdtSignalLists
    {
        /// <summary>The modulated TGA signals of a single-sample run: ids 99 (SdMTGAPointsPerPeriod) to 138 (SdLogPreExponentialFactor). A new list on every call.</summary>
        public static List<int> ExtendedSingleSampleMTGAList
        {
            get { return Range(SdtSignalIds.SdMTGAPointsPerPeriod, SdtSignalIds.SdLogPreExponentialFactor); }
        }

        /// <summary>The modulated DSC signals: ids 142 (SdMDSCHeatFlowDeviation) to 162 (SdMDSCHeatFlow). A new list on every call.</summary>
        public static List<int> ModulatedDSCExtendedList
        {
            get { return Range(SdtSignalIds.SdMDSCHeatFlowDeviation, SdtSignalIds.SdMDSCHeatFlow); }
        }

        private static List<int> Range(SdtSignalIds first, SdtSignalIds last)
        {
            return Enumerable.Range((int)first, (int)last - (int)first + 1).ToList();
        }
    }

    /// <summary>The SDT test modes and who may choose them: Simultaneous every user level, All Tests (mode None: no mode filter) Sales and above.</summary>
    public static class SdtTestModes
    {
        private static readonly List<KeyValuePair<MercuryTestMode, string>> Modes = new List<KeyValuePair<MercuryTestMode, string>>
        {
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.None, "All Tests"),
            new KeyValuePair<MercuryTestMode, string>(MercuryTestMode.SimulReg, "Simultaneous")
        };

        /// <summary>The modes open to the user level, in a new list.</summary>
        public static List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel)
        {
            return Modes.Where(mode => mode.Key == MercuryTestMode.SimulReg || userLevel >= ApplicationUserLevel.Sales).ToList();
        }
    }

    /// <summary>The SDT test types: name, mode and the least privileged user level that may run each. A type of mode SimulReg can also run in dual sample mode; a type of mode None runs in single sample mode only. A type is open to its least user level and every level above it.</summary>
    public static class SdtTestTypes
    {
        private static readonly List<TestTypeEntry> Table = new List<TestTypeEntry>
        {
            new TestTypeEntry(MercuryProcedureType.Ramp_RampHighRes, "Ramp", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.StepAhead_StepAheadHighRes, "Step Ahead", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.StdOpt_StdOptHighRes, "Standard Options", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.Custom, "Custom", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.Purge, "Purge", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.Equilibrate, "Equilibrate", MercuryTestMode.SimulReg, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.Ramp_RampHighResModulated, "Modulated Ramp", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.StepAhead_StepAheadHighResModulated, "Modulated Step Ahead", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.StdOpt_StdOptHighResModulated, "Modulated Standard Options", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.Cp, "Heat Capacity", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.CpMDSC, "Modulated Heat Capacity", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.TempCalibration, "Temperature Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.KCellCalibration, "Cell Constant Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.HeatFlow, "Heat Flow Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.WeightCalibration, "Weight Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.AutoBaseline, "Baseline Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.AutoHeatCap, "Heat Capacity Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.AutoSDTTemperatureControlHigh, "High Temperature Control Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.AutoSDTTemperatureControlLow, "Low Temperature Control Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.SpecificHeatCapacityStepMethod_Calibration, "Specific Heat Capacity Step Calibration", MercuryTestMode.None, ApplicationUserLevel.User),
            new TestTypeEntry(MercuryProcedureType.InitializeTransducer, "Initialize Transducer", MercuryTestMode.None, ApplicationUserLevel.Service)
        };

        /// <summary>The types open to the user level, in table order: all of them for mode None, else those of the mode.</summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetFilteredList(MercuryTestMode mode, ApplicationUserLevel userLevel)
        {
            return Table
                .Where(entry => (mode == MercuryTestMode.None || entry.Mode == mode) && userLevel >= entry.LeastUserLevel)
                .Select(entry => new KeyValuePair<MercuryProcedureType, string>(entry.Type, entry.Name))
                .ToList();
        }

        /// <summary>Every type, in table order, with no filter.</summary>
        public static List<KeyValuePair<MercuryProcedureType, string>> GetAllTypes()
        {
            return Table.Select(entry => new KeyValuePair<MercuryProcedureType, string>(entry.Type, entry.Name)).ToList();
        }

        /// <summary>The name of the type; the enum name for a type not in the table.</summary>
        public static string GetName(MercuryProcedureType type)
        {
            TestTypeEntry entry = Table.FirstOrDefault(e => e.Type == type);
            return entry != null ? entry.Name : type.ToString();
        }

        private class TestTypeEntry
        {
            public TestTypeEntry(MercuryProcedureType type, string name, MercuryTestMode mode, ApplicationUserLevel leastUserLevel)
            {
                Type = type;
                Name = name;
                Mode = mode;
                LeastUserLevel = leastUserLevel;
            }

            public MercuryProcedureType Type { get; private set; }

            public string Name { get; private set; }

            public MercuryTestMode Mode { get; private set; }

            public ApplicationUserLevel LeastUserLevel { get; private set; }
        }
    }
}
