/*
 * Sorts points of interest by ascending start date and exposes a display name taken from
 * Strings.POIDateSorting.
 */
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Business
{
    public class POIDateSorting : ISorting<IPointOfInterest>
    {
        public POIDateSorting()
        {
        }

        public string Name
        {
            get
            {
                return Strings.POIDateSorting;
            }
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            // OrderBy is stable, so items that share a startDate keep their input order; the input
            // list itself is left unchanged.
            return input.OrderBy(o => o.startDate).ToList();
        }
    }
}
