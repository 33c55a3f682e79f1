/*
 * Holds a base list of items and a derived view built by running each registered filter in turn
 * over the base list and then applying the current sorting. Filters are kept in a HashSet. All
 * shown filters compare equal by class name, so the set holds at most one filter per class.
 * ApplyFilter always ends in ApplySorting, which calls sorting without a null check. SetSorting
 * must therefore run before any filter is added, removed or reapplied.
 */
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Data;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Geolocator;

namespace brivinix.Src.Main.Business
{
    public class DataRepository<T>
    {
        public HashSet<IFilter<T>> filter { get; set; }
        public ISorting<T> sorting { get; set; }
        public List<T> groundSource { get; set; }
        /// <summary>
        /// Until a filter or sorting runs, this is the very same list object as groundSource, not a
        /// copy.
        /// </summary>
        private List<T> actualSource { get; set; }
        public List<T> source { get { return actualSource; } }

        public DataRepository(List<T> groundSource)
        {
            this.groundSource = groundSource;
            actualSource = this.groundSource;
            filter = new HashSet<IFilter<T>>();
        }

        /// <summary>
        /// Appends to the existing ground list in place and resets the view to it. Filters and
        /// sorting stay unapplied until ApplyFilter runs again.
        /// </summary>
        public void GroundSourceAddRange(List<T> range)
        {
            groundSource.AddRange(range);
            actualSource = groundSource;
        }

        public void SetGroundSource(List<T> groundSource)
        {
            this.groundSource = groundSource;
            actualSource = this.groundSource;
        }

        public void AddFilter(IFilter<T> filter)
        {
            // Removing first matters because HashSet.Add keeps the stored element when an equal
            // one exists. Without it, a new filter of the same class would leave the old filter
            // settings active.
            this.filter.Remove(filter);
            this.filter.Add(filter);
            ApplyFilter();
        }

        public void RemoveFilter(IFilter<T> filter)
        {
            this.filter.Remove(filter);
            ApplyFilter();
        }

        public void RemoveAllFilters()
        {
            filter = new HashSet<IFilter<T>>();
            ApplyFilter();
        }

        public void ApplyFilter()
        {
            // Restarts from the full ground list, so each filter narrows the previous filter's
            // output, in HashSet enumeration order.
            actualSource = groundSource;
            foreach (var currentFilter in filter)
            {    
                actualSource = currentFilter.Apply(actualSource);
            }
            ApplySorting();
        }

        public void SetSorting(ISorting<T> sorting)
        {
            this.sorting = sorting;
            ApplySorting();
        }

        public void ApplySorting()
        {
            // Sorts the current filtered view and replaces it; the ground list is left in its own
            // order.
            actualSource = sorting.Apply(actualSource);
        }

    }
}
