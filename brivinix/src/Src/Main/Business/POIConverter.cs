using System;
using System.Reflection;
using brivinix.Main.Business;
using Xamarin.Forms.Internals;

namespace brivinix.Src.Main.Business
{
    /// <summary>
    /// POI Converter
    /// </summary>
    public class POIConverter<T> where T : IPointOfInterest, new()
    {
        /// <summary>
        /// Converts a poi object into a object of the class that is defined in the Class
        /// </summary>
        /// <returns>The converted object</returns>
        /// <param name="poi">Poi that shold be Converted</param>
        public static T Convert(IPointOfInterest poi)
        {
            // Properties are taken from T but read from poi, so every writable property of T must
            // also exist on poi's runtime type. Otherwise GetValue throws.
            var converted = new T();

            foreach (var property in typeof(T).GetProperties())
            {
                if (property.CanWrite)
                    property.SetValue(converted, property.GetValue(poi));
            }

            return converted;
        }

        public static void TransmitAttributes(T source, T target)
        {
            // Copies public fields only, not properties. The id is skipped so the target keeps its
            // identity.
            var fields = typeof(T).GetFields();
            foreach (var property in fields)
            {
                if(property.Name != "id")
                {
                    property.SetValue(target, property.GetValue(source));
                }
            }
        }
    }
}
