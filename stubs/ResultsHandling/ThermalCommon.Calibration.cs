// Stand-in for the suite's CalroVex.ThermalCommon.Calibration library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CalroVex.ThermalCommon.Calibration
{
    /// <summary>The outcome of a calibration analysis check or transform. The success names (Ok, TRAN_SUCCESS, None, SUCCESS) share the default value 0.</summary>
    public enum AutoCalResult
    {
        Ok = 0,
        InvalidDataSAAnalysisVarsMissing,
        Unknown,
        NotValidAnalysisType,
        ChosenFilesDataFormatIssue,
        TRAN_EXCEPTION_IS_NOT_SDT_FILE,
        TRAN_EXCEPTION_THERMALCOUPLE_TYPE_MISMATCH,
        TRAN_EXCEPTION_MISSING_THERMAL_COUPLE_TYPE,
        TRAN_EXCEPTION_PANS_NOT_NULL,
        TRAN_EXCEPTION_MISSING_SAMPLE_INFO,
        TRAN_EXCEPTION_MISSING_SIGNALS,
        TRAN_EXCEPTION_MORE_THAN_1_FILE,
        TRAN_EXCEPTION_NOT_RIGHT_PROCEDURE,
        WRONG_FILE_TYPE,
        HEAT_FLOW_WRONG_RAMP_METHOD,
        HEAT_FLOW_TOO_MANY_RAMP_STEPS,
        MISSING_VARIABLE,
        DELTA_T_INVALID,
        TOO_MANY_FILES_SELECTED,
        ReferenceSizeMismatch,
        MissingSampleInformation,
        IncorrectMethodStructure,
        MissingChannels,
        ErrorReadingFile,
        InsufficientData,
        TRAN_SUCCESS = Ok,
        None = Ok,
        SUCCESS = Ok
    }

    /// <summary>Texts for the results of automatic calibrations.</summary>
    public static class AutoCalStates
    {
        /// <summary>Returns a readable text for the result: the enum name split into words ("Missing channels", "Tran exception is not SDT file"); the success value gives "Success".</summary>
        public static string GetLocalizedAutoCalResult(AutoCalResult result)
        {
            if (result == AutoCalResult.SUCCESS)
            {
                return "Success";
            }

            string name = Enum.GetName(typeof(AutoCalResult), result);
            if (name == null)
            {
                return ((int)result).ToString(CultureInfo.InvariantCulture);
            }

            // Words are the parts between underscores, and within a part each capital that follows
            // a lower-case letter or digit, or that starts a capitalised word after a run of
            // capitals (SAAnalysis -> SA Analysis), starts a new word.
            List<string> words = new List<string>();
            foreach (string part in name.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries))
            {
                words.AddRange(Regex.Split(part, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])"));
            }

            // A word in capitals stays in capitals when it is an acronym: a word of two or more
            // capitals inside a mixed-case name (SA), or a word without vowels (SDT, the T of
            // DELTA_T). Every other word is lower-cased, and the first word is then capitalised.
            bool isMixedCase = name.ToUpperInvariant() != name;
            for (int index = 0; index < words.Count; index++)
            {
                string word = words[index];
                bool isCapitals = word.ToUpperInvariant() == word;
                bool isAcronym = isCapitals && ((isMixedCase && word.Length > 1) || word.IndexOfAny("AEIOU0123456789".ToCharArray()) < 0);
                words[index] = isAcronym ? word : word.ToLowerInvariant();
            }

            string text = string.Join(" ", words);
            return text.Length == 0 ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);
        }
    }

    /// <summary>Sub-method of an automatic calibration zone; the value is the zone's ramp type.</summary>
    public enum AutoCalSubMethod
    {
        Isothermal = 1,
        ECurve = 7,
        DualWeight = 11,
        DualDeltaT = 12,
        Baseline = 13
    }

    /// <summary>Ramp types of analysis zones.</summary>
    public enum RampType
    {
        StepIsothermal = 8
    }
}
