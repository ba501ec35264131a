// Stand-in for the suite's CalroVex.InstrumentMercurySdt library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.InstrumentMercurySdt
{
    public static class LocalizedEnumsValues
    {
    }

    public class SDTSetupSectionData
    {
    }

    public class SDTInstrument : CalroVex.InstrumentSupport.ISDTInstrument
    {
    }

    public enum SdtSignalIds
    {
    }

    public static class SdtSignalLists
    {
    }

    public static class SdtTestModes
    {
    }

    public static class SdtTestTypes
    {
    }
}
