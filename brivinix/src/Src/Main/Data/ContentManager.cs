/*
 * Holds the app's content in one lazily made instance: points of interest, sections and the high
 * routes. Both lists are empty until LoadContent has run. For each kind, LoadContent reads a local
 * database; only when that database holds no items does it parse the bundled JSON and save every
 * item first. Each point is then converted to the class of its main category. Routes come from
 * RouteParser on the first read of RoutesHigh and are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace brivinix.Src.Main.Data
{
    public class ContentManager
    {
        private static ContentManager instance;
        private List<List<Position>> routesHigh;

        public List<IPointOfInterest> PointsOfInterest { get; private set; }
        public List<Section> Sections { get; private set; }

        public static ContentManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ContentManager();
                }
                return instance;
            }
        }

        public List<List<Position>> RoutesHigh
        {
            get
            {
                if (routesHigh == null)
                {
                    // Parsed once; later reads, such as PolylineRepository's, get the same list.
                    routesHigh = RouteParser.ParseHigh();
                }
                return routesHigh;
            }
        }

        private ContentManager()
        {
            PointsOfInterest = new List<IPointOfInterest>();
            Sections = new List<Section>();
        }

        public async Task LoadContent()
        {
            var pois = await LoadOrFill(POIDatabaseManager.Instance.Database,
                () => new POIParser(CustomStreamReader.ReadLocalRessource("pois", "json")).Parse());
            PointsOfInterest = pois.Select(ToCategoryClass).ToList();

            // A new SectionDatabase is made on each call, while the POI database is the single one
            // kept by POIDatabaseManager.
            var sectionDatabase = new SectionDatabase(DependencyService.Get<IStorageDependency>().GetDBFilePath("sections.db3"));
            Sections = await LoadOrFill(sectionDatabase,
                () => new SectionParser(CustomStreamReader.ReadLocalRessource("sections", "json")).Parse());
        }

        // Reads the stored items; a database that is empty is first filled from the bundled data.
        private static async Task<List<T>> LoadOrFill<T>(GeneralDatabase<T> database, Func<List<T>> parseBundled) where T : GeneralObject, new()
        {
            var items = await database.GetItemsAsync();
            // Any stored item at all skips the bundled data, so a database with fewer items than
            // the JSON is not topped up.
            if (items.Count == 0)
            {
                items = parseBundled();
                foreach (var item in items)
                {
                    await database.SaveItemAsync(item);
                }
            }
            // On the first fill this returns the parsed list itself, not a read-back from the
            // database.
            return items;
        }

        public IEnumerable<IPointOfInterest> GetPointsOfInterestGroup(string id)
        {
            return PointsOfInterest.Where(x => x.categories.Contains(id));
        }

        private static IPointOfInterest ToCategoryClass(PointOfInterest poi)
        {
            switch (poi.mainCategory)
            {
                case "accommodation": return POIConverter<Accomodation>.Convert(poi);
                case "catering": return POIConverter<Catering>.Convert(poi);
                case "service": return POIConverter<Service>.Convert(poi);
                case "ferry": return POIConverter<Ferry>.Convert(poi);
                case "nature": return POIConverter<Nature>.Convert(poi);
                case "culture": return POIConverter<Culture>.Convert(poi);
                case "gusto": return POIConverter<Gusto>.Convert(poi);
                case "event": return POIConverter<Event>.Convert(poi);
                case "news": return POIConverter<News>.Convert(poi);
                // A mainCategory that matches no case, e.g. "shop", leaves the point as a plain
                // PointOfInterest.
                default: return poi;
            }
        }
    }
}
