using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    /// <summary>
    /// Builds the heat capacity calibration from SDT runs. HeatCapacityAutoCal runs it, and
    /// CreateSpecificCalSummary(SpecificHeatCapacity, file) turns its analysis file into an
    /// SdtCpCalData.
    /// </summary>
    public class SdtMercuryHeatCapCalTransformation : SdtBaseTransformation
    {
        private const double TemperatureStepSize = 50d;

        // Columns of each run's TAMatrix: temperature, heat flow (mW), experiment time (s).
        private readonly List<Guid> _requiredSignals = new List<Guid> { VariableConstants.Temperature, VariableConstants.HeatFlow, VariableConstants.ExperimentTimeSeconds };
        private double _startTemperature;
        private double _stopTemperature;

        /// <summary>
        /// The heat capacity calibration's type name.
        /// </summary>
        public override string Type
        {
            get { return MercurySdtTransformationTypes.HeatCap; }
        }

        /// <summary>
        /// Added to the names of the analysis files made.
        /// </summary>
        public override string FileNameModifier
        {
            get { return Resources.Cp; }
        }

        /// <summary>
        /// The name shown for the transformation.
        /// </summary>
        public override string TransformationName
        {
            get { return Resources.TransformationNameCpCal; }
        }

        /// <summary>
        /// The analysis file opens in the calibration view with its calibration summary.
        /// </summary>
        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var views = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Calibration);
                views.AdditionalViews.Add(AppViewType.CALIBRATION_SUMMARY_VIEW);
                return views;
            }
        }

        /// <summary>
        /// Every run is of a Cp standard, has a sample size and one zone holding temperature, heat
        /// flow and time, and the 50 degree grid has a range: from the latest first temperature of
        /// the runs and of their standards' tables up to the earliest last one, which is higher.
        /// </summary>
        public override bool CanTransform(List<ResultsFile> results)
        {
            if (!base.CanTransform(results))
            {
                return false;
            }

            _startTemperature = double.MinValue;
            _stopTemperature = double.MaxValue;
            foreach (ResultsFileMercurySDT file in results)
            {
                MercuryHeatCpStandard standard = file.TestObject?.Standard as MercuryHeatCpStandard;
                if (standard == null)
                {
                    LastResult = AutoCalResult.NotValidAnalysisType;
                    return false;
                }

                if (!(((SampleThermal)file.Sample).SampleSize > 0))
                {
                    LastResult = AutoCalResult.MissingSampleInformation;
                    return false;
                }

                if (file.Count != 1 || !file[0].Matrix.ContainsVariables(_requiredSignals))
                {
                    LastResult = AutoCalResult.MissingChannels;
                    return false;
                }

                TAMatrix runMatrix = new TAMatrix(file[0].Matrix, _requiredSignals, true);
                if (runMatrix.RowCount == 0 || standard.UserCpValues.Count == 0)
                {
                    LastResult = AutoCalResult.InsufficientData;
                    return false;
                }
                _startTemperature = Math.Max(_startTemperature, Math.Max(runMatrix[0, 0], standard.UserCpValues.Keys.Min()));
                _stopTemperature = Math.Min(_stopTemperature, Math.Min(runMatrix[0, runMatrix.RowCount - 1], standard.UserCpValues.Keys.Max()));
            }

            if (_startTemperature >= _stopTemperature)
            {
                LastResult = AutoCalResult.InsufficientData;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes the heat capacity calibration analysis file from the runs: zone 0 holds, on the
        /// 50 degree grid, the standard's Cp over the Cp the runs measure, averaged over the runs.
        /// </summary>
        public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            if (!CanTransform(results))
            {
                return null;
            }

            var runMatrices = new List<TAMatrix>();
            foreach (ResultsFile file in results)
            {
                runMatrices.Add(new TAMatrix(file[0].Matrix, _requiredSignals, true));
            }

            var analysisFile = new ResultsFileMercurySdtCalAnalysis();
            var zone = analysisFile.AddZone(ProcedureType.MercuryCalTemp);
            zone.RampType = RampType_Used.CpCalibration;
            zone.Name = Resources.TransformationNameCpCal;
            zone.Matrix.AddVariable(VariableConstants.Temperature);
            zone.Matrix.AddVariable(ThermalVariableConstants.HeatCapacityCalFactor);
            int pointCount = (int)((_stopTemperature - _startTemperature) / TemperatureStepSize) + 1;
            zone.Matrix.AddPoint(pointCount);
            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
            {
                double temperature = _startTemperature + TemperatureStepSize * pointIndex;
                double factorSum = 0;
                for (int runIndex = 0; runIndex < results.Count; runIndex++)
                {
                    var file = (ResultsFileMercury)results[runIndex];
                    double sampleMilligrams = ((SampleThermal)file.Sample).SampleSize * 1e6;
                    factorSum += StandardCp((MercuryHeatCpStandard)file.TestObject.Standard, temperature) / MeasuredCp(runMatrices[runIndex], sampleMilligrams, temperature);
                }
                zone.Matrix.SetValue(VariableConstants.Temperature, pointIndex, temperature);
                zone.Matrix.SetValue(ThermalVariableConstants.HeatCapacityCalFactor, pointIndex, factorSum / results.Count);
            }

            SetAnalysisScalarsAndMeta(results, analysisFile);
            var instrument = ((IHasInstrument)results[0].Doc).Instrument as TriosMercuryCommonInstrument;
            if (instrument != null)
            {
                SetAnalysisSummarries(analysisFile, instrument);
            }

            return new List<ResultsFile> { analysisFile };
        }

        /// <summary>
        /// Adds the heat capacity calibration summary to the analysis file.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            var summary = instrument.CreateSpecificCalSummary(CalibrationTypes.SpecificHeatCapacity, file);
            if (summary == null)
            {
                return false;
            }
            file.AnalysisSummaries = new List<ICalibrationSummaryBase> { summary };
            return true;
        }

        /// <summary>
        /// Adds the temperature limits and the proposed file name to the base scalars and metadata.
        /// </summary>
        public override void SetAnalysisScalarsAndMeta(List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
            analysisFile.ScalarPool.MainBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
            analysisFile.ScalarPool.MainBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);
            analysisFile.FullFileName = "[override]" + string.Format(Resources.HeatCapacityCalFileNameTemplate, GetSerialNumber(analysisFile), DateTime.Now.ToString("yyyyMMdd_HHmm", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The standard's Cp at the temperature, linear between the table rows around it (NaN
        /// outside the table).
        /// </summary>
        private static double StandardCp(MercuryHeatCpStandard standard, double temperature)
        {
            var table = standard.UserCpValues.OrderBy(row => row.Key).ToList();
            for (int rowIndex = 1; rowIndex < table.Count; rowIndex++)
            {
                if (table[rowIndex - 1].Key <= temperature && temperature <= table[rowIndex].Key)
                {
                    return table[rowIndex - 1].Value + (table[rowIndex].Value - table[rowIndex - 1].Value) * (temperature - table[rowIndex - 1].Key) / (table[rowIndex].Key - table[rowIndex - 1].Key);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// The Cp a run measures at the temperature: its heat flow over the sample mass (mg) times
        /// its heating rate, both from the first pair of rows whose temperature rises through the
        /// given one, so that a hold elsewhere in the run changes nothing.
        /// </summary>
        private static double MeasuredCp(TAMatrix runMatrix, double sampleMilligrams, double temperature)
        {
            for (int rowIndex = 1; rowIndex < runMatrix.RowCount; rowIndex++)
            {
                double lowTemperature = runMatrix[0, rowIndex - 1];
                double highTemperature = runMatrix[0, rowIndex];
                if (lowTemperature < highTemperature && lowTemperature <= temperature && temperature <= highTemperature)
                {
                    double fraction = (temperature - lowTemperature) / (highTemperature - lowTemperature);
                    double heatFlow = runMatrix[1, rowIndex - 1] + (runMatrix[1, rowIndex] - runMatrix[1, rowIndex - 1]) * fraction;
                    double heatingRate = (highTemperature - lowTemperature) / (runMatrix[2, rowIndex] - runMatrix[2, rowIndex - 1]);
                    return heatFlow / (sampleMilligrams * heatingRate);
                }
            }
            return double.NaN;
        }
    }
}
