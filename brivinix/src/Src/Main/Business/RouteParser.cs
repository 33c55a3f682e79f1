/*
 * Loads two embedded JSON route resources with different layouts and turns each track into a list
 * of map positions. Each parser reads its resource through CustomStreamReader, walks the tracks
 * and returns one position list per track. RoutePosition is a separate plain latitude and
 * longitude holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace brivinix.Src.Main.Business
{
    public class RouteParser
    {
        private string parseString;

        public RouteParser()
        {
        }

        public static List<List<Position>> ParseHigh()
        {
            List<List<Position>> routes = new List<List<Position>>();
            string jsonInput = Data.CustomStreamReader.ReadLocalRessource("sectionsHigh", "json");
            // Any exception ends parsing and returns only the tracks already finished; the track
            // being read when it fails is not added.
            try
            {
                // Expects "sections" to be an object. Each property's value (section.First) is an
                // array of tracks, and each track is an array of coordinate pairs.
                foreach (var section in ((JObject)JObject.Parse(jsonInput).SelectToken("sections")).Children())
                {
                    foreach (JArray trackList in section.First)
                    {
                        List<Position> subList = new List<Position>();
                        foreach (JArray item in trackList)
                        {
                            // Pairs are read as [lat, lon], so [1.5, 2.5] becomes Position(1.5,
                            // 2.5).
                            double lon = item.ElementAt(1).ToObject<double>();
                            double lat = item.ElementAt(0).ToObject<double>();
                            subList.Add(new Position(lat, lon));
                        }
                        routes.Add(subList);
                    }
                }
            }
            catch (Exception)
            {
            }
            return routes;
        }

        public static List<List<Position>> ParseLow()
        {
            List<List<Position>> routes = new List<List<Position>>();
            string jsonInput = Data.CustomStreamReader.ReadLocalRessource("sectionsLow", "json");
            // As in ParseHigh, a failure returns only the tracks completed before it.
            try
            {
                // Expects "tracks" to be an array of objects, each holding a "trackpoints" array
                // of objects with named "lat" and "lon" fields.
                foreach (var section in (JArray)JObject.Parse(jsonInput).SelectToken("tracks"))
                {
                    JArray trackpoints = (JArray)((JObject)section).SelectToken("trackpoints");
                    List<Position> subList = new List<Position>();
                    foreach (JObject trackpoint in trackpoints)
                    {
                        double lat = trackpoint.SelectToken("lat").ToObject<double>();
                        double lon = trackpoint.SelectToken("lon").ToObject<double>();
                        subList.Add(new Position(lat, lon));
                    }
                    routes.Add(subList);
                }
            }
            catch (Exception)
            {
            }
            return routes;
        }
    }

    /// <summary>
    /// Plain latitude and longitude pair with settable properties and no range checks.
    /// </summary>
    public class RoutePosition
    {
        public double Latitude
        {
            get;
            set;
        }

        public double Longitude
        {
            get;
            set;
        }

        public RoutePosition()
        {
        }

        public RoutePosition(double lat, double lon)
        {
            this.Latitude = lat;
            this.Longitude = lon;
        }
    }
}
