/*
 * Connects the SDT instrument to the generic Mercury layer and the surrounding TRIOS application.
 * It holds the built-in heat-capacity and temperature calibration standards, and it loads or saves
 * the heat-capacity standards as a binary file under the all-users instrument path. It maps
 * procedure and calibration types to results zones, auto-calibration sequencers and calibration
 * summaries. It routes history actions, ribbon commands and the real-time tool window, and it
 * keeps the test service's tray in step with the transducer's tare items. Most of this work is
 * delegated to TheMercuryInstrument, which is created on first read, and to the shared test,
 * execution and notification services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using CalroVex.WpfUtils;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Notification;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypes;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.Commands;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercurySdt.ProcedureClasses;
using CalroVex.InstrumentConstants;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Sys;
using CalroVex.TAResourcesXAML;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.Utils;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.InstrumentTriosMercurySDT.AutoCalClasses;
using CalroVex.Mercury.GeneralUI.UserViews;
using CalroVex.InstrumentConstants.ProcedureTypes;
using CalroVex.ThermalResources;
using CalroVex.CommonComponents.Analysis.MercuryDataTransforms;
using CalroVex.MercuryCommonCalibrationService;
using CommonServiceLocator;
using Unity.Lifetime;
using Prism.Regions;
using Prism.Unity;
using CalroVex.CommonComponents.ResultsHandler.Zone;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// The class that represents the instrument and is the glue between
    /// the generic Mercury common model and the top-level TRIOS model in
    /// the application
    /// </summary>
    public class TriosMercurySdtInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport
    {
        /// <summary>
        /// Built-in heat-capacity standards, used when no saved standards file can be read. This is
        /// an instance field, so every instrument object gets its own list. Sapphire takes its
        /// points from GetCpValuesSapphire. Polystyrene uses the literal table below, whose keys
        /// are spaced 2.75 apart from -200 to 72.25. The two float arguments after each name are
        /// passed to the constructor as they stand.
        /// </summary>
        public List<MercuryHeatCpStandard> DefaultHeatCpStandards = new List<MercuryHeatCpStandard>()
        {
            new MercuryHeatCpStandard(DefaultStandardsEnum.Sapphire, ThermalResources.Properties.Resources.Sapphire, 1500f, 25f, GetCpValuesSapphire()),
            new MercuryHeatCpStandard(DefaultStandardsEnum.Polystyrene, ThermalResources.Properties.Resources.Polystyrene, 1500f, -25f,
                new Dictionary<float, float>
                {
                    { -200f, 0.3659f }, { -197.25f, 0.3759f }, { -194.5f, 0.3857f }, { -191.75f, 0.3954f }, { -189, 0.405f }, { -186.25f, 0.4144f }, { -183.5f, 0.4238f }, { -180.75f, 0.433f }, { -178, 0.4421f }, { -175.25f, 0.4512f }, { -172.5f, 0.4602f }, { -169.75f, 0.469f }, { -167, 0.4779f }, { -164.25f, 0.4867f }, { -161.5f, 0.4959f }, { -158.75f, 0.5052f }, { -156, 0.5145f }, { -153.25f, 0.5238f }, { -150.5f, 0.5328f }, { -147.75f, 0.5417f }, { -145, 0.5503f }, { -142.25f, 0.5592f }, { -139.5f, 0.5684f }, { -136.75f, 0.5776f }, { -134, 0.587f }, { -131.25f, 0.5964f }, { -128.5f, 0.6058f }, { -125.75f, 0.6152f }, { -123, 0.6247f }, { -120.25f, 0.6343f }, { -117.5f, 0.6439f }, { -114.75f, 0.6536f }, { -112, 0.6633f }, { -109.25f, 0.6731f }, { -106.5f, 0.683f }, { -103.75f, 0.6929f }, { -101, 0.7029f }, { -98.25f, 0.7129f }, { -95.5f, 0.7231f }, { -92.75f, 0.7333f }, { -90, 0.7436f }, { -87.25f, 0.7539f }, { -84.5f, 0.7643f }, { -81.75f, 0.7748f }, { -79, 0.7854f }, { -76.25f, 0.7961f }, { -73.5f, 0.8068f }, { -70.75f, 0.8175f }, { -68, 0.8284f }, { -65.25f, 0.8392f }, { -62.5f, 0.8502f }, { -59.75f, 0.8613f }, { -57, 0.8724f }, { -54.25f, 0.8836f }, { -51.5f, 0.8949f }, { -48.75f, 0.9061f }, { -46, 0.9175f }, { -43.25f, 0.9289f }, { -40.5f, 0.9405f }, { -37.75f, 0.952f }, { -35, 0.9638f }, { -32.25f, 0.9755f }, { -29.5f, 0.987f }, { -26.75f, 0.9987f }, { -24, 1.0103f }, { -21.25f, 1.022f }, { -18.5f, 1.0339f }, { -15.75f, 1.0458f }, { -13, 1.0578f }, { -10.25f, 1.0697f }, { -7.5f, 1.0815f }, { -4.75f, 1.0934f }, { -2, 1.1053f },
                    { 0.75f, 1.1171f }, { 3.5f, 1.129f }, { 6.25f, 1.1409f }, { 9, 1.1529f }, { 11.75f, 1.1651f }, { 14.5f, 1.1773f }, { 17.25f, 1.1895f }, { 20, 1.2016f }, { 22.75f, 1.2138f }, { 25.5f, 1.2259f }, { 28.25f, 1.238f }, { 31, 1.2501f }, { 33.75f, 1.2623f }, { 36.5f, 1.2745f }, { 39.25f, 1.2868f }, { 42, 1.2991f }, { 44.75f, 1.3117f }, { 47.5f, 1.324f }, { 50.25f, 1.3362f }, { 53, 1.3484f }, { 55.75f, 1.3604f }, { 58.5f, 1.3727f }, { 61.25f, 1.3851f }, { 64, 1.3975f },
                    { 66.75f, 1.41f }, { 69.5f, 1.4224f }, { 72.25f, 1.4348f }
                })
        };

        /// <summary>
        /// Runs once per process, before the type is first used. It makes sure the common thermal
        /// variables are loaded and only then registers seven SDT-specific transformations with the
        /// shared AnalysisManager, so each transformation is registered once no matter how many
        /// instruments are constructed.
        /// </summary>
        static TriosMercurySdtInstrument()
        {
            // Loading the variables first means they are in place before any transformation is
            // registered below.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();

            AnalysisManager.Instance.RegisterTransformation(new SdtMercuryHeatFlowCalTransformation());
            
            AnalysisManager.Instance.RegisterTransformation(new SdtMercuryWeightCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new SdtMercuryBaselineCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new MercuryTempCalSetTransformationSdt());
            AnalysisManager.Instance.RegisterTransformation(new SdtMercuryHeatCapCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new HeatCapacityThreeRunsTransformation());
            AnalysisManager.Instance.RegisterTransformation(new AddTGATemperatureTransformation());            
        }

        /// <summary>
        /// Replaces the process-wide bootstrapper with one bound to this instance, so the most
        /// recently constructed SDT instrument owns it. If filling the signal-to-variable
        /// dictionary throws, the exception is swallowed and construction still completes.
        /// </summary>
        public TriosMercurySdtInstrument(IUIHandler uiHandler, INST_ACCESS instAccess) : base(uiHandler, instAccess)
        {
            CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper = new CalroVex.MercurySdtBootstrapper.Bootstrapper(this);

            try
            {
                SdtSignalToVariableDictionary.PopulateSignalToVariableDictionary();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cache behind HeatCpStandardsList. It stays null until something is assigned, which
        /// happens through the setter or after a successful file load.
        /// </summary>
        private List<MercuryHeatCpStandard> _heatCpStandardList;
        /// <summary>
        /// The real-time tool window, created lazily by CreateToolWindow and then reused.
        /// </summary>
        private MercuryRealTimePanel _panel;
        /// <summary>
        /// Cache behind TemperatureStandardsList. While it is null, the getter asks
        /// GetTemperatureStandardsList for a list.
        /// </summary>
        private List<MercuryTemperatureKCellStandard> _temperatureStandardList;

        /// <summary>
        /// The default melting-point temperature standards, each built with a name and two float
        /// values. DefaultTemperatureKCellStandards lists these before the Curie-point standards.
        /// </summary>
        private List<MercuryTemperatureKCellStandard> _defaultTemperatureKCellStandards =
            new List<MercuryTemperatureKCellStandard>()
            {
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, ThermalResources.Properties.Resources.Indium, 156.60f, 28.71f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Tin, ThermalResources.Properties.Resources.Tin, 231.93f, 60.42f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Lead, ThermalResources.Properties.Resources.Lead, 327.46f, 23.08f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Zinc, ThermalResources.Properties.Resources.Zinc, 419.53f, 108.7f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Aluminum, ThermalResources.Properties.Resources.Aluminum, 660.32f, 399.87f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Silver, ThermalResources.Properties.Resources.Silver, 961.78f, 104.57f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Gold, ThermalResources.Properties.Resources.Gold, 1064.18f, 64.58f),
                new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Copper, ThermalResources.Properties.Resources.Copper, 1084.62f, 203.47f)
            };

        /// <summary>
        /// Builds a fresh list on every read, so a caller that edits the result does not change the
        /// defaults. The list holds the 8 melting-point standards followed by the 6 Curie-point
        /// standards, 14 entries in all.
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
        {
            get
            {
                var list = new List<MercuryTemperatureKCellStandard>();
                list.AddRange(_defaultTemperatureKCellStandards);
                list.AddRange(_defaultTempCalCuries);
                return list;
            }
        }

        /// <summary>
        /// The Curie-point defaults. Each one is built with a single float value and the flag set
        /// to true. InitializeZone later reads that flag as IsCurie to choose the ramp type.
        /// </summary>
        private readonly List<MercuryTemperatureKCellStandard> _defaultTempCalCuries = new List<MercuryTemperatureKCellStandard>()
        {
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Alumel, ThermalResources.Properties.Resources.Alumel, 152.6f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, ThermalResources.Properties.Resources.Nickel, 358.2f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni83Co17, ThermalResources.Properties.Resources.Ni83Co17, 554.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni63Co37, ThermalResources.Properties.Resources.Ni63Co37, 746.4f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Ni37Co63, ThermalResources.Properties.Resources.Ni37Co63, 930.8f, true),
            new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Cobalt, ThermalResources.Properties.Resources.Cobalt, 1116f, true)
        };

        /// <summary>
        /// Builds the sapphire table by calling ThermalUtils.CalculateSdtHeatCapacity at 79 points
        /// in three bands of different spacing. Every key is distinct, so Dictionary.Add never
        /// throws here.
        /// </summary>
        private static Dictionary<float, float> GetCpValuesSapphire()
        {
            var calcMap = new Dictionary<float, float>();

            // First band: 43 points 10 apart, from 6.85 (i = 0) to 426.85 (i = 42).
            for (var i = 0; i < 43; i++)
            {
                var t = 6.85f + i * 10;
                calcMap.Add(t, (float)ThermalUtils.CalculateSdtHeatCapacity(t));
            }

            // Second band: 25 points 20 apart, from 446 to 926 (446 + 24 × 20).
            for (var i = 0; i < 25; i++)
            {
                var t = 446f + i * 20;
                calcMap.Add(t, (float)ThermalUtils.CalculateSdtHeatCapacity(t));
            }

            // Third band: 11 points 50 apart, from 976 to 1476 (976 + 10 × 50). The int result is
            // widened to a float key.
            for (var i = 0; i < 11; i++)
            {
                var t = 976 + i * 50;
                calcMap.Add(t, (float)ThermalUtils.CalculateSdtHeatCapacity(t));
            }

            return calcMap;
        }

        /// <summary>
        /// File name of the saved heat-capacity standards, stored under AllUsersInstrumentPath\Misc
        /// by the load and save methods.
        /// </summary>
        private const string HeatCapacityFileName = "HeatCpStandards.std";
        /// <summary>
        /// Last direction the furnace was moving when a ribbon press stopped it. When the furnace
        /// is in motion but reports neither direction, HandleCmd uses this to pick the reverse.
        /// Until it is first set, it holds the enum's default value.
        /// </summary>
        private MercuryMotionState _lastMotionState;

        //
        // The following space contains all of the methods that must be implemented to satisfy the IMercuryFunctions interface
        // and other methods across the instrument interfaces
        //

        //
        // IMercuryInstrument methods

        public override IMercuryInstrument TheMercuryInstrument
        {
            // Creates the SDTInstrument lazily on first read and returns that same object on every
            // later read. Syslog is initialized and a MercuryLogger is attached only at creation.
            // CreateAutoCalFromProcedureType passes the backing field rather than this property,
            // so it relies on this getter having already run.
            get
            {
                if (_theMercuryInstrument == null) // we do not want to create another instrument, so lets be a Singleton
                {
                    _theMercuryInstrument = new SDTInstrument();

                    // Setup instrument logging 
                    InitializeSyslog();

                    _theMercuryInstrument.Log = new MercuryLogger();
                }
                return _theMercuryInstrument;
            }
        }

        /// <summary>
        /// List of current temperature standards loaded, or user modified
        /// </summary>
        public override List<MercuryTemperatureKCellStandard> TemperatureStandardsList
        {
            // A null cache does not make this getter store anything itself. It returns whatever
            // GetTemperatureStandardsList provides.
            get
            {
                if (_temperatureStandardList == null) // if its null, load or create the list
                    return GetTemperatureStandardsList();
                return _temperatureStandardList;
            }
            set
            {
                // The setter writes the list to the test service as well as to the cache, so both
                // see the same list object.
                _temperatureStandardList = value;
                TheTestService.TemperatureStandardList = value;
            }
        }

        /// <summary>
        /// List of current Cp Cal standards loaded, or user modified
        /// </summary>
        public List<MercuryHeatCpStandard> HeatCpStandardsList
        {
            // When the cache is null, GetHeatCpStandardsList either reads the file (and caches the
            // result through the setter) or returns a new copy of DefaultHeatCpStandards. In the
            // second case the cache stays null, so each read builds another copy.
            get
            {
                if (_heatCpStandardList == null) // if its null, load or create the list
                    return GetHeatCpStandardsList();
                return _heatCpStandardList;
            }
            set
            {
                // The test service gets the same list object, which keeps its heat-capacity
                // standards in step with the instrument's.
                _heatCpStandardList = value;
                TheTestService.HeatCpStandardsList = value;
            }
        }

        /// <summary>
        /// Open a result file that was previously loaded in the resume dialog
        /// </summary>
        /// <param name="filename">the results file you want opened</param>
        private void OpenResultsFileForResume(string filename)
        {
            // docViewApp is dereferenced without a type check, so MainApp.App must implement
            // IDocViewApp.
            var docViewApp = MainApp.App as IDocViewApp;
            var docMgr = docViewApp.DocumentManager;

            // When called from a non-UI thread, this re-invokes itself on the UI thread and
            // returns at once. The file is then loaded there, synchronously.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new MethodInvoker(delegate { OpenResultsFileForResume(filename); }));
                return;
            }
            try
            {
                // Only a results document is kept. If its results are not a ResultsFileMercury,
                // _resultsFile becomes null. Any load exception is swallowed, leaving _resultsFile
                // unchanged.
                var doc = (MainApp.App is IDocViewApp) ? (MainApp.App as IDocViewApp).LoadFileSynchronous(DocumentType.RESULTS, filename) : null;
                if (doc is IResultsDoc)
                {
                    _resultsFile = (doc as IResultsDoc).Results as ResultsFileMercury;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns object for writing to usb key
        /// </summary>
        /// <returns>object that can write to usb</returns>
        public override IInstrumentItem ProcedurePreamble
        {
            // Returns the shared _procedurePreamble item held by the base class.
            get { return _procedurePreamble; }
        }

        /// <summary>
        /// Contains fields for creating Procedure file when running from external editor
        /// </summary>
        /// <returns>object that returns own type</returns>
        public override IInstrumentItem ProcedureEpilogue
        {
            get { return _procedurePreamble; }
        }

        /// <summary>
        /// Builds the map of extra selectable signals, from signal id to display text. Users at or
        /// below ApplicationUserLevel.User (by enum order) get every SdtSignalIds value that the
        /// signals service knows, named by the enum. Higher levels get the Cortex extended signals,
        /// plus extra TGA lists in single-sample mode. Those are keyed and named by the integer id,
        /// with duplicates dropped.
        /// </summary>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            var retList = new Dictionary<int, string>();

            if (TheApplicationService.UserLevel <= ApplicationUserLevel.User)
            {
                // NoSignal and SDTHeatCapacity are never offered in this branch. Ids the signals
                // service does not list for this instrument type are left out as well.
                foreach (SdtSignalIds signalId in Enum.GetValues(typeof(SdtSignalIds)))
                {
                    if (signalId == SdtSignalIds.NoSignal || signalId == SdtSignalIds.SDTHeatCapacity)
                        continue;

                    if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, (int)signalId))
                    {
                        retList.Add((int)signalId, signalId.ToString());
                    }
                }

                return retList;
            }

            // The Cortex must implement ICortexSignalSelection and must be an SDTCortexNode. Both
            // are cast without checks.
            var baseList = new List<int>((TheMercuryInstrument.Cortex as ICortexSignalSelection).GetExtendedSignals());
            var testType = TheTestService.Current.TestType;

            // The extra lists are added only in single-sample mode, and only when the current
            // procedure has at least one TGAGeneric segment. A test type of None satisfies both
            // conditions below, so it gets both lists.
            if (((SDTCortexNode)TheMercuryInstrument.Cortex).SamplingMode == SampleModeEnum.SingleSample)
            {
                //DSCModulated and Single Sample
                if (testType == CalroVex.InstrumentSupport.MercuryProcedureType.StepAhead_StepAheadHighRes ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.Ramp_RampHighRes ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.StdOpt_StdOptHighRes ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.None)
                {
                    // Non-modulated high-res test types, or None, add the extended single-sample
                    // TGA list.
                    if (TheTestService.Current.Procedure.Segments.Any(x => x.Type == SegmentType.TGAGeneric))
                    {
                        baseList.AddRange(SdtSignalLists.ExtendedSingleSampleMTGAList);
                    }

                }
                // Modulated test types, or None, add the modulated DSC extended list.
                if (testType == CalroVex.InstrumentSupport.MercuryProcedureType.StepAhead_StepAheadHighResModulated ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.Ramp_RampHighResModulated ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.StdOpt_StdOptHighResModulated ||
                    testType == CalroVex.InstrumentSupport.MercuryProcedureType.None)
                {
                    if (TheTestService.Current.Procedure.Segments.Any(x => x.Type == SegmentType.TGAGeneric))
                    {
                        baseList.AddRange(SdtSignalLists.ModulatedDSCExtendedList);
                    }
                }
            }

            // The list can repeat ids, for example when an extended signal also appears in an
            // added list. The ContainsKey check keeps only the first, so Dictionary.Add never sees
            // a duplicate key. The display text here is the number itself, for example "42".
            foreach (var sigValue in baseList)
            {
                if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, sigValue) &&
                    !retList.ContainsKey(sigValue))
                {
                    retList.Add(sigValue, sigValue.ToString());
                }
            }

            return retList;
        }

        /// <summary>
        /// List of all signals defined in signals.xml
        /// </summary>
        /// <returns>list of int</returns>
        public override List<int> AllKnownSignals()
        {
            // Returns every signal id the signals service holds for this instrument type.
            return _theSignalsService.Keys(TheMercuryInstrument.GetInstrumentType).ToList();
        }

        /// <summary>
        /// Returns temperature standard list from cache or loads and creates a new list if thats not
        /// an option.
        /// </summary>
        /// <returns>Temperature Standard List</returns>
        public override List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
        {
            // Goes through the cached property, so it follows the same load-or-default rules.
            return TemperatureStandardsList;
        }

        /// <summary>
        /// Gets lists Cp standards the current temp or loads/creates a new list if necessary
        /// </summary>
        /// <returns>Heat Cp Standards</returns>
        public override List<MercuryHeatCpStandard> GetHeatCpStandards()
        {
            // Goes through HeatCpStandardsList, so a missing or unreadable file yields a copy of
            // the defaults.
            return HeatCpStandardsList;
        }

        /// <summary>
        /// Gets all the test types and names in a filtered list based on current instrument serialized data
        /// </summary>
        /// <param name="testMode">mode that we want to filter on</param>
        /// <param name="userLevel">user level</param>
        /// <returns>filtered mode list</returns>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.Service)
        {
            // MercuryTestMode.None means no mode is chosen. In that case, an SDT that is not in
            // single-sample mode is filtered as SimulReg. Every other case filters by the given
            // mode.
            if (testMode == MercuryTestMode.None)
            {
                if (((ISDTCortex)TheMercuryInstrument.Cortex).SamplingMode != SampleModeEnum.SingleSample)
                {
                    return SdtTestTypes.GetFilteredList(MercuryTestMode.SimulReg, userLevel);
                }
                return SdtTestTypes.GetFilteredList(testMode, userLevel);
            }

            return SdtTestTypes.GetFilteredList(testMode, userLevel);
        }

        /// <summary>
        /// Gets procedure types for sdt
        /// </summary>
        /// <param name="userLevel">userlevel</param>
        /// <returns>list of key value pairs for procedures with string names</returns>
        public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.Service)
        {
            // The available test modes are filtered by user level in SdtTestModes.
            return SdtTestModes.GetModeList(userLevel);
        }

        /// <summary>
        /// Name from a procedure type for UI purposes
        /// </summary>
        /// <param name="testType">procedure type</param>
        /// <returns>user viewable string</returns>
        public override string GetTestTypeName(MercuryProcedureType testType)
        {
            // Display name for a test type, taken from SdtTestTypes.
            return SdtTestTypes.GetName(testType);
        }

        /// <summary>
        /// Gets the complete list of tests for this instrument
        /// </summary>
        /// <returns></returns>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            // Unlike the mode-based overload, this one filters by the application's current user
            // level. In single-sample mode it returns every type with no user-level filter at all.
            if (((ISDTCortex)TheMercuryInstrument.Cortex).SamplingMode != SampleModeEnum.SingleSample)
            {
                return SdtTestTypes.GetFilteredList(MercuryTestMode.SimulReg, TheApplicationService.UserLevel);
            }
            else
            {
                return SdtTestTypes.GetAllTypes();
            }
        }

        /// <summary>
        /// Not used for SDT
        /// </summary>
        /// <param name="userLevel">user level filter</param>
        /// <returns>empty list</returns>
        public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel)
        {
            // Returns an empty list for every user level.
            return new List<int>();
        }

        //
        // End of IMercuryFunctions interface methods
        //

        //
        // TriosMercuryCommonInstrument methods

        /// <summary>
        /// Process the given record
        /// </summary>
        /// <param name="r">record</param>
        /// <param name="resultsFile">results file that was passed in during processing, may be null when processing progress records</param>
        /// <param name="backupPoint">this record is ok for a backup point</param>
        protected override void ProcessRecord(IMercuryRecord r, ResultsFile resultsFile = null, bool backupPoint = true)
        {
            // The base class processes every record first. Extra handling follows only for GET
            // records whose substatus is GetProcedure.
            base.ProcessRecord(r, resultsFile, backupPoint);

            switch (r.Tag)
            {
                // The tag is four characters long, including the trailing space.
                case "GET ":
                    {
                        var getRecord = r as MercuryGetRecord;

                        // The record is assumed to be a MercuryGetRecord. Any other type would
                        // make getRecord null and fail on this line.
                        if (getRecord.Substatus == (uint)SDTGenericActions.GetProcedure)
                        {
                            // The first 4 bytes of the record data are skipped, and the rest is
                            // parsed as an SDT set-procedure action using the protocol version
                            // stamped on the current results file. For example, 20 bytes of data
                            // give GetRange(4, 16). With fewer than 4 bytes, GetRange throws.
                            var thisResultsFile = this.Results as ResultsFileMercury;
                            ((IInstrumentItem)new SDTCmdSetProcedureAction()).FromBinary(
                                                                             getRecord.Data.GetRange(4, getRecord.Data.Count - 4),
                                                                             thisResultsFile.InstrumentProtocolVersion, out var exception);
                        }
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Creates a new ResultsFile with a Protocol version set
        /// </summary>
        /// <returns>A fresh Results file</returns>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            // Stamps the new file with the instrument's protocol and common-IDD versions.
            // ProcessRecord reads InstrumentProtocolVersion back from the current results when it
            // decodes a procedure.
            return new ResultsFileMercurySDT
            {
                InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
                InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
            };
        }

        /// <summary>
        /// Universal call to populate common items across results files
        /// </summary>
        /// <param name="resultsFile">Results file</param>
        /// <param name="procedure">procedure to base results on</param>
        protected override void PopulateResultsHeader(ResultsFile resultsFile, IInstrumentItem procedure)
        {
            // A null procedure leaves the header untouched, and the base class is not called
            // either.
            if (procedure == null)
                return;

            base.PopulateResultsHeader(resultsFile, procedure);

            // The results file must be a ResultsFileMercurySDT holding a SampleThermal sample. The
            // current test must implement ISdtTest. Neither condition is checked.
            var sample = (resultsFile as ResultsFileMercurySDT).Sample as SampleThermal;

            var test = (MercuryCommonTestService.ISdtTest)TheExecutionService.CurrentTest;

            sample.ReferencePanNumber = test.ReferencePanNumber;
            sample.SamplePanNumber = TheExecutionService.CurrentTest.SamplePanNumber;

            // Both calibrated masses are multiplied by 1e-6 before they are stored. For example,
            // 5000 is stored as 0.005.
            sample.SampleSize = test.SampleMassCal.DoubleValue * 1e-6;
            sample.ReferenceSize = test.ReferenceMassCal.DoubleValue * 1e-6;
        }

        /// <summary>
        /// Adds one zone to the results file for the procedure and sets its ramp type. Calibration
        /// procedures get an AutomatedCalibration zone with a calibration-specific ramp. Other
        /// types get a temperature-ramp, custom or environment zone. Most of these have fixed ramp
        /// codes.
        /// </summary>
        protected override ResultsZone
            InitializeZone(IMercuryProcedure procedure, ResultsFile resultsFile)
        {
            var procedureType = procedure.TemplateType;

            var calibrationTypes = new List<MercuryProcedureType>
            {
                MercuryProcedureType.AutoCalHighTempHeatFlow,
                MercuryProcedureType.AutoSDTTemperatureControlHigh,
                MercuryProcedureType.AutoSDTTemperatureControlLow,
                MercuryProcedureType.AutoCalLowTempHeatFlow,
                MercuryProcedureType.AutoBaseline,
                MercuryProcedureType.AutoHeatCap
            };

            ResultsZone theResultsZone = null;

            // A procedure marked IsCalibration whose template type is not one of the six listed
            // falls through to the default case below and throws.
            if (procedure.IsCalibration || calibrationTypes.Contains(procedure.TemplateType))
            {
                theResultsZone = resultsFile.AddZone(ProcedureType.AutomatedCalibration,
                    ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                    false, false);

                switch (procedureType)
                {
                    case MercuryProcedureType.AutoCalHighTempHeatFlow:
                        theResultsZone.RampType = RampType_Used.AutoSensitivityCalibration;
                        break;

                    case MercuryProcedureType.AutoSDTTemperatureControlHigh:
                        {
                            // The current test's Standard is assumed to be a
                            // MercuryTemperatureKCellStandard. Any other type makes the cast null,
                            // and reading IsCurie then throws.
                            if ((TheExecutionService.CurrentTest.Standard as MercuryTemperatureKCellStandard).IsCurie)
                            {
                                theResultsZone.RampType = RampType_Used.TempCalHiCurie;
                            }
                            else
                            {
                                theResultsZone.RampType = RampType_Used.TempCalHi;
                            }

                            break;
                        }
                    case MercuryProcedureType.AutoSDTTemperatureControlLow:
                        theResultsZone.RampType = RampType_Used.TempCalLow;
                        break;

                    case MercuryProcedureType.AutoCalLowTempHeatFlow:
                        theResultsZone.RampType = RampType_Used.AutoTRcalibration;
                        break;

                    case MercuryProcedureType.AutoBaseline:
                        theResultsZone.RampType = RampType_Used.Baseline;
                        break;

                    case MercuryProcedureType.AutoHeatCap:
                        theResultsZone.RampType = RampType_Used.CpCalibration;
                        break;

                    // An unexpected type throws only after the zone has already been added to the
                    // results file.
                    default:
                        throw new ArgumentException("UNEXPECTED MERCURYPROCEDURETYPE ENCOUNTERED IN INITIALIZEZONE.");                        
                }

                return theResultsZone;
            }

            switch (procedureType)
            {
                case MercuryProcedureType.AutoSDTTemperatureControl:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.TemperatureRampIsothermHold,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        // Curie standards get ramp code 101 and melting standards get 102. If a
                        // test exists but its standard is not a k-cell standard, the ramp type
                        // stays at whatever AddZone set. Ramp is used only when there is no
                        // current test.
                        var test = TheExecutionService.CurrentTest;
                        if (test != null)
                        {
                            if (test.Standard is MercuryTemperatureKCellStandard standard)
                            {
                                theResultsZone.RampType = standard.IsCurie ? 101 : 102;
                            }
                        }
                        else
                        {
                            theResultsZone.RampType = RampType_Used.Ramp;
                        }
                        break;
                    }
                case MercuryProcedureType.AutoSDTTemperatureControlParallel:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.TemperatureRampIsothermHold,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        // Parallel temperature calibration always gets ramp code 103.
                        theResultsZone.RampType = 103;
                        break;
                    }
                // The custom and modulated step or ramp types share a Custom zone with the plain
                // Ramp type. The remaining custom variants below each set a fixed code.
                case MercuryProcedureType.Custom:
                case MercuryProcedureType.StepAhead_StepAheadHighResModulated:
                case MercuryProcedureType.Ramp_RampHighResModulated:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Custom,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        theResultsZone.RampType = RampType_Used.Ramp;
                        break;
                    }
                case MercuryProcedureType.StdOpt_StdOptHighResModulated:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Custom,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        theResultsZone.RampType = 2;
                        break;
                    }
                case MercuryProcedureType.StdOpt_StdOptHighRes:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Custom,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        theResultsZone.RampType = 4;
                        break;
                    }
                case MercuryProcedureType.Ramp_RampHighRes:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Custom,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        theResultsZone.RampType = 5;
                        break;
                    }
                case MercuryProcedureType.StepAhead_StepAheadHighRes:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Custom,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);

                        theResultsZone.RampType = 3;
                        break;
                    }

                // Purge and Equilibrate get an Environment zone instead of a temperature-ramp
                // zone.
                case MercuryProcedureType.Purge:
                case MercuryProcedureType.Equilibrate:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.Environment,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);
                        theResultsZone.RampType = RampType_Used.Ramp;
                        break;
                    }
                // Any unlisted type gets a temperature-ramp zone with Ramp. Types at or above
                // SpecificHeatCapacityStepMethod_Calibration in enum order are also logged as
                // unknown.
                default:
                    {
                        theResultsZone = resultsFile.AddZone(ProcedureType.TemperatureRampIsothermHold,
                            ResultsFile.AddDefaultVariables.UseExisting, FromExperiment.UseFromCalroVexSettings,
                            false, false);
                        theResultsZone.RampType = RampType_Used.Ramp;

                        if (procedureType >= MercuryProcedureType.SpecificHeatCapacityStepMethod_Calibration)
                        {
                            TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + procedureType.ToString(), false, null);
                        }
                        break;
                    }
            }

            return theResultsZone;
        }

        protected override List<Guid> VariablesToHideFromUser
        {
            get { return _variablesToHideFromUser; }
            set { _variablesToHideFromUser = value; }
        }

        /// <summary>
        /// Starts empty, so no variables are hidden until something assigns the property.
        /// </summary>
        private List<Guid> _variablesToHideFromUser = new List<Guid>();

        //Test sequence stuff

        public override bool ContinueSequence(ITest test)
        {
            // The base class can end the sequence before any auto-calibration logic runs.
            if (!base.ContinueSequence(test))
            {
                return false;
            }

            // An empty guid always gets a fresh EmptyAutoCal. A guid that differs from the current
            // sequencer's creates a new one chosen by test type. A matching guid keeps the
            // existing sequencer, so its state carries over to the next test in the same
            // calibration run.
            if (test.AutoCalibrationGuid == Guid.Empty)
                _autoCal = new EmptyAutoCal(TheExecutionService, test.AutoCalibrationGuid);
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);

            // Whether the sequence goes on is decided by the chosen auto-calibration sequencer.
            return _autoCal.ContinueSequence(test);
        }

        //Triso SDT-specific information

        public override int TriosInstrumentProtocolVersion
        {
            // Fixed protocol value reported to TRIOS for this instrument.
            get { return 3; }
        }

        /// <summary>
        /// On going online, the tray is synced once from the transducer's tare items. A handler is
        /// then attached so that later changes to TareItems resync it.
        /// </summary>
        public override void Connected(InstrumentConnectionState state)
        {
            base.Connected(state);

            if (state == InstrumentConnectionState.OnLine)
            {
                // The handler is removed before it is added. Repeated online transitions therefore
                // leave one subscription instead of stacking handlers.
                UpdateTrayTareItems();

                (((SDTInstrument)TheMercuryInstrument).Transducer as INotifyPropertyChanged).PropertyChanged -=
                    TransducerOnPropertyChanged;
                (((SDTInstrument)TheMercuryInstrument).Transducer as INotifyPropertyChanged).PropertyChanged +=
                    TransducerOnPropertyChanged;
            }
        }

        private void TransducerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change to the TareItems property triggers a resync. Every other property
            // change is ignored.
            if (propertyChangedEventArgs.PropertyName == "TareItems")
            {
                UpdateTrayTareItems();
            }
        }

        /// <summary>
        /// checks to see if tare has changed when connecting
        /// sets values of test based on tara data, syncs tray
        /// </summary>
        private void UpdateTrayTareItems()
        {
            // Copies the tare state, tare value, sensor position, pan type and tare selection from
            // each transducer tare item onto the tray pan whose PanNumber equals the item's tray
            // location. The test service ignores pan changes while the copy runs, and resumes
            // afterwards.
            TheNotificationService.LogDebugMessage("Syncing Tray to Tare Items: ", false, null);

            ((ISdtTestService)TheTestService).IgnorePanChanges = true;
            // The transducer is reached through a cast to SDTInstrument, so the instrument must be
            // that type.
            foreach (var tareItem in ((SDTInstrument)TheMercuryInstrument).Transducer.TareItems)
            {
                // Find returns the first pan with that number, and the copy happens only if that
                // pan is ITareablePan. Tare items with no matching pan are skipped.
                if (TheTestService.Tray.Find(x => x.PanNumber == (int)tareItem.TrayLocation) is ITareablePan thePan)
                {
                    thePan.TareState = tareItem.TareState;
                    thePan.Tare = tareItem.Tare;
                    thePan.SensorPosition = tareItem.SensorLocation;
                    thePan.PanType = tareItem.PanType;
                    thePan.SelectedForTare = tareItem.SelectForTare;
                }
            }
            ((ISdtTestService)TheTestService).IgnorePanChanges = false;
        }

        /// <summary>
        /// Converts the realtime signals into a valid command type
        /// so we can send them to the transducer
        /// </summary>
        /// <param name="setRealTimeSignalsCommand">the realtime command</param>
        private void PopulateRealTimeSignals(MercurySetRealTimeSignalsCommand setRealTimeSignalsCommand)
        {
            // Adds every SdtSignalIds value to the command except NoSignal and SDTHeatCapacity,
            // the same exclusions ExtraSignalList applies.
            foreach (SdtSignalIds signalId in Enum.GetValues(typeof(SdtSignalIds)))
            {
                if (signalId == SdtSignalIds.NoSignal || signalId == SdtSignalIds.SDTHeatCapacity)
                    continue;

                setRealTimeSignalsCommand.Add((int)signalId);
            }
        }

        /// <summary>
        /// Maps T1, T4 and T4P to their resource strings. Any other value gives the Unknown
        /// resource.
        /// </summary>
        public string HeatFlowEnumToUserString(MercuryHeatFlowType value)
        {
            switch (value)
            {
                case MercuryHeatFlowType.T1:
                    return ThermalResources.Properties.Resources.HeatFlowT1;
                case MercuryHeatFlowType.T4:
                    return ThermalResources.Properties.Resources.HeatFlowT4;
                case MercuryHeatFlowType.T4P:
                    return ThermalResources.Properties.Resources.HeatFlowT4P;
                default:
                    return ThermalResources.Properties.Resources.Unknown;
            }
        }

        /// <summary>
        /// Default tray for SDT
        /// </summary>
        /// <returns>actual default tray the instrument uses when needed</returns>
        public override List<IThermalPan> GetDefaultTray()
        {
            // Builds the 32-pan default tray. It has two unnumbered pans numbered 0 (reference,
            // then sample), hermetic pans 1 to 25 at the reference location, and hermetic pans 26
            // to 30 at the sample location. Every pan starts never tared, not selected and at 0.
            var panList = new List<IThermalPan>();

            panList.Add(new TareablePan(0, MercuryPanTypesEnum.None, MercurySensorLocation.Reference, MercuryTareState.NeverTared, false, 0f));//reference
            panList.Add(new TareablePan(0, MercuryPanTypesEnum.None, MercurySensorLocation.Sample, MercuryTareState.NeverTared, false, 0f));//sample

            // The loop bounds are inclusive, giving 25 reference-side pans.
            for (var i = 1; i <= 25; i++)
            {
                panList.Add(new TareablePan(i, MercuryPanTypesEnum.Hermetic, MercurySensorLocation.Reference, MercuryTareState.NeverTared, false, 0f));
            }

            // The loop bounds are inclusive, giving 5 sample-side pans.
            for (var i = 26; i <= 30; i++)
            {
                panList.Add(new TareablePan(i, MercuryPanTypesEnum.Hermetic, MercurySensorLocation.Sample, MercuryTareState.NeverTared, false, 0f));
            }

            return panList;
        }

        /// <summary>
        /// Creates the proper autocal for a procedure sent to the sdt
        /// </summary>
        /// <param name="procedureType">test type</param>
        /// <param name="guid">Guid passed in to associate with calibrations</param>
        /// <returns>specific IAutoCalInterface created based on </returns>
        protected override IAutoCalInterface
            CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
        {
            // Picks the auto-calibration sequencer for a test type. The high-temperature heat-flow
            // type gets the weight sequencer and the low-temperature type gets the heat-flow
            // sequencer. All four temperature-control variants share TempAutoCal. Any other type
            // gets an EmptyAutoCal. The sequencers receive _theMercuryInstrument directly.
            switch (procedureType)
            {
                case MercuryProcedureType.AutoCalHighTempHeatFlow:
                    return new WeightAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);

                case MercuryProcedureType.AutoBaseline:
                    return new BaselineAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);

                case MercuryProcedureType.AutoCalLowTempHeatFlow:
                    return new HeatFlowAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);

                case MercuryProcedureType.AutoHeatCap:
                    {
                        return new HeatCapacityAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }

                case MercuryProcedureType.AutoSDTTemperatureControlLow:
                case MercuryProcedureType.AutoSDTTemperatureControlHigh:
                case MercuryProcedureType.AutoSDTTemperatureControl:
                case MercuryProcedureType.AutoSDTTemperatureControlParallel:
                    {
                        return new TempAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    }
                // EmptyAutoCal is built without the instrument or notification service, only with
                // the execution service and the guid.
                default:
                    return new EmptyAutoCal(TheExecutionService, guid);
            }
        }

        /// <summary>
        /// Reinitialize the test and clear specific items about the sample.
        /// </summary>
        /// <param name="test">the test that you want to clear the sample info for </param>
        protected override void ClearTestsSampleInfo(ITest test)
        {
            // The test must implement ISdtTest, or the cast throws. The method resets the
            // reference pan number, masses and pan type to the instrument's default, clears the
            // sample B name and turns weight stabilization back on. Sample-pan fields other than
            // the calibrated mass are left as they are.
            var sdtTest = (ISdtTest)test;
            sdtTest.SkipWeightStabilization = false;
            sdtTest.ReferencePanNumber = 0;
            sdtTest.ReferencePan.PanNumber = 0;
            sdtTest.ReferencePan.PanMass.DoubleValue = 0;
            sdtTest.ReferencePan.SampleMass.DoubleValue = 0;
            sdtTest.ReferencePan.PanType = TheMercuryInstrument.GetDefaultPanType().PanType;
            sdtTest.ReferenceMassCal.DoubleValue = 0;
            sdtTest.SampleMassCal.DoubleValue = 0;
            sdtTest.SampleBName = "";
        }

        /// <summary>
        /// Creates a new PanTareable from the common model
        /// </summary>
        /// <returns></returns>
        protected override IThermalPan CreateThermalPan()
        {
            // Creates an empty TareablePan. SDT trays are built from tareable pans.
            return new TareablePan();
        }

        /// <summary>
        /// Private method that loads the heat cp standards from the Misc folder of the all users instrument path
        /// </summary>
        /// <returns>list of heat cp standards</returns>
        private List<MercuryHeatCpStandard> GetHeatCpStandardsList()
        {
            // Reads the binary standards file, which holds an Int32 count followed by that many
            // standards, each read by ReadFromBinary. On success, the list is cached through
            // HeatCpStandardsList, which also updates the test service. If the file is missing or
            // any read fails, it returns a new copy of DefaultHeatCpStandards without caching it.
            var retList = new List<MercuryHeatCpStandard>();

            if (File.Exists(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\" + HeatCapacityFileName))
            {
                try
                {
                    using (var fs = new FileStream(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\" + HeatCapacityFileName,
                        FileMode.Open, FileAccess.Read))
                    {
                        var br = new BinaryReader(fs);

                        // The count comes straight from the file. A zero gives an empty list, and
                        // an empty list is still cached and returned.
                        var standardCount = br.ReadInt32();

                        for (int x = 0; x < standardCount; x++)
                        {
                            var standard = new MercuryHeatCpStandard();
                            standard.ReadFromBinary(br);
                            retList.Add(standard);
                        }

                        br.Close();
                        fs.Close();
                    }

                    // Assigning through the property, not the field, also pushes the list to the
                    // test service.
                    HeatCpStandardsList = retList;
                    return retList;
                }
                catch (Exception)
                {
                    // A read failure raises a no-dialog alarm and falls through to the defaults.
                    // Standards read before the failure are discarded.
                    MainAppNotify.NotifyNoDialog(
                        NotificationLevel.Alarm,
                        1174,
                        ThermalResources.Properties.Resources.FailedToLoadTempStandards);
                }
            }

            // The copy protects DefaultHeatCpStandards from edits made to the returned list.
            retList = new List<MercuryHeatCpStandard>(DefaultHeatCpStandards);
            return retList;
        }

        /// <summary>
        /// Save current heat cp standards back to file in the Misc folder of the all users instrument path
        /// </summary>
        /// <returns>Success of failure to write to disk</returns>
        public bool SaveHeatCpStandardTableToFile()
        {
            // Writes the current heat-capacity standards in the format GetHeatCpStandardsList
            // reads: an Int32 count, then each standard through WriteToBinary. It returns false
            // and raises an alarm naming the file path if any step throws.
            bool returnValue = true;
            try
            {
                // Creates the Misc folder if needed. Nothing happens when it already exists.
                Directory.CreateDirectory(TheApplicationService.AllUsersInstrumentPath + "\\Misc");
                // Reading HeatCpStandardsList may load from disk first if the cache is empty, so it
                // is read before File.Create empties the file.
                var heatCpStandards = HeatCpStandardsList;
                using (var fs = File.Create(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\" + HeatCapacityFileName))
                {
                    var bw = new BinaryWriter(fs);

                    // The count is written first. The reader uses it to know how many standards
                    // follow.
                    bw.Write(heatCpStandards.Count);

                    foreach (var heatCp in heatCpStandards)
                        heatCp.WriteToBinary(bw);

                    bw.Close();

                    fs.Close();
                }

            }
            catch (Exception)
            {
                // A failure may leave the file truncated or partly written, because File.Create
                // has already emptied it.
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Alarm,
                    1176,
                    string.Format(ThermalResources.Properties.Resources.FailedToSaveHeatCpStandards,
                       TheApplicationService.AllUsersInstrumentPath + "\\Misc\\" + HeatCapacityFileName));
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Handles sending history results to the run queue (Scheduled) or to design view
        /// (Completed). It loads the files, clears the test selection and queues each SDT results
        /// file. It then asks the user whether to switch to the Experiments view. Any other status
        /// returns at once.
        /// </summary>
        private void
            HandleHistoryEvent(MercuryTestStatus queue, List<string> filenames, bool populateSample)
        {
            // Only Completed and Scheduled are accepted. This matches the two statuses
            // TheHistoryService_HistoryEvent passes.
            if (queue != MercuryTestStatus.Completed &&
                queue != MercuryTestStatus.Scheduled)
                return;

            var docs = new List<IAppDoc>();

            // When the app is not an IDocViewApp, docs stays empty, so the selection is cleared
            // but nothing is queued or asked.
            if (MainApp.App is IDocViewApp)
                docs = (MainApp.App as IDocViewApp).LoadFilesSynchronous(DocumentType.RESULTS, filenames.ToArray());

            // Tests are unselected before queuing. The tests added next can then be the new
            // selection.
            TheTestService.UnselectAll();
            foreach (var d in docs)
            {
                var res = d as IResults;
                if (res != null)
                {
                    var results = res.Results as ResultsFileMercurySDT;
                    if (results != null && InstrumentType == InstrumentType.HRPDSC)
                        SendTestFromResultsFileToQueue(queue, results, populateSample);
                }
            }

            // Tells listeners about the current test once, after every file has been queued.
            TheTestService.NotifyCurrent();

            // The prompt is shown when any document loaded, including documents that were not SDT
            // results and so were not queued.
            if (docs.Count > 0)
            {
                string[] msgArray;
                switch (queue)
                {
                    case MercuryTestStatus.Completed:
                        // Each resource string holds two messages separated by '|'. Index 0 is
                        // used for one document and index 1 for more than one. Both are formatted
                        // with the document count, for example 3 for the plural form.
                        msgArray = ThermalResources.Properties.Resources.SendProcedureToDesignView.Split(new[] { '|' });
                        break;
                    case MercuryTestStatus.Scheduled:
                        msgArray = ThermalResources.Properties.Resources.SendProcedureToRunningQueue.Split(new[] { '|' });
                        break;
                    default:
                        return;
                }

                if (TAMessageBox.Show(
                        MainApp.App.MainForm,
                        ThermalResources.Properties.Resources.SendHistoryTitle,
                        string.Format(docs.Count == 1 ? msgArray[0] : msgArray[1], docs.Count),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Information, "") ==
                    DialogResult.Yes)
                {
                    // Choosing Yes switches the document view to the "Experiments" context.
                    if (MainApp.App is IDocViewApp)
                        (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                }
            }
        }

        /// <summary>
        /// Converts history records to their item paths. The four insert or send actions go to
        /// HandleHistoryEvent: run-test actions become Scheduled and design-view actions become
        /// Completed. The Send variants populate sample data and the Insert variants do not.
        /// </summary>
        public override void TheHistoryService_HistoryEvent(Actions action, List<Record> records)
        {
            var recordList = new List<string>();

            foreach (var record in records)
            {
                recordList.Add(record.ItemPath);
            }

            bool done = false;

            switch (action)
            {
                case Actions.InsertToRunTest:
                    {
                        HandleHistoryEvent(MercuryTestStatus.Scheduled, recordList, false);
                        done = true;
                        break;
                    }
                case Actions.SendToRunTest:
                    {
                        HandleHistoryEvent(MercuryTestStatus.Scheduled, recordList, true);
                        done = true;
                        break;
                    }
                case Actions.InsertToDesignView:
                    {
                        HandleHistoryEvent(MercuryTestStatus.Completed, recordList, false);
                        done = true;
                        break;
                    }
                case Actions.SendToDesignView:
                    {
                        HandleHistoryEvent(MercuryTestStatus.Completed, recordList, true);
                        done = true;
                        break;
                    }
            }

            // Actions not handled here are passed to the base class.
            if (!done)
                base.TheHistoryService_HistoryEvent(action, records);
        }

        /// <summary>
        /// The HRPDSC checks in HandleHistoryEvent and HandleCmd compare against this value.
        /// </summary>
        public override InstrumentType InstrumentType
        {
            get
            {
                return InstrumentType.HRPDSC;
            }
        }

        /// <summary>
        /// Adds the real-time panel key to the windows the base class already handles.
        /// </summary>
        public override bool HandlesToolWindow(string key)
        {
            return base.HandlesToolWindow(key) || key == "MercuryRealTimePanel";
        }

        public override IDockCntrl CreateToolWindow(string key)
        {
            IDockCntrl retValue = null;

            switch (key)
            {
                case "MercuryRealTimePanel":
                    {
                        // The panel is created once and reused. Offline, with no panel created
                        // yet, there is none and the base is asked for the window.
                        if (_panel == null && !InstAccess.offline)
                        {
                            // The bootstrapper must be the SDT bootstrapper whose ControlPanel is
                            // a UIElement. The panel wraps that control with a starting width of
                            // 275.
                            _panel = new MercuryRealTimePanel((UIElement)(Bootstrapper as CalroVex.MercurySdtBootstrapper.Bootstrapper).ControlPanel);
                            _panel.InitialWidth = 275;
                        }

                        // The width is reset on every request. Offline, with no panel, this does
                        // nothing.
                        _panel?.ResetWidth();
                        retValue = _panel;
                        break;
                    }
            }

            // The base class is asked only when no panel was produced, which covers other keys and
            // the offline case with no panel.
            return retValue ?? base.CreateToolWindow(key);
        }

        /// <summary>
        /// Implementors must handle input from the UI, process and return true or false
        /// </summary>
        /// <param name="mi">Commamd</param>
        /// <returns>have we handled it (true) or not (false)</returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            //Just in case no Mercury command is listed 
            if (base.HandleCmd(mi))
                return true;

            // The base class has already declined the command. From here on, handled becomes true
            // only for the cases this class takes over.
            var handled = false;

            // Commands not listed fall to the default case and return false.
            switch (mi.MenuCmd)
            {
                case "ViewParameters":
                    {
                        handled = true;
                        (MainApp.App as IToolWindowHost).ToggleToolWindowViewState("MercuryRealTimePanel");
                        break;
                    }
                case "StopAfterRun":
                    {
                        TheExecutionService.StopAfterCurrent.Execute(null);
                        handled = true;
                        break;
                    }
                case "StopAndContinueNext":
                    {
                        TheExecutionService.StopCurrentContinueNext.Execute(null);
                        handled = true;
                        break;
                    }
                case "FileCopyExperiment":
                    {
                        if (MainApp.App is IDocViewApp)
                        {
                            var selected = (MainApp.App as IDocViewApp).GetSelectedDocuments();

                            // With nothing selected, the menu item is disabled and the command
                            // counts as handled.
                            if (selected == null || selected.Count == 0)
                            {
                                mi.Enabled = false;
                                handled = true;
                                break;
                            }

                            if (selected.Count > 0)
                            {
                                // Each selected SDT results file is queued as Scheduled when the
                                // instrument is connected, and as Completed otherwise. The first
                                // non-HRPDSC match logs a message and returns at once, leaving the
                                // remaining documents unqueued.
                                TheTestService.UnselectAll();
                                foreach (var doc in selected)
                                {
                                    var res = doc as IResults;
                                    if (res != null)
                                    {
                                        var results = res.Results as ResultsFileMercurySDT;
                                        if (InstrumentType == InstrumentType.HRPDSC)
                                            SendTestFromResultsFileToQueue(
                                                TheMercuryInstrument.IsConnected
                                                    ? MercuryTestStatus.Scheduled
                                                    : MercuryTestStatus.Completed, results);
                                        else
                                        {
                                            TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue",
                                                false, null);
                                            handled = true;
                                            return handled;
                                        }
                                    }
                                }

                                TheTestService.NotifyCurrent();

                                if (MainApp.App is IDocViewApp)
                                {
                                    (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                                }
                            }

                            handled = true;
                        }

                        break;
                    }
                case "TareChunk":
                    {
                        mi.Visible = true;
                        handled = true;
                        break;
                    }
                case "TareButton":
                    {
                        // With an autosampler, the press opens the tare view. Without one, sample
                        // positions 1 and 2 are marked for tare and a tare calibration starts on
                        // the transducer.
                        if (TheMercuryInstrument.AutoSampler.IsAvailable)
                        {
                            //We're connected to an autosampler
                            TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon", false,
                               null);
                            TheApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
                        }
                        else
                        {
                            TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon", false,
                                null);
                            ((ISDTTransducer)TheMercuryInstrument.Transducer).SetPansToTare(new List<int> { 1, 2 });
                            // The pans must be set before StartTareCalibration is called, so the
                            // calibration uses them.
                            TheMercuryInstrument.Transducer.StartTareCalibration();
                        }
                        handled = true;
                        break;
                    }
                case "FurnaceAction":
                    {
                        handled = true;
                        var furnaceButtonState = "";
                        // A PCU that is not ISDTPCU does nothing, but the press is still logged
                        // with an empty state.
                        if (TheMercuryInstrument.PCU is ISDTPCU sdtPcu)
                        {
                            switch (sdtPcu.FurnacePositionState)
                            {
                                // A press while the furnace is moving stops it and records which
                                // way it was going. If it is in motion but reports neither
                                // direction, the press reverses the last recorded direction. When
                                // the last direction was open, or was never recorded as open, the
                                // first branch closes the furnace and otherwise it opens.
                                case MercuryFurnacePositionState.InMotion:
                                    if (sdtPcu.FurnaceMotionState == MercuryMotionState.MovingOpen)
                                    {
                                        _lastMotionState = MercuryMotionState.MovingOpen;
                                        furnaceButtonState = "stop";
                                        TheMercuryInstrument.PCU.StopMotion();
                                    }
                                    else if (sdtPcu.FurnaceMotionState == MercuryMotionState.MovingClosed)
                                    {
                                        furnaceButtonState = "stop";
                                        _lastMotionState = MercuryMotionState.MovingClosed;
                                        TheMercuryInstrument.PCU.StopMotion();
                                    }
                                    else
                                    {
                                        // MovingOpen sends CloseFurnace. Any other recorded state,
                                        // including the default, sends OpenFurnace.
                                        if (_lastMotionState == MercuryMotionState.MovingOpen)
                                        {
                                            furnaceButtonState = "Close";
                                            TheMercuryInstrument.PCU.CloseFurnace(b => { });
                                        }
                                        else
                                        {
                                            furnaceButtonState = "Open";
                                            TheMercuryInstrument.PCU.OpenFurnace(b => { });
                                        }
                                    }
                                    break;
                                // At rest, a press opens a closed furnace and closes an open one.
                                case MercuryFurnacePositionState.Closed:
                                    furnaceButtonState = "Open";
                                    TheMercuryInstrument.PCU.OpenFurnace(b => { });
                                    break;
                                case MercuryFurnacePositionState.NotClosed:
                                    furnaceButtonState = "Close";
                                    TheMercuryInstrument.PCU.CloseFurnace(b => { });
                                    break;
                            }
                        }
                        // The log shows the chosen action, "stop", "Open" or "Close", or an empty
                        // string when no branch above set one.
                        TheNotificationService.LogDebugButtonPressMessage("Furnace toggled to: " + furnaceButtonState + " from the ribbon", false, null);
                    }
                    break;
                default:
                    break;
            }
            return handled;
        }

        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            if (base.TweakMenuItem(mi))
                return true;

            // The selected documents are fetched before the switch for every command. This
            // requires MainApp.App to be an IDocViewApp with a document manager.
            var selected = (MainApp.App as IDocViewApp).DocumentManager.GetSelectedDocuments();
            
            var handled = false;
            switch (mi.MenuCmd)
            {
                case "StopAfterRun":
                    {
                        mi.Enabled = IsRunning;
                        handled = true;
                        break;
                    }
                case "StopAndContinueNext":
                    {
                        mi.Enabled = IsRunning;
                        handled = true;
                        break;
                    }
                case "FileCopyExperiment":
                    {
                        // Copy is enabled only when every selected SDT-results document carries an
                        // instrument-layer procedure. A results document that is not SDT disables
                        // it too. Documents that are not results do not affect the outcome, and an
                        // empty selection disables it.
                        var canFileCopy = true;
                        if (MainApp.App is IDocViewApp)
                        {
                            if (selected.Count == 0)
                            {
                                mi.Enabled = false;
                                handled = true;
                                break;
                            }

                            foreach (var doc in selected)
                            {
                                var res = doc as IResults;
                                if (res != null)
                                {
                                    var results = res.Results as ResultsFileMercurySDT;
                                    if (results == null ||
                                        results.InstrumentLayerProcedure == null)
                                    {
                                        canFileCopy = false;
                                        break;
                                    }
                                }
                            }
                        }
                        mi.Enabled = canFileCopy;

                        handled = true;
                        break;
                    }
                case "TareChunk":
                    {
                        mi.Visible = true;
                        handled = true;
                        break;
                    }
                case "TareButton":
                    {
                        mi.Visible = true;
                        // With an autosampler the button is always enabled. Without one, it
                        // follows the instrument's CanTare.
                        mi.Enabled = TheMercuryInstrument.AutoSampler.IsAvailable
                            ? true
                            : TheMercuryInstrument.CanTare;
                        handled = true;
                        break;
                    }
                case "PreWeighChunk":
                    {
                        mi.Visible = TheMercuryInstrument.AutoSampler.IsAvailable;
                        handled = true;
                        break;
                    }
                case "PreweighButton":
                    {
                        mi.Enabled = true;
                        handled = true;
                        break;
                    }
                case "FurnaceAction":
                    {
                        // A busy Cortex blocks the furnace button unless the preload-detected
                        // progress flag is set.
                        bool tempIsCorrect = true;
                        if (TheMercuryInstrument.Cortex.InstrumentIsBusy &&
                            !TheMercuryInstrument.Cortex.ProgressMode.isSet(
                                MercuryProgressModeEnum.SDTPreloadDetected))
                        {
                            tempIsCorrect = false;
                        }
                        // The button is also enabled only while the PCU is online and the control
                        // temperature is below 600. For example, it is disabled at 650 and enabled
                        // at 550.
                        mi.Enabled = TheMercuryInstrument.PCU.IsOnline && tempIsCorrect && (TheMercuryInstrument.Cortex.CurrentControlTemperature < 600f);

                        handled = true;
                    }
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Shows the exception message in an informational box. Nothing else is done with the
        /// exception.
        /// </summary>
        public override void ExecutionServiceError(Exception e)
        {
            TAMessageBox.Show(e.Message, "TA Instruments TRIOS", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Lists the variables accepted when importing data. A new list is built on every read.
        /// </summary>
        public List<Guid> AllowedVariablesForImport => new List<Guid>
                                                     {
                                                         VariableConstants.ExperimentTimeSeconds,
                                                         VariableConstants.Temperature,
                                                         VariableConstants.HeatFlow,
                                                         ThermalVariableConstants.NormalizedHeatFlow,
                                                         ThermalVariableConstants.DirectHeatCapacity,
                                                         ThermalVariableConstants.NormalizedDirectHeatCapacity,
                                                         ThermalVariableConstants.Weight,
                                                         ThermalVariableConstants.WeightPercent
                                                     };

        /// <summary>
        /// Creates an empty import results file for a high-res HRPDSC instrument, built with the
        /// given constant argument.
        /// </summary>
        public ResultsFile CreateResultsFileForImport()
        {
            return new ResultsFileDataImport(InstrumentRange.HiRes, InstrumentType.HRPDSC, 13811);
        }

        /// <summary>
        /// Every imported step becomes a temperature-ramp zone with the Ramp type. The variables
        /// argument does not change the result.
        /// </summary>
        public void SetProcedureAndRampTypeForImport(ResultsZone step, List<Guid> variables)
        {
            step.ProcedureType = ProcedureType.TemperatureRampIsothermHold;
            step.RampType = RampType_Used.Ramp;

        }

        /// <summary>
        /// Builds a calibration summary from the calibration currently stored in the Cortex. The
        /// method returns null when no calibration exists, for pressure and control-atmosphere
        /// types, for types outside the listed ones and the SDT range, and when construction
        /// throws. Temperature-control and temperature summaries are built from this object. The
        /// others are built from the SDT instrument.
        /// </summary>
        public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {
            var theCal = TheMercuryInstrument.Cortex.GetCalibration(type);

            if (theCal == null)
                return null;

            try
            {
                switch (type)
                {
                    case CalibrationTypes.HeatFlow:
                    case CalibrationTypes.Weight:
                    case CalibrationTypes.Baseline:
                        return new SdtCalData((TheMercuryInstrument as ISDTInstrument), theCal);
                    case CalibrationTypes.TemperatureControl:
                        return new SdtKcellCalData(this, theCal);
                    case CalibrationTypes.Temperature:
                        return new SdtTempCalData(this, theCal);
                    case CalibrationTypes.SpecificHeatCapacity:
                        return new SdtCpCalData((TheMercuryInstrument as ISDTInstrument), theCal);
                    case CalibrationTypes.Pressure:
                    case CalibrationTypes.ControlAtmosphere:
                        break;
                    default:
                        {
                            // Types from SdtTransitionEnergy to SdtCpCalibrationParallel,
                            // inclusive in enum order, use the generic SDT calibration summary.
                            if ((type >= CalibrationTypes.SdtTransitionEnergy && type <= CalibrationTypes.SdtCpCalibrationParallel))
                            {
                                return new SdtCalData((TheMercuryInstrument as ISDTInstrument), theCal);
                            }
                            break;
                        }
                }
            }
            catch (Exception)
            {
                //Do nothing
            }
            // This is reached for unsupported types and for any exception caught above.
            return null;
        }

        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
            ICalibrationSummaryBase theSummary;

            // A caller-supplied test service takes precedence. The instrument's own is used only
            // when the argument is null.
            var testServ = testService ?? TheTestService;

            bool check;
            // Picks a summary type to deserialize. Temperature control, temperature and specific
            // heat capacity have their own summary classes, and every other type is read as the
            // generic SdtCalData.
            switch (type)
            {
                case CalibrationTypes.TemperatureControl:
                    {
                        theSummary = new SdtKcellCalData(TheMercuryInstrument as ISDTInstrument, testServ);
                        check = ((IVeryFastSerializable)theSummary).FastRead(reader);
                        break;
                    }
                case CalibrationTypes.Temperature:
                    {
                        theSummary = new SdtTempCalData(TheMercuryInstrument as ISDTInstrument, testServ);
                        check = ((IVeryFastSerializable)theSummary).FastRead(reader);
                        break;
                    }
                case CalibrationTypes.SpecificHeatCapacity:
                    {
                        theSummary = new SdtCpCalData(TheMercuryInstrument as ISDTInstrument, testServ);
                        check = ((IVeryFastSerializable)theSummary).FastRead(reader);
                        break;
                    }
                case CalibrationTypes.Pressure:
                case CalibrationTypes.ControlAtmosphere:
                default:
                    {
                        // Both branches create and read the same SdtCalData.
                        if ((type >= CalibrationTypes.SdtTransitionEnergy && type <= CalibrationTypes.SdtCpCalibrationParallel))
                        {
                            theSummary = new SdtCalData(TheMercuryInstrument as ISDTInstrument, testServ);
                            check = ((IVeryFastSerializable)theSummary).FastRead(reader);
                        }
                        else
                        {
                            theSummary = new SdtCalData(TheMercuryInstrument as ISDTInstrument, testServ);
                            check = ((IVeryFastSerializable)theSummary).FastRead(reader);
                        }
                        break;
                    }
            }

            // If FastRead reports failure, the method returns null and discards the partly read
            // summary.
            if (!check)
                return null;

            return theSummary;
        }

        protected override void LoadInInstrumentSpecificUserViews()
        {
            // Resolves the Prism region manager from the bootstrapper's container and shows the
            // SDT form view in the form region.
            var regionManager = Bootstrapper.Container.TryResolve<IRegionManager>();
            regionManager.RequestNavigate("FormRegion", "SdtFormView");
        }

        /// <summary>
        /// Builds a calibration summary from an analysis results file, using the same type mapping
        /// as CreateCalSummaryFromInstrument. Every summary here gets the SDT instrument and the
        /// test service. Pressure, control-atmosphere and out-of-range types return null.
        /// </summary>
        public override ICalibrationSummaryBase  CreateSpecificCalSummary (CalibrationTypes type, ResultsFile analysisFile)
        {
            switch (type)
            {
                case CalibrationTypes.HeatFlow:
                case CalibrationTypes.Weight:
                case CalibrationTypes.Baseline:
                    {
                        return new SdtCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile, type);
                    }
                case CalibrationTypes.TemperatureControl:
                    {
                        return new SdtKcellCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile);
                    }
                case CalibrationTypes.Temperature:
                    {
                        return new SdtTempCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile);
                    }
                case CalibrationTypes.SpecificHeatCapacity:
                    {
                        return new SdtCpCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile, type);
                    }
                case CalibrationTypes.Pressure:
                case CalibrationTypes.ControlAtmosphere:
                    break;
                default:
                    {
                        // The same inclusive SDT range as the other two methods maps to
                        // SdtCalData, with the type passed through.
                        if ((type >= CalibrationTypes.SdtTransitionEnergy && type <= CalibrationTypes.SdtCpCalibrationParallel))
                        {
                            return new SdtCalData(TheMercuryInstrument as ISDTInstrument, TheTestService, analysisFile, type);
                        }
                        break;
                    }
            }
            return null;
        }

    }
}
