// Stand-in for the suite's CalroVex.MercuryCommonNotificationService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonNotificationService
{
    public interface INotificationService
    {
    }
}
