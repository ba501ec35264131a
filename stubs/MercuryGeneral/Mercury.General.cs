// Stand-in for the suite's CalroVex.Mercury.General library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CalroVex.Mercury.General
{
    /// <summary>One row of a printed report: a name, its value and the value's units.</summary>
    public interface IParameterInformation
    {
        /// <summary>The parameter's name.</summary>
        string Name { get; }

        /// <summary>The parameter's value as text.</summary>
        string Value { get; }

        /// <summary>The units of the value ("" when it has none).</summary>
        string Units { get; }
    }

    /// <summary>A row of a printed report, as MercuryPrintHelper.AppendParameter makes it.</summary>
    public class ParameterInformation : CalroVex.Mercury.General.IParameterInformation
    {
        /// <summary>Creates the row.</summary>
        /// <param name="name">the parameter's name</param>
        /// <param name="value">the value as text</param>
        /// <param name="units">the units ("" when none)</param>
        public ParameterInformation(string name, string value, string units)
        {
            Name = name ?? "";
            Value = value ?? "";
            Units = units ?? "";
        }

        /// <summary>The parameter's name.</summary>
        public string Name { get; }

        /// <summary>The parameter's value as text.</summary>
        public string Value { get; }

        /// <summary>The units of the value ("" when it has none).</summary>
        public string Units { get; }
    }

    /// <summary>Builds the printed report of a Mercury results document: the sample text, the sample parameters and the advanced procedure parameters. Instruments override the Retrieve members to add their own rows.</summary>
    public class MercuryPrintHelper
    {
        /// <summary>Creates the helper for a document.</summary>
        /// <param name="appDoc">the results document the report is about</param>
        public MercuryPrintHelper(CalroVex.Utils.IAppDoc appDoc)
        {
            Doc = appDoc;
        }

        /// <summary>The document the report is about.</summary>
        public CalroVex.Utils.IAppDoc Doc { get; }

        /// <summary>The Mercury results file of the document (null when the document holds none).</summary>
        protected CalroVex.Mercury.General.ResultsFileMercury Results
        {
            get
            {
                var resultsDoc = Doc as CalroVex.CommonComponents.ResultsHandler.IResultsDoc;
                return resultsDoc == null ? null : resultsDoc.Results as CalroVex.Mercury.General.ResultsFileMercury;
            }
        }

        /// <summary>The test of the document's results file (null when there is none).</summary>
        public CalroVex.MercuryCommonTestService.ITest CurrentTest
        {
            get
            {
                var results = Results;
                return results == null ? null : results.TestObject;
            }
        }

        /// <summary>Returns the sample of the document's results file, or null when it is not a thermal sample.</summary>
        public CalroVex.ThermalCommon.SampleThermal GetSample()
        {
            var results = Results;
            return results == null ? null : results.Sample as CalroVex.ThermalCommon.SampleThermal;
        }

        /// <summary>Returns the sample's mass in mg with three decimals (the sample size is held in kg), or "" when there is no sample or its size is not known.</summary>
        public string GetSampleWeight()
        {
            var sample = GetSample();
            if (sample == null || double.IsNaN(sample.SampleSize))
            {
                return "";
            }

            return (sample.SampleSize * 1e6).ToString("F3", CultureInfo.CurrentCulture);
        }

        /// <summary>Adds a row without units; the value is shown as text in the current culture.</summary>
        /// <param name="parameters">the rows to add to</param>
        /// <param name="name">the row's name</param>
        /// <param name="value">the row's value</param>
        public void AppendParameter(List<CalroVex.Mercury.General.IParameterInformation> parameters, string name, object value)
        {
            AppendParameter(parameters, name, value, "");
        }

        /// <summary>Adds a row with its units; the value and the units are shown as text in the current culture.</summary>
        /// <param name="parameters">the rows to add to</param>
        /// <param name="name">the row's name</param>
        /// <param name="value">the row's value</param>
        /// <param name="units">the value's units</param>
        public void AppendParameter(List<CalroVex.Mercury.General.IParameterInformation> parameters, string name, object value, object units)
        {
            parameters.Add(new CalroVex.Mercury.General.ParameterInformation(
                name,
                Convert.ToString(value, CultureInfo.CurrentCulture),
                Convert.ToString(units, CultureInfo.CurrentCulture)));
        }

        /// <summary>Builds the report: the sample text, then one "name : value units" line for each sample parameter and each advanced procedure parameter.</summary>
        public string BuildReport()
        {
            var report = new StringBuilder();
            report.Append(RetrieveSampleText());

            foreach (var parameter in RetrieveSampleParameters().Concat(RetrieveAdvancedProcedureParameters()))
            {
                var line = string.Format("{0} : {1}", parameter.Name, parameter.Value);
                report.AppendLine(string.IsNullOrEmpty(parameter.Units) ? line : line + " " + parameter.Units);
            }

            return report.ToString();
        }

        /// <summary>The sample section's text: the sample name line, or "" when there is no sample.</summary>
        protected virtual string RetrieveSampleText()
        {
            var sample = GetSample();
            return sample == null ? "" : string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.SampleName, sample.Name) + Environment.NewLine;
        }

        /// <summary>The sample parameters: the sample name, or no row when there is no sample.</summary>
        protected virtual List<CalroVex.Mercury.General.IParameterInformation> RetrieveSampleParameters()
        {
            var parameters = new List<CalroVex.Mercury.General.IParameterInformation>();
            var sample = GetSample();
            if (sample != null)
            {
                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.SampleName, sample.Name);
            }

            return parameters;
        }

        /// <summary>The advanced procedure parameters: none in general.</summary>
        protected virtual List<CalroVex.Mercury.General.IParameterInformation> RetrieveAdvancedProcedureParameters()
        {
            return new List<CalroVex.Mercury.General.IParameterInformation>();
        }
    }

    /// <summary>What GetEnthalpyAndTempOnset measures on a cell-constant run.</summary>
    public class TempCalKCellAnalysisResult
    {
        /// <summary>The melting enthalpy measured.</summary>
        public double Enthalpy { get; set; }

        /// <summary>The onset temperature of the melt.</summary>
        public double TemperatureOnset { get; set; }

        /// <summary>The slope of the onset tangent.</summary>
        public double OnsetSlope { get; set; }
    }

    /// <summary>Measures temperature-calibration and cell-constant runs: the row of one run, its temperatures, onset, endset and enthalpy. The last analysis window is kept in LeftTemp, RightTemp and RightTemp2.</summary>
    public class MercuryTempCalKCellAnalysisHelper
    {
        /// <summary>Left limit of the last analysis window, in °C.</summary>
        public double LeftTemp { get; set; }

        /// <summary>Right limit of the last analysis window, in °C.</summary>
        public double RightTemp { get; set; }

        /// <summary>Second right limit of the last analysis window (Curie standards), in °C.</summary>
        public double RightTemp2 { get; set; }

        /// <summary>The first valid temperature of the file's last zone, or NaN when there is none.</summary>
        public static double GetStartTemp(CalroVex.Mercury.General.ResultsFileMercury file)
        {
            var temperatures = GetLastZoneTemperatures(file);
            return temperatures.Count == 0 ? double.NaN : temperatures[0];
        }

        /// <summary>The highest temperature the file's last zone reaches (the end of its ramp), or NaN when there is none.</summary>
        public static double GetRampStopTemp(CalroVex.Mercury.General.ResultsFileMercury file)
        {
            var temperatures = GetLastZoneTemperatures(file);
            return temperatures.Count == 0 ? double.NaN : temperatures.Max();
        }

        /// <summary>Creates the analysis row of a run: the run's standard and procedure, applied for both the temperature offset and the cell constant. Null when the run has no test or its standard is not a temperature standard.</summary>
        public CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis CreateFileAnalysisObject(CalroVex.Mercury.General.ResultsFileMercury file)
        {
            if (file == null || file.TestObject == null)
            {
                return null;
            }

            var standard = file.TestObject.Standard as CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard;
            if (standard == null)
            {
                return null;
            }

            Guid procedureGuid;
            string procedureText;
            if (!file.Metadata.TryGetValue("procedureGUID", out procedureText) || !Guid.TryParse(procedureText, out procedureGuid))
            {
                procedureGuid = Guid.Empty;
            }

            return new CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis
            {
                Standard = standard,
                ResultFileProcedureGuid = procedureGuid,
                ApplyTempOffset = true,
                ApplyKCell = true
            };
        }

        /// <summary>The endset of the step (falling, rising when isExothermDown) within 50 °C of the expected temperature (Curie standards), y against x: where the tangent at its steepest point crosses the line fitted to the window's last fifth. Window: LeftTemp, RightTemp (the expected temperature), RightTemp2.</summary>
        public double GetEndsetTemp(CalroVex.Mercury.General.ResultsFileMercury file, Guid yVariable, Guid xVariable, double expectedTemperature, bool isExothermDown)
        {
            var points = GetPoints(file, xVariable, yVariable).Where(p => Math.Abs(p[0] - expectedTemperature) <= 50).ToList();
            LeftTemp = expectedTemperature - 50;
            RightTemp = expectedTemperature;
            RightTemp2 = expectedTemperature + 50;
            double slope;
            return TangentCrossing(points, isExothermDown ? 1 : -1, points.Count * 4 / 5, points.Count, out slope);
        }

        /// <summary>The onset of the melt (a dip, a peak when isExothermDown), y against x over the last zone: where the tangent at the steepest point of its leading edge crosses the line fitted to the first fifth. Window: LeftTemp to RightTemp.</summary>
        public double GetTempOnset(CalroVex.Mercury.General.ResultsFileMercury file, Guid yVariable, Guid xVariable, bool isExothermDown)
        {
            var points = GetPoints(file, xVariable, yVariable);
            double slope;
            return TangentCrossing(points, isExothermDown ? 1 : -1, 0, points.Count / 5, out slope);
        }

        /// <summary>The melt on the heat flow (mW) against the temperature: the enthalpy (J/g) is the peak's area over experiment time above the straight line from the first to the last point, per mg of sample; onset and its tangent's slope as GetTempOnset, in the peak's direction.</summary>
        public CalroVex.Mercury.General.TempCalKCellAnalysisResult GetEnthalpyAndTempOnset(CalroVex.Mercury.General.ResultsFileMercury file, Guid heatFlowVariable, Guid temperatureVariable)
        {
            var points = GetPoints(file, temperatureVariable, heatFlowVariable);
            double[] first = points[0], last = points[points.Count - 1];
            Func<double[], double> above = p => p[1] - first[1] - (last[1] - first[1]) * (p[2] - first[2]) / (last[2] - first[2]);
            double area = 0, slope;
            for (int i = 1; i < points.Count; i++)
            {
                area += (above(points[i]) + above(points[i - 1])) / 2 * (points[i][2] - points[i - 1][2]);
            }
            double onset = TangentCrossing(points, Math.Sign(area), 0, points.Count / 5, out slope);
            return new CalroVex.Mercury.General.TempCalKCellAnalysisResult { Enthalpy = Math.Abs(area) / (((CalroVex.ThermalCommon.SampleThermal)file.Sample).SampleSize * 1e6), TemperatureOnset = onset, OnsetSlope = slope };
        }

        // The last zone's (x, y, experiment time) rows where x and y have values; the window is their x range.
        private List<double[]> GetPoints(CalroVex.Mercury.General.ResultsFileMercury file, Guid xVariable, Guid yVariable)
        {
            var matrix = file[file.Count - 1].Matrix;
            var points = Enumerable.Range(0, matrix.PointCount)
                .Select(i => new[] { matrix.GetDouble(xVariable, i), matrix.GetDouble(yVariable, i), matrix.GetDouble(CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds, i) })
                .Where(p => !double.IsNaN(p[0]) && !double.IsNaN(p[1])).ToList();
            LeftTemp = points[0][0];
            RightTemp = RightTemp2 = points[points.Count - 1][0];
            return points;
        }

        // Where the tangent at the steepest segment in the sign's direction (its slope given out) crosses the least-squares line of the points from..to-1.
        private static double TangentCrossing(List<double[]> points, int sign, int from, int to, out double slope)
        {
            var line = new CalroVex.ThermalCommon.Analysis.Statistics();
            points.Skip(from).Take(to - from).ToList().ForEach(p => line.AddPoint(p[0], p[1]));
            int steepest = 0;
            slope = 0;
            for (int i = 1; i < points.Count; i++)
            {
                double segment = (points[i][1] - points[i - 1][1]) / (points[i][0] - points[i - 1][0]);
                if (sign * segment > sign * slope)
                {
                    slope = segment;
                    steepest = i;
                }
            }
            return (line.Intercept - points[steepest][1] + slope * points[steepest][0]) / (slope - line.Slope);
        }

        private static List<double> GetLastZoneTemperatures(CalroVex.Mercury.General.ResultsFileMercury file)
        {
            var temperatures = new List<double>();
            if (file == null || file.Count == 0)
            {
                return temperatures;
            }

            var matrix = file[file.Count - 1].Matrix;
            if (!matrix.ContainsVariable(CalroVex.CommonComponents.Variables.VariableConstants.Temperature))
            {
                return temperatures;
            }

            for (int i = 0; i < matrix.PointCount; i++)
            {
                var value = matrix.GetDouble(CalroVex.CommonComponents.Variables.VariableConstants.Temperature, i);
                if (!double.IsNaN(value))
                {
                    temperatures.Add(value);
                }
            }

            return temperatures;
        }
    }

    /// <summary>The results file of a Mercury instrument run: the generic results plus the run's records, test, preamble, instrument-layer procedure and protocol versions, and the report sections built from the records.</summary>
    public class ResultsFileMercury : CalroVex.CommonComponents.ResultsHandler.ResultsFile
    {
        /// <summary>True while the file is being disposed (set by the instrument's file before the base dispose runs).</summary>
        protected bool _isDisposing;

        /// <summary>The records the instrument sent during the run, in the order they came.</summary>
        public List<CalroVex.InstrumentSupport.IMercuryRecord> Records { get; set; } = new List<CalroVex.InstrumentSupport.IMercuryRecord>();

        /// <summary>The test that was run (null when not known).</summary>
        public CalroVex.MercuryCommonTestService.ITest TestObject { get; set; }

        /// <summary>The preamble of the procedure that was run (null when not known).</summary>
        public CalroVex.InstrumentMercury.MercuryProcedurePreamble ProcedurePreamble { get; set; }

        /// <summary>The procedure as the instrument ran it (null when not known).</summary>
        public CalroVex.InstrumentSupport.IMercuryProcedure InstrumentLayerProcedure { get; set; }

        /// <summary>The instrument protocol version the records were written with.</summary>
        public int InstrumentProtocolVersion { get; set; }

        /// <summary>The common interface version of the instrument's controller.</summary>
        public int InstrumentCommonIDDVersion { get; set; }

        /// <summary>The file's metadata: the generic entries plus "instrumentProtocolVersion".</summary>
        public override Dictionary<string, string> Metadata
        {
            get
            {
                var metadata = base.Metadata;
                metadata["instrumentProtocolVersion"] = InstrumentProtocolVersion.ToString(CultureInfo.InvariantCulture);
                return metadata;
            }
        }

        /// <summary>The signals service of the instrument the file belongs to (none in general).</summary>
        public virtual CalroVex.MercuryCommonSignalsService.ISignalsService SignalsService
        {
            get { return null; }
        }

        /// <summary>The test service of the instrument the file belongs to (none in general).</summary>
        public virtual CalroVex.MercuryCommonTestService.ITestService TestService
        {
            get { return null; }
        }

        /// <summary>Sets the summary scalars that only this instrument has (none in general).</summary>
        protected virtual void SetUniqueSummaryScalars(CalroVex.CommonComponents.General.ScalarBucket summaryScalars)
        {
        }

        /// <summary>The instrument's own set-procedure command (none in general).</summary>
        public virtual CalroVex.InstrumentMercury.MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return null;
        }

        /// <summary>The instrument's own segment factory (none in general).</summary>
        public virtual CalroVex.InstrumentMercury.MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            return null;
        }

        /// <summary>The procedure section of the report: the file name row.</summary>
        public virtual IEnumerable<string[]> GetProcedureParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket)
        {
            return new List<string[]>
            {
                new[] { CalroVex.ThermalResources.Properties.Resources.FileName, Name ?? "", "FileName" }
            };
        }

        /// <summary>The signals section of the report: no rows in general.</summary>
        public virtual IEnumerable<string[]> GetLocalizedSignalsList(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket)
        {
            return new List<string[]>();
        }

        /// <summary>The configuration section of the report: the instrument type row.</summary>
        public virtual IEnumerable<string[]> GetConfigurationParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket)
        {
            return new List<string[]>
            {
                new[] { "Instrument Type", InstrumentType.ToString(), "InstrumentType" }
            };
        }

        /// <summary>The version section of the report: the protocol version and common interface version rows.</summary>
        public virtual IEnumerable<string[]> GetVersionParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket)
        {
            return new List<string[]>
            {
                new[] { "Protocol Version", InstrumentProtocolVersion.ToString(CultureInfo.CurrentCulture), "ProtocolVersion" },
                new[] { "Common IDD Version", InstrumentCommonIDDVersion.ToString(CultureInfo.CurrentCulture), "CommonIDDVersion" }
            };
        }

        /// <summary>The calibration section of the report: no rows in general.</summary>
        public virtual IEnumerable<string[]> GetCalibrationLog(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket)
        {
            return new List<string[]>();
        }

        /// <summary>Makes this file a copy of the source: the generic part, and for a Mercury source its records (a new list of the same records), versions, and the same test, preamble and procedure objects.</summary>
        public override void CopyFrom(CalroVex.CommonComponents.ResultsHandler.ResultsFile source)
        {
            base.CopyFrom(source);

            var mercurySource = source as CalroVex.Mercury.General.ResultsFileMercury;
            if (mercurySource == null)
            {
                return;
            }

            lock (Key)
            {
                Records = new List<CalroVex.InstrumentSupport.IMercuryRecord>(mercurySource.Records);
                TestObject = mercurySource.TestObject;
                ProcedurePreamble = mercurySource.ProcedurePreamble;
                InstrumentLayerProcedure = mercurySource.InstrumentLayerProcedure;
                InstrumentProtocolVersion = mercurySource.InstrumentProtocolVersion;
                InstrumentCommonIDDVersion = mercurySource.InstrumentCommonIDDVersion;
            }
        }

        /// <summary>Stores a record the instrument sent; the GetProcedure answer (0x03000000) becomes InstrumentLayerProcedure.</summary>
        public virtual void AddRecord(CalroVex.InstrumentSupport.IMercuryRecord record)
        {
            Records.Add(record);
            var get = record as CalroVex.InstrumentSupport.MercuryGetRecord;
            if (get != null && get.Substatus == 0x03000000)
            {
                InstrumentLayerProcedure = ReadProcedure(get.Data.GetRange(4, get.Data.Count - 4));
            }
        }

        /// <summary>Reads a procedure into the instrument's set-procedure command with the instrument's segment factory (else the base ones); InvalidDataException when it cannot, e.g. for an unknown segment id.</summary>
        public CalroVex.InstrumentMercury.MercuryProcedure ReadProcedure(List<byte> bytes)
        {
            var procedure = GetDerivedSetProcedureCommand() ?? new CalroVex.InstrumentMercury.MercuryProcedure();
            procedure.SegmentFactory = GetDerivedSegmentFactory() ?? procedure.SegmentFactory;
            Exception error;
            if (!procedure.FromBinary(bytes, InstrumentProtocolVersion, out error))
            {
                throw new System.IO.InvalidDataException(error.Message, error);
            }
            return procedure;
        }

        /// <summary>Creates the empty test that a stored test is read into (none in general).</summary>
        protected virtual CalroVex.MercuryCommonTestService.ITest CreateEmptyTestForDeserializing()
        {
            return null;
        }

        /// <summary>Creates the helper that prints the file's report.</summary>
        protected virtual CalroVex.Mercury.General.MercuryPrintHelper GetPrintHelper()
        {
            return new CalroVex.Mercury.General.MercuryPrintHelper(Doc);
        }

        /// <summary>Prints the file's report as the suite does: GetPrintHelper's BuildReport.</summary>
        public string Print()
        {
            return GetPrintHelper().BuildReport();
        }

        /// <summary>The summary scalars: a new bucket that SetUniqueSummaryScalars fills.</summary>
        public CalroVex.CommonComponents.General.ScalarBucket GetSummaryScalars()
        {
            var summary = new CalroVex.CommonComponents.General.ScalarBucket();
            SetUniqueSummaryScalars(summary);
            return summary;
        }

        /// <summary>Writes the "mercury" section (rows ProtocolVersion, CommonIDDVersion, Preamble and Procedure as Base64 bytes, then Record, substatus, Base64 data for each GET record) and the "test" section (the test's lines).</summary>
        protected override void WriteSections(System.IO.TextWriter writer)
        {
            var rows = new List<string[]>
            {
                new[] { "ProtocolVersion", InstrumentProtocolVersion.ToString(CultureInfo.InvariantCulture) },
                new[] { "CommonIDDVersion", InstrumentCommonIDDVersion.ToString(CultureInfo.InvariantCulture) }
            };
            if (ProcedurePreamble != null)
            {
                rows.Add(new[] { "Preamble", Convert.ToBase64String(ProcedurePreamble.ToBinary(InstrumentProtocolVersion).ToArray()) });
            }
            var procedure = InstrumentLayerProcedure as CalroVex.InstrumentSupport.IInstrumentItem;
            if (procedure != null)
            {
                rows.Add(new[] { "Procedure", Convert.ToBase64String(procedure.ToBinary(InstrumentProtocolVersion).ToArray()) });
            }
            rows.AddRange(Records.OfType<CalroVex.InstrumentSupport.MercuryGetRecord>().Select(record => new[] { "Record", record.Substatus.ToString(CultureInfo.InvariantCulture), Convert.ToBase64String(record.Data.ToArray()) }));
            WriteSection(writer, "mercury", rows);
            if (TestObject != null)
            {
                var test = new System.IO.StringWriter();
                TestObject.WriteTo(test);
                WriteSection(writer, "test", test.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => new[] { line }));
            }
        }

        /// <summary>Reads what WriteSections wrote: the records as they are (not through AddRecord), the test into CreateEmptyTestForDeserializing's test. InvalidDataException for a preamble or procedure that cannot be read.</summary>
        protected override void ReadSections(IDictionary<string, List<string[]>> sections)
        {
            List<string[]> rows;
            foreach (var row in sections.TryGetValue("mercury", out rows) ? rows : new List<string[]>())
            {
                switch (row[0])
                {
                    case "ProtocolVersion":
                        InstrumentProtocolVersion = int.Parse(row[1], CultureInfo.InvariantCulture);
                        break;
                    case "CommonIDDVersion":
                        InstrumentCommonIDDVersion = int.Parse(row[1], CultureInfo.InvariantCulture);
                        break;
                    case "Preamble":
                        Exception error;
                        ProcedurePreamble = new CalroVex.InstrumentMercury.MercuryProcedurePreamble();
                        if (!ProcedurePreamble.FromBinary(new List<byte>(Convert.FromBase64String(row[1])), InstrumentProtocolVersion, out error))
                        {
                            throw new System.IO.InvalidDataException(error.Message, error);
                        }
                        break;
                    case "Procedure":
                        InstrumentLayerProcedure = ReadProcedure(new List<byte>(Convert.FromBase64String(row[1])));
                        break;
                    case "Record":
                        Records.Add(new CalroVex.InstrumentSupport.MercuryGetRecord { Substatus = uint.Parse(row[1], CultureInfo.InvariantCulture), Data = new List<byte>(Convert.FromBase64String(row[2])) });
                        break;
                }
            }
            if (sections.TryGetValue("test", out rows))
            {
                TestObject = CreateEmptyTestForDeserializing();
                TestObject?.ReadFrom(new System.IO.StringReader(string.Join("\n", rows.Select(row => row[0]))));
            }
        }
    }

    /// <summary>The analysis file a calibration transformation makes: the generic results plus the calibration summaries made from it.</summary>
    public class ResultsFileMercuryCalAnalysis : CalroVex.CommonComponents.ResultsHandler.ResultsFile
    {
        /// <summary>The MetadataEx key under which the tests of the runs the analysis was made from are kept (a List of ITest).</summary>
        public const string SourceTestsKey = "InputFilesTests";

        /// <summary>The calibration summaries made from the analysis (null until a transformation sets them).</summary>
        public List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> AnalysisSummaries { get; set; }

        /// <summary>Makes this file a copy of the source: the generic part, and for an analysis source a new list of its summaries.</summary>
        public override void CopyFrom(CalroVex.CommonComponents.ResultsHandler.ResultsFile source)
        {
            base.CopyFrom(source);

            var analysisSource = source as CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis;
            if (analysisSource != null && analysisSource.AnalysisSummaries != null)
            {
                AnalysisSummaries = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase>(analysisSource.AnalysisSummaries);
            }
        }

        /// <summary>Writes the "source tests" section (a row per test: its WriteTo lines) and the "temperature calibration rows" section (a row per TempCalRows row: its standard group, the standard's kind, names, temperatures, enthalpies and Curie flag, the two applied flags, the procedure Guid, then the three measurement tables as "model=value" lists).</summary>
        protected override void WriteSections(System.IO.TextWriter writer)
        {
            object value;
            var tests = new List<string[]>();
            if (MetadataEx.TryGetValue(SourceTestsKey, out value) && value is IEnumerable<CalroVex.MercuryCommonTestService.ITest>)
            {
                foreach (var test in (IEnumerable<CalroVex.MercuryCommonTestService.ITest>)value)
                {
                    var text = new System.IO.StringWriter();
                    test.WriteTo(text);
                    tests.Add(new[] { text.ToString() });
                }
            }
            WriteSection(writer, "source tests", tests);

            var rows = new List<string[]>();
            var groups = MetadataEx.TryGetValue(TempCalRowsKey, out value) ? value as Dictionary<CalroVex.InstrumentSupport.DefaultStandardsEnum, List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>> : null;
            foreach (var group in groups ?? new Dictionary<CalroVex.InstrumentSupport.DefaultStandardsEnum, List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>>())
            {
                foreach (var row in group.Value)
                {
                    var standard = row.Standard ?? new CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard();
                    rows.Add(new[]
                    {
                        group.Key.ToString(), standard.Standard.ToString(), standard.DefaultName, standard.UserName,
                        FormatNumber(standard.DefaultTemperature), FormatNumber(standard.UserTemperature), FormatNumber(standard.DefaultEnthalpy), FormatNumber(standard.UserEnthalpy), standard.IsCurie.ToString(),
                        row.ApplyTempOffset.ToString(), row.ApplyKCell.ToString(), row.ResultFileProcedureGuid.ToString(),
                        FormatTable(row.TempMeasured), FormatTable(row.KCellMeasured), FormatTable(row.OnsetSlope)
                    });
                }
            }
            WriteSection(writer, "temperature calibration rows", rows);
        }

        /// <summary>Reads what WriteSections wrote: the source tests (created as the document's instrument creates a test; none without an instrument) and the TempCalRows rows, each section only when it has rows.</summary>
        protected override void ReadSections(IDictionary<string, List<string[]>> sections)
        {
            List<string[]> rows;
            var instrument = (Doc as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)?.Instrument as CalroVex.Mercury.General.TriosMercuryCommonInstrument;
            if (sections.TryGetValue("source tests", out rows) && rows.Count > 0 && instrument != null)
            {
                var tests = new List<CalroVex.MercuryCommonTestService.ITest>();
                foreach (var row in rows)
                {
                    var test = instrument.CreateTest(CalroVex.MercuryCommonTestService.MercuryTestStatus.NotStarted);
                    test.ReadFrom(new System.IO.StringReader(row[0]));
                    tests.Add(test);
                }
                MetadataEx[SourceTestsKey] = tests;
            }

            if (sections.TryGetValue("temperature calibration rows", out rows) && rows.Count > 0)
            {
                var groups = new Dictionary<CalroVex.InstrumentSupport.DefaultStandardsEnum, List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>>();
                foreach (var row in rows)
                {
                    var key = (CalroVex.InstrumentSupport.DefaultStandardsEnum)Enum.Parse(typeof(CalroVex.InstrumentSupport.DefaultStandardsEnum), row[0]);
                    var standard = new CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard((CalroVex.InstrumentSupport.DefaultStandardsEnum)Enum.Parse(typeof(CalroVex.InstrumentSupport.DefaultStandardsEnum), row[1]), row[2], (float)ParseNumber(row[4]), (float)ParseNumber(row[6]))
                    {
                        UserName = row[3],
                        UserTemperature = (float)ParseNumber(row[5]),
                        UserEnthalpy = (float)ParseNumber(row[7]),
                        IsCurie = bool.Parse(row[8])
                    };
                    if (!groups.ContainsKey(key))
                    {
                        groups[key] = new List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>();
                    }
                    groups[key].Add(new CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis
                    {
                        Standard = standard,
                        ApplyTempOffset = bool.Parse(row[9]),
                        ApplyKCell = bool.Parse(row[10]),
                        ResultFileProcedureGuid = Guid.Parse(row[11]),
                        TempMeasured = ParseTable(row[12]),
                        KCellMeasured = ParseTable(row[13]),
                        OnsetSlope = ParseTable(row[14])
                    });
                }
                MetadataEx[TempCalRowsKey] = groups;
            }
        }

        private static readonly string TempCalRowsKey = CalroVex.InstrumentSupport.TAMetadataKeys.MetadataEx.TempCalRows.ToString();

        private static string FormatTable(Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> table)
        {
            return string.Join(";", table.Select(pair => pair.Key + "=" + FormatNumber(pair.Value.Float)));
        }

        private static Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> ParseTable(string text)
        {
            var table = new Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper>();
            foreach (var entry in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = entry.Split('=');
                table[(CalroVex.InstrumentSupport.MercuryHeatFlowType)Enum.Parse(typeof(CalroVex.InstrumentSupport.MercuryHeatFlowType), parts[0])] = new CalroVex.CommonComponents.General.FloatPropertyChangeWrapper { Float = (float)ParseNumber(parts[1]) };
            }
            return table;
        }
    }
}
