/*
 * Supplies MercurySdt-specific graph defaults and graph text items by overriding the thermal
 * matrix calculator. For ramp type 4 it places raw sample temperature and delta-T heat flow in two
 * temperature-data axis slots. For text items it first checks whether the matrix has a file. The
 * exotherm-direction scalar is looked up on that file, with the base calculator as fallback. Every
 * other scalar goes to the base calculator, and with no file a new generic string scalar is
 * returned.
 */
namespace CalroVex.InstrumentTriosMercurySDT
{
    using System;

    using CalroVex.ThermalCommon;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;

    public class ResultsMatrixCalculatorMercurySdt : ResultsMatrixCalculatorThermal
    {
        public ResultsMatrixCalculatorMercurySdt(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
            // Any other ramp type leaves the list exactly as the caller passed it.
            if (rampTypeIn == 4)
            {
                // Only slots 0 and 2 are filled here, and slot 1 is left untouched.
                defaultsList.AddVariable(0, ThermalVariableConstants.SampleTempRawC);
                defaultsList.AddVariable(2, ThermalVariableConstants.HeatFlowDeltaTUV);
            }
        }

        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar s = null;

            // Skip over the ThermalCalculator and go to ResultsFile.GetXXXX since this object has a File item
            if (Matrix.File != null)
            {
                if (scalarId == ScalarIds.IsExothermDown)
                {
                    Sample sample = Matrix.File.Sample;
                    // The file is asked only when a sample exists and its scalar pool lacks the
                    // scalar. If the pool already holds it, s stays null and the base lookup below
                    // answers.
                    if (sample != null && sample.ScalarPool.ContainsScalar(scalarId) == false)
                    {
                        s = Matrix.File.GetGraphTextItem(scalarId);
                    }

                    if (s == null)
                    {
                        // If no sample value use the Calibration setting
                        s = base.GetGraphTextItem(scalarId);
                    }
                }
                else
                {
                    s = base.GetGraphTextItem(scalarId);
                }
            }
            else
            {
                // With no file, no lookup is tried, so this branch never returns null.
                s = new Scalar(ScalarIds.GenericString);
            }
            return s;
        }
    }
}
