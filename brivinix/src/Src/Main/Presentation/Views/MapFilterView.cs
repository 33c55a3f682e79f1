/*
 * Builds a map filter page with three pickers: route section, main category and sub-category. The
 * section and sub-category choices come from the POIs in the repository's groundSource. The
 * constructor order matters: both lists must be filled before GetPreviousValues maps the
 * repository's active filters to picker indices, and those indices must exist before SetupUI
 * builds the pickers. Each picker changes filters on the shared poiDataSource as soon as its
 * selection changes; index 0 is the "All" entry, so list positions are shifted by one. Apply
 * pushes a MapView on the same repositories and drops this page from the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.Views
{
    /// <summary>
    /// Map Filter View
    /// </summary>
    public class MapFilterView : ContentPage
    {
        /// <summary>
        /// Shared with the MapView this page leads to; the pickers change its filters directly, not
        /// a copy.
        /// </summary>
        DataRepository<IPointOfInterest> poiDataSource;
        DataRepository<Section> sectionDataSource;

        /// <summary>
        /// Distinct sub-category names and sections found in groundSource, sorted; a position here
        /// plus one is the matching picker index.
        /// </summary>
        List<string> subCategories = new List<string>();
        List<Section> routeSections = new List<Section>();

        /// <summary>
        /// Picker indices restored from active filters; 0 means "All", used when no matching filter
        /// is found.
        /// </summary>
        int categorySelction;
        int subCategorySelction;
        int sectionSelection;

        public MapFilterView(DataRepository<IPointOfInterest> poiDataSource, DataRepository<Section> sectionDataSource)
        {
            this.poiDataSource = poiDataSource;
            this.sectionDataSource = sectionDataSource;
            GetSubCategories();
            GetRouteSections();
            GetPreviousValues();
            SetupUI();
        }

        /// <summary>
        /// Collects every sub-category of every POI; the SortedSet drops duplicates and orders
        /// names with the default string comparer, e.g. {"b","a","b"} gives ["a","b"].
        /// </summary>
        private void GetSubCategories()
        {
            SortedSet<string> sortedSCs = new SortedSet<string>();

            foreach(var poi in poiDataSource.groundSource)
            {
                foreach(var subCategory in poi.subCategories)
                {
                    sortedSCs.Add(subCategory);
                }
            }

            foreach (var item in sortedSCs)
            {
                subCategories.Add(item);
            }
        }

        /// <summary>
        /// Resolves each section id a POI references against ContentManager's section list and
        /// skips ids with no match; the SortedSet relies on Section's ordering and keeps one of any
        /// sections that compare equal.
        /// </summary>
        private void GetRouteSections()
        {
            SortedSet<Section> sortedSections = new SortedSet<Section>();

            foreach (var poi in poiDataSource.groundSource)
            {
                foreach (var sectionId in poi.atSections)
                {
                    var section = ContentManager.Instance.Sections.Find(x => x.id == sectionId);
                    if (section != null)
                    {
                        sortedSections.Add(section);
                    }
                }
            }

            foreach (var item in sortedSections)
            {
                routeSections.Add(item);
            }
            routeSections.Sort();
        }

        /// <summary>
        /// Recognises each active filter's kind by comparing its hash code with that of a fresh
        /// filter of each type. This matches only if those filters' hash codes do not depend on
        /// their filter value.
        /// </summary>
        public void GetPreviousValues()
        {
            categorySelction = 0;
            sectionSelection = 0;
            subCategorySelction = 0;

            foreach (var filter in poiDataSource.filter)
            {
                if(filter.GetHashCode() == new POISubCategoryFilter("").GetHashCode())
                {
                    POISubCategoryFilter sCFilter = (POISubCategoryFilter)filter;
                    // IndexOf gives -1 for a name not in the list, so the +1 falls back to 0, the
                    // "All" entry.
                    subCategorySelction = subCategories.IndexOf(sCFilter.filterString) + 1;
                }
                else if(filter.GetHashCode() == new POIRouteSectionFilter("").GetHashCode())
                {
                    POIRouteSectionFilter routeSectionFilter = (POIRouteSectionFilter)filter;
                    // A probe Section carrying only the id is looked up, so a match depends on
                    // Section's equality covering the id; no match again yields 0.
                    Section routeSection = new Section { id = routeSectionFilter.filterString };
                    sectionSelection = routeSections.IndexOf(routeSection) + 1;
                }
                else if (filter.GetHashCode() == new POICategoryFilter(new MainCategory()).GetHashCode())
                {
                    POICategoryFilter catFilter = (POICategoryFilter)filter;
                    // Position among SINGLE-type main categories, the same order the category
                    // picker lists them, plus one.
                    categorySelction = MainCategoriesRepository.Instance.mainCategories.Where(x => x.Type == CategoryType.SINGLE).ToList().IndexOf(catFilter.category) + 1;
                }
            }
        }

        private void SetupUI()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var applyButton = new Button
            {
                BackgroundColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Text = Strings.Apply,
                TextColor = Color.White,
                Margin = new Thickness(0, 42, 0, 0),
            };
            // Apply only navigates; each filter was already applied to the repository when its
            // picker changed.
            applyButton.Clicked += (object sender, EventArgs args) => SegueToMap();

            var uiLayout = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Spacing = 10,
            };

            uiLayout.Children.Add(applyButton);
            uiLayout.Children.Add(RouteSectionFilterCell());
            uiLayout.Children.Add(CategoryFilterCell());
            uiLayout.Children.Add(SubCategoryFilterCell());

            Content = uiLayout;
        }

        public StackLayout CategoryFilterCell()
        {
            var cellLabel = new Label()
            {
                Text = Strings.MainCategory,
                TextColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var picker = new Picker()
            {
                Title = Strings.MainCategory,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Entry 0 is "All"; the loop lists SINGLE-type categories after it, so picker index i
            // maps to list element i - 1.
            picker.Items.Add(Strings.All);

            foreach (var cat in MainCategoriesRepository.Instance.mainCategories.Where(x => x.Type == CategoryType.SINGLE))
            {
                picker.Items.Add(cat.name);
            }

            // Set before the handler is attached, so restoring the earlier choice does not add its
            // filter a second time.
            picker.SelectedIndex = categorySelction;

            picker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                if (picker.SelectedIndex == 0)
                {
                    // Removal passes a placeholder filter, as the other two pickers do; the
                    // repository decides which active filter it matches.
                    poiDataSource.RemoveFilter(new POICategoryFilter(new MainCategory()));
                    return;
                }

                // Example: SelectedIndex 2 picks the second SINGLE-type category.
                var mainCategory = MainCategoriesRepository.Instance.mainCategories.Where(x => x.Type == CategoryType.SINGLE).ToList()[picker.SelectedIndex - 1];
                poiDataSource.AddFilter(new POICategoryFilter(mainCategory));
            };

            var catLayout = new StackLayout();
            catLayout.Children.Add(cellLabel);
            catLayout.Children.Add(picker);

            return catLayout;
        }

        public StackLayout RouteSectionFilterCell()
        {
            var cellLabel = new Label()
            {
                Text = Strings.Section,
                TextColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var picker = new Picker()
            {
                Title = Strings.Section,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            picker.Items.Add(Strings.All);

            foreach (var section in routeSections)
            {
                picker.Items.Add(section.name + " - " + section.fullname);
            }

            picker.SelectedIndex = sectionSelection;

            picker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                if(picker.SelectedIndex == 0)
                {
                    poiDataSource.RemoveFilter(new POIRouteSectionFilter(""));
                    return;
                }

                // The section is found again by its displayed text, so two sections with the same
                // name and fullname resolve to the first one.
                var section = routeSections.Find(x => x.name + " - " + x.fullname == picker.SelectedItem.ToString());
                poiDataSource.AddFilter(new POIRouteSectionFilter(section.id));
            };
            var catLayout = new StackLayout();
            catLayout.Children.Add(cellLabel);
            catLayout.Children.Add(picker);

            return catLayout;
        }

        public StackLayout SubCategoryFilterCell()
        {
            var cellLabel = new Label()
            {
                Text = Strings.SubCategory,
                TextColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var picker = new Picker()
            {
                Title = Strings.SubCategory,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            picker.Items.Add(Strings.All);
            foreach (var subCategory in subCategories)
            {
                picker.Items.Add(subCategory);
            }

            picker.SelectedIndex = subCategorySelction;

            picker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                if (picker.SelectedIndex == 0)
                {
                    poiDataSource.RemoveFilter(new POISubCategoryFilter(""));
                    return;
                }
                // The picker text is the sub-category name itself, so it is used directly as the
                // filter string.
                poiDataSource.AddFilter(new POISubCategoryFilter(picker.SelectedItem.ToString()));
            };

            var catLayout = new StackLayout();
            catLayout.Children.Add(cellLabel);
            catLayout.Children.Add(picker);

            return catLayout;
        }

        /// <summary>
        /// The map is pushed first and this page is removed afterwards, so going back from the map
        /// skips the filter page.
        /// </summary>
        private async void SegueToMap()
        {
            await Navigation.PushAsync(new MapView(poiDataSource, sectionDataSource), true);
            Navigation.RemovePage(this);
        }
    }
}
