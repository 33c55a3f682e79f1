/*
 * Produces the web content for one point of interest. The constructor converts the given
 * IPointOfInterest into a PointOfInterest, and that object's link is used two ways. It is the key
 * into the bundled html_dump JSON, read by LoadJsonHtml and tested by GotJsonHtml. URL-encoded, it
 * also becomes the url query value of the proxy address used for online loading. GetLocalWebSource
 * puts a jQuery tag and a stylesheet link before any HTML and the point's script tags after it.
 * StorePOIHtml passes the point to the database manager.
 */
using brivinix.Main.Data;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using brivinix.Src.Main.Business;
using Newtonsoft.Json.Linq;
using brivinix.Src.Main.Data;
using System.Net;
using Xamarin.Forms;

namespace brivinix.Main.Business
{
    public class HtmlManager
    {
        PointOfInterest poi;

        string baseLink
        {
            get { return "https://www.route-guide.example/appProxy.php?url="; }
        }

        public HtmlManager(IPointOfInterest poi)
        {
            this.poi = POIConverter<PointOfInterest>.Convert(poi);
        }

        string GenerateLink () {
            // Encoding lets the whole link travel as one query value; a raw '&' or '?' in it would
            // otherwise split the proxy's query.
            var urlString = WebUtility.UrlEncode(this.poi.link);

            return baseLink + urlString;
        }

        async Task<string> LoadHtmlContent()
        {
            var link = this.GenerateLink();

            // Resolves to an empty string rather than throwing when the request fails or returns a
            // non-success status.
            return await WebResourceLoader.LoadResourceFromInternet(link);
        }

        string LoadJsonHtml()
        {
            JObject jsonAsObject = JObject.Parse(CustomStreamReader.ReadLocalRessource("html_dump","json"));
            // Null when the dump has no entry for this link, which is the condition GotJsonHtml
            // checks.
            string html = (string)jsonAsObject[this.poi.link];

            return html;
        }

        public bool GotJsonHtml() {
            JObject jsonAsObject = JObject.Parse(CustomStreamReader.ReadLocalRessource("html_dump", "json"));
            string html = (string)jsonAsObject[this.poi.link];

            return html != null;
        }

        static string LoadCSS() {
            return CustomStreamReader.ReadLocalRessource("page_css", "css");
        }

        public HtmlWebViewSource LoadWebSource() {
            return GetLocalWebSource(LoadJsonHtml(), this.poi);
        }

        public static HtmlWebViewSource GetLocalWebSource(string html, IPointOfInterest poi = null)
        {
                var jqueryScript = "<script src=\"script/jquery.js\"></script>";
                //remove scripts which are only needed for standard mode
                html = Regex.Replace(html, "<script type=\"text/javascript\" src=\"https://www.route-guide.example/wp-content/cache/minify/[a-z0-9A-Z]*.js\"></script>", "");

                var scriptString = "";
                if (poi != null)
                {
                    //add app specific scripts
                    foreach (string script in poi.JsScripts)
                    {
                        scriptString = scriptString + "<script src=\"script/" + script + ".js\"></script>";
                    }
                }
            
                var cssScript = "<link rel=\"stylesheet\" href=\"css/page_css.css\">";
                // The scripts and stylesheet come before the page HTML and the per-type scripts
                // after it; with a null poi none of the per-type scripts are added.
                var combinedString = jqueryScript + cssScript + html + scriptString;
            
                // The relative script/ and css/ paths resolve against the base URL supplied by the
                // platform storage dependency.
                var localWebSource = new HtmlWebViewSource
                {
                    Html = combinedString,
					BaseUrl = DependencyService.Get<IStorageDependency>().GetBaseUrl()
                };

            return localWebSource;
        }

        public async Task StorePOIHtml()
        {
            await POIDatabaseManager.Instance.UpdatePointOfInterestWithHtml(this.poi);
        }

    }
}
