/*
 * The main point-of-interest entity, filled from JSON by Newtonsoft and stored as a SQLite row.
 * Properties SQLite cannot store are marked Ignore and reach the database through string columns.
 * subCategories and atSections are kept as JSON text, while categories and type are kept as
 * ';'-joined text. From JSON, subCategories arrive as a token and are reduced to the first child's
 * text of each entry. The stored mapPosition "x,y" text is parsed into a map Position on each
 * read, and the date strings are parsed when read. Equality and ordering both use id alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms.Maps;
using brivinix.Src.Main.Business;

namespace brivinix.Main.Business
{
    public class PointOfInterest : GeneralObject, IPointOfInterest, IComparable
    {
        [Ignore]
        public string positionXString { get; set; }
        [Ignore]
        public string positionYString { get; set; }
        [Ignore]
        public double currentDistance { get; set; }

        public string mapPosition { get; set; }

        [Ignore]
        public virtual string[] JsScripts
        {
            get
            {
                return new string[] { "javascript_1", "javascript_2", "poi_3", "javascript_4" };
            }
        }

        [Ignore]
        public Position mapPositionPoint
        {
            get
            {
                // Convert.ToString makes a null mapPosition an empty string, which splits into one
                // element, so the earlier positionXString and positionYString are kept. Example:
                // "52.1,13.4" gives "52.1" and "13.4".
                string[] pos = Convert.ToString(this.mapPosition).Split(',');
                if (pos.Length >= 2)
                {
                    this.positionXString = DecimalSeparator.GetStringWithDecimalSeparator(pos[0]);
                    this.positionYString = DecimalSeparator.GetStringWithDecimalSeparator(pos[1]);
                }

                return new Position(Convert.ToDouble(this.positionXString), Convert.ToDouble(this.positionYString));
            }
        }

        public string city { get; set; }
        public string label { get; set; }

        public string mainCategory { get; set; }

        public string link { get; set; }

        public string html { get; set; }
        public string teaser { get; set; }
        public string text { get; set; }
        public string subCategoriesString { get; set; }
        JToken _subCategoriesToken;

        [Ignore]
        [JsonProperty(PropertyName = "subCategories")]
        public JToken subCategoriesToken
        {
            get
            {
                return _subCategoriesToken;
            }
            
            set
            {
                // The raw token is kept even if extraction fails. A null token, or an entry with
                // no children, throws inside the try, and subCategories then stays as it was.
                // Example: [["Hotel", 3]] yields the list "Hotel".
                _subCategoriesToken = value;

                try
                {
                    List<string> subcats = new List<string>();
                    foreach (var tok in value.Children()) {
                        subcats.Add(tok.Children().First().ToString());
                    }
                    this.subCategories = subcats;

                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The JSON key "none" stops incoming "subCategories" from landing here; that key is routed
        /// through subCategoriesToken instead.
        /// </summary>
        [JsonProperty(PropertyName = "none")]
        [Ignore]
        public List<string> subCategories {

            get
            {
                // Each read deserializes a new list, so editing the returned list changes nothing
                // stored; assign the property again to persist a change.
                return JsonConvert.DeserializeObject<List<string>>(this.subCategoriesString);
            }

            set
            {
                this.subCategoriesString = JsonConvert.SerializeObject(value);
            }        
        }

        public string categoriesString
        {
            get
            {
                // categories must be non-null here. The list "a","b" becomes "a;b", and an empty
                // list becomes "", which reads back as a one-element list holding "".
                return String.Join(";", categories.ToArray());
            }
            set
            {
                this.categories = value.Split(';').ToList();
            }
        }

        [Ignore]
        public List<string> type { get; set; }
        public string typeString { 
            get {
                // Same rules as categoriesString: type must be non-null, and "" splits back into a
                // one-element list holding "".
                return String.Join(";", type.ToArray());
            }
            set{
                this.type = value.Split(';').ToList();
            }
        
        }
        [Ignore]
        public List<string> categories { get; set; }

        [Ignore]
        public List<string> atSections { get; set; }

        /// <summary>
        /// The JSON key "none1" keeps JSON from setting this string, so atSections is filled from
        /// JSON directly while SQLite stores it here as JSON text such as ["1","2"].
        /// </summary>
        [JsonProperty(PropertyName = "none1")]
        public string atSectionsString
        {
            get
            {
                return JsonConvert.SerializeObject(this.atSections);
            }

            set
            {
                this.atSections = JsonConvert.DeserializeObject<List<string>>(value);
            }
        }


        [Ignore]
        public int classNameHashCode {
            get {
                // Depends only on the runtime subclass name, so every instance of one subclass
                // returns the same value.
                return this.GetType ().Name.GetHashCode ();
            }
        }

		[Ignore]
		public DateTime startDate {
			get {
				// A null or empty string gives DateTime.MinValue. Any other text must match
				// yyyy-MM-dd exactly, or ParseExact throws a FormatException.
				DateTime dt = new DateTime ();
				if (!String.IsNullOrEmpty (startDateString)) {
					dt = DateTime.ParseExact (startDateString, "yyyy-MM-dd", CultureInfo.InvariantCulture);
				}

				return dt;
			}
		}

		[JsonProperty(PropertyName = "dateFrom")]
		public string startDateString { get; set; }


		[Ignore]
		public DateTime endDate {
			get {
				// Same parsing rule as startDate.
				DateTime dt = new DateTime ();
				if (!String.IsNullOrEmpty (endDateString)) {
					dt = DateTime.ParseExact (endDateString, "yyyy-MM-dd", CultureInfo.InvariantCulture);
				}

				return dt;
			}
		}

		[JsonProperty(PropertyName = "dateTo")]
		public string endDateString { get; set; }






        public PointOfInterest () : base()
        {
            // Setting subCategories here writes "[]" into subCategoriesString, so its getter works
            // before any data arrives. currentDistance starts at -1 rather than 0.
            this.subCategories = new List<string>();
            this.atSections = new List<string>();
            this.categories = new List<string>();
            this.type = new List<string>();
            this.currentDistance = -1;
        }

        public PointOfInterest(String id) : this()
        {
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            // obj must be a PointOfInterest, since it is cast without a check; two points are
            // equal when their ids match.
            return id == ((PointOfInterest)obj).id;
        }

        public int CompareTo(object obj)
        {
            // Ordinal comparison, so uppercase sorts before lowercase: "B" comes before "a".
            return String.Compare(id, ((PointOfInterest)obj).id, StringComparison.Ordinal);
        }
    }
}
