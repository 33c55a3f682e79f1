/*
 * Measures the distance between two points with Android's Location.DistanceBetween, reading X as
 * latitude and Y as longitude in degrees; the result is in metres, widened from float.
 */
using Android.Locations;
using Xamarin.Forms;
using brivinix.Main.Business;

[assembly: Dependency(typeof(brivinix.Droid.LocationDependency))]
namespace brivinix.Droid
{
    public class LocationDependency : ILocationDependency
    {

        public LocationDependency()
        {
        }

        public double GetDistance(Point point1, Point point2)
        {
            float[] distanceResult = new float[1];
            Android.Locations.Location.DistanceBetween(point1.X, point1.Y, point2.X, point2.Y, distanceResult);
            return distanceResult[0];
        }
    }
}
