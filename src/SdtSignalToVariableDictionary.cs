/*
 * Registers a fixed table of numbered signals with the signal service for the SDT instrument type.
 * Each index from 1 to 178 is paired with a variable constant and the application's variables
 * handler. The one method first looks up the signal service through the common service locator,
 * then gets the variables handler from the main application, and returns without registering
 * anything if either is missing. After that it makes one Add call per index in ascending order,
 * some with an extra unit string and a few with an extra display text. No state is kept here;
 * whatever the registrations produce lives in the signal service.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentSupport;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercurySDT
{
    /// <summary>
    /// Static class with no fields and no record of whether the populate method has already run.
    /// Calling it twice repeats all 178 Add calls with the same arguments, and what that does is
    /// decided by the signal service's Add.
    /// </summary>
    public static class SdtSignalToVariableDictionary
    {
        /// <summary>
        /// This populates the signal to variable dictionary of the signal service.
        /// </summary> 
        public static void PopulateSignalToVariableDictionary()
        {
            // The service is looked up each time the method runs, so the service locator must
            // already be set up when this is called. The result is taken from whatever locator is
            // current at that moment.
            var signalService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ISignalsService>();
            // A null lookup ends the method before any Add call, so the caller gets neither a
            // partial table nor an error.
            if (signalService == null)
                return;

            // The `as` cast gives null when MainApp.App is null or does not implement
            // IVariablesApp. Both cases fall into the guard below, so a host without variables
            // support gets no registrations. This check runs after the service lookup, so the
            // lookup still happens even then.
            var variablesApp = MainApp.App as IVariablesApp;
            if (variablesApp == null)
                return;
            // The handler is read once here and the same reference is passed to every Add call
            // below. All 178 entries therefore share one handler, the one the application exposed
            // when this method ran.
            var variablesHandler = variablesApp.VariablesHandler;
           
            // Each call passes four things: the SDT instrument type, a signal index, the shared
            // handler and one variable constant. Each index equals the call's position in the
            // sequence: the first call passes 1, the ninth passes 9, and the last passes 178.
            // Counting every call, no index is skipped or repeated. Indices 1 to 9 pair with the
            // ADC-named constants and pass only four arguments.
            signalService.Add(MercuryInstrumentTypes.SDT, 1, variablesHandler, ThermalVariableConstants.FurnaceTemperatureADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 2, variablesHandler, ThermalVariableConstants.FurnaceJunctionTemperatureADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 3, variablesHandler, ThermalVariableConstants.ReferenceTemperatureADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 4, variablesHandler, ThermalVariableConstants.ReferenceJunctionTemperatureADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 5, variablesHandler, ThermalVariableConstants.DeltaTTemperatureADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 6, variablesHandler, ThermalVariableConstants.SampleMeterTempADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 7, variablesHandler, ThermalVariableConstants.RefMeterTempADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 8, variablesHandler, ThermalVariableConstants.SampleWeightADC);
            signalService.Add(MercuryInstrumentTypes.SDT, 9, variablesHandler, ThermalVariableConstants.RefWeightADC);
            // From here on, some calls pass a fifth string such as "µV", "mW" or "mg/min". For
            // example, index 10 pairs DeltaTExoUnc_uV with "µV", while index 12 passes only its
            // constant. Calls without a fifth argument rely on another Add overload or a default
            // parameter value.
            signalService.Add(MercuryInstrumentTypes.SDT, 10,
                              variablesHandler, ThermalVariableConstants.DeltaTExoUnc_uV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 11,
                              variablesHandler, ThermalVariableConstants.DeltaTRawUV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 12, variablesHandler, ThermalVariableConstants.DeltaTRawC);
            // Index 13 registers TemperatureDifference. Its A and B variants appear later at
            // indices 41 and 43, each with its own index, so the three constants never share a
            // number.
            signalService.Add(MercuryInstrumentTypes.SDT, 13, variablesHandler, ThermalVariableConstants.TemperatureDifference);
            signalService.Add(MercuryInstrumentTypes.SDT, 14, variablesHandler, 
                              ThermalVariableConstants.RefTempRawUV, "µV");
            // Indices 14 to 18 alternate between raw "µV" entries, which pass the unit string, and
            // the matching C-named entries, which do not. For example, 14 passes "µV" and 15
            // passes only RefTempRawC.
            signalService.Add(MercuryInstrumentTypes.SDT, 15, variablesHandler, ThermalVariableConstants.RefTempRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 16, variablesHandler, ThermalVariableConstants.ReferenceTC);
            signalService.Add(MercuryInstrumentTypes.SDT, 17,
                              variablesHandler, ThermalVariableConstants.RefJunctionTempRawUV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 18, variablesHandler, ThermalVariableConstants.RefJunctionTempC);
            signalService.Add(MercuryInstrumentTypes.SDT, 19, variablesHandler, ThermalVariableConstants.ReferenceMeterTempC);
            signalService.Add(MercuryInstrumentTypes.SDT, 20,
                              variablesHandler, ThermalVariableConstants.FurnaceTemperatureRawUV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 21, variablesHandler, ThermalVariableConstants.FurnaceTemperatureRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 22, variablesHandler, ThermalVariableConstants.FurnaceTemperatureC);
            signalService.Add(MercuryInstrumentTypes.SDT, 23,
                              variablesHandler, ThermalVariableConstants.FurnaceJunctionTempRawUV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 24, variablesHandler, ThermalVariableConstants.FurnaceJunctionTempRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 25, variablesHandler, ThermalVariableConstants.SampleTempRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 26, variablesHandler, ThermalVariableConstants.SampleTemperature);
            signalService.Add(MercuryInstrumentTypes.SDT, 27, variablesHandler, ThermalVariableConstants.SampleMeterTempC);
            // Index 28 is the last of the four-argument temperature entries in this run. Indices
            // 29 to 36 all pass a unit string: "mW", "W/g", "mV", "mg" or "mg/min".
            signalService.Add(MercuryInstrumentTypes.SDT, 28, variablesHandler, ThermalVariableConstants.FrontEndPCBTempC);
            signalService.Add(MercuryInstrumentTypes.SDT, 29,
                              variablesHandler, ThermalVariableConstants.HeatFlowSampleRaw_mW, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 30,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatFlowFilt, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 31,
                              variablesHandler, ThermalVariableConstants.HeatFlowSampleWperG, "W/g");
            signalService.Add(MercuryInstrumentTypes.SDT, 32,
                              variablesHandler, ThermalVariableConstants.HeatFlowSampleAvgWperG, "W/g");
            signalService.Add(MercuryInstrumentTypes.SDT, 33,
                              variablesHandler, ThermalVariableConstants.SampleWeightRawMV, "mV");
            signalService.Add(MercuryInstrumentTypes.SDT, 34,
                              variablesHandler, ThermalVariableConstants.RawWeightMG, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 35,
                              variablesHandler, ThermalVariableConstants.SampleWeightAvg_mg, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 36,
                              variablesHandler, ThermalVariableConstants.SampleWeightDerivativeMGPerMin, "mg/min");
            // Indices 37 and 38 pass no unit string for their percent-named constants. Index 48
            // further down passes "%/min" for a per-minute percent constant, so this argument is
            // set per call and follows no rule based on the name.
            signalService.Add(MercuryInstrumentTypes.SDT, 37, variablesHandler, ThermalVariableConstants.WeightChangePercent);
            signalService.Add(MercuryInstrumentTypes.SDT, 38, variablesHandler, ThermalVariableConstants.WeightDerivativePercent);
            signalService.Add(MercuryInstrumentTypes.SDT, 39,
                              variablesHandler, ThermalVariableConstants.ReferenceWeightRawMV, "mV");
            // Indices 40 to 43 interleave the raw C-named delta T constants with
            // TemperatureDifferenceA and TemperatureDifferenceB. Each pair takes two consecutive
            // numbers, for example 40 and 41 for the sample side.
            signalService.Add(MercuryInstrumentTypes.SDT, 40, variablesHandler, ThermalVariableConstants.SampleDeltaTRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 41, variablesHandler, ThermalVariableConstants.TemperatureDifferenceA);
            signalService.Add(MercuryInstrumentTypes.SDT, 42, variablesHandler, ThermalVariableConstants.ReferenceDeltaTRawC);
            signalService.Add(MercuryInstrumentTypes.SDT, 43, variablesHandler, ThermalVariableConstants.TemperatureDifferenceB);
            signalService.Add(MercuryInstrumentTypes.SDT, 44,
                              variablesHandler, ThermalVariableConstants.SampleWeightRawMG, "mg");
            // Indices 44 to 53 cover the A and B weight groups. The mg and derivative entries pass
            // "mg", "mg/min" or "%/min", and the two percent entries, 46 and 51, pass only the
            // constant.
            signalService.Add(MercuryInstrumentTypes.SDT, 45,
                              variablesHandler, ThermalVariableConstants.WeightA_MG, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 46, variablesHandler, ThermalVariableConstants.WeightA_Percent);
            signalService.Add(MercuryInstrumentTypes.SDT, 47,
                              variablesHandler, ThermalVariableConstants.DualSampleWeightDerivativeMGPerMin, "mg/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 48,
                              variablesHandler, ThermalVariableConstants.SampleWeightDerivativePercentPerMin, "%/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 49,
                              variablesHandler, ThermalVariableConstants.ReferenceWeightRawMG, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 50,
                              variablesHandler, ThermalVariableConstants.WeightB_MG, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 51, variablesHandler, ThermalVariableConstants.WeightB_Percent);
            signalService.Add(MercuryInstrumentTypes.SDT, 52,
                              variablesHandler, ThermalVariableConstants.RefWeightDerivativeMg, "mg/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 53,
                              variablesHandler, ThermalVariableConstants.DualReferenceWeightDerivativePercentPerMin, "%/min");
            // Index 54 takes its constant from VariableConstants instead of
            // ThermalVariableConstants. Indices 62, 103 and 141 do the same, so the table draws on
            // both constant sets through the same Add call.
            signalService.Add(MercuryInstrumentTypes.SDT, 54, variablesHandler, VariableConstants.ExperimentTimeSeconds);

            // Index 55 is the first call with six arguments. The empty fifth string fills that
            // position so a Resources text can be passed as the sixth, since C# positional
            // arguments cannot skip a parameter.
            signalService.Add(MercuryInstrumentTypes.SDT, 55, variablesHandler, ThermalVariableConstants.SetTemperatureC,
                              "", Resources.SetPoint);
            signalService.Add(MercuryInstrumentTypes.SDT, 56, variablesHandler, ThermalVariableConstants.TemperatureDifferenceUV, "µV");

            signalService.Add(MercuryInstrumentTypes.SDT, 57,
                              variablesHandler, ThermalVariableConstants.PowerRequestedW, "", Resources.PowerRequested);

            // Index 58 goes back to four arguments, although its neighbours 57 and 59 both pass a
            // Resources text. Whether a call carries the extra text is decided call by call.
            signalService.Add(MercuryInstrumentTypes.SDT, 58, variablesHandler, ThermalVariableConstants.PowerDeliveredW);
            // Indices 59, 60 and 61 register the PID_P, PID_I and PID_D constants. Each passes an
            // empty fifth string and its own Resources text: PTerm, ITerm and DTerm.
            signalService.Add(MercuryInstrumentTypes.SDT, 59, variablesHandler, 
                              ThermalVariableConstants.PID_P, "", Resources.PTerm);
            signalService.Add(MercuryInstrumentTypes.SDT, 60, variablesHandler, 
                              ThermalVariableConstants.PID_I, "", Resources.ITerm);
            signalService.Add(MercuryInstrumentTypes.SDT, 61, variablesHandler, 
                              ThermalVariableConstants.PID_D, "", Resources.DTerm);
            signalService.Add(MercuryInstrumentTypes.SDT, 62, variablesHandler, VariableConstants.TempRateCperMin);
            signalService.Add(MercuryInstrumentTypes.SDT, 63, variablesHandler, ThermalVariableConstants.TemperatureDifferenceACperMG);
            signalService.Add(MercuryInstrumentTypes.SDT, 64, variablesHandler, ThermalVariableConstants.TemperatureDifferenceBCperMG);

            // Indices 65 and 66 register the two flow constants with "mL/min". The same unit
            // string returns for the gas flow entries at 163 to 165 and at 174 and 175.
            signalService.Add(MercuryInstrumentTypes.SDT, 65,
                              variablesHandler, ThermalVariableConstants.SampleFlow, "mL/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 66,
                              variablesHandler, ThermalVariableConstants.BalanceFlow, "mL/min");
            // Indices 67 to 79 are power, furnace and averaged millivolt constants, each passed
            // with only four arguments. The next two, 80 and 81, pass "mg".
            signalService.Add(MercuryInstrumentTypes.SDT, 67, variablesHandler, ThermalVariableConstants.PowerVoltsOutPositive);
            signalService.Add(MercuryInstrumentTypes.SDT, 68, variablesHandler, ThermalVariableConstants.PowerVoltsOutNegative);
            signalService.Add(MercuryInstrumentTypes.SDT, 69, variablesHandler, ThermalVariableConstants.PowerIoutPositive);
            signalService.Add(MercuryInstrumentTypes.SDT, 70, variablesHandler, ThermalVariableConstants.PowerIoutNegative);
            signalService.Add(MercuryInstrumentTypes.SDT, 71, variablesHandler, ThermalVariableConstants.FurnaceVoltageV);
            signalService.Add(MercuryInstrumentTypes.SDT, 72, variablesHandler, ThermalVariableConstants.FurnaceCurrent);
            signalService.Add(MercuryInstrumentTypes.SDT, 73, variablesHandler, ThermalVariableConstants.FurnaceImpedance);
            signalService.Add(MercuryInstrumentTypes.SDT, 74, variablesHandler, ThermalVariableConstants.FurnacePowerPositiveW);
            signalService.Add(MercuryInstrumentTypes.SDT, 75, variablesHandler, ThermalVariableConstants.FurnacePowerNegativeW);
            signalService.Add(MercuryInstrumentTypes.SDT, 76, variablesHandler, ThermalVariableConstants.ReferenceTemperatureADCmV);
            signalService.Add(MercuryInstrumentTypes.SDT, 77, variablesHandler, ThermalVariableConstants.FurnaceTemperatureADCmv);
            signalService.Add(MercuryInstrumentTypes.SDT, 78, variablesHandler, ThermalVariableConstants.SampleWeightAvgmV);
            signalService.Add(MercuryInstrumentTypes.SDT, 79, variablesHandler, ThermalVariableConstants.ReferenceWeightAvgmV);
            signalService.Add(MercuryInstrumentTypes.SDT, 80, variablesHandler, ThermalVariableConstants.ReferenceWeightmg, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 81, variablesHandler, ThermalVariableConstants.ReferenceWeightAvgmg, "mg");
            // Index 82 passes no unit string, while index 83 on the next call passes "µV". The
            // calibrated pair is split across both forms of the call.
            signalService.Add(MercuryInstrumentTypes.SDT, 82, variablesHandler, 
                              ThermalVariableConstants.SampleTemperatureCalibratedC);
            signalService.Add(MercuryInstrumentTypes.SDT, 83, variablesHandler, 
                              ThermalVariableConstants.HeatFlowDeltaTCalibrateduV, "µV");
            signalService.Add(MercuryInstrumentTypes.SDT, 84, variablesHandler, ThermalVariableConstants.ECalReferenceTemperatureAvg_uV);
            signalService.Add(MercuryInstrumentTypes.SDT, 85, variablesHandler, ThermalVariableConstants.EcalDeltaTemperatureAvg_uV);
            signalService.Add(MercuryInstrumentTypes.SDT, 86, variablesHandler, ThermalVariableConstants.EcalFurnaceTemperatureAvg_uV);

            // Indices 87 and 88 pass "mW" for the uncalibrated heat flow constants. Indices 89 to
            // 91 after them pass only the constant.
            signalService.Add(MercuryInstrumentTypes.SDT, 87,
                              variablesHandler, ThermalVariableConstants.UncalibratedHeatFlow_mW, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 88,
                              variablesHandler, ThermalVariableConstants.UncalibratedHeatFlowAvg_mW, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 89, variablesHandler, ThermalVariableConstants.WeightNoInitialPoint_mg);
            signalService.Add(MercuryInstrumentTypes.SDT, 90, variablesHandler, ThermalVariableConstants.WeightNoInitialPointAvg_mg);
            signalService.Add(MercuryInstrumentTypes.SDT, 91, variablesHandler, ThermalVariableConstants.UncalibratedDeltaT_C);
            // Indices 92 to 98 are the seven HighRes constants, and every one of them passes
            // "°C/min". A new rate entry added to this run would be given the next free index,
            // 179, not a number inside the run, so existing indices keep their meaning.
            signalService.Add(MercuryInstrumentTypes.SDT, 92, variablesHandler, ThermalVariableConstants.HighResRate, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 93, variablesHandler, ThermalVariableConstants.HighResMinRate, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 94, variablesHandler, ThermalVariableConstants.HighResMaxRate, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 95, variablesHandler, ThermalVariableConstants.HighResDerivativeLimit, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 96, variablesHandler, ThermalVariableConstants.HighResHeatingRate, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 97, variablesHandler, ThermalVariableConstants.HighResHeatingRateAverage, "°C/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 98, variablesHandler, ThermalVariableConstants.HighResErrorRate, "°C/min");

            // Indices 99 to 102 are the first MTGA constants, all with four arguments. The
            // modulated TGA entries continue at 104 after the shared temperature at 103.
            signalService.Add(MercuryInstrumentTypes.SDT, 99, variablesHandler, ThermalVariableConstants.MTGAPointsPerPeriod);
            signalService.Add(MercuryInstrumentTypes.SDT, 100, variablesHandler, ThermalVariableConstants.MTGAPhaseAngle);
            signalService.Add(MercuryInstrumentTypes.SDT, 101, variablesHandler, ThermalVariableConstants.MTGASine);
            signalService.Add(MercuryInstrumentTypes.SDT, 102, variablesHandler, ThermalVariableConstants.MTGACosine);

            // Index 103 uses VariableConstants.Temperature, and 104 to 116 follow with
            // temperature-related modulated constants. Only index 115 in that stretch passes a
            // unit string, "°C".
            signalService.Add(MercuryInstrumentTypes.SDT, 103, variablesHandler, VariableConstants.Temperature);
            signalService.Add(MercuryInstrumentTypes.SDT, 104, variablesHandler, ThermalVariableConstants.Modulated_Temperature);
            signalService.Add(MercuryInstrumentTypes.SDT, 105, variablesHandler, ThermalVariableConstants.MTGATemperatureAvg);
            signalService.Add(MercuryInstrumentTypes.SDT, 106, variablesHandler, ThermalVariableConstants.MTGATemperatureAvgFiltered);
            signalService.Add(MercuryInstrumentTypes.SDT, 107, variablesHandler, ThermalVariableConstants.MTGATemperatureAvgFiltered_K);
            signalService.Add(MercuryInstrumentTypes.SDT, 108, variablesHandler, ThermalVariableConstants.MTGATemperatureInverse_K);
            signalService.Add(MercuryInstrumentTypes.SDT, 109, variablesHandler, ThermalVariableConstants.MTGATemperatureDeviation);
            signalService.Add(MercuryInstrumentTypes.SDT, 110, variablesHandler, ThermalVariableConstants.MTGATemperatureDeviationSine);
            signalService.Add(MercuryInstrumentTypes.SDT, 111, variablesHandler, ThermalVariableConstants.MTGATemperatureDeviationSineAvg);
            signalService.Add(MercuryInstrumentTypes.SDT, 112, variablesHandler, ThermalVariableConstants.MTGATemperatureDeviationCosine);
            signalService.Add(MercuryInstrumentTypes.SDT, 113, variablesHandler, ThermalVariableConstants.MTGATemperatureDeviationCosineAvg);
            signalService.Add(MercuryInstrumentTypes.SDT, 114, variablesHandler, ThermalVariableConstants.MTGATemperatureModulatedAmplitude);
            signalService.Add(MercuryInstrumentTypes.SDT, 115, variablesHandler, ThermalVariableConstants.Modulated_TemperatureAmplitudeFilt, "°C");
            signalService.Add(MercuryInstrumentTypes.SDT, 116, variablesHandler, ThermalVariableConstants.MTGATemperatureModulatedPhase);
            // Indices 117 to 129 form an unbroken run of weight constants that all pass "mg". This
            // starts with the plain Weight constant at 117 and ends with MTGAWeightDelta at 129.
            signalService.Add(MercuryInstrumentTypes.SDT, 117, variablesHandler, ThermalVariableConstants.Weight, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 118, variablesHandler, ThermalVariableConstants.MTGAWeightModulated, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 119, variablesHandler, ThermalVariableConstants.MTGAWeightAvg, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 120, variablesHandler, ThermalVariableConstants.MTGAWeightAvgFiltered, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 121, variablesHandler, ThermalVariableConstants.MTGAWeightAvgFilteredHalfPeriod, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 122, variablesHandler, ThermalVariableConstants.MTGAWeightDeviation, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 123, variablesHandler, ThermalVariableConstants.MTGAWeightDeviationSine, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 124, variablesHandler, ThermalVariableConstants.MTGAWeightDeviationSineAvg, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 125, variablesHandler, ThermalVariableConstants.MTGAWeightDeviationCosine, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 126, variablesHandler, ThermalVariableConstants.MTGAWeightDeviationCosineAvg, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 127, variablesHandler, ThermalVariableConstants.MTGAWeightModulatedAmplitude, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 128, variablesHandler, ThermalVariableConstants.MTGA_WeightAmplitude, "mg");
            signalService.Add(MercuryInstrumentTypes.SDT, 129, variablesHandler, ThermalVariableConstants.MTGAWeightDelta, "mg");
            // Index 130 passes "%/min". Indices 131 to 133 pass only the constant, 134 passes
            // "mg/min", and 135 to 137 pass only the constant again.
            signalService.Add(MercuryInstrumentTypes.SDT, 130, variablesHandler, ThermalVariableConstants.MTGAWeightPercentRateOfWeightChange, "%/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 131, variablesHandler, ThermalVariableConstants.MTGAWeightPercent);
            signalService.Add(MercuryInstrumentTypes.SDT, 132, variablesHandler, ThermalVariableConstants.MTGA_DerivWeightAmp);
            signalService.Add(MercuryInstrumentTypes.SDT, 133, variablesHandler, ThermalVariableConstants.MTGA_DerivAvgWeight);
            signalService.Add(MercuryInstrumentTypes.SDT, 134, variablesHandler, ThermalVariableConstants.MTGAWeightSVGDerivative, "mg/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 135, variablesHandler, ThermalVariableConstants.MTGAWeightModulatedPhase);
            signalService.Add(MercuryInstrumentTypes.SDT, 136, variablesHandler, ThermalVariableConstants.LnRateRatio);
            signalService.Add(MercuryInstrumentTypes.SDT, 137, variablesHandler, ThermalVariableConstants.MTGA_ActivationEnergykJ);
            // Index 138 ends the MTGA-related run with "1/min" for LogPreExponentialFactor.
            signalService.Add(MercuryInstrumentTypes.SDT, 138, variablesHandler, ThermalVariableConstants.LogPreExponentialFactor, "1/min");

            // Indices 139 and 140 are the only calls whose sixth argument is a literal string
            // instead of a Resources entry. Their fifth arguments are real unit strings, "µV" and
            // "mW", not empty strings.
            signalService.Add(MercuryInstrumentTypes.SDT, 139,
                              variablesHandler, ThermalVariableConstants.DeltaTUVFilt, "µV", "Delta T Filtered");
            signalService.Add(MercuryInstrumentTypes.SDT, 140,
                              variablesHandler, ThermalVariableConstants.HeatFlowStdFilt, "mW", "Heat Flow Filtered");
            // Index 141 registers VariableConstants.HeatFlow with "mW". It opens the heat flow and
            // heat capacity run that continues to index 162.
            signalService.Add(MercuryInstrumentTypes.SDT, 141,
                              variablesHandler, VariableConstants.HeatFlow, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 142,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowDeviation, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 143,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowDeviationSine, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 144,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowDeviationCosine, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 145,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowDeviationSineAvg, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 146,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowDeviationCosineAvg, "mW");
            // Index 147 is the only call in the table that passes "Rad". The heat flow amplitude
            // and final heat flow entries at 148 to 152 pass "mW".
            signalService.Add(MercuryInstrumentTypes.SDT, 147,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatFlowPhaseShift, "Rad");
            signalService.Add(MercuryInstrumentTypes.SDT, 148,
                              variablesHandler, ThermalVariableConstants.HeatFlowAmplitude, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 149,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatFlowAmplitudeFilt, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 150,
                              variablesHandler, ThermalVariableConstants.Modulated_TotalHeatFlowFinal, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 151,
                              variablesHandler, ThermalVariableConstants.Modulated_ReversingHeatFlowFinal, "mW");
            signalService.Add(MercuryInstrumentTypes.SDT, 152,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal, "mW");
            // Indices 153 to 156 pass "mJ/°C" for the heat capacity constants. The weight-adjusted
            // constants at 157 to 161 pass only four arguments.
            signalService.Add(MercuryInstrumentTypes.SDT, 153,
                              variablesHandler, ThermalVariableConstants.Modulated_T0HeatCapacity, "mJ/°C");
            signalService.Add(MercuryInstrumentTypes.SDT, 154,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal, "mJ/°C");
            signalService.Add(MercuryInstrumentTypes.SDT, 155,
                              variablesHandler, ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal, "mJ/°C");
            signalService.Add(MercuryInstrumentTypes.SDT, 156,
                              variablesHandler, ThermalVariableConstants.Modulated_HeatCapacityNonReversingFinal, "mJ/°C");
            signalService.Add(MercuryInstrumentTypes.SDT, 157,
                              variablesHandler, ThermalVariableConstants.MDSCWeightAdjustedHeatCapacityTotal);
            signalService.Add(MercuryInstrumentTypes.SDT, 158,
                              variablesHandler, ThermalVariableConstants.MDSCHeatCapacityReversingWeightAdjusted_JpergC);
            signalService.Add(MercuryInstrumentTypes.SDT, 159,
                              variablesHandler, ThermalVariableConstants.MDSCHeatCapacityNonReversingAdjustedWeight_JpergC);
            signalService.Add(MercuryInstrumentTypes.SDT, 160,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowReversingWeightAdjusted_Wperg);
            signalService.Add(MercuryInstrumentTypes.SDT, 161,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlowNonReversingWeightAdjusted_Wperg);
            // Index 162 passes "mW" for MDSCHeatFlow and closes this run. The next call starts the
            // gas flow entries at 163.
            signalService.Add(MercuryInstrumentTypes.SDT, 162,
                              variablesHandler, ThermalVariableConstants.MDSCHeatFlow, "mW");


            // Indices 163, 164 and 165 register Gas2FlowRate, Gas3FlowRate and Gas4FlowRate, each
            // with "mL/min", in that order.
            signalService.Add(MercuryInstrumentTypes.SDT, 163, variablesHandler, 
                              ThermalVariableConstants.Gas2FlowRate, "mL/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 164, variablesHandler, 
                              ThermalVariableConstants.Gas3FlowRate, "mL/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 165, variablesHandler, 
                              ThermalVariableConstants.Gas4FlowRate, "mL/min");
            
            // Indices 166 to 172 pass only the constant. They cover the reference temperature, the
            // dual uncalibrated weight and delta T constants, and the A and B temperature
            // difference microvolt constants.
            signalService.Add(MercuryInstrumentTypes.SDT, 166, variablesHandler, ThermalVariableConstants.ReferenceTemperature_C);
            signalService.Add(MercuryInstrumentTypes.SDT, 167, variablesHandler, ThermalVariableConstants.DualSampleWeightUnc_mg);
            signalService.Add(MercuryInstrumentTypes.SDT, 168, variablesHandler, ThermalVariableConstants.DualReferenceWeightUnc_mg);
            signalService.Add(MercuryInstrumentTypes.SDT, 169, variablesHandler, ThermalVariableConstants.DualSampleDeltaTUnc_C);
            signalService.Add(MercuryInstrumentTypes.SDT, 170, variablesHandler, ThermalVariableConstants.DualReferenceDeltaTUnc_C);
            signalService.Add(MercuryInstrumentTypes.SDT, 171, variablesHandler, ThermalVariableConstants.TemperatureDifferenceA_uV);
            signalService.Add(MercuryInstrumentTypes.SDT, 172, variablesHandler, ThermalVariableConstants.TemperatureDifferenceB_uV);
            signalService.Add(MercuryInstrumentTypes.SDT, 173,
                              variablesHandler, ThermalVariableConstants.HeatFlowDeltaTUV, "µV");
            // Indices 174 and 175 pass "mL/min" for the primary and secondary gas flow rates.
            // Their percent counterparts at 176 and 177 pass only the constant.
            signalService.Add(MercuryInstrumentTypes.SDT, 174,
                              variablesHandler, ThermalVariableConstants.PrimaryGasAflowRate_mLperMin, "mL/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 175,
                              variablesHandler, ThermalVariableConstants.SecondaryGasBflowRate_mLperMin, "mL/min");
            signalService.Add(MercuryInstrumentTypes.SDT, 176, variablesHandler, ThermalVariableConstants.PrimaryGasAflowRate_percent);
            signalService.Add(MercuryInstrumentTypes.SDT, 177, variablesHandler, ThermalVariableConstants.SecondaryGasBflowRate_percent);

            // Index 178 is the final registration and the highest index passed. A new signal
            // appended after it with index 179 keeps the run contiguous. Reusing an existing
            // number would make a second Add call with that index, and the effect would be decided
            // by the signal service.
            signalService.Add(MercuryInstrumentTypes.SDT, 178, variablesHandler, ThermalVariableConstants.IdFurnaceTemperatureUnc_C);
        }
    }
}
