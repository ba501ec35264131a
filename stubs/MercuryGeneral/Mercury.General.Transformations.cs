// Stand-in for the suite's CalroVex.Mercury.General.Transformations library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.General.Transformations
{
    public abstract class MercuryTransformationBase
    {
        public abstract string Type { get; }
        public abstract string FileNameModifier { get; }
        public abstract string TransformationName { get; }
        public abstract CalroVex.CommonComponents.ResultsHandler.ResultsDocDefaultViews DefaultViews { get; }
        public virtual bool CanTransform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> results) { throw new NotImplementedException("STUBTODO"); }
        public virtual bool CanTransform(CalroVex.CommonComponents.ResultsHandler.ResultsFile results, List<int> stepIndices) { throw new NotImplementedException("STUBTODO"); }
        public abstract List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> Transform(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> results, out int baseFileIndex);
        public abstract bool SetAnalysisSummarries(CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis file, CalroVex.Mercury.General.TriosMercuryCommonInstrument instrument);
        public virtual void SetAnalysisScalarsAndMeta(List<CalroVex.CommonComponents.ResultsHandler.ResultsFile> inputFiles, CalroVex.Mercury.General.ResultsFileMercuryCalAnalysis analysisFile) { throw new NotImplementedException("STUBTODO"); }
    }

    public interface IMercuryAutoCalSupportedTransformation
    {
    }

    public interface IMercuryTransformationBase
    {
    }
}
