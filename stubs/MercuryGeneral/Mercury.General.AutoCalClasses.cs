// Stand-in for the suite's CalroVex.Mercury.General.AutoCalClasses library (not in this repository): only the members the plug-in uses.
using System;
using System.Collections.Generic;

namespace CalroVex.Mercury.General.AutoCalClasses
{
    public abstract class AutoCal : CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface
    {
        protected AutoCal(CalroVex.InstrumentSupport.IMercuryInstrument instrument, CalroVex.MercuryCommonExecutionService.IExecutionService executionService, Guid guid, CalroVex.MercuryCommonNotificationService.INotificationService logger = null)
        {
        }

        public abstract void DoCalibration();
        public abstract bool DoValidation();
    }

    public class EmptyAutoCal : CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface
    {
    }

    public interface IAutoCalInterface
    {
    }
}
