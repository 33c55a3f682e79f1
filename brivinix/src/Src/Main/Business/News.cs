/*
 * Defines a point-of-interest subtype whose only addition is an override of JsScripts with four
 * fixed script names; its constructors forward to the base.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;
using brivinix.Main.Business;
using brivinix.Main.Presentation;
using Xamarin.Forms.Maps;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Business
{
    public class News : PointOfInterest
    {
        /// <summary>
        /// The sqlite-net Ignore attribute keeps this property out of the table mapping, and each
        /// get returns a new array.
        /// </summary>
        [IgnoreAttribute]
        public override string[] JsScripts
        {
            get
            {
                return new String[]{
                    "javascript_1",
                    "javascript_2",
                    "event_3",
                    "javascript_4"
                };
            }
        }

        public News() : base()
        {
        }

        public News(string id) : base(id)
        {
        }
    }
}
