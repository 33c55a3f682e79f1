// The phone: launches the app as Android does and shows its screens as text.
// One argument names the app's data folder (an install kept); without it each start is a new install.
// The data folder is the device's home; the app's personal folder (its databases) is Documents in it.
// Commands, one a line on standard input:
//   tap TEXT | search TEXT | pick TITLE ITEM | slide VALUE | info ID | link URL | geo LAT LON | back | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace brivinix.Phone
{
    public static class Program
    {
        /// <summary>
        /// Settle gives up after these 30 seconds; it prints a notice and returns, so the session
        /// goes on with whatever the app has reached.
        /// </summary>
        const int SettleTimeoutMilliseconds = 30000;

        /// <summary>
        /// Work that the app posts to its UI thread queues here; Settle drains it and Main installs
        /// it as the synchronization context.
        /// </summary>
        static readonly UiThread ui = new UiThread();
        /// <summary>
        /// Collects the data URI of each activity the app starts; Show prints them under the screen
        /// and clears the list, so each URI appears once.
        /// </summary>
        static readonly List<string> opened = new List<string>();
        static FormsAppCompatActivity activity;

        public static int Main(string[] args)
        {
            // Without an argument, each run gets a new temporary folder named with the brivinix-
            // prefix, so nothing the app stored survives to the next start.
            var dataFolder = args.Length > 0 ? Path.GetFullPath(args[0]) : Directory.CreateTempSubdirectory("brivinix-").FullName;
            // The device's home: the app's personal folder is its Documents.
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            // Both the current thread and threads created later format numbers and dates as
            // German, while the commands below parse their numbers with the invariant culture, so
            // "slide 2.5" always uses a dot.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // This must come before PerformCreate: Forms.Init captures
            // SynchronizationContext.Current as the main thread, and without it posted work would
            // run inline.
            SynchronizationContext.SetSynchronizationContext(ui);
            Android.Content.Context.ActivityStarted += intent => opened.Add(intent.Data.ToString());
            try
            {
                // First throws if no type in brivinix.Droid carries an Activity attribute with
                // MainLauncher set; the catch below reports that as the app stopping and exits
                // with 1.
                var launcher = Assembly.Load("brivinix.Droid").GetTypes()
                    .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
                activity.PerformCreate(null);
                // The first Show prints the page as created, before any posted work or renderer
                // has run; the second prints it once the app has settled.
                Show();
                Settle();
                Show();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    // Echoing the command pairs each command in the transcript with the screen
                    // printed after it.
                    Console.WriteLine("> " + line);
                    // Do gives false for quit and for back on the root page; that, or the end of
                    // input, leaves the loop with exit code 0.
                    if (!Do(line))
                    {
                        break;
                    }
                    Settle();
                    Show();
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("!! the app has stopped: " + e);
                return 1;
            }
        }

        static Page CurrentPage => activity.Platform.CurrentPage;

        static bool Do(string line)
        {
            // The command word is split from the rest, e.g. "pick Land Deutschland" gives "pick"
            // and "Land Deutschland"; the rest may hold spaces.
            var parts = line.Split(' ', 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tap":
                    Tap(argument);
                    return true;
                case "search":
                    // Only the first search bar is used; an empty argument clears its text without
                    // pressing search.
                    var searchBar = Find<SearchBar>(CurrentPage).FirstOrDefault();
                    if (searchBar == null)
                    {
                        Console.WriteLine("!! no search bar");
                        return true;
                    }
                    searchBar.Text = argument;
                    if (argument.Length > 0)
                    {
                        searchBar.OnSearchButtonPressed();
                    }
                    return true;
                case "pick":
                    Pick(argument);
                    return true;
                case "slide":
                    // Disabled sliders are skipped and the first enabled one is set; "slide 0.5"
                    // sets 0.5.
                    var slider = Find<Slider>(CurrentPage).FirstOrDefault(s => s.IsEnabled);
                    if (slider == null)
                    {
                        Console.WriteLine("!! no slider to move");
                        return true;
                    }
                    slider.Value = double.Parse(argument, CultureInfo.InvariantCulture);
                    return true;
                case "info":
                    Info(argument);
                    return true;
                case "link":
                    // The first web view that has a native view is used; TapLink returning false
                    // means that view shows no such link.
                    var webView = Find<WebView>(CurrentPage).Select(Screen.WebViewOf).FirstOrDefault(v => v != null);
                    if (webView == null || !webView.TapLink(argument))
                    {
                        Console.WriteLine("!! no link to " + argument);
                    }
                    return true;
                case "geo":
                    // Expects latitude then longitude, e.g. "geo 52.52 13.40"; the fix stays in
                    // place for the app's later location requests.
                    var coordinates = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
                    GeolocatorImplementation.Fix = new Position(coordinates[0], coordinates[1]);
                    return true;
                case "back":
                    // This cast needs the main page to be a NavigationPage; with only the root
                    // left, back closes the app as Android does and ends the loop.
                    var navigation = (NavigationPage)Xamarin.Forms.Application.Current.MainPage;
                    if (navigation.NavigationStack.Count < 2)
                    {
                        Console.WriteLine("(the app is closed)");
                        return false;
                    }
                    // The pop is not awaited; the Settle after the command runs its remaining
                    // work.
                    navigation.PopAsync();
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("!! unknown command: " + parts[0]);
                    return true;
            }
        }

        // Taps the button showing the text, or the list item (the button around the label) showing it.
        static void Tap(string text)
        {
            // Only visible buttons and labels with non-empty text count. An exact match wins over
            // a substring, so "tap Bus" prefers "Bus" to "Busbahnhof".
            var shown = Find<VisualElement>(CurrentPage).Where(e => e.IsVisible && TextOf(e) != null).ToList();
            var element = shown.FirstOrDefault(e => TextOf(e) == text) ?? shown.FirstOrDefault(e => TextOf(e).Contains(text));
            // This climbs from the match through its parents and at each level takes the element
            // itself if it is a button, else the first button beneath it. A label inside a list
            // cell therefore taps that cell's button; no match means the loop never runs.
            for (var current = element as Element; current != null; current = current.Parent)
            {
                var button = current as Button ?? Find<Button>(current).FirstOrDefault();
                if (button != null)
                {
                    button.SendClicked();
                    return;
                }
            }
            Console.WriteLine("!! nothing to tap shows " + text);
        }

        /// <summary>
        /// Empty text gives null, so Tap skips such elements and Contains never sees a null.
        /// </summary>
        static string TextOf(VisualElement element)
        {
            var text = (element as Button)?.Text ?? (element as Label)?.Text;
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// The title is the first word, so titles with spaces never match; the item must equal the
        /// rest exactly, e.g. "pick Land Deutschland".
        /// </summary>
        static void Pick(string argument)
        {
            var parts = argument.Split(' ', 2);
            var picker = Find<Picker>(CurrentPage).FirstOrDefault(p => p.Title == parts[0]);
            var index = picker == null || parts.Length < 2 ? -1 : picker.Items.IndexOf(parts[1].Trim());
            if (index < 0)
            {
                Console.WriteLine("!! no picker " + parts[0] + " with " + (parts.Length > 1 ? parts[1] : ""));
                return;
            }
            picker.SelectedIndex = index;
        }

        static void Info(string id)
        {
            // Finds the marker whose title equals the id on the first map that has a native map,
            // prints the non-empty texts of its info window, then taps that window.
            var map = Find<Xamarin.Forms.Maps.Map>(CurrentPage).Select(Screen.MapOf).FirstOrDefault(m => m != null);
            var marker = map?.Markers.FirstOrDefault(m => m.Title == id);
            if (marker == null)
            {
                Console.WriteLine("!! no marker " + id);
                return;
            }
            Console.WriteLine("info window: " + string.Join(" ", Screen.TextsOf(map.ShowInfoWindow(marker)).Where(t => !string.IsNullOrEmpty(t))));
            map.TapInfoWindow(marker);
        }

        /// <summary>
        /// Walks the logical tree depth first and lazily, parents before children; the root itself
        /// is never yielded.
        /// </summary>
        static IEnumerable<T> Find<T>(Element root) where T : Element
        {
            foreach (var child in root.LogicalChildren)
            {
                if (child is T found)
                {
                    yield return found;
                }
                foreach (var inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }

        // Runs the app's work until it waits for nothing more, creating the renderers of what it shows.
        static void Settle()
        {
            // Each round counts as busy if one posted item ran within 10 ms, background work is
            // still going, or Layout made renderers. New renderers can post more work, as a
            // MapView does for its map. Only a quiet round confirmed by a second 20 ms wait ends
            // the loop.
            var deadline = DateTime.UtcNow.AddMilliseconds(SettleTimeoutMilliseconds);
            while (DateTime.UtcNow < deadline)
            {
                if (ui.RunNext(10) || !UiThread.BackgroundIdle() || activity.Platform.Layout() > 0)
                {
                    continue;
                }
                if (!ui.RunNext(20) && UiThread.BackgroundIdle())
                {
                    return;
                }
            }
            Console.WriteLine("!! the app did not settle");
        }

        static void Show()
        {
            foreach (var line in Screen.Show(CurrentPage))
            {
                Console.WriteLine(line);
            }
            // Links the app opened outside itself since the last screen are listed under it.
            foreach (var uri in opened)
            {
                Console.WriteLine("opened outside the app: " + uri);
            }
            opened.Clear();
            Console.WriteLine();
        }
    }
}
