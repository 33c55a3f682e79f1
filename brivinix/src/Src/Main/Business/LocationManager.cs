/*
 * Wraps the geolocator and permissions plugins to tell whether location is usable, read the device
 * position, and keep the last stored position in a static field. Distances are measured through an
 * ILocationDependency resolved from DependencyService. Most members are static; the lazily created
 * Instance is needed only for CheckDistanceToLastPosition. Instance also sets the desired accuracy
 * on first access. lastPosition is written only by GetAndStoreCurrentPosition, so distance sorting
 * and filtering see no position until that has run. Failures become result codes, a fallback
 * string or the stored position, except in the two position getters, which rethrow.
 */
using brivinix.Main.Business;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using brivinix.Src.Main.Data;


namespace brivinix.Src.Main.Business
{
    public class LocationManager
    {
        /// <summary>
        /// Outcome codes of CheckDistance: location off, within 50 distance units, farther away,
        /// exception, or permission refused.
        /// </summary>
        public enum DistanceResult
        {
            LocationNotAvail,
            Success,
            Fail,
            Error,
            NoPermission
        }

        private static LocationManager instance;
        private static Position lastPosition;

        public Position LastPosition
        {
            get
            {
                return lastPosition;
            }
        }

        #region construct

        private LocationManager()
        {
        }

        public static LocationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Set once on first access; GetCurrentPositionAsync later overwrites it with
                    // 15.
                    CrossGeolocator.Current.DesiredAccuracy = 5;
                    instance = new LocationManager();
                }
                return instance;
            }
        }

        #endregion construct

        /// <summary>
        /// Steps run in order: availability, then a permission check that may prompt the user, then
        /// a fresh position compared with the given point. The point is read as X = latitude, Y =
        /// longitude, like the Point built from the current position.
        /// </summary>
        public static async Task<DistanceResult> CheckDistance(Xamarin.Forms.Point position)
        {
            try
            {
                if (!IsLocationAvailable())
                {
                    return DistanceResult.LocationNotAvail;
                }

                bool permitted = await PermissionChecker.CheckPermissions(Permission.Location);

                if (!permitted)
                {
                    return DistanceResult.NoPermission;
                }

                Position currentPosition = await GetCurrentPositionAsync();

                var locationDependency = DependencyService.Get<ILocationDependency>();

                double distance = locationDependency.GetDistance(position, new Point(currentPosition.Latitude, currentPosition.Longitude));

                // Example: a distance of 49.9 gives Success; exactly 50 gives Fail.
                return distance < 50 ? DistanceResult.Success : DistanceResult.Fail;
            }
            catch (Exception ex)
            {
                return DistanceResult.Error;
            }
        }

        /// <summary>
        /// A cached currentDistance greater than -1 wins over any computation, so a stale cached
        /// value is returned as is.
        /// </summary>
        public double CheckDistanceToLastPosition(IPointOfInterest inputPoi)
        {
            if (inputPoi.currentDistance > -1)
                return inputPoi.currentDistance;

            // Falls back to DistanceManager.MaxDistance when no position is stored or location is
            // off. The same happens when the item sits at latitude 0 and longitude 0, whose
            // absolute values sum to 0.
            if (LastPosition == null || !IsLocationAvailable() || (Math.Abs(inputPoi.mapPositionPoint.Latitude) + Math.Abs(inputPoi.mapPositionPoint.Longitude)) <= 0 || lastPosition == null)
                return DistanceManager.MaxDistance;
            return DependencyService.Get<ILocationDependency>().GetDistance(new Xamarin.Forms.Point(LastPosition.Latitude, LastPosition.Longitude), new Xamarin.Forms.Point(inputPoi.mapPositionPoint.Latitude, inputPoi.mapPositionPoint.Longitude));
        }

        public static async Task<Position> GetLastKnownPositionAsync()
        {
            try
            {
                // Requests a position with no timeout and no cancellation token; exceptions reach
                // the caller.
                return await Plugin.Geolocator.CrossGeolocator.Current.GetPositionAsync(null, null, false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static async Task<Position> GetCurrentPositionAsync()
        {
            try
            {
                // The result of this first check is discarded. Permission is checked again in the
                // condition below, after any prompt this call showed.
                await PermissionChecker.CheckPermissions(Permission.Location);

                if (!IsLocationAvailable() || !await PermissionChecker.CheckPermissions(Permission.Location))
                {
                    // Unavailable location or refused permission surfaces as an exception, which
                    // GetAndStoreCurrentPosition swallows.
                    throw new TypeAccessException();
                }

                CrossGeolocator.Current.DesiredAccuracy = 15;
                // Gives up after TimeoutManager.geoTimeout milliseconds, 3000 unless changed.
                return await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(TimeoutManager<object>.geoTimeout), null, false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static async Task<Position> GetAndStoreCurrentPosition()
        {
            try
            {
                Position position = await GetCurrentPositionAsync();

                // Only a non-null fresh position is stored. On null, the stored position is used
                // first, then a position request without a timeout.
                if (position != null)
                {
                    lastPosition = position;
                    return position;
                }
                else
                {
                    if (lastPosition != null)
                        return lastPosition;

                    else
                        return await GetLastKnownPositionAsync();
                }
            }
            catch (Exception)
            {
            }

            // Reached only after an exception; returns the previously stored position, which may
            // still be null.
            return lastPosition;
        }

        /// <summary>
        /// Uses the stored-or-fresh position for a reverse lookup with a null map key. Falls back
        /// to raw coordinates when no address is found, and to a fixed German message on any
        /// exception.
        /// </summary>
        public static async Task<String> GetGeoLocation()
        {
            try
            {
                String mapKey = null;
                Position position = await GetAndStoreCurrentPosition();

                var locator = CrossGeolocator.Current;
                Address adress = (await locator.GetAddressesForPositionAsync(position, mapKey)).FirstOrDefault();

                if (adress == null)
                    return "Lat.: " + position.Latitude + " Long.:" + position.Longitude;

                // Result shape: street, town (country code).
                return adress.Thoroughfare + ", " + adress.Locality + " (" + adress.CountryCode + ")";
            }
            catch (Exception ex)
            {
                return "Es konnte kein Standort gefunden werden.";
            }
        }

        // Controllers

        public static bool IsLocationAvailable()
        {
            // Returns false on unsupported platforms before Current is touched. Otherwise the
            // device must both have geolocation and have it enabled.
            if (!CrossGeolocator.IsSupported)
                return false;

            return CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled;
        }

        /// <summary>
        /// Only reads the status and never prompts, unlike PermissionChecker.CheckPermissions.
        /// </summary>
        public static async Task<bool> GetLocationPermission()
        {
            return await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) == PermissionStatus.Granted;
        }
    }
}
