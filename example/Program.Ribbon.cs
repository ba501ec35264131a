// Example commands: connection, tray sync, ribbon commands, furnace (issue 9).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Utils;
using Prism.Regions;
using Unity;

namespace SdtHost
{
    public static partial class Program
    {
        /// <summary>The instrument the plug-in drives.</summary>
        public static SDTInstrument Device => (SDTInstrument)Instrument.TheMercuryInstrument;

        /// <summary>Reports the instrument on line; writes the tray and the views.</summary>
        [Command("connect", "connect")]
        public static void Connect(string[] args, TextWriter output)
        {
            // The device flag is set before the on-line state is reported, so the state printed
            // next reflects both.
            Device.IsConnected = true;
            Instrument.Connected(InstrumentConnectionState.OnLine);
            WriteState(output);
            // The resolved IRegionManager is cast to RegionManager so that Navigations can be
            // read; the cast throws InvalidCastException if the container returns another
            // implementation.
            var regions = (RegionManager)Instrument.Bootstrapper.Container.Resolve<IRegionManager>();
            // Each navigation is printed as "key -> value", and the entries are separated by
            // commas.
            output.WriteLine("views: {0}", string.Join(", ", regions.Navigations.Select(n => n.Key + " -> " + n.Value)));
        }

        /// <summary>Sets the transducer's tare states as the instrument would.</summary>
        [Command("tare-items", "tare-items <pan>:<NeverTared|Tared>...")]
        public static void TareItems(string[] args, TextWriter output)
        {
            // The tare items are taken into a new list, edited, and handed back whole through
            // SetTareItems.
            var items = Device.Transducer.TareItems.ToList();
            // Each argument is split at ':'. For example, "2:Tared" gives ["2", "Tared"]; an
            // argument without ':' makes words[1] throw IndexOutOfRangeException.
            foreach (var words in args.Select(a => a.Split(':')))
            {
                // The item is matched by the text of its TrayLocation, and First throws
                // InvalidOperationException when nothing matches. The state is parsed ignoring
                // case, so "tared" also works.
                items.First(i => i.TrayLocation.ToString() == words[0]).TareState = (MercuryTareState)Enum.Parse(typeof(MercuryTareState), words[1], true);
            }
            // Called once, after all arguments are parsed. If any argument fails, none of the
            // changes reach the transducer.
            Device.Transducer.SetTareItems(items);
            WriteState(output);
        }

        /// <summary>Sets the furnace; stopped is stopped while opening.</summary>
        [Command("furnace", "furnace <open|closed|opening|closing|stopped>")]
        public static void Furnace(string[] args, TextWriter output)
        {
            // With no argument the state is empty, which matches no branch and throws.
            var state = args.FirstOrDefault() ?? "";
            // The match is by prefix, so "closed" and "closing" both start closing, while "open",
            // "opening" and "stopped" start opening.
            if (state.StartsWith("clos"))
                Device.PCU.CloseFurnace(null);
            else if (state.StartsWith("open") || state == "stopped")
                Device.PCU.OpenFurnace(null);
            else
                throw new ArgumentException("no furnace state " + state);

            // The motion is then settled. "stopped" halts it, "open" and "closed" finish it, and
            // "opening" and "closing" end in "ing" and are left in motion.
            if (state == "stopped")
                Device.PCU.StopMotion();
            else if (!state.EndsWith("ing"))
                Device.PCU.FinishMotion();
            WriteState(output);
        }

        /// <summary>Sets the device and run state the ribbon reads.</summary>
        [Command("device", "device <setting>=<on|off|°C|up|down>...")]
        public static void DeviceState(string[] args, TextWriter output)
        {
            // Each argument is split at '='; for example, "temp=25.5" gives ["temp", "25.5"].
            foreach (var words in args.Select(a => a.Split('=')))
            {
                // Only the exact, case-sensitive text "on" counts as true; "ON", "off" or anything
                // else means false.
                var on = words[1] == "on";
                switch (words[0])
                {
                    case "pcu": Device.PCU.IsOnline = on; break;
                    case "busy": Device.Cortex.InstrumentIsBusy = on; break;
                    // Turns the preload-detected flag of the progress mode on or off.
                    case "preload": Device.Cortex.ProgressMode.Set(MercuryProgressModeEnum.SDTPreloadDetected, on); break;
                    case "autosampler": Device.AutoSampler.IsAvailable = on; break;
                    case "connected": Device.IsConnected = on; break;
                    // This sets the execution service's run state, not the device's.
                    case "running": Instrument.TheExecutionService.IsRunning = on; break;
                    // The invariant culture makes "25.5" parse the same under any locale; text
                    // that is not a number throws FormatException.
                    case "temp": Device.Cortex.CurrentControlTemperature = float.Parse(words[1], CultureInfo.InvariantCulture); break;
                    // The direction is parsed ignoring case and stored in Settings under the
                    // GetExothermDown action key, as that command's response.
                    case "exotherm": Device.Settings[(uint)SDTGenericActions.GetExothermDown] = new SDTCmdGetExothermDownResponse { ExothermDirection = (MercuryExothermDirectionEnum)Enum.Parse(typeof(MercuryExothermDirectionEnum), words[1], true) }; break;
                    // An unknown setting throws, but the settings before it in the same call stay
                    // applied; this command writes no output.
                    default: throw new ArgumentException("no setting " + words[0]);
                }
            }
        }

        /// <summary>Tweaks the ribbon item, runs it when enabled; writes the outcome.</summary>
        [Command("menu", "menu <command>")]
        public static MenuItemWrapper Menu(string[] args, TextWriter output)
        {
            // With no argument, the item is created with an empty command name.
            var item = new MenuItemWrapper(args.FirstOrDefault() ?? "");
            // TweakMenuItem sets the item's Enabled and Visible flags, which are read on the next
            // line.
            Instrument.TweakMenuItem(item);
            // HandleCmd runs only for an enabled item, and its return value is printed after
            // "handled: "; a disabled item prints "not run" instead.
            output.WriteLine("{0}: Enabled={1} Visible={2}, {3}", item.MenuCmd, item.Enabled, item.Visible, item.Enabled ? "handled: " + Instrument.HandleCmd(item) : "not run");
            WriteState(output);
            // Lists the tool-window toggles the instrument handles, the tare and preweigh
            // requests, and the application context. Reading the requests needs the concrete
            // ApplicationService.
            output.WriteLine("windows: {0}; tare view: {1}; context: {2}", string.Join(",", App.ToolWindowToggles.Where(Instrument.HandlesToolWindow)), string.Join(",", ((ApplicationService)Instrument.TheApplicationService).TarePreweighRequests), App.CurrentContext);
            // The item is returned so that callers can inspect its flags.
            return item;
        }

        /// <summary>Reports an execution error to the instrument.</summary>
        [Command("exec-error", "exec-error <message>")]
        public static void ExecError(string[] args, TextWriter output)
        {
            // All arguments, joined with spaces, become the exception's message.
            Instrument.ExecutionServiceError(new InvalidOperationException(string.Join(" ", args)));
        }

        /// <summary>
        /// The shared report: the furnace's position and motion, then one line per tare item whose
        /// pan is in the tray.
        /// </summary>
        private static void WriteState(TextWriter output)
        {
            output.WriteLine("furnace: {0} {1}", Device.PCU.FurnacePositionState, Device.PCU.FurnaceMotionState);
            foreach (var tareItem in Device.Transducer.TareItems)
            {
                // The pan is found by PanNumber equal to the tare item's TrayLocation. The as-cast
                // gives null for a pan that is missing or not ITareablePan, and such items are
                // skipped.
                var pan = Instrument.TheTestService.Tray.Find(p => p.PanNumber == tareItem.TrayLocation) as ITareablePan;
                if (pan != null)
                {
                    // " selected" is added only for pans marked for tare.
                    output.WriteLine("pan {0}: {1} {2} {3} {4} mg{5}", pan.PanNumber, pan.SensorPosition, pan.PanType, pan.TareState, pan.Tare, pan.SelectedForTare ? " selected" : "");
                }
            }
        }
    }
}
