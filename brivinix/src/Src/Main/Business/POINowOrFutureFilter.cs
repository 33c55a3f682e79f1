/*
 * Drops points of interest whose end date has passed and keeps ongoing and upcoming ones; equality
 * follows the class name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Business
{
    public class POINowOrFutureFilter : IFilter<IPointOfInterest>
    {
        public POINowOrFutureFilter()
        {
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            // Compares against local DateTime.Now at call time, so an item ending later today is
            // kept and one that ended an hour ago is dropped.
            return input.Where(x => x.endDate >= DateTime.Now).ToList();
        }

        public override int GetHashCode()
        {
            return (this.GetType().Name).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (this.GetType().Name).GetHashCode() == (obj.GetType().Name).GetHashCode();
        }
    }
}
