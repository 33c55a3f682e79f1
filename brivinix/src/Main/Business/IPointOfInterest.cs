/*
 * Contract for a point of interest that can be compared for sorting. In PointOfInterest, several
 * list properties are paired with string forms used for storage: categoriesString, typeString and
 * atSectionsString. The mapPosition property can only be written through this interface, and
 * mapPositionPoint reads back the parsed coordinates. The date properties are exposed both as
 * DateTime values and as their source strings. JsScripts names the scripts added to the point's
 * local page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace brivinix.Main.Business
{
    public interface IPointOfInterest : IComparable
    {
        string id { get; set; }
        string label { get; set; }
        string name { get; set; }
        string link { get; set; }
        string city { get; set; }
        string html { get; set; }
        string teaser { get; set; }
        string text { get; set; }
        double currentDistance { get; set; }
        string positionXString { get; set; }
        string positionYString { get; set; }

        string mapPosition { set; }
        Position mapPositionPoint { get;}

        List<string> subCategories { get; set; }
        List<string> categories { get; set; }
        List<string> atSections { get; set; }
        List<string> type { get; set; }
        string atSectionsString { get; set; }
        string categoriesString { get; set; }
        string typeString { get; set; }
        int classNameHashCode { get; }
        DateTime startDate { get; }
        string startDateString { set; get; }
        DateTime endDate { get; }
        string endDateString { set; get; }

        string[] JsScripts { get; }
    }
}
