/*
 * Orders points of interest by LocationManager's distance to the stored last position, nearest
 * first. Uncached items get DistanceManager.MaxDistance when no usable position exists, so they
 * sort after nearer items.
 */
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using System.Collections.Generic;
using System.Linq;

namespace brivinix.Src.Main.Business
{
    public class POIDistanceSorting : ISorting<IPointOfInterest>
    {
        public POIDistanceSorting()
        {
        }

        public string Name
        {
            get
            {
                return Strings.POIDistanceSorting;
            }
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.OrderBy(poi => LocationManager.Instance.CheckDistanceToLastPosition(poi)).ToList();
        }
    }
}
