/*
 * Performs the heat capacity auto-calibration: it gathers the documents from the base class's
 * ResultsFiles, looks up the HeatCap transformation from AnalysisManager, asks it whether the data
 * can be transformed and, if so, applies it through the document manager. Each outcome ends in a
 * MainAppNotify message, either a status line for start, success or no data, or a warning dialog
 * carrying the transformation's localized LastResult. DoValidation does no checking and returns
 * true.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonNotificationService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Utils.Interfaces;

namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    /// <summary>
    /// Autocal class for HeatCap
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HeatCapacityAutoCal : AutoCal
    {
        /// <summary>
        /// Notification id for application status messages
        /// </summary>
        private const ushort AppStatusMessageId = 10834;

        /// <summary>
        /// Notification id for a failed transformation
        /// </summary>
        private const ushort TransformFailedMessageId = 10830;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="instrument">Instrument to do cal on</param>
        /// <param name="executionService">ExecutionService</param>
        /// <param name="guid">the Guid of the calibration procedure, to be used to limit num of runs to 1 per day per procedure</param>
        /// <param name="logger">Logger for debug purposes</param>
        public HeatCapacityAutoCal(IMercuryInstrument instrument, IExecutionService executionService, System.Guid guid, 
                                    INotificationService logger = null ) : 
            base(instrument, executionService, guid, logger)
        {
        }

        /// <summary>
        /// Does the heat cap calibration
        /// </summary>
        public override void DoCalibration()
        {
            // Sent first, so the user sees the analysis start even when the method later stops or
            // throws.
            MainAppNotify.NotifyNoDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 
                                        AppStatusMessageId,
                                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalibration, 
                                        string.Format(CalroVex.ThermalResources.Properties.Resources.Analyzing, 
                                        Resources.TransformationNameCpCal)));

            // Without an IDocViewApp there is no document manager to run the transform, so the
            // method ends quietly after a debug notification.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;
            if (docViewApp == null)
            {
                MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager docManager = docViewApp.DocumentManager;

            List<IAppDoc> resultsDocsList = new List<IAppDoc>();
            // Each results file contributes exactly one document, so the list length equals the
            // number of results files.
            foreach (CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile in ResultsFiles)
            {
                resultsDocsList.Add(resultsFile.Doc);
            }
            AutoCalResult autoCalResult;

            // An empty ResultsFiles skips the transformation lookup entirely and ends with a
            // status message, not a dialog.
            if (resultsDocsList.Count > 0)
            {
                // The cast fails with InvalidCastException for a registered object of another
                // type; a null result reaches the explicit check that follows.
                IMercuryTransformationBase transformation
                    = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(MercurySdtTransformationTypes.HeatCap);

                if (transformation == null)
                {
                    // Thrown out of DoCalibration to its caller; nothing in this method catches
                    // it.
                    throw new System.Exception("No HeatCap Transformation registered with plugin instrument");
                }

                // The pre-check uses the ResultsFile collection, while the actual transform below
                // works on the extracted documents.
                if (transformation.CanTransform(ResultsFiles, out autoCalResult))
                {
                    // Transform is asked for the HeatCap type with "#CommitApply" appended;
                    // success is judged only by whether at least one document comes back.
                    IList<IAppDoc> transformResults = docManager.Transform(resultsDocsList, MercurySdtTransformationTypes.HeatCap + "#CommitApply");
                    if (transformResults.Count > 0)
                    {
                        // The success message names the Cp calibration resource, matching the
                        // start message.
                        MainAppNotify.NotifyNoDialog(
                            CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 
                            AppStatusMessageId,
                            string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalibration, 
                            string.Format(CalroVex.ThermalResources.Properties.Resources.Successfull, 
                            Resources.TransformationNameCpCal)));
                    }
                    else
                    {
                        // The failure reason comes from LastResult, which requires the
                        // transformation to implement IMercuryAutoCalSupportedTransformation as
                        // well.
                        MainAppNotify.NotifyDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 
                                                    TransformFailedMessageId, 
                                                    string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, 
                                                    AutoCalStates.GetLocalizedAutoCalResult(
                                                        ((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                    }
                }
                else
                {
                    // A refused data set is reported under AppStatusMessageId, while an empty
                    // transform result uses TransformFailedMessageId.
                    MainAppNotify.NotifyDialog(
                        CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 
                        AppStatusMessageId,
                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, 
                        AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                }
            }
            else
            {
                // Uses a hard-coded message instead of a resource string.
                MainAppNotify.NotifyNoDialog(
                    CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status,
                    AppStatusMessageId,
                     "Auto Cal:Heat Capacity calibration \"No results found!\"");
            }
        }

        /// <summary>
        /// Does HeatCap validation.
        /// Not implemented - currently we assume an alternate means of dataset validation (in particular, heat cap dataset validation is currently
        /// carried out in the plugin instrument.
        /// </summary>
        /// <returns>Validation always returns true, as this isn't implemented.</returns>
        public override bool DoValidation()
        {
            // Returning true lets calibration depend only on whatever checks the base class
            // applies.
            return true;
        }
    }
}
