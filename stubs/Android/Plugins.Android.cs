// Stand-in of Plugin.CurrentActivity (not served here), and the Android side of the Plugin.Permissions
// stand-in: the activity hands it the results of a permission dialog, and every permission is granted.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Activity activity, Bundle bundle)
            {
                Activity = activity;
            }
        }

        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }
}

namespace Plugin.Permissions
{
    public static class PermissionsImplementationAndroid
    {
        public static void OnRequestPermissionsResult(this PermissionsImplementation permissions, int requestCode, string[] names,
            Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
