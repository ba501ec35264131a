// Stand-in for the suite's CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc library (not in this repository): only the members the plug-in uses.
// Layout: MercuryProcedure's (see InstrumentMercury.cs), with an SDTSetupSectionData as the setup section. SDTCmdSetProcedureAction
// lives with the CORTEX commands, where every file that uses it finds it.
using CalroVex.InstrumentMercurySdt;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX.Misc
{
    /// <summary>Answer to GetProcedure: the procedure the SDT holds. Its SetupSection is an SDTSetupSectionData from construction on, and FromBinary fills that same object.</summary>
    public class SDTCmdGetProcedureAction : CalroVex.InstrumentMercury.MercuryProcedure
    {
        /// <summary>An empty procedure with an empty SDT setup section.</summary>
        public SDTCmdGetProcedureAction()
        {
            SetupSection = new SDTSetupSectionData();
        }
    }
}
