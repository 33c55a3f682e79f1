/*
 * Distance limits and formatting in meters: MaxFilterDistance is 100 km, and MaxDistance is
 * 100,000 km.
 */
using brivinix.Main.Data;
using System;
using Xamarin.Forms;

namespace brivinix.Src.Main.Data
{
    public class DistanceManager
    {
        private static double KmFactor = 1000;

        public static int MaxDistance
        {
            get { return 100000000; }
        }

        public static int MaxFilterDistance
        {
            get { return 100000; }
        }

        public static string GetKmString(double meters)
        {
            // Divides by 1000 and keeps two decimals in the current culture, so 1234 meters gives
            // "1.23 km" or "1,23 km".
            return String.Format("{0:0.00} km", meters / KmFactor);
        }

        public DistanceManager()
        { }
    }
}
