// Stand-in of Xamarin.Forms.Maps (not served here): the map element and its value types.
// The map keeps the region it was last moved to; the platform's map renderer shows it.
using System;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>
        /// This stub keeps latitude and longitude as given, while Xamarin.Forms clamps them to plus
        /// or minus 90 and 180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;

        public double Meters { get; }

        public Distance(double meters)
        {
            Meters = meters;
        }

        public static Distance FromMiles(double miles)
        {
            return new Distance(miles * MetersPerMile);
        }
    }

    public class MapSpan
    {
        const double EarthRadiusMeters = 6371000;

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var degrees = 2 * radius.Meters / EarthRadiusMeters * 180 / Math.PI;
            return new MapSpan(center, degrees, degrees / Math.Cos(center.Latitude * Math.PI / 180));
        }
    }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public class Pin : Element
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public class Map : View
    {
        public bool IsShowingUser { get => Get(false); set => Set(value); }
        public MapSpan LastMoveToRegion { get => Get<MapSpan>(); private set => Set(value); }

        /// <summary>
        /// This stub stores a null span instead of rejecting it with an ArgumentNullException.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            LastMoveToRegion = mapSpan;
        }
    }
}
