// Stand-in of Xamarin.Forms.Platform.Android and Xamarin.Forms.Maps.Android (not served here).
// Forms.Init hands Device the Android platform and registers the renderers and dependencies that the
// assemblies export; the platform creates the registered renderer of each shown element and hands it the
// element (OnElementChanged, then OnElementPropertyChanged on each change).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        class AndroidPlatformServices : IPlatformServices
        {
            readonly Context context;
            readonly SynchronizationContext mainThread;

            public AndroidPlatformServices(Context context, SynchronizationContext mainThread)
            {
                this.context = context;
                this.mainThread = mainThread;
            }

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action)
            {
                if (mainThread == null)
                {
                    // With no synchronization context the action runs at once; real Xamarin.Forms
                    // always posts it to the Android main looper.
                    action();
                    return;
                }
                mainThread.Post(_ => action(), null);
            }

            public void OpenUriAction(Uri uri)
            {
                context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.OriginalString)));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType)
            {
                // Named sizes are fixed numbers here; real Xamarin.Forms takes them from the
                // device's text appearance settings.
                return size == NamedSize.Micro ? 10 : size == NamedSize.Medium ? 18 : size == NamedSize.Large ? 22 : 14;
            }
        }

        internal static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity, SynchronizationContext.Current);
            // Only the web view renderer is built in here, besides exported renderers; the real
            // Forms.Init registers renderers for all built-in elements, so labels, buttons and
            // others get none here.
            Platform.Android.Platform.Register(typeof(WebView), typeof(WebViewRenderer));
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Append(activity.GetType().Assembly).Distinct().ToList();
            foreach (var attribute in assemblies.SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()))
            {
                Platform.Android.Platform.Register(attribute.ElementType, attribute.RendererType);
            }
            DependencyService.Initialize(assemblies);
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Forms.Platform.Android.Platform.Register(typeof(Forms.Maps.Map), typeof(Forms.Maps.Android.MapRenderer));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public TElement OldElement { get; }
        public TElement NewElement { get; }

        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; private set; }

        protected ViewRenderer(Context context) : base(context)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.Button(Context));
            }
            // The text is copied only when the element is set; the real button renderer also
            // follows later changes to the text and other properties.
            Control.Text = e.NewElement?.Text;
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer() : this(Forms.Context)
        {
        }

        public SearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            if (Control == null)
            {
                // Nothing is copied to the SearchView and no query events are wired, unlike the
                // real renderer.
                SetNativeControl(new global::Android.Widget.SearchView(Context));
            }
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public const string AssetBaseUrl = "file:///android_asset/";

        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null)
            {
                var webView = new global::Android.Webkit.WebView(Context);
                webView.SetWebViewClient(new FormsWebViewClient(this));
                SetNativeControl(webView);
            }
            Load();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WebView.Source))
            {
                Load();
            }
        }

        void Load()
        {
            if (Element.Source is HtmlWebViewSource html)
            {
                Control.LoadDataWithBaseURL(html.BaseUrl ?? AssetBaseUrl, html.Html, "text/html", "UTF-8", null);
            }
            else if (Element.Source is UrlWebViewSource url)
            {
                Control.LoadUrl(url.Url);
            }
        }
    }

    // Tells the element when the web view navigates; the app's own page (at the asset base URL) is no navigation.
    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        readonly WebViewRenderer renderer;

        public FormsWebViewClient(WebViewRenderer renderer)
        {
            this.renderer = renderer;
        }

        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, global::Android.Webkit.IWebResourceRequest request)
        {
            return SendNavigating(request?.Url?.ToString());
        }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon)
        {
            if (url != WebViewRenderer.AssetBaseUrl && SendNavigating(url))
            {
                view.StopLoading();
            }
        }

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            if (renderer.Element == null || url == WebViewRenderer.AssetBaseUrl)
            {
                return;
            }
            renderer.Element.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
        }

        bool SendNavigating(string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            renderer.Element?.SendNavigating(args);
            return args.Cancel;
        }
    }

    // Shows the application's current page: creates the renderer registered for each of its elements.
    public class Platform
    {
        static readonly Dictionary<Type, Type> renderers = new Dictionary<Type, Type>();
        static readonly BindableProperty RendererProperty = new BindableProperty("Renderer");

        readonly Context context;
        readonly Application application;

        public Platform(Context context, Application application)
        {
            this.context = context;
            this.application = application;
        }

        public Page CurrentPage => application.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : application.MainPage;

        internal static void Register(Type elementType, Type rendererType)
        {
            renderers[elementType] = rendererType;
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return (IVisualElementRenderer)element.GetValue(RendererProperty);
        }

        // Creates the renderers that the shown elements lack; returns how many it made.
        public int Layout()
        {
            return CurrentPage == null ? 0 : Render(CurrentPage);
        }

        int Render(Element element)
        {
            var made = 0;
            if (element is VisualElement visual && GetRenderer(visual) == null && RendererTypeOf(element.GetType()) is Type rendererType)
            {
                var constructor = rendererType.GetConstructor(new[] { typeof(Context) });
                // Renderers appear only when Layout is called, as Program's Settle does; real
                // Xamarin.Forms creates them as pages are shown.
                var renderer = (IVisualElementRenderer)(constructor != null ? constructor.Invoke(new object[] { context }) : Activator.CreateInstance(rendererType));
                renderer.SetElement(visual);
                visual.SetValue(RendererProperty, renderer);
                made++;
            }
            return made + element.LogicalChildren.ToList().Sum(Render);
        }

        static Type RendererTypeOf(Type elementType)
        {
            for (var type = elementType; type != null; type = type.BaseType)
            {
                if (renderers.TryGetValue(type, out var rendererType))
                {
                    return rendererType;
                }
            }
            return null;
        }
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        const int ScreenWidth = 360;
        const int ScreenHeight = 640;

        public Platform Platform { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            Platform = new Platform(this, application);
            // The page is laid out once at a fixed 360 by 640; the real activity uses the device's
            // size and also sets the page as its content view.
            application.MainPage.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    // Once its map is ready and whenever the element moves to a region, the map's camera goes there.
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        protected GoogleMap NativeMap { get; private set; }

        public MapRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            if (Control == null)
            {
                // Unlike the real renderer, this one never calls GetMapAsync or handles pins, so
                // the map becomes ready only if a subclass asks for it.
                SetNativeControl(new MapView(Context));
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Map.LastMoveToRegion))
            {
                MoveToRegion();
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            NativeMap = googleMap;
            OnMapReady(googleMap);
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
            Device.BeginInvokeOnMainThread(MoveToRegion);
        }

        void MoveToRegion()
        {
            var region = Element.LastMoveToRegion;
            if (NativeMap != null && region != null)
            {
                NativeMap.MoveCamera(new LatLng(region.Center.Latitude, region.Center.Longitude));
            }
        }
    }
}
