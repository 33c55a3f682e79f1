/*
 * Turns JSON text into Section objects. Parse selects the top-level "sections" array and hands it
 * to ExtractCore, which deserializes it with Json.NET. Both steps catch every exception and return
 * an empty list. Malformed JSON, a missing or non-array "sections" token, and a type mismatch
 * therefore all look like zero sections.
 */
using brivinix.Src.Main.Business;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;


namespace brivinix.Src.Main.Business
{
    public class SectionParser
    {
        public string parseString { get; set; }
        public SectionParser(string parseString)
        {
            this.parseString = parseString;
        }
        public List<Section> Parse()
        {
            List<Section> sections = new List<Section>();
            try
            {
                JObject baseObject = JObject.Parse(parseString);

                JArray sectionsArray = (JArray)baseObject.SelectToken("sections");
                // A missing token yields null here; ExtractCore then fails on it and returns an
                // empty list.
                return ExtractCore(sectionsArray);
            }
            catch (Exception ex)
            {
                return sections;
            }
        }

        public List<Section> ExtractCore(JArray sectionsArray)
        { 
            List<Section> sections = new List<Section>();
            try
            {
                // Json.NET fills Section properties by matching JSON property names, including the
                // from, to and steps lists.
                sections = sectionsArray.ToObject<List<Section>>();
                return sections;

            }
            catch (Exception ex)
            {
                return sections;
            }
        }

    }
}
