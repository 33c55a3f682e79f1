using System;
using System.Collections.Generic;
using brivinix.Main.Business;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace brivinix.Src.Main.Business
{
    /// <summary>
    /// POI parser.
    /// </summary>
    public class POIParser
    {
        /// <summary>
        /// Gets or sets the parse string.
        /// </summary>
        /// <value>The parse string.</value>
        public string parseString { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="POIParser"/> class.
        /// </summary>
        /// <param name="parseString">Parse string.</param>
        public POIParser(string parseString)
        {
            this.parseString = parseString;
        }

        /// <summary>
        /// Parse this instance.
        /// </summary>
        public List<PointOfInterest> Parse()
        {
            // Parse never throws. Malformed JSON, a missing "pois" key or a non-array value all
            // yield an empty list.
            List<PointOfInterest> pointOfInterests = new List<PointOfInterest>();
            try
            {
                JObject baseObject = JObject.Parse(parseString);

                // A missing key gives null here, and ExtractCore turns that into an empty list.
                JArray poisArray = (JArray)baseObject.SelectToken("pois");
                return ExtractCore(poisArray);
            }
            catch (Exception e)
            {
                return pointOfInterests;
            }
        }

        /// <summary>
        /// Extracts the core.
        /// </summary>
        /// <returns>The extracted points of interest, or an empty list if the conversion failed.</returns>
        /// <param name="poisArray">Pois array.</param>
        public List<PointOfInterest> ExtractCore(JArray poisArray)
        {
            // The array is converted as a whole, so a single element that fails to deserialize
            // discards every item, not just that one.
            List<PointOfInterest> pointOfInterests = new List<PointOfInterest>();

            try
            {

                // A null array throws here and is caught below.
                pointOfInterests = poisArray.ToObject<List<PointOfInterest>>();
                return pointOfInterests;
            }
            catch (Exception)
            {
            }
            return pointOfInterests;


        }
    }
}
