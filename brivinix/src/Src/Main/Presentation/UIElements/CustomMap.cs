/*
 * Map subclass that receives info-window clicks through InfoWindowClicked and re-raises them as
 * InfoWindowClickedEvent. It also holds a centre position, a pin list and an observable list of
 * custom pins, both lists created empty by the constructor.
 */
using brivinix.Main.Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Maps;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class CustomMap : Map, IMapRendererActionListener
    {
        public Xamarin.Forms.Maps.Position ProgrammaticalCenter { get; set; }
        public List<Pin> PinContainer { get; set; }
        public ObservableCollection<CustomPin> CustomPins { get; }

        public event EventHandler InfoWindowClickedEvent;

        public CustomMap() : base()
        {
            PinContainer = new List<Pin>();
            CustomPins = new ObservableCollection<CustomPin>();
        }

        public void InfoWindowClicked(IPointOfInterest poi)
        {
            var e = new System.EventArgs();

            OnInfoWindowClickedEvent(e, poi);
        }

        protected virtual void OnInfoWindowClickedEvent(System.EventArgs e, IPointOfInterest poi)
        {
            // The clicked point of interest is passed as the sender, so handlers get it by casting
            // sender; the event args carry nothing.
            InfoWindowClickedEvent?.Invoke(poi, e);
        }
    }
}
