// Stand-in for the SDT instrument (a device; not in this repository), part of the suite's CalroVex.InstrumentMercurySdt.Nodes library: the cortex, PCU and autosampler nodes.
// The nodes hold their state in plain fields that commands change; no threads, no timers.
using System;
using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>The SDT controller: sampling mode, busy state, progress flags, control temperature, the calibrations it holds and the extended signals selected.</summary>
    public class SDTCortexNode : CalroVex.InstrumentMercurySdt.Nodes.ISDTCortex, CalroVex.InstrumentMercurySdt.Nodes.ICortexSignalSelection
    {
        private readonly Dictionary<CalibrationTypes, IMercuryCalibration> _calibrations = new Dictionary<CalibrationTypes, IMercuryCalibration>();

        /// <summary>A controller at rest: single sample, not busy, no progress flag, 25 °C, no calibration held, the extended signals experiment time, temperature, weight and heat flow.</summary>
        public SDTCortexNode()
        {
            SamplingMode = SampleModeEnum.Single;
            ProgressMode = new MercuryProgressMode();
            CurrentControlTemperature = 25f;
            CommonIDDVersion = 1;
            ExtendedSignals = new List<int>
            {
                (int)SdtSignalIds.SdExperimentTimeSeconds,
                (int)SdtSignalIds.SdTemperature,
                (int)SdtSignalIds.SdWeight,
                (int)SdtSignalIds.SdHeatFlow
            };
        }

        /// <summary>Single or dual sample.</summary>
        public SampleModeEnum SamplingMode { get; set; }

        /// <summary>True while a test or another action runs.</summary>
        public bool InstrumentIsBusy { get; set; }

        /// <summary>The progress flags raised now.</summary>
        public MercuryProgressMode ProgressMode { get; private set; }

        /// <summary>The control temperature now, in °C.</summary>
        public float CurrentControlTemperature { get; set; }

        /// <summary>The version of the common interface description.</summary>
        public int CommonIDDVersion { get; set; }

        /// <summary>The ids of the extended signals selected.</summary>
        public List<int> ExtendedSignals { get; private set; }

        /// <summary>The calibration of this type held, or null. Names that share a value (for example HeatCapacity and KCell) find the same calibration.</summary>
        public IMercuryCalibration GetCalibration(CalibrationTypes type)
        {
            IMercuryCalibration calibration;
            return _calibrations.TryGetValue(type, out calibration) ? calibration : null;
        }

        /// <summary>Holds the calibration under its CalibrationType, replacing the one held before.</summary>
        public void ApplyCalibration(IMercuryCalibration calibration)
        {
            _calibrations[calibration.CalibrationType] = calibration;
        }

        /// <summary>A copy of the extended signal ids.</summary>
        public List<int> GetExtendedSignals()
        {
            return new List<int>(ExtendedSignals);
        }
    }

    /// <summary>The SDT controller.</summary>
    public interface ISDTCortex : CalroVex.InstrumentSupport.IMercuryCortex
    {
        /// <summary>Single or dual sample.</summary>
        SampleModeEnum SamplingMode { get; }
    }

    /// <summary>The SDT power control unit: furnace position and motion.</summary>
    public interface ISDTPCU : CalroVex.InstrumentSupport.IMercuryPCU
    {
        /// <summary>Where the furnace is.</summary>
        MercuryFurnacePositionState FurnacePositionState { get; }

        /// <summary>The direction of the current (or last) furnace motion.</summary>
        MercuryMotionState FurnaceMotionState { get; }
    }

    /// <summary>A controller whose extended signals can be selected.</summary>
    public interface ICortexSignalSelection
    {
        /// <summary>The ids of the extended signals selected.</summary>
        List<int> GetExtendedSignals();
    }

    /// <summary>The SDT power control unit. Open and close start a motion (InMotion); FinishMotion ends it at NotClosed (opening) or Closed (closing); StopMotion stops it part way (InMotion, Stopped).</summary>
    public class SDTPCUNode : CalroVex.InstrumentMercurySdt.Nodes.ISDTPCU
    {
        private Action<bool> _done;

        /// <summary>An online unit with the furnace closed and at rest.</summary>
        public SDTPCUNode()
        {
            IsOnline = true;
            FurnacePositionState = MercuryFurnacePositionState.Closed;
            FurnaceMotionState = MercuryMotionState.MovingClosed;
        }

        /// <summary>True while the unit answers.</summary>
        public bool IsOnline { get; set; }

        /// <summary>Where the furnace is.</summary>
        public MercuryFurnacePositionState FurnacePositionState { get; private set; }

        /// <summary>The direction of the current (or last) motion.</summary>
        public MercuryMotionState FurnaceMotionState { get; private set; }

        private bool Moving
        {
            get { return FurnacePositionState == MercuryFurnacePositionState.InMotion && FurnaceMotionState != MercuryMotionState.Stopped; }
        }

        /// <summary>Starts opening; a motion under way is stopped first (its callback gets false).</summary>
        public void OpenFurnace(Action<bool> done)
        {
            StartMotion(MercuryMotionState.MovingOpen, done);
        }

        /// <summary>Starts closing; a motion under way is stopped first (its callback gets false).</summary>
        public void CloseFurnace(Action<bool> done)
        {
            StartMotion(MercuryMotionState.MovingClosed, done);
        }

        /// <summary>Stops the motion under way, if any: the furnace is left part way (Stopped) and the callback gets false.</summary>
        public void StopMotion()
        {
            if (!Moving)
            {
                return;
            }
            FurnaceMotionState = MercuryMotionState.Stopped;
            EndMotion(false);
        }

        /// <summary>Ends the motion under way, if any, at its end position: NotClosed when opening, Closed when closing; the callback gets true.</summary>
        public void FinishMotion()
        {
            if (!Moving)
            {
                return;
            }
            FurnacePositionState = FurnaceMotionState == MercuryMotionState.MovingOpen
                ? MercuryFurnacePositionState.NotClosed
                : MercuryFurnacePositionState.Closed;
            EndMotion(true);
        }

        private void StartMotion(MercuryMotionState direction, Action<bool> done)
        {
            StopMotion();
            FurnacePositionState = MercuryFurnacePositionState.InMotion;
            FurnaceMotionState = direction;
            _done = done;
        }

        private void EndMotion(bool reached)
        {
            Action<bool> done = _done;
            _done = null;
            if (done != null)
            {
                done(reached);
            }
        }
    }

    /// <summary>The SDT autosampler.</summary>
    public class SDTAutoSamplerNode : CalroVex.InstrumentSupport.IMercuryAutoSampler
    {
        /// <summary>True when an autosampler is fitted; false at first.</summary>
        public bool IsAvailable { get; set; }
    }
}
