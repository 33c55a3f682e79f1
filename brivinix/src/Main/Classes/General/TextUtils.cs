/*
 * Returns the third slash-separated segment of the input, such as the host part of a URL, or the
 * input itself when splitting fails.
 */
using System;

namespace Pellenia.Classes.General
{
    public class TextUtils
    {
        public TextUtils()
        {
        }

        public static string TruncatedHtml(string input)
        {
            try
            {
                return input.Split('/')[2];
            }
            catch (Exception)
            {
                return input;
            }
        }
    }
}
