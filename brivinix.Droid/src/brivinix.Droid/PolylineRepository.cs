/*
 * Turns each high route from ContentManager into a Google Maps PolylineOptions that chains the
 * route's positions in order, all drawn in the app's primary colour. The list is built once, in
 * the private constructor, on the first read of Instance.
 */
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Graphics;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Data;

namespace brivinix.Droid
{
    public class PolylineRepository
    {
        private static PolylineRepository instance;

        public List<PolylineOptions> PolyLinesHigh { get; private set; }

        public static PolylineRepository Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PolylineRepository();
                }
                return instance;
            }
        }

        private PolylineRepository()
        {
            // The colour components are scaled by 255 and truncated for Color.Rgb, e.g. a
            // component of 0.5 gives 127.
            Color primColor = Color.Rgb((int)(Styles.PrimaryColor.R * 255), (int)(Styles.PrimaryColor.G * 255), (int)(Styles.PrimaryColor.B * 255));
            PolyLinesHigh = new List<PolylineOptions>();
            foreach (var route in ContentManager.Instance.RoutesHigh)
            {
                var line = new PolylineOptions().InvokeColor(primColor.ToArgb());
                foreach (var position in route)
                {
                    line.Add(new LatLng(position.Latitude, position.Longitude));
                }
                PolyLinesHigh.Add(line);
            }
        }
    }
}
