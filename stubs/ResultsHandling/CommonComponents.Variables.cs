// Stand-in for the suite's CalroVex.CommonComponents.Variables library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>An application that keeps a variables handler (the host application implements it).</summary>
    public interface IVariablesApp
    {
        /// <summary>The application's variables handler.</summary>
        VariablesHandler VariablesHandler { get; }
    }

    /// <summary>The application's handle on the variables: holds the preferences that variable names are shown with.</summary>
    public class VariablesHandler
    {
        /// <summary>The preferences that names are shown with.</summary>
        public VariablePreferences VariablePreferences { get; } = new VariablePreferences();
    }

    /// <summary>The user's preferences for showing variables. The stand-in has no choices to make: a variable is always shown by its own name.</summary>
    public class VariablePreferences
    {
    }

    /// <summary>The registry of the known variables, by identity.</summary>
    public class VariablesManager
    {
        private readonly Dictionary<Guid, Variable> _variables = new Dictionary<Guid, Variable>();
        private readonly object _lock = new object();

        private VariablesManager()
        {
        }

        /// <summary>The one registry.</summary>
        public static VariablesManager Instance { get; } = new VariablesManager();

        /// <summary>Returns the variable registered under the identity, or null when none is.</summary>
        public Variable FindVariable(Guid id)
        {
            lock (_lock)
            {
                Variable variable;
                return _variables.TryGetValue(id, out variable) ? variable : null;
            }
        }

        /// <summary>Registers a variable. Returns false, and keeps the variable already there, when its identity is registered already.</summary>
        public bool Register(Variable variable)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }

            lock (_lock)
            {
                if (_variables.ContainsKey(variable.Id))
                {
                    return false;
                }

                _variables.Add(variable.Id, variable);
                return true;
            }
        }
    }

    /// <summary>The definition of one variable: its identity, name and units.</summary>
    public class Variable
    {
        /// <summary>Creates the definition of a variable.</summary>
        public Variable(Guid id, string name, string units)
        {
            Id = id;
            Name = name;
            Units = units;
        }

        /// <summary>The variable's identity, the key of its column in a results matrix.</summary>
        public Guid Id { get; }

        /// <summary>The variable's name.</summary>
        public string Name { get; }

        /// <summary>The variable's units ("" when it has none).</summary>
        public string Units { get; }

        /// <summary>Returns the name the variable is shown with under the preferences: its name.</summary>
        public string GetCurrentName(VariablePreferences preferences)
        {
            return Name;
        }
    }

    /// <summary>The variables common to all instruments. Each field is the fixed identity of one variable.</summary>
    public static class VariableConstants
    {
        /// <summary>Time since the start of the experiment, in seconds: SDT signal 54.</summary>
        public static readonly Guid ExperimentTimeSeconds = new Guid("9575cd77-8bff-43f9-836f-fd066bb10038");

        /// <summary>Rate of temperature change, in °C/min: SDT signal 62.</summary>
        public static readonly Guid TempRateCperMin = new Guid("479d749e-721e-4c80-8190-484afaa912ee");

        /// <summary>Temperature, in °C: SDT signal 103.</summary>
        public static readonly Guid Temperature = new Guid("b5aff279-4b49-4bac-9928-033a93b29845");

        /// <summary>Heat flow, in mW: SDT signal 141.</summary>
        public static readonly Guid HeatFlow = new Guid("72eb2c41-d483-4ec2-9861-610ed1de24d3");
    }
}
