// Stand-in for the suite's CalroVex.InstrumentSupport.TrayAndPans library (not in this repository): only the members the plug-in uses.

namespace CalroVex.InstrumentSupport.TrayAndPans
{
    /// <summary>A pan in a position of the tray.</summary>
    public interface IThermalPan
    {
        /// <summary>The tray position of the pan.</summary>
        int PanNumber { get; set; }

        /// <summary>The pan's type.</summary>
        CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; set; }
    }

    /// <summary>A pan that the balance can tare.</summary>
    public interface ITareablePan : CalroVex.InstrumentSupport.TrayAndPans.IThermalPan
    {
        /// <summary>Whether, and how, the pan has been tared.</summary>
        CalroVex.InstrumentSupport.MercuryTareState TareState { get; set; }

        /// <summary>The pan's tare value.</summary>
        float Tare { get; set; }

        /// <summary>The side of the balance the pan is for.</summary>
        CalroVex.InstrumentSupport.MercurySensorLocation SensorPosition { get; set; }

        /// <summary>True when the pan is to be tared next.</summary>
        bool SelectedForTare { get; set; }
    }

    /// <summary>A tareable pan of the tray, holding its values.</summary>
    public class TareablePan : CalroVex.InstrumentSupport.TrayAndPans.ITareablePan
    {
        /// <summary>Creates a pan in position 0, of no type, on the reference side, never tared.</summary>
        public TareablePan()
        {
        }

        /// <summary>Creates a pan with its values.</summary>
        /// <param name="panNumber">tray position</param>
        /// <param name="panType">pan type</param>
        /// <param name="sensorPosition">side of the balance</param>
        /// <param name="tareState">tare state</param>
        /// <param name="selectedForTare">true when it is to be tared next</param>
        /// <param name="tare">tare value</param>
        public TareablePan(int panNumber, CalroVex.InstrumentSupport.MercuryPanTypesEnum panType, CalroVex.InstrumentSupport.MercurySensorLocation sensorPosition, CalroVex.InstrumentSupport.MercuryTareState tareState, bool selectedForTare, float tare)
        {
            PanNumber = panNumber;
            PanType = panType;
            SensorPosition = sensorPosition;
            TareState = tareState;
            SelectedForTare = selectedForTare;
            Tare = tare;
        }

        /// <summary>The tray position of the pan.</summary>
        public int PanNumber { get; set; }

        /// <summary>The pan's type.</summary>
        public CalroVex.InstrumentSupport.MercuryPanTypesEnum PanType { get; set; }

        /// <summary>Whether, and how, the pan has been tared.</summary>
        public CalroVex.InstrumentSupport.MercuryTareState TareState { get; set; }

        /// <summary>The pan's tare value.</summary>
        public float Tare { get; set; }

        /// <summary>The side of the balance the pan is for.</summary>
        public CalroVex.InstrumentSupport.MercurySensorLocation SensorPosition { get; set; }

        /// <summary>True when the pan is to be tared next.</summary>
        public bool SelectedForTare { get; set; }
    }
}
