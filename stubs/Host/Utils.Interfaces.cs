// Stand-in for the suite's CalroVex.Utils.Interfaces library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Utils.Interfaces
{
    public interface IDocumentManager
    {
    }
}
