/*
 * Builds an SDT heat flow calibration result from two heat flow runs: a lighter empty-pan run and
 * a heavier sapphire run. CanTransform checks both files and picks which run is which by sample
 * mass. It also sets the temperature window: the start is 100 or 200 and the stop is rounded down
 * to a multiple of 50. It stores these in instance fields that Transform then reads, and Transform
 * calls CanTransform first, so they are refreshed on each transform. Transform samples the runs on
 * a 50-degree grid to build an E-curve zone, copies of both runs, dual weight and dual delta T
 * zones, and, when the instrument is a TriosMercuryCommonInstrument, a baseline zone and
 * calibration summaries. The column constants index TAMatrix copies built from the required signal
 * list, so the two must stay in the same order.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Mercury.General;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

using Variables = CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using TUtils = CalroVex.Utils;
using NotificationLevel = CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel;
using static CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// The SdtMercuryHeatFlowCalTransformation class is meant for analysing
    /// HeatFlow calibration results
    /// </summary>
    public class SdtMercuryHeatFlowCalTransformation : SdtBaseTransformation
    {
        #region constants

        /// <summary>
        /// Sample sizes of the two input files, by input position; the larger one marks the
        /// sapphire run, and Transform scales that entry by 10^6 as the sapphire mass.
        /// </summary>
        readonly double[] _sampleMass = new double[2];
        /// <summary>
        /// Per input file, true when its ThermocoupleType_int scalar equals 1; CanTransform fills
        /// an entry only while no earlier check on the files has failed.
        /// </summary>
        readonly bool[] _isTypeR = new bool[2];
        /// <summary>
        /// Position in the two-file input list of the empty (lighter) run, set by CanTransform and
        /// read by Transform; it is -1 while the files are still being checked.
        /// </summary>
        private int _emptyRunIndex;
        /// <summary>
        /// Position in the two-file input list of the sapphire (heavier) run, set alongside
        /// _emptyRunIndex.
        /// </summary>
        private int _sampleRunIndex;
        /// <summary>
        /// Temperature window in degrees C: set by CanTransform, used by Transform for its
        /// 50-degree grids, and stored as the limit scalars by SetAnalysisScalarsAndMeta.
        /// </summary>
        double _startTemperature;
        double _stopTemperature;

        /// <summary>
        /// Column positions in TAMatrix objects built from _requiredSignals; each value is the
        /// index of its signal in that list, so reordering the list means renumbering these.
        /// </summary>
        private const int HeatFlowTemperatureColumn = 0;
        private const int TimeColumn = 1;
        private const int DeltaTColumn = 2;
        private const int DualTemperatureColumn = 3;
        private const int DualDeltaAColumn = 4;
        private const int DualDeltaBColumn = 5;
        private const int DualWeightUncalibratedAColumn = 6;
        private const int DualWeightUncalibratedBColumn = 7;

        /// <summary>
        /// Signals the first zone of every input file must contain; CanTransform refuses files that
        /// lack any, and Transform copies them, in this order, into the empty and sapphire TAMatrix
        /// objects.
        /// </summary>
        private readonly List<Guid> _requiredSignals = new List<Guid>
                                                                   {
                                                                       SDTHeatFlowAnalysisVariables.TemperatureVariable,
                                                                       Variables.VariableConstants.
                                                                           ExperimentTimeSeconds,
                                                                       SDTHeatFlowAnalysisVariables.DeltaTVariable,
                                                                       SDTDualWeightAnalysisVariables.Temperature,
                                                                       SDTDualDeltaTAnalysisVariables.DeltaTA,
                                                                       SDTDualDeltaTAnalysisVariables.DeltaTB,
                                                                       SDTDualWeightAnalysisVariables.
                                                                           UncalibratedWeightA,
                                                                       SDTDualWeightAnalysisVariables.
                                                                           UncalibratedWeightB
                                                                   };

        /// <summary>
        /// Default start of the calibration window; CanTransform raises it to 200 only when a Type1
        /// segment starts at 100 or above.
        /// </summary>
        const double LowerTemperature = 100.0;
        #endregion

        /// <summary>
        /// Indicates if the heatflow condition is invalid due to the Delta T of the empty
        /// pan run being higher than the Delta T of the sapphire run
        /// </summary>
        public bool InvalidDeltaT;

        [System.ComponentModel.Localizable(false)]
        public static string TypeName
        {
            get { return MercurySdtTransformationTypes.HeatFlow; }
        }

        public override string Type
        {
            get { return TypeName; }
        }

        public override string FileNameModifier
        {
            get { return FileNameModifierHeatFlowCalibration; }
        }

        public override string TransformationName
        {
            get { return TransformationNameHeatFlowCalibration; }
        }

        /// <summary>
        /// Use to See if this resultsfile object can be transformed based on specific Transformation object
        /// </summary>
        /// <param name="results">Collection of results file to transform</param>
        /// <returns>true if results can be transformed by specific transformation class</returns>
        public override bool CanTransform(List<ResultsFile> results)
        {
            bool transformationPossible;

            // Both outcome fields are reset first so results from an earlier call do not carry
            // over; each later failure overwrites LastResult with its own code.
            LastResult = AutoCalResult.SUCCESS;
            InvalidDeltaT = false;

            transformationPossible = base.CanTransform(results);

            if (transformationPossible == false)
            {
                return false;
            }

            transformationPossible = false;

            // Exactly two files are needed, the empty pan and the sapphire run; any other count,
            // including zero or one, goes to the else branch with TOO_MANY_FILES_SELECTED.
            if (results.Count == 2)
            {
                transformationPossible = true;

                _emptyRunIndex = -1;
                _sampleRunIndex = -1;

                // Only a file that is not an SDT heat flow run returns at once. The other checks
                // still run for each file after one has failed, so several notifications can be
                // raised and LastResult keeps the code of the last failure found.
                for (int resultsFileIndex = 0; resultsFileIndex < 2; resultsFileIndex++)
                {
                    ResultsFile resultsFile = results[resultsFileIndex];

                    ResultsFileMercurySDT mercuryResults = resultsFile as ResultsFileMercurySDT;

                    if (mercuryResults == null || mercuryResults.ProcedurePreamble == null || mercuryResults.ProcedurePreamble.Test_TestType != MercuryProcedureType.HeatFlow)
                    {
                        if (CanTransformLoggingEnabled) { TUtils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, A file's test is null or its test type is not heat flow"); }
                        LastResult = AutoCalResult.WRONG_FILE_TYPE;
                        return false;
                    }

                    // The thermocouple type is read only while no earlier check has failed; a file
                    // without the scalar refuses the pair.
                    if (transformationPossible)
                    {
                        if (resultsFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                        {
                            _isTypeR[resultsFileIndex] =
                                ((SuperValue)(resultsFile.ScalarPool.MainBucket)[ThermalScalarIds.ThermocoupleType_int])
                                .GetInt() == 1;
                        }
                        else   // Cannot analyze without a thermocouple type definition
                        {
                            LastResult = AutoCalResult.WRONG_FILE_TYPE;
                            TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration: cannot analyze files due to missing thermocouple type", null, false);
                            transformationPossible = false;
                        }
                    }

                    // A procedure with no ramp segment, or one of another model type, is refused
                    // like one whose ramp is not an instrument ramp.
                    MercuryCommonTestService.Model.RampSegment rampSegment = mercuryResults.TestObject.Procedure.Segments.FirstOrDefault(x => x.Type == SegmentType.Ramp) as MercuryCommonTestService.Model.RampSegment;

                    if (rampSegment == null || rampSegment.InstrumentItemSegment is MercuryRampSegment == false)
                    {
                        TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration: cannot analyze files due to missing ramp segment", null, false);
                        LastResult = AutoCalResult.HEAT_FLOW_WRONG_RAMP_METHOD;
                        transformationPossible = false;
                    }

                    // Each input must hold exactly one zone, since everything later reads only
                    // zone 0.
                    if (resultsFile.Count != 1)
                    {
                        TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration: cannot analyze files due to missing data", null, false);
                        LastResult = AutoCalResult.HEAT_FLOW_TOO_MANY_RAMP_STEPS;
                        transformationPossible = false;
                    }

                    StringBuilder errorString;

                    // HasVariables throws, instead of returning false, when the document's
                    // instrument is not a TriosMercuryCommonInstrument.
                    if (!HasVariables(resultsFile, _requiredSignals, out errorString))
                    {
                        TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, errorString.ToString(), null, false);
                        LastResult = AutoCalResult.MISSING_VARIABLE;
                        transformationPossible = false;
                    }
                }

                // Stop before the mass and data work if any file failed, because that work reads
                // zone 0 and the required signals.
                if (!transformationPossible)
                {
                    return transformationPossible;
                }

                // The heavier file is taken as the sapphire run. Example: masses 0 and 25 give
                // empty index 0 and sample index 1; equal masses also make file 0 the empty run.
                _sampleMass[0] = ((SampleThermal)results[0].Sample).SampleSize;
                _sampleMass[1] = ((SampleThermal)results[1].Sample).SampleSize;

                if (_sampleMass[0] > _sampleMass[1])
                {
                    _emptyRunIndex = 1;
                    _sampleRunIndex = 0;
                }
                else
                {
                    _emptyRunIndex = 0;
                    _sampleRunIndex = 1;
                }

                // Only indices that both runs have are scanned, and the empty run supplies the
                // temperature at each index.
                int pointCount = Math.Min(results[_emptyRunIndex][0].Matrix.PointCount, results[_sampleRunIndex][0].Matrix.PointCount);
                double[] emptyDeltaT = results[_emptyRunIndex][0].Matrix.GetDoubles(SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, pointCount, true);
                double[] sampleDeltaT = results[_sampleRunIndex][0].Matrix.GetDoubles(SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, pointCount, true);
                double[] temperatures = results[_emptyRunIndex][0].Matrix.GetDoubles(SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, pointCount, true);

                // Two-column copy of the sapphire run (temperature, delta T) so its delta T can be
                // interpolated at the empty run's temperatures instead of being matched by index.
                TAMatrix sampleMatrix = new TAMatrix(results[_sampleRunIndex][0].Matrix, SDTHeatFlowAnalysisVariables.TemperatureVariable, SDTHeatFlowAnalysisVariables.DeltaTVariable);

                // The Type1 segment is looked up in the first input file's procedure, whichever
                // run that is.
                ObservableCollection<MercuryCommonTestService.ISegment> autoCalCollection = (results[0] as ResultsFileMercurySDT).TestObject.Procedure.Segments;
                bool segmentType1 = autoCalCollection.Any(x => x.Type == SegmentType.Type1);

                // After this block _startTemperature is only ever 100 or 200.
                _startTemperature = LowerTemperature;
                if (segmentType1)  //if first ramp is the type1 (dynamic ramped isothermal), change start temperature
                {
                    MercuryCommonTestService.Model.SegmentType1 ramped = (MercuryCommonTestService.Model.SegmentType1)autoCalCollection.FirstOrDefault(x => x.Type == SegmentType.Type1);

                    // float.Parse throws if the segment's Value is not a number. Example: a Type1
                    // start of 150 moves the window start to 200; a start of 50 leaves it at 100.
                    float startTemp = float.Parse(ramped.Value);

                    if (startTemp >= 100)
                    {
                        _startTemperature = 200.0;
                    }
                }

                if (_startTemperature != 200.0)
                {
                    _startTemperature = LowerTemperature;
                }

                // Example: a last valid empty-run temperature of 1487.6 casts to 1487, and 1487 -
                // 37 gives a stop of 1450, so the window runs from 100 to 1450.
                int lastValidPoint = results[_emptyRunIndex][0].Matrix.GetLastValidDefinedAndNotHiddenIndex(SDTHeatFlowAnalysisVariables.TemperatureVariable);
                // The last valid index is clamped to the shared point count so it stays inside
                // temperatures.
                int lastValidTemp = (int)temperatures[Math.Min(lastValidPoint, pointCount - 1)];

                // Truncate lastValidTemp as appropriate
                _stopTemperature = lastValidTemp - (lastValidTemp % 50);

                // Scans the window for a point where the empty run's delta T equals or exceeds the
                // sapphire's at the same temperature, skipping points with NaN on either side. The
                // first such point sets InvalidDeltaT, which Transform copies onto the output
                // file, and ends the scan; the method still returns true.
                for (int pointIndex = 0; pointIndex < pointCount && transformationPossible; pointIndex++)
                {
                    double currentTemp = temperatures[pointIndex];
                    if (currentTemp >= _startTemperature && currentTemp <= _stopTemperature)
                    {
                        double emptyDelta = emptyDeltaT[pointIndex];
                        double sampleDelta = sampleMatrix.LinearInterpolate(0, 1, currentTemp, true);
                        if (!double.IsNaN(emptyDelta) && !double.IsNaN(sampleDelta) && (emptyDelta >= sampleDelta))
                        {
                            InvalidDeltaT = true;
                            TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration empty higher than sapphire: Sapphire:" + sampleDelta + " Empty: " + emptyDelta, null, false);
                            break;
                        }
                    }
                }

                if (!transformationPossible)
                {
                    TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration: cannot analyze files due to empty Delta T values > Sapphire Delta T values", null, false);
                    LastResult = AutoCalResult.DELTA_T_INVALID;
                }
            }
            else
            {
                if (CanTransformLoggingEnabled) { TUtils.MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, Too many files selected for a heat flow (should be 2, found " + results.Count + ")"); }
                LastResult = AutoCalResult.TOO_MANY_FILES_SELECTED;
            }
            return transformationPossible;
        }

        /// <summary>
        /// Use to See if this resultsfile object can be transformed based on specific Transformation object
        /// </summary>
        /// <param name="results">Single resultsFile to transform</param>
        /// <param name="stepIndices">Valid step numbers to be included in the transform, -1 indicates any valid step can be used using file ordering</param>
        /// <returns></returns>
        public override bool CanTransform(ResultsFile results, List<int> stepIndices)
        {
            // Single-file transforms are never offered for heat flow, whatever the step list.
            return false;
        }

        public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            // baseFileIndex is always 0. On refusal an empty list is returned; on success the list
            // holds the single calibration analysis file, even if the baseline step fails later.
            baseFileIndex = 0;
            List<ResultsFile> newFiles = new List<ResultsFile>();
            // CanTransform runs again here because it sets the run indices and temperature window
            // that everything below reads.
            if (CanTransform(results))
            {
                ResultsFileMercurySdtCalAnalysis outputFile = new ResultsFileMercurySdtCalAnalysis();
                outputFile.InvalidDeltaTSignal = InvalidDeltaT;
                newFiles.Add(outputFile);

                // Sapphire mass: the stored sample size of the heavier run scaled by 10^6.
                double sapphireMass = _sampleMass[_sampleRunIndex] * 1000000;

                // Only the empty run copy goes through RemoveNaN; the sapphire copy is
                // interpolated as stored.
                TAMatrix emptyMatrix = new TAMatrix(results[_emptyRunIndex][0].Matrix, _requiredSignals, false);
                emptyMatrix.RemoveNaN();

                TAMatrix sampleMatrix = new TAMatrix(results[_sampleRunIndex][0].Matrix, _requiredSignals, false);

                // Times at which the empty run reaches the two window ends, so hzPerDeltaT is its
                // heating rate in degrees per second. Example: 100 and 1450 reached at 600 s and
                // 8700 s give 1350 / 8100 ≈ 0.167.
                double lowEmpty = emptyMatrix.LinearInterpolate(HeatFlowTemperatureColumn, TimeColumn, _startTemperature);
                double hiEmpty = emptyMatrix.LinearInterpolate(HeatFlowTemperatureColumn, TimeColumn, _stopTemperature);
                double hzPerDeltaT = (_stopTemperature - _startTemperature) / (hiEmpty - lowEmpty);

                // One point per 50 degrees with both ends included: a 100 to 1450 window gives 27
                // + 1 = 28 points. The same count sizes every zone built below.
                int pointsToAdd = (int)((_stopTemperature - _startTemperature) / 50) + 1;

                // Zones are added in this order: E-curve, empty run, sapphire run, dual weight,
                // dual delta T, then the baseline zone when an instrument is present.
                ResultsZone heatFlowStep = outputFile.AddZone(InstrumentGeneral.ProcedureType.AutoCalibration, false, false);
                heatFlowStep.RampType = (int)AutoCalSubMethod.ECurve;
                heatFlowStep.Name = SDTWeightCalTransformation_ECurveStepName;

                ResultsMatrix ecResults = heatFlowStep.Matrix;
                ecResults.AddVariable(SDTHeatFlowAnalysisVariables.TemperatureVariable);
                ecResults.AddVariable(ThermalVariableConstants.HeatCapacitySapphire);
                ecResults.AddVariable(SDTHeatFlowAnalysisVariables.Ecurve);
                ecResults.AddVariable(SDTHeatFlowAnalysisVariables.DeltaTVariable);
                ecResults.AddPoint(pointsToAdd);

                // Each grid temperature gets the sapphire heat capacity from ThermalUtils and an
                // E-curve value of mass × heat capacity × heating rate ÷ (sapphire delta T − empty
                // delta T), with both delta Ts interpolated at that temperature.
                for (int pointIndex = 0; pointIndex < pointsToAdd; pointIndex++)
                {
                    double curTemp = _startTemperature + 50 * pointIndex;
                    ecResults.SetValue(SDTHeatFlowAnalysisVariables.TemperatureVariable, pointIndex, curTemp);
                    double pointHeatCap = ThermalUtils.CalculateSdtHeatCapacity(curTemp);
                    ecResults.SetValue(ThermalVariableConstants.HeatCapacitySapphire, pointIndex, pointHeatCap);

                    double lowSample = emptyMatrix.LinearInterpolate(HeatFlowTemperatureColumn, DeltaTColumn, curTemp);
                    double hiSample = sampleMatrix.LinearInterpolate(HeatFlowTemperatureColumn, DeltaTColumn, curTemp);
                    double deltaSampleHz = hiSample - lowSample;

                    // If both runs give the same delta T at a grid point, this double division
                    // yields infinity or NaN rather than throwing.
                    double eCurveValue = sapphireMass * pointHeatCap * hzPerDeltaT / deltaSampleHz;
                    ecResults.SetValue(ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve, pointIndex, eCurveValue);
                    // The stored delta T column holds the empty run's value, not the sapphire's.
                    ecResults.SetValue(SDTHeatFlowAnalysisVariables.DeltaTVariable, pointIndex, lowSample);
                }

                // Both runs are copied whole, empty first, so the output keeps the curves the
                // E-curve was derived from.
                TransferData(results, outputFile, _emptyRunIndex, SDTWeightCalTransformation_EmptyStepName);
                TransferData(results, outputFile, _sampleRunIndex, SDTWeightCalTransformation_SampleStepName);

                ResultsZone dualWeightZone = outputFile.AddZone(InstrumentGeneral.ProcedureType.AutoCalibration, false, false);
                dualWeightZone.RampType = (int)AutoCalSubMethod.DualWeight;
                dualWeightZone.Name = DualWeight;

                ResultsMatrix dualWeightResults = dualWeightZone.Matrix;
                dualWeightResults.AddVariable(SDTDualWeightAnalysisVariables.Temperature);
                dualWeightResults.AddVariable(SDTDualWeightAnalysisVariables.WeightA);
                dualWeightResults.AddVariable(SDTDualWeightAnalysisVariables.WeightB);
                dualWeightResults.AddPoint(pointsToAdd);

                // The dual weight grid starts at the empty run's first valid dual-weight
                // temperature, not at the window start, and takes pointsToAdd steps of 50 from
                // there.
                int rowIndex = results[_emptyRunIndex][0].Matrix.GetFirstValidDefinedAndNotHiddenIndex(SDTDualWeightAnalysisVariables.Temperature);
                double initialDualWeightTemp = results[_emptyRunIndex][0].Matrix.GetDouble(SDTDualWeightAnalysisVariables.Temperature, rowIndex);

                // Weights at that first temperature serve as the zero reference: each grid point
                // stores the change from them, scaled by 10^-6. The debug messages below label the
                // raw values in mg.
                double initialUncalibratedWeightA = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualWeightUncalibratedAColumn, initialDualWeightTemp);
                double initialUncalibratedWeightB = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualWeightUncalibratedBColumn, initialDualWeightTemp);

                TUtils.MainAppNotify.NotifyNoDialogDebug("Dual Weight Cal Transform initial uncalibrated weight A = " + initialUncalibratedWeightA + " mg");
                TUtils.MainAppNotify.NotifyNoDialogDebug("Dual Weight Cal Transform initial uncalibrated weight B = " + initialUncalibratedWeightB + " mg");

                for (int pointIndex = 0; pointIndex < pointsToAdd; pointIndex++)
                {
                    double newTemp = initialDualWeightTemp + (50 * pointIndex);
                    dualWeightResults.SetValue(SDTDualWeightAnalysisVariables.Temperature, pointIndex, newTemp);

                    double weightA = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualWeightUncalibratedAColumn, newTemp) - initialUncalibratedWeightA;
                    dualWeightResults.SetValue(SDTDualWeightAnalysisVariables.WeightA, pointIndex, weightA * 1E-6);

                    double weightB = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualWeightUncalibratedBColumn, newTemp) - initialUncalibratedWeightB;
                    dualWeightResults.SetValue(SDTDualWeightAnalysisVariables.WeightB, pointIndex, weightB * 1E-6);
                }

                ResultsZone dualDeltaTZone = outputFile.AddZone(InstrumentGeneral.ProcedureType.AutoCalibration, false, false);
                dualDeltaTZone.RampType = (int)AutoCalSubMethod.DualDeltaT;
                dualDeltaTZone.Name = DualDeltaT;

                ResultsMatrix dualDeltaTResults = dualDeltaTZone.Matrix;
                dualDeltaTResults.AddVariable(SDTDualDeltaTAnalysisVariables.Temperature);
                dualDeltaTResults.AddVariable(SDTDualDeltaTAnalysisVariables.DeltaTA);
                dualDeltaTResults.AddVariable(SDTDualDeltaTAnalysisVariables.DeltaTB);
                dualDeltaTResults.AddPoint(pointsToAdd);

                // Dual delta T values come straight from the empty run on the window's 50-degree
                // grid, with no reference subtracted.
                for (int pointIndex = 0; pointIndex < pointsToAdd; pointIndex++)
                {
                    double newTemp = _startTemperature + (50 * pointIndex);
                    dualDeltaTResults.SetValue(SDTDualDeltaTAnalysisVariables.Temperature, pointIndex, newTemp);

                    double deltaA = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualDeltaAColumn, newTemp);
                    dualDeltaTResults.SetValue(SDTDualDeltaTAnalysisVariables.DeltaTA, pointIndex, deltaA);

                    double deltaB = emptyMatrix.LinearInterpolate(DualTemperatureColumn, DualDeltaBColumn, newTemp);
                    dualDeltaTResults.SetValue(SDTDualDeltaTAnalysisVariables.DeltaTB, pointIndex, deltaB);
                }

                // Writes the window limits and the file name; this relies on CanTransform having
                // just set _startTemperature and _stopTemperature.
                SetAnalysisScalarsAndMeta(results, outputFile);

                // The cast to IHasInstrument throws if the document does not implement it. Any
                // other instrument type gives null, and then the baseline zone and all calibration
                // summaries are skipped.
                TriosMercuryCommonInstrument triosInstr = ((InstrumentGeneral.IHasInstrument)results[0].Doc).Instrument as TriosMercuryCommonInstrument;

                if (triosInstr != null)
                {
                    SdtMercuryBaselineCalTransformation baselineTransform = new SdtMercuryBaselineCalTransformation();

                    int baseIndex = 0;

                    List<ResultsFile> baselineResultsToTransform = new List<ResultsFile>();

                    // The baseline calibration is derived from the empty run alone, by a separate
                    // transformation that runs its own checks.
                    List<ResultsFile> baselineFile = baselineTransform.Transform(new List<ResultsFile> { results[_emptyRunIndex] }, out baseIndex);

                    if (baselineFile == null)    // If we cannot make this object, we cannot route correction
                    {
                        TUtils.MainAppNotify.NotifyNoDialog(NotificationLevel.ERROR, 10000, "Heat flow calibration: Failed to create Baseline Calibration from input files", null, false);
                        // On this path the output keeps its five zones and gets only the heat flow
                        // and sapphire summaries.
                        SetAnalysisSummarries(outputFile, triosInstr);
                        return newFiles;  // One failure should not destroy the entire calibration process
                    }
                    baselineResultsToTransform.Add(baselineFile[0]);

                    // The baseline file takes the analysis file's ExperimentId, so its summary
                    // refers to this experiment.
                    ScalarBucket parentScalars = outputFile.ScalarPool.MainBucket;
                    (baselineResultsToTransform[0].ScalarPool.MainBucket[ThermalScalarIds.ExperimentId] as SuperValue).SetValue(((SuperValue)parentScalars[ThermalScalarIds.ExperimentId]).GetString());

                    ICalibrationSummaryBase baselineSummary = triosInstr.CreateSpecificCalSummary(CalroVex.InstrumentSupport.CalibrationTypes.Baseline, baselineResultsToTransform[0]);
                    outputFile.AnalysisSummaries = new List<ICalibrationSummaryBase> { baselineSummary }; //Must replace existing Calibration Summaries collection so the baseline can be edited after the experiment is over.

                    // Uncalibrated baseline zone, sampled on the same 50-degree grid as the
                    // E-curve.
                    ResultsZone uncalibratedBaselineZone = outputFile.AddZone(InstrumentGeneral.ProcedureType.AutoCalibration, false, false);
                    uncalibratedBaselineZone.RampType = (int)AutoCalSubMethod.Baseline;
                    uncalibratedBaselineZone.Name = Baseline;

                    ResultsMatrix uncalibratedResults = uncalibratedBaselineZone.Matrix;
                    uncalibratedResults.AddVariable(SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature);
                    uncalibratedResults.AddVariable(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference);
                    uncalibratedResults.AddPoint(pointsToAdd);

                    for (int pointIndex = 0; pointIndex < pointsToAdd; pointIndex++)
                    {
                        double newTemp = _startTemperature + (50 * pointIndex);
                        uncalibratedResults.SetValue(ThermalVariableConstants.RefTempRawC, pointIndex, newTemp);

                        // The uncalibrated baseline is the empty run's delta T (DeltaTColumn, not
                        // column 1, experiment time), sampled on the 50-degree grid.
                        double deltaT = emptyMatrix.LinearInterpolate(HeatFlowTemperatureColumn, DeltaTColumn, newTemp);
                        uncalibratedResults.SetValue(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference, pointIndex, deltaT);
                    }

                    // Appends the heat flow and sapphire summaries after the baseline one, giving
                    // three entries in that order when all are created.
                    SetAnalysisSummarries(outputFile, triosInstr);
                }
            }
            else
            {
                TUtils.MainAppNotify.NotifyNoDialogDebug("Failed the can transform, cannot transform");
            }
            return newFiles;
        }

        /// <summary>
        /// Copies the temperature and delta T signals of zone 0 of input file zoneIndex into a new
        /// zone named stepName. The values are written by column position, 0 then 1, which matches
        /// the AddVariable order.
        /// </summary>
        private void TransferData(List<ResultsFile> results, ResultsFile newResults, int zoneIndex, string stepName)
        {
            ResultsZone resultsZone = newResults.AddZone(InstrumentGeneral.ProcedureType.AutoCalibration, false, false);
            resultsZone.RampType = (int)AutoCalSubMethod.Isothermal;
            resultsZone.Name = stepName;

            ResultsMatrix calSrc = results[zoneIndex][0].Matrix;

            ResultsMatrix calDest = resultsZone.Matrix;
            double[] temps = calSrc.GetDoubles(SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, calSrc.PointCount, true);
            double[] emptyDeltaT = calSrc.GetDoubles(SDTHeatFlowAnalysisVariables.DeltaTVariable, 0, calSrc.PointCount, true);
            calDest.AddVariable(SDTHeatFlowAnalysisVariables.TemperatureVariable);
            calDest.AddVariable(SDTHeatFlowAnalysisVariables.DeltaTVariable);

            calDest.AddPoint(calSrc.PointCount);
            calDest.SetValues(0, 0, temps.Length, temps);
            calDest.SetValues(1, 0, emptyDeltaT.Length, emptyDeltaT);
        }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                // Opens the result in an embedded graph view, with the calibration summary as an
                // extra view.
                ResultsDocDefaultViews newView = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.EmbeddedGraphView);
                newView.AdditionalViews.Add(TUtils.AppViewType.CALIBRATION_SUMMARY_VIEW);
                return newView;
            }
        }

        /// <summary>
        /// Adds the heat flow summary, then the sapphire heat capacity summary, creating the list
        /// if it is null. Returns false when either summary cannot be created; if only the sapphire
        /// one fails, the heat flow summary already added stays in the list.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            ICalibrationSummaryBase calInfo = instrument.CreateSpecificCalSummary(CalroVex.InstrumentSupport.CalibrationTypes.HeatFlow, file);
            if (calInfo == null)
            {
                return false;
            }

            if (file.AnalysisSummaries == null)
            {
                file.AnalysisSummaries = new List<ICalibrationSummaryBase>();
            }
            file.AnalysisSummaries.Add(calInfo);

            ICalibrationSummaryBase sapCalInfo = instrument.CreateSpecificCalSummary(CalroVex.InstrumentSupport.CalibrationTypes.HeatCapacitySapphire, file);
            if (sapCalInfo == null)
            {
                return false;
            }

            file.AnalysisSummaries.Add(sapCalInfo);

            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            // Stores the window set by the last CanTransform call as the analysis file's lower and
            // upper temperature limits.
            ScalarBucket analysisScalars = analysisFile.ScalarPool.MainBucket;

            (analysisScalars[ThermalScalarIds.LowerTempLimit] as SuperValue).SetNumericValue(_startTemperature);  // deg C

            (analysisScalars[ThermalScalarIds.UpperTempLimit] as SuperValue).SetNumericValue(_stopTemperature);  // deg C

            DateTime now = System.DateTime.Now;
            // Local time as the year, two-digit month and day, an underscore, then two-digit hour
            // and minute; the resource template combines it with the instrument serial number.
            string dateTimeString = string.Format("{0}{1}{2}_{3}{4}", now.Year, now.Month.ToString("D2"), now.Day.ToString("D2"), now.Hour.ToString("D2"), now.Minute.ToString("D2"));
            string analysisName = string.Format(CalroVex.ThermalResources.Properties.Resources.HeatFlowCalFileNameTemplate, this.GetSerialNumber(analysisFile), dateTimeString);

            analysisFile.FullFileName = "[override]" + analysisName;
        }

        /// <summary>
        /// Returns true when the first zone of rf has every listed signal. Otherwise
        /// missingVariablesText holds the base error text, then one line per missing signal with
        /// its current display name, or UNKNOWN when the variable manager has no definition for it.
        /// </summary>
        private static bool HasVariables(ResultsFile rf, List<Guid> variables, out StringBuilder missingVariablesText)
        {
            bool missingVariable = false;

            missingVariablesText = new StringBuilder(CalroVex.ThermalResources.Properties.Resources.CalibrationMissingVariablesError);
            // triosCommon is used only for this check; a document whose instrument is not a
            // TriosMercuryCommonInstrument throws instead of reporting missing variables.
            TriosMercuryCommonInstrument triosCommon = ((InstrumentGeneral.IHasInstrument)rf.Doc).Instrument as TriosMercuryCommonInstrument;

            if (triosCommon == null) // if the instrument is not set for these variables to be looked at
            {
                throw new Exception("HeatFlow Transfom could not retrieve Common instrument out of the result file");
            }

            foreach (Guid variable in variables)
            {
                if (!rf[0].Matrix.ContainsVariable(variable))
                {
                    string variableName = "UNKNOWN";
                    Variables.Variable variableDefinition = Variables.VariablesManager.Instance.FindVariable(variable);

                    if (variableDefinition != null)
                    {
                        variableName = variableDefinition.GetCurrentName((TUtils.MainApp.App as Variables.IVariablesApp).VariablesHandler.VariablePreferences);
                    }

                    missingVariable = true;

                    missingVariablesText.AppendLine();
                    missingVariablesText.Append(variableName);
                }
            }

            return !missingVariable;
        }
    }
}
