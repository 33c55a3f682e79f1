/*
 * A news row in the selection list that changes nothing of POISelectionListItemView and passes its
 * arguments straight to it.
 */
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Presentation.Views;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class NewsSelectionListItemView : POISelectionListItemView
    {
        public NewsSelectionListItemView(IPointOfInterest poi, MainCategory mainCategory, POISelection selection)
            : base(poi, mainCategory, selection)
        {
        }
    }
}
