using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using brivinix.Droid;
using Android.Views;
using Android.Widget;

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

            if (Control != null)
            {
                Control.SetAllCaps(false);
                Control.TextAlignment = Android.Views.TextAlignment.ViewStart;
                Control.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            }
        }

    }
}
