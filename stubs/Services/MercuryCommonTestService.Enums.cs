// Stand-in for the suite's CalroVex.MercuryCommonTestService.Enums library (not in this repository): only the members the plug-in uses.

namespace CalroVex.MercuryCommonTestService.Enums
{
    /// <summary>Kinds of procedure segment.</summary>
    public enum SegmentType
    {
        Script = 0,
        Ramp,
        Type1,
        TGAGeneric,
        Isothermal,
        Equilibrate
    }
}
