/*
 * Drives console command lines and ribbon commands through the host Program and checks the tray,
 * menu state and service calls they cause. The constructor starts the host for every test and
 * writes to a shared StringWriter. Sdt and Tests read Program.Instrument, so they always refer to
 * the latest Start. Run hands a text line to Program.Execute. Menu returns the wrapper of the
 * named command and runs the command only while it is enabled, which is why the stop tests count
 * one execution after two calls.
 */
using System;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonNotificationService;
using CalroVex.MercurySDTTestService;
using CalroVex.Utils;
using Prism.Regions;
using SdtHost;
using Unity;
using Xunit;

namespace CalroVex.InstrumentTriosMercurySDT.Tests
{
    public class RibbonTests
    {
        private readonly StringWriter _output = new StringWriter();

        public RibbonTests()
        {
            Program.Start(_output);
        }

        private static TriosMercurySdtInstrument Sdt => Program.Instrument;

        private static SdtTestService Tests => (SdtTestService)Sdt.TheTestService;

        private void Run(string line) => Program.Execute(line, _output);

        private MenuItemWrapper Menu(string command) => Program.Menu(new[] { command }, _output);

        /// <summary>
        /// Finds a tray pan by number and casts it to ITareablePan to read its tare state and
        /// value.
        /// </summary>
        private static ITareablePan Pan(int number) => (ITareablePan)Tests.Tray.Find(p => p.PanNumber == number);

        [Fact]
        public void ConnectSyncsTheTrayThenFollowsTareItemsOnce()
        {
            // A tare report that comes before connect is not applied: pan 1 stays NeverTared until
            // connect syncs the tray.
            Run("tare-items 1:Tared");
            Assert.Equal(MercuryTareState.NeverTared, Pan(1).TareState);
            Run("connect");
            Run("connect");
            Assert.Equal(MercuryTareState.Tared, Pan(1).TareState);
            Run("tare-items 2:Tared");
            Assert.Equal(MercuryTareState.Tared, Pan(2).TareState);
            Assert.False(Tests.IgnorePanChanges);
            // Three Syncing Tray log lines are counted over the two connects and the later
            // tare-items update, and pan changes are followed again once syncing ends.
            Assert.Equal(3, ((NotificationService)Sdt.TheNotificationService).Log.Count(l => l.Contains("Syncing Tray")));
        }

        [Fact]
        public void ViewParametersTogglesThePanelAndConnectNavigates()
        {
            Menu("ViewParameters");
            // ViewParameters adds one tool window toggle, and the instrument must claim it.
            Assert.True(Sdt.HandlesToolWindow(Assert.Single(Program.App.ToolWindowToggles)));
            Run("connect");
            // Connect makes exactly one navigation, FormRegion to SdtFormView.
            var navigation = Assert.Single(((RegionManager)Sdt.Bootstrapper.Container.Resolve<IRegionManager>()).Navigations);
            Assert.Equal("FormRegion SdtFormView", navigation.Key + " " + navigation.Value);
        }

        [Theory]
        [InlineData("StopAfterRun")]
        [InlineData("StopAndContinueNext")]
        public void StopCommandsRunWhileRunning(string command)
        {
            // The first call finds the command disabled and does not run it, so after the device
            // starts running the second call leaves TimesExecuted at 1.
            Assert.False(Menu(command).Enabled);
            Run("device running=on");
            Assert.True(Menu(command).Enabled);
            var execution = Sdt.TheExecutionService;
            Assert.Equal(1, ((ExecutionCommand)(command == "StopAfterRun" ? execution.StopAfterCurrent : execution.StopCurrentContinueNext)).TimesExecuted);
        }

        private static void SelectResults(bool withProcedure)
        {
            // Builds a heat-flow results document with or without a procedure and adds it to the
            // selected documents; the null constructor arguments leave the test unbound to any
            // service.
            var results = (ResultsFileMercurySDT)Sdt.CreateNewResultsFile();
            results.TestObject = new SdtTest(null, null, null, null, null, 0) { TestType = MercuryProcedureType.HeatFlow };
            results.InstrumentLayerProcedure = withProcedure ? new SDTCmdSetProcedureAction() : null;
            Program.App.DocumentManager.SelectedDocuments.Add(Program.App.DocumentManager.Open(results));
        }

        [Fact]
        public void FileCopyNeedsEveryProcedureAndQueuesByConnection()
        {
            Assert.False(Menu("FileCopyExperiment").Enabled);
            SelectResults(true);
            Assert.True(Menu("FileCopyExperiment").Enabled);
            // With the device disconnected, the copy is scheduled and completed at once, the
            // current test takes the heat-flow type and the context moves to Experiments.
            Run("device connected=off");
            Menu("FileCopyExperiment");

            Assert.Single(Tests.Scheduled);
            Assert.Single(Tests.Completed);
            Assert.Equal(MercuryProcedureType.HeatFlow, Tests.Current.TestType);
            Assert.Equal("Experiments", Program.App.CurrentContext);
            // One selected document without a procedure disables the copy, since every selected
            // document needs one.
            SelectResults(false);
            Assert.False(Menu("FileCopyExperiment").Enabled);
        }

        [Fact]
        public void TareButtonWithoutAutosamplerTaresPansOneAndTwo()
        {
            Run("connect");
            // The transducer weight is set before the press, so pan 1's tare takes 12.5.
            Program.Device.Transducer.SampleWeight = 12.5f;
            Run("device busy=on");
            Assert.False(Menu("TareButton").Enabled);
            Run("device busy=off");
            // This call also presses the button: without an autosampler it tares pans 1 and 2
            // directly.
            Assert.True(Menu("TareButton").Enabled);

            Assert.Equal(12.5f, Pan(1).Tare);
            Assert.Equal(MercuryTareState.Tared, Pan(2).TareState);
        }

        [Fact]
        public void AutosamplerShowsPreWeighAndTareAsksForTheView()
        {
            Assert.False(Menu("PreWeighChunk").Visible);
            // The autosampler reveals PreWeighChunk and keeps tare enabled while busy; pressing
            // tare then sends a single Tare request to the application service.
            Run("device autosampler=on busy=on");
            Assert.True(Menu("PreWeighChunk").Visible);
            Assert.True(Menu("TareButton").Enabled);

            Assert.Equal(TarePreweigh.Tare, Assert.Single(((ApplicationService)Sdt.TheApplicationService).TarePreweighRequests));
        }

        [Theory]
        [InlineData("temp=599", true)]
        [InlineData("pcu=off", false)]
        [InlineData("busy=on", false)]
        [InlineData("busy=on preload=on", true)]
        [InlineData("temp=600", false)]
        public void FurnaceActionEnableRule(string settings, bool enabled)
        {
            // Settings are space-separated key=value pairs. The cases show the rule: enabled at
            // 599 but not at 600, disabled with the PCU off, and disabled while busy unless
            // preload is on.
            Run("device " + settings);
            Assert.Equal(enabled, Menu("FurnaceAction").Enabled);
        }

        [Theory]
        [InlineData("closed", 1, MercuryMotionState.MovingOpen)]
        [InlineData("open", 1, MercuryMotionState.MovingClosed)]
        [InlineData("opening", 1, MercuryMotionState.Stopped)]
        [InlineData("closing", 1, MercuryMotionState.Stopped)]
        [InlineData("opening", 2, MercuryMotionState.MovingClosed)]
        [InlineData("closing", 2, MercuryMotionState.MovingOpen)]
        public void FurnaceActionOpensClosesStopsAndReverses(string start, int presses, MercuryMotionState motion)
        {
            // From rest, one press opens a closed furnace or closes an open one; a press during
            // motion stops it, and a second press moves it the opposite way, so opening then two
            // presses gives MovingClosed.
            Run("furnace " + start);
            for (var i = 0; i < presses; i++)
            {
                Menu("FurnaceAction");
            }

            Assert.Equal(MercuryFurnacePositionState.InMotion, Program.Device.PCU.FurnacePositionState);
            Assert.Equal(motion, Program.Device.PCU.FurnaceMotionState);
        }

        [Fact]
        public void ExecutionServiceErrorShowsTheMessage()
        {
            var console = new StringWriter();
            var output = Console.Out;
            // Console output is captured to read the message, and an empty reader gives any prompt
            // end of input at once instead of waiting.
            Console.SetOut(console);
            Console.SetIn(new StringReader(""));
            Run("exec-error Furnace fault");
            Console.SetOut(output);
            Assert.Contains("Furnace fault", console.ToString());
        }
    }
}
