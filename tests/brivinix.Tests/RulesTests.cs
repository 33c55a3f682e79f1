/*
 * Tests the shared app's classes in process. It covers the parsers on the bundled JSON, filtering
 * and sorting in DataRepository, the text filters, POIConverter, and a round trip through
 * SectionDatabase. Places() is the common fixture: the accommodation entries of the bundled places
 * file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using Xunit;

namespace brivinix.Tests
{
    // The rules the jobs rest on, through the shared app's own classes.
    public class RulesTests
    {
        /// <summary>
        /// Keeps only the accommodation entries, 13 in the bundled data as the repository test
        /// shows.
        /// </summary>
        static List<IPointOfInterest> Places()
        {
            return new POIParser(CustomStreamReader.ReadLocalRessource("pois", "json")).Parse()
                .Where(p => p.mainCategory == "accommodation").Cast<IPointOfInterest>().ToList();
        }

        [Fact]
        public void TheParsersReadTheBundledDataAndGiveNothingForBrokenJson()
        {
            var pois = new POIParser(CustomStreamReader.ReadLocalRessource("pois", "json")).Parse();
            Assert.Equal(53, pois.Count);
            var hotel = pois.Single(p => p.id == "102");
            Assert.Equal(new[] { "Hotel", "Bett+Bike" }, hotel.subCategories);
            Assert.Equal(new[] { "2" }, hotel.atSections);
            Assert.Equal(51.663, hotel.mapPositionPoint.Latitude, 3);
            Assert.Equal(9.376, hotel.mapPositionPoint.Longitude, 3);
            // A place without coordinates parses to latitude 0.
            Assert.Equal(0, pois.Single(p => p.id == "107").mapPositionPoint.Latitude);
            var concert = pois.Single(p => p.id == "803");
            // A single-day event has equal start and end dates.
            Assert.Equal(concert.startDate, concert.endDate);
            Assert.Equal(new System.DateTime(2030, 7, 13), concert.startDate);

            var sections = new SectionParser(CustomStreamReader.ReadLocalRessource("sections", "json")).Parse();
            Assert.Equal(new[] { "Etappe 1", "Etappe 2", "Etappe 3", "Etappe 4" }, sections.Select(s => s.name));
            Assert.Equal("Hann. Münden", sections[0].from.Single().name);
            Assert.Equal(sections[0].to.Single().id, sections[1].from.Single().id);
            // Parsing under German culture, which uses a decimal comma, must give the same
            // coordinates. The previous culture is restored before asserting so later code is
            // unaffected.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var start = new SectionParser(CustomStreamReader.ReadLocalRessource("sections", "json")).Parse()[0].from.Single().mapPositionPoint;
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(new[] { 51.4167, 9.65 }, new[] { start.Latitude, start.Longitude });

            var routes = RouteParser.ParseHigh();
            Assert.Equal(5, routes.Count);
            // Every route has at least six points, all north of 51 and east of 8 degrees.
            Assert.True(routes.All(r => r.Count >= 6 && r.All(p => p.Latitude > 51 && p.Longitude > 8)));

            // JSON of the wrong shape, or text that is not JSON, yields an empty list.
            Assert.Empty(new POIParser("{\"pois\": 7}").Parse());
            Assert.Empty(new SectionParser("no json").Parse());
        }

        [Fact]
        public void DataRepositoryKeepsOneFilterOfAKindCombinesKindsAndSortsWhatRemains()
        {
            var repository = new DataRepository<IPointOfInterest>(Places());
            repository.SetSorting(new POIAlphabeticalSorting());

            repository.AddFilter(new POISubCategoryFilter("Hotel"));
            // The second subcategory filter replaces the first, so only Pension entries remain and
            // the hotels are gone.
            repository.AddFilter(new POISubCategoryFilter("Pension"));
            Assert.Equal(new[] { "Alte Mühle Hemeln", "Fährhaus Rinteln", "Gästehaus Klosterblick", "Pension Porta" }, repository.source.Select(p => p.name));
            // Filters of different kinds combine: subcategory and section 4 together leave two
            // entries.
            repository.AddFilter(new POIRouteSectionFilter("4"));
            Assert.Equal(new[] { "Fährhaus Rinteln", "Pension Porta" }, repository.source.Select(p => p.name));
            repository.AddFilter(new POISearchBarFilter("wittekind"));
            Assert.Equal(new[] { "Pension Porta" }, repository.source.Select(p => p.name));

            // Removal matches by kind rather than by term, so an empty-term subcategory filter
            // removes the Pension one and leaves two filters.
            repository.RemoveFilter(new POISubCategoryFilter(""));
            Assert.Equal(2, repository.filter.Count);
            repository.RemoveAllFilters();
            // Clearing all filters restores all 13 entries, still in alphabetical order.
            Assert.Equal(13, repository.source.Count);
            Assert.Equal("Alte Mühle Hemeln", repository.source.First().name);
        }

        [Fact]
        public void TheNameTextAndTeaserFiltersPassOverAPlaceWithoutThatText()
        {
            var places = Places();
            // A blank Accomodation has no name, text or teaser, and each filter must pass over it.
            places.Add(new Accomodation());

            Assert.Equal("Pension Porta", new POINameFilter("porta").Apply(places).Single().name);
            Assert.Equal("Pension Porta", new POITeaserFilter("wittekind").Apply(places).Single().name);
            Assert.Equal("Pension Porta", new POITextFilter("ladestation").Apply(places).Single().name);
        }

        [Fact]
        public void POIConverterMakesThePlaceOfItsCategoryWithAllItsValues()
        {
            var poi = new POIParser(CustomStreamReader.ReadLocalRessource("pois", "json")).Parse().Single(p => p.id == "102");

            var accommodation = POIConverter<Accomodation>.Convert(poi);

            Assert.IsType<Accomodation>(accommodation);
            Assert.Equal(new[] { "102", "Brückenhof Beverungen", poi.link, "Beverungen" },
                new[] { accommodation.id, accommodation.name, accommodation.link, accommodation.city });
            Assert.Equal(poi.subCategories, accommodation.subCategories);
            Assert.Equal(poi.mapPositionPoint, accommodation.mapPositionPoint);
            // The category is matched by the hash of the class name. Only the converted
            // Accomodation passes, not the raw parsed item.
            var category = new MainCategory { classNameHashCode = typeof(Accomodation).Name.GetHashCode() };
            Assert.Single(new POICategoryFilter(category).Apply(new List<IPointOfInterest> { poi, accommodation }));
        }

        [Fact]
        public async Task SectionsAreWrittenAndReadBackWithTheirPoints()
        {
            var sections = new SectionParser(CustomStreamReader.ReadLocalRessource("sections", "json")).Parse();
            // A fresh temporary file, so no earlier rows affect the counts.
            var database = new SectionDatabase(Path.Combine(Directory.CreateTempSubdirectory("brivinix-sections-").FullName, "sections.db3"));

            foreach (var section in sections)
            {
                await database.SaveItemAsync(section);
            }
            // Saving the first section again must not add a second row; the stored full names must
            // equal the parsed ones.
            await database.SaveItemAsync(sections[0]);

            var stored = await database.GetItemsAsync();
            Assert.Equal(sections.Select(s => s.fullname).OrderBy(n => n), stored.Select(s => s.fullname).OrderBy(n => n));
            var first = stored.Single(s => s.id == sections[0].id);
            // Stored steps hold the from, to and step points in that order, with repeated names
            // kept once.
            var points = sections[0].from.Concat(sections[0].to).Concat(sections[0].steps).Select(p => p.name).Distinct();
            Assert.Equal(points, first.steps.Select(p => p.name));
        }
    }
}
