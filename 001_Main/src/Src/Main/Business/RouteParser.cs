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
            List<List<Position>> returnings = new List<List<Position>>();
            string jsonInput = Data.CustomStreamReader.ReadLocalRessource("sectionsHigh", "json");
            try
            {
                foreach (var section in ((JObject)JObject.Parse(jsonInput).SelectToken("sections")).Children())
                {
                    foreach (JArray trackList in section.First)
                    {
                        List<Position> subList = new List<Position>();
                        foreach (JArray item in trackList)
                        {
                            double longt = (double)item.ElementAt(1).ToObject(typeof(double));
                            double lat = (double)item.ElementAt(0).ToObject(typeof(double));
                            subList.Add(new Position(lat, longt));
                        }
                        returnings.Add(subList);
                    }
                }
            }
            catch (Exception)
            {
            }
            return returnings;
        }

        public static List<List<Position>> ParseLow()
        {
            List<List<Position>> returnings = new List<List<Position>>();
            string jsonInput = Data.CustomStreamReader.ReadLocalRessource("sectionsLow", "json");
            try
            {
                foreach (var section in (JArray)JObject.Parse(jsonInput).SelectToken("tracks"))
                {
                    JArray trackpoints = (JArray)((JObject)section).SelectToken("trackpoints");
                    List<Position> subList = new List<Position>();
                    foreach (JObject trackpoint in trackpoints)
                    {
                        double lat = (double)trackpoint.SelectToken("lat").ToObject(typeof(double));
                        double lon = (double)trackpoint.SelectToken("lon").ToObject(typeof(double));
                        subList.Add(new Position(lat, lon));
                    }
                    returnings.Add(subList);
                }
            }
            catch (Exception)
            {
            }
            return returnings;
        }
    }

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
