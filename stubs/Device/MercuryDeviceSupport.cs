// Stand-in for the suite's CalroVex.MercuryDeviceSupport library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.MercuryDeviceSupport
{
    public static class LocalizedEnums
    {
    }

    public static class MercuryInstrumentItemBinaryReader
    {
    }

    public static class MercuryInstrumentItemBinaryWriter
    {
    }

    public abstract class MercuryResponse : CalroVex.InstrumentSupport.InstrumentItemBase, CalroVex.InstrumentSupport.IMercuryCalibration
    {
    }
}
