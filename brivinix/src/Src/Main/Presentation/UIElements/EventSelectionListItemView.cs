/*
 * An event row in the selection list that, in place of the base row's subcategory text, shows
 * DateManager's date string for the event's start and end dates.
 */
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Presentation.Views;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class EventSelectionListItemView : POISelectionListItemView
    {
        public EventSelectionListItemView(IPointOfInterest poi, MainCategory mainCategory, POISelection selection)
            : base(poi, mainCategory, selection)
        {
        }

        protected override string GetSubCategorieLabelText(IPointOfInterest poi)
        {
            return DateManager.GetListItemDateString(poi.startDate, poi.endDate);
        }
    }
}
