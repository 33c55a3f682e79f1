/*
 * Holds one page and pushes new pages onto that page's navigation stack; PushAsync animates only
 * when the caller passes true.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace brivinix.Main.Business
{
    public class CustomNavigation
    {
        public static bool animated = false;

        public Page currentPage;

        public CustomNavigation(Page currentPage) {
            this.currentPage = currentPage;
        }

        public Task PushAsync(Page page, bool animated = false) {
            return currentPage.Navigation.PushAsync(page, animated);
        }
    }
}
