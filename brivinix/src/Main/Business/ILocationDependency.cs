/*
 * Platform service that gives the distance between two points.
 */
using Xamarin.Forms;

namespace brivinix.Main.Business
{
    public interface ILocationDependency
    {
        double GetDistance(Point point1, Point point2);
    }
}
