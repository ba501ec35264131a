// Stand-in for the suite's CalroVex.Utils library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils.Interfaces;

namespace CalroVex.Utils
{
    /// <summary>A document open in the application. A document knows the instrument it belongs to, so an analysis run on it can reach that instrument.</summary>
    public interface IAppDoc : IHasInstrument
    {
    }

    /// <summary>A dockable control that the application shows as a tool window.</summary>
    public interface IDockCntrl
    {
    }

    /// <summary>Something that makes tool windows for the application (an instrument plug-in does).</summary>
    public interface IToolWindowProvider
    {
        /// <summary>Whether this provider makes the tool window with the key.</summary>
        bool HandlesToolWindow(string key);

        /// <summary>Makes (or returns the already made) tool window with the key; null when there is none.</summary>
        IDockCntrl CreateToolWindow(string key);
    }

    /// <summary>A ribbon or menu command as the application hands it to a plug-in: the command name, and whether its item is enabled and visible.</summary>
    public class MenuItemWrapper
    {
        /// <summary>Creates the wrapper of a command; its item starts enabled and visible.</summary>
        /// <param name="menuCmd">name of the command</param>
        public MenuItemWrapper(string menuCmd)
        {
            MenuCmd = menuCmd;
        }

        /// <summary>Name of the command.</summary>
        public string MenuCmd { get; }

        /// <summary>Whether the item can be used.</summary>
        public bool Enabled { get; set; } = true;

        /// <summary>Whether the item is shown.</summary>
        public bool Visible { get; set; } = true;
    }

    /// <summary>Views the application can show for a results document.</summary>
    public enum AppViewType
    {
        /// <summary>The standard information view.</summary>
        StandardInfo = 0,

        /// <summary>The calibration view.</summary>
        CalibrationView,

        /// <summary>The calibration summary view.</summary>
        CALIBRATION_SUMMARY_VIEW,

        /// <summary>The raw signals of a Mercury results file.</summary>
        MercuryResultsRawSignal
    }

    /// <summary>Kinds of documents the application loads.</summary>
    public enum DocumentType
    {
        /// <summary>A results file.</summary>
        RESULTS = 0
    }

    /// <summary>An application that shows documents: it has a document manager, loads files as documents, keeps the selected documents and the current context (the page shown).</summary>
    public interface IDocViewApp
    {
        /// <summary>The manager of the open documents.</summary>
        IDocumentManager DocumentManager { get; }

        /// <summary>The context (page) the application shows, e.g. "Experiments".</summary>
        string CurrentContext { get; set; }

        /// <summary>Loads a file as a document and returns the document once it is loaded.</summary>
        IAppDoc LoadFileSynchronous(DocumentType type, string fileName);

        /// <summary>Loads files as documents and returns the documents once they are loaded, in the order of the names.</summary>
        List<IAppDoc> LoadFilesSynchronous(DocumentType type, string[] fileNames);

        /// <summary>The documents the user has selected.</summary>
        List<IAppDoc> GetSelectedDocuments();
    }

    /// <summary>An application that shows tool windows.</summary>
    public interface IToolWindowHost
    {
        /// <summary>Shows the tool window with the key when it is hidden and hides it when it is shown.</summary>
        void ToggleToolWindowViewState(string key);
    }

    /// <summary>The running application. <see cref="App"/> is the one instance; the host sets it at start.</summary>
    public abstract class MainApp
    {
        /// <summary>The running application (null until the host sets it).</summary>
        public static MainApp App { get; set; }

        /// <summary>The level of the user logged in.</summary>
        public abstract ApplicationUserLevel UserLevel { get; set; }

        /// <summary>The main window, the owner of dialogs (null when there is none).</summary>
        public abstract IWin32Window MainForm { get; }

        /// <summary>Whether the caller is on another thread than the user interface's and must go through <see cref="InvokeForUI"/>.</summary>
        public abstract bool InvokeRequiredForUI { get; }

        /// <summary>Runs the method on the user interface's thread and returns when it has run.</summary>
        public abstract void InvokeForUI(Delegate method);
    }

    /// <summary>The application's notifications. The stand-in writes each one to the console as "[Level] id: text" and keeps the last ones in <see cref="Notifications"/>.</summary>
    public static class MainAppNotify
    {
        /// <summary>How many notifications are kept.</summary>
        public const int KeptCount = 100;

        private static readonly List<string> _notifications = new List<string>();
        private static readonly object _lock = new object();

        /// <summary>The last notifications (at most <see cref="KeptCount"/>), oldest first, each as written to the console.</summary>
        public static List<string> Notifications
        {
            get
            {
                lock (_lock)
                {
                    return _notifications.ToList();
                }
            }
        }

        /// <summary>Forgets the kept notifications (the host's notification list cleared).</summary>
        public static void Clear()
        {
            lock (_lock)
            {
                _notifications.Clear();
            }
        }

        /// <summary>Notifies without a dialog.</summary>
        /// <param name="level">level of the notification</param>
        /// <param name="id">notification id</param>
        /// <param name="text">text of the notification</param>
        /// <param name="exception">the exception behind the notification, if any; its message is written after the text</param>
        /// <param name="popUp">whether the suite would pop the text up over its window; the stand-in has no window and ignores it</param>
        public static void NotifyNoDialog(NotificationLevel level, ushort id, string text, Exception exception = null, bool popUp = false)
        {
            Write(level, id, exception == null ? text : text + " (" + exception.Message + ")");
        }

        /// <summary>Notifies with a dialog; the stand-in shows no dialog and writes the notification like the others.</summary>
        /// <param name="level">level of the notification</param>
        /// <param name="id">notification id</param>
        /// <param name="text">text of the notification</param>
        public static void NotifyDialog(NotificationLevel level, ushort id, string text)
        {
            Write(level, id, text);
        }

        /// <summary>Notifies a debug text (level Debug, id 0).</summary>
        /// <param name="text">text of the notification</param>
        public static void NotifyNoDialogDebug(string text)
        {
            Write(NotificationLevel.Debug, 0, text);
        }

        private static void Write(NotificationLevel level, ushort id, string text)
        {
            var line = "[" + LevelName(level) + "] " + id + ": " + text;
            lock (_lock)
            {
                _notifications.Add(line);
                if (_notifications.Count > KeptCount)
                {
                    _notifications.RemoveAt(0);
                }
            }
            Console.WriteLine(line);
        }

        // Names the level; ERROR and Error share a value, so the name is chosen here rather than
        // left to Enum.ToString.
        private static string LevelName(NotificationLevel level)
        {
            switch (level)
            {
                case NotificationLevel.Debug:
                    return "Debug";
                case NotificationLevel.Status:
                    return "Status";
                case NotificationLevel.Minor:
                    return "Minor";
                case NotificationLevel.Warning:
                    return "Warning";
                case NotificationLevel.Error:
                    return "Error";
                case NotificationLevel.Alarm:
                    return "Alarm";
                default:
                    return ((int)level).ToString();
            }
        }
    }

    /// <summary>Notification ids the application defines.</summary>
    public static class NotificationCodes
    {
        /// <summary>An analysis cannot run on the files, for the reason given in the text.</summary>
        public const ushort TRANSFORM_CANNOT_BECAUSE = 10832;
    }

    /// <summary>The application's message box. The stand-in shows no window: it writes the caption and the text to the console and reads one line as the answer. "y" or "yes" (any case) is the affirmative button (Yes, OK or Retry); nothing or anything else is the no/cancel answer.</summary>
    public class TAMessageBox
    {
        /// <summary>Shows a message over the owner window.</summary>
        /// <param name="owner">owner window (may be null)</param>
        /// <param name="caption">title of the box</param>
        /// <param name="text">message</param>
        /// <param name="buttons">buttons offered</param>
        /// <param name="icon">icon shown</param>
        /// <param name="helpKey">help topic of the box ("" for none); not used by the stand-in</param>
        /// <returns>the button chosen</returns>
        public static DialogResult Show(IWin32Window owner, string caption, string text, MessageBoxButtons buttons, MessageBoxIcon icon, string helpKey)
        {
            return Ask(caption, text, buttons);
        }

        /// <summary>Shows a message.</summary>
        /// <param name="text">message</param>
        /// <param name="caption">title of the box</param>
        /// <param name="buttons">buttons offered</param>
        /// <param name="icon">icon shown</param>
        /// <returns>the button chosen</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Ask(caption, text, buttons);
        }

        private static DialogResult Ask(string caption, string text, MessageBoxButtons buttons)
        {
            Console.WriteLine(caption);
            Console.WriteLine(text);
            var answer = (Console.ReadLine() ?? string.Empty).Trim().ToLowerInvariant();
            var affirmative = answer == "y" || answer == "yes";

            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    return DialogResult.OK;
                case MessageBoxButtons.OKCancel:
                    return affirmative ? DialogResult.OK : DialogResult.Cancel;
                case MessageBoxButtons.YesNo:
                    return affirmative ? DialogResult.Yes : DialogResult.No;
                case MessageBoxButtons.YesNoCancel:
                    return affirmative ? DialogResult.Yes : DialogResult.Cancel;
                case MessageBoxButtons.RetryCancel:
                    return affirmative ? DialogResult.Retry : DialogResult.Cancel;
                default:
                    return affirmative ? DialogResult.Retry : DialogResult.Abort;
            }
        }
    }
}
