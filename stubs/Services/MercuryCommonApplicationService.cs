// Stand-in for the suite's CalroVex.MercuryCommonApplicationService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.MercuryCommonApplicationService
{
    /// <summary>Which part of the tare/preweigh view is asked for.</summary>
    public enum TarePreweigh
    {
        Tare = 0
    }

    /// <summary>The application's settings and views as the instrument services see them.</summary>
    public interface IApplicationService
    {
        /// <summary>The current user's level.</summary>
        CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel UserLevel { get; set; }

        /// <summary>The folder holding the instrument's files for all users.</summary>
        string AllUsersInstrumentPath { get; set; }

        /// <summary>Asks for the tare/preweigh view to be shown on the given part.</summary>
        void MakeTarePreweighVisible(CalroVex.MercuryCommonApplicationService.TarePreweigh view);
    }

    /// <summary>The application service: holds the user level and the instrument folder, and records the view requests (it has no views to show).</summary>
    public class ApplicationService : CalroVex.MercuryCommonApplicationService.IApplicationService
    {
        /// <summary>The environment variable that, when set, names the instrument folder.</summary>
        public const string DataDirectoryVariable = "SDT_DATA_DIR";

        /// <summary>Creates the service at the User level. The instrument folder is SDT_DATA_DIR when that is set, otherwise "SdtData" under the system temp folder; nothing is created on disk.</summary>
        public ApplicationService()
        {
            UserLevel = CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel.User;
            var fromEnvironment = Environment.GetEnvironmentVariable(DataDirectoryVariable);
            AllUsersInstrumentPath = string.IsNullOrEmpty(fromEnvironment)
                ? Path.Combine(Path.GetTempPath(), "SdtData")
                : fromEnvironment;
        }

        /// <summary>The current user's level: the host application's (MainApp.App.UserLevel; User while there is none).</summary>
        public CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel UserLevel
        {
            get { return CalroVex.Utils.MainApp.App?.UserLevel ?? CalroVex.PublicInterfaces.Utils.Enums.ApplicationUserLevel.User; }
            set { if (CalroVex.Utils.MainApp.App != null) CalroVex.Utils.MainApp.App.UserLevel = value; }
        }

        /// <summary>The folder holding the instrument's files for all users.</summary>
        public string AllUsersInstrumentPath { get; set; }

        /// <summary>The tare/preweigh view requests, oldest first.</summary>
        public List<CalroVex.MercuryCommonApplicationService.TarePreweigh> TarePreweighRequests { get; } = new List<CalroVex.MercuryCommonApplicationService.TarePreweigh>();

        /// <summary>Records the request for the tare/preweigh view.</summary>
        public void MakeTarePreweighVisible(CalroVex.MercuryCommonApplicationService.TarePreweigh view)
        {
            TarePreweighRequests.Add(view);
        }
    }

    /// <summary>The units the user has chosen for showing values.</summary>
    public interface IUnitsService
    {
    }

    /// <summary>The units service; the plug-in only passes it on.</summary>
    public class UnitsService : CalroVex.MercuryCommonApplicationService.IUnitsService
    {
    }
}
