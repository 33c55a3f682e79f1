/*
 * Platform service that measures text at a given width and font size.
 */
using brivinix.Src.Main.Business;

namespace brivinix.Main.Business
{
    public interface ITextHeightMeasurement
    {
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
    }
}
