// Stand-in for the suite's CalroVex.ThermalResources.Properties library (not in this repository): only the members the plug-in uses.

namespace CalroVex.ThermalResources.Properties
{
    /// <summary>The suite's resource strings, in plain English.</summary>
    public class Resources
    {
        /// <summary>Label of the air-cool end temperature.</summary>
        public static string AirCoolUntilTemperatureIsBelow { get { return "Air Cool Until Temperature Is Below"; } }

        /// <summary>Name of the Alumel Curie-point standard.</summary>
        public static string Alumel { get { return "Alumel"; } }

        /// <summary>Name of the aluminum temperature standard.</summary>
        public static string Aluminum { get { return "Aluminum"; } }

        /// <summary>Status text while an analysis runs; {0} is the analysis name.</summary>
        public static string Analyzing { get { return "Analyzing {0}..."; } }

        /// <summary>Warning when an auto calibration fails; {0} is the reason.</summary>
        public static string AutoCalFailed { get { return "Auto calibration failed: {0}"; } }

        /// <summary>Status prefix of auto-calibration messages; {0} is the message.</summary>
        public static string AutoCalibration { get { return "Auto calibration: {0}"; } }

        /// <summary>Name of the autosampler board.</summary>
        public static string AutoSampler { get { return "Autosampler"; } }

        /// <summary>Label of the autosampler firmware version.</summary>
        public static string AutoVersion { get { return "Autosampler Version"; } }

        /// <summary>Name of the uncalibrated baseline zone.</summary>
        public static string Baseline { get { return "Baseline"; } }

        /// <summary>File name of a baseline calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string BaselineFileNameTemplate { get { return "BaselineCalibration_{0}_{1}"; } }

        /// <summary>Word that follows a board name in its bootloader version label.</summary>
        public static string Bootloader { get { return "Bootloader"; } }

        /// <summary>Heading of the list of signals a calibration file lacks.</summary>
        public static string CalibrationMissingVariablesError { get { return "The calibration cannot run because these signals are missing:"; } }

        /// <summary>Label of a cell-constant value.</summary>
        public static string CellConstant1 { get { return "Cell Constant"; } }

        /// <summary>Heading of the cell-constant calibration.</summary>
        public static string CellConstantCalibration { get { return "Cell Constant Calibration"; } }

        /// <summary>File name of a cell-constant calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string CellConstantCalibrationFileName { get { return "CellConstantCalibration_{0}_{1}"; } }

        /// <summary>Label of gas channel A.</summary>
        public static string ChannelA { get { return "Channel A"; } }

        /// <summary>Label of gas channel B.</summary>
        public static string ChannelB { get { return "Channel B"; } }

        /// <summary>Name of the cobalt Curie-point standard.</summary>
        public static string Cobalt { get { return "Cobalt"; } }

        /// <summary>Label of the sample comments.</summary>
        public static string Comments { get { return "Comments"; } }

        /// <summary>Name of the copper temperature standard.</summary>
        public static string Copper { get { return "Copper"; } }

        /// <summary>Label of the correct (known) temperature.</summary>
        public static string Correct { get { return "Correct"; } }

        /// <summary>Label of a heat capacity value.</summary>
        public static string Cp { get { return "Cp"; } }

        /// <summary>Label of the date a calibration was applied.</summary>
        public static string DateApplied { get { return "Date Applied"; } }

        /// <summary>Unit symbol of degrees Celsius.</summary>
        public static string DegreesC { get { return "°C"; } }

        /// <summary>Name of the delta T calibration zone.</summary>
        public static string DeltaTCalibration { get { return "Delta T Calibration"; } }

        /// <summary>Label of a calibration description.</summary>
        public static string Description { get { return "Description"; } }

        /// <summary>Exotherm direction down.</summary>
        public static string Down { get { return "Down"; } }

        /// <summary>Name of the DTA signal setup (baseline) calibration.</summary>
        public static string DTASignalSetup { get { return "DTA Signal Setup"; } }

        /// <summary>Label of the PID derivative term signal.</summary>
        public static string DTerm { get { return "D Term"; } }

        /// <summary>Name of the dual delta T calibration.</summary>
        public static string DualDeltaT { get { return "Dual Delta T"; } }

        /// <summary>Dual-sample sampling mode.</summary>
        public static string DualSampleMode { get { return "Dual Sample"; } }

        /// <summary>Name of the dual weight calibration.</summary>
        public static string DualWeight { get { return "Dual Weight"; } }

        /// <summary>Label of the air-cool option.</summary>
        public static string EnableAirCool { get { return "Enable Air Cool"; } }

        /// <summary>Label of the delay at the end of a test.</summary>
        public static string EndOfTestDelay { get { return "End of Test Delay"; } }

        /// <summary>Text shown when a value could not be read.</summary>
        public static string ErrorReading { get { return "Error Reading"; } }

        /// <summary>Label of the exotherm direction.</summary>
        public static string ExothermDirection { get { return "Exotherm Direction"; } }

        /// <summary>Alarm when the standards cannot be loaded.</summary>
        public static string FailedToLoadTempStandards { get { return "Failed to load the temperature standards."; } }

        /// <summary>Alarm when the Cp standards cannot be saved; {0} is the file path.</summary>
        public static string FailedToSaveHeatCpStandards { get { return "Failed to save the heat capacity standards to {0}."; } }

        /// <summary>Label of a file name.</summary>
        public static string FileName { get { return "File Name"; } }

        /// <summary>File name modifier of the baseline calibration.</summary>
        public static string FileNameModifierBaselineCalibration { get { return "BaselineCal"; } }

        /// <summary>File name modifier of the heat flow calibration.</summary>
        public static string FileNameModifierHeatFlowCalibration { get { return "HeatFlowCal"; } }

        /// <summary>File name modifier of the temperature calibration.</summary>
        public static string FileNameModifierTempCalSet { get { return "TempCal"; } }

        /// <summary>File name modifier of the weight calibration.</summary>
        public static string FileNameModifierWeightCalibration { get { return "WeightCal"; } }

        /// <summary>Label of a file path.</summary>
        public static string FilePath { get { return "File Path"; } }

        /// <summary>Heading of the furnace room temperature calibration.</summary>
        public static string FurnaceRoomTemp { get { return "Furnace Room Temperature"; } }

        /// <summary>Label of the gas 1 type.</summary>
        public static string Gas1Type { get { return "Gas 1 Type"; } }

        /// <summary>Label of the gas 2 type.</summary>
        public static string Gas2Type { get { return "Gas 2 Type"; } }

        /// <summary>Label of the gas 3 type.</summary>
        public static string Gas3Type { get { return "Gas 3 Type"; } }

        /// <summary>Label of the gas 4 type.</summary>
        public static string Gas4Type { get { return "Gas 4 Type"; } }

        /// <summary>Word that follows a channel name in its selected-gas label.</summary>
        public static string GasSelected { get { return "Gas Selected"; } }

        /// <summary>Label of a gas type.</summary>
        public static string GasType { get { return "Gas Type"; } }

        /// <summary>Name of the gold temperature standard.</summary>
        public static string Gold { get { return "Gold"; } }

        /// <summary>Label of a calibration GUID.</summary>
        public static string GUID { get { return "GUID"; } }

        /// <summary>File name of a heat capacity calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string HeatCapacityCalFileNameTemplate { get { return "HeatCapacityCalibration_{0}_{1}"; } }

        /// <summary>File name of a heat flow calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string HeatFlowCalFileNameTemplate { get { return "HeatFlowCalibration_{0}_{1}"; } }

        /// <summary>Name of the heat flow calibration.</summary>
        public static string HeatFlowCalibration { get { return "Heat Flow Calibration"; } }

        /// <summary>Heat flow type T1.</summary>
        public static string HeatFlowT1 { get { return "T1"; } }

        /// <summary>Heat flow type T4.</summary>
        public static string HeatFlowT4 { get { return "T4"; } }

        /// <summary>Heat flow type T4P.</summary>
        public static string HeatFlowT4P { get { return "T4P"; } }

        /// <summary>Name of the indium temperature standard.</summary>
        public static string Indium { get { return "Indium"; } }

        /// <summary>Label of the initial sample weight.</summary>
        public static string InitialWeight { get { return "Initial Weight"; } }

        /// <summary>Label of the PID integral term signal.</summary>
        public static string ITerm { get { return "I Term"; } }

        /// <summary>Label of a known temperature.</summary>
        public static string Known { get { return "Known"; } }

        /// <summary>Name of the lead temperature standard.</summary>
        public static string Lead { get { return "Lead"; } }

        /// <summary>Label of a measured temperature.</summary>
        public static string Measured { get { return "Measured"; } }

        /// <summary>Unit symbol of milligrams.</summary>
        public static string mg { get { return "mg"; } }

        /// <summary>Unit symbol of minutes.</summary>
        public static string minutes { get { return "min"; } }

        /// <summary>Name of the Ni37Co63 Curie-point standard.</summary>
        public static string Ni37Co63 { get { return "Ni37Co63"; } }

        /// <summary>Name of the Ni63Co37 Curie-point standard.</summary>
        public static string Ni63Co37 { get { return "Ni63Co37"; } }

        /// <summary>Name of the Ni83Co17 Curie-point standard.</summary>
        public static string Ni83Co17 { get { return "Ni83Co17"; } }

        /// <summary>Name of the nickel Curie-point standard.</summary>
        public static string Nickel { get { return "Nickel"; } }

        /// <summary>The answer no.</summary>
        public static string No { get { return "No"; } }

        /// <summary>Text shown when a calibration is not applied.</summary>
        public static string NotApplied { get { return "Not Applied"; } }

        /// <summary>Text shown when a value is not available.</summary>
        public static string NotAvailable { get { return "Not Available"; } }

        /// <summary>Label of the sample notes.</summary>
        public static string Notes { get { return "Notes"; } }

        /// <summary>Label of the operator.</summary>
        public static string Operator { get { return "Operator"; } }

        /// <summary>Word that follows a sample name in its pan number label.</summary>
        public static string PanNumber { get { return "Pan Number"; } }

        /// <summary>Label of the pan type.</summary>
        public static string PanType { get { return "Pan Type"; } }

        /// <summary>Name of the PCU board.</summary>
        public static string PCU { get { return "PCU"; } }

        /// <summary>Label of the PCU firmware version.</summary>
        public static string PCUVersion { get { return "PCU Version"; } }

        /// <summary>Name of the polystyrene heat capacity standard.</summary>
        public static string Polystyrene { get { return "Polystyrene"; } }

        /// <summary>Label of the requested power signal.</summary>
        public static string PowerRequested { get { return "Power Requested"; } }

        /// <summary>Label of the procedure.</summary>
        public static string Procedure { get { return "Procedure"; } }

        /// <summary>Label of the procedure name.</summary>
        public static string ProcedureName { get { return "Procedure Name"; } }

        /// <summary>Label of the project.</summary>
        public static string project { get { return "Project"; } }

        /// <summary>Label of the project name.</summary>
        public static string ProjectName { get { return "Project Name"; } }

        /// <summary>Label of the PID proportional term signal.</summary>
        public static string PTerm { get { return "P Term"; } }

        /// <summary>Label of the reference beam gain.</summary>
        public static string ReferenceBeamGain { get { return "Reference Beam Gain"; } }

        /// <summary>Label of the reference beam weight.</summary>
        public static string ReferenceBeamWeight { get { return "Reference Beam Weight"; } }

        /// <summary>Label of the reference beam weight at 200 °C.</summary>
        public static string ReferenceBeamWeightAt200C { get { return "Reference Beam Weight at 200 °C"; } }

        /// <summary>Label of the reference mass.</summary>
        public static string ReferenceMass { get { return "Reference Mass"; } }

        /// <summary>Label of the reference pan number.</summary>
        public static string ReferencePanNumber { get { return "Reference Pan Number"; } }

        /// <summary>Label of the reference pan type.</summary>
        public static string ReferencePanType { get { return "Reference Pan Type"; } }

        /// <summary>Label of the reference weight.</summary>
        public static string ReferenceWeight { get { return "Reference Weight"; } }

        /// <summary>Name of the reversing heat capacity calibration.</summary>
        public static string RevCpCalibration { get { return "Reversing Cp Calibration"; } }

        /// <summary>Heading of the room temperature calibration.</summary>
        public static string RoomTemperatureCalibration { get { return "Room Temperature Calibration"; } }

        /// <summary>Name of sample A.</summary>
        public static string SampleA { get { return "Sample A"; } }

        /// <summary>Label of the sample A mass.</summary>
        public static string SampleAMass { get { return "Sample A Mass"; } }

        /// <summary>Label of the pre-weighed sample A mass.</summary>
        public static string SampleAMassPreWeigh { get { return "Sample A Mass (Pre-weigh)"; } }

        /// <summary>Label of the sample A name.</summary>
        public static string SampleAName { get { return "Sample A Name"; } }

        /// <summary>Label of the sample A pan type.</summary>
        public static string SampleAPanType { get { return "Sample A Pan Type"; } }

        /// <summary>Name of sample B.</summary>
        public static string SampleB { get { return "Sample B"; } }

        /// <summary>Label of the sample beam gain.</summary>
        public static string SampleBeamGain { get { return "Sample Beam Gain"; } }

        /// <summary>Label of the sample beam weight.</summary>
        public static string SampleBeamWeight { get { return "Sample Beam Weight"; } }

        /// <summary>Label of the sample beam weight at 200 °C.</summary>
        public static string SampleBeamWeightAt200C { get { return "Sample Beam Weight at 200 °C"; } }

        /// <summary>Label of the sample B mass.</summary>
        public static string SampleBMass { get { return "Sample B Mass"; } }

        /// <summary>Label of the pre-weighed sample B mass.</summary>
        public static string SampleBMassPreWeigh { get { return "Sample B Mass (Pre-weigh)"; } }

        /// <summary>Label of the sample B name.</summary>
        public static string SampleBName { get { return "Sample B Name"; } }

        /// <summary>Label of the sample B pan type.</summary>
        public static string SampleBPanType { get { return "Sample B Pan Type"; } }

        /// <summary>Label of the sample mass.</summary>
        public static string SampleMass { get { return "Sample Mass"; } }

        /// <summary>Label of the sample name.</summary>
        public static string SampleName { get { return "Sample Name"; } }

        /// <summary>Label of the sample pan number.</summary>
        public static string SamplePanNumber { get { return "Sample Pan Number"; } }

        /// <summary>Label of the sample pan type.</summary>
        public static string SamplePanType { get { return "Sample Pan Type"; } }

        /// <summary>Label of the sample weight.</summary>
        public static string SampleWeight { get { return "Sample Weight"; } }

        /// <summary>Label of the sampling mode.</summary>
        public static string SamplingMode { get { return "Sampling Mode"; } }

        /// <summary>Name of the sapphire heat capacity standard.</summary>
        public static string Sapphire { get { return "Sapphire"; } }

        /// <summary>Name of the E-curve zone.</summary>
        public static string SDTWeightCalTransformation_ECurveStepName { get { return "E-Curve"; } }

        /// <summary>Name of the empty run zone.</summary>
        public static string SDTWeightCalTransformation_EmptyStepName { get { return "Empty Run"; } }

        /// <summary>Name of the sample run zone.</summary>
        public static string SDTWeightCalTransformation_SampleStepName { get { return "Sample Run"; } }

        /// <summary>Label of the selected gas input channel.</summary>
        public static string SelectedGasChannel { get { return "Selected Gas Channel"; } }

        /// <summary>Title of the send-from-history message box.</summary>
        public static string SendHistoryTitle { get { return "Send History"; } }

        /// <summary>Singular|plural question on sending procedures to the design view; {0} is the count.</summary>
        public static string SendProcedureToDesignView { get { return "Send {0} procedure to the design view?|Send {0} procedures to the design view?"; } }

        /// <summary>Singular|plural question on sending procedures to the running queue; {0} is the count.</summary>
        public static string SendProcedureToRunningQueue { get { return "Send {0} procedure to the running queue?|Send {0} procedures to the running queue?"; } }

        /// <summary>Label of the set-point temperature signal.</summary>
        public static string SetPoint { get { return "Set Point"; } }

        /// <summary>Label of a stored signal; {0} is its 1-based number.</summary>
        public static string Signal { get { return "Signal {0}"; } }

        /// <summary>Label of the stored signals.</summary>
        public static string Signals { get { return "Signals"; } }

        /// <summary>Name of the silver temperature standard.</summary>
        public static string Silver { get { return "Silver"; } }

        /// <summary>Single-sample sampling mode.</summary>
        public static string SingleSampleMode { get { return "Single Sample"; } }

        /// <summary>Label of the skip-weight-stabilization option.</summary>
        public static string SkipWeightStabilization { get { return "Skip Weight Stabilization"; } }

        /// <summary>Label of a calibration source file, followed by its index.</summary>
        public static string SourceFiles { get { return "Source File"; } }

        /// <summary>Label of the pre-weighed sample mass.</summary>
        public static string SPreWeigh { get { return "Sample Mass (Pre-weigh)"; } }

        /// <summary>Label of the sample pan number in the print header.</summary>
        public static string SSamplePanNumber { get { return "Sample Pan Number"; } }

        /// <summary>Label of the standard.</summary>
        public static string Standard { get { return "Standard"; } }

        /// <summary>Label of the start-after-weight-stabilization option.</summary>
        public static string StartExperimentAfterWeightStabilization { get { return "Start Experiment After Weight Stabilization"; } }

        /// <summary>Label of the stop-on-flow-error option.</summary>
        public static string StopOnFlowError { get { return "Stop on Flow Error"; } }

        /// <summary>Status text when an analysis succeeds; {0} is the analysis name.</summary>
        public static string Successfull { get { return "{0} completed successfully."; } }

        /// <summary>Heading of the temperature calibration.</summary>
        public static string TempCalibration { get { return "Temperature Calibration"; } }

        /// <summary>Label of a temperature.</summary>
        public static string Temperature { get { return "Temperature"; } }

        /// <summary>File name of a temperature calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string TempKCellCalFileNameTemplate { get { return "TemperatureCalibration_{0}_{1}"; } }

        /// <summary>Label of the thermocouple type.</summary>
        public static string ThermocoupleType { get { return "Thermocouple Type"; } }

        /// <summary>Name of the tin temperature standard.</summary>
        public static string Tin { get { return "Tin"; } }

        /// <summary>Label of the total sample gas flow.</summary>
        public static string TotalSampleFlow { get { return "Total Sample Flow"; } }

        /// <summary>Name of the transducer board.</summary>
        public static string Transducer { get { return "Transducer"; } }

        /// <summary>Label of the transducer firmware version.</summary>
        public static string TransducerVersion { get { return "Transducer Version"; } }

        /// <summary>Name of the baseline calibration analysis.</summary>
        public static string TransformationNameBaselineCalibration { get { return "Baseline Calibration"; } }

        /// <summary>Name of the heat capacity calibration analysis.</summary>
        public static string TransformationNameCpCal { get { return "Heat Capacity Calibration"; } }

        /// <summary>Name of the heat flow calibration analysis.</summary>
        public static string TransformationNameHeatFlowCalibration { get { return "Heat Flow Calibration"; } }

        /// <summary>Name of the temperature calibration analysis.</summary>
        public static string TransformationNameTempCalSet { get { return "Temperature Calibration"; } }

        /// <summary>Name of the weight calibration analysis.</summary>
        public static string TransformationNameWeightCalibration { get { return "Weight Calibration"; } }

        /// <summary>Text shown for an unknown value.</summary>
        public static string Unknown { get { return "Unknown"; } }

        /// <summary>Exotherm direction up.</summary>
        public static string Up { get { return "Up"; } }

        /// <summary>Label of the use-default-calibrations option.</summary>
        public static string UseDefaultCalibrations { get { return "Use Default Calibrations"; } }

        /// <summary>Unit symbol of microvolts.</summary>
        public static string uV { get { return "µV"; } }

        /// <summary>Label of the temperature verification criterion.</summary>
        public static string Verification_Criteria { get { return "Temperature Criterion"; } }

        /// <summary>Label of the enthalpy verification criterion.</summary>
        public static string Verification_CriteriaEnthalpy { get { return "Enthalpy Criterion"; } }

        /// <summary>Heading of the verification criteria.</summary>
        public static string VerificationCriteria { get { return "Verification Criteria"; } }

        /// <summary>File name of a weight calibration; {0} is the serial number, {1} the time stamp.</summary>
        public static string WeightCalFileNameTemplate { get { return "WeightCalibration_{0}_{1}"; } }

        /// <summary>Name of the weight calibration.</summary>
        public static string WeightCalibration { get { return "Weight Calibration"; } }

        /// <summary>Label of the weight ratio.</summary>
        public static string WeightRatio { get { return "Weight Ratio"; } }

        /// <summary>The answer yes.</summary>
        public static string Yes { get { return "Yes"; } }

        /// <summary>Name of the zinc temperature standard.</summary>
        public static string Zinc { get { return "Zinc"; } }
    }
}
