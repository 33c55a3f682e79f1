// Stand-in of Plugin.Geolocator (not served here): the phone's GPS. The position is the GPS fix that
// the phone (its "geo" command) or a test sets; with no fix, geolocation is not enabled.
// There is no geocoding service, so no address is found for a position.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public class Address
    {
        public string Thoroughfare { get; set; }
        public string Locality { get; set; }
        public string CountryCode { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static bool IsSupported => true;

        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    public class GeolocatorImplementation : IGeolocator
    {
        // The current GPS fix, or null while there is none.
        public static Position Fix { get; set; }

        public double DesiredAccuracy { get; set; }

        public bool IsGeolocationAvailable => true;

        public bool IsGeolocationEnabled => Fix != null;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            var fix = Fix;
            if (fix == null)
            {
                return Task.FromException<Position>(new InvalidOperationException("There is no GPS fix."));
            }
            return Task.FromResult(new Position(fix.Latitude, fix.Longitude));
        }

        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null)
        {
            return Task.FromResult(Enumerable.Empty<Address>());
        }
    }
}
