using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General;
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
        /// Makes the heat capacity calibration analysis file from the runs.
        /// </summary>
        public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
        {
            throw new NotImplementedException("STUBTODO");
        }

        /// <summary>
        /// Adds the heat capacity calibration summary to the analysis file.
        /// </summary>
        public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
        {
            throw new NotImplementedException("STUBTODO");
        }
    }
}
