// Stand-in of Google Play services' maps (Android.Gms.Maps) and of the Android maps utility's clustering
// (Com.Google.Maps.Android), not served here. GoogleMap keeps the markers, route lines and style it is
// given and raises its events when the camera moves or the phone taps; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Google.Maps.Android.Clustering;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public double Latitude { get; }
        public double Longitude { get; }

        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public class BitmapDescriptor
    {
        public int ResourceId { get; set; }
        public Bitmap Bitmap { get; set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId)
        {
            return new BitmapDescriptor { ResourceId = resourceId };
        }

        public static BitmapDescriptor FromBitmap(Bitmap image)
        {
            return new BitmapDescriptor { Bitmap = image };
        }
    }

    public class MarkerOptions
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetSnippet(string snippet)
        {
            Snippet = snippet;
            return this;
        }

        public MarkerOptions SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class Marker
    {
        public LatLng Position { get; internal set; }
        public string Title { get; internal set; }
        public string Snippet { get; internal set; }
        public BitmapDescriptor Icon { get; internal set; }
    }

    public class PolylineOptions
    {
        public List<LatLng> Points { get; } = new List<LatLng>();
        public int Color { get; private set; }

        public PolylineOptions Add(params LatLng[] points)
        {
            Points.AddRange(points);
            return this;
        }

        public PolylineOptions InvokeColor(int color)
        {
            Color = color;
            return this;
        }
    }

    public class Polyline
    {
        public List<LatLng> Points { get; internal set; }
        public int Color { get; internal set; }
    }

    public class MapStyleOptions
    {
        public string Json { get; }

        public MapStyleOptions(string json)
        {
            Json = json;
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class UiSettings
    {
        public bool MapToolbarEnabled { get; set; } = true;
    }

    public class GoogleMap
    {
        public const int MapTypeNormal = 1;

        public interface IInfoWindowAdapter
        {
            View GetInfoContents(Marker marker);
            View GetInfoWindow(Marker marker);
        }

        public interface IOnCameraIdleListener
        {
            void OnCameraIdle();
        }

        public class CameraChangeEventArgs : EventArgs
        {
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public Marker Marker { get; }

            public InfoWindowClickEventArgs(Marker marker)
            {
                Marker = marker;
            }
        }

        public class MapClickEventArgs : EventArgs
        {
        }

        public class CameraMoveStartedEventArgs : EventArgs
        {
        }

        public class GroundOverlayClickEventArgs : EventArgs
        {
        }

        IOnCameraIdleListener cameraIdleListener;
        IInfoWindowAdapter infoWindowAdapter;

        public int MapType { get; set; }
        public UiSettings UiSettings { get; } = new UiSettings();
        public MapStyleOptions Style { get; private set; }
        public List<Marker> Markers { get; } = new List<Marker>();
        public List<Polyline> Polylines { get; } = new List<Polyline>();

        public event EventHandler<CameraChangeEventArgs> CameraChange;
        public event EventHandler<CameraMoveStartedEventArgs> CameraMoveStarted;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<GroundOverlayClickEventArgs> GroundOverlayClick;

        public bool SetMapStyle(MapStyleOptions style)
        {
            Style = style;
            // The style is kept and true is always returned; Google Maps parses the JSON and
            // returns false when it cannot use it.
            return true;
        }

        public void SetOnCameraIdleListener(IOnCameraIdleListener listener)
        {
            cameraIdleListener = listener;
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
        {
            infoWindowAdapter = adapter;
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker { Position = options.Position, Title = options.Title, Snippet = options.Snippet, Icon = options.Icon };
            Markers.Add(marker);
            return marker;
        }

        internal void RemoveMarker(Marker marker)
        {
            Markers.Remove(marker);
        }

        public Polyline AddPolyline(PolylineOptions options)
        {
            var polyline = new Polyline { Points = options.Points.ToList(), Color = options.Color };
            Polylines.Add(polyline);
            return polyline;
        }

        // The camera moves to the target: the map tells its listeners, then comes to rest.
        public void MoveCamera(LatLng target)
        {
            // The events fire synchronously and the camera comes to rest at once; Google Maps
            // moves the camera and reports idle on later frames.
            CameraMoveStarted?.Invoke(this, new CameraMoveStartedEventArgs());
            CameraChange?.Invoke(this, new CameraChangeEventArgs());
            cameraIdleListener?.OnCameraIdle();
        }

        // The phone taps a marker: its info window opens, made by the adapter.
        public View ShowInfoWindow(Marker marker)
        {
            // With no adapter, or one giving null for both, this returns null, where Google Maps
            // draws its default window of title and snippet.
            return infoWindowAdapter?.GetInfoWindow(marker) ?? infoWindowAdapter?.GetInfoContents(marker);
        }

        // The phone taps the open info window of a marker.
        public void TapInfoWindow(Marker marker)
        {
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }
    }

    public class MapView : ViewGroup
    {
        public GoogleMap Map { get; } = new GoogleMap();

        public MapView(Context context) : base(context)
        {
        }

        // The map is ready once the UI thread is free again.
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => callback.OnMapReady(Map));
        }
    }
}

namespace Com.Google.Maps.Android.Clustering
{
    public interface IClusterItem
    {
        LatLng Position { get; }
        string Title { get; }
        string Snippet { get; }
    }

    public interface ICluster
    {
        LatLng Position { get; }
        int Size { get; }
    }

    // Groups the items that lie close together whenever the camera comes to rest, and has the renderer
    // show a marker for each group large enough to be a cluster, else one for each of its items.
    public class ClusterManager : GoogleMap.IOnCameraIdleListener
    {
        const double ClusterRadiusMeters = 300;

        class Cluster : ICluster
        {
            public List<IClusterItem> Items { get; } = new List<IClusterItem>();
            public LatLng Position => Items[0].Position;
            public int Size => Items.Count;
        }

        readonly GoogleMap map;
        readonly List<IClusterItem> items = new List<IClusterItem>();
        readonly List<Marker> markers = new List<Marker>();

        public View.DefaultClusterRenderer Renderer { get; set; }

        public ClusterManager(Context context, GoogleMap map)
        {
            this.map = map;
        }

        public void AddItem(IClusterItem item)
        {
            items.Add(item);
        }

        public void OnCameraIdle()
        {
            foreach (var marker in markers)
            {
                map.RemoveMarker(marker);
            }
            markers.Clear();
            var clusters = new List<Cluster>();
            foreach (var item in items)
            {
                // Each item joins the first group whose first item lies within 300 meters on the
                // ground. The library measures closeness on screen at the current zoom instead.
                var cluster = clusters.FirstOrDefault(c => Distance(c.Position, item.Position) < ClusterRadiusMeters);
                if (cluster == null)
                {
                    cluster = new Cluster();
                    clusters.Add(cluster);
                }
                cluster.Items.Add(item);
            }
            foreach (var cluster in clusters)
            {
                // Renderer must be set before the camera rests; the library's ClusterManager makes
                // a DefaultClusterRenderer of its own.
                markers.AddRange(Renderer.Render(map, cluster, cluster.Items));
            }
        }

        static double Distance(LatLng a, LatLng b)
        {
            var results = new float[1];
            global::Android.Locations.Location.DistanceBetween(a.Latitude, a.Longitude, b.Latitude, b.Longitude, results);
            return results[0];
        }
    }
}

namespace Com.Google.Maps.Android.Clustering.View
{
    public class DefaultClusterRenderer
    {
        const int MinClusterSize = 4;

        public DefaultClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager)
        {
        }

        internal IEnumerable<Marker> Render(GoogleMap map, ICluster cluster, List<IClusterItem> items)
        {
            if (cluster.Size >= MinClusterSize)
            {
                var options = new MarkerOptions().SetPosition(cluster.Position);
                OnBeforeClusterRendered(cluster, options);
                return new[] { map.AddMarker(options) };
            }
            return items.Select(item =>
            {
                var options = new MarkerOptions().SetPosition(item.Position).SetTitle(item.Title).SetSnippet(item.Snippet);
                OnBeforeClusterItemRendered((Java.Lang.Object)item, options);
                return map.AddMarker(options);
            }).ToList();
        }

        protected virtual void OnBeforeClusterItemRendered(Java.Lang.Object p0, MarkerOptions markerOptions)
        {
        }

        protected virtual void OnBeforeClusterRendered(ICluster p0, MarkerOptions markerOptions)
        {
        }
    }
}

namespace Com.Google.Maps.Android.UI
{
    public class IconGenerator
    {
        global::Android.Views.View contentView;

        public IconGenerator(Context context)
        {
        }

        public void SetContentView(global::Android.Views.View contentView)
        {
            this.contentView = contentView;
        }

        /// <summary>
        /// The background is ignored; the library draws it behind the content.
        /// </summary>
        public void SetBackground(Drawable background)
        {
        }

        // The icon "shows" the texts of the content view.
        public Bitmap MakeIcon()
        {
            return new Bitmap { Text = string.Join(" ", TextsOf(contentView)) };
        }

        static IEnumerable<string> TextsOf(global::Android.Views.View view)
        {
            if (view is TextView textView)
            {
                return new[] { textView.Text };
            }
            return view is ViewGroup group ? group.Children.SelectMany(TextsOf) : Enumerable.Empty<string>();
        }
    }
}
