/*
 * Holds one SDT cell-constant calibration as a map from standard to its runs, keeps applied marks
 * within one standard, and turns the applied runs into a single instrument table row. Data enters
 * in one of several ways: from an analysis results file (first constructor), from the instrument's
 * last reported table (third constructor), from a fast-serialization stream, or through CopyFrom.
 * After the first constructor trims the loaded marks, it subscribes to each run's change events so
 * that checking a run clears conflicting marks. It then averages the applied runs into
 * InstrumentResponse. Dispose unsubscribes those handlers and empties the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercurySdtBootstrapper;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using TIDF = CalroVex.InstrumentMercury.MercuryEventsIdsFactory;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    /// <summary>
    /// Class that represents Kcell Calibration Data from Sdt and all the analysis performed
    /// </summary>
    public class SdtKcellCalData : SdtCalData, ISdtKcellCalData
    {
        #region Private Fields

        /// <summary>
        /// Runs grouped by the standard they were measured on; each list keeps its run order, which
        /// later code relies on when it picks the first run.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> _kCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
        
        /// <summary>
        /// Standard whose enthalpy and temperature feed the averaged table row; set from the
        /// applied run, or from run edits through AnalysisOnPropertyChanged.
        /// </summary>
        private MercuryTemperatureKCellStandard _selectedStandard;

        /// <summary>
        /// True once any run has been marked applied; FillResponseWithAverageApplied does nothing
        /// while it is false, and no code here sets it back to false.
        /// </summary>
        private bool _kcellAppliedChecked;

        #endregion Private Fields

        #region Instantiation

        /// <summary>
        /// First constructor, initializes the calibration to setup initial information
        /// </summary>
        /// <param name="instrumentService">Mercury instrument interface</param>
        /// <param name="testService">Test Service from result file</param>
        /// <param name="analysisFile">The analysis file</param>
        public SdtKcellCalData(ISDTInstrument instrumentService, ITestService testService, ResultsFile analysisFile) : base(instrumentService, testService, analysisFile, CalibrationTypes.KCellCal)
        {
            // Main scalar bucket, read later for the heat-flow calibration id.
            var scalars = analysisFile.ScalarPool.MainBucket;
      
            // Runs come from the file's extended metadata under "TempCalRows"; the as-cast yields
            // null if that entry holds another type, and the Count check below would then throw.
            KCellInputAnalysis = ((Dictionary<string,object>)analysisFile.MetadataEx)["TempCalRows"] as Dictionary<DefaultStandardsEnum,List<TempCalKCellAnalysis>>;

            // With runs from more than one standard, only one standard keeps its applied marks:
            // Indium when present, otherwise the first key in the map. Take keys Indium and one
            // other standard, each with applied runs: only the Indium runs stay applied. The marks
            // are cleared before the change handlers are hooked up, so these writes don't reach
            // AnalysisOnPropertyChanged.
            if (KCellInputAnalysis.Count > 1)
            {
                if (KCellInputAnalysis.ContainsKey(DefaultStandardsEnum.IndiumStandard))
                {
                    foreach (var standardKey in KCellInputAnalysis.Keys)
                    {
                        if (standardKey == DefaultStandardsEnum.IndiumStandard) continue;
                        foreach (var analysis in KCellInputAnalysis[standardKey])
                        {
                            analysis.ApplyKCell = false;
                        }

                    }
                }
                else
                {
                    foreach (var standardKey in KCellInputAnalysis.Keys)
                    {
                        // Each pass compares against the first key, whose run list is left
                        // untouched.
                        if (standardKey == KCellInputAnalysis.Keys.FirstOrDefault()) continue;
                        foreach (var analysis in KCellInputAnalysis[standardKey])
                        {
                            analysis.ApplyKCell = false;
                        }
                    }
                }
            }

            // A fresh response with an empty table, which FillResponseWithAverageApplied fills
            // below.
            InstrumentResponse =new SDTCmdGetKCellCalibrationResponse();

            // Flattens every standard's runs to find applied runs and the selected standard.
            var allAnalyses = new List<TempCalKCellAnalysis>();

            foreach (var key in KCellInputAnalysis.Keys)
            {
                 allAnalyses.AddRange(KCellInputAnalysis[key]);
            }

            if (allAnalyses.Any(x=>x.ApplyKCell))
            {
                KcellAppliedChecked = true;
            }

            // The standard of the first applied run, the one that kept its marks, else of the
            // first run. Throws when no runs were loaded, since FirstOrDefault then returns null.
            SelectedStandard = (allAnalyses.FirstOrDefault(x => x.ApplyKCell) ?? allAnalyses.FirstOrDefault()).Standard;
               
            // Hooked up only after the trimming above and after SelectedStandard is set, so later
            // toggles are policed while the loaded marks are not.
            HookUpPropertyChangeForAnalysis();

            // The returned list is discarded here; the call is made to fill InstrumentResponse,
            // and it does nothing when no run is applied.
            FillResponseWithAverageApplied();
            // When the file records a heat-flow calibration id, this calibration is recorded as
            // depending on it; new Guid throws if the stored string is not a valid GUID.
            if (scalars.Contains(ThermalScalarIds.HeatFlowCalId))
            {
                Dependencies = new Dictionary<CalibrationTypes, Guid>
                {
                    {
                        CalibrationTypes.SdtHeatFlowCal,
                        new Guid(((SuperValue)scalars[ThermalScalarIds.HeatFlowCalId]).GetString())
                    }
                    
                };
            }

            //Take reference guid 
            Guid procedureGuid = Guid.Empty;

            // TryParse leaves procedureGuid as Guid.Empty when the value doesn't parse, so a
            // missing or bad entry falls through to a newly generated GUID below.
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGuid);
            }

            //Update SdtCmdGetKcell GUID
            if (InstrumentResponse != null)
                InstrumentResponse.GUID = procedureGuid != Guid.Empty ? procedureGuid : Guid.NewGuid();
        }

        /// <summary>
        /// Second constructor, contructor when cal file is null
        /// </summary>
        /// <param name="instrumentService">Mercury instrument interface</param>
        /// <param name="testService">Test Service from result file</param>
        public SdtKcellCalData(ISDTInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        {

        }

        /// <summary>
        /// Complex constructor, initializes from the TriosMercurySDT instrument and the last SDT Cal equipment manufacturer line
        /// </summary>
        /// <remarks>see <see cref="TriosMercurySdtInstrument.ConnectToInstrument"/></remarks>
        /// <param name="triosInstrument">The TriosMercurySdt instrument</param>
        /// <param name="instrumentResponse">Last calibration reported</param>
        public SdtKcellCalData(
            TriosMercurySdtInstrument triosInstrument, IMercuryCalibration instrumentResponse)
            : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            // The base accepts any calibration, but only a cell-constant response carries a table;
            // any other type leaves the map empty.
            var kCellResponse = instrumentResponse as SDTCmdGetKCellCalibrationResponse;
            var previousCalibrations =
                new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            if (kCellResponse != null)
                foreach (var stdItem in kCellResponse.TemperatureTableList)
                {

                    // Each table row is matched to an instrument default standard by exact float
                    // equality of its temperature.
                    var defaultStandard = triosInstrument.DefaultTemperatureKCellStandards.FirstOrDefault(x => x.DefaultTemperature == stdItem.Temperature);

                    // An unmatched row becomes an Unknown standard with the row's temperature and
                    // zero enthalpy, so several Unknown rows with different temperatures can share
                    // one key. A matched row gets a new standard built from the default's values.
                    var standard = defaultStandard == null
                        ? new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, stdItem.Temperature, 0)
                        : new MercuryTemperatureKCellStandard(defaultStandard.Standard, defaultStandard.UserName, defaultStandard.DefaultTemperature, defaultStandard.DefaultEnthalpy);

                    // The row temperature is stored as the measured axial DSC temperature. No
                    // KCellMeasured value or applied mark is set, and this constructor assigns
                    // neither handlers nor SelectedStandard.
                    var selectedAnalysis = new TempCalKCellAnalysis()
                    {
                        TempMeasured =
                            new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                            {
                                {
                                    MercuryHeatFlowType.AxialDsc, new FloatPropertyChangeWrapper {Float = stdItem.Temperature}
                                }
                            },
                        Standard = standard
                    };

                    // Groups the rows by standard enum, appending them in table order.
                    if (previousCalibrations.ContainsKey(standard.Standard))
                    {
                        previousCalibrations[standard.Standard].Add(selectedAnalysis);
                    }
                    else
                    {
                        previousCalibrations.Add(standard.Standard, new List<TempCalKCellAnalysis>() {selectedAnalysis});
                    }
                }

            KCellInputAnalysis = previousCalibrations;

        }

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SdtKcellCalData()
        {
        }

        #endregion Instantiation

        #region Public Properties

        /// <summary>
        /// Contains the input analysis of the kcell
        /// </summary>
        public Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> KCellInputAnalysis
        {
            get { return _kCellInputAnalysis; }
            set
            {
                // Replacing the map does not move change handlers to the new runs;
                // HookUpPropertyChangeForAnalysis is only called from the first constructor.
                _kCellInputAnalysis = value;
                RaisePropertyChanged("KCellInputAnalysis");
            }
        }

        /// <summary>
        /// The selected standard used in the calibration
        /// </summary>
        public MercuryTemperatureKCellStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged("SelectedStandard");
            }

        }

        public bool KcellAppliedChecked
        {
            get { return _kcellAppliedChecked; }
            set
            {
                _kcellAppliedChecked = value;
                RaisePropertyChanged("KcellAppliedChecked");
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Averages the axial DSC KCellMeasured over the applied runs of the first standard that
        /// has any. It then replaces the response table with one row: CellConstant =
        /// SelectedStandard.UserEnthalpy / average, Temperature = SelectedStandard.UserTemperature.
        /// Example: applied values 2.0 and 4.0 average 3.0, and with enthalpy 28.5 the constant is
        /// 9.5. Returns a one-item list holding the averaged run. Returns null when nothing is
        /// applied or the response is not a cell-constant response, and an empty list when the map
        /// is null.
        /// </summary>
        public List<TempCalKCellAnalysis> FillResponseWithAverageApplied()
        {
            if (!KcellAppliedChecked)
            {
                return null;
            }

            var tempCalKCells = KCellInputAnalysis;

            var inputCalibration = new List<TempCalKCellAnalysis>();

            if (tempCalKCells != null)
            {
                var instrumentResponse = InstrumentResponse as SDTCmdGetKCellCalibrationResponse;

                if (instrumentResponse == null) return null;
                var kCellMeasuredSum = 0f;
                var count = 0;
                // The first key holding an applied run; only applied runs from this one list are
                // averaged, so count is at least one. The enthalpy and temperature, though, come
                // from SelectedStandard, not from this entry's key.
                var selectedEntry = KCellInputAnalysis.FirstOrDefault(x => x.Value.Any(apply => apply.ApplyKCell));

                var analysisList = tempCalKCells[selectedEntry.Key];

                foreach (var analysis in analysisList)
                {
                    if (!analysis.ApplyKCell) continue;

                    kCellMeasuredSum += analysis.KCellMeasured[MercuryHeatFlowType.AxialDsc].Float;

                    count++;
                }

                // Cleared so the response holds exactly the averaged row.
                instrumentResponse.TemperatureTableList.Clear();

                instrumentResponse.TemperatureTableList.Add(new SdtEnthalpyTable
                {
                    CellConstant = SelectedStandard.UserEnthalpy / (kCellMeasuredSum / count),
                    Temperature = SelectedStandard.UserTemperature

                });

                // Raised by name because the table was changed in place rather than through the
                // InstrumentResponse setter.
                RaisePropertyChanged("InstrumentResponse");

                // The returned run carries the average as its measured value and the selected
                // standard, marked applied.
                inputCalibration.Add(new TempCalKCellAnalysis
                {
                    KCellMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>
                            {
                                {
                                    MercuryHeatFlowType.AxialDsc,new FloatPropertyChangeWrapper{Float = kCellMeasuredSum/count}
                                }
                            },
                    Standard = SelectedStandard,
                    ApplyKCell = true
                });

            }
            return inputCalibration;
        }

        /// <summary>
        /// Subscribes to every run currently in the map; runs or maps assigned afterwards are not
        /// covered.
        /// </summary>
        private void HookUpPropertyChangeForAnalysis()
        {
            foreach (var key in KCellInputAnalysis.Keys)
            {
                foreach(var item in KCellInputAnalysis[key])
                    item.PropertyChanged += AnalysisOnPropertyChanged;
            }
        }

        /// <summary>
        /// Keeps applied marks within one standard when a run's ApplyKCell flag changes. Checking a
        /// run makes its standard the selected one and sets KcellAppliedChecked. Every applied run
        /// under other keys is then cleared. Under Unknown, where runs of different temperatures
        /// share one key, applied runs whose temperature differs from the selected one are also
        /// cleared. Unchecking a run leaves SelectedStandard and KcellAppliedChecked as they are,
        /// but the sweep still runs against the current SelectedStandard.
        /// </summary>
        private void AnalysisOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var changedAnalysis = sender as TempCalKCellAnalysis;

            if (changedAnalysis == null) return;

            if (propertyChangedEventArgs.PropertyName == "ApplyKCell")
            {
                if (changedAnalysis.ApplyKCell)
                {
                    SelectedStandard = changedAnalysis.Standard;
                    KcellAppliedChecked = true;
                }
                foreach(var  key in KCellInputAnalysis.Keys)
                {
                    if (key == SelectedStandard.Standard)
                    {
                        if (SelectedStandard.Standard == DefaultStandardsEnum.Unknown)
                        {
                            // Grouping by temperature does not change the outcome, since each run
                            // is compared with the selected temperature on its own. Example:
                            // Unknown runs at 150.0 and 230.0 are both applied; checking the 230.0
                            // run clears the 150.0 run.
                            foreach (var temperatureGroup in from item in KCellInputAnalysis[key]
                                                     group item by item.Standard.UserTemperature into g
                                                     select g.ToList())
                            {
                                foreach (var groupAnalysis in temperatureGroup)
                                {
                                    // Exact float equality, so only runs at exactly the selected
                                    // temperature keep their marks.
                                    if(groupAnalysis.Standard.UserTemperature.Equals(SelectedStandard.UserTemperature))continue;
                                    if(groupAnalysis.ApplyKCell)
                                        groupAnalysis.ApplyKCell = false;
                                }

                            }
                        }

                    }
                    else
                    {
                        foreach(var analysis in  KCellInputAnalysis[key])
                        {
                            if(analysis.ApplyKCell)
                                analysis.ApplyKCell = false;
                        }

                    }
                }

            }
        }
        #region ICloneable

        /// <summary>
        /// Builds through the parameterless constructor, then copies state under the same lock that
        /// CopyFrom takes.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var calData = new SdtKcellCalData();
                calData.CopyFrom(this);
                return calData;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                SdtKcellCalData copyFrom = o as SdtKcellCalData;
                CheckParameter.ForAsFailure(copyFrom, null);

                // Runs are rebuilt one by one. Each Standard goes through Clone, and both
                // measurement maps become new dictionaries over the source entries, so adding or
                // removing keys in the copy leaves the source unchanged. SelectedStandard, by
                // contrast, is assigned the source's reference. The copied runs get no change
                // handlers, and KcellAppliedChecked is not copied.
                var analysisCopy =new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();
                
                SelectedStandard = copyFrom.SelectedStandard;

                foreach (var key in copyFrom.KCellInputAnalysis.Keys)
                {
                  analysisCopy.Add(key,new List<TempCalKCellAnalysis>());

                    foreach (var analysis in copyFrom.KCellInputAnalysis[key])
                    {
                        analysisCopy[key].Add(new TempCalKCellAnalysis
                        {
                            Standard = (MercuryTemperatureKCellStandard) analysis.Standard.Clone(),
                            TempMeasured =
                                new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>( analysis.TempMeasured),
                            KCellMeasured =
                                new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper>(analysis.KCellMeasured),
                            ApplyTempOffset = analysis.ApplyTempOffset,
                            ApplyKCell = analysis.ApplyKCell,
                            ResultFileProcedureGuid = analysis.ResultFileProcedureGuid
                        });
                    }
                }


                // Assigned through the setter, so one KCellInputAnalysis change is raised after
                // the whole map is built.
                KCellInputAnalysis = analysisCopy;
            }

        }

        #endregion

        #region IVeryFastSerializable

        #region Private Properties

        /// <summary>
        /// Versioning for fast serialization
        /// </summary>
        private short ObjectTypeId
        {
            // The write helper writes this type id and version, and the read helper checks them;
            // FastReadContent receives the version read from the stream.
            get { return 13582; }
        }

        /// <summary>
        /// Overall version
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        #endregion Private Properties

        #region Methods

        public override void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            // The helper brackets the content with the type id and version; FastRead must consume
            // the same layout in the same order.
            var writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            writeHelper.PreWrite();
            
            FastWriteContent(writer, o);
            
            writeHelper.PostWrite();
        }

        public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int numObjectBytes;
            // Content is read only when the header checks pass; otherwise false is returned and
            // the map is not touched.
            bool success = helper.PreRead(out thisVersion, out numObjectBytes);
            if (success)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return success;
        }

        private void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // Layout: the base data, the number of standards, then for each standard its enum as
            // Int32, its run count, and each run's own serialization.
            base.FastWrite(writer,null);

            writer.Write(KCellInputAnalysis.Count);

            foreach (var key in KCellInputAnalysis.Keys)
            {
                writer.Write((Int32)key);
                writer.Write(KCellInputAnalysis[key].Count);

                foreach (var analysis in KCellInputAnalysis[key])
                {
                    analysis.FastWrite(writer,null);
                }
            }

        }

        private void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log,
                                                                                   byte thisVersion, object o)
        {
            // Reads in the order FastWriteContent writes. The map is rebuilt through the field
            // rather than the setter, and the loaded runs get no change handlers.
            base.FastRead(reader,log,o);

            var standardCount = reader.ReadInt32();
            _kCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>>();

            for (var i = 0; i < standardCount; i++)
            {
                var key = (DefaultStandardsEnum) reader.ReadInt32();
                _kCellInputAnalysis.Add(key,new List<TempCalKCellAnalysis>());
               
                var analysisCount = reader.ReadInt32();
                for (var j=0;j<analysisCount;j++)
                {

                    var analysis = new TempCalKCellAnalysis();

                    // A run whose FastRead reports failure is left out of the list while the loop
                    // goes on with the recorded count, so fewer runs than recorded can be loaded.
                    if (analysis.FastRead(reader, null, null))
                    {
                        _kCellInputAnalysis[key].Add(analysis);
                    }
                   
                }

                // SelectedStandard becomes the standard of the first run in the list, applied or
                // not. A later standard with applied runs overrides an earlier one.
                if (_kCellInputAnalysis[key].Any(x => x.ApplyKCell))
                {
                    KcellAppliedChecked = true;
                    SelectedStandard = _kCellInputAnalysis[key].First().Standard;
                }

                // Raised once for each standard read, including standards with no runs loaded.
                RaisePropertyChanged("KCellInputAnalysis");
            }
        }

        #endregion Methods

        #endregion IVeryFastSerializable

        #region Implement IDispose

        public override void Dispose()
        {
            base.Dispose();

            // Unsubscribes the run handlers before clearing, so runs held elsewhere stop calling
            // back into this object.
            if (KCellInputAnalysis == null) return;

            foreach (var key in KCellInputAnalysis.Keys)
            {
                foreach (var item in KCellInputAnalysis[key])
                {
                    item.PropertyChanged -= AnalysisOnPropertyChanged;
                }
            }

            KCellInputAnalysis.Clear();
        }

        #endregion Implement IDispose
    }
}
