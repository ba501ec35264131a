// Stand-in for the suite's CalroVex.MercuryCommonSignalsService library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>Maps each instrument type's signal ids to the variables they carry.</summary>
    public interface ISignalsService
    {
        /// <summary>Maps a signal id of the instrument type to a variable (replacing an earlier mapping of the id).</summary>
        /// <param name="instrumentType">the instrument type</param>
        /// <param name="signalId">the signal id</param>
        /// <param name="variablesHandler">the application's variables handler</param>
        /// <param name="variable">the variable's identity</param>
        /// <param name="units">the units the signal is shown in ("" to leave them unstated)</param>
        /// <param name="description">the signal's own label ("" to show the variable's name)</param>
        void Add(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId, CalroVex.CommonComponents.Variables.VariablesHandler variablesHandler, Guid variable, string units = "", string description = "");

        /// <summary>True when the signal id of the instrument type is mapped.</summary>
        bool ContainsKey(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId);

        /// <summary>The mapped signal ids of the instrument type, in ascending order.</summary>
        IEnumerable<int> Keys(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType);

        /// <summary>The mapped signals of the instrument type with their variables, by ascending id.</summary>
        IEnumerable<KeyValuePair<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>> GetEnumerator(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType);

        /// <summary>The identity of the variable a signal id carries, or Guid.Empty when the id is not mapped.</summary>
        Guid GetVariableId(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId);
    }

    /// <summary>The variable a signal carries.</summary>
    public interface IMercuryVariable
    {
        /// <summary>The variable's identity.</summary>
        Guid VariableId { get; }

        /// <summary>The variable's definition (null when no variable of that identity is known).</summary>
        CalroVex.CommonComponents.Variables.Variable VariableDisplay { get; }

        /// <summary>The signal's own description; "" when the variable's name is to be shown.</summary>
        string Description { get; }

        /// <summary>The units the signal is shown in ("" when unstated).</summary>
        string Units { get; }
    }

    /// <summary>The variable a signal carries, as the signals service stores it.</summary>
    public class MercuryVariable : CalroVex.MercuryCommonSignalsService.IMercuryVariable
    {
        /// <summary>Creates the entry.</summary>
        public MercuryVariable(Guid variableId, CalroVex.CommonComponents.Variables.Variable variableDisplay, string description, string units)
        {
            VariableId = variableId;
            VariableDisplay = variableDisplay;
            Description = description ?? "";
            Units = units ?? "";
        }

        /// <summary>The variable's identity.</summary>
        public Guid VariableId { get; }

        /// <summary>The variable's definition (null when no variable of that identity is known).</summary>
        public CalroVex.CommonComponents.Variables.Variable VariableDisplay { get; }

        /// <summary>The signal's own description; "" when the variable's name is to be shown.</summary>
        public string Description { get; }

        /// <summary>The units the signal is shown in ("" when unstated).</summary>
        public string Units { get; }
    }

    /// <summary>The signals service: a table of signal id to variable for each instrument type.</summary>
    public class SignalsService : CalroVex.MercuryCommonSignalsService.ISignalsService
    {
        private readonly object _lock = new object();
        private readonly Dictionary<CalroVex.InstrumentSupport.MercuryInstrumentTypes, SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>> _signals =
            new Dictionary<CalroVex.InstrumentSupport.MercuryInstrumentTypes, SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>>();

        /// <summary>Maps a signal id of the instrument type to the variable found in the variables manager, with the given units and label (replacing an earlier mapping of the id).</summary>
        public void Add(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId, CalroVex.CommonComponents.Variables.VariablesHandler variablesHandler, Guid variable, string units = "", string description = "")
        {
            var entry = new CalroVex.MercuryCommonSignalsService.MercuryVariable(
                variable,
                CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(variable),
                description,
                units);

            lock (_lock)
            {
                SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> table;
                if (!_signals.TryGetValue(instrumentType, out table))
                {
                    table = new SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>();
                    _signals.Add(instrumentType, table);
                }
                table[signalId] = entry;
            }
        }

        /// <summary>True when the signal id of the instrument type is mapped.</summary>
        public bool ContainsKey(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId)
        {
            lock (_lock)
            {
                SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> table;
                return _signals.TryGetValue(instrumentType, out table) && table.ContainsKey(signalId);
            }
        }

        /// <summary>A copy of the mapped signal ids of the instrument type, in ascending order.</summary>
        public IEnumerable<int> Keys(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType)
        {
            lock (_lock)
            {
                SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> table;
                return _signals.TryGetValue(instrumentType, out table) ? table.Keys.ToList() : new List<int>();
            }
        }

        /// <summary>A copy of the mapped signals of the instrument type with their variables, by ascending id.</summary>
        public IEnumerable<KeyValuePair<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>> GetEnumerator(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType)
        {
            lock (_lock)
            {
                SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> table;
                return _signals.TryGetValue(instrumentType, out table)
                    ? table.ToList()
                    : new List<KeyValuePair<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable>>();
            }
        }

        /// <summary>The identity of the variable a signal id carries, or Guid.Empty when the id is not mapped.</summary>
        public Guid GetVariableId(CalroVex.InstrumentSupport.MercuryInstrumentTypes instrumentType, int signalId)
        {
            lock (_lock)
            {
                SortedDictionary<int, CalroVex.MercuryCommonSignalsService.IMercuryVariable> table;
                CalroVex.MercuryCommonSignalsService.IMercuryVariable entry;
                return _signals.TryGetValue(instrumentType, out table) && table.TryGetValue(signalId, out entry)
                    ? entry.VariableId
                    : Guid.Empty;
            }
        }
    }
}
