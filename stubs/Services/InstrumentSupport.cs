// Stand-in for the suite's CalroVex.InstrumentSupport library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentSupport
{
    public enum CalibrationTypes
    {
    }

    public enum DefaultStandardsEnum
    {
    }

    public interface IInstrumentItem
    {
    }

    public interface IMercuryCalibration
    {
    }

    public interface IMercuryInstrument
    {
    }

    public interface IMercuryProcedure
    {
    }

    public interface IMercuryRecord
    {
    }

    public class MercuryGetRecord : CalroVex.InstrumentSupport.IMercuryRecord
    {
    }

    public interface ISDTInstrument : CalroVex.InstrumentSupport.IMercuryInstrument
    {
    }

    public interface ISdtCalData : CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase
    {
    }

    public interface ISdtCpCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    public interface ISdtKcellCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    public interface ISdtTempCalData : CalroVex.InstrumentSupport.ISdtCalData
    {
    }

    public enum InstrumentConnectionState
    {
    }

    public enum MercuryExothermDirectionEnum
    {
    }

    public class MercuryHeatCpStandard
    {
    }

    public enum MercuryHeatFlowType
    {
    }

    public enum MercuryMotionState
    {
    }

    public enum MercuryProcedureType
    {
    }

    public class MercuryTemperatureKCellStandard
    {
    }

    public enum MercuryTestMode
    {
    }

    public enum MercuryThermocoupleTypeEnum
    {
    }

    public class HeatCapacityValues
    {
    }

    public abstract class InstrumentItemBase : CalroVex.InstrumentSupport.IInstrumentItem
    {
    }

    public class MercuryInstrumentTypes
    {
    }

    public static class MercuryPanTypes
    {
    }

    public enum MercuryPanTypesEnum
    {
    }

    public enum MercurySampleGasInputState
    {
    }

    public enum MercurySourceTwoGasType
    {
    }

    public enum MercurySensorLocation
    {
    }

    public enum MercuryTareState
    {
    }

    public class TAMetadataKeys
    {
    }
}
