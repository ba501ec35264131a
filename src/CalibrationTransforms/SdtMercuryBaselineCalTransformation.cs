/*
 * Builds a Delta T baseline calibration from exactly one SDT Mercury run made with empty sample
 * and reference pans. CanTransform checks the file count, the thermocouple scalar, the procedure
 * type, the sample data, the pan masses, the step count and the two required signals. Transform
 * reads the first and last valid reference temperatures and samples delta T at steps of
 * TemperatureStepSize between them into a one-zone analysis file. State passes between calls
 * through fields: CanTransform sets _isTypeR and the pan masses, and Transform sets the start and
 * stop temperatures that SetAnalysisScalarsAndMeta later writes as the temperature limits. The
 * analysis file also gets a timestamped name and, when the document's instrument is a
 * TriosMercuryCommonInstrument, a calibration summary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    public class SdtMercuryBaselineCalTransformation : SdtBaseTransformation
    {
        /// <summary>
        /// Spacing between output points, in the units of the reference temperature signal.
        /// </summary>
        private const double TemperatureStepSize = 50d;

        public override string Type
        {
            get { return MercurySdtTransformationTypes.Baseline; }
        }

        public override string FileNameModifier =>
            Resources.FileNameModifierBaselineCalibration;

        public override string TransformationName
        {
            get { return Resources.TransformationNameBaselineCalibration; }
        }

        /// <summary>
        /// The order matters: Transform reads index 0 as the reference temperature and index 1 as
        /// delta T. inputMatrix is built from this list, so column 0 holds temperature and column 1
        /// holds delta T.
        /// </summary>
        private readonly List<Guid> _requiredSignals = new List<Guid>
        {
            SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature,
            SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference
        };
        
        /// <summary>
        /// These fields are filled as side effects of CanTransform and Transform and carry values
        /// between calls on the same instance.
        /// </summary>
        private double _sampleMass;
        private double _referenceMass;
        private bool _isTypeR;
        private double _stopTemperature;
        private double _startTemperature;

        public override bool CanTransform(List<ResultsFile> results)
        {
            // LastResult is reset first, so any path that returns false without setting it reports
            // the default value rather than one left over from an earlier call.
            LastResult = default(ThermalCommon.Calibration.AutoCalResult);
            if (!base.CanTransform(results))
                return false;

            // A baseline is built from exactly one file; any other count is rejected.
            if (results.Count != 1)
            {
                LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_MORE_THAN_1_FILE;
                return false;
            }

            ResultsFile file = results[0];
            // The type counts as R when the scalar equals 1. The value comes from the file's
            // scalar pool, not from the get-record decoded in the base check.
            if(file.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                _isTypeR = file.ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() == 1;
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Minor, NotificationCodes.TRANSFORM_CANNOT_BECAUSE,
                    "Cannot transform Delta T baseline: Thermocouple Type is not present in the file", null, false);
                LastResult = ThermalCommon.Calibration.AutoCalResult
                    .TRAN_EXCEPTION_MISSING_THERMAL_COUPLE_TYPE;
                return false;
            }

            // The empty branch means acceptance: only an SDT file with both a preamble and a test
            // object, run as a Precision or TGA procedure, passes this check.
            if (file is ResultsFileMercurySDT sdtFile &&
                 sdtFile.ProcedurePreamble != null
                 && sdtFile.TestObject != null
                 && (sdtFile.ProcedurePreamble.Test_TestType == MercuryProcedureType.MercuryProcedureTypePrecision
                     || sdtFile.ProcedurePreamble.Test_TestType == MercuryProcedureType.MercuryProcedureTypeTGA))
            {
            }
            else
            {
                LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_NOT_RIGHT_PROCEDURE;
                return false;
            }
            

            if (file.Sample is SampleThermal)
            {
                if (file.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                    _isTypeR = file.ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() == 1;
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Minor, NotificationCodes.TRANSFORM_CANNOT_BECAUSE,
                        "Cannot transform Delta T baseline: Thermocouple Type is not present in the file", null, false);
                    LastResult = ThermalCommon.Calibration.AutoCalResult
                        .TRAN_EXCEPTION_MISSING_THERMAL_COUPLE_TYPE;
                    return false;
                }

                // Both pan masses are multiplied by 1e-6 before the empty-pan test below.
                _sampleMass = (file as ResultsFileMercurySDT).TestObject.SamplePan.SampleMass.DoubleValue * 1e-6;
                _referenceMass = ((file as ResultsFileMercurySDT).TestObject as ISdtTest).ReferencePan.SampleMass.DoubleValue * 1e-6;
                // A pan is empty when its mass is NaN or close to zero. A baseline needs both pans
                // empty.
                var samplePanEmpty = double.IsNaN(_sampleMass) || _sampleMass.IsZeroish();
                var referencePanEmpty = double.IsNaN(_referenceMass) || _referenceMass.IsZeroish();
                // A separate message is sent for each pan that holds mass, then a single result
                // code covers both pans.
                if (!samplePanEmpty || !referencePanEmpty)
                {
                    if (!samplePanEmpty)
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Minor,
                            NotificationCodes.TRANSFORM_CANNOT_BECAUSE, "Cannot transform Delta T baseline: Sample Size is not 0", null, false);
                    if (!referencePanEmpty)
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Minor,
                            NotificationCodes.TRANSFORM_CANNOT_BECAUSE, "Cannot transform Delta T baseline: Reference Size is not 0", null, false);
                    LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_PANS_NOT_NULL;
                    return false;
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Minor,
                    NotificationCodes.TRANSFORM_CANNOT_BECAUSE, "Cannot transform Delta T baseline: Sample information in file is null", null, false);
                LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_MISSING_SAMPLE_INFO;
                return false;
            }

            // The run must have exactly one step, and that step's matrix must hold both required
            // signals.
            if (file.Count != 1 || !file[0].Matrix.ContainsVariables(_requiredSignals))
            {
                if (file.Count != 1)
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Minor, NotificationCodes.TRANSFORM_CANNOT_BECAUSE,
                        "Cannot transform Delta T baseline: More than 1 step in file", null, false);
                // The file.Count > 0 guard keeps file[0] from being read on a file with no steps;
                // both messages can be sent for the same file.
                if (file.Count > 0 && !file[0].Matrix.ContainsVariables(_requiredSignals))
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Minor, NotificationCodes.TRANSFORM_CANNOT_BECAUSE,
                        "Cannot transform Delta T baseline: Missing signal", null, false);
                LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_MISSING_SIGNALS;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The overload that takes step indices always refuses, so this transform works only on
        /// whole files.
        /// </summary>
        public override bool CanTransform(ResultsFile results, List<int> stepIndices)
        {
            return false;
        }

        public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            // Transform runs CanTransform again, which refreshes the fields. When it fails, the
            // method returns null and baseFileIndex stays 0.
            if (CanTransform(results))
            {
                ResultsFileMercurySdtCalAnalysis analysisFile = new ResultsFileMercurySdtCalAnalysis();

                var referenceTemperature = _requiredSignals[0];
                var dtSignal = _requiredSignals[1];

                int pointCount = results[0][0].Matrix.PointCount;
                double[] rawDoubles = results[0][0].Matrix.GetDoubles(referenceTemperature, 0, pointCount, true);
                // Start and stop come from the first and last points that are valid, defined and
                // not hidden, not from the raw array ends.
                _startTemperature = rawDoubles[results[0][0].Matrix.GetFirstValidDefinedAndNotHiddenIndex(referenceTemperature)];
                _stopTemperature = rawDoubles[results[0][0].Matrix.GetLastValidDefinedAndNotHiddenIndex(referenceTemperature)];

                TAMatrix inputMatrix = new TAMatrix(results[0][0].Matrix, _requiredSignals);

                // Example: a start of 30 and a stop of 1000 give (int)(970 / 50) + 1 = 20 points,
                // at 30, 80, … 980. The last point never passes the stop, and the stop is hit
                // exactly only when the range is a multiple of the step.
                int numberOfSteps = (int)((_stopTemperature - _startTemperature) / TemperatureStepSize) + 1;

                var step = analysisFile.AddZone(ProcedureType.MercuryCalTemp);
                // The output is a single zone marked as step-isothermal, with one row per
                // temperature step.
                step.RampType = (int)RampType.StepIsothermal;
                ResultsMatrix outputMatrix = step.Matrix;

                outputMatrix.AddVariable(referenceTemperature);
                outputMatrix.AddVariable(dtSignal);
                // All rows are allocated before the loop fills them by index.
                outputMatrix.AddPoint(numberOfSteps);
                for (int j = 0; j < numberOfSteps; j++)
                {
                    double currentTemperature = _startTemperature + TemperatureStepSize * j;
                    outputMatrix.SetValue(referenceTemperature, j, currentTemperature, FromExperiment.Input);

                    // Delta T at each step temperature is read from the two-column input matrix;
                    // the arguments 0 and 1 follow the signal order in _requiredSignals.
                    double currentDt = inputMatrix.LinearInterpolate(0, 1, currentTemperature);
                    outputMatrix.SetValue(dtSignal, j, currentDt, FromExperiment.Input);
                }

                // This call must come after _startTemperature and _stopTemperature are set,
                // because it writes them as the temperature limits.
                SetAnalysisScalarsAndMeta(results, analysisFile);
                // With any other instrument type, the file is returned without calibration
                // summaries.
                var instrument = ((IHasInstrument)results[0].Doc).Instrument as TriosMercuryCommonInstrument;
                if (instrument != null)
                {
                    SetAnalysisSummarries(analysisFile, instrument);
                }

                return new List<ResultsFile> { analysisFile };
            }

            return null;
        }

        public override ResultsDocDefaultViews DefaultViews =>
            new ResultsDocDefaultViews(false) { AdditionalViews = { AppViewType.CalibrationView } };

        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var result =
                instrument.CreateSpecificCalSummary(CalibrationTypes.SDT_CALIBRATION_MERCURY_BASELINE, file);
            // A null summary leaves the file's existing summaries untouched and reports false.
            if (result == null)
                return false;
            // Any existing summaries are replaced by this single baseline summary.
            file.AnalysisSummaries = new List<ICalibrationSummaryBase> { result };
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            var analysisScalars = analysisFile.ScalarPool.MainBucket;
            var firstFileScalars = inputFiles[0].ScalarPool.MainBucket;

            analysisScalars[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
            analysisScalars[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);
            // A boolean is stored in the thermocouple scalar: true when the input file's value is
            // 1, which matches the type-R test in CanTransform.
            analysisScalars[ThermalScalarIds.ThermocoupleType_int].SetValue(inputFiles[0].ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].GetInt() == 1);
            // The weight range is copied as-is from the first input file, which must already
            // contain that scalar.
            analysisScalars[ThermalScalarIds.WeightRange_int].SetValue(firstFileScalars[ThermalScalarIds.WeightRange_int].GetInt());

            DateTime now = DateTime.Now;
            // Local time formatted as year, two-digit month and day, an underscore, then two-digit
            // hour and minute, for example 2-digit parts like 0905 for the time.
            var timestamp = $"{now.Year}{now.Month.ToString("D2")}{now.Day.ToString("D2")}_{now.Hour.ToString("D2")}{now.Minute.ToString("D2")}";
            var proposedFullFileName = string.Format(Resources.BaselineFileNameTemplate, GetSerialNumber(analysisFile), timestamp);
            // The name built from the serial number and timestamp is stored with a literal
            // "[override]" prefix.
            analysisFile.FullFileName = "[override]" + proposedFullFileName;
        }
    }
}
