/*
 * Opens on LoadView inside a NavigationPage, so later pages can be pushed.
 */
using brivinix.Src.Main.Presentation.Views;
using Xamarin.Forms;

namespace brivinix
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new LoadView());
        }
    }
}
