// Stand-in of Xamarin.Forms (not served here): pages, the application and a real navigation stack.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        void RemovePage(Page page);
    }

    public class Page : VisualElement
    {
        public string Title { get => Get<string>(); set => Set(value); }

        // A page's navigation is the one of the navigation page that holds it.
        public INavigation Navigation
        {
            // This getter throws outside a NavigationPage, while in Xamarin.Forms it returns a
            // navigation object for any page.
            get
            {
                for (Element element = this; element != null; element = element.Parent)
                {
                    if (element is NavigationPage navigationPage)
                    {
                        return navigationPage;
                    }
                }
                throw new InvalidOperationException("The page is not in a NavigationPage.");
            }
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // No alert is shown and the result is always false, while Xamarin.Forms returns the
            // user's choice.
            return Task.FromResult(false);
        }
    }

    public class ContentPage : Page
    {
        public View Content { get => Get<View>(); set => Set(Adopt(value)); }

        public override IEnumerable<Element> LogicalChildren => Adopted(Content);
    }

    public class NavigationPage : Page, INavigation
    {
        static readonly BindableProperty HasNavigationBarProperty = new BindableProperty("HasNavigationBar");
        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public static void SetHasNavigationBar(BindableObject page, bool value)
        {
            page.SetValue(HasNavigationBarProperty, value);
        }

        public IReadOnlyList<Page> NavigationStack => stack;

        public Page CurrentPage => stack.LastOrDefault();

        public override IEnumerable<Element> LogicalChildren => stack;

        void Push(Page page)
        {
            page.Parent = this;
            stack.Add(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        public Task PushAsync(Page page)
        {
            Push(page);
            return Task.CompletedTask;
        }

        public Task PushAsync(Page page, bool animated)
        {
            return PushAsync(page);
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count < 2)
            {
                return Task.FromResult<Page>(null);
            }
            var page = CurrentPage;
            stack.Remove(page);
            page.Parent = null;
            OnPropertyChanged(nameof(CurrentPage));
            return Task.FromResult(page);
        }

        public void RemovePage(Page page)
        {
            // A page not on the stack is ignored and the only page can be removed, where
            // Xamarin.Forms throws in both cases.
            if (stack.Remove(page))
            {
                page.Parent = null;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }
    }

    public class Application : Element
    {
        public static Application Current { get; set; }

        public Page MainPage { get => Get<Page>(); set => Set(Adopt(value)); }

        public Application()
        {
            Current = this;
        }
    }
}
