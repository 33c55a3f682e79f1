/*
 * Sorting strategy that returns a new list of points of interest ordered by name with the default
 * string comparer, under a localized display name.
 */
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using System.Collections.Generic;
using System.Linq;

namespace brivinix.Src.Main.Business
{
    public class POIAlphabeticalSorting : ISorting<IPointOfInterest>
    {
        public POIAlphabeticalSorting()
        {
        }

        public string Name
        {
            get
            {
                return Strings.POIAlphabeticalSorting;
            }
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            // OrderBy is stable, so items with equal names keep their input order.
            return input.OrderBy(o=> o.name).ToList();
        }
    }
}
