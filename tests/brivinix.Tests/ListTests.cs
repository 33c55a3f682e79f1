/*
 * Checks the list screens end to end by driving the phone process through Phone.Run and reading
 * back the screen texts it returns. Index 0 is the start screen and index i is the screen after
 * the i-th command. Each test sends user commands such as tap, search, pick and slide, then
 * asserts on substrings and on the order in which texts appear. AssertInOrder is the shared helper
 * for the ordering checks. The news test also edits a data folder's section database between two
 * runs, so that a renamed section changes how the notices are grouped.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace brivinix.Tests
{
    // Jobs 2 to 7: the category lists, search, the filter page, events, news and ferries.
    public class ListTests
    {
        /// <summary>
        /// Passes only if every text occurs in the screen and their first occurrences rise from
        /// left to right. For example, positions 5, 40, 90 pass and 5, 90, 40 fail. The whole
        /// screen is the failure message, so a failing run prints what was shown.
        /// </summary>
        static void AssertInOrder(string screen, params string[] texts)
        {
            // Ordinal comparison keeps the match exact on umlauts and dashes, whatever the culture
            // of the test machine.
            var positions = texts.Select(t => screen.IndexOf(t, StringComparison.Ordinal)).ToArray();
            Assert.True(positions.All(p => p >= 0) && positions.SequenceEqual(positions.OrderBy(p => p)), screen);
        }

        [Fact]
        public void ACategoryListShowsTenEntriesAPageSortedWithSubcategoriesAndCity()
        {
            // Two commands give three screens: screens[1] is the first page of the category and
            // screens[2] is the list after paging on.
            var screens = Phone.Run("tap Unterkünfte", "tap mehr Anzeigen");

            var first = screens[1];
            Assert.Contains("=== POISelection: Unterkünfte", first);
            Assert.Contains("[Filtern (13)]", first);
            // Each name line sits below its subcategories and above its city, hence the pieces
            // with an embedded newline and indent. "[mehr Anzeigen]" must come after the shown
            // entries.
            AssertInOrder(first, "Pension\n  Alte Mühle Hemeln\n  Hemeln", "Hotel, Bett+Bike\n  Brückenhof Beverungen", "Landhaus Rattenfänger", "[mehr Anzeigen]");
            // Mühlenblick sorts after the first page, so it appears only once the list is paged
            // on.
            Assert.DoesNotContain("Mühlenblick", first);
            var all = screens[2];
            AssertInOrder(all, "Landhaus Rattenfänger", "Mühlenblick", "Pension Porta", "Zum Weserstein");
            // Once all 13 entries are shown, the paging button is gone.
            Assert.DoesNotContain("[mehr Anzeigen]", all);
        }

        [Fact]
        public void TheSightListJoinsNatureCultureAndGustoEachPlaceOnce()
        {
            // Index 2 is the screen after paging, so the full joined list is checked.
            var sights = Phone.Run("tap Sehenswürdigkeiten", "tap mehr Anzeigen")[2];

            Assert.Contains("[Filtern (11)]", sights);
            AssertInOrder(sights, "Aussichtsturm Rabenkopf", "Brauhaus am Rattenfänger", "Burgruine Polle", "Welfenschloss Münden");
            // A place listed in more than one of the joined categories must appear on exactly one
            // line.
            Assert.Single(Phone.Lines(sights), "Burgruine Polle");
        }

        [Fact]
        public void SearchKeepsTheEntriesWhoseNameTextOrTeaserHoldsTheTerm()
        {
            // screens[2] searches "weserstein", screens[3] clears the term, screens[4] searches a
            // word found in an entry's text, and screens[5] searches a term that nothing holds.
            var screens = Phone.Run("tap Unterkünfte", "search weserstein", "search", "search Zeltwiese", "search Zugspitze");

            var byNameOrTeaser = screens[2];
            Assert.Contains("Zum Weserstein", byNameOrTeaser);
            // This entry's name does not contain the term, so it is found through another of its
            // texts.
            Assert.Contains("Hotel zur Weser", byNameOrTeaser);
            Assert.DoesNotContain("Brückenhof Beverungen", byNameOrTeaser);
            Assert.Contains("Alte Mühle Hemeln", screens[3]);
            // An empty search brings back the full paged list.
            Assert.Contains("[mehr Anzeigen]", screens[3]);
            Assert.Contains("Campingplatz Weserbogen", screens[4]);
            Assert.DoesNotContain("Alte Mühle Hemeln", screens[4]);
            Assert.Contains("[Leider sind keine Einträge in dieser Kategorie.]", screens[5]);
        }

        [Fact]
        public void TheFilterPageNarrowsTheListAndShowsItsChoicesWhenReopened()
        {
            // The two picks set a subcategory and a route section before applying. The final "tap
            // Filtern" reopens the page to see whether it kept them.
            var screens = Phone.Run("tap Unterkünfte", "tap Filtern", "pick Unterkategorie Bett+Bike",
                "pick Streckenabschnitt Etappe 2 - Bad Karlshafen – Holzminden", "tap Anwenden", "tap Filtern");

            var filterPage = screens[2];
            // Parentheses mark a picker's selected option; alphabetical sorting is preselected.
            Assert.Contains("Picker Sortierung: (alphabetisch)", filterPage);
            Assert.Contains("Picker Unterkategorie: (Alle) | Bett+Bike | Campingplatz | Ferienwohnung | Hotel | Pension", filterPage);
            // Without a GPS fix the distance slider stays at its maximum and is disabled.
            Assert.Contains("Slider: 100000 of 100000 (disabled)", filterPage);
            var filtered = screens[5];
            // The button reports matches out of the total: 2 of 13 once both filters combine.
            Assert.Contains("[Filtern (2 von 13)]", filtered);
            AssertInOrder(filtered, "Brückenhof Beverungen", "Gästehaus Klosterblick");
            Assert.DoesNotContain("Pension Porta", filtered);
            var reopened = screens[6];
            Assert.Contains("Picker Unterkategorie: Alle | (Bett+Bike) |", reopened);
            Assert.Contains("Picker Streckenabschnitt: Alle | Etappe 1 - Hann. Münden – Bad Karlshafen | (Etappe 2 - Bad Karlshafen – Holzminden)", reopened);
        }

        [Fact]
        public void EventsShowOnlyThoseNotEndedByDateWithTheirDateLines()
        {
            // screens[1] is the event list and screens[2] is its filter page, which is a different
            // view from the place filter.
            var screens = Phone.Run("tap Veranstaltungen", "tap Filtern");

            var events = screens[1];
            // Each date line sits directly above its event's title, and the events run in date
            // order.
            AssertInOrder(events, "Am 13 Juli 2030\n  Sommerkonzert am Welfenschloss", "Ab dem 02 August 2030\n  Münchhausen-Sommerfest",
                "Am 23 August 2031\n  Fackelführung Burg Polle", "Ab dem 11 Juni 2032\n  Weserradtage Minden");
            // These two events have already ended, so they are left out of the list.
            Assert.DoesNotContain("Radlerfest am Tanzwerder", events);
            Assert.DoesNotContain("Orgelkonzert in Corvey", events);
            Assert.Contains("=== EventFilterView: Veranstaltungen", screens[2]);
            // Events are sorted by date by default, with alphabetical sorting as the other choice.
            Assert.Contains("Picker Sortierung: (nach Datum) | alphabetisch", screens[2]);
        }

        [Fact]
        public void NewsShowThreeAPageAndTheConstructionNoticesBySection()
        {
            var screens = Phone.Run("tap Neuigkeiten und Baustellen", "tap mehr Anzeigen", "tap Umleitung bei Grohnde");

            var news = screens[1];
            // The news screen offers neither a search bar nor a filter button.
            Assert.DoesNotContain("SearchBar", news);
            Assert.DoesNotContain("Filtern", news);
            // Three news items come before the paging button, followed by the notices grouped
            // under a heading for each section.
            AssertInOrder(news, "Fahrradbus fährt wieder", "Neue Radkarte erschienen", "Neue Wegweiser auf Etappe 2", "[mehr Anzeigen]",
                "Aktuelle Hinweise", "Abschnitt: Etappe 2", "[01.03.31 - 31.07.31: Baustelle Weserbrücke Höxter]",
                "[01.09.30 - 30.11.30: Sperrung Uferweg Herstelle]", "Abschnitt: Etappe 3", "[01.06.31 - 15.08.31: Umleitung bei Grohnde]",
                "Abschnitt: Etappe 4", "[15.04.32 - 31.05.32: Belagsarbeiten bei Vlotho]");
            // The fourth news item only appears after paging.
            Assert.DoesNotContain("Rastplatz Heinsen", news);
            AssertInOrder(screens[2], "Neue Wegweiser auf Etappe 2", "Rastplatz Heinsen eröffnet", "Saisonstart der Weserfähren", "Aktuelle Hinweise");
            Assert.DoesNotContain("[mehr Anzeigen]", screens[2]);
            Assert.Contains("=== DetailView: Umleitung bei Grohnde", screens[3]);

            // A first run with no commands fills the fresh folder, so sections.db3 exists before
            // it is edited.
            var folder = Phone.NewDataFolder();
            Phone.RunIn(folder);
            using (var sections = new SQLiteConnection(Path.Combine(folder, "Documents", "sections.db3")))
            {
                // Section 3 is renamed to "Etappe 2", so two sections now share a name. The next
                // run must still list them as separate groups under that heading, with Etappe 3
                // gone.
                sections.Execute("update Section set name = ? where id = ?", "Etappe 2", "3");
            }
            AssertInOrder(Phone.RunIn(folder, "tap Neuigkeiten und Baustellen")[1], "Abschnitt: Etappe 2\n  [01.03.31 - 31.07.31: Baustelle Weserbrücke Höxter]",
                "Herstelle]\n  Abschnitt: Etappe 2\n  [01.06.31 - 15.08.31: Umleitung bei Grohnde]", "Abschnitt: Etappe 4");
        }

        [Fact]
        public void TheFerryListIsTitledFaehren()
        {
            var ferries = Phone.Run("tap Fähren")[1];

            Assert.Contains("=== FerrySelection: Fähren", ferries);
            // All three ferries are counted, with no filter applied.
            Assert.Contains("[Filtern (3)]", ferries);
            AssertInOrder(ferries, "Fähre Großenwieden", "Fähre Polle", "Weserfähre Hemeln");
        }
    }
}
