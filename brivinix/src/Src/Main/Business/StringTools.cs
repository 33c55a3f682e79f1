/*
 * Encodes the string to UTF-8 bytes and back, then decodes HTML character references, so "&amp;"
 * becomes "&"; null input throws.
 */
using System.Net;
using System.Text;
namespace brivinix.Src.Main.Business
{
    public class StringTools
    {
        public static string ConvertToUTF8(string unformattedString)
        {
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(unformattedString);
            return WebUtility.HtmlDecode(Encoding.UTF8.GetString(utf8Bytes, 0, utf8Bytes.Length));
        }

        public StringTools()
        {
        }
    }
}
