// Stand-in for the suite's CalroVex.CommonComponents.General.FastSerialization library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    public interface IFastSerializationLog
    {
    }

    public class FastSerializationReadHelper2
    {
    }

    public class FastSerializationWriteHelper2
    {
    }

    public interface IVeryFastSerializable
    {
    }
}
