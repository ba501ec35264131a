// Stand-in for the suite's CalroVex.InstrumentMercuryTypes.Statuses library (not in this repository): only the members the plug-in uses.
using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTypes.Statuses
{
    /// <summary>Where the furnace is.</summary>
    public enum MercuryFurnacePositionState
    {
        InMotion = 0,
        Closed,
        NotClosed
    }

    /// <summary>Progress flags of the instrument's running action.</summary>
    public enum MercuryProgressModeEnum
    {
        SDTPreloadDetected = 0
    }

    /// <summary>The set of progress flags raised now.</summary>
    public class MercuryProgressMode
    {
        private readonly HashSet<MercuryProgressModeEnum> _flags = new HashSet<MercuryProgressModeEnum>();

        /// <summary>True when the flag is raised.</summary>
        public bool isSet(MercuryProgressModeEnum flag)
        {
            return _flags.Contains(flag);
        }

        /// <summary>Raises (true) or lowers (false) the flag.</summary>
        public void Set(MercuryProgressModeEnum flag, bool raised)
        {
            if (raised)
            {
                _flags.Add(flag);
            }
            else
            {
                _flags.Remove(flag);
            }
        }
    }
}
