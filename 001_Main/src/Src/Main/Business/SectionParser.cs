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
            List<Section> input = new List<Section>();
            try
            {
                JObject baseObject = JObject.Parse(parseString);

                JArray categoryArray = (JArray)baseObject.SelectToken("sections");
                return ExtractCore(categoryArray);
            }
            catch (Exception ex)
            {
                return input;
            }
        }

        public List<Section> ExtractCore(JArray poisArray)
        { 
            List<Section> input= new List<Section>(); ;
            try
            {
                input = poisArray.ToObject<List<Section>>();
                return input;

            }
            catch (Exception ex)
            {
                return input;
            }
        }

    }
}
