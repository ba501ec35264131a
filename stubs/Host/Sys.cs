// Stand-in for the suite's CalroVex.Sys library (not in this repository): only the members the plug-in uses.

namespace CalroVex.Sys
{
    /// <summary>How the application may reach the instrument.</summary>
    public class INST_ACCESS
    {
        /// <summary>True when the application runs without a connection to the instrument.</summary>
        public bool offline;
    }

    /// <summary>The application's user interface as the application hands it to an instrument plug-in.</summary>
    public interface IUIHandler
    {
    }
}
