// Stand-in of Xamarin.Forms (not served here): containers. They hold their children in order; no layout is computed.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Removing or replacing a child leaves its Parent set in this stub, while Xamarin.Forms
        /// clears it.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            item.Parent = owner;
            base.SetItem(index, item);
        }
    }

    public abstract class Layout : View
    {
    }

    public abstract class Layout<T> : Layout where T : View
    {
        public ElementCollection<T> Children { get; }

        protected Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get => Get(StackOrientation.Vertical); set => Set(value); }
        public double Spacing { get => Get(6d); set => Set(value); }
    }

    public class AbsoluteLayout : Layout<View>
    {
        static readonly BindableProperty LayoutBoundsProperty = new BindableProperty("LayoutBounds");
        static readonly BindableProperty LayoutFlagsProperty = new BindableProperty("LayoutFlags");

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds)
        {
            bindable.SetValue(LayoutBoundsProperty, bounds);
        }

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags)
        {
            bindable.SetValue(LayoutFlagsProperty, flags);
        }
    }

    public class ContentView : View
    {
        public View Content { get => Get<View>(); set => Set(Adopt(value)); }

        public override IEnumerable<Element> LogicalChildren => Adopted(Content);
    }

    public class Frame : ContentView
    {
        public float CornerRadius { get => Get(-1f); set => Set(value); }
        public bool HasShadow { get => Get(true); set => Set(value); }
    }

    public class ScrollView : ContentView
    {
    }
}
