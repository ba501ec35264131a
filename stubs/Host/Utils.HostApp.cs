// Stand-in for the suite's host application (the desktop program that loads the plug-in; not in this repository):
// the application object, its document manager and its results documents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils.Interfaces;

namespace CalroVex.Utils
{
    /// <summary>The host application (also the plug-in's UI handler): shows documents, keeps the variables handler and the tool windows. It has no window; the user interface's calls run inline on the caller's thread.</summary>
    public class HostApp : MainApp, IDocViewApp, IVariablesApp, IToolWindowHost, CalroVex.Sys.IUIHandler
    {
        /// <summary>Notification id of a file that could not be loaded.</summary>
        public const ushort FileNotLoadedMessageId = 10001;

        /// <summary>Creates the application with no documents open.</summary>
        public HostApp()
        {
            DocumentManager = new HostDocumentManager(this);
        }

        /// <summary>The instrument the application runs; documents opened belong to it (null when none).</summary>
        public object Instrument { get; set; }

        /// <summary>The level of the user logged in (User until set).</summary>
        public override ApplicationUserLevel UserLevel { get; set; }

        /// <summary>The main window: none.</summary>
        public override IWin32Window MainForm
        {
            get { return null; }
        }

        /// <summary>Always false: every caller may use the user interface directly.</summary>
        public override bool InvokeRequiredForUI
        {
            get { return false; }
        }

        /// <summary>Runs the method inline.</summary>
        public override void InvokeForUI(Delegate method)
        {
            method.DynamicInvoke();
        }

        /// <summary>The manager of the open documents.</summary>
        public HostDocumentManager DocumentManager { get; }

        IDocumentManager IDocViewApp.DocumentManager
        {
            get { return DocumentManager; }
        }

        /// <summary>The context (page) shown ("" until set).</summary>
        public string CurrentContext { get; set; } = string.Empty;

        /// <summary>The variables handler.</summary>
        public VariablesHandler VariablesHandler { get; } = new VariablesHandler();

        /// <summary>The keys of the tool windows toggled, oldest first.</summary>
        public List<string> ToolWindowToggles { get; } = new List<string>();

        /// <summary>Loads a results file (written by ResultsFile.Save) and opens it as a document of the application's instrument. Throws when the file cannot be loaded.</summary>
        public IAppDoc LoadFileSynchronous(DocumentType type, string fileName)
        {
            return DocumentManager.Open(fileName);
        }

        /// <summary>Loads results files as documents, in the order of the names. A file that cannot be loaded is reported as an error notification and left out.</summary>
        public List<IAppDoc> LoadFilesSynchronous(DocumentType type, string[] fileNames)
        {
            var docs = new List<IAppDoc>();
            foreach (var fileName in fileNames)
            {
                try
                {
                    docs.Add(LoadFileSynchronous(type, fileName));
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, FileNotLoadedMessageId, "Could not load " + fileName, e);
                }
            }
            return docs;
        }

        /// <summary>Imports tab-separated columns (first line: VariableLabel of each, then a line a point) into one zone of the instrument's import file, and opens it. InvalidDataException for a variable the instrument does not allow.</summary>
        public ResultsFile ImportDataFile(string fileName)
        {
            var importer = (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDataImportSupport)Instrument;
            var lines = System.IO.File.ReadAllLines(fileName);
            var variables = new List<Guid>();
            foreach (var header in lines[0].Split('\t'))
            {
                var id = importer.AllowedVariablesForImport.Find(v => VariableLabel(v) == header);
                if (id == Guid.Empty)
                {
                    throw new System.IO.InvalidDataException("Column '" + header + "' is not a variable the instrument imports");
                }
                variables.Add(id);
            }

            var file = importer.CreateResultsFileForImport();
            var zone = file.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Custom);
            variables.ForEach(zone.Matrix.AddVariable);
            for (int line = 1; line < lines.Length; line++)
            {
                zone.Matrix.AddPoint();
                var values = lines[line].Split('\t');
                for (int column = 0; column < variables.Count; column++)
                {
                    zone.Matrix.SetValue(variables[column], line - 1, double.Parse(values[column], System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            importer.SetProcedureAndRampTypeForImport(zone, variables);
            DocumentManager.Open(file);
            return file;
        }

        /// <summary>A variable's import header: "Name (units)", or the name when it has none.</summary>
        public static string VariableLabel(Guid id)
        {
            var variable = VariablesManager.Instance.FindVariable(id);
            return variable.Units.Length == 0 ? variable.Name : variable.Name + " (" + variable.Units + ")";
        }

        /// <summary>The documents selected.</summary>
        public List<IAppDoc> GetSelectedDocuments()
        {
            return DocumentManager.GetSelectedDocuments();
        }

        /// <summary>Records that the tool window with the key was toggled.</summary>
        public void ToggleToolWindowViewState(string key)
        {
            ToolWindowToggles.Add(key);
        }
    }

    /// <summary>The host's document manager: the open documents and the selected ones.</summary>
    public class HostDocumentManager : IDocumentManager
    {
        private readonly HostApp _app;

        /// <summary>Creates the manager of the application's documents.</summary>
        public HostDocumentManager(HostApp app)
        {
            _app = app;
        }

        /// <summary>The open documents, in the order opened.</summary>
        public List<IAppDoc> Documents { get; } = new List<IAppDoc>();

        /// <summary>The selected documents.</summary>
        public List<IAppDoc> SelectedDocuments { get; } = new List<IAppDoc>();

        /// <summary>Opens a results file as a document of the application's instrument.</summary>
        /// <returns>the document opened</returns>
        public ResultsDoc Open(ResultsFile results)
        {
            var doc = new ResultsDoc(results, _app.Instrument);
            Documents.Add(doc);
            return doc;
        }

        /// <summary>Loads a results file as a document of the application's instrument: the document is made before the file's sections are read, as the suite opens files.</summary>
        public ResultsDoc Open(string path)
        {
            ResultsDoc doc = null;
            ResultsFile.Load(path, results => doc = new ResultsDoc(results, _app.Instrument));
            Documents.Add(doc);
            SelectedDocuments.Add(doc);
            return doc;
        }

        /// <summary>Saves a results file, first opening it as a document when it is none.</summary>
        public void Save(ResultsFile results, string path)
        {
            if (results.Doc == null)
            {
                Open(results);
            }
            results.Save(path);
        }

        /// <summary>A copy of the selected documents.</summary>
        public List<IAppDoc> GetSelectedDocuments()
        {
            return new List<IAppDoc>(SelectedDocuments);
        }

        /// <summary>Runs the analysis registered for the type ("Type" or "Type#CommitApply") on the documents: CanTransform, Transform, then each analysis file is saved beside the base file under the name it proposes and opened; with CommitApply its summaries' calibrations go to the instrument's controller. No document when refused.</summary>
        public IList<IAppDoc> Transform(IList<IAppDoc> docs, string type)
        {
            var parts = type.Split('#');
            var transformation = CalroVex.CommonComponents.Analysis.AnalysisManager.Instance.GetTransformation(parts[0]) as CalroVex.Mercury.General.Transformations.MercuryTransformationBase;
            var files = docs.Select(doc => ((IResultsDoc)doc).Results).ToList();
            var opened = new List<IAppDoc>();
            int baseFileIndex;
            if (transformation == null || !transformation.CanTransform(files))
            {
                return opened;
            }

            foreach (var file in transformation.Transform(files, out baseFileIndex) ?? new List<ResultsFile>())
            {
                var basePath = files[baseFileIndex].FullFileName;
                Save(file, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(basePath), file.FullFileName.Replace("[override]", "") + System.IO.Path.GetExtension(basePath)));
                opened.Add(file.Doc);
                var summaries = (file as CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis)?.AnalysisSummaries;
                if (parts.Length > 1 && parts[1] == "CommitApply" && summaries != null)
                {
                    var cortex = (CalroVex.InstrumentMercurySdt.Nodes.SDTCortexNode)((CalroVex.Mercury.General.TriosMercuryCommonInstrument)_app.Instrument).TheMercuryInstrument.Cortex;
                    summaries.Where(summary => summary.InstrumentResponse != null).ToList().ForEach(summary => cortex.ApplyCalibration(summary.InstrumentResponse));
                }
            }
            return opened;
        }
    }

    /// <summary>A results document: a results file open in the application, with the instrument it belongs to.</summary>
    public class ResultsDoc : IAppDoc, IResultsDoc, IResults
    {
        /// <summary>Wraps the results file and makes this document the file's document.</summary>
        /// <param name="results">the results file</param>
        /// <param name="instrument">the instrument the document belongs to (may be null)</param>
        public ResultsDoc(ResultsFile results, object instrument)
        {
            Results = results;
            Instrument = instrument;
            results.Doc = this;
        }

        /// <summary>The results file.</summary>
        public ResultsFile Results { get; }

        /// <summary>The instrument the document belongs to.</summary>
        public object Instrument { get; }
    }
}
