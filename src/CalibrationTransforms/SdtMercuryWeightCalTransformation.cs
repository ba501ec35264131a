/*
 * Builds a weight calibration analysis from two SDT weight-calibration runs: one empty run and one
 * run with both sample and reference masses set. CanTransform checks both files and records in
 * instance fields which run is which, along with their masses and thermocouple types. Transform
 * calls it, then reads beam signals from both runs at 200 °C and at the empty run's last
 * temperature minus 100, and derives beam weights, gains, a weight ratio and a two-point line. It
 * also fills a zone with delta T from the empty run on a 50-degree grid. SetAnalysisScalarsAndMeta
 * and SetAnalysisSummarries then write these values out, so all calls must run on one instance in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryInstrumentService;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
	public class SdtMercuryWeightCalTransformation : SdtBaseTransformation
	{
		public override string Type => MercurySdtTransformationTypes.Weight;

		public override string FileNameModifier => Resources.FileNameModifierWeightCalibration;

		public override string TransformationName => Resources.TransformationNameWeightCalibration;

		/// <summary>
		/// Checks to to see if the transformation can be performed with the sets of results passed
		/// in. If the analysis can be performed then the LastResult is cleared. Otherwise LastResult
		/// contains information about the inability to perform the analysis.
		/// </summary>
		/// <param name="results">The set of analysis results that will be used in the analysis
		/// workflow.</param>
		/// <returns>True if the analysis can be performed and false if it cannot be.</returns>
		public override bool CanTransform(List<ResultsFile> results)
		{
			// A weight calibration must have exactly 2 runs
			LastResult = AutoCalResult.None;
			// The base checks run first; when they fail, this returns false with LastResult as the
			// base left it.
			if (!base.CanTransform(results))
			{
				return false;
			}

			// Exactly two files are required. They may come in either order, because the loop
			// below works out which one is the empty run.
			if (results.Count != 2)
			{
				return false;
			}

			// Both indices start at -1 so that a run type not seen in this call is detected after
			// the loop, even if an earlier call on this instance set them.
			_emptyRunIndex = -1;
			_sampleRunIndex = -1;

			for (var index = 0; index < results.Count; index++)
			{
				var fileMercurySdt = results[index] as ResultsFileMercurySDT;
				// Each file must be an SDT results file whose preamble marks it as a weight
				// calibration test.
				if (fileMercurySdt == null || fileMercurySdt.ProcedurePreamble == null || fileMercurySdt.ProcedurePreamble.Test_TestType != MercuryProcedureType.WeightCalibration)
				{
					return false;
				}

				var records = fileMercurySdt.Records.OfType<MercuryGetRecord>().ToList();
				if (fileMercurySdt.Sample is SampleThermal)
				{
					// Check for Thermocouple Type.
					var thermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();
					var thermocoupleTypeRecord = records.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetThermocoupleType);
					if (thermocoupleTypeRecord != null)
					{
						// The first four bytes of the record data are skipped before parsing. The
						// parse's exception output is discarded and not checked.
						thermocoupleTypeResponse.FromBinary(thermocoupleTypeRecord.Data.GetRange(4, thermocoupleTypeRecord.Data.Count() - 4), fileMercurySdt.InstrumentProtocolVersion, out Exception _);
						_isTypeR[index] = thermocoupleTypeResponse.ThermocoupleType == MercuryThermocoupleTypeEnum.TC_TYPE_R;
					}
					else
					{
						LastResult = AutoCalResult.ErrorReadingFile;
						MainAppNotify.NotifyNoDialogDebug("Cannot transform Weight Calibration: Thermocouple Type missing in file");
						return false;
					}

					// Check the Weight settings
					var sampleMass = ((ISdtTest)fileMercurySdt.TestObject).SampleMassCal.DoubleValue * 0.000001;
					var referenceMass = ((ISdtTest)fileMercurySdt.TestObject).ReferenceMassCal.DoubleValue * 0.000001;
					_sampleMass[index] = sampleMass;
					_referenceMass[index] = referenceMass;
					// A run is empty when both masses are NaN or zeroish, and weighted when
					// neither is. Example: sample 0 with reference NaN is empty; sample 50 with
					// reference 0 is neither, which gives ReferenceSizeMismatch.
					var isEmptyRun = (double.IsNaN(sampleMass) || sampleMass.IsZeroish()) && (double.IsNaN(referenceMass) || referenceMass.IsZeroish());
					var isWeightedRun = !(double.IsNaN(sampleMass) || sampleMass.IsZeroish()) && !(double.IsNaN(referenceMass) || referenceMass.IsZeroish());
					// If both files are empty runs, the second overwrites _emptyRunIndex and
					// _sampleRunIndex stays -1, which the check after the loop catches.
					if (isEmptyRun)
					{
						_emptyRunIndex = index;
					}
					else if (isWeightedRun)
					{
						_sampleRunIndex = index;
					}
					else
					{
						LastResult = AutoCalResult.ReferenceSizeMismatch;
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Reference and Sample Size mismatch");
						return false;
					}
				}
				else
				{
					LastResult = AutoCalResult.MissingSampleInformation;
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Sample information null");
					return false;
				}

				// Each run must have exactly one step, and that step's matrix must hold all five
				// required signals.
				if (fileMercurySdt.Count != 1 || !fileMercurySdt[0].Matrix.ContainsVariables(_requiredSignals))
				{
					if (fileMercurySdt.Count != 1)
					{
						LastResult = AutoCalResult.IncorrectMethodStructure;
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Incorrect number of steps.");
					}

					// The Count > 0 guard avoids reading step 0 of a file with no steps. When both
					// problems apply, both messages are sent and LastResult ends as
					// MissingChannels because it is set second.
					if (fileMercurySdt.Count > 0 && !fileMercurySdt[0].Matrix.ContainsVariables(_requiredSignals))
					{
						LastResult = AutoCalResult.MissingChannels;
						var messageMissingSignals = new StringBuilder();
						foreach (var signal in _requiredSignals)
						{
							if (!fileMercurySdt[0].Matrix.ContainsVariable(signal))
							{
								messageMissingSignals.Append($", {signal}");
							}
						}

						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Missing Signals: " + messageMissingSignals);
					}

					return false;
				}
			}

			// Both checks run so that both messages can be shown when neither run type was found.
			if (_emptyRunIndex == -1 || _sampleRunIndex == -1)
			{
				if (_emptyRunIndex == -1)
				{
					LastResult = AutoCalResult.ReferenceSizeMismatch;
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Could not find empty run file");
				}

				if (_sampleRunIndex == -1)
				{
					LastResult = AutoCalResult.ReferenceSizeMismatch;
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Could not find weighted run file");
				}
				return false;
			}

			// Both runs must use the same thermocouple type, as read from their records above.
			if (_isTypeR[0] != _isTypeR[1])
			{
				LastResult = AutoCalResult.ErrorReadingFile;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Thermocouple types mismatch between two files");
				return false;
			}

			// Check ranges - just so we don't start analysing too early.  
			foreach (var result in results)
			{
				// Reading is limited to the points present in both runs, and the last valid index
				// is clamped to count-1. Example: with 5000 empty-run points, 4800 weighted-run
				// points and a last valid index of 4999, index 4799 is read.
				var count = Math.Min(results[_emptyRunIndex][0].Matrix.PointCount, results[_sampleRunIndex][0].Matrix.PointCount);
				var temperatures = results[_emptyRunIndex][0].Matrix.GetDoubles(SDTHeatFlowAnalysisVariables.TemperatureVariable, 0, count, true);
				var last = results[_emptyRunIndex][0].Matrix.GetLastValidDefinedAndNotHiddenIndex(SDTHeatFlowAnalysisVariables.TemperatureVariable);
				_lastTemperature = (int)temperatures[Math.Min(last, count - 1)];
				// The empty run must go past 300 °C, so that the high reading point, last
				// temperature minus 100, stays above the 200 °C low point.
				if (_lastTemperature - 100 <= LowerTemperature)
				{
					LastResult = AutoCalResult.InsufficientData;
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Cannot transform Weight Calibration: Not enough data in file");
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks to to see if the transformation can be performed with the set of results and the
		/// list of step indices passed in. If the analysis can be performed then the LastResult is
		/// cleared. Otherwise LastResult contains information about the inability to perform the
		/// analysis.
		/// </summary>
		/// <param name="results">The set of analysis results that will be used in the analysis
		/// workflow.</param>
		/// <param name="stepIndices">The step index.</param>
		/// <returns>True if the analysis can be performed and false if it cannot be.</returns>
		public override bool CanTransform(ResultsFile results, List<int> stepIndices)
		{
			// Always false, so this transformation is offered only through the two-file list
			// overload.
			return false;
		}

		public override List<ResultsFile> Transform(List<ResultsFile> results, out int baseFileIndex)
		{
			baseFileIndex = 0;

			// CanTransform sets the run indices, masses and thermocouple flags that every step
			// below reads.
			if (CanTransform(results))
			{
				// Kept for SetAnalysisSummarries, which serializes this run's procedure and test
				// bytes.
				_emptyFile = results[_emptyRunIndex];
				var analysis = new ResultsFileMercurySdtCalAnalysis();
				var zone = analysis.AddZone(ProcedureType.Blank);
				zone.Name = Resources.DeltaTCalibration;
				zone.RampType = (int)RampType.StepIsothermal;
				var rawTemperatureVariable = _requiredSignals[RawTemperatureColumn];
				var deltaTVariable = _requiredSignals[DeltaTColumn];

				var count = Math.Min(results[_emptyRunIndex][0].Matrix.PointCount, results[_sampleRunIndex][0].Matrix.PointCount);
				var temperatures = results[_emptyRunIndex][0].Matrix.GetDoubles(SDTWeightCalAnalysisVariables.TemperatureVariable, 0, count, true);

				_startTemperature = LowerTemperature;
				var last = results[_emptyRunIndex][0].Matrix.GetLastValidDefinedAndNotHiddenIndex(SDTWeightCalAnalysisVariables.TemperatureVariable);
				// Same clamped last-temperature reading as in CanTransform, so _lastTemperature is
				// above 300 here.
				_lastTemperature = (int)temperatures[Math.Min(last, count - 1)];
				// Rounds down to a multiple of 50. Example: a last temperature of 1137 gives a
				// stop of 1100 and (1100-200)/50+1 = 19 grid points from 200 to 1100.
				_stopTemperature = _lastTemperature - _lastTemperature % 50;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: Start temp found to be = " + _startTemperature);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: last temp found to be = " + _lastTemperature);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: Upper temp used is = " + (_lastTemperature - 100));



				// Columns follow the order of _requiredSignals, which is what the column constants
				// index.
				var runMatrix = new TAMatrix(results[_emptyRunIndex][0].Matrix, _requiredSignals);

				var pointCount = (int)((_stopTemperature - _startTemperature) / 50) + 1;
				var matrix = zone.Matrix;
				matrix.AddVariable(rawTemperatureVariable);
				matrix.AddVariable(deltaTVariable);
				matrix.AddPoint(pointCount);
				for (var index = 0; index < pointCount; index++)
				{
					// Grid temperatures are 200, 250, 300 and so on up to _stopTemperature.
					var temperature = _startTemperature + 50 * index;
					matrix.SetValue(rawTemperatureVariable, index, temperature, FromExperiment.Yes);
					// The empty-run matrix columns follow the order of _requiredSignals, so this is
					// delta T read against the uncalibrated reference temperature.
					var deltaT = runMatrix.LinearInterpolate(RawTemperatureColumn, DeltaTColumn, temperature, false);
					matrix.SetValue(deltaTVariable, index, deltaT, FromExperiment.Yes);
				}

				// sln, shn, rln and rhn are the empty run's sample and reference beam signals at
				// 200 °C and at last temperature minus 100.
				var sln = runMatrix.LinearInterpolate(TemperatureColumn, SampleWeightColumn, LowerTemperature, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: sln  = " + sln);

				var shn = runMatrix.LinearInterpolate(TemperatureColumn, SampleWeightColumn, _lastTemperature - 100, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: shn  = " + shn);

				var rln = runMatrix.LinearInterpolate(TemperatureColumn, ReferenceWeightColumn, LowerTemperature, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: rln  = " + rln);

				var rhn = runMatrix.LinearInterpolate(TemperatureColumn, ReferenceWeightColumn, _lastTemperature - 100, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: rhn  = " + rhn);

				// The three listed variables sit at columns 0, 1 and 2, matching
				// TemperatureColumn, SampleWeightColumn and ReferenceWeightColumn. slw, shw, rlw
				// and rhw are the weighted run's signals at the same two temperatures.
				runMatrix = new TAMatrix(results[_sampleRunIndex][0].Matrix, new List<Guid>{ VariableConstants.Temperature, ThermalVariableConstants.SampleWeightRawMV, ThermalVariableConstants.ReferenceWeightRawMV }, results[_emptyRunIndex][0].Matrix.PointCount);

				var slw = runMatrix.LinearInterpolate(TemperatureColumn, SampleWeightColumn, LowerTemperature, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: slw  = " + slw);

				var shw = runMatrix.LinearInterpolate(TemperatureColumn, SampleWeightColumn, _lastTemperature - 100, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: shw  = " + shw);

				var rlw = runMatrix.LinearInterpolate(TemperatureColumn, ReferenceWeightColumn, LowerTemperature, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: rlw  = " + rlw);

				var rhw = runMatrix.LinearInterpolate(TemperatureColumn, ReferenceWeightColumn, _lastTemperature - 100, false);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: rhw  = " + rhw);

				// Both masses come from the weighted run, since the empty run's masses are NaN or
				// zeroish.
				_wr = _referenceMass[_sampleRunIndex];
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _wr  = " + _wr);

				_ws = _sampleMass[_sampleRunIndex];
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _ws  = " + _ws);

				// Example: rln 1.0, rhn 1.2, rlw 1.5 and rhw 1.8 give 0.5*0.2/(0.3-0.2) = 1.0.
				// Division is on doubles, so a zero denominator yields infinity or NaN, not an
				// exception.
				_rbw = (rlw - rln) * (rhn - rln) / (rhw - rlw - (rhn - rln));
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _rbw  = " + _rbw);

				_sbw = (slw - sln) * (shn - sln) / (shw - slw - (shn - sln));
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _sbw  = " + _sbw);

				// Gain is the scaled entered mass divided by the signal rise between the empty and
				// weighted runs at 200 °C. Example: 0.0001 over 0.5 gives 0.0002.
				_rbg = _wr / (rlw - rln);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _rbg  = " + _rbg);

				_sbg = _ws / (slw - sln);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _sbg  = " + _sbg);

				// This is the sample beam's change in rise between the two temperatures times the
				// reference rise at 200, over the sample rise at 200 times the reference change in
				// rise. Identical sample and reference readings give 1.
				_wRatio = (shw - slw - (shn - sln)) * (rlw - rln) / ((slw - sln) * (rhw - rlw - (rhn - rln)));
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _wRatio  = " + _wRatio);

				// The 200 °C beam values are the empty run's readings at that point.
				_rbw200 = rln;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _rbw200  = " + _rbw200);

				_sbw200 = sln;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _sbw200  = " + _sbw200);

				// A two-point line through the low point (200 °C) and the high point (last
				// temperature minus 100), where the two y values were read.
				var statistics = new Statistics();
				statistics.AddPoint(LowerTemperature, rln);
				statistics.AddPoint(_lastTemperature - 100, rhn);
				// Example: rln 1.0 at 200 and rhn 1.2 at 1000 give a slope of 0.00025 per degree
				// and an intercept of 0.95.
				_deltaTSlope = statistics.Slope;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation:Delta T Slope and offsets, x1 = " + LowerTemperature + " y1 = " + rln + " x2 = " + (_lastTemperature - 100) + " y2 = " + rhn);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _deltaTSlope  = " + _deltaTSlope);

				_deltaTOffset = statistics.Intercept;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Weight Transformation: _deltaTOffset  = " + _deltaTOffset);

				// Must run after all fields above are set, because it writes them as scalars.
				SetAnalysisScalarsAndMeta(results, analysis);

				// Summaries are attached only when the document's instrument is a
				// TriosMercuryCommonInstrument; otherwise the analysis is returned without them.
				if (((IHasInstrument)results[0].Doc).Instrument is TriosMercuryCommonInstrument instrument)
				{
					SetAnalysisSummarries(analysis, instrument);
				}

				return new List<ResultsFile> { analysis };
			}

			// Null means CanTransform failed, and LastResult holds the reason.
			return null;
		}

		public override ResultsDocDefaultViews DefaultViews
		{
			get
			{
				// Adds the raw-signal view on top of the default views.
				var views = new ResultsDocDefaultViews() { AdditionalViews = { AppViewType.MercuryResultsRawSignal } };
				return views;
			}
		}

		public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
		{
			// The clone, not the file itself, receives the input-test metadata used for the
			// WeightCalibration summary.
			var copy = (ResultsFileMercuryCalAnalysis)file.Clone();
			using (var stream = new MemoryStream())
			{
				// Reads _emptyFile, so Transform must have set it before this call.
				var emptyFileMercury = _emptyFile as ResultsFileMercury;
				var testPreamble = emptyFileMercury.ProcedurePreamble;
				// With no test bytes, nothing is written and the metadata entry is an empty array.
				if (testPreamble.Test_TestBytes.Count > 0)
				{
					try
					{
						emptyFileMercury.InstrumentLayerProcedure.ToStream(stream);
						stream.Write(testPreamble.Test_TestBytes.ToArray(), 0, testPreamble.Test_TestBytes.Count);
					}
					catch (Exception)
					{
						// On failure, the stream keeps whatever was written before the exception,
						// and that partial content is still stored below.
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed to set input test into the analysis file");
					}

				}
				copy.MetadataEx["InputFilesTestsStream"] = stream.ToArray();
			}
			// The calibration summary is built from the clone carrying the test stream, and the
			// run summary from the original file.
			var calSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.WeightCalibration, copy);
			if (calSummary == null)
			{
				return false;
			}

			var calRunSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.WeightCalibrationRun, file);
			if (calRunSummary == null)
			{
				return false;
			}

			// Summaries are assigned only when both were created; on either null, the file's
			// existing summaries are left as they were.
			file.AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> { calSummary, calRunSummary };
			return true;
		}

		public override void SetAnalysisScalarsAndMeta(List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
		{
			// Base metadata is set first; the scalars below then go into the main bucket.
			base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
			var analysisBucket = analysisFile.ScalarPool.MainBucket;
			analysisBucket[ThermalScalarIds.LowerTempLimit].SetNumericValue(_startTemperature);
			analysisBucket[ThermalScalarIds.UpperTempLimit].SetNumericValue(_stopTemperature);
			analysisBucket[ThermalScalarIds.ReferenceBeamWeight_mv].SetNumericValue(_rbw * 1000); // convert from V to mV
			analysisBucket[ThermalScalarIds.ReferenceBeamWeight200_mv].SetNumericValue(_rbw200 * 1000); // convert from V to mV
			// The 1000000 restores the entered mass units and the /1000 turns per-volt into
			// per-millivolt. Example: 100 mg over 0.5 V gives 0.0002, then 0.2 mg/mV.
			analysisBucket[ThermalScalarIds.ReferenceBeamGain_mg_mv].SetNumericValue(_rbg * 1000000 / 1000); // convert from V to mV
			analysisBucket[ThermalScalarIds.SampleBeamWeight_mv].SetNumericValue(_sbw * 1000); // convert from V to mV
			analysisBucket[ThermalScalarIds.SampleBeamWeight200_mv].SetNumericValue(_sbw200 * 1000); // convert from V to mV
			analysisBucket[ThermalScalarIds.SampleBeamGain_mg_mv].SetNumericValue(_sbg * 1000000 / 1000); // convert from V to mV
			analysisBucket[ThermalScalarIds.WeightRatio_float].SetNumericValue(_wRatio);
			analysisBucket[ThermalScalarIds.ReferenceWeight_mg].SetNumericValue(_wr * 1000000); // convert to mg
			analysisBucket[ThermalScalarIds.SampleWeight_mg].SetNumericValue(_ws * 1000000); // convert to mg
			// Example: a slope of 0.00025 and an intercept of 0.95 are stored as 250 and 950000.
			analysisBucket[ThermalScalarIds.BaselineSlope_uv_C].SetNumericValue(_deltaTSlope * 1000000); // convert from V to uV
			analysisBucket[ThermalScalarIds.BaselineOffset_uv].SetNumericValue(_deltaTOffset * 1000000); // convert from V to uV

			var now = DateTime.Now;
			// The timestamp uses local time in the form year, month, day, underscore, hour,
			// minute, with zero-padded fields.
			var timestamp = $"{now.Year}{now.Month:D2}{now.Day:D2}_{now.Hour:D2}{now.Minute:D2}";
			var serialNumber = GetSerialNumber(analysisFile);
			var filename = string.Format(Resources.WeightCalFileNameTemplate, serialNumber, timestamp);
			analysisFile.FullFileName = "[override]" + filename;
		}

		private double UpperTemperature
		{
			get
			{
				// Reads the empty run's thermocouple flag, so it needs _emptyRunIndex set by a
				// successful CanTransform.
				if (_isTypeR[_emptyRunIndex])
				{
					return 1400;
				}

				return 1100;
			}
		}

		/// <summary>
		/// Positions in the two-file list, set by CanTransform, with -1 while not yet found.
		/// </summary>
		private int _emptyRunIndex;
		private int _sampleRunIndex;
		/// <summary>
		/// Indexed by the same file positions as _isTypeR, holding entered masses scaled by
		/// 0.000001.
		/// </summary>
		private readonly double[] _sampleMass = new double[2];
		private readonly double[] _referenceMass = new double[2];
		private readonly bool[] _isTypeR = new bool[2];

		/// <summary>
		/// The order fixes the column indices below when a TAMatrix is built from this list.
		/// </summary>
		private readonly List<Guid> _requiredSignals = new List<Guid>
		{
			VariableConstants.Temperature,
			SDTWeightCalAnalysisVariables.SampleWeightVariable,
			SDTWeightCalAnalysisVariables.RefWeightVariable,
			SDTWeightCalAnalysisVariables.UncalibratedReferenceTemperature,
			SDTWeightCalAnalysisVariables.UncalibratedTemperatureDifference
		};

		private const int TemperatureColumn = 0;
		private const int SampleWeightColumn = 1;
		private const int ReferenceWeightColumn = 2;
		private const int RawTemperatureColumn = 3;
		private const int DeltaTColumn = 4;
		/// <summary>
		/// Low reading point in °C, and the first temperature of the delta T grid.
		/// </summary>
		private const double LowerTemperature = 200;
		/// <summary>
		/// These results are set in Transform and read by SetAnalysisScalarsAndMeta on the same
		/// instance.
		/// </summary>
		private double _rbw;
		private double _rbw200;
		private double _rbg;
		private double _sbw;
		private double _sbw200;
		private double _sbg;
		private double _wr;
		private double _ws;
		private double _wRatio;
		private double _deltaTSlope;
		private double _deltaTOffset;
		private double _stopTemperature;
		private double _startTemperature;
		private double _lastTemperature;
		private ResultsFile _emptyFile;
	}
}
