// Stand-in for the suite's CalroVex.MercuryCommonHistoryService library (not in this repository): only the members the plug-in uses.

namespace CalroVex.MercuryCommonHistoryService
{
    /// <summary>What the user asked the history view to do with the chosen records.</summary>
    public enum Actions
    {
        InsertToRunTest = 0,
        SendToRunTest,
        InsertToDesignView,
        SendToDesignView,
        Open
    }

    /// <summary>One entry of the run history: a results file.</summary>
    public class Record
    {
        /// <summary>Creates the entry of a results file.</summary>
        public Record(string itemPath)
        {
            ItemPath = itemPath;
        }

        /// <summary>The path of the results file.</summary>
        public string ItemPath { get; }
    }
}
