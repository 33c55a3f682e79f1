/*
 * Base SQLite row keyed by id; the constructor starts with an empty id and name and InDatabase
 * false.
 */
using SQLite;
using brivinix.Src.Main.Business;

namespace brivinix.Main.Business
{
    public class GeneralObject
    {
        [PrimaryKey]
        public string id { get; set; }

        string _name;
        public string name {
            get
            {
                return _name;
            }
            set
            {
                // Every assignment, including the constructor's empty name, goes through
                // StringTools.ConvertToUTF8 before it is stored.
                _name = StringTools.ConvertToUTF8(value);
            }
        }

        public bool InDatabase { get; set; }

        public GeneralObject ()
        {
            this.id = "";
            this.name = "";
            this.InDatabase = false;
        }
    }
}
