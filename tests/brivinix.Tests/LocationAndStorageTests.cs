/*
 * Checks location handling and storage in two ways. Some tests use the phone process, for the
 * distance line, distance sorting and the distance filter. Others run in process through
 * InProcess, whose static setup registers the Android dependencies and a temporary home before the
 * app's classes are used. The GPS tests set GeolocatorImplementation.Fix directly to choose
 * whether a fix exists. The storage tests either edit a data folder's SQLite files between two
 * phone runs, or call the database and HtmlManager classes and read the stored row back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using brivinix.Droid;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using SQLite;
using Xunit;
using Point = Xamarin.Forms.Point;

namespace brivinix.Tests
{
    // Jobs 11 and 12: distances from the GPS fix, and the places and sections kept in SQLite.
    public class LocationAndStorageTests
    {
        [Fact]
        public void AGpsFixGivesDistancesTheDistanceSortingAndFilter()
        {
            // The first visit to Unterkünfte happens before any fix. After "geo" sets one,
            // screens[4] is the revisited list with distances, screens[5] the filter page,
            // screens[7] the page after sliding to 30000, and screens[8] the applied list.
            var screens = Phone.Run("tap Unterkünfte", "back", "geo 51.4170 9.6500", "tap Unterkünfte", "tap Filtern", "pick Sortierung nach Entfernung", "slide 30000", "tap Anwenden");

            // The distance line sits between the subcategories and the name, and is written with a
            // decimal comma.
            Assert.Contains("Hotel, Bett+Bike\n  0,22 km\n  Hotel zur Weser", screens[4]);
            Assert.Contains("Picker Sortierung: (alphabetisch) | nach Entfernung", screens[5]);
            // With a fix the slider is enabled, so no "(disabled)" follows its value.
            Assert.Contains("Slider: 100000 of 100000\n", screens[5]);
            Assert.Contains("30,00 km", screens[7]);
            var near = screens[8];
            Assert.Contains("[Filtern (4 von 13)]", near);
            // Picking out five known names checks two things: the nearest-first order, and that
            // Gästehaus Klosterblick falls outside 30 km.
            Assert.Equal(new[] { "Hotel zur Weser", "Alte Mühle Hemeln", "Campingplatz Weserbogen", "Mühlenblick" },
                Phone.Lines(near).Where(l => new[] { "Hotel zur Weser", "Alte Mühle Hemeln", "Campingplatz Weserbogen", "Mühlenblick", "Gästehaus Klosterblick" }.Contains(l)));
        }

        [Fact]
        public async Task CheckDistanceAndGetGeoLocationAnswerFromTheFix()
        {
            // Touching InProcess runs its static constructor, which registers the dependencies
            // before LocationManager is called.
            InProcess.Ready();
            var hotel = new Point(51.4185, 9.6480);

            GeolocatorImplementation.Fix = null;
            // With no fix, CheckDistance reports LocationNotAvail instead of a distance verdict.
            Assert.Equal(LocationManager.DistanceResult.LocationNotAvail, await LocationManager.CheckDistance(hotel));

            GeolocatorImplementation.Fix = new Position(51.4185, 9.6484);
            // A fix 0.0004 degrees of longitude from the hotel gives Success, while a point 0.001
            // degrees of latitude further north gives Fail. The threshold therefore lies between
            // those two distances.
            Assert.Equal(LocationManager.DistanceResult.Success, await LocationManager.CheckDistance(hotel));
            Assert.Equal(LocationManager.DistanceResult.Fail, await LocationManager.CheckDistance(new Point(51.4195, 9.6480)));
            // The expected text is built with the default double-to-string conversion, so it
            // matches whatever formatting the current culture gives.
            Assert.Equal("Lat.: " + 51.4185 + " Long.:" + 9.6484, await LocationManager.GetGeoLocation());
            GeolocatorImplementation.Fix = null;
            // After the fix is cleared, GetGeoLocation still answers with the last fix it
            // received.
            Assert.Equal("Lat.: " + 51.4185 + " Long.:" + 9.6484, await LocationManager.GetGeoLocation());
        }

        [Fact]
        public void ANewInstallIsFilledFromTheBundledDataAndALaterStartReadsTheDatabases()
        {
            // A run without commands fills the new folder's Documents databases from the bundled
            // data.
            var folder = Phone.NewDataFolder();
            Phone.RunIn(folder);
            using (var pois = new SQLiteConnection(Path.Combine(folder, "Documents", "pois.db3")))
            {
                // 53 matches the number of places the parser reads from the bundled JSON.
                Assert.Equal(53, pois.ExecuteScalar<int>("select count(*) from PointOfInterest"));
                pois.Execute("update PointOfInterest set name = ? where id = ?", "Alte Mühle (gespeichert)", "101");
            }
            using (var sections = new SQLiteConnection(Path.Combine(folder, "Documents", "sections.db3")))
            {
                sections.Execute("update Section set fullname = ? where id = ?", "Hann. Münden – Karlshafen", "1");
            }

            // This second run on the same folder must show the edited rows, proving it reads the
            // databases instead of refilling them.
            var screens = Phone.RunIn(folder, "tap Unterkünfte", "tap Filtern");

            Assert.Contains("Alte Mühle (gespeichert)", screens[1]);
            Assert.Contains("| Etappe 1 - Hann. Münden – Karlshafen |", screens[2]);
        }

        [Fact]
        public async Task StorePOIHtmlUpdatesTheStoredPlace()
        {
            InProcess.Ready();
            var database = POIDatabaseManager.Instance.Database;
            // Place 108 is parsed, saved so a row exists, then converted to an Accomodation whose
            // html is replaced.
            var poi = new POIParser(CustomStreamReader.ReadLocalRessource("pois", "json")).Parse().First(p => p.id == "108");
            await database.SaveItemAsync(poi);
            var place = POIConverter<Accomodation>.Convert(poi);
            place.html = "<p>Schlagd 8</p>";

            // StorePOIHtml writes the place's html into the stored row with the same id.
            await new HtmlManager(place).StorePOIHtml();

            var stored = await database.GetItemAsync("108");
            Assert.Equal("<p>Schlagd 8</p>", stored.html);
            // The name keeps its stored value, so only the html changed.
            Assert.Equal("Hotel zur Weser", stored.name);
        }

        [Fact]
        public async Task StorageDependencyKeepsFilesInThePersonalFolder()
        {
            InProcess.Ready();
            var storage = new StorageDependency();

            // Both file helpers build their paths in the personal folder. GetFilePath joins the
            // name and the extension directly, so "marker" and ".png" give marker.png.
            Assert.Equal(Path.Combine(InProcess.PersonalFolder, "pois.db3"), storage.GetDBFilePath("pois.db3"));
            var path = storage.GetFilePath("marker", ".png");
            Assert.Equal(Path.Combine(InProcess.PersonalFolder, "marker.png"), path);
            await storage.StoreFileByteArray(new byte[] { 1, 2, 3 }, "marker", ".png");
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
            // A name pointing into a subfolder that does not exist makes the write throw.
            await Assert.ThrowsAnyAsync<Exception>(() => storage.StoreFileByteArray(new byte[] { 1 }, "missing/marker", ".png"));
        }
    }
}
