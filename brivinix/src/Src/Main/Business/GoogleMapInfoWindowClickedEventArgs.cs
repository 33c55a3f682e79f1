/*
 * Event arguments that carry one point of interest to handlers.
 */
using brivinix.Main.Business;
using System;

namespace brivinix.Src.Main.Business
{
    public class GoogleMapInfoWindowClickedEventArgs : EventArgs
    {
        public IPointOfInterest poi { get; set; }
    }
}
