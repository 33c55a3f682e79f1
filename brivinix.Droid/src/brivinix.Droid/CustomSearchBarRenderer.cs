/*
 * Renders every Forms SearchBar and, on Android 7.0 (API 24) and later, fixes its height to 42
 * when it is first attached.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(brivinix.Droid.CustomSearchBarRenderer))]
namespace brivinix.Droid
{
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            // Skips replacement and detachment, so the height is set only on the first attach.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                //erspart einem die einstellung der Radii 
                Element.HeightRequest = 42;
            }
        }
    }
}
