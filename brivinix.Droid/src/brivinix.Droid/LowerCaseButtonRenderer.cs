/*
 * Renders LowerCaseButton on Android as a button whose label keeps its own letter case and sits at
 * the start edge, centred vertically.
 */
using Android.Content;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using brivinix.Droid;
using Android.Views;
using Android.Widget;

[assembly: ExportRenderer(typeof(brivinix.Src.Main.Presentation.UIElements.LowerCaseButton), typeof(LowerCaseButtonRenderer))]
namespace brivinix.Droid
{
    public class LowerCaseButtonRenderer : ButtonRenderer
    {
        public LowerCaseButtonRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            // Control can be null here, and then no styling is applied. SetAllCaps(false) turns
            // off all-caps rendering, so the label shows as typed.
            if (Control != null)
            {
                Control.SetAllCaps(false);
                Control.TextAlignment = Android.Views.TextAlignment.ViewStart;
                Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            }
        }

    }
}
