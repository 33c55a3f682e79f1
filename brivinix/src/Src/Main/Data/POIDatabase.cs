/*
 * Binds PointOfInterest storage to the given database path and creates its table when constructed.
 */
using SQLite;
using brivinix.Main.Business;

namespace brivinix.Src.Main.Data
{
    public class POIDatabase : GeneralDatabase<PointOfInterest>
    {
        public POIDatabase(string ID)
        {
            this.CreateDB(ID);
        }
    }
}
