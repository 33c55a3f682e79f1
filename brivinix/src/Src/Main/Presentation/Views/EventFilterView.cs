using System.Collections.Generic;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Presentation.Views;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// Event Filter View.
    /// </summary>
    public class EventFilterView : FilterView<EventSelection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventFilterView"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        /// <param name="dataSource">Data source.</param>
        public EventFilterView(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource) : base(mainCategory, dataSource)
        {

        }

        /// <summary>
        /// Date sorting comes first, then alphabetical, so these two entries are always offered.
        /// </summary>
        protected override List<ISorting<IPointOfInterest>> AvailableSortings()
        {
            var sortings = new List<ISorting<IPointOfInterest>>{
                new POIDateSorting(),
                new POIAlphabeticalSorting(),
            };

            // Distance sorting needs a current position. It is offered only when location is
            // available, and then as the third entry.
            if (LocationManager.IsLocationAvailable())
            {
                sortings.Add(new POIDistanceSorting());
            }
            return sortings;
        }
    }
}
