/*
 * Web view with Url and ContentHeight properties whose setters store the value and raise a
 * property-changed notification. ContentHeight starts at -1 until something assigns it.
 */
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class CustomWebView : WebView
    {
        string url;
        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                OnPropertyChanged("Url");
            }
        }

        double contentHeight = -1;

        public double ContentHeight
        {
            get { return contentHeight; }
            set
            {
                contentHeight = value;
                OnPropertyChanged("ContentHeight");
            }
        }

        public CustomWebView()
        {
        }
    }
}
