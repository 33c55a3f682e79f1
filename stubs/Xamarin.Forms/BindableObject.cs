// Stand-in of Xamarin.Forms (not served here): the base of the object model.
// Properties are kept in a plain store; each change raises PropertyChanged, as bindable properties do.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public class BindableProperty
    {
        public string PropertyName { get; }

        /// <summary>
        /// A public constructor that takes only a name is used here, unlike Xamarin.Forms, where
        /// properties are made with BindableProperty.Create and carry a type and default value.
        /// </summary>
        public BindableProperty(string propertyName)
        {
            PropertyName = propertyName;
        }
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public object GetValue(BindableProperty property)
        {
            // An unset property gives null here, unlike Xamarin.Forms, which gives the property's
            // default value.
            return values.TryGetValue(property.PropertyName, out var value) ? value : null;
        }

        public void SetValue(BindableProperty property, object value)
        {
            Set(value, property.PropertyName);
        }

        protected T Get<T>(T defaultValue = default, [CallerMemberName] string name = null)
        {
            return values.TryGetValue(name, out var value) ? (T)value : defaultValue;
        }

        protected bool Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (values.TryGetValue(name, out var old) && Equals(old, value))
            {
                return false;
            }
            values[name] = value;
            OnPropertyChanged(name);
            return true;
        }
    }

    public class Element : BindableObject
    {
        public Element Parent { get; set; }

        // The elements this one holds, in order.
        public virtual IEnumerable<Element> LogicalChildren => new Element[0];

        protected T Adopt<T>(T child) where T : Element
        {
            if (child != null)
            {
                child.Parent = this;
            }
            return child;
        }

        protected static IEnumerable<Element> Adopted(Element child)
        {
            return child == null ? new Element[0] : new[] { child };
        }
    }

    public class VisualElement : Element
    {
        public Color BackgroundColor { get => Get<Color>(); set => Set(value); }
        public double HeightRequest { get => Get(-1d); set => Set(value); }
        public double WidthRequest { get => Get(-1d); set => Set(value); }
        public double Opacity { get => Get(1d); set => Set(value); }
        public bool IsVisible { get => Get(true); set => Set(value); }
        public bool IsEnabled { get => Get(true); set => Set(value); }
        public double Width { get => Get(-1d); private set => Set(value); }
        public double Height { get => Get(-1d); private set => Set(value); }
        public Style Style { get => Get<Style>(); set => Set(value); }

        // The platform gives an element its place on the screen.
        public void Layout(Rectangle bounds)
        {
            Width = bounds.Width;
            Height = bounds.Height;
        }
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get => Get(LayoutOptions.Fill); set => Set(value); }
        public LayoutOptions VerticalOptions { get => Get(LayoutOptions.Fill); set => Set(value); }
        public Thickness Margin { get => Get<Thickness>(); set => Set(value); }
    }

    public class Style
    {
        public IList<Setter> Setters { get; } = new List<Setter>();

        /// <summary>
        /// The target type is not kept here, unlike Xamarin.Forms, where it is stored as
        /// TargetType.
        /// </summary>
        public Style(Type targetType)
        {
        }
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }
}
