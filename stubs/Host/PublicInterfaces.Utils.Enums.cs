// Stand-in for the suite's CalroVex.PublicInterfaces.Utils.Enums library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.PublicInterfaces.Utils.Enums
{
    public enum NotificationLevel
    {
    }
}
