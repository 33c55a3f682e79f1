/*
 * Specializes the POI selection list for news, showing three entries per page, with no filter
 * button and no search bar. Its footer adds an alert panel that groups POIs passing
 * POIConstrictionOnlyFilter by the route sections they are attached to. The sections are ordered
 * by name, and each entry is a button that opens that POI's detail. To build the panel,
 * GetAlertDict clears all filters on the shared dataSource, applies the construction filter, reads
 * the result and removes that filter again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// News selection.
    /// </summary>
    public class NewsSelection : POISelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewsSelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        public NewsSelection(MainCategory mainCategory) : base(mainCategory)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewsSelection"/> class.
        /// </summary>
        /// <param name="mainCategory">Main category.</param>
        /// <param name="dataSource">Data source.</param>
        public NewsSelection(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource) : base(mainCategory, dataSource)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewsSelection"/> class.
        /// </summary>
        public NewsSelection()
        {

        }

        protected override List<IFilter<IPointOfInterest>> GetPreFiltering()
        {
            var preFilters = new List<IFilter<IPointOfInterest>>();
            preFilters.Add(new POINewsOnlyFilter());
            return preFilters;
        }

        /// <summary>
        /// Keeps the base footer views and appends the alert panel after them, so the panel comes
        /// last.
        /// </summary>
        protected override List<View> GetFooterViews()
        {
            List<View> views = base.GetFooterViews();
            var alertDict = GetAlertDict();

            var alertView = GetAlertView(alertDict);
            views.Add(alertView);

            return views;
        }

        protected override int ItemsPerPage()
        {
            return 3;
        }

        /// <summary>
        /// Orders section ids by section display name, using the id itself when no section matches,
        /// and breaks ties between equal names by id. Example: ids "7"→"North" and "3"→"Alpha" come
        /// out as ["3","7"]. The callers pass Dictionary keys, which are unique, so the (name, id)
        /// tuples cannot collide in dict.Add.
        /// </summary>
        private List<string> GetSortedKeys(List<string> input)
        {
            SortedDictionary<(string, string), string> dict = new SortedDictionary<(string, string), string>();

            foreach (var key in input)
            {
                var section = ContentManager.Instance.Sections.Find(x => x.id == key);
                var sectionName = key;

                // Find returns null for an unknown id, so reading name throws; the catch keeps the
                // raw id as the name.
                try
                {
                    sectionName = section.name;
                }
                catch (Exception e)
                {

                }

                dict.Add((sectionName, key), key);
            }

            List<(string, string)> names = dict.Keys.ToList();
            names = names.OrderBy(o => o).ToList();

            List<string> output = new List<string>();

            foreach (var section in names)
            {
                output.Add(dict[section]);
            }
            return output;
        }

        /// <summary>
        /// Builds a title and a description, then, for each section in name order, a bold heading
        /// followed by one button per POI at that section.
        /// </summary>
        Frame GetAlertView(Dictionary<string, List<IPointOfInterest>> alertDict)
        {
            var margin = new Thickness(10, 0, 10, 0);

            var alertStack = new StackLayout
            {
                BackgroundColor = Styles.LightSandColor,
                Margin = margin,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var alertTitle = new Label
            {
                Text = Strings.CurrentAlert,
                TextColor = Styles.PrimaryColor,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
            };

            var alertDescription = new Label
            {
                Text = Strings.NewsSelectionAlertViewDescription,
                TextColor = Styles.DarkSandColor,
            };

            alertStack.Children.Add(alertTitle);
            alertStack.Children.Add(alertDescription);

            foreach (var key in GetSortedKeys(alertDict.Keys.ToList()))
            {
                var section = ContentManager.Instance.Sections.Find(x => x.id == key);
                var sectionName = key;

                // Same fallback as in GetSortedKeys: an id with no matching section is shown as
                // the id.
                try
                {
                    sectionName = section.name;
                }
                catch (Exception e)
                {

                }

                var sectionTitle = new Label
                {
                    Text = Strings.SectionShort + ": " + sectionName,
                    TextColor = Styles.DarkSandColor,
                    FontAttributes = FontAttributes.Bold
                };
                alertStack.Children.Add(sectionTitle);

                foreach (var poi in alertDict[key])
                {
                    var button = new LowerCaseButton
                    {
                        Text = alertStringFromPOI(poi),
                        TextColor = Styles.PrimaryColor,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                    };
                    // The lambda captures the foreach variable, which is a new variable on each
                    // iteration in C# 5 and later, so each button opens its own POI.
                    button.Clicked += (sender, e) => SegueToPOIDetail(poi);

                    alertStack.Children.Add(button);
                }
            }

            Frame alertFrame = new Frame
            {
                Margin = new Thickness(10, 10, 10, 0),
                CornerRadius = 5,
                Content = alertStack,
                HasShadow = false,
                BackgroundColor = Styles.LightSandColor,
            };
            return alertFrame;
        }

        string alertStringFromPOI(IPointOfInterest poi)
        {
            // Both dates use day.month.two-digit-year, giving text shaped like "dd.MM.yy -
            // dd.MM.yy: name".
            var start = string.Format("{0:dd.MM.yy}", poi.startDate);
            var end = string.Format("{0:dd.MM.yy}", poi.endDate);
            return start + " - " + end + ": " + poi.name;
        }

        /// <summary>
        /// Maps each section id in a POI's atSections to the POIs found there, so a POI attached to
        /// two sections appears under both.
        /// </summary>
        Dictionary<string, List<IPointOfInterest>> GetAlertDict()
        {
            var alertDict = new Dictionary<string, List<IPointOfInterest>>();

            // Every filter on dataSource is cleared here, and only the construction filter is
            // removed afterwards, so dataSource ends with no filters.
            dataSource.RemoveAllFilters();
            dataSource.AddFilter(new POIConstrictionOnlyFilter());

            foreach (var poi in dataSource.source)
            {
                foreach (var id in poi.atSections)
                {
                    var pois = new List<IPointOfInterest>();
                    // The first POI at an id stores a new list; later POIs append to that same
                    // stored list.
                    if (alertDict.Keys.Contains(id))
                    {
                        pois = alertDict[id];
                    }

                    pois.Add(poi);
                    alertDict[id] = pois;
                }
            }
            // Removal uses a fresh instance, so it relies on the repository matching filters by
            // something other than reference.
            dataSource.RemoveFilter(new POIConstrictionOnlyFilter());
            return alertDict;
        }

        protected override POISelectionListItemView GetListItemView(IPointOfInterest poi, MainCategory mainCategory, POISelection selection)
        {
            return new NewsSelectionListItemView(poi, mainCategory, this);
        }

        protected override System.Threading.Tasks.Task GetFilterSegue()
        {
            return new CustomNavigation(this).PushAsync(new FilterView<NewsSelection>(mainCategory, dataSource));
        }

        protected override bool ShowFilterButton()
        {
            return false;
        }

        protected override bool ShowSearchBar()
        {
            return false;
        }
    }
}
