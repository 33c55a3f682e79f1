/*
 * Hosts a CustomWebView on Android and keeps it on its own HTML content. The renderer sets up the
 * native WebView and attaches CustomWebViewClient. That client cancels any navigation except to
 * the BaseUrl of an HtmlWebViewSource and reports each cancelled one back to the element as a
 * failed navigation. After a page loads, it copies the native content height into the element
 * while the element's height is still negative.
 */
using brivinix.Droid;
using brivinix.Src.Main.Presentation.UIElements;
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Webkit;
using System.Runtime.Serialization.Json;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using WebView = Android.Webkit.WebView;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace brivinix.Droid
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }
        /// <summary>
        /// Runs on every property change of the element, so each change attaches a new client and
        /// applies every setting below again.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            Control.SetWebViewClient(new CustomWebViewClient(this, Element as CustomWebView));
            Control.Settings.DomStorageEnabled = true;
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.CacheMode = CacheModes.Default;
            Control.SetLayerType(LayerType.Hardware, null);
            Control.Settings.SetAppCacheEnabled(true);
            Control.Settings.SetAppCacheMaxSize(20 * 1024 * 1024); // 20MB
            Control.Settings.AllowFileAccess = true;
            Control.Settings.AllowContentAccess = true;
            Control.Settings.AllowUniversalAccessFromFileURLs = false;
            Control.Settings.AllowFileAccessFromFileURLs = false;
            Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
        }

    }
    public class CustomWebViewClient : FormsWebViewClient
    {
        CustomWebView webView;
        private WebView nativeWebView;
        public CustomWebViewClient(WebViewRenderer renderer, CustomWebView webView) : base(renderer)
        {
            this.webView = webView;

        }
        /// <summary>
        /// Returning true cancels the load. For example, if the source is an HtmlWebViewSource
        /// whose BaseUrl equals the requested URL, the base handling decides. Any other source or
        /// URL is cancelled, and Navigated fires with Back and Failure.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            if(!(webView.Source is HtmlWebViewSource && (webView.Source as HtmlWebViewSource).BaseUrl == request?.Url?.ToString()))
            {
                var args = new WebNavigatedEventArgs(WebNavigationEvent.Back, webView.Source,request?.Url?.ToString(), WebNavigationResult.Failure);
                webView.SendNavigated(args);
                return true;
            }
            return base.ShouldOverrideUrlLoading(view, request);
        }
        public override async void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            // A negative ContentHeight on the element means the height has not been read yet. The
            // loop waits ten times 100 ms, about one second, before the native height is copied.
            if (webView != null && webView.ContentHeight < 0)
            {
                for (int i = 10; i > 0; i--)
                {
                    await Task.Delay(100);
                }
                webView.ContentHeight = view.ContentHeight;
            }
        }
    }
}
