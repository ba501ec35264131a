// Stand-in for the suite's CalroVex.Mercury.General.CalibrationSummary library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    /// <summary>The base of the calibration summaries: the instrument's calibration data (InstrumentResponse), when and from which runs it was made, the runs' gas and pan type and the calibrations it depends on. Derived summaries add their own data and serialization after the base's.</summary>
    public abstract class CalibrationSummaryBase : CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase, CalroVex.CommonComponents.General.FastSerialization.IVeryFastSerializable, INotifyPropertyChanged, IDisposable
    {
        private CalroVex.InstrumentSupport.IMercuryCalibration _instrumentResponse;

        /// <summary>Creates an empty summary (for copying and reading).</summary>
        protected CalibrationSummaryBase()
        {
        }

        /// <summary>Creates the summary of an analysis file, made now, from the runs whose tests the analysis file holds (under ResultsFileMercuryCalAnalysis.SourceTestsKey).</summary>
        /// <param name="instrumentService">the instrument</param>
        /// <param name="testService">the test service</param>
        /// <param name="analysisFile">the analysis file</param>
        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService, CalroVex.CommonComponents.ResultsHandler.ResultsFile analysisFile)
            : this(instrumentService, testService)
        {
            object sourceTests;
            if (analysisFile.MetadataEx.TryGetValue(CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis.SourceTestsKey, out sourceTests)
                && sourceTests is IEnumerable<CalroVex.MercuryCommonTestService.ITest>)
            {
                SourceFiles = ((IEnumerable<CalroVex.MercuryCommonTestService.ITest>)sourceTests).ToList();
            }

            var firstTest = SourceFiles.FirstOrDefault();
            if (firstTest != null && firstTest.SamplePan != null)
            {
                PanType = firstTest.SamplePan.PanType;
            }
        }

        /// <summary>Creates an empty summary for an instrument and test service, made now.</summary>
        /// <param name="instrumentService">the instrument</param>
        /// <param name="testService">the test service</param>
        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService)
        {
            InstrumentService = instrumentService;
            TestService = testService;
            Date = DateTime.Now;
        }

        /// <summary>Creates the summary of a calibration the instrument holds, made now.</summary>
        /// <param name="theMercuryInstrument">the instrument</param>
        /// <param name="instrumentResponse">the calibration as the instrument holds it</param>
        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument theMercuryInstrument, CalroVex.InstrumentSupport.IMercuryCalibration instrumentResponse)
        {
            InstrumentService = theMercuryInstrument;
            _instrumentResponse = instrumentResponse;
            Date = DateTime.Now;
        }

        /// <summary>Raised when a property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The lock the summary is copied under.</summary>
        public object Key { get; } = new object();

        /// <summary>The instrument (null for a summary read from a stream).</summary>
        protected CalroVex.InstrumentSupport.IMercuryInstrument InstrumentService { get; private set; }

        /// <summary>The test service (null when none was given).</summary>
        protected CalroVex.MercuryCommonTestService.ITestService TestService { get; private set; }

        /// <summary>The calibration as the instrument holds it (null until set).</summary>
        public CalroVex.InstrumentSupport.IMercuryCalibration InstrumentResponse
        {
            get { return _instrumentResponse; }
            set
            {
                _instrumentResponse = value;
                RaisePropertyChanged("InstrumentResponse");
            }
        }

        /// <summary>When the calibration was made.</summary>
        public DateTime Date { get; set; }

        /// <summary>The user's description of the calibration.</summary>
        public string Description { get; set; } = "";

        /// <summary>The purge gas of the runs.</summary>
        public CalroVex.InstrumentSupport.MercurySourceTwoGasType GasType { get; set; }

        /// <summary>The pan type of the runs.</summary>
        public CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; set; }

        /// <summary>The tests of the runs the calibration was made from.</summary>
        public List<CalroVex.MercuryCommonTestService.ITest> SourceFiles { get; set; } = new List<CalroVex.MercuryCommonTestService.ITest>();

        /// <summary>The calibrations this one was made on, by type with their Guids.</summary>
        public Dictionary<CalroVex.InstrumentSupport.CalibrationTypes, Guid> Dependencies { get; set; } = new Dictionary<CalroVex.InstrumentSupport.CalibrationTypes, Guid>();

        /// <summary>The calibration's type as the user sees it: the response's type name.</summary>
        public virtual string LocalizedType
        {
            get { return InstrumentResponse == null ? "" : InstrumentResponse.CalibrationType.ToString(); }
        }

        /// <summary>A copy of the summary, of the same type.</summary>
        public virtual object Clone()
        {
            lock (Key)
            {
                var copy = (CalibrationSummaryBase)Activator.CreateInstance(GetType(), true);
                copy.CopyFrom(this);
                return copy;
            }
        }

        /// <summary>Takes the base fields of another summary: instrument, test service, response (a copy when it is a protocol item), date, description, gas, pan type, source tests and dependencies.</summary>
        public virtual void CopyFrom(object theObject)
        {
            var source = theObject as CalibrationSummaryBase;
            if (source == null)
            {
                throw new ArgumentException("Not a calibration summary", nameof(theObject));
            }

            InstrumentService = source.InstrumentService;
            TestService = source.TestService;
            var response = source.InstrumentResponse as CalroVex.InstrumentSupport.InstrumentItemBase;
            _instrumentResponse = response == null ? source.InstrumentResponse : (CalroVex.InstrumentSupport.IMercuryCalibration)response.Clone();
            Date = source.Date;
            Description = source.Description;
            GasType = source.GasType;
            PanType = source.PanType;
            SourceFiles = new List<CalroVex.MercuryCommonTestService.ITest>(source.SourceFiles);
            Dependencies = new Dictionary<CalroVex.InstrumentSupport.CalibrationTypes, Guid>(source.Dependencies);
        }

        /// <summary>Writes the base fields: date, description, gas type, pan type, the source tests' file paths and the dependencies. The response is left to the derived summary.</summary>
        public virtual void FastWrite(BinaryWriter writer, object theObject)
        {
            writer.Write(Date.ToBinary());
            writer.Write(Description ?? "");
            writer.Write((int)GasType);
            writer.Write((int)PanType);

            writer.Write(SourceFiles.Count);
            foreach (var test in SourceFiles)
            {
                writer.Write(test.AbsoluteFilePath ?? "");
            }

            writer.Write(Dependencies.Count);
            foreach (var dependency in Dependencies)
            {
                writer.Write((int)dependency.Key);
                writer.Write(dependency.Value.ToByteArray());
            }
        }

        /// <summary>Reads the base fields in the order FastWrite wrote them. The source tests come back as their file paths only (SourceFilePaths); SourceFiles is left empty. True when read.</summary>
        public virtual bool FastRead(BinaryReader reader, CalroVex.CommonComponents.General.FastSerialization.IFastSerializationLog log, object theObject)
        {
            Date = DateTime.FromBinary(reader.ReadInt64());
            Description = reader.ReadString();
            GasType = (CalroVex.InstrumentSupport.MercurySourceTwoGasType)reader.ReadInt32();
            PanType = (CalroVex.InstrumentSupport.MercuryPanTypesEnum)reader.ReadInt32();

            var pathCount = reader.ReadInt32();
            SourceFilePaths = new List<string>();
            for (int i = 0; i < pathCount; i++)
            {
                SourceFilePaths.Add(reader.ReadString());
            }

            SourceFiles = new List<CalroVex.MercuryCommonTestService.ITest>();

            var dependencyCount = reader.ReadInt32();
            Dependencies = new Dictionary<CalroVex.InstrumentSupport.CalibrationTypes, Guid>();
            for (int i = 0; i < dependencyCount; i++)
            {
                var type = (CalroVex.InstrumentSupport.CalibrationTypes)reader.ReadInt32();
                Dependencies[type] = new Guid(reader.ReadBytes(16));
            }

            return true;
        }

        /// <summary>The file paths of the source tests read by FastRead (empty otherwise).</summary>
        public List<string> SourceFilePaths { get; private set; } = new List<string>();

        /// <summary>Lets go of the source tests and the dependencies.</summary>
        public virtual void Dispose()
        {
            SourceFiles.Clear();
            Dependencies.Clear();
        }

        /// <summary>Raises PropertyChanged for the property.</summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>The analysis of one temperature-calibration or cell-constant run: its standard, the temperature, cell constant and onset slope measured (by heat-flow model), and whether the temperature offset and the cell constant are applied.</summary>
    public class TempCalKCellAnalysis : INotifyPropertyChanged
    {
        private bool _applyTempOffset;
        private bool _applyKCell;

        /// <summary>Raised when ApplyTempOffset or ApplyKCell changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The standard the run was made on.</summary>
        public CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard Standard { get; set; }

        /// <summary>The temperature measured, by heat-flow model.</summary>
        public Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> TempMeasured { get; set; } = new Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper>();

        /// <summary>The cell constant (enthalpy) measured, by heat-flow model.</summary>
        public Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> KCellMeasured { get; set; } = new Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper>();

        /// <summary>The onset slope measured, by heat-flow model.</summary>
        public Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> OnsetSlope { get; set; } = new Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper>();

        /// <summary>The procedure Guid of the run's results file.</summary>
        public Guid ResultFileProcedureGuid { get; set; }

        /// <summary>True when the run's temperature offset is applied.</summary>
        public bool ApplyTempOffset
        {
            get { return _applyTempOffset; }
            set
            {
                _applyTempOffset = value;
                RaisePropertyChanged("ApplyTempOffset");
            }
        }

        /// <summary>True when the run's cell constant is applied.</summary>
        public bool ApplyKCell
        {
            get { return _applyKCell; }
            set
            {
                _applyKCell = value;
                RaisePropertyChanged("ApplyKCell");
            }
        }

        /// <summary>Writes the analysis: the standard (as a protocol item), the three measurement tables (count, then model and value pairs), the two applied flags and the procedure Guid.</summary>
        public void FastWrite(BinaryWriter writer, object theObject)
        {
            writer.Write(Standard != null);
            if (Standard != null)
            {
                Standard.WriteToBinary(writer, 0);
            }

            WriteTable(writer, TempMeasured);
            WriteTable(writer, KCellMeasured);
            WriteTable(writer, OnsetSlope);
            writer.Write(ApplyTempOffset);
            writer.Write(ApplyKCell);
            writer.Write(ResultFileProcedureGuid.ToByteArray());
        }

        /// <summary>Reads the analysis in the order FastWrite wrote it; false when the stream runs short.</summary>
        public bool FastRead(BinaryReader reader, CalroVex.CommonComponents.General.FastSerialization.IFastSerializationLog log, object theObject)
        {
            try
            {
                Standard = null;
                if (reader.ReadBoolean())
                {
                    var standard = new CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard();
                    standard.ReadFromBinary(reader, 0);
                    Standard = standard;
                }

                TempMeasured = ReadTable(reader);
                KCellMeasured = ReadTable(reader);
                OnsetSlope = ReadTable(reader);
                _applyTempOffset = reader.ReadBoolean();
                _applyKCell = reader.ReadBoolean();
                ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));
                return true;
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }

        private static void WriteTable(BinaryWriter writer, Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> table)
        {
            writer.Write(table.Count);
            foreach (var entry in table)
            {
                writer.Write((int)entry.Key);
                writer.Write(entry.Value.Float);
            }
        }

        private static Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper> ReadTable(BinaryReader reader)
        {
            var table = new Dictionary<CalroVex.InstrumentSupport.MercuryHeatFlowType, CalroVex.CommonComponents.General.FloatPropertyChangeWrapper>();
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var model = (CalroVex.InstrumentSupport.MercuryHeatFlowType)reader.ReadInt32();
                table[model] = new CalroVex.CommonComponents.General.FloatPropertyChangeWrapper { Float = reader.ReadSingle() };
            }

            return table;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
