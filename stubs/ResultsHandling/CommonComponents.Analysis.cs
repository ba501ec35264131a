// Stand-in for the suite's CalroVex.CommonComponents.Analysis library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>An analysis that turns results files into new (analysis) results files, registered with the AnalysisManager under its Type.</summary>
    public interface ITransformation
    {
        /// <summary>The name the transformation is registered and asked for under.</summary>
        string Type { get; }
    }

    /// <summary>The registry of the analyses (transformations), by type name.</summary>
    public class AnalysisManager
    {
        private readonly Dictionary<string, ITransformation> _transformations = new Dictionary<string, ITransformation>();
        private readonly List<string> _types = new List<string>();
        private readonly object _lock = new object();

        private AnalysisManager()
        {
        }

        /// <summary>The one registry.</summary>
        public static AnalysisManager Instance { get; } = new AnalysisManager();

        /// <summary>The registered type names, in the order they were first registered.</summary>
        public IList<string> TransformationTypes
        {
            get
            {
                lock (_lock)
                {
                    return _types.ToArray();
                }
            }
        }

        /// <summary>Registers a transformation under its Type; a transformation already registered under that type is replaced.</summary>
        public void RegisterTransformation(ITransformation transformation)
        {
            if (transformation == null)
            {
                throw new ArgumentNullException(nameof(transformation));
            }

            lock (_lock)
            {
                if (!_transformations.ContainsKey(transformation.Type))
                {
                    _types.Add(transformation.Type);
                }

                _transformations[transformation.Type] = transformation;
            }
        }

        /// <summary>Returns the transformation registered under the type, or null when none is.</summary>
        public ITransformation GetTransformation(string type)
        {
            lock (_lock)
            {
                ITransformation transformation;
                return type != null && _transformations.TryGetValue(type, out transformation) ? transformation : null;
            }
        }
    }
}
