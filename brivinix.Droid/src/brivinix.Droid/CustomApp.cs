/*
 * Starts the Android app. The single launcher activity initializes Xamarin.Forms, Forms maps and
 * the current-activity plugin from the saved-state bundle, then loads an otherwise empty subclass
 * of the shared App. It also hands runtime permission results to the permissions plugin.
 */
using Android.App;
using Android.Runtime;
using Android.OS;
using Android.Widget;
using Plugin.Permissions;
using Xamarin.Forms;
using Android.Content.PM;
using brivinix.Main.Business;
using Android.Locations;
using brivinix.Src.Main.Business;
using System.Xml.Serialization;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Android.Views;

namespace brivinix.Droid
{
    public class CustomApp : App
    {
        public CustomApp()
        {
        }
    }

    /// <summary>
    /// Listing screen size, orientation and locale here makes Android keep this activity alive on
    /// rotation or a language change instead of recreating it, so the Forms app is not reloaded.
    /// </summary>
    [Activity(MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale)]
    public class CustomActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public CustomActivity() : base() 
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Forms.Init(this, bundle);
            Xamarin.FormsMaps.Init(this, bundle);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);
            LoadApplication(new CustomApp());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
