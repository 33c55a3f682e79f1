// Stand-in of Xamarin.Forms (not served here): the web view element, its sources and its navigation events.
// The platform's renderer loads the source and reports navigation through SendNavigating / SendNavigated.
using System;

namespace Xamarin.Forms
{
    public abstract class WebViewSource
    {
    }

    public class HtmlWebViewSource : WebViewSource
    {
        /// <summary>
        /// Html and BaseUrl are plain properties here, so changing them raises no change notice,
        /// unlike Xamarin.Forms, where they are bindable.
        /// </summary>
        public string Html { get; set; }
        public string BaseUrl { get; set; }
    }

    public class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
    }

    public enum WebNavigationEvent { Back = 1, Forward = 2, NewPage = 3, Refresh = 4 }

    public enum WebNavigationResult { Success = 1, Cancel = 2, Timeout = 3, Failure = 4 }

    public class WebNavigationEventArgs : EventArgs
    {
        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }

        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
        {
            NavigationEvent = navigationEvent;
            Source = source;
            Url = url;
        }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public bool Cancel { get; set; }

        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
            : base(navigationEvent, source, url)
        {
        }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigationResult Result { get; }

        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result)
            : base(navigationEvent, source, url)
        {
            Result = result;
        }
    }

    public class WebView : View
    {
        public WebViewSource Source { get => Get<WebViewSource>(); set => Set(value); }

        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        public void SendNavigating(WebNavigatingEventArgs args)
        {
            Navigating?.Invoke(this, args);
        }

        public void SendNavigated(WebNavigatedEventArgs args)
        {
            Navigated?.Invoke(this, args);
        }
    }
}
