// Stand-in for the suite's CalroVex.MercurySDTTestService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;

namespace CalroVex.MercurySDTTestService
{
    /// <summary>The SDT's test service: the current test, the two queues, the tray and the standards.</summary>
    public class SdtTestService : CalroVex.MercuryCommonTestService.ISdtTestService
    {
        private CalroVex.MercuryCommonTestService.IMercuryFunctions _triosPluginDelegate;

        /// <summary>Creates the service with an empty tray, empty queues, no standards and a new current test.</summary>
        public SdtTestService(CalroVex.MercuryCommonApplicationService.IUnitsService unitsService, CalroVex.InstrumentSupport.IMercuryInstrument instrument, CalroVex.MercuryCommonApplicationService.IApplicationService applicationService, CalroVex.MercuryCommonNotificationService.INotificationService notificationService, CalroVex.MercuryCommonSignalsService.ISignalsService signalsService)
        {
            Current = new CalroVex.MercurySDTTestService.SdtTest(this, Dispatcher.CurrentDispatcher, unitsService, instrument, applicationService, CalroVex.MercuryCommonTestService.MercuryTestStatus.NotStarted);
        }

        /// <summary>Raised when the current test changed.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The test being edited.</summary>
        public CalroVex.MercuryCommonTestService.ITest Current { get; set; }

        /// <summary>The pans of the tray.</summary>
        public List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan> Tray { get; private set; } = new List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan>();

        /// <summary>The tests waiting to run, in order.</summary>
        public List<CalroVex.MercuryCommonTestService.ITest> Scheduled { get; } = new List<CalroVex.MercuryCommonTestService.ITest>();

        /// <summary>The tests that have run, in order.</summary>
        public List<CalroVex.MercuryCommonTestService.ITest> Completed { get; } = new List<CalroVex.MercuryCommonTestService.ITest>();

        /// <summary>The temperature and cell-constant standards.</summary>
        public List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> TemperatureStandardList { get; set; } = new List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard>();

        /// <summary>The heat-capacity standards.</summary>
        public List<CalroVex.InstrumentSupport.MercuryHeatCpStandard> HeatCpStandardsList { get; set; } = new List<CalroVex.InstrumentSupport.MercuryHeatCpStandard>();

        /// <summary>True while the tray's pans are being brought in line with the instrument.</summary>
        public bool IgnorePanChanges { get; set; }

        /// <summary>The instrument plug-in the service works for. Setting one fills the tray with the plug-in's default tray.</summary>
        public CalroVex.MercuryCommonTestService.IMercuryFunctions TriosPluginDelegate
        {
            get
            {
                return _triosPluginDelegate;
            }
            set
            {
                _triosPluginDelegate = value;
                if (value != null)
                {
                    Tray = value.GetDefaultTray() ?? new List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan>();
                }
            }
        }

        /// <summary>Puts the test at the end of the queue (Scheduled or Completed), marks it with that status and selects it.</summary>
        /// <exception cref="ArgumentException">the queue is neither Scheduled nor Completed</exception>
        public void AddToQueue(CalroVex.MercuryCommonTestService.MercuryTestStatus queue, CalroVex.MercuryCommonTestService.ITest test)
        {
            if (test == null)
            {
                throw new ArgumentNullException(nameof(test));
            }

            switch (queue)
            {
                case CalroVex.MercuryCommonTestService.MercuryTestStatus.Scheduled:
                    Scheduled.Add(test);
                    break;
                case CalroVex.MercuryCommonTestService.MercuryTestStatus.Completed:
                    Completed.Add(test);
                    break;
                default:
                    throw new ArgumentException("A test can only be queued as Scheduled or Completed.", nameof(queue));
            }

            test.Status = queue;
            test.IsSelected = true;
        }

        /// <summary>Unselects every test of the queues.</summary>
        public void UnselectAll()
        {
            foreach (var test in Scheduled.Concat(Completed))
            {
                test.IsSelected = false;
            }
        }

        /// <summary>Makes the last selected test of the queues (Scheduled, then Completed) the current one, if any is selected, and raises PropertyChanged for "Current".</summary>
        public void NotifyCurrent()
        {
            var selected = Scheduled.Concat(Completed).LastOrDefault(x => x.IsSelected);
            if (selected != null)
            {
                Current = selected;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Current"));
        }

        /// <summary>Empties the queues and the tray and lets go of the plug-in.</summary>
        public void Dispose()
        {
            Scheduled.Clear();
            Completed.Clear();
            Tray = new List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan>();
            _triosPluginDelegate = null;
        }
    }

    /// <summary>The SDT's procedure: segments, air cooling and the end-of-test delay.</summary>
    public class SdtProcedure : CalroVex.MercuryCommonTestService.ISdtProcedure
    {
        /// <summary>Creates a procedure with no segments, no air cooling and no delay, in °C.</summary>
        public SdtProcedure()
        {
            TemperatureUnits = "°C";
        }

        /// <summary>The segments, in the order they run.</summary>
        public ObservableCollection<CalroVex.MercuryCommonTestService.ISegment> Segments { get; } = new ObservableCollection<CalroVex.MercuryCommonTestService.ISegment>();

        /// <summary>True when the furnace is cooled with air at the end of the test.</summary>
        public bool AirCoolEnable { get; set; }

        /// <summary>Air cooling goes on until the temperature is below this.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble CoolUntilTemperature { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();

        /// <summary>The units of the procedure's temperatures.</summary>
        public string TemperatureUnits { get; set; }

        /// <summary>The wait at the end of the test, in minutes.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble EndOfTestDelay { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();
    }

    /// <summary>A test of the SDT, holding its values. It is written as key=value lines, one line for each segment, and read back from them.</summary>
    public class SdtTest : CalroVex.MercuryCommonTestService.ISdtTest
    {
        private const string TemperatureKCellStandardKind = "TemperatureKCell";
        private const string HeatCpStandardKind = "HeatCp";

        private readonly CalroVex.MercurySDTTestService.SdtProcedure _procedure = new CalroVex.MercurySDTTestService.SdtProcedure();

        /// <summary>Creates an empty test with the status. The services are the ones the test works with; the stand-in holds its values itself and needs none of them.</summary>
        public SdtTest(CalroVex.MercuryCommonTestService.ITestService testService, Dispatcher dispatcher, CalroVex.MercuryCommonApplicationService.IUnitsService unitsService, CalroVex.InstrumentSupport.IMercuryInstrument instrument, CalroVex.MercuryCommonApplicationService.IApplicationService applicationService, CalroVex.MercuryCommonTestService.MercuryTestStatus status)
        {
            Status = status;
            SampleName = "";
            Operator = "";
            Project = "";
            Comments = "";
            AbsoluteFilePath = "";
            SampleBName = "";
        }

        /// <summary>The queue the test is in.</summary>
        public CalroVex.MercuryCommonTestService.MercuryTestStatus Status { get; set; }

        /// <summary>True when the test is selected in its queue.</summary>
        public bool IsSelected { get; set; }

        /// <summary>The kind of test.</summary>
        public CalroVex.InstrumentSupport.MercuryProcedureType TestType { get; set; }

        /// <summary>The test's procedure (an SdtProcedure).</summary>
        public CalroVex.MercuryCommonTestService.IProcedure Procedure
        {
            get { return _procedure; }
        }

        /// <summary>The tray position of the sample pan.</summary>
        public int SamplePanNumber { get; set; }

        /// <summary>The sample pan.</summary>
        public CalroVex.MercuryCommonTestService.Model.TestPan SamplePan { get; } = new CalroVex.MercuryCommonTestService.Model.TestPan();

        /// <summary>The type of the sample pan, with its description.</summary>
        public CalroVex.InstrumentSupport.MercuryPanTypeInfo SelectedPanType
        {
            get { return new CalroVex.InstrumentSupport.MercuryPanTypeInfo(SamplePan.PanType); }
        }

        /// <summary>The calibration standard the test runs on (null when it runs on none).</summary>
        public CalroVex.InstrumentSupport.MercuryStandardBase Standard { get; set; }

        /// <summary>The identity of the automatic calibration the test belongs to (Guid.Empty when none).</summary>
        public Guid AutoCalibrationGuid { get; set; }

        /// <summary>The calibrations applied when the test ran.</summary>
        public List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase> AppliedCalibrations { get; } = new List<CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase>();

        /// <summary>The temperature tolerance a verification run must meet, in °C.</summary>
        public double VerificationCriteriaTemperature { get; set; }

        /// <summary>The enthalpy tolerance a verification run must meet, in percent.</summary>
        public double VerificationCriteriaEnthalpy { get; set; }

        /// <summary>The sample's name.</summary>
        public string SampleName { get; set; }

        /// <summary>The operator's name.</summary>
        public string Operator { get; set; }

        /// <summary>The project's name.</summary>
        public string Project { get; set; }

        /// <summary>The user's comments.</summary>
        public string Comments { get; set; }

        /// <summary>The full path of the test's results file.</summary>
        public string AbsoluteFilePath { get; set; }

        /// <summary>The tray position of the reference pan.</summary>
        public int ReferencePanNumber { get; set; }

        /// <summary>The reference pan (the second sample's pan in dual-sample mode).</summary>
        public CalroVex.MercuryCommonTestService.Model.TestPan ReferencePan { get; } = new CalroVex.MercuryCommonTestService.Model.TestPan();

        /// <summary>The sample mass a calibration uses, in mg.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble SampleMassCal { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();

        /// <summary>The reference mass a calibration uses, in mg.</summary>
        public CalroVex.MercuryCommonTestService.Model.ValidatableDouble ReferenceMassCal { get; } = new CalroVex.MercuryCommonTestService.Model.ValidatableDouble();

        /// <summary>The second sample's name in dual-sample mode.</summary>
        public string SampleBName { get; set; }

        /// <summary>True when the test starts without waiting for the weight to settle.</summary>
        public bool SkipWeightStabilization { get; set; }

        /// <summary>True when the test uses calibrations made from runs rather than the default ones.</summary>
        public bool UseRunBasedCalibrations { get; set; }

        /// <summary>Writes the test as key=value lines (numbers in the invariant culture, line breaks and backslashes in texts escaped), then one "Segment=type;values" line for each segment: a Type1's text, or its instrument form's numbers (Ramp: rate °C/min;final °C, Isothermal: minutes, Equilibrate: °C). The standard is written as its kind and its bytes in hexadecimal. The applied calibrations and the selection are not written.</summary>
        public void WriteTo(TextWriter writer)
        {
            WriteValue(writer, "Status", Status.ToString());
            WriteValue(writer, "TestType", TestType.ToString());
            WriteValue(writer, "SamplePanNumber", SamplePanNumber.ToString(CultureInfo.InvariantCulture));
            WritePan(writer, "SamplePan", SamplePan);
            WriteValue(writer, "ReferencePanNumber", ReferencePanNumber.ToString(CultureInfo.InvariantCulture));
            WritePan(writer, "ReferencePan", ReferencePan);
            WriteValue(writer, "SampleMassCal", FormatNumber(SampleMassCal.DoubleValue));
            WriteValue(writer, "ReferenceMassCal", FormatNumber(ReferenceMassCal.DoubleValue));
            WriteValue(writer, "AutoCalibrationGuid", AutoCalibrationGuid.ToString());
            WriteValue(writer, "VerificationCriteriaTemperature", FormatNumber(VerificationCriteriaTemperature));
            WriteValue(writer, "VerificationCriteriaEnthalpy", FormatNumber(VerificationCriteriaEnthalpy));
            WriteValue(writer, "SampleName", SampleName);
            WriteValue(writer, "Operator", Operator);
            WriteValue(writer, "Project", Project);
            WriteValue(writer, "Comments", Comments);
            WriteValue(writer, "AbsoluteFilePath", AbsoluteFilePath);
            WriteValue(writer, "SampleBName", SampleBName);
            WriteValue(writer, "SkipWeightStabilization", SkipWeightStabilization.ToString());
            WriteValue(writer, "UseRunBasedCalibrations", UseRunBasedCalibrations.ToString());
            WriteValue(writer, "AirCoolEnable", _procedure.AirCoolEnable.ToString());
            WriteValue(writer, "CoolUntilTemperature", FormatNumber(_procedure.CoolUntilTemperature.DoubleValue));
            WriteValue(writer, "TemperatureUnits", _procedure.TemperatureUnits);
            WriteValue(writer, "EndOfTestDelay", FormatNumber(_procedure.EndOfTestDelay.DoubleValue));

            if (Standard is CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard)
            {
                WriteValue(writer, "Standard", TemperatureKCellStandardKind + ";" + ToHex(Standard.ToBinary(0)));
            }
            else if (Standard is CalroVex.InstrumentSupport.MercuryHeatCpStandard)
            {
                WriteValue(writer, "Standard", HeatCpStandardKind + ";" + ToHex(Standard.ToBinary(0)));
            }

            foreach (var segment in _procedure.Segments)
            {
                var type1 = segment as CalroVex.MercuryCommonTestService.Model.SegmentType1;
                var form = (segment as CalroVex.MercuryCommonTestService.Model.Segment)?.InstrumentItemSegment;
                var bytes = form == null ? new byte[0] : form.ToBinary(0).ToArray();
                var values = type1 != null ? type1.Value : string.Join(";", Enumerable.Range(0, bytes.Length / 4).Select(i => FormatNumber(BitConverter.ToSingle(bytes, 4 * i))));
                WriteValue(writer, "Segment", segment.Type + ";" + values);
            }
        }

        /// <summary>Fills the test from the lines WriteTo wrote, reading to the end of the reader. The segments are replaced by the ones read; keys it does not know are skipped.</summary>
        /// <exception cref="FormatException">a value cannot be read</exception>
        public void ReadFrom(TextReader reader)
        {
            _procedure.Segments.Clear();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var separator = line.IndexOf('=');
                if (separator < 0)
                {
                    continue;
                }

                var key = line.Substring(0, separator);
                var value = CalroVex.CommonComponents.ResultsHandler.ResultsFile.UnescapeField(line.Substring(separator + 1));
                ReadValue(key, value);
            }
        }

        private void ReadValue(string key, string value)
        {
            switch (key)
            {
                case "Status":
                    Status = (CalroVex.MercuryCommonTestService.MercuryTestStatus)Enum.Parse(typeof(CalroVex.MercuryCommonTestService.MercuryTestStatus), value);
                    break;
                case "TestType":
                    TestType = (CalroVex.InstrumentSupport.MercuryProcedureType)Enum.Parse(typeof(CalroVex.InstrumentSupport.MercuryProcedureType), value);
                    break;
                case "SamplePanNumber":
                    SamplePanNumber = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "SamplePan":
                    ReadPan(value, SamplePan);
                    break;
                case "ReferencePanNumber":
                    ReferencePanNumber = int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case "ReferencePan":
                    ReadPan(value, ReferencePan);
                    break;
                case "SampleMassCal":
                    SampleMassCal.DoubleValue = ParseNumber(value);
                    break;
                case "ReferenceMassCal":
                    ReferenceMassCal.DoubleValue = ParseNumber(value);
                    break;
                case "AutoCalibrationGuid":
                    AutoCalibrationGuid = Guid.Parse(value);
                    break;
                case "VerificationCriteriaTemperature":
                    VerificationCriteriaTemperature = ParseNumber(value);
                    break;
                case "VerificationCriteriaEnthalpy":
                    VerificationCriteriaEnthalpy = ParseNumber(value);
                    break;
                case "SampleName":
                    SampleName = value;
                    break;
                case "Operator":
                    Operator = value;
                    break;
                case "Project":
                    Project = value;
                    break;
                case "Comments":
                    Comments = value;
                    break;
                case "AbsoluteFilePath":
                    AbsoluteFilePath = value;
                    break;
                case "SampleBName":
                    SampleBName = value;
                    break;
                case "SkipWeightStabilization":
                    SkipWeightStabilization = bool.Parse(value);
                    break;
                case "UseRunBasedCalibrations":
                    UseRunBasedCalibrations = bool.Parse(value);
                    break;
                case "AirCoolEnable":
                    _procedure.AirCoolEnable = bool.Parse(value);
                    break;
                case "CoolUntilTemperature":
                    _procedure.CoolUntilTemperature.DoubleValue = ParseNumber(value);
                    break;
                case "TemperatureUnits":
                    _procedure.TemperatureUnits = value;
                    break;
                case "EndOfTestDelay":
                    _procedure.EndOfTestDelay.DoubleValue = ParseNumber(value);
                    break;
                case "Standard":
                    Standard = ReadStandard(value);
                    break;
                case "Segment":
                    _procedure.Segments.Add(ReadSegment(value));
                    break;
            }
        }

        private static CalroVex.InstrumentSupport.MercuryStandardBase ReadStandard(string value)
        {
            var separator = value.IndexOf(';');
            if (separator < 0)
            {
                throw new FormatException("A standard is written as kind;bytes.");
            }

            var kind = value.Substring(0, separator);
            CalroVex.InstrumentSupport.MercuryStandardBase standard;
            if (kind == TemperatureKCellStandardKind)
            {
                standard = new CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard();
            }
            else if (kind == HeatCpStandardKind)
            {
                standard = new CalroVex.InstrumentSupport.MercuryHeatCpStandard();
            }
            else
            {
                throw new FormatException("Unknown kind of standard: " + kind);
            }

            Exception error;
            if (!standard.FromBinary(FromHex(value.Substring(separator + 1)), 0, out error))
            {
                throw new FormatException("The standard cannot be read.", error);
            }
            return standard;
        }

        private static CalroVex.MercuryCommonTestService.ISegment ReadSegment(string value)
        {
            var separator = value.IndexOf(';');
            var typeText = separator < 0 ? value : value.Substring(0, separator);
            var segmentValue = separator < 0 ? "" : value.Substring(separator + 1);
            var type = (CalroVex.MercuryCommonTestService.Enums.SegmentType)Enum.Parse(typeof(CalroVex.MercuryCommonTestService.Enums.SegmentType), typeText);
            if (type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Type1)
            {
                return new CalroVex.MercuryCommonTestService.Model.SegmentType1 { Value = segmentValue };
            }

            var segment = type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Ramp ? new CalroVex.MercuryCommonTestService.Model.RampSegment() : new CalroVex.MercuryCommonTestService.Model.Segment(type);
            segment.InstrumentItemSegment = segmentValue.Length == 0 ? null
                : type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Ramp ? new CalroVex.InstrumentMercuryTypes.Segments.MercuryRampSegment()
                : type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Isothermal ? new CalroVex.InstrumentMercuryTypes.Segments.MercuryIsothermalSegment()
                : type == CalroVex.MercuryCommonTestService.Enums.SegmentType.Equilibrate ? (CalroVex.InstrumentMercuryTypes.Segments.InstrumentItemSegment)new CalroVex.InstrumentMercuryTypes.Segments.MercuryEquilibrateSegment()
                : null;
            Exception error;
            if (segment.InstrumentItemSegment != null && !segment.InstrumentItemSegment.FromBinary(segmentValue.Split(';').SelectMany(number => BitConverter.GetBytes((float)ParseNumber(number))).ToList(), 0, out error))
            {
                throw new FormatException("A segment's values cannot be read: " + value, error);
            }
            return segment;
        }

        private static void WritePan(TextWriter writer, string key, CalroVex.MercuryCommonTestService.Model.TestPan pan)
        {
            WriteValue(writer, key, string.Join(";",
                pan.PanNumber.ToString(CultureInfo.InvariantCulture),
                pan.PanType.ToString(),
                FormatNumber(pan.PanMass.DoubleValue),
                FormatNumber(pan.SampleMass.DoubleValue)));
        }

        private static void ReadPan(string value, CalroVex.MercuryCommonTestService.Model.TestPan pan)
        {
            var parts = value.Split(';');
            if (parts.Length != 4)
            {
                throw new FormatException("A pan is written as number;type;pan mass;sample mass.");
            }

            pan.PanNumber = int.Parse(parts[0], CultureInfo.InvariantCulture);
            pan.PanType = (CalroVex.InstrumentSupport.MercuryPanTypesEnum)Enum.Parse(typeof(CalroVex.InstrumentSupport.MercuryPanTypesEnum), parts[1]);
            pan.PanMass.DoubleValue = ParseNumber(parts[2]);
            pan.SampleMass.DoubleValue = ParseNumber(parts[3]);
        }

        private static void WriteValue(TextWriter writer, string key, string value)
        {
            writer.WriteLine(key + "=" + CalroVex.CommonComponents.ResultsHandler.ResultsFile.EscapeField(value));
        }

        private static string FormatNumber(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double ParseNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string ToHex(List<byte> bytes)
        {
            var builder = new StringBuilder(bytes.Count * 2);
            foreach (var b in bytes)
            {
                builder.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return builder.ToString();
        }

        private static List<byte> FromHex(string hex)
        {
            if (hex.Length % 2 != 0)
            {
                throw new FormatException("Hexadecimal bytes come in pairs of digits.");
            }

            var bytes = new List<byte>(hex.Length / 2);
            for (var i = 0; i < hex.Length; i += 2)
            {
                bytes.Add(byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            return bytes;
        }
    }
}
