// Stand-in for the suite's CalroVex.Mercury.General library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.General
{
    public interface IParameterInformation
    {
    }

    public class MercuryPrintHelper
    {
        public MercuryPrintHelper(CalroVex.Utils.IAppDoc appDoc)
        {
        }

        protected virtual string RetrieveSampleText() { throw new NotImplementedException("STUBTODO"); }
        protected virtual List<IParameterInformation> RetrieveSampleParameters() { throw new NotImplementedException("STUBTODO"); }
        protected virtual List<IParameterInformation> RetrieveAdvancedProcedureParameters() { throw new NotImplementedException("STUBTODO"); }
    }

    public class MercuryTempCalKCellAnalysisHelper
    {
    }

    public class ResultsFileMercury : CalroVex.CommonComponents.ResultsHandler.ResultsFile
    {
        public virtual Dictionary<string, string> Metadata { get { throw new NotImplementedException("STUBTODO"); } }
        public virtual CalroVex.MercuryCommonSignalsService.ISignalsService SignalsService { get { throw new NotImplementedException("STUBTODO"); } }
        public virtual CalroVex.MercuryCommonTestService.ITestService TestService { get { throw new NotImplementedException("STUBTODO"); } }
        protected virtual void SetUniqueSummaryScalars(CalroVex.CommonComponents.General.ScalarBucket summaryScalars) { throw new NotImplementedException("STUBTODO"); }
        public virtual CalroVex.InstrumentMercury.MercuryProcedure GetDerivedSetProcedureCommand() { throw new NotImplementedException("STUBTODO"); }
        public virtual CalroVex.InstrumentMercury.MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory() { throw new NotImplementedException("STUBTODO"); }
        public virtual IEnumerable<string[]> GetProcedureParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket) { throw new NotImplementedException("STUBTODO"); }
        public virtual IEnumerable<string[]> GetLocalizedSignalsList(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket) { throw new NotImplementedException("STUBTODO"); }
        public virtual IEnumerable<string[]> GetConfigurationParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket) { throw new NotImplementedException("STUBTODO"); }
        public virtual IEnumerable<string[]> GetVersionParameters(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket) { throw new NotImplementedException("STUBTODO"); }
        public virtual IEnumerable<string[]> GetCalibrationLog(List<CalroVex.InstrumentSupport.MercuryGetRecord> getBucket) { throw new NotImplementedException("STUBTODO"); }
        public virtual void AddRecord(CalroVex.InstrumentSupport.IMercuryRecord record) { throw new NotImplementedException("STUBTODO"); }
        protected virtual CalroVex.MercuryCommonTestService.ITest CreateEmptyTestForDeserializing() { throw new NotImplementedException("STUBTODO"); }
        protected virtual MercuryPrintHelper GetPrintHelper() { throw new NotImplementedException("STUBTODO"); }
    }

    public class ResultsFileMercuryCalAnalysis : CalroVex.CommonComponents.ResultsHandler.ResultsFile
    {
    }

    public abstract class TriosMercuryCommonInstrument
    {
        protected TriosMercuryCommonInstrument(CalroVex.Sys.IUIHandler uiHandler, CalroVex.Sys.INST_ACCESS instAccess)
        {
        }

        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards { get; }
        public abstract CalroVex.InstrumentSupport.IMercuryInstrument TheMercuryInstrument { get; }
        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> TemperatureStandardsList { get; set; }
        public abstract CalroVex.InstrumentSupport.IInstrumentItem ProcedurePreamble { get; }
        public abstract CalroVex.InstrumentSupport.IInstrumentItem ProcedureEpilogue { get; }
        public abstract Dictionary<int, string> ExtraSignalList(bool modulated);
        public abstract List<int> AllKnownSignals();
        public abstract List<CalroVex.InstrumentSupport.MercuryTemperatureKCellStandard> GetTemperatureStandardTable();
        public abstract List<CalroVex.InstrumentSupport.MercuryHeatCpStandard> GetHeatCpStandards();
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryProcedureType, string>> GetTestList(CalroVex.InstrumentSupport.MercuryTestMode testMode, CalroVex.MercuryCommonApplicationService.ApplicationUserLevel userLevel = CalroVex.MercuryCommonApplicationService.ApplicationUserLevel.Service);
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryTestMode, string>> GetModeList(CalroVex.MercuryCommonApplicationService.ApplicationUserLevel userLevel = CalroVex.MercuryCommonApplicationService.ApplicationUserLevel.Service);
        public abstract string GetTestTypeName(CalroVex.InstrumentSupport.MercuryProcedureType testType);
        public abstract List<KeyValuePair<CalroVex.InstrumentSupport.MercuryProcedureType, string>> GetTestList();
        public abstract List<int> GetUserLevelSignals(CalroVex.MercuryCommonApplicationService.ApplicationUserLevel userLevel);
        public abstract ResultsFileMercury CreateNewResultsFile();
        protected abstract CalroVex.CommonComponents.ResultsHandler.ResultsZone InitializeZone(CalroVex.InstrumentSupport.IMercuryProcedure procedure, CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile);
        protected abstract List<Guid> VariablesToHideFromUser { get; set; }
        public abstract int TriosInstrumentProtocolVersion { get; }
        public abstract List<CalroVex.InstrumentSupport.TrayAndPans.IThermalPan> GetDefaultTray();
        protected abstract CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface CreateAutoCalFromProcedureType(CalroVex.InstrumentSupport.MercuryProcedureType procedureType, Guid guid);
        protected abstract void ClearTestsSampleInfo(CalroVex.MercuryCommonTestService.ITest test);
        protected abstract CalroVex.InstrumentSupport.TrayAndPans.IThermalPan CreateThermalPan();
        public abstract CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType InstrumentType { get; }
        public abstract void ExecutionServiceError(Exception e);
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalroVex.InstrumentSupport.CalibrationTypes type);
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase ReadDerivedCalSummary(CalroVex.InstrumentSupport.CalibrationTypes type, System.IO.BinaryReader reader, CalroVex.MercuryCommonTestService.ITestService testService = null);
        protected abstract void LoadInInstrumentSpecificUserViews();
        public abstract CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase CreateSpecificCalSummary(CalroVex.InstrumentSupport.CalibrationTypes type, CalroVex.CommonComponents.ResultsHandler.ResultsFile analysisFile);

        protected virtual void ProcessRecord(CalroVex.InstrumentSupport.IMercuryRecord r, CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile = null, bool backupPoint = true)
        {
            throw new NotImplementedException("STUBTODO");
        }

        protected virtual void PopulateResultsHeader(CalroVex.CommonComponents.ResultsHandler.ResultsFile resultsFile, CalroVex.InstrumentSupport.IInstrumentItem procedure)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual bool ContinueSequence(CalroVex.MercuryCommonTestService.ITest test)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual void Connected(CalroVex.InstrumentSupport.InstrumentConnectionState state)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual void TheHistoryService_HistoryEvent(CalroVex.MercuryCommonHistoryService.Actions action, List<CalroVex.MercuryCommonHistoryService.Record> records)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual bool HandlesToolWindow(string key)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual CalroVex.Utils.IDockCntrl CreateToolWindow(string key)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual bool HandleCmd(CalroVex.Utils.MenuItemWrapper mi)
        {
            throw new NotImplementedException("STUBTODO");
        }

        public virtual bool TweakMenuItem(CalroVex.Utils.MenuItemWrapper mi)
        {
            throw new NotImplementedException("STUBTODO");
        }
    }
}
