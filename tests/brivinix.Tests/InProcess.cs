using System;
using System.IO;
using brivinix.Droid;
using Xamarin.Forms;

namespace brivinix.Tests
{
    // For the tests that call the app's classes directly: a home folder for the app's files, and the
    // Android dependencies registered as the platform registers them.
    public static class InProcess
    {
        public static readonly string PersonalFolder;

        static InProcess()
        {
            var home = Directory.CreateTempSubdirectory("brivinix-home-").FullName;
            PersonalFolder = Directory.CreateDirectory(Path.Combine(home, "Documents")).FullName;
            Environment.SetEnvironmentVariable("HOME", home);
            DependencyService.Register<StorageDependency>();
            DependencyService.Register<LocationDependency>();
        }

        /// <summary>
        /// Empty on purpose. Calling it runs the static constructor once, so the home folder and
        /// the dependency registrations exist before a test touches the app.
        /// </summary>
        public static void Ready()
        {
        }
    }
}
