/*
 * Defines a point-of-interest subtype that adds no members; both constructors forward to the
 * PointOfInterest base, with or without an id.
 */
using brivinix.Main.Presentation;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms.Maps;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Business
{
    public class Ferry : PointOfInterest
    {

        public Ferry(string id) : base(id)
        {
        }

        public Ferry() : base()
        {
        }
    }
}
