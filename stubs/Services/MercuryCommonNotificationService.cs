// Stand-in for the suite's CalroVex.MercuryCommonNotificationService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonNotificationService
{
    /// <summary>Writes the instrument's debug log.</summary>
    public interface INotificationService
    {
        /// <summary>Logs a debug message.</summary>
        /// <param name="message">the message</param>
        /// <param name="showUser">true when the message is also meant for the user</param>
        /// <param name="exception">the exception the message is about, or null</param>
        void LogDebugMessage(string message, bool showUser, Exception exception);

        /// <summary>Logs that the user pressed a button.</summary>
        /// <param name="message">the message</param>
        /// <param name="showUser">true when the message is also meant for the user</param>
        /// <param name="exception">the exception the message is about, or null</param>
        void LogDebugButtonPressMessage(string message, bool showUser, Exception exception);
    }

    /// <summary>The notification service: keeps every logged line and writes it to the console.</summary>
    public class NotificationService : CalroVex.MercuryCommonNotificationService.INotificationService
    {
        private readonly object _lock = new object();
        private readonly List<string> _log = new List<string>();

        /// <summary>A copy of the logged lines, oldest first.</summary>
        public List<string> Log
        {
            get
            {
                lock (_lock)
                {
                    return new List<string>(_log);
                }
            }
        }

        /// <summary>Logs a debug message as "DEBUG: message" (with ": exception message" when there is one).</summary>
        public void LogDebugMessage(string message, bool showUser, Exception exception)
        {
            Add("DEBUG", message, exception);
        }

        /// <summary>Logs a button press as "BUTTON: message" (with ": exception message" when there is one).</summary>
        public void LogDebugButtonPressMessage(string message, bool showUser, Exception exception)
        {
            Add("BUTTON", message, exception);
        }

        private void Add(string kind, string message, Exception exception)
        {
            var line = kind + ": " + message + (exception == null ? "" : ": " + exception.Message);
            lock (_lock)
            {
                _log.Add(line);
            }
            Console.WriteLine(line);
        }
    }
}
