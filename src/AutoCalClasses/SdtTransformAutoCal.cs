using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonNotificationService;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.Utils;
using CalroVex.Utils.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    /// <summary>
    /// Autocal class that runs one calibration transformation on the sequence's results files, the way
    /// BaselineAutoCal runs the baseline one; WeightAutoCal, HeatFlowAutoCal and TempAutoCal name their
    /// transformation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public abstract class SdtTransformAutoCal : AutoCal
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
        /// Type of the transformation in AnalysisManager
        /// </summary>
        private readonly string _transformationType;

        /// <summary>
        /// Name of the calibration in the notifications
        /// </summary>
        private readonly string _calibrationName;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="instrument">Instrument to do cal on</param>
        /// <param name="executionService">ExecutionService</param>
        /// <param name="guid">the Guid of the calibration procedure, to be used to limit num of runs to 1 per day per procedure</param>
        /// <param name="logger">Logger for debug purposes</param>
        /// <param name="transformationType">type of the transformation to run</param>
        /// <param name="calibrationName">name of the calibration in the notifications</param>
        protected SdtTransformAutoCal(IMercuryInstrument instrument, IExecutionService executionService, System.Guid guid,
                                INotificationService logger, string transformationType, string calibrationName) :
            base(instrument, executionService, guid, logger)
        {
            _transformationType = transformationType;
            _calibrationName = calibrationName;
        }

        /// <summary>
        /// Does the calibration
        /// </summary>
        public override void DoCalibration()
        {
            // The status shows before any check, so it appears even when the calibration later
            // stops.
            MainAppNotify.NotifyNoDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 
                                        AppStatusMessageId,
                                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalibration, 
                                        string.Format(CalroVex.ThermalResources.Properties.Resources.Analyzing, 
                                        _calibrationName)));

            // Without a document view application there is no document manager, so the run ends
            // with only a debug message.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;
            if (docViewApp == null)
            {
                MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration");
                return;
            }

            IDocumentManager docManager = docViewApp.DocumentManager;
            List<IAppDoc> resultsDocsList = new List<IAppDoc>();
            foreach (ResultsFile resultsFile in ResultsFiles)
            {
                resultsDocsList.Add(resultsFile.Doc);
            }

            AutoCalResult autoCalResult;

            if (resultsDocsList.Count > 0)
            {
                // A missing transformation throws instead of notifying the user.
                IMercuryTransformationBase transformation
                    = (IMercuryTransformationBase)AnalysisManager.Instance.GetTransformation(_transformationType);

                if (transformation == null)
                {
                    throw new System.Exception("No " + _calibrationName + " Transformation registered with plugin instrument");
                }

                // CanTransform checks the results first; when it refuses, its LastResult is shown
                // as the reason.
                if (transformation.CanTransform(ResultsFiles, out autoCalResult))
                {
                    // The "#CommitApply" suffix asks the document manager to commit and apply the
                    // result.
                    IList<IAppDoc> transformResults = docManager.Transform(resultsDocsList, _transformationType + "#CommitApply");
                    // An empty result list counts as a failed transformation.
                    if (transformResults.Count > 0)
                    {
                        MainAppNotify.NotifyNoDialog(
                            CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 
                            AppStatusMessageId,
                            string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalibration, 
                            string.Format(CalroVex.ThermalResources.Properties.Resources.Successfull, 
                            _calibrationName)));
                    }
                    else
                    {
                        MainAppNotify.NotifyDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 
                                                    TransformFailedMessageId, 
                                                    string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, 
                                                    AutoCalStates.GetLocalizedAutoCalResult(
                                                        ((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                    }
                }
                else
                {
                    // A rejected dataset is reported under the status id, not the
                    // failed-transformation id.
                    MainAppNotify.NotifyDialog(
                        CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 
                        AppStatusMessageId,
                        string.Format(CalroVex.ThermalResources.Properties.Resources.AutoCalFailed, 
                        AutoCalStates.GetLocalizedAutoCalResult(((IMercuryAutoCalSupportedTransformation)transformation).LastResult)));
                }
            }
            else
            {
                // No collected results is reported only as a status message.
                MainAppNotify.NotifyNoDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Status, 
                AppStatusMessageId,
                "Auto Cal:" + _calibrationName + " \"No results found!\"");
            }
        }

        /// <summary>
        /// Does the validation.
        /// Not implemented - we assume besides the date constraint, validation always returns true.
        /// </summary>
        /// <returns>Validation always returns true</returns>
        public override bool DoValidation()
        {
            // Always accepts, so only CanTransform in DoCalibration can reject the data.
            return true;
        }
    }
}
