/*
 * Builds the main menu page: a vertical list of transparent buttons, a separator, and a footer
 * image carrying an imprint button. Most buttons open a selection page for a main category looked
 * up by id in MainCategoriesRepository, and one opens the map. The navigation bar is hidden. Each
 * Clicked handler calls an async void Segue method, which pushes a newly built page through a new
 * CustomNavigation wrapped around this page.
 */
using System;

using Xamarin.Forms;
using brivinix.Src.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Main.Business;
using brivinix.Main.Presentation.UIElements;

namespace brivinix.Src.Main.Presentation.Views
{
	public class MainMenu : ContentPage
	{
        public MainMenu()
		{
			UISetup();
		}

        void UISetup()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The order of Children is the on-screen order of the menu entries, with the separator
            // between ferry and news.
            Content = new StackLayout {
                Margin = new Thickness(0, 40, 0, 0),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.Transparent,
                Children = {
                    CategoryButton("accommodation"),
                    CategoryButton("catering"),
                    MapButton(),
                    CategoryButton("service"),
                    FerryCategoryButton("ferry"),
                    Styles.MenuSeparator(),
                    NewsCategoryButton("news"),
                    EventCategoryButton("event"),
                    CategoryButton("sight"),
                    BottomLayout()
                }
            };
        }

        /// <summary>
        /// Overlays the imprint button on the footer image. Both get proportional bounds (1,1,1,1)
        /// with All flags, so each fills the AbsoluteLayout. The stack is added second, so it draws
        /// above the image.
        /// </summary>
        AbsoluteLayout BottomLayout()
        {
            Image image = new Image();
            image.Source = "mainmenu_bottom.png";
            image.Aspect = Aspect.Fill;
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);

            var button = new Button
            {
                TextColor = Color.White,
                Text = Strings.Imprint,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Transparent,
            };
            // SegueToImprint is async void, so the handler returns without waiting for the push to
            // finish.
            button.Clicked += async (sender, args) =>
            {
                SegueToImprint();
            };

            var stack = new StackLayout
            {
                Children = {
                    button
                },

            };
            AbsoluteLayout.SetLayoutBounds(stack, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stack, AbsoluteLayoutFlags.All);

            var layout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
            };
            layout.Children.Add(image);
            layout.Children.Add(stack);

            return layout;
        }

        Button MapButton()
        {
            var button = new Button
            {
                Text = Strings.Map,
                TextColor = Styles.PrimaryColor,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start
            };
            button.Clicked += async (sender, args) =>
            {
                SegueToMap();
            };

            return button;
        }

        /// <summary>
        /// The category is looked up once, when the menu is built. The click lambda captures that
        /// result, so later repository changes don't affect this button.
        /// </summary>
        Button CategoryButton(string id)
        {
            var category = MainCategoriesRepository.Instance.GetWithId(id);
            var button = RootCategoryButton(id, category);
            button.Clicked += async (sender, args) =>
            {
                SegueToPOISelection(category);
            };

            return button;
        }

        /// <summary>
        /// The caption comes from category.name, so category must not be null.
        /// </summary>
        Button RootCategoryButton(string id, MainCategory category)
        {
            return new Button
            {
                Text = category.name,
                TextColor = Styles.PrimaryColor,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start
            };
        }

        Button EventCategoryButton(string id)
        {
            // List.Find returns the first category whose id matches, or null when none does.
            // RootCategoryButton needs a non-null category.
            var category = MainCategoriesRepository.Instance.mainCategories.Find(x => x.id == id);
            var button = RootCategoryButton(id, category);
            button.Clicked += async (sender, args) =>
            {
                SegueToEventSelection(category);
            };

            return button;
        }

        Button NewsCategoryButton(string id)
        {
            // Same lookup as for events. This category opens a NewsSelection instead.
            var category = MainCategoriesRepository.Instance.mainCategories.Find(x => x.id == id);
            var button = RootCategoryButton(id, category);
            button.Clicked += async (sender, args) =>
            {
                SegueToNewsSelection(category);
            };

            return button;
        }

        Button FerryCategoryButton(string id)
        {
            var category = MainCategoriesRepository.Instance.mainCategories.Find(x => x.id == id);
            var button = RootCategoryButton(id, category);
            // Replaces the category name that RootCategoryButton set with the plural ferries
            // string.
            button.Text = Strings.Ferries_Plural;
            button.Clicked += async (sender, args) =>
            {
                SegueToFerrySelection(category);
            };

            return button;
        }

        /// <summary>
        /// Being async void, this cannot be awaited by the click handler, and a failed push is not
        /// reported back to it.
        /// </summary>
        async void SegueToPOISelection(MainCategory cat)
        {
            await new CustomNavigation(this).PushAsync(new POISelection(cat), false);
        }

        async void SegueToEventSelection(MainCategory cat)
        {
            await new CustomNavigation(this).PushAsync(new EventSelection(cat), false);
        }

        async void SegueToNewsSelection(MainCategory cat)
        {
            await new CustomNavigation(this).PushAsync(new NewsSelection(cat), false);
        }

        async void SegueToFerrySelection(MainCategory cat)
        {
            await new CustomNavigation(this).PushAsync(new FerrySelection(cat), false);
        }

        /// <summary>
        /// The map page takes no category, unlike the selection pages.
        /// </summary>
        async void SegueToMap()
        {
            await new CustomNavigation(this).PushAsync(new MapView(), false);
        }

        async void SegueToImprint()
        {
            await new CustomNavigation(this).PushAsync(new ImprintView(), false);
        }
    }
}
