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
        /// flow and time.
        /// </summary>
        public override bool CanTransform(List<ResultsFile> results)
        {
            if (!base.CanTransform(results))
                return false;

            foreach (ResultsFileMercurySDT file in results)
            {
                if (!(file.TestObject?.Standard is MercuryHeatCpStandard))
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
            }

            return true;
        }

        /// <summary>
        /// Makes the heat capacity calibration analysis file from the runs: zone 0 holds, on a
        /// 50 degree grid of the first run's temperature, the standard's Cp over the Cp the runs
        /// measure (heat flow over sample mass times mean heating rate), averaged over the runs.
        /// </summary>
        public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            baseFileIndex = 0;
            if (!CanTransform(results))
                return null;

            var runs = results.Select(file => new TAMatrix(file[0].Matrix, _requiredSignals, true)).ToList();
            // Sample mg times heating rate (degrees per second over the whole run) of each run.
            var massTimesRate = runs.Select((run, i) => ((SampleThermal)results[i].Sample).SampleSize * 1e6
                * (run[0, run.RowCount - 1] - run[0, 0]) / (run[2, run.RowCount - 1] - run[2, 0])).ToList();
            _startTemperature = runs[0][0, 0];
            _stopTemperature = runs[0][0, runs[0].RowCount - 1];

            var analysisFile = new ResultsFileMercurySdtCalAnalysis();
            var zone = analysisFile.AddZone(ProcedureType.MercuryCalTemp);
            zone.RampType = RampType_Used.CpCalibration;
            zone.Name = Resources.TransformationNameCpCal;
            zone.Matrix.AddVariable(VariableConstants.Temperature);
            zone.Matrix.AddVariable(ThermalVariableConstants.HeatCapacityCalFactor);
            int pointCount = (int)((_stopTemperature - _startTemperature) / TemperatureStepSize) + 1;
            zone.Matrix.AddPoint(pointCount);
            for (int j = 0; j < pointCount; j++)
            {
                double temperature = _startTemperature + TemperatureStepSize * j;
                zone.Matrix.SetValue(VariableConstants.Temperature, j, temperature);
                zone.Matrix.SetValue(ThermalVariableConstants.HeatCapacityCalFactor, j, runs.Select((run, i) =>
                    StandardCp((MercuryHeatCpStandard)((ResultsFileMercury)results[i]).TestObject.Standard, temperature) * massTimesRate[i] / run.LinearInterpolate(0, 1, temperature)).Average());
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
                return false;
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

        // The standard's Cp at the temperature, linear between the table rows around it (NaN outside).
        private static double StandardCp(MercuryHeatCpStandard standard, double temperature)
        {
            var table = standard.UserCpValues.OrderBy(row => row.Key).ToList();
            for (int i = 1; i < table.Count; i++)
            {
                if (table[i - 1].Key <= temperature && temperature <= table[i].Key)
                {
                    return table[i - 1].Value + (table[i].Value - table[i - 1].Value) * (temperature - table[i - 1].Key) / (table[i].Key - table[i - 1].Key);
                }
            }
            return double.NaN;
        }
    }
}
