/*
 * Shows one point of interest as an HTML page in a web view, with a map of its location below when
 * it has coordinates. The constructor looks the item up again by id in the content manager and
 * shows a spinner. It then queues work on the main thread that builds the web view, either from
 * the item's stored HTML or from a short fallback message. When the web view reports a content
 * height, the height handler sizes the layout and, only if real HTML was loaded, adds the map.
 * Flags shared by the event handlers decide whether a navigation loads inside the view or opens
 * outside the app, and stop the final layout from running again once done.
 */
using System.ComponentModel;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Application = Xamarin.Forms.Application;

namespace brivinix.Src.Main.Presentation.Views
{
    public class DetailView : ContentPage
    {
        private static readonly string HOMEURL = "https://www.cycleroute.example";
        /// <summary>
        /// The entry found in the content manager's list by id, not necessarily the same instance
        /// the caller passed in.
        /// </summary>
        private IPointOfInterest poi;
        private HtmlManager manager;
        /// <summary>
        /// Set by the first Navigating event on non-Android platforms, so that every later
        /// navigation is treated as a link tap; cleared again when the iOS web view is rebuilt.
        /// </summary>
        private bool didLoad;
        /// <summary>
        /// Once true, further ContentHeight changes no longer run FinalUIUpdate.
        /// </summary>
        private bool didSetupMap;
        private HtmlWebViewSource source;
        private CustomWebView browser;
        private StackLayout innerStackLayout;
        private CustomMap map;
        private ScrollView scrollView;
        /// <summary>
        /// Starts true and is cleared only when the fallback message is used, which makes
        /// FinalUIUpdate stop before the map step.
        /// </summary>
        private bool gotHtml = true;

        public DetailView(IPointOfInterest poi)
        {
            this.poi = ContentManager.Instance.PointsOfInterest.Find(x => x.id == poi.id);
            this.manager = new HtmlManager(this.poi);
            didLoad = false;
            didSetupMap = false;
            // SetupUI shows a spinner right away; UpdateUI replaces it later, because its work is
            // queued on the main thread.
            SetupUI();
            UpdateUI();
        }

        private void SetupUI()
        {
            this.Title = poi.name;
            var stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator
                    {
                        Color = Styles.PrimaryColor,
                        IsRunning = true
                    }
                }
            };
            this.BackgroundColor = Color.White;
            Content = stackLayout;
        }

        private void UpdateUI()
        {
            // Handlers are attached before the view becomes page content, so the first Navigating
            // event of the page load is seen and sets didLoad.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (manager.GotJsonHtml())
                {
                    source = manager.LoadWebSource();
                }
                else
                {
                    // No stored HTML: show a heading with the no-page message instead, and
                    // remember that no real page was loaded.
                    source = HtmlManager.GetLocalWebSource(NoPageAndInternetAvailable());
                    gotHtml = false;
                }

                browser = new CustomWebView {Source = source};
                scrollView = new ScrollView();
                innerStackLayout = new StackLayout();
                browser.Navigating += BrowserNavigating;
                browser.Navigated += BrowserNavigated;
                browser.PropertyChanged += BrowserPropertyChanged;
                innerStackLayout.Children.Add(browser);
                scrollView.Content = innerStackLayout;
                // On iOS the web view is shown on its own for now, and FinalUIUpdate later moves a
                // fresh copy into the scroll view; other platforms use the scroll view from the
                // start.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Content = browser;
                }
                else
                {
                    Content = scrollView;
                }
            });
        }

        private void FinalUIUpdate(bool gotHtml)
        {
            // The item counts as located when latitude times longitude is nonzero, so a point at 0
            // on either axis gets no map: 48.1 × 11.6 gives a map, 0 × 11.6 does not.
            bool setupMap = poi.mapPositionPoint.Latitude * poi.mapPositionPoint.Longitude > 0 ||
                            poi.mapPositionPoint.Latitude * poi.mapPositionPoint.Longitude < 0;
            // The map is square, as tall as the main page is wide.
            var mapHeight = Application.Current.MainPage.Width;
            var originalHeight = browser.ContentHeight;
            // Example: content height 1200 and page width 400 make the stack 1600 tall with a map,
            // or 1200 without one.
            var innerStackLayoutHeight = setupMap ? browser.ContentHeight + mapHeight : browser.ContentHeight;
            innerStackLayout.HeightRequest = innerStackLayoutHeight;
            browser.HeightRequest = originalHeight;

            // Heights are set even for the fallback message, but didSetupMap stays false, so later
            // height changes run this method again.
            if (!gotHtml)
            {
                return;
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                iOSBrowserHack();
            }

            if (setupMap)
            {
                SetupMap(mapHeight);
            }
            // Set even when the item has no coordinates, so the height handler stops calling this
            // method either way.
            didSetupMap = true;
        }

        /// <summary>
        /// Swaps the web view for a new one with the same source and a fixed height equal to the
        /// measured content, then puts the scroll view in as page content. didLoad is reset so the
        /// new view's own load is not treated as a link tap. The browser field still refers to the
        /// old view.
        /// </summary>
        private void iOSBrowserHack()
        {
            didLoad = false;
            var iOSBrowser =
                new CustomWebView {Source = browser.Source, HeightRequest = browser.ContentHeight};
            iOSBrowser.Navigated += BrowserNavigated;
            iOSBrowser.Navigating += BrowserNavigating;
            iOSBrowser.PropertyChanged += BrowserPropertyChanged;
            innerStackLayout.Children.Remove(browser);
            innerStackLayout.Children.Add(iOSBrowser);
            scrollView.Content = innerStackLayout;
            Content = scrollView;
        }

        /// <summary>
        /// Adds the map below the web content, then the marker, then moves the map to the item.
        /// </summary>
        private void SetupMap(double mapHeight)
        {
            map = new CustomMap
            {
                   IsShowingUser = false,
                   HorizontalOptions = LayoutOptions.FillAndExpand,
                   HeightRequest = mapHeight
            };
            innerStackLayout.Children.Add(map);
            AddMarkerToMap();
            SetMapRegion();
        }

        private void AddMarkerToMap()
        {
            // The same place is added twice, once as a standard pin and once as a custom pin, both
            // labeled with the id and teaser.
            Pin pin = new Pin
            {
                Type = PinType.Place,
                Position = poi.mapPositionPoint,
                Label = poi.id,
                Address = poi.teaser
            };
            map.PinContainer.Add(pin);
            CustomPin customPin = new CustomPin
            {
                Type = PinType.Place,
                Position = poi.mapPositionPoint,
                Label = poi.id,
                Address = poi.teaser
            };
            map.CustomPins.Add(customPin);
        }

        private void SetMapRegion()
        {
            // Centers on the item with a 0.6-mile radius and stores that center on the map as
            // well.
            var mapSpan = MapSpan.FromCenterAndRadius(poi.mapPositionPoint, Distance.FromMiles(0.6));
            map.MoveToRegion(mapSpan);
            map.ProgrammaticalCenter = mapSpan.Center;
        }

        private string NoPageAndInternetAvailable()
        {
            return "<h2>" + Strings.NoPageAndInternetAvailable + "</h2>";
        }

        private void BrowserNavigating(object sender, WebNavigatingEventArgs ne)
        {
            // On Android every navigation is cancelled here, and opening the URL is left to
            // BrowserNavigated.
            if (Device.RuntimePlatform == Device.Android)
            {
                ne.Cancel = true;
                return;
            }

            // Elsewhere the first navigation is the page load itself and is allowed; each later
            // one is cancelled and its URL is opened outside the app.
            if (didLoad)
            {
                ne.Cancel = true;
                Device.OpenUri(new System.Uri(ne.Url));
            }
            else
            {
                didLoad = true;
            }
        }

        private void BrowserNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android every Navigated event opens its URL outside the app.
                Device.OpenUri(new System.Uri(e.Url));
            }
        }

        private void BrowserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ContentHeight values above -1 trigger the final layout, and only until
            // didSetupMap has been set.
            if (e.PropertyName == "ContentHeight" && browser.ContentHeight > -1 && !didSetupMap)
            {
                FinalUIUpdate(gotHtml);
            }
        }
    }
}
