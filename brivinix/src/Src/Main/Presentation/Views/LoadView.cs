/*
 * Startup screen that shows a logo and a spinner while the content manager loads all content.
 * After loading it waits a further 1.25 seconds, pushes the main menu and takes itself off the
 * navigation stack, so going back from the menu does not return here.
 */
using System.Threading.Tasks;
using brivinix.Main.Presentation.UIElements;
using brivinix.Src.Main.Business;
using brivinix.Src.Main.Data;
using brivinix.Src.Main.Presentation.UIElements;
using Xamarin.Forms;

namespace brivinix.Src.Main.Presentation.Views
{
    public class LoadView : ContentPage
    {
        public LoadView()
        {
            SetupUI();
            // Not awaited: the constructor returns at the first await, and navigation happens
            // later.
            InitialLoading();
            var loading = ContentManager.Instance.RoutesHigh;
        }

        private async void InitialLoading()
        {
            await ContentManager.Instance.LoadContent();
            // A fixed 1250 ms pause after loading has finished, before leaving the screen.
            await Task.Delay(1250);
            SegueToMainMenu();
        }

        private void SetupUI()
        {
            // The load screen has no navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);
            var stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Image
                    {
                        Source = "logo_big.png",
                        Aspect = Aspect.AspectFill,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    },
                    new ActivityIndicator
                    {
                        Color = Styles.PrimaryColor,
                        IsRunning = true,
                        Margin = new Thickness(0, 20, 0, 0)
                    }
                }
            };

            BackgroundColor = Color.White;
            Content = stackLayout;
        }

        private async void SegueToMainMenu()
        {
            // The menu is pushed first and this page is removed afterwards, so the stack is never
            // left without a page and back navigation skips the load screen.
            await Navigation.PushAsync(new MainMenu());
            Navigation.RemovePage(this);
        }
    }
}
