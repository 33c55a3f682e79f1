/*
 * Downloads a URL as text with a new HttpClient on each call, buffering at most 256000*100 =
 * 25,600,000 bytes of response. A failed request, a non-success status or a larger body returns an
 * empty string. A malformed or null URL still throws from the Uri constructor, which runs before
 * the try.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace brivinix.Main.Data
{
    public class WebResourceLoader
    {
        public static async Task<string> LoadResourceFromInternet(string urlString)
        {
            var httpClient = new HttpClient();
            httpClient.MaxResponseContentBufferSize = 256000*100;

            Uri uri = new Uri(urlString);

            try
            {
                var response = await httpClient.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    return content;
                }
                else {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
            }

            return "";
        }
    }
}
