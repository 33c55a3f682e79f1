/*
 * Checks the map, a place's detail page and the imprint through the phone process. The map's
 * markers, clusters, route lines and style are read as text lines of the screen. The "info"
 * command opens a marker's info window and "link" follows a link in a web view. The tests then
 * check which screen comes next and that the link was opened outside the app.
 */
using System;
using System.Linq;
using Xunit;

namespace brivinix.Tests
{
    // Jobs 8 to 10: the map, a place's detail and the imprint.
    public class MapAndDetailTests
    {
        [Fact]
        public void TheMapShowsThePlacesRouteAndStyleAndAMarkerOpensItsPlace()
        {
            var screens = Phone.Run("tap Karte", "info 101");

            var map = screens[1];
            // The filter button on the map counts 50 places with no filter applied.
            Assert.Contains("[Filtern (50)]", map);
            Assert.Contains("Map style: 4 rules", map);
            // Exactly five route lines must carry this colour, the same number of routes
            // RouteParser.ParseHigh returns.
            Assert.Equal(5, Phone.Lines(map).Count(l => l.StartsWith("Map route line:") && l.EndsWith("colour #027D9D")));
            Assert.Contains("Map marker: 101 at 51.4870,9.6030", map);
            // Places lying close together are drawn as one cluster with a count instead of
            // separate markers.
            Assert.Contains("Map cluster: 6 places at 51.4175,9.6515", map);
            Assert.DoesNotContain("Map marker: 201 ", map);
            // Place 107 parses with latitude 0, so it gets no marker.
            Assert.DoesNotContain("Map marker: 107 ", map);
            // The info window of marker 101 shows the place's name, and the detail view of that
            // place follows in the same screen.
            Assert.StartsWith("info 101\ninfo window: Alte Mühle Hemeln\n=== DetailView: Alte Mühle Hemeln", screens[2]);
        }

        [Fact]
        public void TheMapFilterNarrowsTheMarkersToACategory()
        {
            var screens = Phone.Run("tap Karte", "tap Filtern", "pick Kategorie Veranstaltungen", "tap Anwenden", "tap Filtern");

            // On the first opening no category is chosen, so "Alle" is selected.
            Assert.Contains("Picker Kategorie: (Alle) | Unterkünfte | Gastronomie | Radservice | Fähre | Natur | Kultur | Lebensart | Veranstaltungen | Neuigkeiten und Baustellen", screens[2]);
            var events = screens[4];
            Assert.Contains("[Filtern (6 von 50)]", events);
            // Cutting each line to 15 characters keeps "Map marker: " and the three-digit id.
            // Sorting makes the check independent of drawing order, and a cluster line would show
            // up as a mismatch.
            Assert.Equal(new[] { "Map marker: 801", "Map marker: 802", "Map marker: 803", "Map marker: 804", "Map marker: 805", "Map marker: 806" },
                Phone.Lines(events).Where(l => l.StartsWith("Map marker") || l.StartsWith("Map cluster")).Select(l => l.Substring(0, 15)).OrderBy(l => l));
            // Reopening the filter shows the applied category as the selection.
            Assert.Contains("Picker Kategorie: Alle | Unterkünfte | Gastronomie | Radservice | Fähre | Natur | Kultur | Lebensart | (Veranstaltungen) | Neuigkeiten und Baustellen", screens[5]);
        }

        [Fact]
        public void TheDetailShowsThePageFromTheDumpWithTheMapBelowAndOpensLinksOutside()
        {
            var screens = Phone.Run("tap Unterkünfte", "tap Hotel zur Weser", "link https://www.hotel-zur-weser.example/");

            var detail = screens[2];
            Assert.Contains("=== DetailView: Hotel zur Weser", detail);
            Assert.Contains("WebView: Das Fachwerkhaus von 1620 liegt mitten in der Altstadt.", detail);
            // The page's scripts and stylesheet load in this order, with no minified files among
            // them.
            Assert.Contains("WebView loads: script/jquery.js, css/page_css.css, script/javascript_1.js, script/javascript_2.js, script/poi_3.js, script/javascript_4.js", detail);
            Assert.DoesNotContain("minify", detail);
            // The place's map marker is placed below the web view in the screen.
            Assert.True(detail.IndexOf("WebView loads") < detail.IndexOf("Map marker: 108 at 51.4185,9.6480"), detail);
            // Following the link leaves the detail view open and hands the address to the outside.
            Assert.Contains("opened outside the app: https://www.hotel-zur-weser.example/", screens[3]);
            Assert.Contains("=== DetailView: Hotel zur Weser", screens[3]);
        }

        [Fact]
        public void APlaceWithoutPageShowsTheNoPageTextAndOneWithoutCoordinatesNoMap()
        {
            // screens[3] is Pension Porta's detail. The two backs return to the main menu, and
            // screens[7] is the café's detail.
            var screens = Phone.Run("tap Unterkünfte", "tap mehr Anzeigen", "tap Pension Porta", "back", "back", "tap Gastronomie", "tap Café am Corveyer Tor");

            var noPage = screens[3];
            Assert.Contains("WebView: Die Seite kann momentan nicht geladen werden, bitte versuchen Sie es später erneut.", noPage);
            // A place without a page shows no map either.
            Assert.DoesNotContain("Map", noPage);
            var noCoordinates = screens[7];
            Assert.Contains("WebView: Geöffnet von Ostern bis Oktober.", noCoordinates);
            // The café has text but no coordinates, so no map is shown.
            Assert.DoesNotContain("Map", noCoordinates);
        }

        [Fact]
        public void TheImprintShowsTheBundledPageAndOpensLinksOutside()
        {
            // screens[1] is the imprint and screens[2] the screen after following one of its
            // links.
            var screens = Phone.Run("tap Impressum", "link https://www.route-guide.example/datenschutz/");

            Assert.Contains("=== ImprintView: Impressum", screens[1]);
            Assert.Contains("WebView: Brivinix-Radweg e.V.", screens[1]);
            Assert.Contains("opened outside the app: https://www.route-guide.example/datenschutz/", screens[2]);
            Assert.Contains("WebView: Brivinix-Radweg e.V.", screens[2]);
        }
    }
}
