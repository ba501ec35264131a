using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonNotificationService;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercurySDT.AutoCalClasses
{
    /// <summary>
    /// Autocal class for Temperature calibration
    /// </summary>
    public class TempAutoCal : SdtTransformAutoCal
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="instrument">Instrument to do cal on</param>
        /// <param name="executionService">ExecutionService</param>
        /// <param name="guid">the Guid of the calibration procedure, to be used to limit num of runs to 1 per day per procedure</param>
        /// <param name="logger">Logger for debug purposes</param>
        public TempAutoCal(IMercuryInstrument instrument, IExecutionService executionService, System.Guid guid,
                                INotificationService logger = null) :
            base(instrument, executionService, guid, logger, MercurySdtTransformationTypes.TempCal, Resources.TransformationNameTempCalSet)
        {
        }
    }
}
