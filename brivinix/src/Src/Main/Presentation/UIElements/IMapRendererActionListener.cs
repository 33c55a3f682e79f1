/*
 * Receives the point of interest whose map info window was clicked.
 */
using brivinix.Main.Business;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public interface IMapRendererActionListener
    {
        void InfoWindowClicked(IPointOfInterest poi);
    }
}
