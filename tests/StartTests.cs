/*
 * Starts the host and checks that it registers seven transformation types with the AnalysisManager
 * singleton and fills the signal map with 178 keys, with key 178 mapping to
 * IdFurnaceTemperatureUnc_C.
 */
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.InstrumentSupport;
using CalroVex.ThermalCommon;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRegistersTheTransformationsAndFillsTheSignalMap()
        {
            var instrument = SdtHost.Program.Start(new StringWriter());

            Assert.Equal(7, AnalysisManager.Instance.TransformationTypes.Count());
            Assert.Equal(178, instrument.TheSignalsService.Keys(MercuryInstrumentTypes.Sdt).Count());
            Assert.Equal(ThermalVariableConstants.IdFurnaceTemperatureUnc_C, instrument.TheSignalsService.GetVariableId(MercuryInstrumentTypes.Sdt, 178));
        }
    }
}
