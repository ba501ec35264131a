using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    /// <summary>
    ///     An class to represent the values generated in a cp calibration. Good in
    ///     memory only and represents all results of the calibration.
    /// </summary>
    public class SdtCpCalData : SdtCalData, ISdtCpCalData
    {
        #region variable

        /// <summary>
        ///     Currently selected heat cap standard.
        /// </summary>
        private MercuryHeatCpStandard _selectedStandard;

        #endregion

        #region construction and destruction

        /// <summary>
        ///     Constructor which uses a analysis file location to make a new instrument response
        /// </summary>
        /// <param name="instrumentService"> </param>
        /// <param name="testService"> </param>
        /// <param name="analysisFile">an analysis file</param>
        /// <param name="type"></param>
        public SdtCpCalData(ISDTInstrument instrumentService, ITestService testService, ResultsFile analysisFile, CalibrationTypes type)
            : base(instrumentService, testService, analysisFile, type)
        {
            // Source standards that are not heat capacity standards leave no selected standard.
            if (SourceFiles[0].Standard is MercuryHeatCpStandard)
            {
                SelectedStandard = SourceFiles[0].Standard as MercuryHeatCpStandard;
            }
            else
            {
                SelectedStandard = null;
            }

            // Cryo Cp calibrations key the table on the sample pan thermocouple. All other types
            // use the general temperature variable. Everything else in the two branches is the
            // same.
            if (type == CalibrationTypes.CryoCp)
            {
                var resp = new SDTCmdGetRevHeatCapacityCalibrationResponse();
                var values = new List<HeatCapacityValues>();
                var matrix = analysisFile[0].Matrix;
                // There is one table row per matrix point, in matrix order. An empty matrix gives
                // an empty table with a row count of zero.
                for (int i = 0; i < matrix.PointCount; i++)
                {
                    var temp = matrix.GetDouble(ThermalVariableConstants.SamplePanTC, i);
                    var cal = matrix.GetDouble(ThermalVariableConstants.HeatCapacityCalFactor, i);
                    // Both values are narrowed from double to float for the instrument table, so
                    // precision beyond single precision is lost.
                    values.Add(new HeatCapacityValues((float)temp, (float)cal));
                }
            
                resp.RevHeatCapacityTable = values;
                // The row count is kept equal to the table length.
                resp.RevHeatCapacityTableRows = values.Count;
                InstrumentResponse = resp;
            }
            else
            {
                var resp = new SDTCmdGetRevHeatCapacityCalibrationResponse();
                var values = new List<HeatCapacityValues>();
                var matrix = analysisFile[0].Matrix;
                for (int i = 0; i < matrix.PointCount; i++)
                {
                    var temp = matrix.GetDouble(VariableConstants.Temperature, i);
                    var cal = matrix.GetDouble(ThermalVariableConstants.HeatCapacityCalFactor, i);
                    values.Add(new HeatCapacityValues((float)temp, (float)cal));
                }

                resp.RevHeatCapacityTable = values;
                resp.RevHeatCapacityTableRows = values.Count;
                InstrumentResponse = resp;
            }
            //Use existing guid
            Guid procedureGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                // A missing or unparsable value leaves the identifier at Guid.Empty, because
                // TryParse writes Guid.Empty when it fails, so the run falls through to a new
                // identifier below.
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGuid);
            }

            // The run takes over the procedure's identifier when it has one, so the calibration
            // stays linked to the procedure that produced it. Otherwise a fresh one is generated,
            // so the response never carries an empty identifier.
            InstrumentResponse.GUID = procedureGuid != Guid.Empty ? procedureGuid : Guid.NewGuid();
        }

        /// <summary>
        ///     Constructor for - ICalTestDataForerunner.
        /// </summary>
        /// <param name="instrumentService">the instrument.</param>
        /// <param name="testService"></param>
        public SdtCpCalData(ISDTInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        {
        }

        /// <summary>
        ///     Constructor for - ICalTestDataForerunner.
        /// </summary>
        /// <param name="theMercuryInstrument">the instrument.</param>
        /// <param name="instrumentResponse"> </param>
        public SdtCpCalData(ISDTInstrument theMercuryInstrument, IMercuryCalibration instrumentResponse)
            : base(theMercuryInstrument, instrumentResponse)
        {
            // A placeholder standard with zero values and an empty table means the selection is
            // never null on this path.
            SelectedStandard = new MercuryHeatCpStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, 0f, 0f, new Dictionary<float, float>());
        }

        public SdtCpCalData()
        {
        }

        #endregion

        #region properties

        /// <summary>
        ///     The selected heat capacity standard.
        /// </summary>
        public MercuryHeatCpStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged("SelectedStandard");
            }
        }

        #endregion

        #region public methods

        /// <summary>
        ///     Method to produce a deep copy.
        /// </summary>
        /// <returns>a deep copy.</returns>
        public override object Clone()
        {
            lock (Key)
            {
                SdtCpCalData calData = new SdtCpCalData();
                calData.CopyFrom(this);
                return calData;
            }
        }

        /// <summary>
        ///     Deep copy from object.
        /// </summary>
        /// <param name="o">the source object.</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                // This check only runs after the base copy has already used the source.
                CheckParameter.ForNull(o, null);
                SdtCpCalData source = o as SdtCpCalData;
                CheckParameter.ForAsFailure(source, null);
                // The source's standard is cloned; a source with no selected standard gives a
                // copy with none.
                SelectedStandard = (MercuryHeatCpStandard)((InstrumentItemBase)source.SelectedStandard)?.Clone();
            }
        }

        #endregion

        #region serialization

        private short ObjectTypeId
        {
            // This identifies the type in the binary stream. Changing it stops previously saved
            // data from being read as this type.
            get { return 13587; }
        }

        private byte Version
        {
            // Raise this when the written content changes. FastReadContent receives the stored
            // version and can branch on it.
            get { return 1; }
        }

        public override void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        public override bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int length;
            // When this is false nothing is read, and the result is passed back to the caller.
            bool needToRead = helper.PreRead(out thisVersion, out length);
            if (needToRead)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }

            return needToRead;
        }

        private void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // The base content goes first, then the standard. FastReadContent must read them in
            // the same order. With no selected standard, an empty one is written in its place.
            base.FastWrite(writer, null);
            ((InstrumentItemBase)(SelectedStandard ?? new MercuryHeatCpStandard())).WriteToBinary(writer, 0);
        }

        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.FastRead(reader, log, o);
            var standard = new MercuryHeatCpStandard();
            ((InstrumentItemBase)standard).ReadFromBinary(reader, 0);
            // The field is set directly, so loading raises no property change notification.
            _selectedStandard = standard;
        }

        #endregion
    }
}
