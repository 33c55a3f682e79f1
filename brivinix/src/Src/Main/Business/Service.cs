/*
 * Point-of-interest subtype with no members of its own; it is set apart by type alone.
 */
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Maps;
using brivinix.Main.Business;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace brivinix.Src.Main.Business
{
    public class Service : PointOfInterest
    {
    }
}
