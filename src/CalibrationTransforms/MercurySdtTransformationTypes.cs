namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// The type names of the SDT calibration transformations: each transformation reports its
    /// name as its Type, AnalysisManager holds it under that name, and the auto-calibrations ask
    /// the document manager for it by that name (optionally followed by "#CommitApply").
    /// </summary>
    public static class MercurySdtTransformationTypes
    {
        /// <summary>
        /// The delta T baseline calibration (SdtMercuryBaselineCalTransformation).
        /// </summary>
        public const string Baseline = "MercurySdtBaselineCalibration";

        /// <summary>
        /// The heat flow calibration (SdtMercuryHeatFlowCalTransformation).
        /// </summary>
        public const string HeatFlow = "MercurySdtHeatFlowCalibration";

        /// <summary>
        /// The weight calibration (SdtMercuryWeightCalTransformation).
        /// </summary>
        public const string Weight = "MercurySdtWeightCalibration";

        /// <summary>
        /// The temperature calibration (MercuryTempCalSetTransformationSdt).
        /// </summary>
        public const string TempCal = "MercurySdtTemperatureCalibration";

        /// <summary>
        /// The heat capacity calibration (SdtMercuryHeatCapCalTransformation).
        /// </summary>
        public const string HeatCap = "MercurySdtHeatCapacityCalibration";
    }
}
