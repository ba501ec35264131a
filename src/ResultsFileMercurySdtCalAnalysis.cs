/*
 * Holds calibration analysis results for the MercurySdt instrument on top of the general Mercury
 * calibration analysis file. The constructor tags each new instance with the MercurySdt instrument
 * type, and the class reports its own object type code. Cloning holds the lock on Key, builds a
 * fresh instance and fills it from the source through the inherited CopyFrom.
 */
namespace CalroVex.InstrumentTriosMercurySDT
{
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Analysis;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    using CalroVex.ThermalCommon;
    using CalroVex.Mercury.General;

    public class ResultsFileMercurySdtCalAnalysis : ResultsFileMercuryCalAnalysis
    {

		#region Constants
		
        #endregion


		#region Fields
        /// <summary>
        /// Starts false on each new instance; this class only declares it and neither sets nor
        /// reads it.
        /// </summary>
        public bool InvalidDeltaTSignal = false;
		#endregion
		
		#region Events
		#endregion

        #region Constructors


        public ResultsFileMercurySdtCalAnalysis() 
        {
            // Because Clone creates its copy through this constructor, the copy already carries
            // the MercurySdt type before CopyFrom runs.
            this.InstrumentType = InstrumentType.MercurySdt;
        }
       
        #endregion

        #region Finalizers
        #endregion

        #region Interfaces
        #endregion
		
        #region Accessors and Mutators

        /// <summary>
        /// Return the ObjectTypeID code for this object.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                return 13618;
            }
        }

        #endregion

        #region Methods


        #region virtual methods to override IResultsData

        /// <summary>
        /// Get a deep copy of this object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // While another thread holds the same Key lock, it cannot change this object during
            // the copy into the new instance.
            lock(Key)
            {
                ResultsFileMercurySdtCalAnalysis theCopy = new ResultsFileMercurySdtCalAnalysis();
                // How deep the copy goes depends on the inherited CopyFrom; any state it does not
                // copy keeps the constructor's defaults.
                theCopy.CopyFrom(this);
                return theCopy;
            }
        }
        #endregion


        #endregion      

    }
}
