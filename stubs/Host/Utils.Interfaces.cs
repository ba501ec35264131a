// Stand-in for the suite's CalroVex.Utils.Interfaces library (not in this repository): only the members the plug-in uses.
using System.Collections.Generic;

namespace CalroVex.Utils.Interfaces
{
    /// <summary>The manager of the application's open documents.</summary>
    public interface IDocumentManager
    {
        /// <summary>The documents the user has selected.</summary>
        List<IAppDoc> GetSelectedDocuments();

        /// <summary>Runs the analysis registered for the type on the documents and returns the documents it made. A type may end in "#CommitApply" to ask that the result is also committed and applied.</summary>
        /// <param name="docs">the documents to analyse</param>
        /// <param name="type">transformation type, optionally followed by "#CommitApply"</param>
        /// <returns>the documents made (empty when the analysis made none)</returns>
        IList<IAppDoc> Transform(IList<IAppDoc> docs, string type);
    }
}
