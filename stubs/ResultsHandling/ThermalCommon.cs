// Stand-in for the suite's CalroVex.ThermalCommon library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.ThermalCommon
{
    /// <summary>A thermal results file that can write its cell constant (K cell).</summary>
    public interface IThermalKCellResults
    {
        /// <summary>Writes the cell constant as a tab-separated line.</summary>
        void WriteKCell(TextWriter writer, SampleThermal sample);
    }

    /// <summary>The calculator of thermal results matrices.</summary>
    public class ResultsMatrixCalculatorThermal : ResultsMatrixCalculator
    {
        private static readonly Guid[] HeatFlowVariables =
        {
            VariableConstants.HeatFlow,
            ThermalVariableConstants.NormalizedHeatFlow
        };

        /// <summary>Creates the calculator of a matrix.</summary>
        public ResultsMatrixCalculatorThermal(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>Switches the exotherm direction of the matrix's data: negates every value of its heat flow columns (VariableConstants.HeatFlow and ThermalVariableConstants.NormalizedHeatFlow). Other columns, and NaN values, are left as they are.</summary>
        public static void ToggleExotherm(ResultsMatrix matrix)
        {
            CheckParameter.ForNull(matrix, nameof(matrix));
            foreach (Guid variable in HeatFlowVariables)
            {
                if (!matrix.ContainsVariable(variable))
                {
                    continue;
                }

                for (int index = 0; index < matrix.PointCount; index++)
                {
                    double value = matrix.GetDouble(variable, index);
                    if (!double.IsNaN(value))
                    {
                        matrix.SetValue(variable, index, -value);
                    }
                }
            }
        }
    }

    /// <summary>The sample of a thermal-analysis run: masses, pans and exotherm direction.</summary>
    public class SampleThermal : Sample
    {
        /// <summary>Creates a sample with no masses and pan numbers 0.</summary>
        public SampleThermal()
        {
            PanType = "";
        }

        /// <summary>The sample's size (mass), in the units the instrument stores it in.</summary>
        public double SampleSize { get; set; }

        /// <summary>The reference's size (mass).</summary>
        public double ReferenceSize { get; set; }

        /// <summary>The mass of the sample pan.</summary>
        public double SamplePanMass { get; set; }

        /// <summary>The mass of the reference pan.</summary>
        public double ReferencePanMass { get; set; }

        /// <summary>The tray position of the sample pan.</summary>
        public int SamplePanNumber { get; set; }

        /// <summary>The tray position of the reference pan.</summary>
        public int ReferencePanNumber { get; set; }

        /// <summary>The pan type, as shown to the user.</summary>
        public string PanType { get; set; }

        /// <summary>Whether the sample holds an exotherm direction (the ScalarIds.IsExothermDown scalar of its pool).</summary>
        public bool ContainsExothermDown
        {
            get { return ScalarPool.ContainsScalar(ScalarIds.IsExothermDown); }
        }

        /// <summary>Whether exothermic heat flow is plotted downwards; kept as the ScalarIds.IsExothermDown scalar of the sample's pool. True while the sample holds no direction.</summary>
        public bool IsExothermDown
        {
            get { return !ContainsExothermDown || ScalarPool[ScalarIds.IsExothermDown].GetBool(); }
            set { ScalarPool[ScalarIds.IsExothermDown].SetValue(value); }
        }

        internal override void WriteFields(IDictionary<string, string> fields)
        {
            base.WriteFields(fields);
            fields["SampleSize"] = SampleSize.ToString("R", CultureInfo.InvariantCulture);
            fields["ReferenceSize"] = ReferenceSize.ToString("R", CultureInfo.InvariantCulture);
            fields["SamplePanMass"] = SamplePanMass.ToString("R", CultureInfo.InvariantCulture);
            fields["ReferencePanMass"] = ReferencePanMass.ToString("R", CultureInfo.InvariantCulture);
            fields["SamplePanNumber"] = SamplePanNumber.ToString(CultureInfo.InvariantCulture);
            fields["ReferencePanNumber"] = ReferencePanNumber.ToString(CultureInfo.InvariantCulture);
            fields["PanType"] = PanType ?? "";
        }

        internal override void ReadFields(IDictionary<string, string> fields)
        {
            base.ReadFields(fields);
            string text;
            if (fields.TryGetValue("SampleSize", out text))
            {
                SampleSize = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("ReferenceSize", out text))
            {
                ReferenceSize = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("SamplePanMass", out text))
            {
                SamplePanMass = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("ReferencePanMass", out text))
            {
                ReferencePanMass = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("SamplePanNumber", out text))
            {
                SamplePanNumber = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("ReferencePanNumber", out text))
            {
                ReferencePanNumber = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            if (fields.TryGetValue("PanType", out text))
            {
                PanType = text;
            }
        }
    }

    /// <summary>Identities of the scalars of thermal instruments.</summary>
    public static class ThermalScalarIds
    {
        /// <summary>The identity of the delta T baseline calibration a run used (text).</summary>
        public static readonly Guid BaselineCalId = new Guid("8262212f-419d-498f-93f3-3f3b630b3872");

        /// <summary>The offset of the delta T baseline, in µV.</summary>
        public static readonly Guid BaselineOffset_uv = new Guid("2eacc882-a2a3-4820-aab0-940f799b7c84");

        /// <summary>The slope of the delta T baseline, in µV/°C.</summary>
        public static readonly Guid BaselineSlope_uv_C = new Guid("5a6248f1-056b-4d9e-963c-69d7d7f83e72");

        /// <summary>The identity of the experiment (text).</summary>
        public static readonly Guid ExperimentId = new Guid("7d7e0b4f-ab27-4cf9-8d27-586eeafbb1e6");

        /// <summary>The selected gas input (int).</summary>
        public static readonly Guid GasSourceSelection = new Guid("9fd6b927-c847-40c8-af77-ebd285b0b366");

        /// <summary>The gas type of gas source one (int).</summary>
        public static readonly Guid GasType1Id = new Guid("951daf94-6f68-4508-9d31-ae2edc550f91");

        /// <summary>The gas type of gas source two (int).</summary>
        public static readonly Guid GasType2Id = new Guid("97c020c6-5440-4e86-825f-db06f01eeeda");

        /// <summary>The identity of the heat-flow calibration a run used (text).</summary>
        public static readonly Guid HeatFlowCalId = new Guid("251acb26-3fd7-4827-90f0-451868623cfe");

        /// <summary>Whether the run was in dual-sample mode (bool).</summary>
        public static readonly Guid IsDualSampleMode = new Guid("2c36755d-6a86-4a9d-9304-217987cdca90");

        /// <summary>The lower temperature limit of an analysis, in °C.</summary>
        public static readonly Guid LowerTempLimit = new Guid("5ec0ffeb-acef-45cd-b34f-b83604459769");

        /// <summary>The pan type of the run (text).</summary>
        public static readonly Guid PanTypeId = new Guid("b1422a78-e7fe-4a28-baaa-2a5013990cf1");

        /// <summary>The gain of the reference beam, in mg/mV.</summary>
        public static readonly Guid ReferenceBeamGain_mg_mv = new Guid("cde212a2-837f-4e2f-8e94-9d94bd4376c3");

        /// <summary>The reading of the reference beam at 200 °C, in mV.</summary>
        public static readonly Guid ReferenceBeamWeight200_mv = new Guid("ea7c4b89-a9f8-4ee5-a52f-af91db46f12a");

        /// <summary>The weight of the reference beam, in mV.</summary>
        public static readonly Guid ReferenceBeamWeight_mv = new Guid("aba75395-64f4-4f60-b52f-bb58547941da");

        /// <summary>The reference calibration weight, in mg.</summary>
        public static readonly Guid ReferenceWeight_mg = new Guid("31522017-4e19-453b-ac36-b0db5302ae35");

        /// <summary>The gain of the sample beam, in mg/mV.</summary>
        public static readonly Guid SampleBeamGain_mg_mv = new Guid("2efcc69e-d039-4676-b1cf-68687206a5c7");

        /// <summary>The reading of the sample beam at 200 °C, in mV.</summary>
        public static readonly Guid SampleBeamWeight200_mv = new Guid("5173012f-a798-4418-b5e2-c6ba354a3e37");

        /// <summary>The weight of the sample beam, in mV.</summary>
        public static readonly Guid SampleBeamWeight_mv = new Guid("b8139674-7629-47e5-b3da-473d9177e63e");

        /// <summary>The sample calibration weight, in mg.</summary>
        public static readonly Guid SampleWeight_mg = new Guid("2768d75c-597e-42e6-b6a0-b07d25763889");

        /// <summary>The test type of the run (text: a MercuryProcedureType name).</summary>
        public static readonly Guid TestType = new Guid("f473378f-c15a-49ef-bec7-09041c7032a2");

        /// <summary>The thermocouple type of the run (int; 1 is type R).</summary>
        public static readonly Guid ThermocoupleType_int = new Guid("c9bdce47-e07a-4b29-9d7d-e2844450e060");

        /// <summary>The upper temperature limit of an analysis, in °C.</summary>
        public static readonly Guid UpperTempLimit = new Guid("9a1ba133-dee3-4353-b131-2a9c7b094e95");

        /// <summary>The identity of the weight calibration a run used (text).</summary>
        public static readonly Guid WeightCalId = new Guid("ae90d318-87b6-48d9-820d-ce6a3f5d48c1");

        /// <summary>The weight range of the run (int).</summary>
        public static readonly Guid WeightRange_int = new Guid("d4e1619e-a37b-486a-a04b-975a4ae8dcaa");

        /// <summary>The ratio of the two beams' weights.</summary>
        public static readonly Guid WeightRatio_float = new Guid("cfbfe36d-60d9-46cf-b4e2-a5bf3ef2b6e7");
    }

    /// <summary>Thermal helper calculations.</summary>
    public static class ThermalUtils
    {
        private const double AluminaMolarMass = 101.9613;

        /// <summary>The specific heat capacity of sapphire (alpha-alumina, the SDT's heat-capacity standard), in J/(g·°C), at a temperature in °C: about 0.77 at 25 °C, 1.09 at 300 °C and 1.27 at 1000 °C.</summary>
        /// <remarks>
        /// Shomate equation for aluminium oxide (corundum), valid from 298 K to 2327 K, with the
        /// coefficients of the NIST Chemistry WebBook (NIST Standard Reference Database 69, from
        /// M. W. Chase, NIST-JANAF Thermochemical Tables, 4th ed., J. Phys. Chem. Ref. Data,
        /// Monograph 9, 1998): Cp = A + B·t + C·t² + D·t³ + E/t² in J/(mol·K), with t = T(K)/1000;
        /// divided by the molar mass to give J/(g·K), which equals J/(g·°C). Below 25 °C (298 K) the
        /// equation is extrapolated.
        /// </remarks>
        public static double CalculateSdtHeatCapacity(double temperatureC)
        {
            const double A = 102.4290;
            const double B = 38.74980;
            const double C = -15.91090;
            const double D = 2.628181;
            const double E = -3.007551;

            double t = (temperatureC + 273.15) / 1000.0;
            double molarHeatCapacity = A + B * t + C * t * t + D * t * t * t + E / (t * t);
            return molarHeatCapacity / AluminaMolarMass;
        }
    }
}
