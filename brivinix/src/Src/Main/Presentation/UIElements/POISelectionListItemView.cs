/*
 * Builds a rounded grey card for one point of interest in a selection list, showing its
 * subcategories or main category, its distance, its name and its city. Tapping the card asks the
 * owning POISelection to open that point's detail. The constructor stores its three arguments and
 * then calls SetupSubviews, which reads them to fill the labels. A transparent button is layered
 * over the text stack inside an AbsoluteLayout, so a tap anywhere on the card reaches one handler.
 */
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.Views;
using System.Linq;
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.UIElements
{
    public class POISelectionListItemView : Frame
    {
        MainCategory mainCategory;
        IPointOfInterest poi;
        POISelection selection;

        public POISelectionListItemView(IPointOfInterest poi, MainCategory mainCategory, POISelection selection)
        {
            this.poi = poi;
            this.mainCategory = mainCategory;
            this.selection = selection;
            CornerRadius = 5;
            BackgroundColor = Color.FromHex("#F2F2F2");
            Margin = new Thickness(10, 0, 10, 0);
            VerticalOptions = LayoutOptions.StartAndExpand;
            HasShadow = false;

            // Must run after the fields are set, because SetupSubviews reads poi, mainCategory and
            // selection.
            SetupSubviews();
        }

        void SetupSubviews()
        {
            // Distance shows only when strictly between -1 and DistanceManager.MaxDistance. A
            // value of -1, or one equal to or above the maximum, leaves the label empty.
            var distanceLabelText = poi.currentDistance > -1 && poi.currentDistance < DistanceManager.MaxDistance ?
                DistanceManager.GetKmString(poi.currentDistance) :
                "";

            var accentColor = Styles.PrimaryColor;

            var categoryLabel = new Label()
            {
                TextColor = accentColor,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = GetSubCategorieLabelText(poi),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                MaxLines = 1
            };

            var distanceLabel = new Label()
            {
                TextColor = accentColor,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = distanceLabelText,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                MaxLines = 1
            };


            var nameLabel = new Label()
            {
                TextColor = accentColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = poi.name,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
                MaxLines = 2
            };

            var cityLabel = new Label()
            {
                TextColor = accentColor,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = GetCityLabelText(poi),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                MaxLines = 1,
                Margin = new Thickness(0, 0, 0, 5)
            };

            // A one-unit-high coloured AbsoluteLayout acts as a horizontal rule between the header
            // row and the name.
            var lineView = new AbsoluteLayout
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = accentColor,
                Margin = new Thickness(0, 0, 0, 0),
                Opacity = 0.8
            };

            var topLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,

                Children = {
                    categoryLabel,
                    distanceLabel
                }
            };

            var innerLayout = new StackLayout
            {
                Children = {
                    topLayout,
                    lineView,
                    nameLabel,
                    cityLabel
                }
            };

            // The button is added to the layout after the text stack, so it sits on top and
            // catches taps on the whole card.
            var itemButton = new Button { BackgroundColor = Color.Transparent };
            itemButton.Clicked += (sender, args) =>
            {
                selection.SegueToPOIDetail(poi);
            };
            // Proportional bounds (0,0,1,1) with All flags make the button fill the entire
            // AbsoluteLayout, matching the text stack below it.
            AbsoluteLayout.SetLayoutBounds(itemButton, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(itemButton, AbsoluteLayoutFlags.All);

            var stack = new StackLayout
            {
                Children = {
                    innerLayout
                }
            };
            AbsoluteLayout.SetLayoutBounds(stack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stack, AbsoluteLayoutFlags.All);

            var layout = new AbsoluteLayout();
            layout.Children.Add(stack);
            layout.Children.Add(itemButton);

            layout.VerticalOptions = LayoutOptions.StartAndExpand;

            Content = layout;
        }

        /// <summary>
        /// The header shows the joined subcategories. It falls back to the main category name when
        /// the joined text has no characters.
        /// </summary>
        protected virtual string GetSubCategorieLabelText(IPointOfInterest poi)
        {
            // The join yields no characters for an empty list or a single empty entry. Two
            // entries, for example, give "A, B".
            if (string.Join(", ", poi.subCategories).Any())
            {
                return string.Join(", ", poi.subCategories);
            }
            else
            {
                return mainCategory.name;
            }
        }

        /// <summary>
        /// The city is shown as given, with no formatting.
        /// </summary>
        protected virtual string GetCityLabelText(IPointOfInterest poi)
        {
            return poi.city;
        }
    }
}
