// Stand-in for the suite's SDT analysis variable sets (CalroVex.ThermalCommon.Analysis, not in this repository): only the members the plug-in uses.
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.ThermalCommon.Analysis
{
    // The calibration analyses read their input runs through these names. A run holds only the
    // variables its signals record (SdtSignalToVariableDictionary), so every name read from an input
    // run is the signal variable it stands for (a join: the same value under a second name). Names
    // that are only columns of an analysis's own output zones have their own identity.

    /// <summary>The variables of the delta T baseline calibration.</summary>
    public static class SDTBaselineAnalysisVariables
    {
        /// <summary>The uncalibrated reference temperature, the temperature axis of the baseline.</summary>
        // Same variable as ThermalVariableConstants.RefTempRawC (signal 15): the heat-flow transform
        // writes this column through RefTempRawC and SdtCalData reads the baseline grid through it.
        public static readonly Guid UncalibratedReferenceTemperature = ThermalVariableConstants.RefTempRawC;

        /// <summary>The uncalibrated temperature difference (delta T) whose empty-pan values are the baseline.</summary>
        // Same variable as ThermalVariableConstants.UncalibratedDeltaT_C (signal 91), the delta T before
        // any calibration; also SDTHeatFlowAnalysisVariables.DeltaTVariable, which SdtCalData reads the
        // baseline grid through.
        public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.UncalibratedDeltaT_C;
    }

    /// <summary>The variables of the dual delta T calibration (sensor A is the sample side, B the reference side).</summary>
    public static class SDTDualDeltaTAnalysisVariables
    {
        /// <summary>The temperature of the dual delta T table (an output column of the heat-flow calibration).</summary>
        public static readonly Guid Temperature = new Guid("cde250c1-3ce0-4840-908d-223e0400cdd9");

        /// <summary>The sample-side (A) delta T, uncalibrated.</summary>
        // Same variable as ThermalVariableConstants.DualSampleDeltaTUnc_C (signal 169): read from the
        // empty run as the uncalibrated sample-side delta T.
        public static readonly Guid DeltaTA = ThermalVariableConstants.DualSampleDeltaTUnc_C;

        /// <summary>The reference-side (B) delta T, uncalibrated.</summary>
        // Same variable as ThermalVariableConstants.DualReferenceDeltaTUnc_C (signal 170): read from the
        // empty run as the uncalibrated reference-side delta T.
        public static readonly Guid DeltaTB = ThermalVariableConstants.DualReferenceDeltaTUnc_C;
    }

    /// <summary>The variables of the dual weight calibration (beam A is the sample side, B the reference side).</summary>
    public static class SDTDualWeightAnalysisVariables
    {
        /// <summary>The temperature the dual signals are read against.</summary>
        // Same variable as ThermalVariableConstants.ReferenceTemperature_C (signal 166), the temperature
        // of the signal block that records the uncalibrated dual weights and delta Ts (166 to 172).
        public static readonly Guid Temperature = ThermalVariableConstants.ReferenceTemperature_C;

        /// <summary>The sample-beam (A) weight, uncalibrated, in mg.</summary>
        // Same variable as ThermalVariableConstants.DualSampleWeightUnc_mg (signal 167).
        public static readonly Guid UncalibratedWeightA = ThermalVariableConstants.DualSampleWeightUnc_mg;

        /// <summary>The reference-beam (B) weight, uncalibrated, in mg.</summary>
        // Same variable as ThermalVariableConstants.DualReferenceWeightUnc_mg (signal 168).
        public static readonly Guid UncalibratedWeightB = ThermalVariableConstants.DualReferenceWeightUnc_mg;

        /// <summary>The sample-beam (A) weight change from the first point (an output column of the heat-flow calibration).</summary>
        public static readonly Guid WeightA = new Guid("7175b0d8-e8c3-41ce-9a79-7eeff23b2cca");

        /// <summary>The reference-beam (B) weight change from the first point (an output column of the heat-flow calibration).</summary>
        public static readonly Guid WeightB = new Guid("5a1666d7-ccdf-4563-8ca7-34c65cd2bbd3");
    }

    /// <summary>The variables of the heat-flow (E-curve) calibration.</summary>
    public static class SDTHeatFlowAnalysisVariables
    {
        /// <summary>The uncalibrated temperature the E-curve and its baseline are read against.</summary>
        // Same variable as ThermalVariableConstants.RefTempRawC (signal 15): SdtCalData sends it as the
        // raw temperature, and the heat-flow transform stores delta T read against it under RefTempRawC
        // (the uncalibrated baseline zone), as the baseline transform does.
        public static readonly Guid TemperatureVariable = ThermalVariableConstants.RefTempRawC;

        /// <summary>The uncalibrated delta T.</summary>
        // Same variable as ThermalVariableConstants.UncalibratedDeltaT_C (signal 91), and so as
        // SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference.
        public static readonly Guid DeltaTVariable = ThermalVariableConstants.UncalibratedDeltaT_C;

        /// <summary>The E-curve value (an output column of the heat-flow calibration).</summary>
        // Same variable as ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve: the transform
        // adds the column under this name and writes its values under that one.
        public static readonly Guid Ecurve = ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve;
    }

    /// <summary>The variables of the temperature and cell-constant calibrations.</summary>
    public static class SDTTempCalAnalysisVariables
    {
        /// <summary>The temperature the cell-constant analysis takes its onset and enthalpy against.</summary>
        // Same variable as VariableConstants.Temperature (signal 103): one of the signals the
        // transform requires, the temperature that is not the uncalibrated one.
        public static readonly Guid TemperatureVariable = VariableConstants.Temperature;

        /// <summary>The uncalibrated heat flow, in mW.</summary>
        // Same variable as ThermalVariableConstants.UncalibratedHeatFlow_mW (signal 87).
        public static readonly Guid UncalibratedHeatFlow = ThermalVariableConstants.UncalibratedHeatFlow_mW;

        /// <summary>The uncalibrated sample temperature, the one the temperature calibration corrects.</summary>
        // Same variable as ThermalVariableConstants.SampleTempRawC (signal 25), the raw sample temperature.
        public static readonly Guid UncalibratedTemperature = ThermalVariableConstants.SampleTempRawC;

        /// <summary>The uncalibrated delta T, whose onset the temperature calibration measures.</summary>
        // Same variable as ThermalVariableConstants.UncalibratedDeltaT_C (signal 91), as
        // SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference.
        public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.UncalibratedDeltaT_C;
    }

    /// <summary>The variables of the weight calibration.</summary>
    public static class SDTWeightCalAnalysisVariables
    {
        /// <summary>The temperature the range of the weight-calibration runs is taken from.</summary>
        // Same variable as ThermalVariableConstants.RefTempRawC (signal 15), as
        // SDTHeatFlowAnalysisVariables.TemperatureVariable, which CanTransform reads for the same last
        // temperature; the runs hold it as UncalibratedReferenceTemperature.
        public static readonly Guid TemperatureVariable = ThermalVariableConstants.RefTempRawC;

        /// <summary>The sample-beam weight signal.</summary>
        // Same variable as ThermalVariableConstants.SampleWeightRawMV (signal 33): the transform reads the
        // weighted run through SampleWeightRawMV and subtracts the empty run's values read through this.
        public static readonly Guid SampleWeightVariable = ThermalVariableConstants.SampleWeightRawMV;

        /// <summary>The reference-beam weight signal.</summary>
        // Same variable as ThermalVariableConstants.ReferenceWeightRawMV (signal 39), for the same reason.
        public static readonly Guid RefWeightVariable = ThermalVariableConstants.ReferenceWeightRawMV;

        /// <summary>The uncalibrated reference temperature, the temperature axis of the delta T table.</summary>
        // Same variable as ThermalVariableConstants.RefTempRawC (signal 15), as
        // SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature.
        public static readonly Guid UncalibratedReferenceTemperature = ThermalVariableConstants.RefTempRawC;

        /// <summary>The uncalibrated delta T.</summary>
        // Same variable as ThermalVariableConstants.UncalibratedDeltaT_C (signal 91), as
        // SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference.
        public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.UncalibratedDeltaT_C;
    }
}
