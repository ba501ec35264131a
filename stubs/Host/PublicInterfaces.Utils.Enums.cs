// Stand-in for the suite's CalroVex.PublicInterfaces.Utils.Enums library (not in this repository): only the members the plug-in uses.

namespace CalroVex.PublicInterfaces.Utils.Enums
{
    /// <summary>Level of a notification, from the least to the most serious. ERROR and Error are two names of one level (the plug-in uses both).</summary>
    public enum NotificationLevel
    {
        /// <summary>Debugging information.</summary>
        Debug = 0,

        /// <summary>A status message.</summary>
        Status,

        /// <summary>A minor problem.</summary>
        Minor,

        /// <summary>A warning.</summary>
        Warning,

        /// <summary>An error.</summary>
        Error,

        /// <summary>An alarm.</summary>
        Alarm,

        /// <summary>Same level as <see cref="Error"/>.</summary>
        ERROR = Error
    }

    /// <summary>User levels, from the plain user up to service. The plug-in compares them by value: levels at or below User get the plain signal list, levels up to Sales see the calibration details.</summary>
    public enum ApplicationUserLevel
    {
        /// <summary>A plain user.</summary>
        User = 0,

        /// <summary>Sales staff.</summary>
        Sales = 1,

        /// <summary>Service staff.</summary>
        Service = 2
    }
}
