/*
 * Builds the instrument-specific results file: it turns the binary replies that the instrument
 * stored as "GET " records into scalar values and into localized rows for display and print.
 * AddRecord runs as each record arrives, lets the base class store it, then decodes selected
 * replies into entries of the main scalar bucket and into the thermal sample's masses. The
 * Get*Parameters and GetCalibrationLog methods later receive a list of get records, pick each
 * reply by its substatus, skip the four-entry record header, decode the rest with FromBinary and
 * emit string-array rows of label, value and key. The signals and test services are looked up from
 * the document's instrument on first use and cached in fields, and Dispose releases the test
 * service. Exotherm direction read from the records feeds the configuration rows, graph text,
 * reload and the consistency check on the results matrix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.InstrumentSupport;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Thermal;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.TriosMercurySdt;
using CalroVex.Utils;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.InstrumentMercurySdt;
using CalroVex.MercurySDTTestService;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Results file for the Mercury SDT instrument
    /// </summary>
    public class ResultsFileMercurySDT : ResultsFileMercury, IThermalKCellResults
    {
        // Size of the record header that precedes the command data
        private const int HeaderSizeWithoutComplement = 4;

        // These variables hold a local pointer to the Signals and Test services created by the ResultsFileMercury class
        // We need to cast the services from the general model to the Mercury model.
        // We do not need the Uncertainty service since we do not do any Uncertainty calculations
        private ISignalsService _signalsService;
        /// <summary>
        /// Created lazily by the TestService getter on first use, then reused; Dispose disposes it
        /// and clears it to null, and the getter returns null while _isDisposing is set so it is
        /// not rebuilt during teardown.
        /// </summary>
        private ITestService _testService;

        //Returns the type id of the result file
        protected override short ObjectTypeId { get { return 13808; } }

        /// <summary>
        /// Extends the base metadata with two entries, each added only when its prerequisites
        /// exist. Without an instrument-layer procedure, or when its setup section is not
        /// SDTSetupSectionData, the base entries come back unchanged; without an ISdtTest test
        /// object, procedureGUID is present but referencepannumber is not.
        /// </summary>
        public override Dictionary<String, String> Metadata
        {
            get
            {
                Dictionary<String, String> metadata = base.Metadata;

                IMercuryProcedure instLayerProcedure = this.InstrumentLayerProcedure;

                if (instLayerProcedure == null)
                {
                    return metadata;
                }

                // The "as" cast yields null for any other setup-section type, and that null ends
                // the getter early instead of throwing.
                SDTSetupSectionData setupSection = instLayerProcedure.SetupSection as SDTSetupSectionData;

                if (setupSection == null)
                {
                    return metadata;
                }

                // Written through the indexer, so a key already supplied by the base is
                // overwritten rather than raising a duplicate-key error.
                metadata["procedureGUID"] = setupSection.ProcedureID.ToString();

                // if we don't have a test object just return the base
                if (!(this.TestObject is ISdtTest))
                {
                    return metadata;
                }

                // The type test just above guarantees this cast succeeds; the pan number is stored
                // as its default ToString text.
                metadata["referencepannumber"] = ((ISdtTest)this.TestObject).ReferencePanNumber.ToString();

                return metadata;
            }
        }
        #region Constructor

        /// <summary>
        /// Constructs an empty ResultMercury.
        /// </summary>
        public ResultsFileMercurySDT()
        {
            // This sets the instrument type, it must be specified in the constructor
            this.InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.MercurySDT;
        }

        #endregion Constructor

        /// <summary>
        /// Gets the SignalsService for this Mercury Instrument
        /// </summary>
        /// <remarks> Cached locally to avoid repetetive casting</remarks>
        public override ISignalsService SignalsService
        {
            // Returns the cached service when one exists. When Doc is null or its instrument is
            // not a TriosMercuryCommonInstrument the result is null and nothing is cached, so a
            // later call tries the lookup again.
            get
            {
                if (_signalsService != null)
                {
                    return _signalsService;
                }

                if (Doc == null)
                {
                    return null;
                }

                // Get theSignals service from the base class property
                TriosMercuryCommonInstrument inst = Doc.Instrument as TriosMercuryCommonInstrument;
                if (inst == null)
                {
                    return null;
                }

                // Cached from here on, so later calls skip the Doc and cast checks; the value is
                // whatever the instrument holds at this first successful call.
                _signalsService = inst.TheSignalsService;

                return _signalsService;
            }
        }

        /// <summary>
        /// Test service
        /// </summary>
        /// <remarks> Cached locally to avoid repetetive casting</remarks>
        public override ITestService TestService
        {
            // Guards first on _isDisposing so that any call made while Dispose is running returns
            // null instead of building a fresh service after the old one was released.
            get
            {
                if (_isDisposing)
                {
                    return null;
                }

                if (_testService != null)
                {
                    return _testService;
                }

                if (Doc == null)
                {
                    return null;
                }

                // The service below is assembled from the instrument's units, instrument,
                // application and notification services plus the SignalsService property, which
                // may itself look up and cache the signals service at this point.
                TriosMercuryCommonInstrument inst = Doc.Instrument as TriosMercuryCommonInstrument;

                //Create a TestService that is specific to this type of Mercury instrument
                _testService = new SdtTestService(inst.TheUnitsService, inst.TheMercuryInstrument, inst.TheApplicationService, inst.TheNotificationService, SignalsService);

                //Create a delegate to handle the methods that are specific to this Mercury instrument type
                _testService.TriosPluginDelegate = inst;

                // Later calls hit the cache check above and return this same instance until
                // Dispose clears it.
                return _testService;
            }
        }

        /// <summary>
        /// Method to set values for the Unique Summary Scalars
        /// </summary>
        /// <param name="summaryScalars"></param>
        protected override void SetUniqueSummaryScalars(CalroVex.CommonComponents.General.ScalarBucket summaryScalars)
        {
            // Copies six pan and mass properties of the sample into the summary scalar bucket.
            // Each line casts Sample to SampleThermal, so the sample must be a SampleThermal or
            // the first cast throws InvalidCastException and no scalar is set.
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalPanType].SetValue(((SampleThermal)Sample).PanType);
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalSamplePanNumber].SetValue(((SampleThermal)Sample).SamplePanNumber);
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalSampleSize].SetValue(((SampleThermal)Sample).SampleSize);
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalReferencePanMass].SetValue(((SampleThermal)Sample).ReferencePanMass);
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalReferencePanNumber].SetValue(((SampleThermal)Sample).ReferencePanNumber);
            summaryScalars[CalroVex.CommonComponents.General.ScalarIds.ThermalSamplePanMass].SetValue(((SampleThermal)Sample).SamplePanMass);
        }

        /// <summary>
        /// Method to get the derived set procedure command for Sdt
        /// </summary>
        /// <returns></returns>
        public override MercuryProcedure GetDerivedSetProcedureCommand()
        {
            // Returns a new SDT procedure command on each call, so callers never share decoded
            // state between uses.
            return new SDTCmdSetProcedureAction();
        }

        /// <summary>
        /// Method to get the derived segment factory for Sdt
        /// </summary>
        /// <returns></returns>
        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            // Likewise returns a fresh SDT segment factory on every call.
            return new SDTInstrumentItemSegmentFactory();
        }

        /// <summary>
        /// Method to get Procedure Parameters for Sdt
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        public override IEnumerable<string[]> GetProcedureParameters(List<MercuryGetRecord> getBucket)
        {
            // Each row is a three-element array: localized label, displayed value, then a fixed
            // key string. Rows are appended in display order, and several rows are added with an
            // Unknown or NotAvailable value instead of being omitted, so their keys appear whether
            // or not the reply was recorded.
            List<string[]> items = new List<string[]>();

            Exception error;
            // Stays false when no sample-mode record exists or its mode is not Dual, and then
            // every label below takes its single-sample form.
            bool isDualSample = false;

            // Get the response for sample mode
            SDTCmdGetSampleModeResponse sampleMode = new SDTCmdGetSampleModeResponse();
            // FirstOrDefault means only the first record with a given substatus is used; any later
            // duplicate is ignored, and null means the reply was never stored.
            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetSampleMode);
            if (record != null)
            {
                // The first four entries of Data are the record header, so a record with 24
                // entries is decoded from GetRange(4, 20). The error result is not checked here;
                // Mode is read from whatever FromBinary left in the object.
                sampleMode.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                isDualSample = (sampleMode.Mode == SampleModeEnum.Dual);
            }

            // Get the response for procedure parameters
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetProcedure);
            // Nearly all procedure rows depend on this reply; without it the method adds one
            // ErrorReading row for the procedure and moves on to the flow-error and pre-weigh
            // rows.
            if (record != null)
            {
                SDTCmdGetProcedureAction procedure = new SDTCmdGetProcedureAction();
                procedure.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // options file
                SDTSetupSectionData optionSection = procedure.SetupSection as SDTSetupSectionData;

                // GUI state
                MercuryProcedurePreamble preamble = ProcedurePreamble;

                items.Add(new[] { Resources.ProcedureName, preamble.Test_ProcedureName, "ProcedureName" });

                // In dual mode the primary sample is labelled as sample A, and a sample B name row
                // follows when the test object is an ISdtTest.
                items.Add(new[] { isDualSample ? Resources.SampleAName : Resources.SampleName, Sample.Name, "SampleName" });
                if(isDualSample && TestObject is ISdtTest)
                {
                    items.Add(new[] { Resources.SampleBName, ((ISdtTest)TestObject).SampleBName, "SampleBName" });
                }

                SDTCmdGetInitialWeightResponse initialWeightCommand = new SDTCmdGetInitialWeightResponse();
                // The mass value is the decoded weight followed by the localized mg text, so a
                // reading of 12.5 shows as "12.5" plus that unit; with no record the row still
                // appears with Unknown.
                record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetInitialWeight);
                if (record != null)
                {
                    initialWeightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                    items.Add(new[] { isDualSample ? Resources.SampleAMass : Resources.SampleMass, string.Format("{0} {1}", initialWeightCommand.Weight_mg, Resources.mg), "SampleMass" });
                }
                else
                {
                    items.Add(new[] { isDualSample ? Resources.SampleAMass : Resources.SampleMass, Resources.Unknown, "SampleMass" });
                }
                // The second mass row is only produced in dual mode, so the single-sample branches
                // of the conditional expressions inside this block never apply.
                if (isDualSample)
                {
                    SDTCmdGetInitialRefWeightResponse initialReferenceWeightCommand = new SDTCmdGetInitialRefWeightResponse();
                    record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetInitialReferenceWeight);
                    if (record != null)
                    {
                        initialReferenceWeightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                        items.Add(new[] { isDualSample ? Resources.SampleBMass : Resources.ReferenceMass, string.Format("{0} {1}", initialReferenceWeightCommand.Weight_mg, Resources.mg), isDualSample ? "SampleBMass" : "ReferenceMass" });
                    }
                    else
                    {
                        items.Add(new[] { isDualSample ? Resources.SampleBMass : Resources.ReferenceMass, Resources.Unknown, isDualSample ? "SampleBMass" : "ReferenceMass" });
                    }
                }

                // Pan numbers come from the setup section and are formatted with the current
                // culture; dual mode relabels them as sample A and sample B, single mode as sample
                // and reference pan.
                items.Add(new[] { isDualSample ? string.Format("{0} {1}", Resources.SampleA, Resources.PanNumber) : Resources.SamplePanNumber, optionSection.SamplePanNumberToLoad.ToString(CultureInfo.CurrentCulture), isDualSample ? string.Format("{0} {1}", "SampleA", "PanNumber") : "SamplePanNumber" });
                items.Add(new[] { isDualSample ? string.Format("{0} {1}", Resources.SampleB, Resources.PanNumber) : Resources.ReferencePanNumber, optionSection.ReferencePanNumberToLoad.ToString(CultureInfo.CurrentCulture), isDualSample ? string.Format("{0}{1}", "SampleB", "PanNumber") : "ReferencePanNumber" });
                // The pan type enum is turned into its display name through
                // MercuryPanTypes.GetName; the sample B pan type row uses the test object's own
                // user string instead.
                items.Add(new[] { isDualSample ? Resources.SampleAPanType : Resources.PanType, MercuryPanTypes.GetName(optionSection.MercuryPanType), isDualSample ? "SampleAPanType" : "PanType" });
                if (isDualSample && TestObject is ISdtTest)
                {
                    items.Add(new[] { Resources.SampleBPanType, ((ISdtTest)TestObject).ReferencePan.UserStringPanType, "SampleBPanType" });
                }
                // A standard row is added only when the test has a standard assigned; notes,
                // project and operator rows always follow from the sample.
                if(TestObject.Standard != null)
                {
                    items.Add(new[] { Resources.Standard, TestObject.Standard.UserName, "StandardName" });
                }
                items.Add(new[] { Resources.Comments, Sample.Notes, "Comments" });
                items.Add(new[] { Resources.ProjectName, Sample.Project, "ProjectName" });
                items.Add(new[] { Resources.Operator, Sample.Operator, "Operator" });

                // These booleans use bool.ToString, so the value column reads "True" or "False"
                // and is not localized like the other values.
                items.Add(new[] { Resources.SkipWeightStabilization, optionSection.SkipWeightStabilization.ToString(), "SkipWeightStabilization" });
                items.Add(new[] { Resources.EnableAirCool, optionSection.AirCoolEnable.ToString(), "EnableAirCool" });
                // The cool-until temperature is only meaningful with air cooling on, so the row is
                // skipped when AirCoolEnable is false.
                if (optionSection.AirCoolEnable)
                {
                    items.Add(new[] { Resources.AirCoolUntilTemperatureIsBelow, optionSection.CoolUntilTemperature.ToString(CultureInfo.CurrentCulture), "AirCoolUntilTemperatureIsBelow" });
                }
                items.Add(new[] { Resources.EndOfTestDelay, optionSection.EndOfRunDelay.ToString(CultureInfo.CurrentCulture), "EndOfTestDelay" });
            }
            // error reading procedure parameters
            else
            {
                items.Add(new[] { Resources.Procedure, Resources.ErrorReading, "Procedure" });
            }

            // Unlike most replies here, a missing stop-on-flow-error record adds no row at all;
            // when present the flag is shown as the localized Yes or No.
            MercuryGDMGetStopOnFlowErrorResponse stopOnFlowErrorCommand = new MercuryGDMGetStopOnFlowErrorResponse();
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)GDMGenericActions.GetStopOnFlowError);
            if (record != null)
            {
                stopOnFlowErrorCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { Resources.StopOnFlowError, stopOnFlowErrorCommand.StopOnFlowError ? Resources.Yes : Resources.No, "StopOnFlowError" });
            }

            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTTransducerGenericActions.GetSamplePreWeighData);
            // Label and key are chosen before the lookup so the present, missing and failed cases
            // all produce a row under the same key.
            string preweighString = isDualSample ? Resources.SampleAMassPreWeigh : Resources.SPreWeigh;
            string preweighKey = isDualSample ? "SampleAMassPreWeigh" : "SPreWeigh";
            if (record != null)
            {
                SDTTransducerGetSamplePreWeighDataResponse preWeightCommand = new SDTTransducerGetSamplePreWeighDataResponse();
                preWeightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                // On a clean decode the reading uses format N3, so 12.34567 becomes "12.346" and
                // 1234.5 becomes "1,234.500" under an English culture; any decode error replaces
                // the value with ErrorReading.
                items.Add(error == null ? new[] { preweighString, string.Format("{0} {1}", preWeightCommand.WeightReading.ToString("N3"), Resources.mg), preweighKey } : new[] { preweighString, Resources.ErrorReading, preweighKey });
            }
            else
            {
                items.Add(new[] { preweighString, Resources.NotAvailable, preweighKey });
            }

            // The sample B pre-weigh row exists only in dual mode and follows the same present,
            // error and NotAvailable pattern as the sample A row.
            if (isDualSample)
            {
                record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTTransducerGenericActions.GetRefPreWeighData);
                if (record != null)
                {
                    SDTTransducerGetRefPreWeighDataResponse preWeightCommand = new SDTTransducerGetRefPreWeighDataResponse();
                    preWeightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                    items.Add(error == null ? new[] { Resources.SampleBMassPreWeigh, string.Format("{0} {1}", preWeightCommand.WeightReading.ToString("N3"), Resources.mg), "SampleBMassPreWeigh" } : new[] { Resources.SampleBMassPreWeigh, Resources.ErrorReading, "SampleBMassPreWeigh" });
                }
                else
                {
                    items.Add(new[] { Resources.SampleBMassPreWeigh, Resources.NotAvailable, "SampleBMassPreWeigh" });
                }
            }

            return items;
        }

        /// <summary>
        /// Method to get Localized signals list for Sdt
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        public override IEnumerable<string[]> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket)
        {
            // Builds one row per signal id in the recorded procedure, numbered from 1, with
            // display text taken from the signals service when the id is known there.
            Exception error;

            // Without the procedure reply there is no signal list, and the method returns a single
            // ErrorReading row instead.
            MercuryGetRecord record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetProcedure);
            if (record != null)
            {
                SDTCmdGetProcedureAction procedure = new SDTCmdGetProcedureAction();
                procedure.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // Maps signal id to display text; it stays empty when the application does not
                // implement IVariablesApp, and then every signal falls back to its enum name.
                Dictionary<int, string> signalDictionary = new Dictionary<int, string>();
                var app = MainApp.App as IVariablesApp;
                if (app != null)
                {
                    var preferences = app.VariablesHandler.VariablePreferences;
                    // Walks every variable the signals service knows for the SDT instrument type;
                    // Dictionary.Add throws if the enumeration yields the same key twice.
                    foreach (KeyValuePair<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> pair in SignalsService.GetEnumerator(MercuryInstrumentTypes.Sdt))
                    {
                        IMercuryVariable variable = pair.Value;
                        // The results variable is looked up for every entry but only read in the
                        // branch below that has no description.
                        Variable resultsVariable = VariablesManager.Instance.FindVariable(pair.Value.VariableDisplay.Id);
                        // If the description is not empty, we should default the follow string to the description
                        // The only case where this occurs is that the variable is a Mercury Calculated Variable
                        if (pair.Value.Description != "")
                        {
                            // The text is the description plus the units in parentheses, so a
                            // description "Weight" with units "mg" gives "Weight (mg)"; empty
                            // units add no suffix.
                            signalDictionary.Add(pair.Key, pair.Value.Description + (variable.Units == "" ? "" : " (" + variable.Units + ")"));
                        }
                        else
                        {
                            // Without a description the name comes from the matching results
                            // variable, resolved under the user's variable preferences, with the
                            // same units suffix.
                            signalDictionary.Add(pair.Key, resultsVariable.GetCurrentName(preferences) + (variable.Units == "" ? "" : " (" + variable.Units + ")"));
                        }
                    }
                }
                // For each signal id the label is Resources.Signal filled with its 1-based
                // position, and the key is "Signal" plus that number, e.g. the third id gives
                // "Signal3". Ids found in the dictionary use its text; other ids use the
                // SdtSignalIds enum name with its first two characters removed. IndexOf returns
                // the first match, so an id listed twice gets the same number both times. ToList
                // runs the query once before returning.
                return procedure.SignalSection.Select(signal => new { signal, localizedString = signalDictionary.ContainsKey(signal) ? signalDictionary[signal] : ((SdtSignalIds)signal).ToString()}).Select(b => new[] { string.Format(Resources.Signal, procedure.SignalSection.IndexOf(b.signal) + 1), signalDictionary.ContainsKey(b.signal)? b.localizedString : b.localizedString.Remove(0, 2), "Signal" + (procedure.SignalSection.IndexOf(b.signal) + 1).ToString()}).ToList();
            }
            else
            {
                List<string[]> items = new List<string[]>();
                items.Add(new[] { Resources.Signals, Resources.ErrorReading, "Signals" });
                return items;
            }
        }

        /// <summary>
        /// Method to get Configuration parameters for Sdt
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        public override IEnumerable<string[]> GetConfigurationParameters(List<MercuryGetRecord> getBucket)
        {
            // Starts with the base class rows, then appends gas sources, sample flow or selected
            // channel, thermocouple type, exotherm direction and sampling mode in that order.
            List<string[]> items = new List<string[]>();

            items.AddRange(base.GetConfigurationParameters(getBucket));

            Exception error;
            MercuryGDMGetSourceOneGasResponse sourceOneGasType = new MercuryGDMGetSourceOneGasResponse();
            
            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSourceOneGasType);
            if (record != null)
            {
                
                sourceOneGasType.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                // The decoded gas enum is converted to display text by LocalizedEnums; the error
                // result of the decode is not consulted.
                string gasType = LocalizedEnums.GasSourceTypeToUserString(sourceOneGasType.SourceOneSampleGas);
                items.Add(new[] { Resources.Gas1Type, gasType, "Gas1Type" });
            }
            else
            {
                items.Add(new[] { Resources.Gas1Type, Resources.Unknown, "Gas1Type" });
            }

            MercuryGDMGetSourceTwoGasTypeResponse sourceTwoGasType = new MercuryGDMGetSourceTwoGasTypeResponse();

            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSourceTwoGasType);

            if (record != null)
            {
               
                sourceTwoGasType.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                string gasType = LocalizedEnums.GasSourceTypeToUserString(sourceTwoGasType.SourceTwoSampleGas);
                items.Add(new[] { Resources.Gas2Type, gasType, "Gas2Type" });
            }
            else
            {
                items.Add(new[] { Resources.Gas2Type, Resources.Unknown, "Gas2Type" });
            }

            MercuryBlendingGDMGetGas3TypeResponse currentGas3Type = new MercuryBlendingGDMGetGas3TypeResponse();

            // Gas 3 and gas 4 rows are added only when their records exist; unlike gases 1 and 2
            // there is no Unknown row for a missing reply.
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryBlendingGDMGenericActions.GetGas03Type);

            if (record != null)
            {
                currentGas3Type.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                string gasType = LocalizedEnums.GasSourceTypeToUserString(currentGas3Type.GasType);
                items.Add(new[] { Resources.Gas3Type, gasType, "Gas3Type" });
            }
            MercuryBlendingGDMGetGas4TypeResponse currentGas4Type = new MercuryBlendingGDMGetGas4TypeResponse();

            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryBlendingGDMGenericActions.GetGas04Type);

            if (record != null)
            {
                currentGas4Type.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                string gasType = LocalizedEnums.GasSourceTypeToUserString(currentGas4Type.GasType);
                items.Add(new[] { Resources.Gas4Type, gasType, "Gas4Type" });
            }
            MercuryBlendingGDMGetSampleFlowRateResponse sampleFlowRateCommand = new MercuryBlendingGDMGetSampleFlowRateResponse();

            // The presence of a sample flow-rate reply decides the branch: with it, blended flow
            // and channel rows are shown; without it, only the selected gas input is reported.
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryBlendingGDMGenericActions.GetSampleFlowRate);

            if (record != null)
            {
                sampleFlowRateCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
              
                items.Add(new[] { Resources.TotalSampleFlow, sampleFlowRateCommand.FlowRate.ToString(CultureInfo.CurrentCulture), "TotalSampleFlow" });
                // Channel B shows the remainder of the primary percentage, so a primary share of
                // 70 is displayed as "30%".
                items.Add(new[] { Resources.ChannelB, (100 - sampleFlowRateCommand.PrimaryGasPercent).ToString(CultureInfo.CurrentCulture) + "%", "ChannelB" });
                // Channel selections go through GetGasSelectionString, which yields "1" to "4" or
                // the literal "None".
                items.Add(new[] { string.Format("{0} {1}", Resources.ChannelA, Resources.GasSelected), GetGasSelectionString(sampleFlowRateCommand.PrimaryChannel), "ChannelAGasSelected" });
                items.Add(new[] { string.Format("{0} {1}", Resources.ChannelB, Resources.GasSelected), GetGasSelectionString(sampleFlowRateCommand.SecondaryChannel), "ChannelBGasSelected" });
            }
            else
            {
                // Gas Mixing without blending is only capable of selecting gas so we need to read the currently selected channel
                MercuryGDMGetSampleGasInputResponse currentSampleGasInput = new MercuryGDMGetSampleGasInputResponse();

                record = getBucket.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSampleGasInput);
                if (record != null)
                {
                    currentSampleGasInput.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                    // Input1 shows "1"; every other decoded state, not only Input2, shows "2".
                    items.Add(new[] { Resources.SelectedGasChannel, currentSampleGasInput.SampleGasInput == MercurySampleGasInputState.Input1 ? "1" : "2", "SelectedGasChannel"});
                }
                else
                {
                    items.Add(new[] { Resources.SelectedGasChannel, Resources.Unknown, "SelectedGasChannel" });
                }
            }
    

            SDTCmdGetThermocoupleTypeResponse thermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();

            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetThermocoupleType);

            if (record != null)
            {
                thermocoupleTypeResponse.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
               
                // The thermocouple enum is translated into display text by LocalizedEnumsValues.
                string thermocoupleTypeName = LocalizedEnumsValues.ThermalCoupleType(thermocoupleTypeResponse.ThermocoupleType);
                items.Add(new[] { Resources.ThermocoupleType, thermocoupleTypeName, "ThermocoupleType" });
            }
            else
            {
                items.Add(new[] { Resources.ThermocoupleType, Resources.Unknown, "ThermocoupleType" });
            }

            // Always adds exactly one exotherm row, reading Up, Down or Unknown depending on the
            // GetExothermDown reply in the same bucket.
            this.AddExothermDirectionItem(getBucket, items);

            SDTCmdGetSampleModeResponse sampleMode = new SDTCmdGetSampleModeResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetSampleMode);
            if (record != null)
            {
                sampleMode.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                // Only Single maps to the single-sample text; any other decoded mode, including
                // Dual, shows the dual-sample text.
                items.Add(new[] { Resources.SamplingMode, sampleMode.Mode == SampleModeEnum.Single ? Resources.SingleSampleMode : Resources.DualSampleMode, "SamplingMode" });
            }
            else
            {
                items.Add(new[] { Resources.SamplingMode, Resources.Unknown, "SamplingMode" });
            }

            return items;
        }

        /// <summary>
        /// Method to get Version parameters for Sdt
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        public override IEnumerable<string[]> GetVersionParameters(List<MercuryGetRecord> getBucket)
        {
            // Appends up to six version rows after the base rows, one per transducer, PCU and
            // autosampler firmware and boot loader reply; a missing record simply omits its row.
            List<string[]> items = new List<string[]>();

            items.AddRange(base.GetVersionParameters(getBucket));

            Exception error;
            MercuryGetVersionResponse transducerVersion = new MercuryGetVersionResponse();
            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetTransducerVersion);
            if (record != null)
            {
                // Each version response is decoded from the record after its header and shown
                // through the response's own ToString.
                transducerVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { Resources.TransducerVersion, record == null ? "" : transducerVersion.ToString(), "TransducerVersion" });
            }

            MercuryGetVersionResponse transducerBootVersion = new MercuryGetVersionResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetTransducerBootLoaderVersion);
            if (record != null)
            {
                transducerBootVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { string.Format("{0} {1}", Resources.Transducer, Resources.Bootloader), record == null ? "" : transducerBootVersion.ToString(), "TransducerBootloader" });
            }

            // The PCU version and boot loader rows follow the same lookup and decode pattern as
            // the transducer pair above.
            MercuryGetVersionResponse pcuVersion = new MercuryGetVersionResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetPCUVersion);
            if (record != null)
            {
                pcuVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { Resources.PCUVersion, record == null ? "" : pcuVersion.ToString(), "PCUVersion" });
            }

            MercuryGetVersionResponse pcuBootVersion = new MercuryGetVersionResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetPCUBootLoaderVersion);
            if (record != null)
            {
                pcuBootVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { string.Format("{0} {1}", Resources.PCU, Resources.Bootloader), record == null ? "" : pcuBootVersion.ToString(), "PCUBootloader" });
            }

            // Autosampler rows come last; when no autosampler replies were recorded none of these
            // rows appear.
            MercuryGetVersionResponse autoSamplerVersion = new MercuryGetVersionResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetAutoSamplerVersion);
            if (record != null)
            {
                autoSamplerVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { Resources.AutoVersion, record == null ? "" : autoSamplerVersion.ToString(), "AutoVersion" });
            }

            MercuryGetVersionResponse autoSamplerBootVersion = new MercuryGetVersionResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryVersionActions.GetAutoSamplerBootLoaderVersion);
            if (record != null)
            {
                autoSamplerBootVersion.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                items.Add(new[] { string.Format("{0} {1}", Resources.AutoSampler, Resources.Bootloader), record == null ? "" : autoSamplerBootVersion.ToString(), "AutoSamplerBootloader" });
            }

            return items;
        }

        /// <summary>
        /// Method to get Calibration Log for Sdt
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        public override IEnumerable<string[]> GetCalibrationLog(List<MercuryGetRecord> getBucket)
        {
            // Rows with a fourth element "H" are section headings; every heading is added
            // unconditionally, so each section shows even when its reply is missing. Within a
            // section: no record gives NotApplied, a decode error gives ErrorReading, an empty
            // GUID gives NotApplied, and otherwise the date and details follow.
            List<string[]> items = new List<string[]> { new[] { Resources.RoomTemperatureCalibration, "", "RoomTemp", "H" } };
            Exception error;

            SDTCmdGetRoomTempResponse roomTempCommand = new SDTCmdGetRoomTempResponse();
            MercuryGetRecord record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetRoomTempCalibration);
            if (record != null)
            {
                roomTempCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (roomTempCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        // DateTime.MinValue marks an unset time; for room temperature the date row
                        // is then simply left out, with no fallback source.
                        if (roomTempCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, roomTempCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtRoomTempDateApplied" });
                        }
                        // Measured and correct temperatures use format N3, so 23.4567 shows as
                        // "23.457".
                        items.Add(new[] { Resources.Measured, roomTempCommand.MeasuredTemperature.ToString("N3"), "SdtRoomTempMeasured" });
                        items.Add(new[] { Resources.Correct, roomTempCommand.CorrectTemperature.ToString("N3"), "SdtRoomTempCorrect" });
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            // Furnace room temperature is handled exactly like room temperature, with its own
            // keys.
            items.Add(new[] { Resources.FurnaceRoomTemp, "", "FurnaceRoomTemp", "H" });

            SDTCmdGetFurnaceRoomTempResponse furnaceRoomTempCommand = new SDTCmdGetFurnaceRoomTempResponse();
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetFurnaceRoomTempCalibration);
            if (record != null)
            {
                furnaceRoomTempCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (furnaceRoomTempCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (furnaceRoomTempCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, furnaceRoomTempCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtFurnaceRoomTempDateApplied" });
                        }
                        items.Add(new[] { Resources.Measured, furnaceRoomTempCommand.MeasuredTemperature.ToString("N3"), "SdtFurnaceRoomTempMeasured" });
                        items.Add(new[] { Resources.Correct, furnaceRoomTempCommand.CorrectTemperature.ToString("N3"), "SdtFurnaceRoomTempCorrect" });
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.DTASignalSetup, "", "DeltaTCalibration", "H" });

            SDTCmdGetDeltaTBaselineCalibrationResponse signalSetupCommand = new SDTCmdGetDeltaTBaselineCalibrationResponse();
            // The first applied calibration summary of the baseline type, or null; it supplies a
            // fallback date, the description and the source file list, and is looked up before the
            // record is known to exist.
            ICalibrationSummaryBase baselineData = TestObject.AppliedCalibrations.FirstOrDefault(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.SDTBaseline);
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetBaselineCalibration);
            if (record != null)
            {
                signalSetupCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (signalSetupCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        // The instrument's own time is preferred; only when it is MinValue is the
                        // date taken from the stored calibration summary, and with neither no date
                        // row is added.
                        if (signalSetupCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, signalSetupCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtBaselineDateApplied" });
                        }
                        else if (baselineData != null)
                        {
                            items.Add(new [] {Resources.DateApplied, baselineData.Date.ToString(CultureInfo.CurrentCulture), "SdtBaselineDateApplied"});
                        }

                        if (baselineData != null)
                        {
                            items.Add(new[] { Resources.Description, baselineData.Description, "SdtBaselineDescription" });
                            // Source files are numbered from 1, so two files give labels
                            // Resources.SourceFiles plus " 1" and " 2" with keys
                            // SdtBaselineCalFilePaths1 and SdtBaselineCalFilePaths2.
                            int index = 0;
                            foreach (var data in baselineData.SourceFiles)
                            {
                                index++;
                                items.Add(new[] { Resources.SourceFiles + " " + index, data.AbsoluteFilePath, "SdtBaselineCalFilePaths" + index.ToString() });
                            }                            
                        }

                        // Detailed calibration points are added only when the application user
                        // level compares at or below Sales.
                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            foreach (SdtDeltaTBaselineValues item in signalSetupCommand.CalPoints)
                            {
                                // Each point shows its temperature followed by the degrees text,
                                // with the baseline value in default ToString form.
                                items.Add(new [] {string.Format("{0} {1}", item.Temp, Resources.DegreesC), item.Baseline.ToString(), "DegreesC"});
                            }
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.WeightCalibration, "", "WeightCalibration", "H" });

            SDTCmdGetWeightCalibrationResponse weightCommand = new SDTCmdGetWeightCalibrationResponse();
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetWeightCalibration);
            if (record != null)
            {
                // The weight calibration has no applied-summary fallback, so an unset TimeApplied
                // simply drops the date row.
                weightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (weightCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (weightCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, weightCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtWeightDateApplied" });
                        }
                        // The nine beam values and ratios are shown with plain ToString, using the
                        // current culture's default numeric format.
                        items.Add(new[] { Resources.ReferenceBeamWeight, weightCommand.ReferenceBeamWeight.ToString(), "ReferenceBeamWeight" });
                        items.Add(new[] { Resources.ReferenceBeamWeightAt200C, weightCommand.ReferenceBeamWeightAt200C.ToString(), "ReferenceBeamWeightAt200C" });
                        items.Add(new[] { Resources.ReferenceBeamGain, weightCommand.ReferenceBeamGain.ToString(), "ReferenceBeamGain" });
                        items.Add(new[] { Resources.SampleBeamWeight, weightCommand.SampleBeamWeight.ToString(), "SampleBeamWeight" });
                        items.Add(new[] { Resources.SampleBeamWeightAt200C, weightCommand.SampleBeamWeightAt200C.ToString(), "SampleBeamWeightAt200C" });
                        items.Add(new[] { Resources.SampleBeamGain, weightCommand.SampleBeamGain.ToString(), "SampleBeamGain" });
                        items.Add(new[] { Resources.WeightRatio, weightCommand.WeightRatio.ToString(), "WeightRatio" });
                        items.Add(new[] { Resources.ReferenceWeight, weightCommand.ReferenceWeight.ToString(), "ReferenceWeight" });
                        items.Add(new[] { Resources.SampleWeight, weightCommand.SampleWeight.ToString(), "SampleWeight" });
                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            items.Add(new[] { Resources.GUID, weightCommand.GUID.ToString(), "GUID" });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.HeatFlowCalibration, "", "HeatFlowCalibration", "H" });

            SDTCmdGetHeatFlowCalibrationResponse heatFlowCommand = new SDTCmdGetHeatFlowCalibrationResponse();
            // The applied heat-flow summary plays the same fallback role for the heat-flow section
            // as baselineData does for the baseline section.
            ICalibrationSummaryBase heatFlowData = TestObject.AppliedCalibrations.FirstOrDefault(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.SDTHeatFlowCalibration);
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetHeatFlowCalibration);
            if (record != null)
            {
                heatFlowCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (heatFlowCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (heatFlowCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, heatFlowCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtHeatFlowDateApplied" });
                        }
                        else if (heatFlowData != null)
                        {
                            items.Add(new [] {Resources.DateApplied, heatFlowData.Date.ToString(CultureInfo.CurrentCulture), "SdtHeatFlowDateApplied"});
                        }

                        if (heatFlowData != null)
                        {
                            items.Add(new[] { Resources.Description, heatFlowData.Description, "SdtHeatFlowDescription" });
                            int index = 0;
                            foreach (var data in heatFlowData.SourceFiles)
                            {
                                index++;
                                items.Add(new[] { Resources.SourceFiles + " " + index, data.AbsoluteFilePath, "SdtHeatFlowCalFilePaths" + index.ToString() });
                            }                            
                        }

                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            foreach (MercuryHeatFlowCalibrationPoint point in heatFlowCommand.ListOfCalibrationPoints)
                            {
                                // Each point reads as temperature plus degrees text, then
                                // baseline, the uV text, two spaces and the E-curve value, e.g.
                                // baseline 1.5 and E-curve 0.98 give "1.5", the uV text, then "
                                // 0.98".
                                items.Add(new[] { string.Format("{0} {1}", point.Temperature, Resources.DegreesC), string.Format("{0} {1}  {2}", point.Baseline, Resources.uV, point.ECurve), "DegreesC" });
                            }
                            items.Add(new[] { Resources.GUID, heatFlowCommand.GUID.ToString(), "GUID" });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.TempCalibration, "", "TempCalibration", "H" });

            SDTCmdGetTemperatureCalibrationResponse temperatureCommand = new SDTCmdGetTemperatureCalibrationResponse();
            // The applied temperature-calibration summary adds description, gas type and pan type
            // rows besides the date fallback and source files.
            ICalibrationSummaryBase tempData = TestObject.AppliedCalibrations.FirstOrDefault<ICalibrationSummaryBase>(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.SDTTemperatureCalibration);
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetTemperatureCalibration);
            if (record != null)
            {
                temperatureCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (temperatureCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (temperatureCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, temperatureCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtTemperatureDateApplied" });
                        }
                        else if (tempData != null)
                        {
                            items.Add(new [] {Resources.DateApplied, tempData.Date.ToString(CultureInfo.CurrentCulture), "SdtTemperatureDateApplied"});
                        }

                        if (tempData != null)
                        {
                            items.Add(new[] { Resources.Description, tempData.Description, "SdtTemperatureDescription" });
                            items.Add(new[] {Resources.GasType, LocalizedEnums.GasSourceTypeToUserString(tempData.GasType), "SdtTemperatureGasType"});
                            items.Add(new[] { Resources.PanType, MercuryPanTypes.GetName(tempData.PanType), "SdtTemperaturePanType" });

                            int index = 0;
                            foreach (var data in tempData.SourceFiles)
                            {
                                index++;
                                items.Add(new[] { Resources.SourceFiles + " " + index, data.AbsoluteFilePath, "SdtTempCalFilePaths" + index.ToString() });
                            }                            
                        }

                        // Labels always carry the counter, while keys drop it for the first pair:
                        // three tables give keys Measured, Known, Measured2, Known2, Measured3 and
                        // Known3.
                        int tempCounter = 0;
                        foreach (SDTTemperatureOffsetTable table in temperatureCommand.TemperatureTableList)
                        {
                            tempCounter++;
                            if (tempCounter == 1)
                            {
                                items.Add(new[] { string.Format("{0} {1}", Resources.Measured, tempCounter), table.Measured.ToString(CultureInfo.CurrentCulture), "Measured" });
                                items.Add(new[] { string.Format("{0} {1}", Resources.Known, tempCounter), table.Correct.ToString(CultureInfo.CurrentCulture), "Known" });
                            }
                            else
                            {
                                items.Add(new[] { string.Format("{0} {1}", Resources.Measured, tempCounter), table.Measured.ToString(CultureInfo.CurrentCulture), "Measured" + tempCounter.ToString() });
                                items.Add(new[] { string.Format("{0} {1}", Resources.Known, tempCounter), table.Correct.ToString(CultureInfo.CurrentCulture), "Known" + tempCounter.ToString() });
                            }
                        }
                        // Offset tables are shown at every user level; only the GUID row is
                        // limited to levels at or below Sales.
                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            items.Add(new[] { Resources.GUID, temperatureCommand.GUID.ToString(), "GUID" });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.DualWeight, "", "DualWeight", "H" });

            SDTCmdGetDualWeightCalibrationResponse dualWeightCommand = new SDTCmdGetDualWeightCalibrationResponse();
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetDualWeightCalibration);
            if (record != null)
            {
                // Dual weight has no applied-summary fallback; its per-temperature points are only
                // listed for user levels at or below Sales.
                dualWeightCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (dualWeightCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (dualWeightCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, dualWeightCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtDualWeightDateApplied" });
                        }
                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            foreach (SDTDualWeightPoints point in dualWeightCommand.DualWeightList)
                            {
                                // Each point's value joins two parts with a comma: the sample
                                // weight label, value and mg text, then the reference weight
                                // label, value and mg text.
                                items.Add(new[] { string.Format("{0} {1}", point.Temperature, Resources.DegreesC), string.Format("{0}, {1}", string.Format("{0} {1} {2}", Resources.SampleWeight, point.SampleWeight, Resources.mg), string.Format("{0} {1} {2}", Resources.ReferenceWeight, point.ReferenceWeight, Resources.mg)), "DegreesC" });
                            }
                            items.Add(new[] { Resources.GUID, dualWeightCommand.GUID.ToString(), "GUID" });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.DualDeltaT, "", "DualDeltaT", "H" });

            SDTCmdGetDualDeltaTCalibrationResponse dualDeltaTCommand = new SDTCmdGetDualDeltaTCalibrationResponse();
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetDualDeltaTCalibration);
            if (record != null)
            {
                // Dual delta T follows the same shape as dual weight, with points listed only for
                // levels at or below Sales.
                dualDeltaTCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    // if the guid is empty, then the calibration was not applied
                    if (dualDeltaTCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (dualDeltaTCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, dualDeltaTCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtDualDeltaTDateApplied" });
                        }
                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            foreach (SDTDualDeltaTPoints point in dualDeltaTCommand.DualDeltaTList)
                            {
                                // The "Delta T A" and "Delta T B" prefixes are fixed English text,
                                // unlike the resource-based labels elsewhere in this log.
                                items.Add(new[] { string.Format("{0} {1}", point.Temperature, Resources.DegreesC), string.Format("{0}, {1}", string.Format("{0} {1} {2}", "Delta T A", point.SampleDeltaT, Resources.uV), string.Format("{0} {1} {2}", "Delta T B", point.ReferenceDeltaT, Resources.uV)), "DegreesC" });
                            }
                            items.Add(new[] { Resources.GUID, dualDeltaTCommand.GUID.ToString(), "GUID" });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            items.Add(new[] { Resources.CellConstantCalibration, "", "CellConstantCalibration", "H" });

            SDTCmdGetKCellCalibrationResponse kCellCalCommand = new SDTCmdGetKCellCalibrationResponse();
            // The applied cell-constant summary gives the date fallback, description, gas type,
            // pan type and source files for this section.
            ICalibrationSummaryBase kData = TestObject.AppliedCalibrations.FirstOrDefault<ICalibrationSummaryBase>(x => x.InstrumentResponse.CalibrationType == CalibrationTypes.KCellCalibration);
            record = getBucket.FirstOrDefault<MercuryGetRecord>(x => x.Substatus == (uint)SDTGenericActions.GetKCellCalibration);
            if (record != null)
            {

                kCellCalCommand.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                // if we get an error reading, tell the user and continue on
                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    if (kCellCalCommand.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        // If the time applied was not valid, then use the one that is stored in the results file
                        if (kCellCalCommand.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, kCellCalCommand.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtKcellDateApplied" });
                        }
                        else if (kData != null)
                        {
                            items.Add(new [] {Resources.DateApplied, kData.Date.ToString(CultureInfo.CurrentCulture), "SdtKcellDateApplied"});
                        }
                        if (kData != null)
                        {
                            items.Add(new[] { Resources.Description, kData.Description, "SdtKcellDescription" });
                            items.Add(new[] { Resources.GasType, LocalizedEnums.GasSourceTypeToUserString(kData.GasType), "SdtKcellGasType" });
                            items.Add(new[] { Resources.PanType, MercuryPanTypes.GetName(kData.PanType), "SdtKcellPanType" });

                            int index = 0;
                            foreach (var data in kData.SourceFiles)
                            {
                                index++;
                                items.Add(new[] { Resources.SourceFiles + " " + index, data.AbsoluteFilePath, "SdtKcellFilePaths" + index.ToString() });
                            }                            
                        }

                        // Every table entry adds a cell constant row and a temperature row, and
                        // all of them share the keys "CellConstant" and "Temperature", so several
                        // entries produce repeated keys.
                        foreach (SdtEnthalpyTable point in kCellCalCommand.TemperatureTableList)
                        {
                            items.Add(new[] { Resources.CellConstant1, point.CellConstant.ToString(CultureInfo.CurrentCulture), "CellConstant" });
                            items.Add(new[] { Resources.Temperature, point.Temperature.ToString(CultureInfo.CurrentCulture), "Temperature" });
                        }

                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            items.Add(new[] { Resources.GUID, kCellCalCommand.GUID.ToString() });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            if (this.TestObject != null)
            {
                // Verification criteria apply only to Cp and CpMDSC tests: the temperature
                // criterion is shown for both, and the enthalpy criterion, formatted like "2.5 %",
                // only for CpMDSC.
                if (this.TestObject.TestType == MercuryProcedureType.Cp || this.TestObject.TestType == MercuryProcedureType.CpMDSC)
                {
                    items.Add(new[] { Resources.VerificationCriteria, "", "VerificationCriteria", "H" });
                    items.Add(new[] { Resources.Verification_Criteria, string.Format("{0} {1}", this.TestObject.VerificationCriteriaTemperature.ToString(CultureInfo.CurrentCulture), Resources.DegreesC), "Verification_Criteria" });
                    if (this.TestObject.TestType == MercuryProcedureType.CpMDSC)
                    {
                        items.Add(new[] { Resources.Verification_CriteriaEnthalpy, string.Format("{0} %", this.TestObject.VerificationCriteriaEnthalpy.ToString(CultureInfo.CurrentCulture)), "Verification_CriteriaEnthalpy" });
                    }
                }
            }            

            items.Add(new[] { Resources.RevCpCalibration, "", "RevCpCalibration", "H" });

            SDTCmdGetRevHeatCapacityCalibrationResponse revCp = new SDTCmdGetRevHeatCapacityCalibrationResponse();

            // The applied reversing heat-capacity summary supplies the date fallback, description,
            // gas type, pan type and source files for the last section.
            ICalibrationSummaryBase revCpCalibration = this.TestObject.AppliedCalibrations.FirstOrDefault(applied => applied.InstrumentResponse.CalibrationType == CalibrationTypes.RevCp);
            

            record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetRevCp);

            if (record != null)
            {
                revCp.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), this.InstrumentProtocolVersion, out error);

                if (error != null)
                {
                    items.Add(new[] { Resources.ErrorReading, "", "ErrorReading" });
                }
                else
                {
                    if (revCp.GUID == Guid.Empty)
                    {
                        items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
                    }
                    else
                    {
                        if (revCp.TimeApplied != DateTime.MinValue)
                        {
                            items.Add(new[] { Resources.DateApplied, revCp.TimeApplied.ToString(CultureInfo.CurrentCulture), "SdtRevCpDateApplied" });
                        }
                        else if (revCpCalibration != null)
                        {
                            items.Add(new[] { Resources.DateApplied, revCpCalibration.Date.ToString(CultureInfo.CurrentCulture), "SdtRevCpDateApplied" });
                        }

                        if(revCpCalibration != null)
                        {
                            items.Add(new[] { Resources.Description, revCpCalibration.Description, "SdtRevCpDescription" });
                            items.Add(new[] { Resources.GasType, LocalizedEnums.GasSourceTypeToUserString(revCpCalibration.GasType), "SdtRevCpGasType" });
                            items.Add(new[] { Resources.PanType, MercuryPanTypes.GetName(revCpCalibration.PanType), "SdtRevCpPanType" });

                            int index = 0;
                            foreach(var data in revCpCalibration.SourceFiles)
                            {
                                index++;
                                items.Add(new[] { Resources.SourceFiles + " " + index, data.AbsoluteFilePath, "SdtRevCpFilePaths" + index.ToString() });
                            }
                        }

                        if (MainApp.App.UserLevel <= ApplicationUserLevel.Sales)
                        {
                            // Each table entry becomes a row whose label is its 1-based position
                            // and whose value is temperature, degrees text, Cp text and value,
                            // e.g. the second entry at 150 with Cp 1.8 gives label "2" and "150",
                            // the degrees text, " ", the Cp text, ": 1.8". IndexOf returns the
                            // first equal entry, so equal entries share a number.
                            items.AddRange(revCp.RevHeatCapacityTable.Select(item => new[] {
                                        (revCp.RevHeatCapacityTable.IndexOf(item) + 1).ToString(CultureInfo.CurrentCulture),
                                    string.Format("{0}{1} {2}: {3}", item.Temp.ToString(CultureInfo.CurrentCulture), Resources.DegreesC, Resources.Cp, item.Cp.ToString(CultureInfo.CurrentCulture)),
                                  "DegreesC" }));
                            items.Add(new[] { Resources.GUID, revCp.GUID.ToString() });
                        }
                    }
                }
            }
            else
            {
                items.Add(new[] { Resources.NotApplied, "", "NotApplied" });
            }

            return items;
        }

        /// <summary>
        /// Method to get gas selection string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetGasSelectionString(BlendingChannelSelectionEnum value)
        {
            // Maps the four blending inputs to "1" through "4"; any other value falls to the
            // default and yields the fixed text "None", which is not localized.
            switch(value)
            {
                case BlendingChannelSelectionEnum.Input1:
                    return "1";
                case BlendingChannelSelectionEnum.Input2:
                    return "2";
                case BlendingChannelSelectionEnum.Input3:
                    return "3";
                case BlendingChannelSelectionEnum.Input4:
                    return "4";
                default:
                    return "None";
            }
        }

        /// <summary>
        /// Method to add exotherm direction item
        /// </summary>
        /// <param name="getBucket"></param>
        /// <param name="items"></param>
        private void AddExothermDirectionItem(IEnumerable<MercuryGetRecord> getBucket, List<string[]> items)
        {
            // The direction comes from the GetExothermDown reply in the given bucket, and is
            // Unknown only when that reply is absent.
            MercuryExothermDirectionEnum exothermDirection = this.GetExothermDirection(getBucket);

            string exoTherm;
            switch (exothermDirection)
            {
                case MercuryExothermDirectionEnum.Down:
                    exoTherm = Resources.Down;
                    break;
                case MercuryExothermDirectionEnum.Up:
                    exoTherm = Resources.Up;
                    break;
                default:
                    exoTherm = Resources.Unknown;
                    break;
            }

            items.Add(new[] { Resources.ExothermDirection, exoTherm, "ExothermDirection" });
        }

        /// <summary>
        /// Create a metric
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // Serialized on Key like Clone; the matrix is checked through CheckParameter.ForNull
            // before a new SDT calculator is built around it, and each call returns a separate
            // calculator.
            lock (Key)
            {
                CheckParameter.ForNull(matrix);
                return new ResultsMatrixCalculatorMercurySdt(matrix);
            }
        }

        /// <summary>
        /// Read a frame
        /// </summary>
        /// <param name="record"></param>
        public override void AddRecord(IMercuryRecord record)
        {
            // The base class handles the record first; only records tagged "GET " (with the
            // trailing space) get the extra handling below, and other tags fall through untouched.
            base.AddRecord(record);
            Exception error;
            switch (record.Tag)
            {
                case "GET ":
                    // A record carrying the GET tag but of another type is left to the base class
                    // and skipped here.
                    MercuryGetRecord getRecord = record as MercuryGetRecord;
                    if (getRecord == null)
                    {
                        return;
                    }
                    // Add signal adjustment, signal information, and signal calibration info to the results here
                    try
                    {
                        // Each handled substatus decodes its reply and writes a scalar or sample
                        // field; any substatus not listed is ignored. The Contains then Add
                        // pattern ensures the scalar exists before the indexer sets it, so the
                        // first record creates it and later ones overwrite it.
                        switch (getRecord.Substatus)
                        {
                            case (uint)SDTGenericActions.GetThermocoupleType:
                                {
                                    SDTCmdGetThermocoupleTypeResponse thermocoupleType = new SDTCmdGetThermocoupleTypeResponse();
                                    // The decode error is not checked here, so the scalar is set
                                    // from whatever the response holds even after a failed decode.
                                    thermocoupleType.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                    // add thermocouple type scalar
                                    if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.ThermocoupleType_int))
                                    {
                                        this.ScalarPool.MainBucket.Add(ThermalScalarIds.ThermocoupleType_int);
                                    }
                                    // The thermocouple enum is stored as its integer value, not
                                    // its name.
                                    this.ScalarPool.MainBucket[ThermalScalarIds.ThermocoupleType_int].SetValue((int)thermocoupleType.ThermocoupleType);
                                    break;
                                }
                            case (uint)SDTGenericActions.GetExothermDown:
                            {
                                SDTCmdGetExothermDownResponse getDownResponse = new SDTCmdGetExothermDownResponse();
                                getDownResponse.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                                // add exotherm direction scalar
                                if (!this.ScalarPool.MainBucket.Contains(ScalarIds.IsExothermDown))
                                {
                                    this.ScalarPool.MainBucket.Add(ScalarIds.IsExothermDown);
                                }

                                // Stored as true only for Down; Up and any other decoded value
                                // both store false.
                                this.ScalarPool.MainBucket[ScalarIds.IsExothermDown].SetValue(getDownResponse.ExothermDirection == MercuryExothermDirectionEnum.Down);
                                break;
                            }
                            case (uint)SDTGenericActions.GetBaselineCalibration: // Adding Baseline  
                            {
                                SDTCmdGetDeltaTBaselineCalibrationResponse baseline = new SDTCmdGetDeltaTBaselineCalibrationResponse();
                                baseline.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.BaselineCalId))
                                {
                                    this.ScalarPool.MainBucket.Add(ThermalScalarIds.BaselineCalId);
                                }

                                // The baseline calibration is identified in the scalar pool by its
                                // GUID string; the weight and heat-flow cases below store their
                                // GUIDs the same way.
                                this.ScalarPool.MainBucket[ThermalScalarIds.BaselineCalId].SetValue(baseline.GUID.ToString());
                                break;
                            }
                            case (uint)SDTGenericActions.GetWeightCalibration: // Adding Weight Calibration 
                            {
                                SDTCmdGetWeightCalibrationResponse weightCal = new SDTCmdGetWeightCalibrationResponse();
                                weightCal.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.WeightCalId))
                                {
                                    this.ScalarPool.MainBucket.Add(ThermalScalarIds.WeightCalId);
                                }

                                this.ScalarPool.MainBucket[ThermalScalarIds.WeightCalId].SetValue(weightCal.GUID.ToString());
                                break;
                            }
                            case (uint)SDTGenericActions.GetHeatFlowCalibration: // Heat Flow Calibration (SampleMass)
                            {
                                SDTCmdGetHeatFlowCalibrationResponse heatflowCal = new SDTCmdGetHeatFlowCalibrationResponse();
                                heatflowCal.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.HeatFlowCalId))
                                {
                                    this.ScalarPool.MainBucket.Add(ThermalScalarIds.HeatFlowCalId);
                                }

                                this.ScalarPool.MainBucket[ThermalScalarIds.HeatFlowCalId].SetValue(heatflowCal.GUID.ToString());
                                break;
                            }
                            case (uint)SDTGenericActions.GetProcedure: // Get Procedure
                            {
                                SDTCmdGetProcedureAction procedure = new SDTCmdGetProcedureAction();
                                SDTSetupSectionData optionSection = procedure.SetupSection as SDTSetupSectionData;

                                procedure.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.PanTypeId))
                                {
                                    this.ScalarPool.MainBucket.Add(ThermalScalarIds.PanTypeId);
                                }

                                // The pan type is saved as the enum's name via ToString, not as
                                // localized display text.
                                this.ScalarPool.MainBucket[ThermalScalarIds.PanTypeId].SetValue(optionSection.MercuryPanType.ToString());
                                break;
                            }
                            case (uint)SDTGenericActions.GetInitialWeight: // Get Initial Weight
                            {
                                SDTCmdGetInitialWeightResponse initWeight = new SDTCmdGetInitialWeightResponse();
                                bool readSucceeded = initWeight.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                // The TestType scalar must already exist and hold a
                                // MercuryProcedureType name; otherwise Enum.Parse throws, and the
                                // catch below reports it so the sample size stays as it was.
                                string testType = this.ScalarPool.MainBucket[ThermalScalarIds.TestType].GetString();
                                MercuryProcedureType procedureType = (MercuryProcedureType)Enum.Parse(typeof(MercuryProcedureType), testType);
                                // For these four procedure types the sample size comes from the
                                // test's SampleMassCal rather than the weighed value, and the
                                // decode result is not consulted; both sources are scaled by 1e-6,
                                // so 12.5 becomes 0.0000125.
                                if (procedureType == MercuryProcedureType.PressureDSCPower || procedureType == MercuryProcedureType.CpMDSC || procedureType == MercuryProcedureType.PressureOnlyDSC || procedureType == MercuryProcedureType.InitializeTransducer)
                                {
                                    if (this.TestObject != null)
                                    {
                                        (this.Sample as SampleThermal).SampleSize = ((ISdtTest)this.TestObject).SampleMassCal.DoubleValue * 1e-6;
                                    }
                                }
                                else if (readSucceeded)
                                {
                                    (this.Sample as SampleThermal).SampleSize = initWeight.Weight_mg * 1e-6;
                                }
                                // For other procedure types the weighed value is used only when
                                // FromBinary reported success; a failed read leaves the earlier
                                // sample size in place.
                                break;
                            }
                            case (uint)SDTGenericActions.GetInitialReferenceWeight: // Get Initial Reference Weight
                            {
                                SDTCmdGetInitialRefWeightResponse initRefWeight = new SDTCmdGetInitialRefWeightResponse();
                                // The reference size is updated only when FromBinary returns true,
                                // using the same 1e-6 scaling as the sample size.
                                if (initRefWeight.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error))
                                {
                                    (this.Sample as SampleThermal).ReferenceSize = initRefWeight.Weight_mg * 1e-6;
                                }
                                break;
                            }
                            case (uint)SDTGenericActions.GetSampleMode: // Get Sample Mode
                                {
                                    SDTCmdGetSampleModeResponse sampleMode = new SDTCmdGetSampleModeResponse();
                                    sampleMode.FromBinary(getRecord.Data.GetRange(HeaderSizeWithoutComplement, getRecord.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                                    // Unlike the other cases, this scalar is only written after a
                                    // decode with no error, so a bad reply leaves any earlier
                                    // dual-mode value unchanged.
                                    if (error == null)
                                    {
                                        // add dual sample mode scalar
                                        if (!this.ScalarPool.MainBucket.Contains(ThermalScalarIds.IsDualSampleMode))
                                        {
                                            this.ScalarPool.MainBucket.Add(ThermalScalarIds.IsDualSampleMode);
                                        }
                                        this.ScalarPool.MainBucket[ThermalScalarIds.IsDualSampleMode].SetValue(sampleMode.Mode == SampleModeEnum.Dual);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure while decoding is reported at Debug level without a dialog;
                        // the record itself was already passed to the base class, and scalars set
                        // earlier stay set.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000, "Exception creating scalar bucket in results file: " + e.InnerException, null, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the Procedure type for this results file
        /// </summary>
        /// <returns></returns>
        protected override ITest CreateEmptyTestForDeserializing()
        {
            // Builds an empty test ready to be filled from stored data, wired to this file's
            // TestService and the instrument's units, instrument and application services, with
            // status NotStarted. Dispatcher.CurrentDispatcher binds it to the calling thread's
            // dispatcher, creating one for that thread if none exists.
            TriosMercuryCommonInstrument triosMercuryCommonInstrument = Doc.Instrument as TriosMercuryCommonInstrument;

            return new SdtTest(this.TestService, Dispatcher.CurrentDispatcher, triosMercuryCommonInstrument.TheUnitsService, triosMercuryCommonInstrument.TheMercuryInstrument, triosMercuryCommonInstrument.TheApplicationService, MercuryTestStatus.NotStarted);
        }

        /// <summary>
        /// Answers the exotherm scalar from the stored records when they contain a direction, and
        /// in that case also updates the thermal sample's flag as a side effect; every other id, or
        /// an unknown direction, goes to the base class.
        /// </summary>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            bool isExodown;
            if (scalarId == ScalarIds.IsExothermDown && this.GetExothermDirection(out isExodown))
            {
                this.SetExotherm(isExodown);
                Scalar scalar = new Scalar(ScalarIds.IsExothermDown);
                scalar.SetValue(isExodown);
                return scalar;
            }
            return base.GetGraphTextItem(scalarId);
        }

        /// <summary>
        /// Sets the sample's exotherm flag only when the sample is a SampleThermal; for any other
        /// sample it does nothing.
        /// </summary>
        private void SetExotherm(bool isExothermDown)
        {
            SampleThermal sampleThermal = base.Sample as SampleThermal;
            if (sampleThermal != null)
            {
                sampleThermal.IsExothermDown = isExothermDown;
            }
        }
        /// <summary>
        /// The found flag is ignored: when the records hold no direction, isExodown keeps its
        /// default of true, so the sample is marked exotherm-down after reload.
        /// </summary>
        public override void CompleteReloadData()
        {
            bool isExodown;
            this.GetExothermDirection(out isExodown);
            this.SetExotherm(isExodown);
        }

        /// <summary>
        /// Toggles the matrix only when the sample has a recorded exotherm flag, the records give a
        /// direction and the two disagree; e.g. sample flag false with records saying Down toggles
        /// once. The sample's own flag is not changed here.
        /// </summary>
        public override void MakeDataConsistent(ResultsMatrix matrix)
        {
            SampleThermal sampleThermal = base.Sample as SampleThermal;
            bool isExodown;
            if (sampleThermal != null && sampleThermal.ContainsExothermDown && this.GetExothermDirection(out isExodown) && isExodown != sampleThermal.IsExothermDown)
            {
                ResultsMatrixCalculatorThermal.ToggleExotherm(matrix);
            }
        }

        public override object Clone()
        {
            // Cloning runs under the same Key lock as CreateCalculator; the copy starts as a new
            // instance with its own empty service caches and then takes this file's data through
            // CopyFrom.
            lock (Key)
            {
                ResultsFileMercurySDT newResults = new ResultsFileMercurySDT();
                newResults.CopyFrom(this);
                return newResults;
            }
        }

        /// <summary>
        /// Writes the cell constant from the results file records as a tab separated line
        /// </summary>
        /// <param name="writer">an open text writer</param>
        /// <param name="sample">the sample of the test</param>
        public void WriteKCell(TextWriter writer, SampleThermal sample)
        {
            // Writes at most one line and nothing at all when there are no records, no
            // cell-constant reply, a decode error or an empty table.
            if (Records == null)
            {
                return;
            }

            List<MercuryGetRecord> getRecords = Records.OfType<MercuryGetRecord>().ToList();

            SDTCmdGetKCellCalibrationResponse kCellResponse = new SDTCmdGetKCellCalibrationResponse();
            MercuryGetRecord record = getRecords.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetKCellCalibration);
            if (record != null)
            {
                Exception error;
                // Like every other parse, this one skips the record's header.
                kCellResponse.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);
                if (error == null)
                {
                    if (kCellResponse.TemperatureTableList != null && kCellResponse.TemperatureTableList.Count > 0)
                    {
                        StringBuilder builder = new StringBuilder("Kcell");
                        builder.Append("\t");
                        // Only the first table entry is written, in whatever text its ToString
                        // produces, after "Kcell" and a tab.
                        builder.Append(kCellResponse.TemperatureTableList[0]);
                        writer.WriteLine(builder.ToString());
                    }
                }
            }
        }

        #region IDisposable members

        protected override void Dispose(bool isDisposing)
        {
            bool wasDisposed = AlreadyDisposed; // Must record before base call

            _isDisposing = isDisposing; // This is carefully timed, don't let the base change the value of this variable

            // base Dispose closes files and prevents any other dispose work to be done until this dispose is done
            base.Dispose(isDisposing);

            // The test service is released only on the first managed dispose; a later call sees
            // wasDisposed true and skips it, and a finalizer-path call with isDisposing false
            // never touches it.
            if (_isDisposing && !wasDisposed)
            {
                // Dispose of the test service
                if (_testService != null)
                {
                    _testService.Dispose();
                    _testService = null;
                }
            }
        }

        #endregion
        #region Private instance methods

        /// <summary>
        /// Method to get the exo therm direction
        /// </summary>
        /// <param name="getBucket"></param>
        /// <returns></returns>
        private MercuryExothermDirectionEnum GetExothermDirection(IEnumerable<MercuryGetRecord> getBucket)
        {
            // Starts at Unknown and stays there only when no GetExothermDown record exists. Once a
            // record is found, Up maps to Up and every other decoded value, including a failed
            // decode, maps to Down.
            MercuryExothermDirectionEnum exoDirection = MercuryExothermDirectionEnum.Unknown;
            SDTCmdGetExothermDownResponse downResponse = new SDTCmdGetExothermDownResponse();

            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetExothermDown);
            if (record != null)
            {
                Exception error;
                downResponse.FromBinary(record.Data.GetRange(HeaderSizeWithoutComplement, record.Data.Count() - HeaderSizeWithoutComplement), InstrumentProtocolVersion, out error);

                exoDirection = downResponse.ExothermDirection == MercuryExothermDirectionEnum.Up ? MercuryExothermDirectionEnum.Up : MercuryExothermDirectionEnum.Down;
            }

            return exoDirection;
        }

        /// <summary>
        /// Reports true only when the records contain a GetExothermDown reply; exoThermDown
        /// defaults to true and is overwritten only in that case. Each call rebuilds the list of
        /// get records from Records.
        /// </summary>
        private bool GetExothermDirection(out bool exoThermDown)
        {
            bool foundDirection = false;
            exoThermDown = true;
            List<MercuryGetRecord> getRecords = Records.OfType<MercuryGetRecord>().ToList();

            MercuryExothermDirectionEnum direction = this.GetExothermDirection(getRecords);
            if (direction != MercuryExothermDirectionEnum.Unknown)
            {
                exoThermDown = direction == MercuryExothermDirectionEnum.Down;
                foundDirection = true;
            }

            return foundDirection;
        }

        /// <summary>
        /// Returns a new SDT print helper bound to this file's document on every call.
        /// </summary>
        protected override MercuryPrintHelper GetPrintHelper()
        {
            return new MercurySdtPrintHelper(Doc);
        }

        #endregion Private instance methods
    }

}
