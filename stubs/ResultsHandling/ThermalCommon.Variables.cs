// Stand-in for the suite's thermal variable definitions (CalroVex.ThermalCommon, not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon.Analysis;

namespace CalroVex.ThermalCommon
{
    /// <summary>The thermal variables: each field is the fixed identity of one variable, the key of its column in a results matrix. The values are literals so that files saved and read back keep their columns. The first 174 are the variables the SDT signals record (in signal order, see SdtSignalToVariableDictionary); the last ones are columns of analyses and data import.</summary>
    public static class ThermalVariableConstants
    {
        /// <summary>Furnace Temperature ADC: SDT signal 1.</summary>
        public static readonly Guid FurnaceTemperatureADC = new Guid("22166f34-4ba5-49eb-9fd4-9e94c54a6066");

        /// <summary>Furnace Junction Temperature ADC: SDT signal 2.</summary>
        public static readonly Guid FurnaceJunctionTemperatureADC = new Guid("93897fef-313f-49cd-abba-49b582787e52");

        /// <summary>Reference Temperature ADC: SDT signal 3.</summary>
        public static readonly Guid ReferenceTemperatureADC = new Guid("71dfc9e7-373c-4da4-a328-fccce42b9717");

        /// <summary>Reference Junction Temperature ADC: SDT signal 4.</summary>
        public static readonly Guid ReferenceJunctionTemperatureADC = new Guid("5ddc36d4-c587-4fa7-8553-506e0c1c8a32");

        /// <summary>Delta T Temperature ADC: SDT signal 5.</summary>
        public static readonly Guid DeltaTTemperatureADC = new Guid("bd755019-bea7-4094-9e3f-7c5765cfa658");

        /// <summary>Sample Meter Temp ADC: SDT signal 6.</summary>
        public static readonly Guid SampleMeterTempADC = new Guid("42418106-accb-4a2f-af20-df403bff8e43");

        /// <summary>Ref Meter Temp ADC: SDT signal 7.</summary>
        public static readonly Guid RefMeterTempADC = new Guid("97d8e77a-8ac2-4e37-9907-19b81391e8b0");

        /// <summary>Sample Weight ADC: SDT signal 8.</summary>
        public static readonly Guid SampleWeightADC = new Guid("7293b52e-c262-4b81-9ab9-ec7490dd54e2");

        /// <summary>Ref Weight ADC: SDT signal 9.</summary>
        public static readonly Guid RefWeightADC = new Guid("d7964736-8537-4027-a28e-c9fa2f6a8b3b");

        /// <summary>Delta T Exo Unc (µV): SDT signal 10.</summary>
        public static readonly Guid DeltaTExoUnc_uV = new Guid("4d5b5851-94b0-42cd-9561-2a091f03a268");

        /// <summary>Delta T Raw (µV): SDT signal 11.</summary>
        public static readonly Guid DeltaTRawUV = new Guid("d9fdc596-1400-4150-9379-94ffeac37ba3");

        /// <summary>Delta T Raw (°C): SDT signal 12.</summary>
        public static readonly Guid DeltaTRawC = new Guid("3991eee7-f374-4edb-9c8c-7286dbd41b1c");

        /// <summary>Temperature Difference: SDT signal 13.</summary>
        public static readonly Guid TemperatureDifference = new Guid("7f1e4d3a-9037-4500-9921-1d874d73b0e4");

        /// <summary>Ref Temp Raw (µV): SDT signal 14.</summary>
        public static readonly Guid RefTempRawUV = new Guid("557d4066-2a8f-4d2c-a387-8ff31a79b503");

        /// <summary>Ref Temp Raw (°C): SDT signal 15.</summary>
        public static readonly Guid RefTempRawC = new Guid("7de9867f-3a96-4332-8ee5-9a0697ada97d");

        /// <summary>Reference TC: SDT signal 16.</summary>
        public static readonly Guid ReferenceTC = new Guid("597079e0-e270-422c-bbf4-f2900d55ee56");

        /// <summary>Ref Junction Temp Raw (µV): SDT signal 17.</summary>
        public static readonly Guid RefJunctionTempRawUV = new Guid("af74eda5-97f0-47df-aebd-fddd5b54882b");

        /// <summary>Ref Junction Temp (°C): SDT signal 18.</summary>
        public static readonly Guid RefJunctionTempC = new Guid("dae88c79-7957-4f13-a3e4-878e691ddca8");

        /// <summary>Reference Meter Temp (°C): SDT signal 19.</summary>
        public static readonly Guid ReferenceMeterTempC = new Guid("32bbf504-108d-4e0a-be76-c56ba19cee74");

        /// <summary>Furnace Temperature Raw (µV): SDT signal 20.</summary>
        public static readonly Guid FurnaceTemperatureRawUV = new Guid("300895f2-9238-4dca-b522-014239feca2f");

        /// <summary>Furnace Temperature Raw (°C): SDT signal 21.</summary>
        public static readonly Guid FurnaceTemperatureRawC = new Guid("780308f1-edd9-477c-ae5c-ca08c1cd9662");

        /// <summary>Furnace Temperature (°C): SDT signal 22.</summary>
        public static readonly Guid FurnaceTemperatureC = new Guid("c3bd42d2-8173-43f4-87b7-9c4ca1a0c472");

        /// <summary>Furnace Junction Temp Raw (µV): SDT signal 23.</summary>
        public static readonly Guid FurnaceJunctionTempRawUV = new Guid("e72b4e3e-46f8-446e-a4d3-56d77126f511");

        /// <summary>Furnace Junction Temp Raw (°C): SDT signal 24.</summary>
        public static readonly Guid FurnaceJunctionTempRawC = new Guid("6ed2bd11-7c64-4ae1-88a5-65730117f7bd");

        /// <summary>Sample Temp Raw (°C): SDT signal 25.</summary>
        public static readonly Guid SampleTempRawC = new Guid("d9e033cb-8cfe-46fa-b997-c21fa89b58e8");

        /// <summary>Sample Temperature (°C): SDT signal 26.</summary>
        public static readonly Guid SampleTemperature = new Guid("27fc1a5f-1c8f-4195-8a14-6b0498009a20");

        /// <summary>Sample Meter Temp (°C): SDT signal 27.</summary>
        public static readonly Guid SampleMeterTempC = new Guid("883e579a-2964-45a0-abd8-f3047126b3fe");

        /// <summary>Front End PCB Temp (°C): SDT signal 28.</summary>
        public static readonly Guid FrontEndPCBTempC = new Guid("53030cc9-12c0-4d21-9402-9c3d6c2e971d");

        /// <summary>Heat Flow Sample Raw (mW): SDT signal 29.</summary>
        public static readonly Guid HeatFlowSampleRaw_mW = new Guid("f8a6c845-5d7f-4079-b12e-a6792dd3c060");

        /// <summary>Modulated Heat Flow Filt: SDT signal 30.</summary>
        public static readonly Guid Modulated_HeatFlowFilt = new Guid("6406488e-31da-49a2-ba00-9a5e82c392ab");

        /// <summary>Heat Flow Sample (W/g): SDT signal 31.</summary>
        public static readonly Guid HeatFlowSampleWperG = new Guid("827749b9-c7b5-499a-a781-4df8c01145ea");

        /// <summary>Heat Flow Sample Avg (W/g): SDT signal 32.</summary>
        public static readonly Guid HeatFlowSampleAvgWperG = new Guid("c10545ea-0a07-4554-8168-951da3e07446");

        /// <summary>Sample Weight Raw (mV): SDT signal 33.</summary>
        public static readonly Guid SampleWeightRawMV = new Guid("0824f8d8-4824-4204-a495-500e74adc019");

        /// <summary>Raw Weight (mg): SDT signal 34.</summary>
        public static readonly Guid RawWeightMG = new Guid("0c640e5b-cef3-4f8c-90c7-7dc468110f85");

        /// <summary>Sample Weight Avg (mg): SDT signal 35.</summary>
        public static readonly Guid SampleWeightAvg_mg = new Guid("9fbcb4b8-6ae4-4a61-9391-b515643adeea");

        /// <summary>Sample Weight Derivative (mg/min): SDT signal 36.</summary>
        public static readonly Guid SampleWeightDerivativeMGPerMin = new Guid("2bfd01b4-8d5a-4eee-b6f0-253ce8e2c4a0");

        /// <summary>Weight Change (%): SDT signal 37.</summary>
        public static readonly Guid WeightChangePercent = new Guid("a5cbd70a-73c6-4677-93d9-32a8d2a3374e");

        /// <summary>Weight Derivative (%): SDT signal 38.</summary>
        public static readonly Guid WeightDerivativePercent = new Guid("9f30aff6-5dc7-42e1-9eed-14fe24e0ad21");

        /// <summary>Reference Weight Raw (mV): SDT signal 39.</summary>
        public static readonly Guid ReferenceWeightRawMV = new Guid("f55ac19d-ed8f-496a-8312-584cc7de7712");

        /// <summary>Sample Delta T Raw (°C): SDT signal 40.</summary>
        public static readonly Guid SampleDeltaTRawC = new Guid("67d7be57-7749-4b8b-9130-4c310e8d7f8d");

        /// <summary>Temperature Difference A: SDT signal 41.</summary>
        public static readonly Guid TemperatureDifferenceA = new Guid("f92774a8-316b-4784-bef7-6e4d9ab445f6");

        /// <summary>Reference Delta T Raw (°C): SDT signal 42.</summary>
        public static readonly Guid ReferenceDeltaTRawC = new Guid("1793d7fe-1ad4-48fc-ab43-63d6735ab0cc");

        /// <summary>Temperature Difference B: SDT signal 43.</summary>
        public static readonly Guid TemperatureDifferenceB = new Guid("90267835-edef-48b6-bd90-62be91c2c89d");

        /// <summary>Sample Weight Raw (mg): SDT signal 44.</summary>
        public static readonly Guid SampleWeightRawMG = new Guid("1c143f33-74f3-4a33-ad76-edf418b294b5");

        /// <summary>Weight A (mg): SDT signal 45.</summary>
        public static readonly Guid WeightA_MG = new Guid("2329baea-29e0-4d24-a8d8-9640fe13ea10");

        /// <summary>Weight A (%): SDT signal 46.</summary>
        public static readonly Guid WeightA_Percent = new Guid("f5879ce1-fc14-4e75-8d75-a4517191e342");

        /// <summary>Dual Sample Weight Derivative (mg/min): SDT signal 47.</summary>
        public static readonly Guid DualSampleWeightDerivativeMGPerMin = new Guid("3650a7b8-8d8d-4889-874c-63ee33a4ecc1");

        /// <summary>Sample Weight Derivative (%/min): SDT signal 48.</summary>
        public static readonly Guid SampleWeightDerivativePercentPerMin = new Guid("7c036b8c-c156-420e-8cdf-8b276b171d32");

        /// <summary>Reference Weight Raw (mg): SDT signal 49.</summary>
        public static readonly Guid ReferenceWeightRawMG = new Guid("a5625989-afb7-47ab-bb47-ed08e08447e8");

        /// <summary>Weight B (mg): SDT signal 50.</summary>
        public static readonly Guid WeightB_MG = new Guid("eb6df3a0-3084-4a7b-927b-43e01a8eb08e");

        /// <summary>Weight B (%): SDT signal 51.</summary>
        public static readonly Guid WeightB_Percent = new Guid("bd6f1fdb-a148-424e-a2ea-722b30578a15");

        /// <summary>Ref Weight Derivative (mg): SDT signal 52.</summary>
        public static readonly Guid RefWeightDerivativeMg = new Guid("62ccc31b-6f0c-4a3a-a52a-d47f1eefba1e");

        /// <summary>Dual Reference Weight Derivative (%/min): SDT signal 53.</summary>
        public static readonly Guid DualReferenceWeightDerivativePercentPerMin = new Guid("b00cd511-f8e2-429f-8db1-7c25dd93ec3f");

        /// <summary>Set Temperature (°C): SDT signal 55.</summary>
        public static readonly Guid SetTemperatureC = new Guid("be078e81-ab1f-4e01-84c9-aed488b3c4c5");

        /// <summary>Temperature Difference (µV): SDT signal 56.</summary>
        public static readonly Guid TemperatureDifferenceUV = new Guid("b90458d1-9dd4-4bad-b9b3-80cd01be21ac");

        /// <summary>Power Requested (W): SDT signal 57.</summary>
        public static readonly Guid PowerRequestedW = new Guid("29d514b0-8d1c-4c6c-919e-0a80d4c605a0");

        /// <summary>Power Delivered (W): SDT signal 58.</summary>
        public static readonly Guid PowerDeliveredW = new Guid("08ab9b3f-cbce-4529-8a98-6a84b6de8e85");

        /// <summary>PID P: SDT signal 59.</summary>
        public static readonly Guid PID_P = new Guid("451c5ac3-f802-485e-9ce9-6f5b4af5f6a2");

        /// <summary>PID I: SDT signal 60.</summary>
        public static readonly Guid PID_I = new Guid("ad64b465-49b0-4066-8675-9c32470d25bd");

        /// <summary>PID D: SDT signal 61.</summary>
        public static readonly Guid PID_D = new Guid("2301bab8-6f9e-432c-9ce9-c552c6c76ae3");

        /// <summary>Temperature Difference A (°C/mg): SDT signal 63.</summary>
        public static readonly Guid TemperatureDifferenceACperMG = new Guid("1af9b531-b15f-4034-a60a-e91d7bd8fc50");

        /// <summary>Temperature Difference B (°C/mg): SDT signal 64.</summary>
        public static readonly Guid TemperatureDifferenceBCperMG = new Guid("3f389cc2-0f51-42a2-ac01-8d62dc569846");

        /// <summary>Sample Flow: SDT signal 65.</summary>
        public static readonly Guid SampleFlow = new Guid("48e8a7fc-f6d4-4af3-bb18-dd61043f060c");

        /// <summary>Balance Flow: SDT signal 66.</summary>
        public static readonly Guid BalanceFlow = new Guid("c723c141-725f-4dfb-a5bd-a82c3c15da51");

        /// <summary>Power Volts Out Positive: SDT signal 67.</summary>
        public static readonly Guid PowerVoltsOutPositive = new Guid("f2425b66-ba6e-4e44-b3d6-e8d8db67e0e9");

        /// <summary>Power Volts Out Negative: SDT signal 68.</summary>
        public static readonly Guid PowerVoltsOutNegative = new Guid("5bf34628-2da5-45a5-87c9-a5454d3a62ed");

        /// <summary>Power Iout Positive: SDT signal 69.</summary>
        public static readonly Guid PowerIoutPositive = new Guid("e2564e0a-15a3-440c-a961-af9da15d2823");

        /// <summary>Power Iout Negative: SDT signal 70.</summary>
        public static readonly Guid PowerIoutNegative = new Guid("a805124a-9cba-4267-95a5-fbbba5d85891");

        /// <summary>Furnace Voltage (V): SDT signal 71.</summary>
        public static readonly Guid FurnaceVoltageV = new Guid("7c0309a1-ea4f-4084-bf95-02cc9709e23b");

        /// <summary>Furnace Current: SDT signal 72.</summary>
        public static readonly Guid FurnaceCurrent = new Guid("11fc4ea8-289f-4ac2-8f73-286c1c016aa5");

        /// <summary>Furnace Impedance: SDT signal 73.</summary>
        public static readonly Guid FurnaceImpedance = new Guid("4e6554fc-0ed6-4641-8f5a-796297256c75");

        /// <summary>Furnace Power Positive (W): SDT signal 74.</summary>
        public static readonly Guid FurnacePowerPositiveW = new Guid("e9f1c8a8-99fc-45eb-8394-65f581b77f18");

        /// <summary>Furnace Power Negative (W): SDT signal 75.</summary>
        public static readonly Guid FurnacePowerNegativeW = new Guid("56b70a74-bd8a-42c7-bde1-b7a2fedf29ef");

        /// <summary>Reference Temperature ADC (mV): SDT signal 76.</summary>
        public static readonly Guid ReferenceTemperatureADCmV = new Guid("a1e8bf5c-31af-4382-ba13-65468ec0415e");

        /// <summary>Furnace Temperature ADC (mV): SDT signal 77.</summary>
        public static readonly Guid FurnaceTemperatureADCmv = new Guid("1286efe3-66da-41ca-9cc2-7d6460422649");

        /// <summary>Sample Weight Avg (mV): SDT signal 78.</summary>
        public static readonly Guid SampleWeightAvgmV = new Guid("4a16df65-76c3-4b8a-91c0-53dba9776ed7");

        /// <summary>Reference Weight Avg (mV): SDT signal 79.</summary>
        public static readonly Guid ReferenceWeightAvgmV = new Guid("1e76d539-57f7-4236-90e2-68bd4276b657");

        /// <summary>Reference Weight (mg): SDT signal 80.</summary>
        public static readonly Guid ReferenceWeightmg = new Guid("5748e814-7e2e-45fa-95d4-b648e9e05bc2");

        /// <summary>Reference Weight Avg (mg): SDT signal 81.</summary>
        public static readonly Guid ReferenceWeightAvgmg = new Guid("cc37a2a0-b1c2-45a2-806a-a7564c72fafb");

        /// <summary>Sample Temperature Calibrated (°C): SDT signal 82.</summary>
        public static readonly Guid SampleTemperatureCalibratedC = new Guid("0b840b99-9a9c-4521-ba76-8bdde59495d3");

        /// <summary>Heat Flow Delta T Calibrated (µV): SDT signal 83.</summary>
        public static readonly Guid HeatFlowDeltaTCalibrateduV = new Guid("5580ddab-96df-4ae2-817f-efccb576d8d4");

        /// <summary>E Cal Reference Temperature Avg (µV): SDT signal 84.</summary>
        public static readonly Guid ECalReferenceTemperatureAvg_uV = new Guid("f6950f9c-369e-4c64-9a01-4a9129d9c1ea");

        /// <summary>Ecal Delta Temperature Avg (µV): SDT signal 85.</summary>
        public static readonly Guid EcalDeltaTemperatureAvg_uV = new Guid("3b2a418d-6b9f-4886-8399-d1a0f8feb97c");

        /// <summary>Ecal Furnace Temperature Avg (µV): SDT signal 86.</summary>
        public static readonly Guid EcalFurnaceTemperatureAvg_uV = new Guid("ec649058-c5c2-47c7-8c45-b09caa9d6fcd");

        /// <summary>Uncalibrated Heat Flow (mW): SDT signal 87.</summary>
        public static readonly Guid UncalibratedHeatFlow_mW = new Guid("8157f737-6d7e-40b5-8f3e-57a496751398");

        /// <summary>Uncalibrated Heat Flow Avg (mW): SDT signal 88.</summary>
        public static readonly Guid UncalibratedHeatFlowAvg_mW = new Guid("2d2b8566-6f0e-43c6-a80a-f8fb2ace3a85");

        /// <summary>Weight No Initial Point (mg): SDT signal 89.</summary>
        public static readonly Guid WeightNoInitialPoint_mg = new Guid("094ffc1c-57af-482d-8216-caec540a111b");

        /// <summary>Weight No Initial Point Avg (mg): SDT signal 90.</summary>
        public static readonly Guid WeightNoInitialPointAvg_mg = new Guid("1e6eab44-b8a0-4d26-8b24-1436146e3469");

        /// <summary>Uncalibrated Delta T (°C): SDT signal 91.</summary>
        public static readonly Guid UncalibratedDeltaT_C = new Guid("50e81bcf-d137-46b0-996c-6bda077b0389");

        /// <summary>High Res Rate: SDT signal 92.</summary>
        public static readonly Guid HighResRate = new Guid("600f9011-0711-4665-9d95-42361351467f");

        /// <summary>High Res Min Rate: SDT signal 93.</summary>
        public static readonly Guid HighResMinRate = new Guid("ef97aa3e-b0fb-47e9-b23f-01c7a2fa414b");

        /// <summary>High Res Max Rate: SDT signal 94.</summary>
        public static readonly Guid HighResMaxRate = new Guid("055edb71-f4af-4663-9906-fc2b74605575");

        /// <summary>High Res Derivative Limit: SDT signal 95.</summary>
        public static readonly Guid HighResDerivativeLimit = new Guid("1b540852-f20c-495b-9a97-0d110383b01b");

        /// <summary>High Res Heating Rate: SDT signal 96.</summary>
        public static readonly Guid HighResHeatingRate = new Guid("f73cff05-d770-4b1d-bfcf-dea756a9a2cc");

        /// <summary>High Res Heating Rate Average: SDT signal 97.</summary>
        public static readonly Guid HighResHeatingRateAverage = new Guid("8c9de6bd-688c-4d9c-8bed-1d1b9531d1f5");

        /// <summary>High Res Error Rate: SDT signal 98.</summary>
        public static readonly Guid HighResErrorRate = new Guid("d77d286a-46bc-4cd9-9f0f-f42a62f6666e");

        /// <summary>MTGA Points Per Period: SDT signal 99.</summary>
        public static readonly Guid MTGAPointsPerPeriod = new Guid("683b4ca6-f097-4604-bbe9-4bca73061042");

        /// <summary>MTGA Phase Angle: SDT signal 100.</summary>
        public static readonly Guid MTGAPhaseAngle = new Guid("ccf02fb9-0a62-4de3-91a7-57b8f37ca80f");

        /// <summary>MTGA Sine: SDT signal 101.</summary>
        public static readonly Guid MTGASine = new Guid("0aa2554e-3ed7-42d3-aa20-51d94ed71107");

        /// <summary>MTGA Cosine: SDT signal 102.</summary>
        public static readonly Guid MTGACosine = new Guid("6434c6e8-4764-4fd0-9b2a-92a102495c9e");

        /// <summary>Modulated Temperature (°C): SDT signal 104.</summary>
        public static readonly Guid Modulated_Temperature = new Guid("46dff33a-d8fc-4c85-8204-3d4e8c4df789");

        /// <summary>MTGA Temperature Avg: SDT signal 105.</summary>
        public static readonly Guid MTGATemperatureAvg = new Guid("e339c164-ade4-46ae-bfb7-d907fb931c23");

        /// <summary>MTGA Temperature Avg Filtered: SDT signal 106.</summary>
        public static readonly Guid MTGATemperatureAvgFiltered = new Guid("cabafb1b-666a-4dc2-b5b8-6c299ef58da2");

        /// <summary>MTGA Temperature Avg Filtered (K): SDT signal 107.</summary>
        public static readonly Guid MTGATemperatureAvgFiltered_K = new Guid("9a0cd6f5-c10f-4329-97e8-23cbca2afb8b");

        /// <summary>MTGA Temperature Inverse (K): SDT signal 108.</summary>
        public static readonly Guid MTGATemperatureInverse_K = new Guid("85e0ce81-51e9-4bb5-8a2c-7f263a444bf5");

        /// <summary>MTGA Temperature Deviation: SDT signal 109.</summary>
        public static readonly Guid MTGATemperatureDeviation = new Guid("58907cf2-364c-4ae8-a69d-fa203b442b5b");

        /// <summary>MTGA Temperature Deviation Sine: SDT signal 110.</summary>
        public static readonly Guid MTGATemperatureDeviationSine = new Guid("6a11a324-1645-4a66-8adb-f718a9179e88");

        /// <summary>MTGA Temperature Deviation Sine Avg: SDT signal 111.</summary>
        public static readonly Guid MTGATemperatureDeviationSineAvg = new Guid("6df4a25b-7f07-4d6c-a4ad-4f6d47bb30f6");

        /// <summary>MTGA Temperature Deviation Cosine: SDT signal 112.</summary>
        public static readonly Guid MTGATemperatureDeviationCosine = new Guid("d1d20c2b-45bd-412b-be92-a4fd9d3f0d15");

        /// <summary>MTGA Temperature Deviation Cosine Avg: SDT signal 113.</summary>
        public static readonly Guid MTGATemperatureDeviationCosineAvg = new Guid("fe3e4967-74e7-4699-8e4a-3f3fc6c4df57");

        /// <summary>MTGA Temperature Modulated Amplitude: SDT signal 114.</summary>
        public static readonly Guid MTGATemperatureModulatedAmplitude = new Guid("c44aa9bc-5964-4c53-af0d-db5f1a07fc85");

        /// <summary>Modulated Temperature Amplitude Filt: SDT signal 115.</summary>
        public static readonly Guid Modulated_TemperatureAmplitudeFilt = new Guid("4969e5ee-53f8-43a0-87d5-d0d95073251f");

        /// <summary>MTGA Temperature Modulated Phase: SDT signal 116.</summary>
        public static readonly Guid MTGATemperatureModulatedPhase = new Guid("919e8262-35b0-4cbb-bd00-9980d837e3c3");

        /// <summary>Weight (mg): SDT signal 117.</summary>
        public static readonly Guid Weight = new Guid("958234dd-4a19-4682-b441-68fe11587dd2");

        /// <summary>MTGA Weight Modulated: SDT signal 118.</summary>
        public static readonly Guid MTGAWeightModulated = new Guid("287be46a-01c2-4f09-aeb7-a908887738f9");

        /// <summary>MTGA Weight Avg: SDT signal 119.</summary>
        public static readonly Guid MTGAWeightAvg = new Guid("f072d933-1652-4c80-9b98-7432fef1ec6b");

        /// <summary>MTGA Weight Avg Filtered: SDT signal 120.</summary>
        public static readonly Guid MTGAWeightAvgFiltered = new Guid("3a5c3ce7-25d6-4536-b92f-7a21008253c2");

        /// <summary>MTGA Weight Avg Filtered Half Period: SDT signal 121.</summary>
        public static readonly Guid MTGAWeightAvgFilteredHalfPeriod = new Guid("e2c47617-6093-4e05-99b3-d2c75af6ec57");

        /// <summary>MTGA Weight Deviation: SDT signal 122.</summary>
        public static readonly Guid MTGAWeightDeviation = new Guid("8c1821da-3b4b-4956-85ba-c5dcbf9dcc59");

        /// <summary>MTGA Weight Deviation Sine: SDT signal 123.</summary>
        public static readonly Guid MTGAWeightDeviationSine = new Guid("0894e8a9-ceb5-49df-a1b9-f92be06279c8");

        /// <summary>MTGA Weight Deviation Sine Avg: SDT signal 124.</summary>
        public static readonly Guid MTGAWeightDeviationSineAvg = new Guid("2ebbcf27-0e54-445c-9e15-460fcd867608");

        /// <summary>MTGA Weight Deviation Cosine: SDT signal 125.</summary>
        public static readonly Guid MTGAWeightDeviationCosine = new Guid("8a835b16-f672-418f-b242-dbfac17bb657");

        /// <summary>MTGA Weight Deviation Cosine Avg: SDT signal 126.</summary>
        public static readonly Guid MTGAWeightDeviationCosineAvg = new Guid("88e22a78-fac8-4b2e-99bd-070ca1af3a5a");

        /// <summary>MTGA Weight Modulated Amplitude: SDT signal 127.</summary>
        public static readonly Guid MTGAWeightModulatedAmplitude = new Guid("0e874097-a92f-4699-a967-0840ba0fca42");

        /// <summary>MTGA Weight Amplitude: SDT signal 128.</summary>
        public static readonly Guid MTGA_WeightAmplitude = new Guid("23265f2b-0f12-4f90-8a90-78fe80b591d8");

        /// <summary>MTGA Weight Delta: SDT signal 129.</summary>
        public static readonly Guid MTGAWeightDelta = new Guid("fa2a42e1-b16a-4485-9852-05ec8ac18db5");

        /// <summary>MTGA Weight Percent Rate Of Weight Change: SDT signal 130.</summary>
        public static readonly Guid MTGAWeightPercentRateOfWeightChange = new Guid("67f7af06-405d-4ff2-a96e-e70c5b29f9e9");

        /// <summary>MTGA Weight (%): SDT signal 131.</summary>
        public static readonly Guid MTGAWeightPercent = new Guid("31b2f638-d504-4875-a494-df3e46796025");

        /// <summary>MTGA Deriv Weight Amp: SDT signal 132.</summary>
        public static readonly Guid MTGA_DerivWeightAmp = new Guid("84216a7c-072c-4800-b518-7519bef2866e");

        /// <summary>MTGA Deriv Avg Weight (mg): SDT signal 133.</summary>
        public static readonly Guid MTGA_DerivAvgWeight = new Guid("dafab26a-192f-47d1-886d-e839385ae66f");

        /// <summary>MTGA Weight SVG Derivative: SDT signal 134.</summary>
        public static readonly Guid MTGAWeightSVGDerivative = new Guid("21626440-39dd-4be9-944d-c2e2861cf268");

        /// <summary>MTGA Weight Modulated Phase: SDT signal 135.</summary>
        public static readonly Guid MTGAWeightModulatedPhase = new Guid("9d7a68f3-12a4-46c7-a712-91ed767f1f8a");

        /// <summary>Ln Rate Ratio: SDT signal 136.</summary>
        public static readonly Guid LnRateRatio = new Guid("7be291f6-0b99-49dd-9d82-673f53257db7");

        /// <summary>MTGA Activation Energy (kJ): SDT signal 137.</summary>
        public static readonly Guid MTGA_ActivationEnergykJ = new Guid("89490338-ca74-45ab-8fa2-c91e53dd4972");

        /// <summary>Log Pre Exponential Factor: SDT signal 138.</summary>
        public static readonly Guid LogPreExponentialFactor = new Guid("e35f1b5d-468b-40b1-916b-7806d1db59be");

        /// <summary>Delta TUV Filt: SDT signal 139.</summary>
        public static readonly Guid DeltaTUVFilt = new Guid("3a7e4adb-aa3c-4c6a-b401-f89c1a2977e5");

        /// <summary>Heat Flow Std Filt: SDT signal 140.</summary>
        public static readonly Guid HeatFlowStdFilt = new Guid("28d6217d-692c-4057-9491-1cddf6f2dd02");

        /// <summary>MDSC Heat Flow Deviation: SDT signal 142.</summary>
        public static readonly Guid MDSCHeatFlowDeviation = new Guid("84b236cf-4613-435b-a6f1-8d053e49569c");

        /// <summary>MDSC Heat Flow Deviation Sine: SDT signal 143.</summary>
        public static readonly Guid MDSCHeatFlowDeviationSine = new Guid("c9649916-08c8-4018-b202-581aa37adf83");

        /// <summary>MDSC Heat Flow Deviation Cosine: SDT signal 144.</summary>
        public static readonly Guid MDSCHeatFlowDeviationCosine = new Guid("1a531a5c-24c6-42fa-8643-450d17206ab5");

        /// <summary>MDSC Heat Flow Deviation Sine Avg: SDT signal 145.</summary>
        public static readonly Guid MDSCHeatFlowDeviationSineAvg = new Guid("d0882bfb-1fc4-4760-89e1-fc156b743530");

        /// <summary>MDSC Heat Flow Deviation Cosine Avg: SDT signal 146.</summary>
        public static readonly Guid MDSCHeatFlowDeviationCosineAvg = new Guid("e15d05b3-2800-4c3b-bebc-d33578868adb");

        /// <summary>Modulated Heat Flow Phase Shift: SDT signal 147.</summary>
        public static readonly Guid Modulated_HeatFlowPhaseShift = new Guid("f21876a5-f96e-47ea-a2ab-ed7ac0bd96d7");

        /// <summary>Heat Flow Amplitude: SDT signal 148.</summary>
        public static readonly Guid HeatFlowAmplitude = new Guid("c19b7610-8158-4312-a295-9188fccdc24c");

        /// <summary>Modulated Heat Flow Amplitude Filt: SDT signal 149.</summary>
        public static readonly Guid Modulated_HeatFlowAmplitudeFilt = new Guid("655b55e8-591b-4fc5-9aba-29596245d8ff");

        /// <summary>Modulated Total Heat Flow Final: SDT signal 150.</summary>
        public static readonly Guid Modulated_TotalHeatFlowFinal = new Guid("0cd144ee-487c-48e8-b629-61323d0696de");

        /// <summary>Modulated Reversing Heat Flow Final: SDT signal 151.</summary>
        public static readonly Guid Modulated_ReversingHeatFlowFinal = new Guid("1148f1a0-cddf-4e9e-8f13-2d6b61a6a99a");

        /// <summary>Modulated Heat Flow Non Reversing Final: SDT signal 152.</summary>
        public static readonly Guid Modulated_HeatFlowNonReversingFinal = new Guid("cba6ef6b-4b9e-4cab-8193-b56db100d11e");

        /// <summary>Modulated T0 Heat Capacity: SDT signal 153.</summary>
        public static readonly Guid Modulated_T0HeatCapacity = new Guid("b7082619-c38a-484e-97ba-06bc47da4599");

        /// <summary>Modulated Heat Capacity Reversing Unc Final: SDT signal 154.</summary>
        public static readonly Guid Modulated_HeatCapacityReversingUncFinal = new Guid("7b61c7e2-5446-4fef-8849-ccef4803158e");

        /// <summary>Modulated Reversing Heat Capacity Final: SDT signal 155.</summary>
        public static readonly Guid Modulated_ReversingHeatCapacityFinal = new Guid("6df8a699-50fe-41a0-aea3-528d04104509");

        /// <summary>Modulated Heat Capacity Non Reversing Final: SDT signal 156.</summary>
        public static readonly Guid Modulated_HeatCapacityNonReversingFinal = new Guid("6f4f92e3-92b7-4329-956f-59d369cb8689");

        /// <summary>MDSC Weight Adjusted Heat Capacity Total: SDT signal 157.</summary>
        public static readonly Guid MDSCWeightAdjustedHeatCapacityTotal = new Guid("b15aa730-9329-47cc-a5fb-735d292de543");

        /// <summary>MDSC Heat Capacity Reversing Weight Adjusted (J/(g·°C)): SDT signal 158.</summary>
        public static readonly Guid MDSCHeatCapacityReversingWeightAdjusted_JpergC = new Guid("8f96057e-c638-478f-a512-798fbdda29d4");

        /// <summary>MDSC Heat Capacity Non Reversing Adjusted Weight (J/(g·°C)): SDT signal 159.</summary>
        public static readonly Guid MDSCHeatCapacityNonReversingAdjustedWeight_JpergC = new Guid("4f06c7c6-f13b-46d7-bbc3-c38caa5e2807");

        /// <summary>MDSC Heat Flow Reversing Weight Adjusted (W/g): SDT signal 160.</summary>
        public static readonly Guid MDSCHeatFlowReversingWeightAdjusted_Wperg = new Guid("7204c13d-b8ad-4533-b6d2-c063b6cd148c");

        /// <summary>MDSC Heat Flow Non Reversing Weight Adjusted (W/g): SDT signal 161.</summary>
        public static readonly Guid MDSCHeatFlowNonReversingWeightAdjusted_Wperg = new Guid("cc05bf69-cbd3-4ae7-a455-ddf0859fdbc6");

        /// <summary>MDSC Heat Flow (mW): SDT signal 162.</summary>
        public static readonly Guid MDSCHeatFlow = new Guid("839de3fc-e62d-42d8-afbc-48d2fe052b97");

        /// <summary>Gas2 Flow Rate: SDT signal 163.</summary>
        public static readonly Guid Gas2FlowRate = new Guid("91276194-790d-484b-96ae-7b86a44659e7");

        /// <summary>Gas3 Flow Rate: SDT signal 164.</summary>
        public static readonly Guid Gas3FlowRate = new Guid("0a444f9e-8dd1-4651-b43d-6b2f2a1577e4");

        /// <summary>Gas4 Flow Rate: SDT signal 165.</summary>
        public static readonly Guid Gas4FlowRate = new Guid("38111f12-b4f3-4817-9f64-20b789db8d86");

        /// <summary>Reference Temperature (°C): SDT signal 166.</summary>
        public static readonly Guid ReferenceTemperature_C = new Guid("cb4e5675-0555-4b69-b6f3-610414c51b8b");

        /// <summary>Dual Sample Weight Unc (mg): SDT signal 167.</summary>
        public static readonly Guid DualSampleWeightUnc_mg = new Guid("d1231fb2-c1d5-409a-a97b-5ad1c59aa712");

        /// <summary>Dual Reference Weight Unc (mg): SDT signal 168.</summary>
        public static readonly Guid DualReferenceWeightUnc_mg = new Guid("78a722c5-d47f-41d6-853e-6bef6b523e5f");

        /// <summary>Dual Sample Delta T Unc (°C): SDT signal 169.</summary>
        public static readonly Guid DualSampleDeltaTUnc_C = new Guid("27392d8d-6755-41ef-98ab-99a4b2c36d21");

        /// <summary>Dual Reference Delta T Unc (°C): SDT signal 170.</summary>
        public static readonly Guid DualReferenceDeltaTUnc_C = new Guid("4542aedb-97de-45b9-8cd2-bf8c891337bf");

        /// <summary>Temperature Difference A (µV): SDT signal 171.</summary>
        public static readonly Guid TemperatureDifferenceA_uV = new Guid("4058d9b5-853d-41ce-8ad3-f7c155b493c2");

        /// <summary>Temperature Difference B (µV): SDT signal 172.</summary>
        public static readonly Guid TemperatureDifferenceB_uV = new Guid("15f95041-3a6b-479e-9e89-2a1a8c865abb");

        /// <summary>Heat Flow Delta T (µV): SDT signal 173.</summary>
        public static readonly Guid HeatFlowDeltaTUV = new Guid("6dbb3f05-2349-4420-bb22-783514f3af16");

        /// <summary>Primary Gas Aflow Rate (mL/min): SDT signal 174.</summary>
        public static readonly Guid PrimaryGasAflowRate_mLperMin = new Guid("7bcf6f8d-ea37-431c-a1be-654bf3e6a8ae");

        /// <summary>Secondary Gas Bflow Rate (mL/min): SDT signal 175.</summary>
        public static readonly Guid SecondaryGasBflowRate_mLperMin = new Guid("e2d275bf-863d-49f4-82c1-e6fcc540a6b2");

        /// <summary>Primary Gas Aflow Rate (%): SDT signal 176.</summary>
        public static readonly Guid PrimaryGasAflowRate_percent = new Guid("88273220-c1a0-485d-85d7-44d1507f06a3");

        /// <summary>Secondary Gas Bflow Rate (%): SDT signal 177.</summary>
        public static readonly Guid SecondaryGasBflowRate_percent = new Guid("9a91e60d-c48b-48fa-8a67-d1c7b61b697b");

        /// <summary>Id Furnace Temperature Unc (°C): SDT signal 178.</summary>
        public static readonly Guid IdFurnaceTemperatureUnc_C = new Guid("e925a207-e651-4c6c-a339-8c6a9f1485e6");

        /// <summary>Direct heat capacity: a column that data import accepts; no SDT signal records it.</summary>
        public static readonly Guid DirectHeatCapacity = new Guid("b7154dc9-3683-4297-ad93-0f60073a1315");

        /// <summary>Heat-capacity calibration factor: an output column of the heat-capacity calibration analysis.</summary>
        public static readonly Guid HeatCapacityCalFactor = new Guid("dfc98d16-2cba-4a30-8123-40033a5c5ce8");

        /// <summary>Heat capacity of the sapphire standard: an output column of the heat-flow calibration (E-curve zone).</summary>
        public static readonly Guid HeatCapacitySapphire = new Guid("81aba6a4-f13f-4d27-ad38-3870db27240d");

        /// <summary>E-curve value (heat-flow sensitivity): an output column of the heat-flow calibration.</summary>
        public static readonly Guid MercurySDT_HeatFlowCalibration_ECurve = new Guid("c38304fd-56e8-44b7-bef4-74c758a07b0e");

        /// <summary>Direct heat capacity normalized to the sample size: a column that data import accepts; no SDT signal records it.</summary>
        public static readonly Guid NormalizedDirectHeatCapacity = new Guid("5733d09b-4f30-4bdf-afa2-260e3d018803");

        /// <summary>Heat flow normalized to the sample size: a column that data import accepts; no SDT signal records it.</summary>
        public static readonly Guid NormalizedHeatFlow = new Guid("8acb1128-e18a-4742-8388-36bbd8c020bd");

        /// <summary>Sample pan thermocouple temperature: the temperature column of a cryo heat-capacity calibration table.</summary>
        public static readonly Guid SamplePanTC = new Guid("dada6188-247c-441f-acc8-e009fbdda725");

        /// <summary>Weight as a percentage of the initial weight: a column that data import accepts; no SDT signal records it.</summary>
        public static readonly Guid WeightPercent = new Guid("62107e29-65b6-4120-a80c-ddcd59590798");
    }

    /// <summary>Registers the thermal variables with the variables manager, so that a variable's name can be found from its identity.</summary>
    public class ThermalCommonVariablesLoader
    {
        private static readonly Type[] VariableSets =
        {
            typeof(ThermalVariableConstants),
            typeof(VariableConstants),
            typeof(SDTBaselineAnalysisVariables),
            typeof(SDTDualDeltaTAnalysisVariables),
            typeof(SDTDualWeightAnalysisVariables),
            typeof(SDTHeatFlowAnalysisVariables),
            typeof(SDTTempCalAnalysisVariables),
            typeof(SDTWeightCalAnalysisVariables)
        };

        private static readonly KeyValuePair<string, string>[] UnitSuffixes =
        {
            new KeyValuePair<string, string>("ADC", null),
            new KeyValuePair<string, string>("TC", null),
            new KeyValuePair<string, string>("PercentPerMin", "%/min"),
            new KeyValuePair<string, string>("MGPerMin", "mg/min"),
            new KeyValuePair<string, string>("CperMin", "°C/min"),
            new KeyValuePair<string, string>("mLperMin", "mL/min"),
            new KeyValuePair<string, string>("WperG", "W/g"),
            new KeyValuePair<string, string>("Wperg", "W/g"),
            new KeyValuePair<string, string>("JpergC", "J/(g·°C)"),
            new KeyValuePair<string, string>("CperMG", "°C/mg"),
            new KeyValuePair<string, string>("uV", "µV"),
            new KeyValuePair<string, string>("UV", "µV"),
            new KeyValuePair<string, string>("mV", "mV"),
            new KeyValuePair<string, string>("mv", "mV"),
            new KeyValuePair<string, string>("MV", "mV"),
            new KeyValuePair<string, string>("mW", "mW"),
            new KeyValuePair<string, string>("mg", "mg"),
            new KeyValuePair<string, string>("MG", "mg"),
            new KeyValuePair<string, string>("Mg", "mg"),
            new KeyValuePair<string, string>("percent", "%"),
            new KeyValuePair<string, string>("Percent", "%"),
            new KeyValuePair<string, string>("Seconds", "s"),
            new KeyValuePair<string, string>("kJ", "kJ"),
            new KeyValuePair<string, string>("_K", "K"),
            new KeyValuePair<string, string>("C", "°C"),
            new KeyValuePair<string, string>("W", "W"),
            new KeyValuePair<string, string>("V", "V")
        };

        private static readonly KeyValuePair<string, string>[] QuantityUnits =
        {
            new KeyValuePair<string, string>("Temperature", "°C"),
            new KeyValuePair<string, string>("HeatFlow", "mW"),
            new KeyValuePair<string, string>("Weight", "mg")
        };

        private readonly object _lock = new object();
        private bool _loaded;

        private ThermalCommonVariablesLoader()
        {
        }

        /// <summary>The one loader.</summary>
        public static ThermalCommonVariablesLoader Instance { get; } = new ThermalCommonVariablesLoader();

        /// <summary>Registers one variable for every field of the variable classes, the first time it is called; later calls do nothing. A field that is a join of a field already registered adds nothing.</summary>
        public void EnsureLoaded()
        {
            lock (_lock)
            {
                if (_loaded)
                {
                    return;
                }

                foreach (Type variableSet in VariableSets)
                {
                    // Variables of an analysis set are named with the set first ("Dual Weight
                    // Weight A"), so they do not read as the signal variables.
                    string prefix = variableSet.Name.StartsWith("SDT", StringComparison.Ordinal)
                        ? DeriveName(variableSet.Name.Substring(3).Replace("AnalysisVariables", ""), out _) + " "
                        : "";

                    foreach (FieldInfo field in variableSet.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(Guid))
                        {
                            continue;
                        }

                        Guid id = (Guid)field.GetValue(null);
                        if (VariablesManager.Instance.FindVariable(id) != null)
                        {
                            continue;
                        }

                        string units;
                        string name = prefix + DeriveName(field.Name, out units);
                        VariablesManager.Instance.Register(new Variable(id, name, units));
                    }
                }

                _loaded = true;
            }
        }

        private static string DeriveName(string fieldName, out string units)
        {
            units = "";
            string baseName = fieldName;
            bool suffixFound = false;

            foreach (KeyValuePair<string, string> suffix in UnitSuffixes)
            {
                if (fieldName.EndsWith(suffix.Key, StringComparison.Ordinal))
                {
                    suffixFound = true;
                    if (suffix.Value != null)
                    {
                        units = suffix.Value;
                        baseName = fieldName.Substring(0, fieldName.Length - suffix.Key.Length).TrimEnd('_');
                    }

                    break;
                }
            }

            if (!suffixFound && !fieldName.Contains("Deriv") && !fieldName.StartsWith("Normalized", StringComparison.Ordinal))
            {
                foreach (KeyValuePair<string, string> quantity in QuantityUnits)
                {
                    if (fieldName.EndsWith(quantity.Key, StringComparison.Ordinal))
                    {
                        units = quantity.Value;
                        break;
                    }
                }
            }

            // A space between a lower-case letter or digit and a capital, and before the last capital
            // of a run of capitals that starts a word (SDTHeat -> SDT Heat); underscores are spaces.
            string spaced = Regex.Replace(baseName, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ").Replace('_', ' ');
            return Regex.Replace(spaced, " +", " ").Trim();
        }
    }
}
