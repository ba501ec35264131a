// Stand-in for the suite's CalroVex.CommonComponents.ResultsHandler library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class GraphAxisDefaultsCollection
    {
    }

    public class ResultsDocDefaultViews
    {
    }

    public abstract class ResultsFile
    {
        protected virtual short ObjectTypeId { get { throw new NotImplementedException("STUBTODO"); } }
        public virtual object Clone() { throw new NotImplementedException("STUBTODO"); }
        public virtual void CompleteReloadData() { throw new NotImplementedException("STUBTODO"); }
        public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix) { throw new NotImplementedException("STUBTODO"); }
        protected virtual void Dispose(bool isDisposing) { throw new NotImplementedException("STUBTODO"); }
        public virtual CalroVex.CommonComponents.General.Scalar GetGraphTextItem(Guid scalarId) { throw new NotImplementedException("STUBTODO"); }
        public virtual void MakeDataConsistent(ResultsMatrix matrix) { throw new NotImplementedException("STUBTODO"); }
    }

    public class ResultsMatrix
    {
    }

    public class ResultsMatrixCalculator
    {
        public ResultsMatrixCalculator(ResultsMatrix matrix)
        {
        }

        public virtual CalroVex.CommonComponents.General.Scalar GetGraphTextItem(Guid scalarId) { throw new NotImplementedException("STUBTODO"); }
        protected virtual void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList) { throw new NotImplementedException("STUBTODO"); }
    }

    public class ResultsZone
    {
    }

    public class Sample
    {
    }

    public enum FromExperiment
    {
    }

    public interface IResults
    {
    }

    public interface IResultsDoc
    {
    }

    public enum RampType_Used
    {
    }

    public enum ResultsDocDefaultViewType
    {
    }

    public class ResultsFileDataImport : CalroVex.CommonComponents.ResultsHandler.ResultsFile
    {
    }
}
