/*
 * Keeps one POIDatabase, opened on the first read of Instance at the path that the platform's
 * IStorageDependency gives for pois.db3. ContentManager reads and fills it, and
 * UpdatePointOfInterestWithHtml writes a changed point back.
 */
using System.Threading.Tasks;
using brivinix.Main.Business;
using Xamarin.Forms;

namespace brivinix.Src.Main.Data
{
    public class POIDatabaseManager
    {
        private static POIDatabaseManager instance;

        public POIDatabase Database { get; }

        public static POIDatabaseManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new POIDatabaseManager();
                }
                return instance;
            }
        }

        private POIDatabaseManager()
        {
            Database = new POIDatabase(DependencyService.Get<IStorageDependency>().GetDBFilePath("pois.db3"));
        }

        public Task UpdatePointOfInterestWithHtml(PointOfInterest poi)
        {
            return Database.UpdateItemAsync(poi);
        }
    }
}
