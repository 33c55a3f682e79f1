/*
 * Point record keyed by a string id for SQLite. Its coordinates arrive as a write-only
 * "latitude,longitude" text and are kept in a Position that SQLite ignores.
 */
using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Maps;
using brivinix.Main.Business;
using SQLite;
using System.Linq;
using System.Globalization;

namespace brivinix.Src.Main.Business
{
    public class SectionPoint : GeneralObject
    {
        private Position _position;
        public string mapPosition { set
            {
                // Example: "47.5,8.7" gives Position(47.5, 8.7), parsed with invariant-culture
                // dots. Text without exactly one comma leaves the previous position unchanged.
                String[] test = Convert.ToString(value).Split(',');
                if (test.Length == 2)
                    _position = new Position(Convert.ToDouble(test.First(), CultureInfo.InvariantCulture), Convert.ToDouble(test.Last(), CultureInfo.InvariantCulture));
            }  }

        private string _id;
        [PrimaryKey]
        public string id { get { return _id; } set { _id = value; } }
        [Ignore]
        public Position mapPositionPoint { get { return _position; } set { _position = value; } }

		public SectionPoint() : base()
		{
		}
    }
}
