/*
 * Turns a set of SDT temperature-calibration or KCell-calibration result files into one
 * calibration analysis file. CanTransform checks each input's test type, script segment, last-zone
 * point count and required signals before Transform is used. Transform analyses each file into a
 * row grouped by standard and copies a reduced signal set from the file's last zone into a new
 * zone. It then sets scalars, the output file name and a calibration summary. The procedure type
 * is kept in a field assigned per file in Transform and read by the later steps, so those steps
 * see the last file's type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
	public class MercuryTempCalSetTransformationSdt : SdtBaseTransformation
	{
		#region Members

		/// <summary>
		/// Set from each file in Transform and read by UpdateFileAnalysisOffsetsAndEnthalpy,
		/// SetAnalysisSummarries and SetAnalysisScalarsAndMeta, so those must run after Transform
		/// has assigned it; with mixed input types the last file's type decides summaries and file
		/// name.
		/// </summary>
		MercuryProcedureType type;
		/// <summary>
		/// One helper is shared by all files; its LeftTemp, RightTemp and RightTemp2 are read for
		/// each zone comment right after that file's analysis calls.
		/// </summary>
		MercuryTempCalKCellAnalysisHelper analysisHelper = new MercuryTempCalKCellAnalysisHelper();

		#endregion


		public override string FileNameModifier
		{
			get { return Resources.FileNameModifierTempCalSet; }
		}

		[Localizable(false)]
		public override string Type
		{
			get { return MercurySdtTransformationTypes.TempCal; }
		}

		public override string TransformationName
		{
			get { return Resources.TransformationNameTempCalSet; }
		}

		public override bool CanTransform(List<ResultsFile> results)
		{
			// Reset so a code from an earlier call is not reported; each failing check below sets
			// its own code before returning false.
			LastResult = AutoCalResult.Ok;

			if (!base.CanTransform(results)) return false;

			#region TempCalKCellAnalysis for TempCal & KCel Cal

			// Every file must pass every check; the first failure rejects the whole set, and a
			// null entry rejects it too.
			foreach (var item in results)
			{
				if (item == null) return false;

				MercuryProcedureType testType = (item as ResultsFileMercury).TestObject.TestType;
				if (testType != MercuryProcedureType.KCellCalibration &&
					testType != MercuryProcedureType.TempCalibration)
				{
					LastResult = AutoCalResult.NotValidAnalysisType;
					return false;
				}

				ResultsFileMercury currentRf = item as ResultsFileMercury;
				// A procedure with no Script segment is rejected; All returns true on an empty
				// segment list, so a procedure with no segments is rejected as well.
				if (currentRf != null && (currentRf.TestObject.Procedure.Segments.All(x => x.Type != SegmentType.Script)))
				{
					LastResult = AutoCalResult.NotValidAnalysisType;
					return false;
				}

				// Checks use the last zone; with 3 zones the index is 2, and that zone must hold
				// at least 200 points.
				var testPoint = item.Count - 1;
				if (!MercuryTransformationBase.HasCalData(item, testPoint, 200))
				{
					MainAppNotify.NotifyNoDialogDebug(
						"Calibration options disabled: Selected Files missing data in the ramp or ramp has less than 200 points");
					LastResult = AutoCalResult.ChosenFilesDataFormatIssue;
					return false;
				}

				var missingVariables = new StringBuilder();
				// Names of absent signals are collected into missingVariables for the warning
				// text.
				if (!MercuryTransformationBase.HasVariables(item, RequiredSignals, testPoint, ref missingVariables))
				{
					MainAppNotify.NotifyNoDialog(CalroVex.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10000,
						"Failed TempCal Analysis condition: " + missingVariables, null);
					LastResult = AutoCalResult.InvalidDataSAAnalysisVarsMissing;
					return false;
				}
			}

			#endregion

			LastResult = AutoCalResult.Ok;
			return true;
		}

		/// <summary>
		/// A new list is built on each read. Order matters: GetYVariableFromStandard takes index 4
		/// (UncalibratedTemperatureDifference) or index 5 (Weight).
		/// </summary>
		public List<Guid> RequiredSignals
		{
			get
			{
				return new List<Guid>
				{
					VariableConstants.ExperimentTimeSeconds,
					VariableConstants.Temperature,
					SDTTempCalAnalysisVariables.UncalibratedHeatFlow,
					SDTTempCalAnalysisVariables.UncalibratedTemperature,
					SDTTempCalAnalysisVariables.UncalibratedTemperatureDifference,
					ThermalVariableConstants.Weight
				};
			}
		}
		
		/// <summary>
		/// The summary kind follows the type field: TempCalibration gives TemperatureKCell,
		/// KCellCalibration gives KCell, and any other type leaves an empty list and returns true.
		/// A null summary returns false before file.AnalysisSummaries is touched.
		/// </summary>
		public override bool SetAnalysisSummarries(ResultsFileMercuryCalAnalysis file, TriosMercuryCommonInstrument instrument)
		{
			// clear current summaries
			var summaries = new List<ICalibrationSummaryBase>();

			if (type == MercuryProcedureType.TempCalibration)
			{
				var calSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.TemperatureKCell, file);

				if (calSummary == null)
				{
					return false;
				}

				summaries.Add(calSummary);
			}

			if (type == MercuryProcedureType.KCellCalibration)
			{
				var calSummary = instrument.CreateSpecificCalSummary(CalibrationTypes.KCell, file);

				if (calSummary == null)
				{
					return false;
				}

				summaries.Add(calSummary);
			}


			// add the cleared list to file.
			file.AnalysisSummaries = new List<ICalibrationSummaryBase>(summaries);


			return true;
		}

		public override List<ResultsFile> Transform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> results, out int baseFileIndex)
		{
			LastResult = AutoCalResult.Ok;
			baseFileIndex = 0;

			var result = new ResultsFileMercurySdtCalAnalysis();


			// Inputs that are not ResultsFileMercury get no zone or row, though results[0] is
			// still used for the instrument below.
			var triosMercuryCommonResults = results.OfType<ResultsFileMercury>().ToList();
			
			// Rows are keyed by standard; several files on the same standard share one list.
			Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> tempCalRows = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

			foreach (ResultsFileMercury file in triosMercuryCommonResults)
			{
				// Must be assigned before UpdateFileAnalysisOffsetsAndEnthalpy, which branches on
				// this field.
				type = file.TestObject.TestType;

				TempCalKCellAnalysis rowSummary = analysisHelper.CreateFileAnalysisObject(file);
				if (rowSummary != null)
				{
					// Fills the measured values this file's type needs; the rest stay 0.
					UpdateFileAnalysisOffsetsAndEnthalpy(rowSummary, file);

					if (file.TestObject.TestType == MercuryProcedureType.TempCalibration)
					{
						// A measured value still at exactly 0 marks the result Unknown but
						// processing continues, and later files do not reset it to Ok.
						if (rowSummary.TempMeasured[MercuryHeatFlowType.Default].Float.Equals(0f))
						{
							LastResult = AutoCalResult.Unknown;
						}
					}				
					if (file.TestObject.TestType == MercuryProcedureType.KCellCalibration)
					{
						if (rowSummary.KCellMeasured[MercuryHeatFlowType.Default].Float.Equals(0f))
						{
							LastResult = AutoCalResult.Unknown;
						}
					}
                  
					if (tempCalRows.ContainsKey(rowSummary.Standard.Standard))
					{
						tempCalRows[rowSummary.Standard.Standard].Add(rowSummary);
					}
					else
					{
						tempCalRows.Add(rowSummary.Standard.Standard, new List<TempCalKCellAnalysis> {rowSummary});
					}
				}

				// create new zone and add to analysis file (result).
				ResultsZone resultsZone = result.AddZone(ProcedureType.SDTAnalysis, false, false);
				// Each zone gets five variables; the fifth depends on whether the standard is
				// Curie.
				resultsZone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
				resultsZone.Matrix.AddVariable(VariableConstants.Temperature);
				resultsZone.Matrix.AddVariable(SDTTempCalAnalysisVariables.UncalibratedHeatFlow);
				resultsZone.Matrix.AddVariable(SDTTempCalAnalysisVariables.UncalibratedTemperature);
				resultsZone.Matrix.AddVariable(GetYVariableFromStandard(file.TestObject));


				// Points are copied from the input file's last zone, the same zone CanTransform
				// checked.
				var fileResultsMatrix = file[file.Count - 1].Matrix;

				// This pages the scope through to get all the variables at once instead of 1 at a time.
				// Huge improvement in load/memory access
				for (int iRow = 0; iRow < fileResultsMatrix.PointCount; iRow++)
				{
					// The target point must exist before CopyPointFrom fills it; source and target
					// use the same row index.
					resultsZone.Matrix.AddPoint();
					resultsZone.Matrix.CopyPointFrom(fileResultsMatrix, iRow, iRow, new List<Guid>
					{
						VariableConstants.ExperimentTimeSeconds,
						VariableConstants.Temperature,
						SDTTempCalAnalysisVariables.UncalibratedHeatFlow,
						SDTTempCalAnalysisVariables.UncalibratedTemperature,
						GetYVariableFromStandard(file.TestObject)
					});

				}

				// Sample size is copied only for thermal samples; otherwise the scalar keeps its
				// default.
				if (file.Sample is SampleThermal)
				{
					(resultsZone.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize] as SuperValue).SetValue((file.Sample as SampleThermal).SampleSize);
				}

				// Guid.Parse throws on a malformed procedureGUID value.
				resultsZone.ProcedureStepId = Guid.Parse(file.Metadata["procedureGUID"]);

                
				// Curie standards store "Curie,left,right,right2", e.g. "Curie,350.5,358.2,362.0";
				// others store "left,right". Invariant culture keeps '.' as decimal separator, so
				// the commas stay unambiguous.
				resultsZone
					.AddComment(
						((file.TestObject.Standard as MercuryTemperatureKCellStandard).IsCurie)
							? string.Format("{0},{1},{2},{3}", "Curie",
								analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture),
								analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture),
								analysisHelper.RightTemp2.ToString(CultureInfo.InvariantCulture))
							: string.Format("{0},{1}", analysisHelper.LeftTemp.ToString(CultureInfo.InvariantCulture),
								analysisHelper.RightTemp.ToString(CultureInfo.InvariantCulture)));


				resultsZone.Name = file.Name;
			}

			// The grouped rows travel with the analysis file under the "TempCalRows" key.
			result.MetadataEx["TempCalRows"] = tempCalRows;


			// Runs after the loop, so the file name reflects the last file's type.
			SetAnalysisScalarsAndMeta(results, result);

			// The instrument comes from the first input; without a TriosMercuryCommonInstrument no
			// summary is set, and SetAnalysisSummarries' false result is ignored.
			var triosMercuryCommonInstrument = results[0].Doc.Instrument as TriosMercuryCommonInstrument;

			if (triosMercuryCommonInstrument != null)
			{
				SetAnalysisSummarries(result, triosMercuryCommonInstrument);
			}

			return new List<ResultsFile> { result };
		}


		public override ResultsDocDefaultViews DefaultViews
		{
			get
			{
				// Opens in the calibration view with the standard information view added.
				var views = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Calibration);
				views.AdditionalViews.Add(AppViewType.StandardInfo);

				return views;
			}
		}

		public override void SetAnalysisScalarsAndMeta(List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
		{
			base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);
             
			var outputBucket = analysisFile.ScalarPool.MainBucket;
			// Heat-flow calibration id and temperature limits come only from the first input file.
			var inputBucket = inputFiles[0].ScalarPool.MainBucket;

			(outputBucket[ThermalScalarIds.HeatFlowCalId] as SuperValue).SetValue((inputBucket[ThermalScalarIds.HeatFlowCalId] as SuperValue).GetString());

			(outputBucket[ThermalScalarIds.LowerTempLimit] as SuperValue).SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetStartTemp(inputFiles[0] as ResultsFileMercury));
			(outputBucket[ThermalScalarIds.UpperTempLimit] as SuperValue).SetNumericValue(MercuryTempCalKCellAnalysisHelper.GetRampStopTemp(inputFiles[0] as ResultsFileMercury));
			(outputBucket[ScalarIds.IsExothermDown] as SuperValue).SetValue(inputFiles[0].ScalarPool.ContainsScalar(ScalarIds.IsExothermDown) && (inputFiles[0].ScalarPool[ScalarIds.IsExothermDown] as SuperValue).GetBool());

			DateTime now = DateTime.Now;
			// Local time as year, two-digit month and day, underscore, two-digit hour and minute;
			// hour 9 minute 5 gives "_0905".
			string timestamp = $"{now.Year}{now.Month.ToString("D2")}{now.Day.ToString("D2")}_{now.Hour.ToString("D2")}{now.Minute.ToString("D2")}";

			// Any type other than TempCalibration uses the cell-constant name template.
			string analysisFileName = string.Format(
				type == MercuryProcedureType.TempCalibration
					? Resources.TempKCellCalFileNameTemplate
					: Resources.CellConstantCalibrationFileName, GetSerialNumber(analysisFile), timestamp);

			analysisFile.FullFileName = "[override]" + analysisFileName;
		}
		
		void UpdateFileAnalysisOffsetsAndEnthalpy(TempCalKCellAnalysis rowSummary, ResultsFileMercury rf)
		{
			// All three dictionaries are replaced with zeroed entries, so values from an earlier
			// analysis of the row never survive.
			rowSummary.TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
			{
				{MercuryHeatFlowType.Default, new FloatPropertyChangeWrapper {Float = 0f}},
			};

			rowSummary.KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
			{
				{MercuryHeatFlowType.Default, new FloatPropertyChangeWrapper {Float = 0f}},
			};

			rowSummary.OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
			{
				{MercuryHeatFlowType.Default, new FloatPropertyChangeWrapper {Float = 0f}},
			};

			if (type == MercuryProcedureType.TempCalibration)
			{

				bool isExothermDown = false;
				// Exotherm direction is read only above protocol version 2 and is inverted; older
				// files use false.
				if (rf.InstrumentProtocolVersion > 2)
				{
					isExothermDown = !(rf.Sample as SampleThermal).IsExothermDown;
				}

				// Curie standards use the endset of the standard's Y signal near its user
				// temperature; others use the onset of the temperature-difference signal with the
				// exotherm direction.
				double endTemp =  rowSummary.Standard.IsCurie ? analysisHelper.GetEndsetTemp(rf, GetYVariableFromStandard(rf.TestObject), SDTTempCalAnalysisVariables.UncalibratedTemperature, rowSummary.Standard.UserTemperature, false) : analysisHelper.GetTempOnset(rf, GetYVariableFromStandard(rf.TestObject), SDTTempCalAnalysisVariables.UncalibratedTemperature, isExothermDown);
           
				rowSummary.TempMeasured[MercuryHeatFlowType.Default].Float = Convert.ToSingle(endTemp);
			}

			// Every non-TempCalibration type fills enthalpy, onset temperature and onset slope
			// from one helper call.
			if (type != MercuryProcedureType.TempCalibration)
			{
				var tempKcellAnalysisResult = analysisHelper.GetEnthalpyAndTempOnset(rf, SDTTempCalAnalysisVariables.UncalibratedHeatFlow, SDTTempCalAnalysisVariables.TemperatureVariable);
				rowSummary.KCellMeasured[MercuryHeatFlowType.Default].Float = (float)tempKcellAnalysisResult.Enthalpy;
				rowSummary.TempMeasured[MercuryHeatFlowType.Default].Float = (float)tempKcellAnalysisResult.TemperatureOnset;
				rowSummary.OnsetSlope[MercuryHeatFlowType.Default].Float = (float)tempKcellAnalysisResult.OnsetSlope;
			}
		}

		/// <summary>
		/// Curie standards are measured on Weight, others on UncalibratedTemperatureDifference,
		/// picked by index from RequiredSignals.
		/// </summary>
		Guid GetYVariableFromStandard(ITest test)
		{
			if (!(test.Standard as MercuryTemperatureKCellStandard).IsCurie)
			{
				return RequiredSignals[4];
			}

			return RequiredSignals[5];
		}
	}
}
