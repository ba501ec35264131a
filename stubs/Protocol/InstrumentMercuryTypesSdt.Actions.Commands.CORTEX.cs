// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetTemperatureCalibrationResponse
    {
    }

    public class SDTCmdGetThermocoupleTypeResponse
    {
    }

    public class MercuryHeatFlowCalibrationPoint
    {
    }

    public class SDTDualDeltaTPoints
    {
    }

    public class SDTDualWeightPoints
    {
    }

    public class SdtDeltaTBaselineValues
    {
    }

    public class SdtEnthalpyTable
    {
    }

    public class SDTTemperatureOffsetTable
    {
    }

    public enum SDTGenericActions
    {
    }

    public class SDTCmdGetDeltaTBaselineCalibrationResponse
    {
    }

    public class SDTCmdGetDualDeltaTCalibrationResponse
    {
    }

    public class SDTCmdGetDualWeightCalibrationResponse
    {
    }

    public class SDTCmdGetExothermDownResponse
    {
    }

    public class SDTCmdGetFurnaceRoomTempResponse
    {
    }

    public class SDTCmdGetHeatFlowCalibrationResponse
    {
    }

    public class SDTCmdGetInitialRefWeightResponse
    {
    }

    public class SDTCmdGetInitialWeightResponse
    {
    }

    public class SDTCmdGetKCellCalibrationResponse
    {
    }

    public class SDTCmdGetRevHeatCapacityCalibrationResponse
    {
    }

    public class SDTCmdGetRoomTempResponse
    {
    }

    public class SDTCmdGetSampleModeResponse
    {
    }

    public class SDTCmdGetWeightCalibrationResponse
    {
    }
}
