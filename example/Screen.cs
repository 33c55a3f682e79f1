// What the phone's screen shows, as text: the page's title, then each element in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace brivinix.Phone
{
    public static class Screen
    {
        public static IEnumerable<string> Show(Page page)
        {
            // A backtick and what follows are cut from the type name, e.g. "ListPage`1" gives
            // "ListPage"; the title is added only when set.
            yield return "=== " + page.GetType().Name.Split('`')[0] + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title);
            foreach (var line in Lines(page, ""))
            {
                yield return line;
            }
        }

        static IEnumerable<string> Lines(Element element, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            foreach (var line in LinesOf(element))
            {
                yield return indent + line;
            }
            // Only a Frame indents its children, by two spaces, so a Label in a Frame in a Frame
            // gets four.
            var childIndent = element is Frame ? indent + "  " : indent;
            foreach (var child in element.LogicalChildren)
            {
                foreach (var line in Lines(child, childIndent))
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Unlisted kinds, and a Label or Button with empty text, give no line, so layouts show
        /// only through their children.
        /// </summary>
        static IEnumerable<string> LinesOf(Element element)
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    return new[] { label.Text };
                case Button button when !string.IsNullOrEmpty(button.Text):
                    return new[] { "[" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)") };
                case Picker picker:
                    // Every item is listed, with the selected one in parentheses: items a, b, c
                    // with SelectedIndex 1 give "a | (b) | c", and index -1 marks none.
                    return new[] { "Picker " + picker.Title + ": " + string.Join(" | ", picker.Items.Select((item, i) => i == picker.SelectedIndex ? "(" + item + ")" : item)) };
                case Slider slider:
                    return new[] { "Slider: " + slider.Value + " of " + slider.Maximum + (slider.IsEnabled ? "" : " (disabled)") };
                case SearchBar searchBar:
                    return new[] { "SearchBar: " + (string.IsNullOrEmpty(searchBar.Text) ? "(" + searchBar.Placeholder + ")" : searchBar.Text) };
                case Image image:
                    return new[] { "Image: " + (image.Source as FileImageSource)?.File };
                case ActivityIndicator indicator when indicator.IsRunning:
                    return new[] { "(loading…)" };
                case WebView webView:
                    return WebViewLines(WebViewOf(webView));
                case Xamarin.Forms.Maps.Map map:
                    return MapLines(MapOf(map));
                default:
                    return new string[0];
            }
        }

        public static Android.Webkit.WebView WebViewOf(WebView webView)
        {
            // This is null when the view has no renderer yet or the renderer is not a
            // WebViewRenderer, which WebViewLines shows as loading.
            return (Platform.GetRenderer(webView) as WebViewRenderer)?.Control;
        }

        public static GoogleMap MapOf(Xamarin.Forms.Maps.Map map)
        {
            return (Platform.GetRenderer(map) as Xamarin.Forms.Maps.Android.MapRenderer)?.Control?.Map;
        }

        static IEnumerable<string> WebViewLines(Android.Webkit.WebView webView)
        {
            if (webView?.Data == null)
            {
                yield return "WebView: (loading…)";
                yield break;
            }
            // Script and style elements go with their content first, so their code never shows as
            // text; Singleline lets one span several lines.
            var html = Regex.Replace(webView.Data, "<(script|style)\\b.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Splits at opening or closing p, heading, div, li, ul and tr tags and at br, one line
            // per block; tags such as b stay inside.
            var blocks = Regex.Split(html, "<(?:/?(?:p|h\\d|div|li|ul|tr)\\b[^>]*|br\\s*/?)>", RegexOptions.IgnoreCase);
            foreach (var block in blocks)
            {
                // Remaining tags become spaces, entities are decoded and whitespace is collapsed,
                // e.g. "<b>Fish &amp;  Chips</b>" gives "Fish & Chips".
                var text = Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(block, "<[^>]*>", " ")), "\\s+", " ").Trim();
                if (text.Length > 0)
                {
                    yield return "WebView: " + text;
                }
            }
            // Searched in the full data, so removed scripts still count; only double-quoted src or
            // href values are found.
            var resources = Regex.Matches(webView.Data, "<(?:script|link)\\b[^>]*(?:src|href)=\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
            if (resources.Count > 0)
            {
                yield return "WebView loads: " + string.Join(", ", resources);
            }
        }

        static IEnumerable<string> MapLines(GoogleMap map)
        {
            if (map == null)
            {
                yield return "Map: (loading…)";
                yield break;
            }
            if (map.Style != null)
            {
                // The style JSON must have an array at its root, else GetArrayLength throws; its
                // element count is shown as the number of rules.
                using (var style = JsonDocument.Parse(map.Style.Json))
                {
                    yield return "Map style: " + style.RootElement.GetArrayLength() + " rules";
                }
            }
            foreach (var line in map.Polylines)
            {
                // The mask drops the alpha byte, e.g. colour 0xFF3366CC prints as #3366CC.
                yield return string.Format("Map route line: {0} points, colour #{1:X6}", line.Points.Count, line.Color & 0xFFFFFF);
            }
            foreach (var marker in map.Markers)
            {
                // A marker with the snippet "Cluster" counts as a cluster, with its size read from
                // its icon's text; any other marker shows its title.
                yield return marker.Snippet == "Cluster"
                    ? "Map cluster: " + marker.Icon?.Bitmap?.Text + " places at " + Where(marker.Position)
                    : "Map marker: " + marker.Title + " at " + Where(marker.Position);
            }
        }

        static string Where(LatLng position)
        {
            // Invariant culture keeps the dot as decimal separator on any locale; values are
            // rounded to four places, e.g. 54.123456 gives 54.1235.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000},{1:0.0000}", position.Latitude, position.Longitude);
        }

        // The views of a native view, its texts in order.
        public static IEnumerable<string> TextsOf(Android.Views.View view)
        {
            if (view is Android.Widget.TextView textView)
            {
                return new[] { textView.Text };
            }
            // Recurses through view groups depth first; a view that is neither a TextView nor a
            // group adds nothing.
            return view is Android.Views.ViewGroup group ? group.Children.SelectMany(TextsOf) : new string[0];
        }
    }
}
