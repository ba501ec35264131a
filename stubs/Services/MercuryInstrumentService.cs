// Stand-in for the suite's CalroVex.MercuryInstrumentService library (not in this repository): only the members the plug-in uses.

namespace CalroVex.MercuryInstrumentService
{
    /// <summary>Type of the instrument's thermocouples.</summary>
    public enum MercuryThermocoupleTypeEnum
    {
        mtcNone = 0,
        TC_TYPE_R
    }
}
