// Stand-in for the suite's CalroVex.Mercury.General.CalibrationSummary library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.General.CalibrationSummary
{
    public abstract class CalibrationSummaryBase : CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase
    {
        protected CalibrationSummaryBase()
        {
        }

        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService, CalroVex.CommonComponents.ResultsHandler.ResultsFile analysisFile)
        {
        }

        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService)
        {
        }

        protected CalibrationSummaryBase(CalroVex.InstrumentSupport.IMercuryInstrument theMercuryInstrument, CalroVex.InstrumentSupport.IMercuryCalibration instrumentResponse)
        {
        }

        public virtual string LocalizedType { get { throw new NotImplementedException("STUBTODO"); } }
        public virtual object Clone() { throw new NotImplementedException("STUBTODO"); }
        public virtual void CopyFrom(object theObject) { throw new NotImplementedException("STUBTODO"); }
        public virtual void FastWrite(System.IO.BinaryWriter writer, object theObject) { throw new NotImplementedException("STUBTODO"); }
        public virtual bool FastRead(System.IO.BinaryReader reader, CalroVex.CommonComponents.General.FastSerialization.IFastSerializationLog log, object theObject) { throw new NotImplementedException("STUBTODO"); }
        public virtual void Dispose() { throw new NotImplementedException("STUBTODO"); }
    }

    public class TempCalKCellAnalysis
    {
    }
}
