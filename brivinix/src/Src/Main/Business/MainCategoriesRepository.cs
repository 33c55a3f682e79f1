/*
 * Defines the fixed list of main categories once, on the first read of Instance. There are nine
 * single categories, each tied to a point-of-interest class by the hash of the class name, then
 * the groups sight and map, which list some of the nine as subcategories. Callers look a category
 * up by id.
 */
using System.Collections.Generic;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Business
{
    public class MainCategoriesRepository
    {
        private static MainCategoriesRepository instance;

        public List<MainCategory> mainCategories { get; set; }

        public static MainCategoriesRepository Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainCategoriesRepository();
                }
                return instance;
            }
        }

        private MainCategoriesRepository()
        {
            // The ids pair with the classes as in ContentManager.ToCategoryClass, e.g.
            // "accommodation" with Accomodation, so a change on one side needs the same on the
            // other.
            var accommodation = Single<Accomodation>("accommodation", Strings.Accommodation);
            var catering = Single<Catering>("catering", Strings.Catering);
            var service = Single<Service>("service", Strings.Service);
            var ferry = Single<Ferry>("ferry", Strings.Ferries);
            var nature = Single<Nature>("nature", Strings.Nature);
            var culture = Single<Culture>("culture", Strings.Culture);
            var gusto = Single<Gusto>("gusto", Strings.Gusto);
            var events = Single<Event>("event", Strings.Event);
            var news = Single<News>("news", Strings.News);

            // The groups hold the same objects as the top-level entries, so a change to nature is
            // seen through sight and map too.
            mainCategories = new List<MainCategory>
            {
                accommodation, catering, service, ferry, nature, culture, gusto, events, news,
                Group("sight", Strings.Sight, nature, culture, gusto),
                Group("map", Strings.Map, accommodation, catering, service, ferry, nature, culture, gusto, events, news)
            };
        }

        public MainCategory GetWithId(string id)
        {
            // Gives the first category with an equal id, or null for an unknown id.
            return mainCategories.Find(x => x.id == id);
        }

        private static MainCategory Single<T>(string id, string name) where T : PointOfInterest
        {
            return new MainCategory { id = id, name = name, classNameHashCode = typeof(T).Name.GetHashCode() };
        }

        private static MainCategory Group(string id, string name, params MainCategory[] subCategories)
        {
            return new MainCategory { id = id, name = name, subCategories = new List<MainCategory>(subCategories) };
        }
    }
}
