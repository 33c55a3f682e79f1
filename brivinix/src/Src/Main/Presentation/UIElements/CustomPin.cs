/*
 * Map pin that also carries an integer marker identifier.
 */
using Xamarin.Forms.Maps;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class CustomPin : Pin
    {
        public int MarkerId { get; set; }

        public CustomPin() : base()
        {
        }
    }
}
