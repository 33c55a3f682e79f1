/*
 * Shows the bundled imprint HTML in a WebView page and sends link navigation out to the system
 * browser. The didLoad flag lets the first Navigating event, the initial load of the local page,
 * go through, and cancels every later one, opening its URL externally instead.
 */
using System;
using Xamarin.Forms;
using brivinix.Main.Business;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// Imprint View
    /// </summary>
    public class ImprintView : ContentPage
    {
        bool didLoad = false;

        public ImprintView()
        {
            SetupUI();
        }

        void SetupUI()
        {
            Title = Strings.Imprint;
            var browser = new WebView
            {
                Source = HtmlManager.GetLocalWebSource(LoadHtml()),
                Margin = new Thickness(10,0,10,0)
            };

            browser.Navigating += (s, e) =>
            {
                if(didLoad)
                {
                    e.Cancel = true;
                    Device.OpenUri(new Uri(e.Url));
                } else
                {
                    didLoad = true;
                }
            };

            // Only on Android, the imprint HTML is set as the source again after each finished
            // navigation.
            browser.Navigated += (object sender, WebNavigatedEventArgs e) =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    browser.Source = HtmlManager.GetLocalWebSource(LoadHtml());
                }
            };

            Content = browser;
        }

        string LoadHtml()
        {
            return CustomStreamReader.ReadLocalRessource("imprint", "html");
        }
    }
}
