// Stand-in for the suite's CalroVex.Mercury.General.AutoCalClasses library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.General.AutoCalClasses
{
    /// <summary>An automatic calibration: a sequence of tests that share one calibration Guid, whose results are analysed together once the last of them has run.</summary>
    public interface IAutoCalInterface
    {
        /// <summary>The Guid the sequence's tests carry.</summary>
        Guid Guid { get; }

        /// <summary>Takes in a finished test of the sequence; true when the queue goes on.</summary>
        bool ContinueSequence(CalroVex.MercuryCommonTestService.ITest test);
    }

    /// <summary>The base of the automatic calibrations. It collects the results file of each finished test of its sequence and, once the last test is in, validates and calibrates.</summary>
    public abstract class AutoCal : CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface
    {
        private readonly CalroVex.MercuryCommonExecutionService.IExecutionService _executionService;

        /// <summary>Creates the auto-calibration of a sequence.</summary>
        /// <param name="instrument">the instrument calibrated</param>
        /// <param name="executionService">the execution service running the sequence</param>
        /// <param name="guid">the Guid the sequence's tests carry</param>
        /// <param name="logger">the debug log (may be null)</param>
        protected AutoCal(CalroVex.InstrumentSupport.IMercuryInstrument instrument, CalroVex.MercuryCommonExecutionService.IExecutionService executionService, Guid guid, CalroVex.MercuryCommonNotificationService.INotificationService logger = null)
        {
            Instrument = instrument;
            _executionService = executionService;
            Guid = guid;
            Logger = logger;
        }

        /// <summary>The instrument calibrated.</summary>
        protected CalroVex.InstrumentSupport.IMercuryInstrument Instrument { get; }

        /// <summary>The debug log (may be null).</summary>
        protected CalroVex.MercuryCommonNotificationService.INotificationService Logger { get; }

        /// <summary>The Guid the sequence's tests carry.</summary>
        public Guid Guid { get; }

        /// <summary>The results files of the sequence's finished tests, in the order they ran.</summary>
        public List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> ResultsFiles { get; } = new List<CalroVex.CommonComponents.ResultsHandler.ResultsFile>();

        /// <summary>Makes the calibration from the collected results files.</summary>
        public abstract void DoCalibration();

        /// <summary>True when the collected results files may be calibrated from.</summary>
        public abstract bool DoValidation();

        /// <summary>Takes in a finished test: its results file (loaded through the host from the test's AbsoluteFilePath) joins ResultsFiles. The test is the last of the sequence when the execution service's CurrentTest, which the run sets to the next test before asking, is null, is this test, or carries another Guid; then DoValidation runs and, when it passes, DoCalibration. The queue always goes on (true).</summary>
        public virtual bool ContinueSequence(CalroVex.MercuryCommonTestService.ITest test)
        {
            var resultsFile = LoadResultsFile(test.AbsoluteFilePath);
            if (resultsFile != null)
            {
                ResultsFiles.Add(resultsFile);
            }
            else if (Logger != null)
            {
                Logger.LogDebugMessage("Auto calibration: no results file at \"" + test.AbsoluteFilePath + "\"", false, null);
            }

            var next = _executionService.CurrentTest;
            var isLastRun = next == null || ReferenceEquals(next, test) || next.AutoCalibrationGuid != Guid;
            if (isLastRun && DoValidation())
            {
                DoCalibration();
            }

            return true;
        }

        private static CalroVex.CommonComponents.ResultsHandler.ResultsFile LoadResultsFile(string path)
        {
            var app = CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp;
            if (string.IsNullOrEmpty(path) || app == null)
            {
                return null;
            }

            var doc = app.LoadFileSynchronous(CalroVex.Utils.DocumentType.RESULTS, path) as CalroVex.CommonComponents.ResultsHandler.IResultsDoc;
            return doc == null ? null : doc.Results;
        }
    }

    /// <summary>The auto-calibration of tests that belong to none: every test lets the queue go on.</summary>
    public class EmptyAutoCal : CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface
    {
        /// <summary>Creates the empty auto-calibration.</summary>
        /// <param name="executionService">the execution service running the queue</param>
        /// <param name="guid">the Guid the tests carry</param>
        public EmptyAutoCal(CalroVex.MercuryCommonExecutionService.IExecutionService executionService, Guid guid)
        {
            Guid = guid;
        }

        /// <summary>The Guid the tests carry.</summary>
        public Guid Guid { get; }

        /// <summary>Always true: the queue goes on.</summary>
        public bool ContinueSequence(CalroVex.MercuryCommonTestService.ITest test)
        {
            return true;
        }
    }
}
