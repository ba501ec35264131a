// Stand-in for the suite's CalroVex.CommonComponents.General library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.General
{
    public class Scalar
    {
    }

    public class ScalarBucket
    {
    }

    public static class CheckParameter
    {
    }

    public class FloatPropertyChangeWrapper
    {
    }

    public class ScalarIds
    {
    }

    public class SuperValue
    {
    }
}
