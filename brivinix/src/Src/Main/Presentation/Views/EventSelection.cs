using System.Collections.Generic;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// Event selection.
    /// </summary>
    public class EventSelection : POISelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        public EventSelection(MainCategory mainCategory) : base(mainCategory)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        /// <param name="dataSource">Data source.</param>
        public EventSelection(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource) : base(mainCategory, dataSource)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSelection"/> class.
        /// </summary>
        public EventSelection()
        {

        }

        /// <summary>
        /// Events default to date order, which matches the first sorting the filter view offers.
        /// </summary>
        protected override ISorting<IPointOfInterest> GetStandardSorting()
        {
            return new POIDateSorting();
        }

        /// <summary>
        /// The selection argument is not used here. The item view is always bound to this instance.
        /// </summary>
        protected override POISelectionListItemView GetListItemView(IPointOfInterest poi, MainCategory mainCategory, POISelection selection)
        {
            return new EventSelectionListItemView(poi, mainCategory, this);
        }

        /// <summary>
        /// The list holds only the now-or-future filter, so pre-filtering hides every event that
        /// filter rejects.
        /// </summary>
        protected override List<IFilter<IPointOfInterest>> GetPreFiltering()
        {
            var preFiltering = new List<IFilter<IPointOfInterest>>();
            preFiltering.Add(new POINowOrFutureFilter());
            return preFiltering;
        }

        /// <summary>
        /// Each call pushes a new filter view built on this selection's category and data source.
        /// </summary>
        protected override System.Threading.Tasks.Task GetFilterSegue()
        {
            return new CustomNavigation(this).PushAsync(new EventFilterView(mainCategory, dataSource));
        }
    }
}
