/*
 * Lists the points of interest of a category in pages, under a search bar and a filter button. The
 * category constructor builds the repository from the category and its subcategories and sets up
 * the page once. It then fetches the current position, computes distances and sets up again. The
 * other entry points take a ready repository. LoadSource reads the repository's filtered and
 * sorted list and cuts out the page that starts at sourceNumber. ForwardPagination appends that
 * page and a footer, then moves the window forward. Subclasses can change page size, title,
 * sorting, pre-filters, row views, footer, visible controls and the filter page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.Views
{
    public class POISelection : ContentPage
    {
        protected MainCategory mainCategory;
        private string title;
        /// <summary>
        /// Only the slice for the next page to show, not the whole filtered list.
        /// </summary>
        private List<IPointOfInterest> source;
        /// <summary>
        /// Index of the first item of the next page to show; it advances by itemsPerPage after a
        /// page is appended.
        /// </summary>
        private int sourceNumber;
        private int itemsPerPage;
        /// <summary>
        /// Size of the whole filtered list, used to decide whether more pages remain.
        /// </summary>
        private int sourceSize;
        private StackLayout stackLayout;
        private bool gotEntries;
        protected DataRepository<IPointOfInterest> dataSource;
        private Button filterButton;
        private List<MainCategory> mainCategories;

        /// <summary>
        /// SharedSetup has to run before GetPositionBeforeUISetup, because that method disables the
        /// filter button that UISetup creates. The position call is not awaited: after it returns,
        /// distances are computed and the whole page is set up again on the main thread.
        /// </summary>
        public POISelection(MainCategory mainCategory)
        {  
            this.mainCategory = mainCategory;
            Title = mainCategory.name;
            InitialLoadSource();
            SharedSetup();
            GetPositionBeforeUISetup();
        }

        /// <summary>
        /// Uses the given repository as it is, without a location lookup or distance preload.
        /// </summary>
        public POISelection(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource)
        {
            this.mainCategory = mainCategory;
            this.dataSource = dataSource;
            SharedSetup();
        }

        protected virtual string GetTitle()
        {
            return mainCategory.name;
        }

        /// <summary>
        /// Nothing is built here; GenericInitialize supplies the category and repository and builds
        /// the page.
        /// </summary>
        public POISelection()
        {
        }


        public void GenericInitialize(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource)
        {
            this.mainCategory = mainCategory;
            Title = mainCategory.name;
            this.dataSource = dataSource;
            SharedSetup();
        }

        /// <summary>
        /// Resets the window to the first item, loads the first slice and rebuilds the whole page
        /// content, so each call replaces what was shown before.
        /// </summary>
        private void SharedSetup()
        {
            sourceNumber = 0;
            itemsPerPage = ItemsPerPage();
            LoadSource();
            UISetup();
        }

        protected virtual int ItemsPerPage()
        {
            return 10;
        }

        /// <summary>
        /// Adds a search filter to the repository, clears the list and shows it again from the
        /// first page.
        /// </summary>
        private void ApplySearchbarFilter(string searchString)
        {
            var searchBarFilter = new POISearchBarFilter(searchString);
            dataSource.AddFilter(searchBarFilter);
            stackLayout.Children.Clear();
            sourceNumber = 0;
            LoadSource();
            ForwardPagination();
        }

        private void RemoveSearchbarFilter()
        {
            // Passes a new filter with an empty search string to RemoveFilter, then rebuilds the
            // list from the first page.
            var searchBarFilter = new POISearchBarFilter("");
            dataSource.RemoveFilter(searchBarFilter);
            stackLayout.Children.Clear();
            sourceNumber = 0;
            LoadSource();
            ForwardPagination();
        }

        private async Task GetPositionBeforeUISetup()
        {
            // The filter button stays disabled while the position is being fetched.
            filterButton.IsEnabled = false;
            await LocationManager.GetAndStoreCurrentPosition();
            filterButton.IsEnabled = true;
            PreLoadDistances();
            Device.BeginInvokeOnMainThread(() => { SharedSetup(); });
        }

        private void InitialLoadSource()
        {
            // For a SINGLE category its own items form the base list; otherwise the base starts
            // empty and only subcategory items are added.
            var list = mainCategory.Type == CategoryType.SINGLE
                ? ListTools<IPointOfInterest>.EnumerableToList(ContentManager.Instance.GetPointsOfInterestGroup(mainCategory.id))
                : new List<IPointOfInterest>();
            dataSource = new DataRepository<IPointOfInterest>(list);
            foreach (MainCategory subCategory in mainCategory.subCategories)
            {
                var contentList =
                    ListTools<IPointOfInterest>.EnumerableToList(ContentManager.Instance.GetPointsOfInterestGroup(subCategory.id));
                // Items whose id is already in the repository are dropped, so an item that belongs
                // to several subcategories appears once.
                contentList = GetUniqueList(contentList);
                dataSource.GroundSourceAddRange(contentList);
            }

            dataSource.SetSorting(GetStandardSorting());
        }

        /// <summary>
        /// Checks only against the repository's existing base list, not against items earlier in
        /// the same input list, so repeats within one input list are both kept.
        /// </summary>
        private List<IPointOfInterest> GetUniqueList(List<IPointOfInterest> inputList)
        {
            var uniqueList = new List<IPointOfInterest>();
            foreach (var poi in inputList)
            {
                var list = dataSource.groundSource.Where(x => x.id == poi.id).ToList();
                if (list == null || list.Count == 0)
                {
                    uniqueList.Add(poi);
                }
            }

            return uniqueList;
        }

        protected virtual List<IFilter<IPointOfInterest>> GetPreFiltering()
        {
            return new List<IFilter<IPointOfInterest>>();
        }

        protected virtual ISorting<IPointOfInterest> GetStandardSorting()
        {
            return new POIAlphabeticalSorting();
        }

        /// <summary>
        /// Runs at the start of every LoadSource and adds each pre-filter to the repository on each
        /// call.
        /// </summary>
        private void applyPreFiltering()
        {
            foreach (var filter in GetPreFiltering())
            {
                dataSource.AddFilter(filter);
            }
        }

        private void LoadSource()
        {
            applyPreFiltering();
            source = dataSource.source;
            sourceSize = source.Count;
            gotEntries = source.Count > 0;
            // Example with 23 items and 10 per page: sourceNumber 0 takes items 0–9, 10 takes
            // 10–19, and 20 takes min(3, 10) = 3 items, 20–22.
            var pseudoListSize = Math.Max(sourceSize - sourceNumber, 0);
            source = source.GetRange(sourceNumber, Math.Min(pseudoListSize, itemsPerPage));
        }

        private void UISetup()
        {
            this.Title = this.GetTitle();
            var searchBar = new SearchBar();
            // A search runs only on the search command, not on each keystroke; clearing the text
            // to empty removes the filter and reloads.
            searchBar = new SearchBar
            {
                Placeholder = "Suche nach einem Begriff",
                BackgroundColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                SearchCommand = new Command(() => { ApplySearchbarFilter(searchBar.Text); })
            };
            searchBar.TextChanged += (sender, e) =>
            {
                if (searchBar.Text.Length == 0)
                {
                    RemoveSearchbarFilter();
                }
            };
            this.filterButton = new Button
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Text = dataSource != null && dataSource.filter.Count > 0
                    ? Strings.Filter + " (" + dataSource.source.Count + " von " + dataSource.groundSource.Count + ")"
                    : Strings.Filter + " (" + dataSource.groundSource.Count + ")",
                TextColor = Color.White,
                FontSize = Styles.FilterButtonSize
            };
            this.filterButton.Clicked += async (sender, args) => { SegueToFilter(); };

            var stackLayoutTopPart = new StackLayout
            {
                BackgroundColor = Styles.PrimaryColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            if (ShowSearchBar())
            {
                stackLayoutTopPart.Children.Add(searchBar);
            }
            if (ShowFilterButton())
            {
                stackLayoutTopPart.Children.Add(filterButton);
            }

            stackLayout = new StackLayout();
            // Fills the first page into the list before the list is wrapped in the scroll view.
            ForwardPagination();
            var scrollView = new ScrollView() {VerticalOptions = LayoutOptions.StartAndExpand,
                Content = stackLayout
            };
            var stackLayoutOuter = new StackLayout();
            stackLayoutOuter.Children.Add(stackLayoutTopPart);
            stackLayoutOuter.Children.Add(scrollView);
            Content = stackLayoutOuter;
        }

        protected virtual bool ShowFilterButton()
        {
            return true;
        }

        protected virtual bool ShowSearchBar()
        {
            return true;
        }

        public async void SegueToPOIDetail(IPointOfInterest poi)
        {
            await new CustomNavigation(this).PushAsync(new DetailView(poi), false);
        }

        private void ForwardPagination()
        {
            // Once the list holds more children than one page, the last child is the previous
            // footer, which is removed before new rows are added: after the first page, 10 rows
            // plus a footer make 11.
            if (stackLayout.Children.Count > ItemsPerPage())
            {
                stackLayout.Children.Remove(stackLayout.Children.Last());
            }

            // With an empty filtered list, a single no-entries button is shown instead of rows and
            // footer.
            if (!gotEntries)
            {
                Button button = new Button
                {
                    Text = Strings.NoEntries,
                    BackgroundColor = Color.Transparent,
                    TextColor = Styles.PrimaryColor
                };
                stackLayout.Children.Add(button);
                return;
            }

            UpdateCells();
            var footer = new StackLayout();
            foreach (var view in GetFooterViews())
            {
                footer.Children.Add(view);
            }

            stackLayout.Children.Add(footer);
            // Moves ahead only if another page remains: with 23 items, 0 moves to 10 and 10 moves
            // to 20, but 20 stays, since 23 is not above 30.
            if (sourceSize > sourceNumber + itemsPerPage)
            {
                sourceNumber += itemsPerPage;
                LoadSource();
            }
        }

        protected virtual List<View> GetFooterViews()
        {
            List<View> viewList= new List<View>();
            // Uses the same test that advances the window, checked before the advance, so the more
            // button appears only while more items remain.
            if (sourceSize > sourceNumber + itemsPerPage)
            {
                Button moreButton = new Button
                {
                    Text = Strings.ShowMore,
                    BackgroundColor = Color.Transparent,
                    TextColor = Styles.PrimaryColor,
                    FontAttributes = FontAttributes.Bold
                };
                // Each tap appends the next page, which was already loaded by the previous
                // ForwardPagination.
                moreButton.Clicked += (sender, args) => { ForwardPagination(); };
                viewList.Add(moreButton);
            }

            return viewList;
        }

        private void UpdateCells()
        {
            foreach (IPointOfInterest poi in source)
            {
                // Every row gets this page, which it can use for navigation such as
                // SegueToPOIDetail.
                stackLayout.Children.Add(GetListItemView(poi, mainCategory, this));
            }
        }

        protected virtual POISelectionListItemView GetListItemView(IPointOfInterest poi, MainCategory mainCategory,
            POISelection selection)
        {
            return new POISelectionListItemView(poi, mainCategory, this);
        }

        private async void SegueToFilter()
        {
            // The search filter is cleared first, so the filter page gets the repository without
            // it; this page is then removed from the stack after the push.
            RemoveSearchbarFilter();
            await GetFilterSegue();
            Navigation.RemovePage(this);
        }

        protected virtual Task GetFilterSegue()
        {
            // Hands the same repository instance to the filter page.
            return new CustomNavigation(this).PushAsync(new FilterView<POISelection>(mainCategory, dataSource), false);
        }

        private void PreLoadDistances()
        {
            // Covers every item in the unfiltered base list. Each distance is first set to -1 and
            // then replaced with the distance from the last stored position.
            foreach (var poi in dataSource.groundSource)
            {
                poi.currentDistance = -1;
                poi.currentDistance = LocationManager.Instance.CheckDistanceToLastPosition(poi);
            }
        }
    }
}
