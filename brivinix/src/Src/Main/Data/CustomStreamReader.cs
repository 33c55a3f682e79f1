/*
 * Reads an embedded resource from the assembly that contains ContentManager and returns its whole
 * text.
 */
using System;
using System.IO;
using System.Reflection;

namespace brivinix.Src.Main.Data
{
    public class CustomStreamReader
    {
        public CustomStreamReader()
        {
        }

        public static string ReadLocalRessource(string ID, string Type)
        {
            Assembly assembly = typeof(ContentManager).GetTypeInfo().Assembly;
            // The name has the form "<assembly>.<TYPE>.<ID>.<type>", so ID "sectionsHigh" with
            // Type "json" gives "<assembly>.JSON.sectionsHigh.json". An unknown name yields a null
            // stream, which StreamReader rejects.
            using (Stream stream = assembly.GetManifestResourceStream(string.Format("{0}.", assembly.GetName().Name) + Type.ToUpper() + "." + ID + "." + Type.ToLower()))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
