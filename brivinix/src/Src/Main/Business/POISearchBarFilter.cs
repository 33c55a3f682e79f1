/*
 * Keeps points of interest whose name, text or teaser contains the search string, comparing both
 * sides lowered with ToLower. A null field just fails its own test, and one match among the three
 * is enough. Being a class of its own, it compares unequal to the name, text and teaser filters.
 * It can therefore sit in a DataRepository alongside them, and the two then narrow the list
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using brivinix.Main.Business;


namespace brivinix.Src.Main.Business
{
    public class POISearchBarFilter : IFilter<IPointOfInterest>
    {
        string filterString { get; set; }

        public POISearchBarFilter(string filterString)
        {
            this.filterString = filterString;
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.Where(x => Filtering(x)).ToList();
        }

        private bool Filtering(IPointOfInterest poi)
        {
            // Example: search "café" matches a teaser "Our Café" even when name and text are null.
            bool nameFilter = poi.name != null && poi.name.ToLower().Contains(filterString.ToLower());
            bool textFilter = poi.text != null && poi.text.ToLower().Contains(filterString.ToLower());
            bool teaserFilter = poi.teaser != null && poi.teaser.ToLower().Contains(filterString.ToLower());
            return nameFilter || textFilter || teaserFilter;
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
