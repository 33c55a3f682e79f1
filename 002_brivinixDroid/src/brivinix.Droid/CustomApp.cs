using Android.App;
using Android.Runtime;
using Android.OS;
using Android.Widget;
using Plugin.Permissions;
using Xamarin.Forms;
using Android.Content.PM;
using Android.Content.Res;
using brivinix.Main.Business;
using Android.Locations;
using brivinix.Src.Main.Business;
using System.Xml.Serialization;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Data;
using Android.Gms.Common;
using brivinix.Src.Main.Presentation.UIElements;
using brivinix.Src.Main.Business.EditorLogic;
using Android.Views;

namespace brivinix.Droid
{
    public class CustomApp : App
    {
        public CustomApp()
        {
        }
    }

    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale)]
    public class CustomActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public CustomActivity() : base() 
        {
        }

    }
}
