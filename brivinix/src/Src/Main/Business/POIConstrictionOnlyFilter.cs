/*
 * Keeps only points of interest whose type contains "constriction", and treats any two instances
 * of this filter as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Business
{
    public class POIConstrictionOnlyFilter : IFilter<IPointOfInterest>
    {
        public POIConstrictionOnlyFilter()
        {
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            // Uses a case-sensitive substring test and returns a new list in input order; an empty
            // input gives an empty list.
            return input.Where(x => x.type.Contains("constriction")).ToList();
        }

        public override int GetHashCode()
        {
            return (this.GetType().Name).GetHashCode();
        }

        /// <summary>
        /// Compares the hash codes of the two type names, so any two instances of this class are
        /// equal and hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (this.GetType().Name).GetHashCode() == (obj.GetType().Name).GetHashCode();
        }
    }
}
