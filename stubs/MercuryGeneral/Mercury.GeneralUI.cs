// Stand-in for the suite's CalroVex.Mercury.GeneralUI library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.GeneralUI
{
    public class MercuryRealTimePanel : CalroVex.Utils.IDockCntrl
    {
    }
}
