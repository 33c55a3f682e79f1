/*
 * Keeps points of interest whose classNameHashCode equals the selected category's. Equality and
 * hash depend only on the class name. A DataRepository therefore holds one category filter at
 * most, and adding another replaces it.
 */
using System.Collections.Generic;
using System.Linq;

using brivinix.Main.Business;


namespace brivinix.Src.Main.Business
{
    public class POICategoryFilter : IFilter<IPointOfInterest>
    {
        public MainCategory category;

        public POICategoryFilter(MainCategory category)
        {
            this.category = category;
        }

        public List<IPointOfInterest> Apply(List<IPointOfInterest> input)
        {
            return input.Where(x => x.classNameHashCode == category.classNameHashCode).ToList();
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
