// Stand-in for the suite's CalroVex.MercurySDTTestService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercurySDTTestService
{
    public class SdtTestService : CalroVex.MercuryCommonTestService.ISdtTestService
    {
    }

    public class SdtTest : CalroVex.MercuryCommonTestService.ISdtTest
    {
    }
}
