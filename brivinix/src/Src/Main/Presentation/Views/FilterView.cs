/*
 * A generic Xamarin.Forms page for choosing the sorting, route section, subcategory and maximum
 * distance of a shared point-of-interest repository, then opening a page of type T on that same
 * repository. The constructor first collects the distinct subcategories and sections from the
 * repository's groundSource, then reads the filters and sorting already on the repository to
 * preselect each control, and only then builds the UI; the preselected indices point into the
 * lists built first. Each control's change handler writes straight into the repository through
 * AddFilter, RemoveFilter or SetSorting, so a choice takes effect as soon as it is made; Apply
 * only navigates.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using brivinix.Main.Presentation.UIElements;

using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;

using brivinix.Main.Business;
using brivinix.Src.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Presentation.Views
{
	/// <summary>
	/// T must be a POISelection with a parameterless constructor so SegueToPOISelection can create
	/// it with new T() and hand it the category and repository.
	/// </summary>
	public class FilterView<T> : ContentPage where T : POISelection, new()
	{
		MainCategory mainCategory;
		DataRepository<IPointOfInterest> dataSource;
		List<string> subCategories;
		List<Section> routeSections;
		/// <summary>
		/// Upper bound of the distance slider; a slider value at or above it means no distance
		/// limit, not a real distance.
		/// </summary>
		double maxDistance;

		double sliderDistance;
		/// <summary>
		/// Picker indices to preselect. For the section and subcategory pickers, index 0 is the All
		/// entry, so a list position p is stored as p + 1.
		/// </summary>
		int sortSelection;
		int categorySelction;
		int sectionSelection;
		/// <summary>
		/// Starts at maxDistance (no limit) unless an existing location filter overrides it in
		/// GetPrevFilter.
		/// </summary>
		double distanceSelection;

		public FilterView(MainCategory mainCategory, DataRepository<IPointOfInterest> dataSource)
		{
			this.maxDistance = DistanceManager.MaxFilterDistance;
			this.subCategories = new List<string>();
			this.routeSections = new List<Section>();
			
			this.mainCategory = mainCategory;
			Title = mainCategory.name;
            this.dataSource = dataSource;

			// Order matters: GetPreviousValues turns stored filters into indices of subCategories
			// and routeSections, and SetupUI reads those indices.
			GetSubCategories();
			GetRouteSections();
			GetPreviousValues();
			SetupUI();
		}

		void SetupUI()
		{
			NavigationPage.SetHasNavigationBar(this, false);


			Button applyButton = new Button
			{
				BackgroundColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Text = Strings.Apply,
				TextColor = Color.White,
				Margin = new Thickness(0,42,0,0)
			};
			// Filters and sorting are already applied by the control handlers, so this button only
			// moves on to the result page.
			applyButton.Clicked += (sender, args) =>
			{
                SegueToPOISelection();
			};

			var layout = new StackLayout
			{
				Margin = new Thickness(20, 0, 20, 0),
				Spacing = 10
			};
			layout.Children.Add(applyButton);

			layout.Children.Add(SortingCell());
			layout.Children.Add(RouteSectionFilterCell());
			layout.Children.Add(SubCategoryFilterCell());
			layout.Children.Add(DistanceFilterCell());

			Content = layout;
		}


		public StackLayout RouteSectionFilterCell()
		{
			var label = new Label
			{
				Text = Strings.Section,
				TextColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			var picker = new Picker
			{
				Title = Strings.Section,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// All sits at index 0, so picker index i corresponds to routeSections[i - 1].
			picker.Items.Add(Strings.All);
			foreach (var section in routeSections)
			{
				picker.Items.Add(section.name + " - " + section.fullname);
			}
			picker.SelectedIndex = this.sectionSelection;
			picker.SelectedIndexChanged += (sender, args) =>
			{
				if (picker.SelectedIndex == 0)
				{
                    // Like GetPrevFilter, this treats every section filter as having the same hash
                    // code whatever its id, so the empty id here only names the kind of filter to
                    // remove.
                    dataSource.RemoveFilter(new POIRouteSectionFilter(""));
				}
				else
				{
					// The section is found again by its display text "name - fullname". If two
					// sections share that text, Find returns the first.
					Section selected = this.routeSections.Find(x => x.name + " - " + x.fullname == picker.SelectedItem.ToString());
                    dataSource.AddFilter(new POIRouteSectionFilter(selected.id));
				}
			};

			var stack = new StackLayout();

			stack.Children.Add(label);
			stack.Children.Add(picker);

			return stack;
		}

		public StackLayout SubCategoryFilterCell()
		{
			var label = new Label
			{
				Text = Strings.SubCategory,
				TextColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			var picker = new Picker
			{
				Title = Strings.SubCategory,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			picker.Items.Add(Strings.All);
			foreach (var sub in subCategories)
			{
				picker.Items.Add(sub);
			}
			// If the stored subcategory was not found, categorySelction is 0 and the picker shows
			// All.
			picker.SelectedIndex = this.categorySelction;
			picker.SelectedIndexChanged += (sender, args) =>
			{
				if (picker.SelectedIndex == 0)
				{
                    dataSource.RemoveFilter(new POISubCategoryFilter(""));
				}
				else
				{
                    // Picker items were added verbatim from subCategories, so the selected text is
                    // the subcategory string itself.
                    dataSource.AddFilter(new POISubCategoryFilter(picker.SelectedItem.ToString()));
				}
			};

			var stack = new StackLayout();

			stack.Children.Add(label);
			stack.Children.Add(picker);

			return stack;
		}

		public StackLayout DistanceFilterCell()
		{
			var label = new Label
			{
				Text = "Max. Distanz",
				TextColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			var currentDistanceLabel = new Label
			{
				Text = distanceSelection >= this.maxDistance? Strings.DistanceFilterMax : DistanceManager.GetKmString(distanceSelection),
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			var slider = new Slider
			{
				Maximum = this.maxDistance,
				Value = distanceSelection,
				IsEnabled = LocationManager.IsLocationAvailable()
			};

			slider.ValueChanged += (sender, args) =>
			{
				// For example, if the maximum were 10, moving to 7.5 adds a location filter of 7.5
				// and shows its km text. Moving to 10 removes the location filter and shows
				// DistanceFilterMax.
				if (slider.Value < this.maxDistance)
				{
                    dataSource.AddFilter(new POILocationFilter(slider.Value));
					currentDistanceLabel.Text = DistanceManager.GetKmString(slider.Value);
				}
				else
				{
                    dataSource.RemoveFilter(new POILocationFilter(0));
					currentDistanceLabel.Text = Strings.DistanceFilterMax;
				}
			};

			var stack = new StackLayout();
			stack.Children.Add(label);
			stack.Children.Add(slider);
			stack.Children.Add(currentDistanceLabel);

			return stack;
		}

        public StackLayout SortingCell()
		{
			var label = new Label
			{
				Text = "Sortierung",
				TextColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			var picker = new Picker
			{
				Title = "Sortierung",
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
            // Picker positions equal positions in this list; the handler below indexes the same
            // captured list.
            List<ISorting<IPointOfInterest>> sortings = AvailableSortings();
            foreach (var sorting in sortings) {
                picker.Items.Add(sorting.Name);
            }
            picker.SelectedIndex = this.sortSelection;
			picker.SelectedIndexChanged += (sender, args) =>
			{
                dataSource.SetSorting(sortings[picker.SelectedIndex]);
			};


			var stack = new StackLayout();
			stack.Children.Add(label);
			stack.Children.Add(picker);

			return stack;
		}

        /// <summary>
        /// The SortedSet removes duplicates and orders them with the default string comparer. For
        /// example, POIs with ["Café","Bar"] and ["Bar"] yield ["Bar","Café"].
        /// </summary>
        void GetSubCategories() {
            SortedSet<string> set = new SortedSet<string>();
            foreach (IPointOfInterest poi in dataSource.groundSource) {
                foreach (var subCategory in poi.subCategories) {
                    set.Add(subCategory);
                }
            }
            foreach (var element in set) {
                this.subCategories.Add(element);
            }
        }

        void GetRouteSections() {
            // Relies on Section's own ordering; sections that compare equal are kept once.
            SortedSet<Section> set = new SortedSet<Section>();
            foreach (IPointOfInterest poi in dataSource.groundSource) {
                foreach (var sectionId in poi.atSections) {
                    // Ids with no matching section in ContentManager are skipped.
                    Section section = ContentManager.Instance.Sections.Find(x => x.id == sectionId);
                    if (section != null) {
                        set.Add(section);
                    }
                }
            }
			foreach (var element in set) {
                this.routeSections.Add(element);
			}
            this.routeSections.Sort();
        }

        void GetPreviousValues() {
            this.distanceSelection = maxDistance;
            this.categorySelction = 0;
            this.sectionSelection = 0;
            this.sortSelection = 0;

            // Existing repository state overrides the defaults set above.
            GetPrevFilter();
            GetPrevSorting();
        }


        void GetPrevFilter() {
            foreach (IFilter<IPointOfInterest> filter in dataSource.filter) {
                // Filter kind is recognised by comparing hash codes with a freshly made filter of
                // each kind, and the filter is then cast to that kind.
                if (filter.GetHashCode() == new POILocationFilter(0).GetHashCode()) {
                    POILocationFilter locFilter = (POILocationFilter)filter;
                    this.distanceSelection = locFilter.maxDistance;
                } else if (filter.GetHashCode() == new POISubCategoryFilter("").GetHashCode()) {
                    POISubCategoryFilter subFilter = (POISubCategoryFilter)filter;
                    // IndexOf returns -1 for a subcategory no longer present, which becomes 0, the
                    // All entry.
                    this.categorySelction = this.subCategories.IndexOf(subFilter.filterString) + 1;
                } else if (filter.GetHashCode() == new POIRouteSectionFilter("").GetHashCode()) {
                    POIRouteSectionFilter sectionFilter = (POIRouteSectionFilter)filter;
                    // Only the id is set on this probe Section. List.IndexOf uses Section's
                    // Equals, so a match depends on how that equality treats id; no match gives -1
                    // + 1 = 0.
                    Section sec = new Section(){ id = sectionFilter.filterString };
                    this.sectionSelection = this.routeSections.IndexOf(sec) + 1;
                }
            }
        }

        void GetPrevSorting() {
            List<ISorting<IPointOfInterest>> sortings = AvailableSortings();
            foreach (var sorting in sortings) {
                // AvailableSortings creates new instances, so the current sorting is matched by
                // the hash of its type name. If several match, the last one wins.
                if (dataSource.sorting.GetType().Name.GetHashCode() == sorting.GetType().Name.GetHashCode()) {
                    this.sortSelection = sortings.IndexOf(sorting);
                }
            }
        }

        /// <summary>
        /// Both SortingCell and GetPrevSorting call this and index into the result, so it must
        /// return the same order each time. The distance sorting exists only when a location is
        /// available, so the list can have one or two entries.
        /// </summary>
        protected virtual List<ISorting<IPointOfInterest>> AvailableSortings() {
            List<ISorting<IPointOfInterest>> sortings = new List<ISorting<IPointOfInterest>>();
            sortings.Add(new POIAlphabeticalSorting());
            if (LocationManager.IsLocationAvailable()) { 
                sortings.Add(new POIDistanceSorting());
            }
            return sortings;
        }


        /// <summary>
        /// The page of type T is pushed first, and then this filter page is removed from the stack,
        /// so going back from T skips it.
        /// </summary>
        async void SegueToPOISelection()
        {
            var poiSelectionView = new T();
            poiSelectionView.GenericInitialize(this.mainCategory, this.dataSource);
            await Navigation.PushAsync(poiSelectionView);
			Navigation.RemovePage(this);
        }
	}
}
