/*
 * Checks that a set of results files can feed an SDT Mercury calibration, and copies thermocouple
 * and gas settings into the calibration analysis file. CanTransform requires every input file to
 * be an SDT Mercury file whose first thermocouple-type get-record decodes, and all files must
 * report the same type. It sets LastResult on the file-type and mismatch failures and on success.
 * SetAnalysisScalarsAndMeta runs the base method first, then reads get-records of the first input
 * file only, matched by Substatus, and writes the decoded values into the analysis file's main
 * scalar bucket. The baseline transform calls both methods before its own checks and scalars.
 */
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercurySdt;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.Transformations;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    public abstract class SdtBaseTransformation : MercuryTransformationBase
    {
        public override bool CanTransform(System.Collections.Generic.List<ResultsFile> results)
        {
            // The shared base checks run first; when they fail, this method returns at once and
            // leaves LastResult as the base left it.
            if (!base.CanTransform(results))
                return false;

            // On an empty list All is true and the loop below never runs, so only the base check
            // can reject an empty selection.
            if (!results.All(file => file is ResultsFileMercurySDT))
            {
                if (CanTransformLoggingEnabled)
                    MainAppNotify.NotifyNoDialogDebug("Calibration options disabled, A file is not a SDT Mercury file");
                LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_IS_NOT_SDT_FILE;
                return false;
            }

            // Holds the localized type name of the first file read; it stays empty until that
            // first file sets it, and each later file is compared against it.
            string thermocoupleType = string.Empty;
            foreach (ResultsFileMercurySDT file in results)
            {
                var getRecords = file.Records.OfType<InstrumentSupport.MercuryGetRecord>().ToList();
                string currentThermocoupleType;
                System.Exception ex;

                SDTCmdGetThermocoupleTypeResponse thermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();

                // Only the first record with the thermocouple Substatus is used; any later ones
                // are ignored.
                var record = getRecords.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetThermocoupleType);
                if (record != null)
                {
                    // The first four bytes of the record data are skipped and the rest is decoded.
                    // Protocol version 0 is passed here, while SetAnalysisScalarsAndMeta passes
                    // the file's own version. A record that does not decode blocks the transform
                    // like a missing one.
                    if (!thermocoupleTypeResponse.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), 0, out ex))
                    {
                        // This failure and the missing-record one below return false without
                        // setting LastResult, so LastResult keeps whatever value it had before.
                        MainAppNotify.NotifyNoDialogDebug("Cannot transform Weight Calibration: Thermocouple Type unreadable in file");
                        return false;
                    }
                    // Files are compared by the localized name of their type rather than the raw
                    // enum value. Two files whose types map to the same name pass, and any
                    // difference ends the check as a mismatch.
                    currentThermocoupleType = LocalizedEnumsValues.ThermalCoupleType(thermocoupleTypeResponse.ThermocoupleType);
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Cannot transform Weight Calibration: Thermocouple Type missing in file");
                    return false;
                }

                // The first file sets the reference type; every later file must match it.
                if (thermocoupleType == string.Empty)
                {
                    thermocoupleType = currentThermocoupleType;
                }
                else
                {
                    if (currentThermocoupleType != thermocoupleType)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Selected Files Thermocouple type mismatch, calibration options disabled");
                        LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_EXCEPTION_THERMALCOUPLE_TYPE_MISMATCH;
                        return false;
                    }
                    thermocoupleType = currentThermocoupleType;
                }
            }

            // Success is recorded only after every file has passed the record and type checks.
            LastResult = ThermalCommon.Calibration.AutoCalResult.TRAN_SUCCESS;
            return true;
        }

        public override void SetAnalysisScalarsAndMeta(System.Collections.Generic.List<ResultsFile> inputFiles, ResultsFileMercuryCalAnalysis analysisFile)
        {
            base.SetAnalysisScalarsAndMeta(inputFiles, analysisFile);

            System.Exception ex;

            // Only the first input file supplies the values below; the cast relies on CanTransform
            // having confirmed that every input is an SDT Mercury file.
            ResultsFileMercurySDT inputFile = inputFiles[0] as ResultsFileMercurySDT;
            var getRecords = inputFile.Records.OfType<InstrumentSupport.MercuryGetRecord>().ToList();

            var currentScalarBucket = analysisFile.ScalarPool.MainBucket;

            SDTCmdGetThermocoupleTypeResponse thermocoupleTypeResponse = new SDTCmdGetThermocoupleTypeResponse();
            var record = getRecords.FirstOrDefault(x => x.Substatus == (uint)SDTGenericActions.GetThermocoupleType);

            // A missing or unreadable thermocouple record is skipped silently, so the scalar keeps
            // whatever value it already had.
            if (record != null && thermocoupleTypeResponse.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), inputFile.InstrumentProtocolVersion, out ex))
            {
                // The thermocouple scalar is written through the indexer without the Contains/Add
                // step used for the gas scalars, so the analysis bucket must already hold
                // ThermocoupleType_int.
                currentScalarBucket[ThermalScalarIds.ThermocoupleType_int].SetValue((int)thermocoupleTypeResponse.ThermocoupleType);
            }

            // Like the thermocouple record, a missing or unreadable gas record leaves its scalar
            // out.
            record = getRecords.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSampleGasInput);
            var scalarPool = analysisFile.ScalarPool;

            MercuryGDMGetSampleGasInputResponse sampleGasInputResponse = new MercuryGDMGetSampleGasInputResponse();
            if (record != null && sampleGasInputResponse.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), inputFile.InstrumentProtocolVersion, out ex))
            {
                // The gas scalar is added when absent so that the indexer on the next line finds
                // it.
                if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasSourceSelection))
                {
                    scalarPool.MainBucket.Add(ThermalScalarIds.GasSourceSelection);
                }
                scalarPool.MainBucket[ThermalScalarIds.GasSourceSelection].SetValue((int)sampleGasInputResponse.SampleGasInput);
            }



            // Same decode-then-add-then-set pattern for the source-two gas type, using GasType2Id.
            record = getRecords.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSourceTwoGasType);
            MercuryGDMGetSourceTwoGasTypeResponse sourceTwoGasResponse = new MercuryGDMGetSourceTwoGasTypeResponse();
            if (record != null && sourceTwoGasResponse.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), inputFile.InstrumentProtocolVersion, out ex))
            {
                if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasType2Id))
                {
                    scalarPool.MainBucket.Add(ThermalScalarIds.GasType2Id);
                }
                scalarPool.MainBucket[ThermalScalarIds.GasType2Id].SetValue((int)sourceTwoGasResponse.SourceTwoSampleGas);
            }


            // Same pattern for the source-one gas type, using GasType1Id.
            record = getRecords.FirstOrDefault(x => x.Substatus == (uint)GDMGenericActions.GetSourceOneGasType);
            MercuryGDMGetSourceOneGasResponse sourceOneGasResponse = new MercuryGDMGetSourceOneGasResponse();
            if (record != null && sourceOneGasResponse.FromBinary(record.Data.GetRange(4, record.Data.Count() - 4), inputFile.InstrumentProtocolVersion, out ex))
            {
                if (!scalarPool.MainBucket.Contains(ThermalScalarIds.GasType1Id))
                {
                    scalarPool.MainBucket.Add(ThermalScalarIds.GasType1Id);
                }
                scalarPool.MainBucket[ThermalScalarIds.GasType1Id].SetValue((int)sourceOneGasResponse.SourceOneSampleGas);
            }


        }
    }
}
