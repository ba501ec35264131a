using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentTriosMercury;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryInstrumentService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;

using TAResources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt {
	/// <summary>
	/// This class uses the thermal response envelopes and bridges the the mercury calibration summary view
	/// </summary>
	public class SdtCalData : CalibrationSummaryBase, ISdtCalData {

		#region private fields
		MercuryThermocoupleTypeEnum _thermocoupleType;
		#endregion

		#region constructor

		/// <summary>
		/// Construtor
		/// </summary>
		/// <param name="instrumentService">Mercury SDT Instrument Service</param>
		/// <param name="testService">Test Service</param>
		/// <param name="analysisFile">AnalysisFile</param>
		/// <param name="type">Calibration Type</param>
		public SdtCalData(
			IMercuryInstrument instrumentService,
			ITestService testService,
			ResultsFile analysisFile,
			CalibrationTypes type)
			: base(instrumentService, testService, analysisFile) {
			// Restore thermocouple type from ResultsFile
			ScalarBucket sb = analysisFile.ScalarPool.MainBucket;
			this.ThermocoupleType =
				(MercuryThermocoupleTypeEnum)sb[ThermalScalarIds.ThermocoupleType_int].GetInt();

			// Restore calibration data from the ResultsFile
			var guid = Guid.Empty;

			// Each case rebuilds the response from the calibration zone of the results file that
			// the transforms add for it. An empty grid gives a response with no points.
			switch (type) {
				#region Case
				case CalibrationTypes.WeightCal:

					var weightCalData = new SDTCmdGetWeightCalibrationResponse() {
						// fill in with ScalarBucket data
						ReferenceBeamWeight =
							sb[ThermalScalarIds.ReferenceBeamWeight_mv].GetFloat(),
						ReferenceBeamWeightAt200C =
							 sb[ThermalScalarIds.ReferenceBeamWeight200_mv].GetFloat(),
						ReferenceBeamGain =
							 sb[ThermalScalarIds.ReferenceBeamGain_mg_mv].GetFloat(),
						SampleBeamWeight =
							 sb[ThermalScalarIds.SampleBeamWeight_mv].GetFloat(),
						SampleBeamWeightAt200C =
							 sb[ThermalScalarIds.SampleBeamWeight200_mv].GetFloat(),
						SampleBeamGain =
							 sb[ThermalScalarIds.SampleBeamGain_mg_mv].GetFloat(),
						WeightRatio =
							 sb[ThermalScalarIds.WeightRatio_float].GetFloat(),
						ReferenceWeight =
							 sb[ThermalScalarIds.ReferenceWeight_mg].GetFloat(),
						SampleWeight =
							 sb[ThermalScalarIds.SampleWeight_mg].GetFloat(),
					};
					this.InstrumentResponse = weightCalData;

					break;
				#endregion Case

				#region Case
				case CalibrationTypes.SignalSetup:
					// get the grid
					ResultsMatrix grid = analysisFile.GetZone(
						ProcedureType.Calibration, (int)RampType.StepIsothermal).Matrix;
					var baselineCalData = new SDTCmdGetDeltaTBaselineCalibrationResponse();
					var points = new List<SdtDeltaTBaselineValues>();

					int pointsCount = grid.PointCount;
					for (int i = 0; i < pointsCount; i++) {
						float refTemp = grid.GetFloat(
							ThermalVariableConstants.RefTempRawC, i);
						float deltaTvalue = grid.GetFloat(
							SDTHeatFlowAnalysisVariables.DeltaTVariable, i);

						points.Add(new SdtDeltaTBaselineValues() {
							Temp = refTemp,
							Baseline = deltaTvalue
						});
					}
					baselineCalData.CalPoints = points;

					// NumberofPoints is set from the collected list so that it always matches
					// CalPoints. Zero rows give zero points.
					baselineCalData.NumberofPoints = points.Count;
					this.InstrumentResponse = baselineCalData;

					break;
				#endregion Case

				#region Case
				case CalibrationTypes.HeatFlow:
					// get the grid
					grid = analysisFile.GetZone(ProcedureType.Calibration, (int)AutoCalSubMethod.ECurve).Matrix;

					var heatFlowCalData = new SDTCmdGetHeatFlowCalibrationResponse();
					var calibrationPoints = new List<MercuryHeatFlowCalibrationPoint>();

					var np = grid.PointCount;
					for (var i = 0; i < np; i++) {
						var rawTemperature = grid.GetFloat(SDTHeatFlowAnalysisVariables.TemperatureVariable, i);
						var ecurve = grid.GetFloat(SDTHeatFlowAnalysisVariables.Ecurve, i);
						var deltaT = grid.GetFloat(SDTHeatFlowAnalysisVariables.DeltaTVariable, i);

						calibrationPoints.Add(new MercuryHeatFlowCalibrationPoint() {
							Temperature = rawTemperature,
							Baseline = deltaT,
							ECurve = ecurve,
						});
					}
					heatFlowCalData.ListOfCalibrationPoints = calibrationPoints;
					this.InstrumentResponse = heatFlowCalData;

					break;
				#endregion Case

				#region Case
				case CalibrationTypes.DualDeltaT:
					// get the grid
					grid = analysisFile.GetZone(ProcedureType.Calibration, (int)AutoCalSubMethod.DualDeltaT).Matrix;
					var dualDeltaT = new SDTCmdGetDualDeltaTCalibrationResponse();

					np = grid.PointCount;
					for (var i = 0; i < np; i++) {
						var temperature = grid.GetFloat(SDTDualDeltaTAnalysisVariables.Temperature, i);
						var deltaTA = grid.GetFloat(SDTDualDeltaTAnalysisVariables.DeltaTA, i);
						var deltaTB = grid.GetFloat(SDTDualDeltaTAnalysisVariables.DeltaTB, i);

						// Sensor A is the sample side and sensor B the reference side. The
						// assignments must stay crossed in this way, and the dual weight case
						// below follows the same mapping.
						dualDeltaT.DualDeltaTList.Add(new SDTDualDeltaTPoints() {
							ReferenceDeltaT = deltaTB,
							SampleDeltaT = deltaTA,
							Temperature = temperature
						});
					}
					this.InstrumentResponse = dualDeltaT;

					break;
				#endregion Case

				#region Case
				case CalibrationTypes.DualWeight:
					// get the grid
					grid = analysisFile.GetZone(ProcedureType.Calibration, (int)AutoCalSubMethod.DualWeight).Matrix;
					var dualWeightCalData = new SDTCmdGetDualWeightCalibrationResponse();

					np = grid.PointCount;
					for (var i = 0; i < np; i++) {
						var temperature = grid.GetFloat(SDTDualWeightAnalysisVariables.Temperature, i);

						// scale factor applied to the stored weight values
						var weightA = grid.GetFloat(SDTDualWeightAnalysisVariables.WeightA, i) * 1000000;
						// The stored weights are multiplied by 1,000,000 before going into the
						// response. For example, a stored 0.0125 becomes 12500.
						var weightB = grid.GetFloat(SDTDualWeightAnalysisVariables.WeightB, i) * 1000000;

						dualWeightCalData.DualWeightList.Add(new SDTDualWeightPoints() {
							ReferenceWeight = weightB,
							SampleWeight = weightA,
							Temperature = temperature
						});
					}
					this.InstrumentResponse = dualWeightCalData;

					break;
				#endregion Case

				#region Case
				case CalibrationTypes.Voltage:
					// Not implemented.
					break;
				#endregion Case

			}

			// The Voltage case, and any type without a case, leaves InstrumentResponse unset. In
			// that situation no GUID is assigned.
			if (this.InstrumentResponse != null) {
				// Metadata contains the right guid.
				if (analysisFile.Metadata.ContainsKey("procedureGUID")) {
					// populate the GUID value or if this isn't set then use the Calibration GUID used for
					// this test OR NEW GUID if this is calibration
					Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
				}

				// A procedureGUID that is missing, unparsable or empty falls back to a fresh Guid.
				// So every rebuilt response ends up with a non-empty GUID.
				this.InstrumentResponse.GUID = (guid != Guid.Empty)
					? guid : Guid.NewGuid();
			}

			// gas source
			MercurySampleGasInputState gasSource;
			// Older files may lack the gas source scalar, which is why the presence check comes
			// before indexing.
			if (sb.Contains(ThermalScalarIds.GasSourceSelection)) {
				gasSource = (MercurySampleGasInputState)(sb[ThermalScalarIds.GasSourceSelection].GetInt());
			}
			else {
				gasSource = MercurySampleGasInputState.Unknown;
			}
			// When source one (Input1) is selected the gas type is taken from GasType1Id. Any other
			// state, including Unknown, takes it from GasType2Id. A missing scalar gives Unknown.
			if (gasSource == MercurySampleGasInputState.Input1) {
				this.GasType = sb.Contains(ThermalScalarIds.GasType1Id) ?
					(MercurySourceTwoGasType)(sb[ThermalScalarIds.GasType1Id].GetInt())
					: MercurySourceTwoGasType.Unknown;
			}
			else {
				this.GasType = sb.Contains(ThermalScalarIds.GasType2Id) ?
					(MercurySourceTwoGasType)(sb[ThermalScalarIds.GasType2Id].GetInt())
					: MercurySourceTwoGasType.Unknown;
			}
		}

		/// <summary>
		/// Construtor
		/// </summary>
		/// <param name="instrumentService">Mercury SDT instrument service</param>
		/// <param name="testService">test service</param>
		public SdtCalData(IMercuryInstrument instrumentService, ITestService testService)
			: base(instrumentService, testService) {
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="theMercuryInstrument">Mercury SDT instrument service</param>
		/// <param name="instrumentResponse">Calibration response from the instrument</param>
		public SdtCalData(IMercuryInstrument theMercuryInstrument,
			IMercuryCalibration instrumentResponse)
			: base(theMercuryInstrument, instrumentResponse) {
			// A response coming straight from the instrument carries no thermocouple information,
			// so the type is set to none explicitly.
			this.ThermocoupleType = MercuryThermocoupleTypeEnum.mtcNone;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SdtCalData() {
			// Nothing to do
		}
		#endregion

		#region public MercuryThermocoupleTypeEnum
		/// <summary>
		/// Property to get respective Thermocouple Type
		/// </summary>
		public MercuryThermocoupleTypeEnum ThermocoupleType {
			get {
				return this._thermocoupleType;
			}
			set {
				this._thermocoupleType = value;
				// The setter raises a change notification on every assignment, including during
				// construction, copying and reading.
				base.RaisePropertyChanged("ThermocoupleType");
			}
		}
		#endregion

		#region Overridden properties
		/// <summary>
		/// Property to get calibration type
		/// </summary>
		public override string LocalizedType {
			get {
				// This reads base.InstrumentResponse directly, so it throws when no response has
				// been set. Unmapped types fall back to the enum name.
				switch (base.InstrumentResponse.CalibrationType) {
					case CalibrationTypes.WeightCal:
						return TAResources.WeightCalibration;
					case CalibrationTypes.SignalSetup:
						return TAResources.DTASignalSetup;
					case CalibrationTypes.HeatFlow:
						return TAResources.HeatFlowCalibration;
					case CalibrationTypes.DualDeltaT:
						return TAResources.DualDeltaT;
					case CalibrationTypes.DualWeight:
						return TAResources.DualWeight;
					case CalibrationTypes.RevCp:
						return TAResources.RevCpCalibration;
					default:
						return base.InstrumentResponse.CalibrationType.ToString();
				}
			}
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Clone method 
		/// </summary>
		/// <returns>object</returns>
		public override object Clone() {
			// lock is to block threads/processes until the synchronized member is unlocked
			lock (this.Key) {
				// The parameterless constructor leaves the thermocouple type at the enum default
				// until CopyFrom overwrites it.
				var calData = new SdtCalData();
				calData.CopyFrom(this);
				return calData;
			}
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="theObject">object</param>
		/// <exception cref="ApplicationException">When any instance error occur</exception>
		public override void CopyFrom(object theObject) {
			// lock is to block threads/processes until the synchronized member is unlocked
			lock (this.Key) {
				// The base copy runs before the type check. If theObject is not an SdtCalData, the
				// base fields may already have been copied when the check fails.
				base.CopyFrom(theObject);
				CheckParameter.ForNull(theObject, null);
				var source = theObject as SdtCalData;
				CheckParameter.ForAsFailure(source, null);
				this.ThermocoupleType = source.ThermocoupleType;
			}
		}
		#endregion

		#region VerySerializable Methods
		/// <summary>
		/// Property to get ObjectTypeId
		/// </summary>
		private short ObjectTypeId {
			// This id and Version go into the stream header and are checked on read by the helper.
			// Changing the id makes previously saved summaries fail PreRead.
			get {
				return 13581;
			}
		}

		/// <summary>
		/// Property to get Version
		/// </summary>
		private byte Version {
			get {
				return 2;
			}
		}

		/// <summary>
		/// FastWrite
		/// </summary>
		/// <param name="writer">BinaryWriter</param>
		/// <param name="theObject">Source</param>
		public override void FastWrite(BinaryWriter writer, object theObject) {
			var fastHelper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

			// pre-write
			fastHelper.PreWrite();

			// write content
			this.FastWriteContent(writer, theObject);

			// post-write
			fastHelper.PostWrite();
		}

		/// <summary>
		/// FastRead
		/// </summary>
		/// <param name="reader">BinaryReader</param>
		/// <param name="log">FastSerializationLog</param>
		/// <param name="theObject">Source</param>
		/// <returns>Success or Failure</returns>
		public override bool FastRead(BinaryReader reader,
			IFastSerializationLog log, object theObject) {
			FastSerializationReadHelper2 rh = new FastSerializationReadHelper2(this.ObjectTypeId,
				this.Version, reader, log, this);

			byte readVersion;
			int sizeInBytes;
			bool succeeded = rh.PreRead(out readVersion, out sizeInBytes);
			// Content is read only when the header matches. On failure, nothing is consumed past
			// the header and false is returned to the caller.
			if (succeeded) {
				this.FastReadContent(reader, log, readVersion, theObject);
				rh.PostRead();
			}
			return succeeded;
		}

		/// <summary>
		/// FastWriteContent
		/// </summary>
		/// <param name="writer">FastSerializationWriter</param>
		/// <param name="theObject">Source</param>
		private void FastWriteContent(BinaryWriter writer, object theObject) {
			// The base fields come first, then the calibration type, then the response, then the
			// thermocouple type. FastReadContent reads in this same order, so the two methods must
			// change together.
			base.FastWrite(writer, null);
			// Write calibration type
			writer.Write((int)(this.InstrumentResponse.CalibrationType));

			// Assuming instrument response is from Device Support layer
			var source = this.InstrumentResponse as MercuryResponse;
			// Only responses that derive from MercuryResponse are written. If the cast fails, the
			// calibration type is still written but no body follows it.
			if (source != null) {
				MercuryInstrumentItemBinaryWriter.WriteToBinary(source, writer);
			}
			// The thermocouple type is written last so that a version 1 reader, which stops after
			// the response, still lines up with the stream. Bumping Version is what tells readers
			// this trailing field exists.
			writer.Write((int)ThermocoupleType);
		}

		/// <summary>
		/// FastReadContent
		/// </summary>
		/// <param name="reader">FastSerializationReader</param>
		/// <param name="log">FastSerializationLog</param>
		/// <param name="thisVersion">Version</param>
		/// <param name="theObject">Source</param>
		private void FastReadContent(BinaryReader reader,
			IFastSerializationLog log, byte thisVersion, object theObject) {
			base.FastRead(reader, log, theObject);
			// Read calibration type and initiate response instrument object
			CalibrationTypes calType = (CalibrationTypes)reader.ReadInt32();
			MercuryResponse response = null;

			// Every calibration type that FastWriteContent can write needs a matching case here.
			// Otherwise its body bytes are left unread and the rest of the stream is misread.
			switch (calType) {
				case CalibrationTypes.WeightCal:
					response = new SDTCmdGetWeightCalibrationResponse();
					break;
				case CalibrationTypes.SignalSetup:
					response = new SDTCmdGetDeltaTBaselineCalibrationResponse();
					break;
				case CalibrationTypes.HeatFlow:
					response = new SDTCmdGetHeatFlowCalibrationResponse();
					break;
				case CalibrationTypes.HeatCapacity:
					response = new SDTCmdGetKCellCalibrationResponse();
					break;
				case CalibrationTypes.Temperature:
					response = new SDTCmdGetTemperatureCalibrationResponse();
					break;
				case CalibrationTypes.DualWeight:
					response = new SDTCmdGetDualWeightCalibrationResponse();
					break;
				case CalibrationTypes.DualDeltaT:
					response = new SDTCmdGetDualDeltaTCalibrationResponse();
					break;
				case CalibrationTypes.RevCp:
					response = new SDTCmdGetRevHeatCapacityCalibrationResponse();
					break;
				case CalibrationTypes.TemperatureKcell:
					// Not implemented.
					break;
				case CalibrationTypes.Voltage:
					// Not implemented.
					break;
				default:
					break;
			}

			// Types with no response class here (TemperatureKcell, Voltage and unknown values)
			// read no body and leave the existing InstrumentResponse unchanged. The writer must
			// not emit a body for them either, or the thermocouple read will land on body bytes.
			if (response != null) {
				// Read response item from byte array
				MercuryInstrumentItemBinaryReader.ReadFromBinary(response, reader);
				base.InstrumentResponse = response;
			}
			// Version 1 streams end after the calibration response with no thermocouple field, so
			// the field is read only for version 2 and later. Older data keeps whatever
			// thermocouple type the object already had.
			if (thisVersion > 1) {
				this.ThermocoupleType = (MercuryThermocoupleTypeEnum)reader.ReadInt32();
			}
		}
		#endregion
	}
}
