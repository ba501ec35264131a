/*
 * Builds the SDT-specific sample and procedure sections of a printout, as overrides of the general
 * Mercury print helper's hooks. The sample text and the sample parameter list both read the
 * current test, and the parameter list also reads the sample from GetSample; both return an empty
 * result when the needed objects are absent. The advanced procedure list reports weight
 * stabilization, air cooling, the end-of-test delay and calibration choice, all read from the
 * current SDT test and its procedure.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.Utils;
using CalroVex.TAResourcesXAML.SupportClasses.Validators;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public class MercurySdtPrintHelper : MercuryPrintHelper
    {
        public MercurySdtPrintHelper(IAppDoc appDoc)
           : base(appDoc)
        {
        }

        /// <summary>
        /// Produces one "label : value" line per field, or an empty string when there is no current
        /// test.
        /// </summary>
        protected override string RetrieveSampleText()
        {
            StringBuilder sb = new StringBuilder();

            if (null != CurrentTest)
            {
                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.SSamplePanNumber, CurrentTest.SamplePanNumber));

                // Casts directly rather than with "as", so the current test must be an ISdtTest
                // here or the cast throws.
                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.ReferencePanNumber, ((ISdtTest)CurrentTest).ReferencePanNumber));

                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.PanType, CurrentTest.SelectedPanType.UserDescription));

                string sampleMass = GetSampleWeight();
                // When GetSampleWeight returns null or empty, the weight line is omitted entirely
                // rather than printed blank.
                if (!string.IsNullOrEmpty(sampleMass))
                {
                    sb.AppendLine(string.Format("{0} : {1} {2}", CalroVex.ThermalResources.Properties.Resources.InitialWeight, sampleMass, CalroVex.ThermalResources.Properties.Resources.mg));
                }

                // Operator, project and notes come from the test itself here, whereas the
                // parameter list below reads them from the sample.
                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.Operator, CurrentTest.Operator));

                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.project, CurrentTest.Project));

                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.Notes, CurrentTest.Comments));

                sb.AppendLine(string.Format("{0} : {1}", CalroVex.ThermalResources.Properties.Resources.FilePath, CurrentTest.AbsoluteFilePath));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty list unless the current test is an ISdtTest and a sample exists, so
        /// callers must handle no rows.
        /// </summary>
        protected override List<IParameterInformation> RetrieveSampleParameters()
        {
            List<IParameterInformation> parameters = new List<IParameterInformation>();
            SampleThermal sample = GetSample();

            ISdtTest sdtTest = CurrentTest as ISdtTest;
            if (null != sdtTest && null != sample)
            {
                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.SampleName, sample.Name);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.SSamplePanNumber, CurrentTest.SamplePanNumber);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.ReferencePanNumber, sdtTest.ReferencePanNumber);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.SamplePanType, sdtTest.SamplePan.UserStringPanType);

                // The reference pan type row is filled from the reference pan's type string.
                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.ReferencePanType, sdtTest.ReferencePan.UserStringPanType);

                string sampleMass = GetSampleWeight();

                // As in the text version, the mass row with its mg unit is added only for a
                // non-empty weight string.
                if (!string.IsNullOrEmpty(sampleMass))
                {
                    AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.SampleMass, sampleMass, CalroVex.ThermalResources.Properties.Resources.mg);
                }

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.Operator, sample.Operator);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.project, sample.Project);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.Notes, sample.Notes);

                AppendParameter(parameters, CalroVex.ThermalResources.Properties.Resources.FileName, CurrentTest.AbsoluteFilePath);
            }

            return parameters;
        }

        /// <summary>
        /// Yields no rows when the test is not an ISdtTest or its procedure is not an
        /// ISdtProcedure.
        /// </summary>
        protected override List<IParameterInformation> RetrieveAdvancedProcedureParameters()
        {
            List<IParameterInformation> returnValue = new List<IParameterInformation>();
            ISdtTest sdtTest = this.CurrentTest as ISdtTest;
            if (null != sdtTest)
            {
                ISdtProcedure procedure = sdtTest.Procedure as ISdtProcedure;
                if (null != procedure)
                {
                    // Printed as the inverse of the skip flag: SkipWeightStabilization false shows
                    // this option as true.
                    AppendParameter(returnValue, Resources.StartExperimentAfterWeightStabilization, !sdtTest.SkipWeightStabilization);

                    AppendParameter(returnValue, Resources.EnableAirCool, procedure.AirCoolEnable);
                    // The cool-until temperature row exists only when air cooling is on, so the
                    // list length varies by one.
                    if (procedure.AirCoolEnable)
                    {
                        // The value is read through IValidatableProperty and labelled with the
                        // procedure's own temperature units.
                        AppendParameter(returnValue, Resources.AirCoolUntilTemperatureIsBelow, ((IValidatableProperty)procedure.CoolUntilTemperature).Value, procedure.TemperatureUnits);
                    }
                    AppendParameter(returnValue, Resources.EndOfTestDelay, procedure.EndOfTestDelay.Value, Resources.minutes);
                    bool calibrationEnabled = sdtTest.UseRunBasedCalibrations;
                    // The default-calibrations row is the negation of run-based calibrations: true
                    // run-based use prints false here.
                    AppendParameter(returnValue, Resources.UseDefaultCalibrations, !calibrationEnabled);
                }
            }
            return returnValue;
        }
    }
}
