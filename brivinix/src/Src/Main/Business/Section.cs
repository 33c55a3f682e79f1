/*
 * Section record stored through SQLite, with from, to and steps lists of section points linked
 * many-to-many. All three lists use the SectionSectionPoint join type and cascade all operations.
 * Sections order by name and are equal when their ids match.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Xamarin.Forms.Maps;
using brivinix.Main.Business;
using SQLite;
using SQLiteNetExtensions.Attributes;
using brivinix.Src.Main.Data;

namespace brivinix.Src.Main.Business
{
    public class Section : GeneralObject, IComparable
    {
        
        [ManyToMany(typeof(SectionSectionPoint),CascadeOperations = CascadeOperation.All)]
        public List<SectionPoint> from { get; set; }
        [ManyToMany(typeof(SectionSectionPoint), CascadeOperations = CascadeOperation.All)]
        public List<SectionPoint> to { get; set; }
        [ManyToMany(typeof(SectionSectionPoint), CascadeOperations = CascadeOperation.All)]
        public List<SectionPoint> steps { get; set; }
		public string fullname { get; set;}

		public Section(): base()
		{

		}

		/// <summary>
		/// Throws InvalidCastException for a non-Section argument, and NullReferenceException when
		/// this section's name is null.
		/// </summary>
		public int CompareTo(object obj)
		{ 
			return name.CompareTo(((Section)obj).name);
		}

		public override bool Equals(object obj)
		{
			return obj is Section && id == ((Section)obj).id;
		}

    }
}
