// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt library (not in this repository). The plug-in imports
// this namespace but takes no type from it (SampleModeEnum lives with the CORTEX commands, where every file that
// uses it finds it); it is declared so that the import compiles.
namespace CalroVex.InstrumentMercuryTypesSdt
{
}
