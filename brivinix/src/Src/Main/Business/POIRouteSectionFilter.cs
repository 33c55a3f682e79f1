/*
 * Keeps points of interest for which atSections.Contains(filterString) is true, with no lowering
 * of case. Equality is by class name. A DataRepository therefore keeps one route-section filter at
 * a time, and adding a new one replaces the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using brivinix.Main.Business;


namespace brivinix.Src.Main.Business
{
    public class POIRouteSectionFilter : IFilter<IPointOfInterest>
    {
        public string filterString { get; set; }

        public POIRouteSectionFilter(string filterString)
        {
            this.filterString = filterString;
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.Where(x => x.atSections.Contains(filterString)).ToList();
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
