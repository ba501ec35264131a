// Stand-in for the suite's CalroVex.MercuryCommonApplicationService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonApplicationService
{
    /// <summary>
    /// User levels, from the plain operator up to service; a higher level sees more.
    /// </summary>
    public enum ApplicationUserLevel
    {
        User = 0,
        Sales = 1,
        Service = 2
    }

    public enum TarePreweigh
    {
    }
}
