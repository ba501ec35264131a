// Stand-in for the suite's CalroVex.Mercury.General library (not in this repository): the base class of the Mercury
// instrument plug-ins, TriosMercuryCommonInstrument; only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Threading;

namespace CalroVex.Mercury.General
{
    /// <summary>The base of a Mercury instrument plug-in: it holds the instrument's services (test, execution, notification, application, signals, units), the results file of the run and the auto-calibration in progress, and gives the suite's calls their common behaviour.</summary>
    public abstract class TriosMercuryCommonInstrument : CalroVex.MercuryCommonTestService.IMercuryFunctions
    {
        /// <summary>The instrument (created by the derived class on first use).</summary>
        protected CalroVex.InstrumentSupport.IMercuryInstrument _theMercuryInstrument;

        /// <summary>The signals service.</summary>
        protected CalroVex.MercuryCommonSignalsService.ISignalsService _theSignalsService;

        /// <summary>The auto-calibration of the test sequence in progress (an empty one when none is).</summary>
        protected CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface _autoCal;

        /// <summary>The results file of the run.</summary>
        protected CalroVex.Mercury.General.ResultsFileMercury _resultsFile;

        /// <summary>The preamble of the procedure being run (null until a run sets it).</summary>
        protected CalroVex.InstrumentMercury.MercuryProcedurePreamble _procedurePreamble;

        /// <summary>Creates the services: signals, application, units, notification, execution and test service (the test service works for this instrument), and an empty auto-calibration.</summary>
        /// <param name="uiHandler">the suite's UI handler</param>
        /// <param name="instAccess">how the suite gives access to the instrument</param>
        protected TriosMercuryCommonInstrument(CalroVex.Sys.IUIHandler uiHandler, CalroVex.Sys.INST_ACCESS instAccess)
        {
            InstAccess = instAccess;

            _theSignalsService = new CalroVex.MercuryCommonSignalsService.SignalsService();
            TheApplicationService = new CalroVex.MercuryCommonApplicationService.ApplicationService();
            TheUnitsService = new CalroVex.MercuryCommonApplicationService.UnitsService();
            TheNotificationService = new CalroVex.MercuryCommonNotificationService.NotificationService();
            TheExecutionService = new CalroVex.MercuryCommonExecutionService.ExecutionService();

            TheTestService = CreateTestService();
            TheTestService.TriosPluginDelegate = this;

            _autoCal = new CalroVex.Mercury.General.AutoCalClasses.EmptyAutoCal(TheExecutionService, Guid.Empty);
        }

        /// <summary>How the suite gives access to the instrument.</summary>
        protected CalroVex.Sys.INST_ACCESS InstAccess { get; }

        /// <summary>The test service.</summary>
        public CalroVex.MercuryCommonTestService.ITestService TheTestService { get; }

        /// <summary>The execution service.</summary>
        public CalroVex.MercuryCommonExecutionService.IExecutionService TheExecutionService { get; }

        /// <summary>The notification service.</summary>
        public CalroVex.MercuryCommonNotificationService.INotificationService TheNotificationService { get; }

        /// <summary>The application service.</summary>
        public CalroVex.MercuryCommonApplicationService.IApplicationService TheApplicationService { get; }

        /// <summary>The signals service.</summary>
        public CalroVex.MercuryCommonSignalsService.ISignalsService TheSignalsService
        {
            get { return _theSignalsService; }
        }

        /// <summary>The units service.</summary>
        public CalroVex.MercuryCommonApplicationService.IUnitsService TheUnitsService { get; }

        /// <summary>The results file of the run (null before the first run).</summary>
        public CalroVex.CommonComponents.ResultsHandler.ResultsFile Results
        {
            get { return _resultsFile; }
        }

        /// <summary>The process-wide bootstrapper.</summary>
        public CalroVex.AppCommonContainer.IBootstrapper Bootstrapper
        {
            get { return CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper; }
        }

        /// <summary>True while a test is running.</summary>
        public bool IsRunning
        {
            get { return TheExecutionService.IsRunning; }
        }

        /// <summary>The connection state last reported to Connected.</summary>
        public CalroVex.InstrumentSupport.InstrumentConnectionState ConnectionState { get; private set; }

        /// <summary>The instrument's default temperature and cell-constant standards.</summary>
        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards { get; }

        /// <summary>The instrument.</summary>
        public abstract CalroVex.InstrumentSupport.IMercuryInstrument TheMercuryInstrument { get; }

        /// <summary>The temperature and cell-constant standards in use.</summary>
        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> TemperatureStandardsList { get; set; }

        /// <summary>The preamble written with a procedure.</summary>
        public abstract CalroVex.InstrumentSupport.IInstrumentItem ProcedurePreamble { get; }

        /// <summary>The epilogue written with a procedure.</summary>
        public abstract CalroVex.InstrumentSupport.IInstrumentItem ProcedureEpilogue { get; }

        /// <summary>The signals offered besides the standard ones, by id with their names.</summary>
        public abstract Dictionary<int, string> ExtraSignalList(bool modulated);

        /// <summary>Every signal id the signals service knows for the instrument.</summary>
        public abstract List<int> AllKnownSignals();

        /// <summary>The temperature standards table.</summary>
        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> GetTemperatureStandardTable();

        /// <summary>The heat-capacity standards.</summary>
        public abstract List<CalroVex.InstrumentSupport.MercuryHeatCpStandard> GetHeatCpStandards();

        /// <summary>The test types of a mode for a user level, with their names.</summary>
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryProcedureType, string>> GetTestList(CalroVex.InstrumentSupport.MercuryTestMode testMode, CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel userLevel = CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel.Service);

        /// <summary>The test modes for a user level, with their names.</summary>
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryTestMode, string>> GetModeList(CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel userLevel = CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel.Service);

        /// <summary>The name of a test type.</summary>
        public abstract string GetTestTypeName(CalroVex.InstrumentSupport.MercuryProcedureType testType);

        /// <summary>Every test type of the instrument, with its name.</summary>
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryProcedureType, string>> GetTestList();

        /// <summary>The signals a user level sees.</summary>
        public abstract List<int> GetUserLevelSignals(CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel userLevel);

        /// <summary>Creates an empty results file of the instrument.</summary>
        public abstract CalroVex.Mercury.General.ResultsFileMercury CreateNewResultsFile();

        /// <summary>Adds the zone a procedure's data goes into.</summary>
        protected abstract CalroVex.CommonComponents.ResultsHandler.ResultsZone InitializeZone(CalroVex.InstrumentSupport.IMercuryProcedure procedure, CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile);

        /// <summary>The variables the user is not shown.</summary>
        protected abstract List<Guid> VariablesToHideFromUser { get; set; }

        /// <summary>The protocol version the plug-in reports to the application.</summary>
        public abstract int TriosInstrumentProtocolVersion { get; }

        /// <summary>The tray the instrument uses by default.</summary>
        public abstract List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan> GetDefaultTray();

        /// <summary>Creates the auto-calibration for a test type.</summary>
        protected abstract CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface CreateAutoCalFromProcedureType(CalroVex.InstrumentSupport.MercuryProcedureType procedureType, Guid guid);

        /// <summary>Clears the sample information of a test.</summary>
        protected abstract void ClearTestsSampleInfo(CalroVex.MercuryCommonTestService.ITest test);

        /// <summary>Creates an empty pan of the instrument's kind.</summary>
        protected abstract CalroVex.InstrumentSupport.TrayAndPans.IThermalPan CreateThermalPan();

        /// <summary>The results instrument type.</summary>
        public abstract CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType InstrumentType { get; }

        /// <summary>Tells the user about an error of the execution service.</summary>
        public abstract void ExecutionServiceError(Exception e);

        /// <summary>The summary of a calibration the instrument holds (null when it holds none).</summary>
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalroVex.InstrumentSupport.CalibrationTypes type);

        /// <summary>Reads a stored calibration summary of the type (null when it cannot be read).</summary>
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase ReadDerivedCalSummary(CalroVex.InstrumentSupport.CalibrationTypes type, BinaryReader reader, CalroVex.MercuryCommonTestService.ITestService testService = null);

        /// <summary>Shows the instrument's own views.</summary>
        protected abstract void LoadInInstrumentSpecificUserViews();

        /// <summary>The summary of a calibration made from an analysis file (null for unsupported types).</summary>
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase CreateSpecificCalSummary(CalroVex.InstrumentSupport.CalibrationTypes type, CalroVex.CommonComponents.ResultsHandler.ResultsFile analysisFile);

        /// <summary>Prepares the instrument's logging. The stand-in's logger needs no setup, so there is nothing to open.</summary>
        protected void InitializeSyslog()
        {
        }

        /// <summary>Returns a copy of the default temperature standards and makes it the list in use (through TemperatureStandardsList, which also gives it to the test service).</summary>
        protected List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> GetTemperatureStandardsList()
        {
            var list = new List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard>(DefaultTemperatureKCellStandards);
            TemperatureStandardsList = list;
            return list;
        }

        /// <summary>Clears a test's sample information (the suite's test reset).</summary>
        public void ResetTestSampleInfo(CalroVex.MercuryCommonTestService.ITest test)
        {
            ClearTestsSampleInfo(test);
        }

        /// <summary>A new pan of the instrument's kind (the suite's tray editor's new pan).</summary>
        public CalroVex.InstrumentSupport.TrayAndPans.IThermalPan CreatePan()
        {
            return CreateThermalPan();
        }

        /// <summary>Puts a copy of a results file's test at the end of a queue. The sample information is kept only when populateSample is true. A file without a test sends nothing.</summary>
        /// <param name="queue">Scheduled (to run) or Completed (to design)</param>
        /// <param name="results">the results file whose test is sent</param>
        /// <param name="populateSample">true to keep the test's sample information</param>
        public void SendTestFromResultsFileToQueue(CalroVex.MercuryCommonTestService.MercuryTestStatus queue, CalroVex.Mercury.General.ResultsFileMercury results, bool populateSample = false)
        {
            if (results == null || results.TestObject == null)
            {
                return;
            }

            var test = CreateTest(queue);
            using (var writer = new StringWriter())
            {
                results.TestObject.WriteTo(writer);
                test.ReadFrom(new StringReader(writer.ToString()));
            }

            test.Status = queue;
            if (!populateSample)
            {
                ClearTestsSampleInfo(test);
            }

            TheTestService.AddToQueue(queue, test);
        }

        /// <summary>Creates the instrument's test service (the SDT test service).</summary>
        protected virtual CalroVex.MercuryCommonTestService.ITestService CreateTestService()
        {
            return new CalroVex.MercurySDTTestService.SdtTestService(TheUnitsService, TheMercuryInstrument, TheApplicationService, TheNotificationService, TheSignalsService);
        }

        /// <summary>Creates an empty test of the instrument's kind (an SDT test) in the given queue.</summary>
        protected internal virtual CalroVex.MercuryCommonTestService.ITest CreateTest(CalroVex.MercuryCommonTestService.MercuryTestStatus status)
        {
            return new CalroVex.MercurySDTTestService.SdtTest(TheTestService, Dispatcher.CurrentDispatcher, TheUnitsService, TheMercuryInstrument, TheApplicationService, status);
        }

        /// <summary>Runs a test as the execution service does: the instrument loads it, a new results file gets header (the preamble carries the test's lines as its bytes) and zone, each record goes through ProcessRecord, the host saves the file (the test's AbsoluteFilePath).</summary>
        public CalroVex.Mercury.General.ResultsFileMercury RunTest(CalroVex.MercuryCommonTestService.ITest test, string dataFile, string resultsPath)
        {
            List<CalroVex.InstrumentSupport.IMercuryRecord> records;
            var procedure = TheMercuryInstrument.Run(test, dataFile, out records);
            test.AbsoluteFilePath = Path.GetFullPath(resultsPath);
            TheExecutionService.CurrentTest = test;
            TheExecutionService.IsRunning = true;
            try
            {
                var testText = new StringWriter();
                test.WriteTo(testText);
                _procedurePreamble = new CalroVex.InstrumentMercury.MercuryProcedurePreamble { Test_TestType = test.TestType, Test_ProcedureName = GetTestTypeName(test.TestType), Test_TestBytes = new List<byte>(System.Text.Encoding.UTF8.GetBytes(testText.ToString())) };
                _resultsFile = CreateNewResultsFile();
                PopulateResultsHeader(_resultsFile, (CalroVex.InstrumentSupport.IInstrumentItem)procedure);
                InitializeZone(procedure, _resultsFile);
                records.ForEach(record => ProcessRecord(record, _resultsFile));
                ((CalroVex.Utils.HostApp)CalroVex.Utils.MainApp.App).DocumentManager.Save(_resultsFile, test.AbsoluteFilePath);
                return _resultsFile;
            }
            finally
            {
                TheExecutionService.IsRunning = false;
            }
        }

        /// <summary>Runs tests one after another as the execution service does: after each run, CurrentTest is the next test (null after the last) and ContinueSequence takes the finished test; false stops the queue.</summary>
        public void RunSequence(IList<CalroVex.MercuryCommonTestService.ITest> tests, IList<string> dataFiles, IList<string> resultsPaths)
        {
            for (int i = 0; i < tests.Count; i++)
            {
                RunTest(tests[i], dataFiles[i], resultsPaths[i]);
                TheExecutionService.CurrentTest = i + 1 < tests.Count ? tests[i + 1] : null;
                if (!ContinueSequence(tests[i]))
                {
                    return;
                }
            }
        }

        /// <summary>Handles a record of a run: a GET record is added to the results file (the run's when none is given); a data record's values go into the last zone under the variables the signals service maps their ids to.</summary>
        protected virtual void ProcessRecord(CalroVex.InstrumentSupport.IMercuryRecord r, CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile = null, bool backupPoint = true)
        {
            var results = (CalroVex.Mercury.General.ResultsFileMercury)(resultsFile ?? _resultsFile);
            var data = r as CalroVex.InstrumentSupport.MercuryDataRecord;
            if (r is CalroVex.InstrumentSupport.MercuryGetRecord)
            {
                results.AddRecord(r);
            }
            else if (data != null)
            {
                var matrix = results[results.Count - 1].Matrix;
                matrix.AddPoint();
                for (int i = 0; i < data.SignalIds.Count; i++)
                {
                    var variable = TheSignalsService.GetVariableId(TheMercuryInstrument.GetInstrumentType, data.SignalIds[i]);
                    if (variable != Guid.Empty)
                    {
                        matrix.AddVariable(variable);
                        matrix.SetValue(variable, matrix.PointCount - 1, data.Values[i]);
                    }
                }
            }
        }

        /// <summary>Fills a run's results file from the current test: test, preamble, procedure, the sample (texts, pans; masses in mg times 1e-6), the TestType scalar (the type's name) and the instrument's "serialNumber" metadata.</summary>
        protected virtual void PopulateResultsHeader(CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile, CalroVex.InstrumentSupport.IInstrumentItem procedure)
        {
            var results = (CalroVex.Mercury.General.ResultsFileMercury)resultsFile;
            var test = TheExecutionService.CurrentTest;
            var sdtTest = test as CalroVex.MercuryCommonTestService.ISdtTest;
            results.TestObject = test;
            results.ProcedurePreamble = _procedurePreamble;
            results.InstrumentLayerProcedure = procedure as CalroVex.InstrumentSupport.IMercuryProcedure;
            var sample = (CalroVex.ThermalCommon.SampleThermal)results.Sample;
            sample.Name = test.SampleName;
            sample.Notes = test.Comments;
            sample.Project = test.Project;
            sample.Operator = test.Operator;
            sample.SamplePanNumber = test.SamplePanNumber;
            sample.SamplePanMass = test.SamplePan.PanMass.DoubleValue * 1e-6;
            sample.PanType = test.SelectedPanType.UserDescription;
            if (sdtTest != null)
            {
                sample.ReferencePanNumber = sdtTest.ReferencePanNumber;
                sample.ReferencePanMass = sdtTest.ReferencePan.PanMass.DoubleValue * 1e-6;
            }
            results.ScalarPool.MainBucket[CalroVex.ThermalCommon.ThermalScalarIds.TestType].SetValue(test.TestType.ToString());
            results.Metadata["serialNumber"] = TheMercuryInstrument.SerialNumber;
        }

        /// <summary>Whether the test sequence goes on after a test: always in general.</summary>
        public virtual bool ContinueSequence(CalroVex.MercuryCommonTestService.ITest test)
        {
            return true;
        }

        /// <summary>Remembers the instrument's connection state; on line, loads the instrument's own views.</summary>
        public virtual void Connected(CalroVex.InstrumentSupport.InstrumentConnectionState state)
        {
            ConnectionState = state;
            if (state == CalroVex.InstrumentSupport.InstrumentConnectionState.OnLine)
            {
                LoadInInstrumentSpecificUserViews();
            }
        }

        /// <summary>Handles an action of the history view: Open opens the records' results files as documents; the others are not handled in general.</summary>
        public virtual void TheHistoryService_HistoryEvent(CalroVex.MercuryCommonHistoryService.Actions action, List<CalroVex.MercuryCommonHistoryService.Record> records)
        {
            var app = CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp;
            if (action == CalroVex.MercuryCommonHistoryService.Actions.Open && app != null)
            {
                app.LoadFilesSynchronous(CalroVex.Utils.DocumentType.RESULTS, records.ConvertAll(r => r.ItemPath).ToArray());
            }
        }

        /// <summary>Whether the instrument provides the tool window: none in general.</summary>
        public virtual bool HandlesToolWindow(string key)
        {
            return false;
        }

        /// <summary>Creates a tool window: none in general (null).</summary>
        public virtual CalroVex.Utils.IDockCntrl CreateToolWindow(string key)
        {
            return null;
        }

        /// <summary>Handles a ribbon command: none in general (false).</summary>
        public virtual bool HandleCmd(CalroVex.Utils.MenuItemWrapper mi)
        {
            return false;
        }

        /// <summary>Updates a ribbon item's state: none in general (false).</summary>
        public virtual bool TweakMenuItem(CalroVex.Utils.MenuItemWrapper mi)
        {
            return false;
        }
    }
}
