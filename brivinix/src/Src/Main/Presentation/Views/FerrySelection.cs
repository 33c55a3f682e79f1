using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// Ferry selection.
    /// </summary>
    public class FerrySelection : POISelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FerrySelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        public FerrySelection(MainCategory mainCategory) : base(mainCategory)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FerrySelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        /// <param name="dataSource">Data source.</param>
        public FerrySelection(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource) : base(mainCategory, dataSource)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FerrySelection"/> class.
        /// </summary>
        public FerrySelection()
        {

        }

        /// <summary>
        /// Only the title is overridden here. Sorting, pre-filtering, list item views and the
        /// filter segue all come from POISelection, so ferries keep the base standard sorting and
        /// get no now-or-future pre-filter.
        /// </summary>
        protected override string GetTitle()
        {
            return Strings.Ferries_Plural;
        }
    }
}
