// Stand-in for the suite's CalroVex.MercuryCommonTestService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryCommonTestService
{
    public interface ITest
    {
    }

    public interface ITestService
    {
    }

    public enum MercuryTestStatus
    {
    }

    public interface ISdtProcedure
    {
    }

    public interface ISdtTest : CalroVex.MercuryCommonTestService.ITest
    {
    }

    public interface ISdtTestService : CalroVex.MercuryCommonTestService.ITestService
    {
    }

    public interface ISegment
    {
    }
}
