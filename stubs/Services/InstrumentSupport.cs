// Stand-in for the suite's CalroVex.InstrumentSupport library (not in this repository): only the members the plug-in uses.
using System.Collections.Generic;
using System.IO;

namespace CalroVex.InstrumentSupport
{
    /// <summary>Calibration kinds. One kind goes by several names in the plug-in (the name a transform asks for, the response's own type, the log's name): those names share one value. The SDT-only kinds lie between SdtTransitionEnergy and SdtCpCalibrationParallel. HeatCapacitySapphire, which the heat-flow analysis asks for, has a value of its own that no summary is built for: that analysis's zone 0 is no Cp table.</summary>
    public enum CalibrationTypes
    {
        HeatFlow = 0,
        SDTHeatFlowCalibration = HeatFlow,
        SdtHeatFlowCal = HeatFlow,
        Weight = 1,
        WeightCal = Weight,
        WeightCalibration = Weight,
        WeightCalibrationRun = Weight,
        Baseline = 2,
        SignalSetup = Baseline,
        SDTBaseline = Baseline,
        SDT_CALIBRATION_MERCURY_BASELINE = Baseline,
        TemperatureControl = 3,
        KCell = TemperatureControl,
        KCellCal = TemperatureControl,
        KCellCalibration = TemperatureControl,
        HeatCapacity = TemperatureControl,
        Temperature = 4,
        TemperatureKCell = Temperature,
        SDTTemperatureCalibration = Temperature,
        SpecificHeatCapacity = 5,
        RevCp = SpecificHeatCapacity,
        Pressure = 6,
        ControlAtmosphere = 7,
        SdtTransitionEnergy = 8,
        DualWeight = 9,
        DualDeltaT = 10,
        SdtCpCalibrationParallel = 11,
        CryoCp = 12,
        TemperatureKcell = 13,
        Voltage = 14,
        HeatCapacitySapphire = 15
    }

    /// <summary>Kinds of calibration standard (IndiumStandard is another name of Indium).</summary>
    public enum DefaultStandardsEnum
    {
        Indium = 0,
        Unknown,
        Custom,
        Tin,
        Lead,
        Zinc,
        Aluminum,
        Silver,
        Gold,
        Copper,
        Alumel,
        Nickel,
        Ni83Co17,
        Ni63Co37,
        Ni37Co63,
        Cobalt,
        Sapphire,
        Polystyrene,
        IndiumStandard = Indium
    }

    /// <summary>A calibration summary of the SDT.</summary>
    public interface ISdtCalData : CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase
    {
    }

    /// <summary>A heat-capacity calibration summary of the SDT.</summary>
    public interface ISdtCpCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    /// <summary>A cell-constant calibration summary of the SDT.</summary>
    public interface ISdtKcellCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    /// <summary>A temperature calibration summary of the SDT.</summary>
    public interface ISdtTempCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    /// <summary>Connection state of the instrument.</summary>
    public enum InstrumentConnectionState
    {
        OnLine = 0
    }

    /// <summary>Direction in which an exotherm is plotted.</summary>
    public enum MercuryExothermDirectionEnum
    {
        Down = 0,
        Up,
        Unknown
    }

    /// <summary>A standard that a calibration is run on: its kind and its name. The default values are the ones it was made with; the user values start equal to them and can be changed.</summary>
    public abstract class MercuryStandardBase : CalroVex.InstrumentSupport.InstrumentItemBase
    {
        /// <summary>Creates an empty standard (Unknown, no name), to be filled by reading it.</summary>
        protected MercuryStandardBase()
        {
            Standard = CalroVex.InstrumentSupport.DefaultStandardsEnum.Unknown;
            DefaultName = "";
            UserName = "";
        }

        /// <summary>Creates a standard of the kind with the name.</summary>
        protected MercuryStandardBase(CalroVex.InstrumentSupport.DefaultStandardsEnum standard, string name)
        {
            Standard = standard;
            DefaultName = name ?? "";
            UserName = DefaultName;
        }

        /// <summary>The kind of standard.</summary>
        public CalroVex.InstrumentSupport.DefaultStandardsEnum Standard { get; set; }

        /// <summary>The name the standard was made with.</summary>
        public string DefaultName { get; set; }

        /// <summary>The name shown to the user (at first the default name).</summary>
        public string UserName { get; set; }

        /// <summary>Writes the kind and the two names.</summary>
        protected void WriteStandard(BinaryWriter writer)
        {
            writer.Write((int)Standard);
            writer.Write(DefaultName ?? "");
            writer.Write(UserName ?? "");
        }

        /// <summary>Reads the kind and the two names in the order WriteStandard wrote them.</summary>
        protected void ReadStandard(BinaryReader reader)
        {
            Standard = (CalroVex.InstrumentSupport.DefaultStandardsEnum)reader.ReadInt32();
            DefaultName = reader.ReadString();
            UserName = reader.ReadString();
        }
    }

    /// <summary>A heat-capacity standard: a table of specific heat capacity by temperature, and the two temperatures it was made with.</summary>
    public class MercuryHeatCpStandard : CalroVex.InstrumentSupport.MercuryStandardBase
    {
        /// <summary>Creates an empty standard (Unknown, no name, empty tables), to be filled by reading it.</summary>
        public MercuryHeatCpStandard()
        {
            DefaultCpValues = new Dictionary<float, float>();
            UserCpValues = new Dictionary<float, float>();
        }

        /// <summary>Creates a standard; the user values start as copies of the given ones.</summary>
        /// <param name="standard">the kind of standard</param>
        /// <param name="name">its name</param>
        /// <param name="maximumTemperature">the upper temperature of the standard's range</param>
        /// <param name="minimumTemperature">the lower temperature of the standard's range</param>
        /// <param name="cpValues">specific heat capacity by temperature</param>
        public MercuryHeatCpStandard(CalroVex.InstrumentSupport.DefaultStandardsEnum standard, string name, float maximumTemperature, float minimumTemperature, Dictionary<float, float> cpValues)
            : base(standard, name)
        {
            DefaultMaximumTemperature = maximumTemperature;
            UserMaximumTemperature = maximumTemperature;
            DefaultMinimumTemperature = minimumTemperature;
            UserMinimumTemperature = minimumTemperature;
            DefaultCpValues = new Dictionary<float, float>(cpValues ?? new Dictionary<float, float>());
            UserCpValues = new Dictionary<float, float>(DefaultCpValues);
        }

        /// <summary>The upper temperature the standard was made with.</summary>
        public float DefaultMaximumTemperature { get; set; }

        /// <summary>The upper temperature as the user set it.</summary>
        public float UserMaximumTemperature { get; set; }

        /// <summary>The lower temperature the standard was made with.</summary>
        public float DefaultMinimumTemperature { get; set; }

        /// <summary>The lower temperature as the user set it.</summary>
        public float UserMinimumTemperature { get; set; }

        /// <summary>Specific heat capacity by temperature, as the standard was made.</summary>
        public Dictionary<float, float> DefaultCpValues { get; set; }

        /// <summary>Specific heat capacity by temperature, as the user set it.</summary>
        public Dictionary<float, float> UserCpValues { get; set; }

        /// <summary>Writes the standard to a stream of other data (protocol version 0).</summary>
        public void WriteToBinary(BinaryWriter writer)
        {
            WriteToBinary(writer, 0);
        }

        /// <summary>Reads the standard from a stream of other data (protocol version 0).</summary>
        public void ReadFromBinary(BinaryReader reader)
        {
            ReadFromBinary(reader, 0);
        }

        /// <summary>Writes kind, names, the four temperatures, then each table as its count and its pairs.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            WriteStandard(writer);
            writer.Write(DefaultMaximumTemperature);
            writer.Write(UserMaximumTemperature);
            writer.Write(DefaultMinimumTemperature);
            writer.Write(UserMinimumTemperature);
            WriteTable(writer, DefaultCpValues);
            WriteTable(writer, UserCpValues);
        }

        /// <summary>Reads the fields in the order Write wrote them.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            ReadStandard(reader);
            DefaultMaximumTemperature = reader.ReadSingle();
            UserMaximumTemperature = reader.ReadSingle();
            DefaultMinimumTemperature = reader.ReadSingle();
            UserMinimumTemperature = reader.ReadSingle();
            DefaultCpValues = ReadTable(reader);
            UserCpValues = ReadTable(reader);
        }

        private static void WriteTable(BinaryWriter writer, Dictionary<float, float> table)
        {
            var values = table ?? new Dictionary<float, float>();
            writer.Write(values.Count);
            foreach (var pair in values)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value);
            }
        }

        private static Dictionary<float, float> ReadTable(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            var table = new Dictionary<float, float>();
            for (var i = 0; i < count; i++)
            {
                var temperature = reader.ReadSingle();
                table[temperature] = reader.ReadSingle();
            }
            return table;
        }
    }

    /// <summary>Heat-flow model of a measurement. The SDT has one model, written as Default and read back as NotSet or AxialDsc.</summary>
    public enum MercuryHeatFlowType
    {
        Default = 0,
        NotSet = Default,
        AxialDsc = Default,
        T1 = 1,
        T4 = 2,
        T4P = 3
    }

    /// <summary>Direction in which the furnace is moving, or Stopped part way.</summary>
    public enum MercuryMotionState
    {
        MovingOpen = 0,
        MovingClosed,
        Stopped
    }

    /// <summary>Kind of test (the procedure's template).</summary>
    public enum MercuryProcedureType
    {
        TempCalibration = 0,
        KCellCalibration,
        MercuryProcedureTypeTGA = 3,
        HeatFlow,
        WeightCalibration,
        CpMDSC,
        Cp,
        PressureOnlyDSC,
        InitializeTransducer,
        PressureDSCPower,
        StepAhead_StepAheadHighRes,
        Ramp_RampHighRes,
        StdOpt_StdOptHighRes,
        None,
        StepAhead_StepAheadHighResModulated,
        Ramp_RampHighResModulated,
        StdOpt_StdOptHighResModulated,
        AutoSDTTemperatureControlHigh,
        AutoSDTTemperatureControlLow,
        AutoHeatCap,
        Custom,
        Purge,
        Equilibrate,
        SpecificHeatCapacityStepMethod_Calibration,

        // Same value as HeatFlow: the heat-flow transform builds its baseline from the empty run (test type
        // HeatFlow) through the baseline transform, which takes only Precision or TGA runs.
        MercuryProcedureTypePrecision = HeatFlow,

        // An auto-calibration runs its tests under its own type, which its transform must take: weight takes
        // WeightCalibration, heat flow HeatFlow, baseline Precision or TGA (HeatFlow is taken: the zone and auto-cal
        // switches need distinct labels).
        AutoCalHighTempHeatFlow = WeightCalibration,
        AutoCalLowTempHeatFlow = HeatFlow,
        AutoBaseline = MercuryProcedureTypeTGA,

        // The temperature transform takes TempCalibration or KCellCalibration: two of the four types, those not given
        // an automated-calibration zone (nor are manual runs); the one with a Curie case (a Curie point has no
        // enthalpy) is the temperature calibration. High and Low keep their own values and are refused.
        AutoSDTTemperatureControl = TempCalibration,
        AutoSDTTemperatureControlParallel = KCellCalibration
    }

    /// <summary>A temperature and cell-constant standard: a melting point with its enthalpy, or a Curie point (no enthalpy).</summary>
    public class MercuryTemperatureKCellStandard : CalroVex.InstrumentSupport.MercuryStandardBase
    {
        /// <summary>Creates an empty standard (Unknown, no name, zero values), to be filled by reading it.</summary>
        public MercuryTemperatureKCellStandard()
        {
        }

        /// <summary>Creates a melting-point standard; the user values start equal to the given ones.</summary>
        /// <param name="standard">the kind of standard</param>
        /// <param name="name">its name</param>
        /// <param name="temperature">the transition temperature, in °C</param>
        /// <param name="enthalpy">the enthalpy of the transition, in J/g</param>
        public MercuryTemperatureKCellStandard(CalroVex.InstrumentSupport.DefaultStandardsEnum standard, string name, float temperature, float enthalpy)
            : base(standard, name)
        {
            DefaultTemperature = temperature;
            UserTemperature = temperature;
            DefaultEnthalpy = enthalpy;
            UserEnthalpy = enthalpy;
        }

        /// <summary>Creates a Curie-point standard (the flag says whether it is one); its enthalpy is zero.</summary>
        /// <param name="standard">the kind of standard</param>
        /// <param name="name">its name</param>
        /// <param name="temperature">the transition temperature, in °C</param>
        /// <param name="isCurie">true for a Curie-point standard</param>
        public MercuryTemperatureKCellStandard(CalroVex.InstrumentSupport.DefaultStandardsEnum standard, string name, float temperature, bool isCurie)
            : this(standard, name, temperature, 0f)
        {
            IsCurie = isCurie;
        }

        /// <summary>The transition temperature the standard was made with, in °C.</summary>
        public float DefaultTemperature { get; set; }

        /// <summary>The transition temperature as the user set it, in °C.</summary>
        public float UserTemperature { get; set; }

        /// <summary>The enthalpy the standard was made with, in J/g.</summary>
        public float DefaultEnthalpy { get; set; }

        /// <summary>The enthalpy as the user set it, in J/g.</summary>
        public float UserEnthalpy { get; set; }

        /// <summary>True for a Curie-point standard.</summary>
        public bool IsCurie { get; set; }

        /// <summary>Writes kind, names, the four values and the Curie flag.</summary>
        protected override void Write(BinaryWriter writer, int protocolVersion)
        {
            WriteStandard(writer);
            writer.Write(DefaultTemperature);
            writer.Write(UserTemperature);
            writer.Write(DefaultEnthalpy);
            writer.Write(UserEnthalpy);
            writer.Write(IsCurie);
        }

        /// <summary>Reads the fields in the order Write wrote them.</summary>
        protected override void Read(BinaryReader reader, int protocolVersion)
        {
            ReadStandard(reader);
            DefaultTemperature = reader.ReadSingle();
            UserTemperature = reader.ReadSingle();
            DefaultEnthalpy = reader.ReadSingle();
            UserEnthalpy = reader.ReadSingle();
            IsCurie = reader.ReadBoolean();
        }
    }

    /// <summary>Sampling mode a test list is filtered by.</summary>
    public enum MercuryTestMode
    {
        None = 0,
        SimulReg
    }

    /// <summary>One row of a heat-capacity calibration table: a temperature and its value. Rows with equal values are equal.</summary>
    public struct HeatCapacityValues
    {
        /// <summary>Creates a row.</summary>
        /// <param name="temp">the temperature, in °C</param>
        /// <param name="cp">the value at that temperature</param>
        public HeatCapacityValues(float temp, float cp)
        {
            Temp = temp;
            Cp = cp;
        }

        /// <summary>The temperature, in °C.</summary>
        public float Temp { get; }

        /// <summary>The value at that temperature.</summary>
        public float Cp { get; }
    }

    /// <summary>Kinds of Mercury instrument (the SDT's two names share one value).</summary>
    public enum MercuryInstrumentTypes
    {
        Sdt = 0,
        SDT = Sdt
    }

    /// <summary>Names of the pan types.</summary>
    public static class MercuryPanTypes
    {
        /// <summary>The name of a pan type as shown to the user.</summary>
        public static string GetName(CalroVex.InstrumentSupport.MercuryPanTypesEnum panType)
        {
            return panType.ToString();
        }
    }

    /// <summary>A pan type with the description shown for it.</summary>
    public class MercuryPanTypeInfo
    {
        /// <summary>Describes the pan type.</summary>
        public MercuryPanTypeInfo(CalroVex.InstrumentSupport.MercuryPanTypesEnum panType)
        {
            PanType = panType;
        }

        /// <summary>The pan type.</summary>
        public CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; }

        /// <summary>The pan type's name as shown to the user.</summary>
        public string UserDescription
        {
            get { return CalroVex.InstrumentSupport.MercuryPanTypes.GetName(PanType); }
        }
    }

    /// <summary>Pan types.</summary>
    public enum MercuryPanTypesEnum
    {
        None = 0,
        Hermetic
    }

    /// <summary>Which gas input feeds the sample.</summary>
    public enum MercurySampleGasInputState
    {
        Unknown = 0,
        Source2,
        Input1
    }

    /// <summary>Gas type of a gas source.</summary>
    public enum MercurySourceTwoGasType
    {
        Unknown = 0,
        Nitrogen,
        Air
    }

    /// <summary>Side of the balance a pan sits on.</summary>
    public enum MercurySensorLocation
    {
        Reference = 0,
        Sample
    }

    /// <summary>Tare state of a pan.</summary>
    public enum MercuryTareState
    {
        NeverTared = 0,
        Tared
    }

    /// <summary>Keys of the results files' metadata.</summary>
    public static class TAMetadataKeys
    {
        /// <summary>Keys of the metadata; their names are the keys' text.</summary>
        public enum MetadataEx
        {
            TempCalRows = 0,
            procedureGUID
        }
    }
}
