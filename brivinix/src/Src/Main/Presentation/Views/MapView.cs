/*
 * Shows the points of interest of the "map" main category as pins on a CustomMap, with a filter
 * button above the map. The parameterless constructor builds an empty section repository and a POI
 * repository from the category and its subcategories. It drops POIs at 0,0 and ids that are
 * already present. The other constructor takes existing repositories. Both constructors then call
 * SetupUI, which pins the repository's current source, fits the visible region to those pins, and
 * routes pin info-window clicks to detail pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brivinix.Main.Presentation.UIElements;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;

using brivinix.Src.Main.Presentation.UIElements;
using brivinix.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Business;

using System.Threading.Tasks;

namespace brivinix.Src.Main.Presentation.Views
{
	public class MapView : ContentPage
	{

        // data
        DataRepository<IPointOfInterest> poiDataSource;
		DataRepository<Section> sectionDataSource;

		// UIElements
		Button filterButton;
		CustomMap map;
        /// <summary>
        /// Field initialisers run before the constructor body, so mainCategory is set before
        /// POIDataSourceSetup reads it.
        /// </summary>
        MainCategory mainCategory = MainCategoriesRepository.Instance.GetWithId("map");


		public MapView()
		{
			// POIDataSourceSetup needs mainCategory, and SetupUI needs poiDataSource, so setup
			// must run in this order.
			SectionDataSourceSetup();
			POIDataSourceSetup();
			SetupUI();
		}

		public MapView(DataRepository<IPointOfInterest> poiDataSource, DataRepository<Section> sectionDataSource)
		{
			this.poiDataSource = poiDataSource;
			this.sectionDataSource = sectionDataSource;
			SetupUI();
		}



		void POIDataSourceSetup()
		{
			// Only a SINGLE category contributes its own POI group; otherwise the list starts
			// empty and only the subcategories fill it.
			var list = mainCategory.Type == CategoryType.SINGLE ? ListTools<IPointOfInterest>.EnumerableToList(ContentManager.Instance.GetPointsOfInterestGroup(mainCategory.id)): new List<IPointOfInterest>();
            poiDataSource = new DataRepository<IPointOfInterest>(list);
            foreach (MainCategory subCat in mainCategory.subCategories) {
                List<IPointOfInterest> pois = ListTools<IPointOfInterest>.EnumerableToList(ContentManager.Instance.GetPointsOfInterestGroup(subCat.id));
                // Drops POIs whose position is exactly 0,0. For example, (0, 0) gives 0 and is
                // dropped, while (48.1, 0) gives 48.1 and is kept.
                pois = pois.Where(x => Math.Abs(x.mapPositionPoint.Latitude) + Math.Abs(x.mapPositionPoint.Longitude) > 0).ToList();
                // This runs before AddRange, so each batch is checked against the POIs added from
                // earlier subcategories.
                pois = GetUniqueList(pois);
				this.poiDataSource.groundSource.AddRange(pois);
            }

            this.poiDataSource.SetSorting(new POIAlphabeticalSorting());
		}

        /// <summary>
        /// Compares only against groundSource, so two entries with the same id inside inputList
        /// both pass.
        /// </summary>
        List<IPointOfInterest> GetUniqueList(List<IPointOfInterest> inputList) {
            List<IPointOfInterest> unqueList = new List<IPointOfInterest>();
            foreach (IPointOfInterest poi in inputList) {
                List<IPointOfInterest> found = poiDataSource.groundSource.Where(x => x.id == poi.id).ToList();
                if (found == null || found.Count == 0) {
                    unqueList.Add(poi);
                }
            }
            return unqueList;
        }

		void SectionDataSourceSetup()
		{
			sectionDataSource = new DataRepository<Section>(new List<Section>());
		}

		void SetupUI()
		{
			SetupMap();

			var layout = new StackLayout
			{
				Spacing = 0
			};
			layout.Children.Add(FilterModule());
			layout.Children.Add(map);
			Content = layout;
		}

		void SetupMap()
		{
			map = new CustomMap
			{
				IsShowingUser = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// This task is not awaited. IsShowingUser stays false until the permission check
			// completes.
			SetupIsShowingUser();
			map.InfoWindowClickedEvent += InfoViewClicked;


			// Pins must be added before SetMapRegion, because PinExtrema reads them from
			// PinContainer.
			AddMarkerToMap();
			SetMapRegion();
		}

		void AddMarkerToMap()
		{
			// Uses source, not groundSource, so only POIs that pass the current filters get pins.
			foreach (var poi in poiDataSource.source)
			{
				var pos = new Position(poi.mapPositionPoint.Latitude, poi.mapPositionPoint.Longitude);
				var pin = new Pin
				{
					Type = PinType.Place,
					Position = pos,
					Label = poi.id,
					Address = poi.teaser
				};

				map.PinContainer.Add(pin);


				var customPin = new CustomPin()
				{
					Type = PinType.Place,
					Position = pos,
					Label = poi.id,
					Address = poi.teaser
				};
				map.CustomPins.Add(customPin);
			}
		}

		async Task SetupIsShowingUser()
		{
			// The user dot is shown only if permission is granted and a location is available.
			map.IsShowingUser = await LocationManager.GetLocationPermission() && LocationManager.IsLocationAvailable();
		}

		void SetMapRegion()
		{
			// ext holds the westmost [0], northmost [1], eastmost [2] and southmost [3] pins. For
			// example, pins at (47, 8) and (48, 10) give center (47.5, 9) and spans 1 × 2.1 = 2.1
			// and 2 × 2.1 = 4.2.
			var ext = PinExtrema();
			var center = new Position((ext[1].Latitude + ext[3].Latitude) / 2, (ext[0].Longitude + ext[2].Longitude) / 2);

			var factor = 2.1;
			var span = new MapSpan(center, (ext[1].Latitude - ext[3].Latitude) * factor, (ext[0].Longitude - ext[2].Longitude) * factor);
			map.MoveToRegion(span);
			map.ProgrammaticalCenter = span.Center;
		}

		Point PositionToPoint(Position pos)
		{
			return new Point(pos.Latitude, pos.Longitude);
		}

		/// <summary>
		/// Sentinels at ±1000 lie beyond any valid coordinate, so the first pin replaces all four.
		/// With no pins, the sentinels are returned unchanged and the computed center is 0,0.
		/// </summary>
		Position[] PinExtrema()
		{
			var posExtrema = new Position[4];
			posExtrema[0] = new Position(0, 1000);
			posExtrema[1] = new Position(-1000, 0);
			posExtrema[2] = new Position(0, -1000);
			posExtrema[3] = new Position(1000, 0);
			foreach (var pin in map.PinContainer)
			{
				if (pin.Position.Longitude <= posExtrema[0].Longitude)
				{
					posExtrema[0] = pin.Position;
				}
				if (pin.Position.Latitude >= posExtrema[1].Latitude)
				{
					posExtrema[1] = pin.Position;
				}
				if (pin.Position.Longitude >= posExtrema[2].Longitude)
				{
					posExtrema[2] = pin.Position;
				}
				if (pin.Position.Latitude <= posExtrema[3].Latitude)
				{
					posExtrema[3] = pin.Position;
				}
			}
			return posExtrema;
		}

		StackLayout FilterModule()
		{

			var btn = new Button
			{
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Text = poiDataSource!= null && poiDataSource.filter.Count > 0 ? Strings.Filter + " (" + poiDataSource.source.Count + " von " + poiDataSource.groundSource.Count + ")" : Strings.Filter + " (" + poiDataSource.groundSource.Count + ")",
				TextColor = Color.White,
				FontSize = Styles.FilterButtonSize
			};
			btn.Clicked += async (sender, args) =>
			{
				SegueToFilter();
			};
			filterButton = btn;

			var layout = new StackLayout
			{
				BackgroundColor = Styles.PrimaryColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			layout.Children.Add(btn);

			return layout;
		}

		async void SegueToFilter()
		{
            // Both repositories are handed to the filter page, and this map page is then removed
            // from the stack.
            await new CustomNavigation(this).PushAsync(new MapFilterView (this.poiDataSource, this.sectionDataSource), false);
			Navigation.RemovePage(this);
		}

		async void SegueToPOIDetail(IPointOfInterest poi)
		{
			await new CustomNavigation(this).PushAsync(new DetailView(poi), false);
		}

		void InfoViewClicked(object sender, EventArgs e)
		{
			// CustomMap's InfoWindowClickedEvent must pass the point of interest as the sender for
			// this cast to succeed.
			var poi = (IPointOfInterest)sender;
			SegueToPOIDetail(poi);
		}
	}
}
