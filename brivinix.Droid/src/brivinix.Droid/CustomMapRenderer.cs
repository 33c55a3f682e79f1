/*
 * Renders the shared CustomMap with Google Maps on Android and groups its pins into clusters. Once
 * an element is attached, the renderer requests the native map; OnMapReady then builds a
 * ClusterManager with the ClusterRenderer below, applies a style, hooks camera and click handlers
 * and draws stored route polylines. Pins become POIItem cluster items on the first camera change.
 * The renderer tags each marker's snippet "Marker" or "Cluster" so that this class, as info-window
 * adapter, shows a name card only for single markers. Clicking that card looks the point of
 * interest up by marker title and hands it to the map element.
 */
using System;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Widget;
using Android.Views;
using XamView = Xamarin.Forms.View;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using System.Collections.Generic;
using Com.Google.Maps.Android.Clustering;
using Com.Google.Maps.Android.Clustering.View;
using Com.Google.Maps.Android.UI;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;

//als CustomRenderer

[assembly: Xamarin.Forms.ExportRenderer(typeof(CustomMap), typeof(brivinix.Droid.CustomMapRenderer))]
namespace brivinix.Droid
{



    public class CustomMapRenderer : MapRenderer, GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// The element being rendered; it is set in OnElementChanged and read for its pins and to
        /// report info-window clicks.
        /// </summary>
        private CustomMap CustomMap;
        private MapView googleMapView;

        //The ClusterManager will use the POIItem as the cluster marker and run the cluster logic on it.
        private bool didSetupClusterManager;
       
        /// <summary>
        /// Created in OnMapReady, so it is null until the native map is ready; it also acts as the
        /// camera-idle listener.
        /// </summary>
        private ClusterManager clusterManager;
        private Dictionary<Marker, View> markerInfoViewMap;


        public CustomMapRenderer(Context context) : base(context)
        {
            didSetupClusterManager = false;
            this.markerInfoViewMap = new Dictionary<Marker, View>();
        }

        /// <summary>
        /// The native map is requested only when a new element is attached; GetMapAsync(this) leads
        /// to OnMapReady, where the rest of the setup happens.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                CustomMap = (CustomMap)e.NewElement;
                //google map control id
                Control.GetMapAsync(this);
            }
        }

        /// <summary>
        /// Each pin becomes a POIItem titled with the pin's Label; that title is later matched
        /// against point-of-interest ids in CreateMarkerInfoView and OnInfoWindowClick, so Label
        /// has to carry the id.
        /// </summary>
        private void SetupClusterManager(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            if (NativeMap != null && !didSetupClusterManager)
            {
                List<Pin> pins = CustomMap.PinContainer;
                //add clusters/POI
                foreach (var marker in pins)
                {
                    POIItem pointOfInterest = new POIItem(new LatLng(marker.Position.Latitude,marker.Position.Longitude));
                    pointOfInterest.Title = marker.Label;
                    clusterManager.AddItem(pointOfInterest);
                }
                didSetupClusterManager = true;
            }
        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);
            // The cluster manager and its renderer are created before the camera handler and
            // camera-idle listener are hooked below, since both call into it.
            this.clusterManager = new ClusterManager(
                Context, NativeMap);
            this.clusterManager.Renderer = new ClusterRenderer(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, NativeMap, this.clusterManager);

            //map setup
            this.NativeMap.MapType = GoogleMap.MapTypeNormal;


            // The style JSON is read from the local resource named gmaps_style with a json
            // extension.
            MapStyleOptions mso = new MapStyleOptions(CustomStreamReader.ReadLocalRessource("gmaps_style", "json"));
            this.NativeMap.SetMapStyle(mso);



            // Pins are added on the first camera change rather than here; the ClusterManager, set
            // below as camera-idle listener, clusters and draws them when the camera settles.
            this.NativeMap.CameraChange += SetupClusterManager;
            this.NativeMap.InfoWindowClick += OnInfoWindowClick;

            NativeMap.SetOnCameraIdleListener(clusterManager);
            NativeMap.SetInfoWindowAdapter(this);

            this.NativeMap.UiSettings.MapToolbarEnabled = false;
            SetupScrollPermission();
            DrawRoutes();
        }

        //Android ScrollPermission Fix -> parent kann nur touch an child weitergeben wenn erlaubt
        private void SetupScrollPermission()
        {
            // Clicks, camera moves and overlay clicks stop the ancestors from taking over the
            // touch so the map can pan inside a scrolling page; any camera change lets them
            // intercept again. CameraChange therefore has two handlers, this one and
            // SetupClusterManager.
            this.NativeMap.MapClick += (sender, e) =>
            {
                //Map soll scrollbar sein
                ParentRequestDisallowInterceptTouchEvent(true);
            };
            this.NativeMap.CameraMoveStarted += (sender, e) =>
                {
                    ParentRequestDisallowInterceptTouchEvent(true);
                };


            this.NativeMap.GroundOverlayClick += (sender, e) =>
            {
                ParentRequestDisallowInterceptTouchEvent(true);
            };
            this.NativeMap.CameraChange += (sender, e) =>
            {
                //Scrollen wird in Parent behandelt -> irgendein anderer button gilt als click
                ParentRequestDisallowInterceptTouchEvent(false);
            };
        }

        /// <summary>
        /// Despite its name, allow goes straight to RequestDisallowInterceptTouchEvent: true keeps
        /// the parent and grandparent from intercepting touches, false lets them do so again. Each
        /// level is told only if it exists.
        /// </summary>
        private void ParentRequestDisallowInterceptTouchEvent(bool allow)
        {
            if (this.Parent != null)
            {
                this.Parent.RequestDisallowInterceptTouchEvent(allow);
            }
            if (this.Parent?.Parent != null)
            {
                this.Parent.Parent.RequestDisallowInterceptTouchEvent(allow);
            }
        }

        /// <summary>
        /// Adds the repository's PolyLinesHigh options once, when the map is ready; they are not
        /// redrawn afterwards.
        /// </summary>
        private void DrawRoutes()
        {
            foreach (var line in PolylineRepository.Instance.PolyLinesHigh)
            {
                
                NativeMap.AddPolyline(line);
            }
            
        }


        /// <summary>
        /// Google Maps consults this only when GetInfoWindow returns null, which it never does
        /// here.
        /// </summary>
        public View GetInfoContents(Marker marker)
        {
            return CreateMarkerInfoView(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, marker);
        }

        /// <summary>
        /// Returning a view here makes it replace the whole default info window, frame included.
        /// </summary>
        public View GetInfoWindow(Marker marker)
        {
            return CreateMarkerInfoView(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, marker);
        }

        private View CreateMarkerInfoView(Android.App.Activity context, Marker marker)
        {
            // Cluster markers carry the "Cluster" snippet and fall through to an empty layout
            // instead of a card.
            if (marker.Snippet == "Marker") // "Marker" = snippet set in cluster render for Marker view!
            {
                var innerLayout = new LinearLayout(context)
                {
                Orientation = Orientation.Vertical,
                LayoutParameters = new LinearLayout.LayoutParams(300, ViewGroup.LayoutParams.WrapContent, 1.0f)
                };
                innerLayout.SetBackgroundColor(Android.Graphics.Color.White);
                //create header line
                Color primColor = Android.Graphics.Color.Rgb((int)(Styles.PrimaryColor.R * 255), (int)(Styles.PrimaryColor.G * 255), (int)(Styles.PrimaryColor.B * 255));
                // primColor turns the 0–1 channels of Styles.PrimaryColor into 0–255 by
                // truncation, e.g. 0.5 becomes 127; the header is a 20-pixel band of that colour
                // above the name.
                LinearLayout headerline = new LinearLayout(context);
                var headerParams = new LinearLayout.LayoutParams(400, 20, 1.0f);
                headerline.SetBackgroundColor(primColor);
                headerline.LayoutParameters = headerParams;

                var label = new TextView(context);
                var cusomContentParams = new LinearLayout.LayoutParams(300, ViewGroup.LayoutParams.WrapContent, 1.0f);
                cusomContentParams.SetMargins(5, 5, 5, 5);

                label.LayoutParameters = new ViewGroup.LayoutParams(cusomContentParams);
                label.SetTextColor(primColor);
                label.SetBackgroundColor(Android.Graphics.Color.Transparent);
                // List.Find returns the first point of interest whose id equals the marker title,
                // or null when none matches.
                var thisPOI = ContentManager.Instance.PointsOfInterest.Find(x => x.id == marker.Title);
                label.Text = thisPOI.name;

                innerLayout.AddView(headerline);
                innerLayout.AddView(label);

                return innerLayout;
            }
            return new LinearLayout(context);
        }

        /// <summary>
        /// Looks the point of interest up the same way as the card and passes the match, or null
        /// when no id matches, to the map element.
        /// </summary>
        private void OnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            //ClickEvent for Details
            var thisPOI = ContentManager.Instance.PointsOfInterest.Find(x => x.id == e.Marker.Title);
            CustomMap.InfoWindowClicked(thisPOI);
        }
    }

    /// <summary>
    /// Cluster item wrapping one pin; it derives from Java.Lang.Object so the Java clustering
    /// library can hold it. Only Position and Title are set, and Snippet stays null.
    /// </summary>
    public class POIItem : Java.Lang.Object, IClusterItem
    {
        public LatLng Position { get; set; }
        public string Snippet { get; set; }
        public string Title { get; set; }

        public POIItem(LatLng pos)
        {
            Position = pos;
        }
    }


    // https://developers.google.com/maps/documentation/android-sdk/utility/marker-clustering
    //group markers together
    public class ClusterRenderer : DefaultClusterRenderer
    {

        // Icon for Clusters
        private IconGenerator iconGeneratorForMarkerGroup;
        private ImageView imageviewForMarkerGroup;
        /// <summary>
        /// Cluster icon layout built once by ClusterView; OnBeforeClusterRendered only changes
        /// ClusterLabel's text and renders this same layout into a bitmap again.
        /// </summary>
        private LinearLayout clusterLayout;
        private TextView ClusterLabel;


        private TextView MarkerMainLabel;
        private LinearLayout MarkerLayout;

        private Color primColor;

        /// <summary>
        /// primColor is computed before InitViewForMarkerGroup because ClusterView and
        /// CreateMarkerBitmap paint with it.
        /// </summary>
        public ClusterRenderer(Android.App.Activity context, GoogleMap map, ClusterManager clusterManager) : base(context, map, clusterManager)
        {
            primColor = Android.Graphics.Color.Rgb((int)(Styles.PrimaryColor.R * 255), (int)(Styles.PrimaryColor.G * 255), (int)(Styles.PrimaryColor.B * 255));
            this.InitViewForMarkerGroup(context);
        }

        // This method initialize a IconGenerator and a ImageView for drawing a marker with multiple image.
        private void InitViewForMarkerGroup(Android.App.Activity context)
        {
            iconGeneratorForMarkerGroup = new IconGenerator(context);
            iconGeneratorForMarkerGroup.SetContentView(ClusterView(context));
            // Set Background Color as Transparent, otherwise white box will be drawn around the BitMap which will cover the map.
            iconGeneratorForMarkerGroup.SetBackground(null);
        }

        //[0] -> Nahe Pois in diesem Cluster

        private LinearLayout ClusterView(Android.App.Activity context, string txt = "0")
        {
            // A 100×100 square in the primary colour holds a 90×90 white square with 5-pixel
            // margins, leaving a 5-pixel coloured frame around the count.
            var background = new LinearLayout(context);
            background.LayoutParameters = new LinearLayout.LayoutParams(100, 100, 1.0f);
            background.SetBackgroundColor(primColor);


            var layout = new LinearLayout(context);
            var layoutParams = new LinearLayout.LayoutParams(90, 90, 1.0f);
            layoutParams.SetMargins(5, 5, 5, 5);
            layout.SetBackgroundColor(Android.Graphics.Color.White);
            layout.LayoutParameters = layoutParams;

            ClusterLabel = new TextView(context);
            ClusterLabel.Text = txt;
            ClusterLabel.SetTextColor(primColor);
            ClusterLabel.SetBackgroundColor(Android.Graphics.Color.Transparent);
            ClusterLabel.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 1.0f);
            ClusterLabel.TextAlignment = TextAlignment.Center;
            ClusterLabel.Gravity = GravityFlags.Center;

            background.AddView(layout);
            layout.AddView(ClusterLabel);
            clusterLayout = background;
            // Building the cluster view also builds the single-marker layout and label as a side
            // effect.
            CreateMarkerBitmap(context);
            return background;
        }

        private void CreateMarkerBitmap(Android.App.Activity context)
        {
            LinearLayout background = new LinearLayout(context);
            background.Orientation = Orientation.Vertical;
            background.LayoutParameters = new LinearLayout.LayoutParams(300, ViewGroup.LayoutParams.WrapContent, 1.0f);
            background.SetBackgroundColor(Android.Graphics.Color.White);

            LinearLayout headerline = new LinearLayout(context);
            var headerParams = new LinearLayout.LayoutParams(300, 20, 1.0f);
            headerline.SetBackgroundColor(primColor);
            headerline.LayoutParameters = headerParams;

            MarkerMainLabel = new TextView(context);
            MarkerMainLabel.Text = "";
            MarkerMainLabel.SetTextColor(primColor);
            MarkerMainLabel.SetBackgroundColor(Android.Graphics.Color.Transparent);
            //single Pois
            var cusomContentParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1.0f);
            cusomContentParams.SetMargins(5, 5, 5, 5);
            MarkerMainLabel.LayoutParameters = new ViewGroup.LayoutParams(cusomContentParams);
            MarkerMainLabel.TextAlignment = TextAlignment.Center;

            background.AddView(headerline);
            background.AddView(MarkerMainLabel);
            MarkerLayout = background;
        }



        // This method is called right before the cluster item(marker) are about to be rendered.
        protected override void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions)
        {
            // Single markers use the fixed primarymarker drawable; the "Marker" snippet is what
            // CreateMarkerInfoView checks before building a card.
            MarkerMainLabel.Text = markerOptions.Title;
            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.primarymarker));
            markerOptions.SetSnippet("Marker");
        }

        // This method is called right before the cluster (group of markers) are about to be rendered.
        protected override void OnBeforeClusterRendered(Com.Google.Maps.Android.Clustering.ICluster cluster, MarkerOptions markerOptions)
        {
            // The count shown is the cluster size, e.g. 12 grouped pins give "12"; since one
            // shared layout is reused, the label is set and the bitmap made right away for each
            // cluster.
            string value = cluster.Size.ToString();
            ClusterLabel.Text = value;
            iconGeneratorForMarkerGroup.SetContentView(clusterLayout);
            // Make a BitMap.
            Bitmap icon = iconGeneratorForMarkerGroup.MakeIcon();
            markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(icon));
            markerOptions.SetSnippet("Cluster");
        }

        /// <summary>
        /// Renders a view into an ARGB_8888 bitmap of its current size, painting its background
        /// drawable or plain white first; the view has to be laid out already, since
        /// Bitmap.CreateBitmap rejects a zero width or height.
        /// </summary>
        public static Bitmap GetBitmapFromView(View view)
        {

            Bitmap returnedBitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(returnedBitmap);
            Drawable bgDrawable = view.Background;
            if (bgDrawable != null)
            {
                //has background drawable, then draw it on the canvas
                bgDrawable.Draw(canvas);
            }
            else
            {
                canvas.DrawColor(Color.White);
            }

            view.Draw(canvas);
            return returnedBitmap;
        }


    }
}
