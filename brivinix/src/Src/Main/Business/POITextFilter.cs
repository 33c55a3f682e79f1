/*
 * Keeps points of interest whose text contains the filter string, both lowered with ToLower; items
 * with a null text are dropped. An empty filter string keeps every item with text. Equality is by
 * class name, so a newer text filter replaces an older one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using brivinix.Main.Business;


namespace brivinix.Src.Main.Business
{
    public class POITextFilter : IFilter<IPointOfInterest>
    {
        string filterString { get; set; }

        public POITextFilter(string filterString)
        {
            this.filterString = filterString;
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.Where(x => x.text != null && x.text.ToLower().Contains(filterString.ToLower())).ToList();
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
