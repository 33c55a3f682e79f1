// Stand-in of Mono.Android (not served here): views, widgets, graphics and the web view.
// Views hold what is set on them; nothing is measured or drawn. The web view keeps the page it
// loads and tells its client when the page has finished or a link is tapped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        public int ToArgb()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }
    }

    public class Paint
    {
    }

    public class Bitmap
    {
        public sealed class Config
        {
            public static readonly Config Argb8888 = new Config();
        }

        // The texts of the views drawn into the bitmap (nothing is really drawn).
        public string Text { get; internal set; } = "";

        /// <summary>
        /// The width, height and config are ignored and the bitmap returned holds no pixels, unlike
        /// Android, which allocates a bitmap of that size and format.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap();
        }
    }

    public class Canvas
    {
        readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// Nothing is filled here, unlike Android, where DrawColor fills the canvas's bitmap with
        /// the color.
        /// </summary>
        public void DrawColor(Color color)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public void Draw(Canvas canvas)
        {
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { Left = 3, CenterVertical = 16, Center = 17 }

    public enum TextAlignment { Inherit = 0, Center = 4, ViewStart = 5 }

    public enum LayerType { None = 0, Software = 1, Hardware = 2 }

    public interface IViewParent
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View
    {
        public Context Context { get; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Drawable Background { get; set; }
        public Color BackgroundColor { get; private set; }
        /// <summary>
        /// Width and Height can be set by any caller here, while in Android they are read-only and
        /// come from layout.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }

        public View(Context context)
        {
            Context = context;
        }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        /// <summary>
        /// The layer type is not kept here, unlike Android, which switches the view to that kind of
        /// layer.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        /// <summary>
        /// Nothing is rendered here, unlike Android, where Draw renders the view into the canvas.
        /// </summary>
        public void Draw(Canvas canvas)
        {
        }
    }

    public class ViewGroup : View, IViewParent
    {
        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public int Width { get; set; }
            public int Height { get; set; }

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// The margins are dropped here, unlike Android, which stores them for layout.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }

        public List<View> Children { get; } = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>
        /// No check is made for a child that already has a parent, and no layout is requested,
        /// unlike Android, which throws for such a child.
        /// </summary>
        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : MarginLayoutParams
        {
            /// <summary>
            /// The weight is dropped here, unlike Android, which keeps it to share spare space
            /// among children.
            /// </summary>
            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
            }
        }

        public Orientation Orientation { get; set; }

        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public string Text { get; set; }
        public GravityFlags Gravity { get; set; }
        public Color TextColor { get; private set; }

        public TextView(Context context) : base(context)
        {
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }
    }

    public class Button : TextView
    {
        public bool AllCaps { get; private set; } = true;

        public Button(Context context) : base(context)
        {
        }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Webkit
{
    public enum CacheModes { Default = -1, NoCache = 2 }

    public class WebSettings
    {
        public bool DomStorageEnabled { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public CacheModes CacheMode { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool AllowContentAccess { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }

        public void SetAppCacheEnabled(bool flag)
        {
        }

        public void SetAppCacheMaxSize(long appCacheMaxSize)
        {
        }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebView : Android.Views.ViewGroup
    {
        const int LineHeight = 20;

        class Request : IWebResourceRequest
        {
            public Android.Net.Uri Url { get; set; }
        }

        WebViewClient client = new WebViewClient();
        bool stopped;

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Data { get; private set; }

        // The height of the page's text, one line a paragraph.
        public int ContentHeight => LineHeight * Regex.Matches(Data ?? "", "<(p|h\\d|li|br|div)\\b").Count;

        public WebView(Context context) : base(context)
        {
        }

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
            Finish(baseUrl);
        }

        public void LoadUrl(string url)
        {
            stopped = false;
            client.OnPageStarted(this, url, null);
            if (!stopped)
            {
                Url = url;
                // No page is fetched here, unlike Android, so a loaded URL leaves Data empty and
                // ContentHeight at 0.
                Data = "";
                Finish(url);
            }
        }

        public void StopLoading()
        {
            stopped = true;
        }

        // The page finishes loading once the UI thread is free again.
        void Finish(string url)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                if (Url == url)
                {
                    client.OnPageFinished(this, url);
                }
            });
        }

        // The phone taps a link of the page: the client may take it, else the web view loads it.
        public bool TapLink(string url)
        {
            if (Data == null || !Data.Contains("href=\"" + url + "\""))
            {
                return false;
            }
            if (!client.ShouldOverrideUrlLoading(this, new Request { Url = Android.Net.Uri.Parse(url) }))
            {
                LoadUrl(url);
            }
            return true;
        }
    }
}
