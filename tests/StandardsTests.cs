/*
 * Checks signal lists, test-type lists, temperature and Cp standard tables, Cp standard
 * persistence, tray defaults and sample reset on a freshly started instrument. The constructor
 * points AllUsersInstrumentPath at a unique temp directory that does not exist yet, so standards
 * files are read from and saved into it. Dispose deletes the directory only when a test has
 * created it. _fromFile receives the out flag of Program.CpStandards, which is true only when the
 * list came from a file.
 */
using System;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using SdtHost;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class StandardsTests : IDisposable
    {
        private readonly TriosMercurySdtInstrument _sdt = Program.Start(new StringWriter());
        /// <summary>
        /// The "N" format gives the GUID without hyphens; nothing creates the directory except a
        /// save or a test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private bool _fromFile;

        public StandardsTests()
        {
            _sdt.TheApplicationService.AllUsersInstrumentPath = _dir;
        }

        public void Dispose()
        {
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        [Fact]
        public void UserLevelGetsKnownSignalsByNameButNoSignalAndHeatCapacity()
        {
            // Ids 0 and 179 are added to the service, yet the User-level list holds every known
            // signal except those two, keyed by id with a name as value.
            _sdt.TheSignalsService.Add(MercuryInstrumentTypes.Sdt, 0, null, Guid.Empty);
            _sdt.TheSignalsService.Add(MercuryInstrumentTypes.Sdt, 179, null, Guid.Empty);

            var signals = Program.ExtraSignals(ApplicationUserLevel.User);

            Assert.Equal(_sdt.AllKnownSignals().Where(id => id != 0 && id != 179), signals.Keys);
            Assert.Equal("SdFurnaceTemperatureC", signals[22]);
        }

        [Theory]
        [InlineData(SampleModeEnum.Single, MercuryProcedureType.Ramp_RampHighRes, false, 4)]
        [InlineData(SampleModeEnum.Single, MercuryProcedureType.Ramp_RampHighRes, true, 42)]
        [InlineData(SampleModeEnum.Single, MercuryProcedureType.StdOpt_StdOptHighResModulated, true, 25)]
        [InlineData(SampleModeEnum.Single, MercuryProcedureType.None, true, 63)]
        [InlineData(SampleModeEnum.Single, MercuryProcedureType.Cp, true, 4)]
        [InlineData(SampleModeEnum.Dual, MercuryProcedureType.None, true, 4)]
        public void HigherLevelsGetExtendedAndTgaListSignals(SampleModeEnum mode, MercuryProcedureType type, bool tga, int count)
        {
            // Sets the sampling mode before the list is built, since the counts depend on it.
            Program.Sampling(new[] { mode.ToString() }, null);

            // A TGA generic segment enlarges the list for single sampling (ramp high-res 4 becomes
            // 42) but not for Cp or dual sampling; every list names id 54 by its number.
            var signals = Program.ExtraSignals(ApplicationUserLevel.Sales, type, SegmentType.Ramp, tga ? SegmentType.TGAGeneric : SegmentType.Ramp);

            Assert.Equal(count, signals.Count);
            Assert.Equal("54", signals[54]);
        }

        [Fact]
        public void TestListsFollowModeLevelAndSampling()
        {
            var simultaneous = Program.TestTypes("SimulReg", "User");
            // SimulReg at User level gives 6 types; None at Service level and the defaults give
            // 21, until dual sampling narrows both to the simultaneous list.
            Assert.Equal(6, simultaneous.Count);
            Assert.Equal(21, Program.TestTypes("None", "Service").Count);
            Assert.Equal(21, Program.TestTypes().Count);

            Program.Sampling(new[] { "Dual" }, null);

            Assert.Equal(simultaneous, Program.TestTypes("None", "Service"));
            Assert.Equal(simultaneous, Program.TestTypes());
        }

        [Fact]
        public void T4PHeatFlowTypeHasItsOwnName()
        {
            Assert.Equal("T4P", _sdt.HeatFlowEnumToUserString(MercuryHeatFlowType.T4P));
        }

        [Fact]
        public void TemperatureTableIsMeltingThenCuriePoints()
        {
            var table = _sdt.GetTemperatureStandardTable();

            // Eight melting standards come before six curie ones, and the test service shares the
            // same list instance.
            Assert.Equal(Enumerable.Repeat(false, 8).Concat(Enumerable.Repeat(true, 6)), table.Select(s => s.IsCurie));
            Assert.Same(table, _sdt.TheTestService.TemperatureStandardList);
        }

        [Fact]
        public void SavedCpStandardsReadBackWhole()
        {
            // With no file in the directory, CpStandards returns two default standards with 79 and
            // 100 user values.
            var edited = Program.CpStandards(out _fromFile);
            Assert.False(_fromFile);
            Assert.Equal(new[] { 79, 100 }, edited.Select(s => s.UserCpValues.Count));
            edited[1].UserName = "PS";
            edited[0].UserCpValues[6.85f] = 0.5f;
            _sdt.HeatCpStandardsList = edited;

            // Saving creates Misc/HeatCpStandards.std under the directory.
            Assert.True(_sdt.SaveHeatCpStandardTableToFile());
            Assert.True(File.Exists(_dir + "/Misc/HeatCpStandards.std"));

            // A new host pointed at the same directory makes the next read come from the saved
            // file.
            Program.Start(new StringWriter()).TheApplicationService.AllUsersInstrumentPath = _dir;
            var read = Program.CpStandards(out _fromFile);

            Assert.True(_fromFile);
            Assert.Equal(new[] { "Sapphire", "PS" }, read.Select(s => s.UserName));
            Assert.Equal(edited[0].UserCpValues, read[0].UserCpValues);
            Assert.Equal(edited[1].DefaultCpValues, read[1].DefaultCpValues);
        }

        [Fact]
        public void UnreadableFileGivesDefaultsAndAlarm()
        {
            Directory.CreateDirectory(_dir + "/Misc");
            // A short file that the reader cannot parse falls back to the two defaults and raises
            // alarm 1174.
            File.WriteAllBytes(_dir + "/Misc/HeatCpStandards.std", new byte[] { 1, 0, 0, 0, 9 });

            Assert.Equal(2, Program.CpStandards(out _fromFile).Count);
            Assert.False(_fromFile);
            Assert.StartsWith("[Alarm] 1174:", MainAppNotify.Notifications.Last());
        }

        [Fact]
        public void UnwritableFolderFailsSaveWithAlarm()
        {
            // Nothing can be created under /proc, so the save returns false and alarm 1176 names
            // the path joined with backslashes.
            _sdt.TheApplicationService.AllUsersInstrumentPath = "/proc/sdt";

            Assert.False(_sdt.SaveHeatCpStandardTableToFile());
            Assert.Equal(@"[Alarm] 1176: Failed to save the heat capacity standards to /proc/sdt\Misc\HeatCpStandards.std.", MainAppNotify.Notifications.Last());
        }

        [Fact]
        public void TrayStartsAsDefaultTrayAndNewPansAreTareable()
        {
            var tray = _sdt.TheTestService.Tray.Cast<ITareablePan>();

            // The tray holds two pans numbered 0, then 1 to 30; by first letter of sensor position
            // they read R, S, twenty-five R, then five S.
            Assert.Equal(new[] { 0, 0 }.Concat(Enumerable.Range(1, 30)), tray.Select(p => p.PanNumber));
            Assert.Equal("RS" + new string('R', 25) + "SSSSS", string.Concat(tray.Select(p => p.SensorPosition.ToString()[0])));
            Assert.IsType<TareablePan>(_sdt.CreatePan());
        }

        [Fact]
        public void ResetClearsSampleInformation()
        {
            var test = (ISdtTest)_sdt.TheTestService.Current;
            test.ReferencePanNumber = 5;
            // The current test is given nonzero masses, reference pan 5, a B name and skipped
            // stabilization so that the reset has something to clear.
            test.ReferencePan.PanMass.DoubleValue = test.SampleMassCal.DoubleValue = test.ReferenceMassCal.DoubleValue = 2;
            test.SampleBName = "B";
            test.SkipWeightStabilization = true;
            var output = new StringWriter();

            // ResetSample writes a one-line summary of the cleared reference pan, masses and B
            // name.
            Program.ResetSample(new string[0], output);

            Assert.Equal("Reference pan 0 Hermetic 0 mg, masses 0 0, B ''", output.ToString().Trim());
            Assert.False(test.SkipWeightStabilization);
        }
    }
}
