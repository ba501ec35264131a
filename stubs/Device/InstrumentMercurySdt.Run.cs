// Stand-in for the SDT's run (the instrument, not in this repository): it loads a test's procedure, answers the GET
// requests from its state and plays back a data file. Data file: plain text, whitespace-separated; blank lines and
// lines starting with '#' are skipped; the first other line holds the signal ids (SdtSignalIds numbers), each further
// line the values of one point in that order (invariant culture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.MercuryGenericActions;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryInstrumentService;

namespace CalroVex.InstrumentSupport
{
    /// <summary>A data point the instrument sends: a value for each signal id.</summary>
    public class MercuryDataRecord : CalroVex.InstrumentSupport.IMercuryRecord
    {
        /// <summary>Creates the point.</summary>
        public MercuryDataRecord(IList<int> signalIds, IList<double> values)
        {
            SignalIds = signalIds;
            Values = values;
        }

        /// <summary>"DATA".</summary>
        public string Tag
        {
            get { return "DATA"; }
        }

        /// <summary>The signal ids, in the order of the values.</summary>
        public IList<int> SignalIds { get; }

        /// <summary>The values.</summary>
        public IList<double> Values { get; }
    }
}

namespace CalroVex.InstrumentMercurySdt
{
    /// <summary>The SDT's run.</summary>
    public partial class SDTInstrument
    {
        private static readonly MercuryResponse[] CalibrationAnswers =
        {
            new SDTCmdGetDeltaTBaselineCalibrationResponse(), new SDTCmdGetWeightCalibrationResponse(), new SDTCmdGetHeatFlowCalibrationResponse(),
            new SDTCmdGetTemperatureCalibrationResponse(), new SDTCmdGetDualWeightCalibrationResponse(), new SDTCmdGetDualDeltaTCalibrationResponse(),
            new SDTCmdGetKCellCalibrationResponse(), new SDTCmdGetRevHeatCapacityCalibrationResponse()
        };

        private static readonly SDTGenericActions[] CalibrationActions =
        {
            SDTGenericActions.GetBaselineCalibration, SDTGenericActions.GetWeightCalibration, SDTGenericActions.GetHeatFlowCalibration,
            SDTGenericActions.GetTemperatureCalibration, SDTGenericActions.GetDualWeightCalibration, SDTGenericActions.GetDualDeltaTCalibration,
            SDTGenericActions.GetKCellCalibration, SDTGenericActions.GetRevCp
        };

        /// <summary>The firmware version each node and boot loader reports (the autosampler's only while it is available).</summary>
        public MercuryGetVersionResponse FirmwareVersion { get; set; } = new MercuryGetVersionResponse { Major = 2, Minor = 1 };

        /// <summary>The settings each run answers with, by GET substatus: thermocouple, exotherm direction, gases (a blending module), room-temperature calibrations.</summary>
        public Dictionary<uint, IInstrumentItem> Settings { get; } = new Dictionary<uint, IInstrumentItem>
        {
            { (uint)SDTGenericActions.GetThermocoupleType, new SDTCmdGetThermocoupleTypeResponse { ThermocoupleType = MercuryThermocoupleTypeEnum.TC_TYPE_R } },
            { (uint)SDTGenericActions.GetExothermDown, new SDTCmdGetExothermDownResponse { ExothermDirection = MercuryExothermDirectionEnum.Down } },
            { (uint)GDMGenericActions.GetSourceOneGasType, new MercuryGDMGetSourceOneGasResponse { SourceOneSampleGas = MercurySourceTwoGasType.Nitrogen } },
            { (uint)GDMGenericActions.GetSourceTwoGasType, new MercuryGDMGetSourceTwoGasTypeResponse { SourceTwoSampleGas = MercurySourceTwoGasType.Air } },
            { (uint)GDMGenericActions.GetSampleGasInput, new MercuryGDMGetSampleGasInputResponse { SampleGasInput = MercurySampleGasInputState.Input1 } },
            { (uint)GDMGenericActions.GetStopOnFlowError, new MercuryGDMGetStopOnFlowErrorResponse { StopOnFlowError = true } },
            { (uint)MercuryBlendingGDMGenericActions.GetGas03Type, new MercuryBlendingGDMGetGas3TypeResponse() },
            { (uint)MercuryBlendingGDMGenericActions.GetGas04Type, new MercuryBlendingGDMGetGas4TypeResponse() },
            { (uint)MercuryBlendingGDMGenericActions.GetSampleFlowRate, new MercuryBlendingGDMGetSampleFlowRateResponse { FlowRate = 100f, PrimaryGasPercent = 100f, SecondaryChannel = BlendingChannelSelectionEnum.Input2 } },
            { (uint)SDTGenericActions.GetRoomTempCalibration, new SDTCmdGetRoomTempResponse() },
            { (uint)SDTGenericActions.GetFurnaceRoomTempCalibration, new SDTCmdGetFurnaceRoomTempResponse() }
        };

        /// <summary>Loads the SDT test's procedure (setup from the test, the data file's signals, the segments' forms); the records: procedure, sampling mode, weights (the pans' sample masses), settings, versions, calibrations held (else empty), then a data record a row.</summary>
        public IMercuryProcedure Run(ITest test, string dataFile, out List<IMercuryRecord> records)
        {
            var sdtTest = (ISdtTest)test;
            var sdtProcedure = (ISdtProcedure)test.Procedure;
            var rows = File.ReadLines(dataFile).Select(line => line.Trim()).Where(line => line.Length > 0 && line[0] != '#')
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToList();
            var signals = rows.Count == 0 ? new List<int>() : rows[0].Select(id => int.Parse(id, CultureInfo.InvariantCulture)).ToList();

            var procedure = new SDTCmdGetProcedureAction { TemplateType = test.TestType };
            procedure.SignalSection.AddRange(signals);
            procedure.Segments.AddRange(test.Procedure.Segments.OfType<CalroVex.MercuryCommonTestService.Model.Segment>().Select(s => s.InstrumentItemSegment).Where(s => s != null));
            var setup = (SDTSetupSectionData)procedure.SetupSection;
            setup.ProcedureID = Guid.NewGuid();
            setup.SamplePanNumberToLoad = test.SamplePanNumber;
            setup.ReferencePanNumberToLoad = sdtTest.ReferencePanNumber;
            setup.MercuryPanType = test.SamplePan.PanType;
            setup.SkipWeightStabilization = sdtTest.SkipWeightStabilization;
            setup.AirCoolEnable = sdtProcedure.AirCoolEnable;
            setup.CoolUntilTemperature = (float)sdtProcedure.CoolUntilTemperature.DoubleValue;
            setup.EndOfRunDelay = (float)sdtProcedure.EndOfTestDelay.DoubleValue;

            var answers = new List<IMercuryRecord>();
            Action<object, IInstrumentItem> answer = (action, item) => answers.Add(new MercuryGetRecord(Convert.ToUInt32(action, CultureInfo.InvariantCulture), item.ToBinary(InstrumentProtocolVersion)));
            answer(SDTGenericActions.GetProcedure, procedure);
            answer(SDTGenericActions.GetSampleMode, new SDTCmdGetSampleModeResponse { Mode = Cortex.SamplingMode });
            answer(SDTGenericActions.GetInitialWeight, new SDTCmdGetInitialWeightResponse { Weight_mg = (float)test.SamplePan.SampleMass.DoubleValue });
            answer(SDTGenericActions.GetInitialReferenceWeight, new SDTCmdGetInitialRefWeightResponse { Weight_mg = (float)sdtTest.ReferencePan.SampleMass.DoubleValue });
            answer(SDTTransducerGenericActions.GetSamplePreWeighData, new SDTTransducerGetSamplePreWeighDataResponse { WeightReading = (float)test.SamplePan.SampleMass.DoubleValue });
            if (Cortex.SamplingMode == SampleModeEnum.Dual)
            {
                answer(SDTTransducerGenericActions.GetRefPreWeighData, new SDTTransducerGetRefPreWeighDataResponse { WeightReading = (float)sdtTest.ReferencePan.SampleMass.DoubleValue });
            }

            foreach (var setting in Settings)
            {
                answer(setting.Key, setting.Value);
            }
            foreach (MercuryVersionActions action in Enum.GetValues(typeof(MercuryVersionActions)))
            {
                if (AutoSampler.IsAvailable || action < MercuryVersionActions.GetAutoSamplerVersion)
                {
                    answer(action, FirmwareVersion);
                }
            }

            for (int i = 0; i < CalibrationActions.Length; i++)
            {
                var held = Cortex.GetCalibration(CalibrationAnswers[i].CalibrationType) as IInstrumentItem;
                answer(CalibrationActions[i], held != null && held.GetType() == CalibrationAnswers[i].GetType() ? held : CalibrationAnswers[i]);
            }

            foreach (var row in rows.Skip(1))
            {
                if (row.Length != signals.Count)
                {
                    throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "A row of {0} holds {1} values for {2} signals.", dataFile, row.Length, signals.Count));
                }
                answers.Add(new MercuryDataRecord(signals, row.Select(value => double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture)).ToList()));
            }

            records = answers;
            return procedure;
        }
    }
}
