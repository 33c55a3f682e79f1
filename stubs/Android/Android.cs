// Stand-in of Mono.Android (not served here): activities, contexts and intents, the OS version,
// locations, Java objects and file output. Plain objects; the phone (example/) is the device that runs them.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.IO
{
    public class FileOutputStream : IDisposable
    {
        readonly FileStream stream;

        public FileOutputStream(string name)
        {
            stream = new FileStream(name, FileMode.Create, FileAccess.Write);
        }

        public Task WriteAsync(byte[] buffer)
        {
            return stream.WriteAsync(buffer, 0, buffer.Length);
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes { N = 24, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always gives P (28) in this stub, while Android reports the version of the device it
            /// runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string uri;

        Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return uri;
        }
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }
    }

    public class Context
    {
        // Another app is started for the intent: the phone shows what was opened outside the app.
        public static event Action<Intent> ActivityStarted;

        public void StartActivity(Intent intent)
        {
            ActivityStarted?.Invoke(intent);
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Locale = 4, Orientation = 128, ScreenSize = 1024 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        // What the system calls to create the activity.
        public void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Android.Locations
{
    public class Location
    {
        const double EarthRadiusMeters = 6371009;

        // The great-circle distance in meters between two points, in results[0].
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(endLatitude - startLatitude);
            var dLon = Radians(endLongitude - startLongitude);
            var a = Math.Pow(Math.Sin(dLat / 2), 2)
                + Math.Cos(Radians(startLatitude)) * Math.Cos(Radians(endLatitude)) * Math.Pow(Math.Sin(dLon / 2), 2);
            // Only results[0] is written, computed on a sphere of fixed radius; Android computes
            // on the WGS84 ellipsoid and, for a longer array, also writes the initial and final
            // bearings to results[1] and results[2].
            results[0] = (float)(2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a))));
        }
    }
}
