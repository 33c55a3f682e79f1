/*
 * Keeps points of interest whose LocationManager distance is at most maxDistance, inclusive. With
 * no stored position, uncached items score DistanceManager.MaxDistance and pass only if
 * maxDistance reaches that value. Equality is by class name, so one such filter applies at a time.
 */
using brivinix.Main.Business;
using System.Collections.Generic;
using System.Linq;



namespace brivinix.Src.Main.Business
{
    public class POILocationFilter : IFilter<IPointOfInterest>
    {
        public double maxDistance;

        public POILocationFilter(double maxDistance)
        {
            this.maxDistance = maxDistance;
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.Where(x => LocationManager.Instance.CheckDistanceToLastPosition(x) <= maxDistance).ToList();
        }

        public override int GetHashCode()
        {
            return this.GetType().Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.GetType().Name.GetHashCode() == obj.GetType().Name.GetHashCode();
        }
    }
}
