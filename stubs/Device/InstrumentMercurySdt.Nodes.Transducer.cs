// Stand-in for the SDT instrument (a device; not in this repository), part of the suite's CalroVex.InstrumentMercurySdt.Nodes.Transducer library: the transducer node.
// The transducer holds its tare items and its two beam readings in plain fields that commands change.
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer
{
    /// <summary>The SDT transducer: the pans it tares.</summary>
    public interface ISDTTransducer : CalroVex.InstrumentSupport.IMercuryTransducer
    {
        /// <summary>Selects for tare the pans at these tray locations, and only them.</summary>
        void SetPansToTare(List<int> trayLocations);
    }

    /// <summary>A pan the transducer tares.</summary>
    public class SDTTareItem
    {
        /// <summary>The tray location (pan number) of the pan.</summary>
        public uint TrayLocation { get; set; }

        /// <summary>The side of the balance the pan is for.</summary>
        public MercurySensorLocation SensorLocation { get; set; }

        /// <summary>The pan's type.</summary>
        public MercuryPanTypesEnum PanType { get; set; }

        /// <summary>Whether the pan has been tared.</summary>
        public MercuryTareState TareState { get; set; }

        /// <summary>The pan's tare value, in mg.</summary>
        public float Tare { get; set; }

        /// <summary>True when the pan is to be tared next.</summary>
        public bool SelectForTare { get; set; }
    }

    /// <summary>The SDT transducer. It knows the pans at tray locations 1 (sample beam) and 2 (reference beam); taring takes each selected pan's tare from the reading of its beam. "TareItems" is raised whenever the items change.</summary>
    public class SDTTransducerNode : CalroVex.InstrumentMercurySdt.Nodes.Transducer.ISDTTransducer, INotifyPropertyChanged
    {
        /// <summary>A transducer with two untared pans of the given type and both beams reading 0 mg.</summary>
        public SDTTransducerNode(MercuryPanTypesEnum panType)
        {
            TareItems = new List<SDTTareItem>
            {
                new SDTTareItem { TrayLocation = 1, SensorLocation = MercurySensorLocation.Sample, PanType = panType, TareState = MercuryTareState.NeverTared },
                new SDTTareItem { TrayLocation = 2, SensorLocation = MercurySensorLocation.Reference, PanType = panType, TareState = MercuryTareState.NeverTared }
            };
        }

        /// <summary>Raised with "TareItems" when the tare items change.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The pans the transducer knows.</summary>
        public List<SDTTareItem> TareItems { get; private set; }

        /// <summary>The sample beam's reading now, in mg.</summary>
        public float SampleWeight { get; set; }

        /// <summary>The reference beam's reading now, in mg.</summary>
        public float ReferenceWeight { get; set; }

        /// <summary>Selects for tare the pans at these tray locations and deselects the others; raises "TareItems".</summary>
        public void SetPansToTare(List<int> trayLocations)
        {
            foreach (SDTTareItem item in TareItems)
            {
                item.SelectForTare = trayLocations.Contains((int)item.TrayLocation);
            }
            RaiseTareItemsChanged();
        }

        /// <summary>Tares each selected pan: its Tare becomes the reading of its beam, it is Tared and deselected; raises "TareItems".</summary>
        public void StartTareCalibration()
        {
            foreach (SDTTareItem item in TareItems)
            {
                if (!item.SelectForTare)
                {
                    continue;
                }
                item.Tare = item.SensorLocation == MercurySensorLocation.Sample ? SampleWeight : ReferenceWeight;
                item.TareState = MercuryTareState.Tared;
                item.SelectForTare = false;
            }
            RaiseTareItemsChanged();
        }

        /// <summary>Takes the tare items the instrument reports; raises "TareItems".</summary>
        public void SetTareItems(List<SDTTareItem> items)
        {
            TareItems = items;
            RaiseTareItemsChanged();
        }

        private void RaiseTareItemsChanged()
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("TareItems"));
            }
        }
    }
}
