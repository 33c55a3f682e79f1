// Stand-in of Xamarin.Forms (not served here): the controls the pages use. They hold what is set
// and raise their events when their value changes or the phone taps them.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Label : View
    {
        public static readonly BindableProperty HorizontalTextAlignmentProperty = new BindableProperty(nameof(HorizontalTextAlignment));
        public static readonly BindableProperty VerticalTextAlignmentProperty = new BindableProperty(nameof(VerticalTextAlignment));
        public static readonly BindableProperty TextColorProperty = new BindableProperty(nameof(TextColor));
        public static readonly BindableProperty FontAttributesProperty = new BindableProperty(nameof(FontAttributes));
        public static readonly BindableProperty FontSizeProperty = new BindableProperty(nameof(FontSize));
        public static readonly BindableProperty FontFamilyProperty = new BindableProperty(nameof(FontFamily));

        public string Text { get => Get<string>(); set => Set(value); }
        public Color TextColor { get => Get<Color>(); set => Set(value); }
        public double FontSize { get => Get(14d); set => Set(value); }
        public string FontFamily { get => Get<string>(); set => Set(value); }
        public FontAttributes FontAttributes { get => Get<FontAttributes>(); set => Set(value); }
        public TextAlignment HorizontalTextAlignment { get => Get<TextAlignment>(); set => Set(value); }
        public TextAlignment VerticalTextAlignment { get => Get<TextAlignment>(); set => Set(value); }
        public int MaxLines { get => Get(-1); set => Set(value); }
    }

    public class Button : View
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public Color TextColor { get => Get<Color>(); set => Set(value); }
        public double FontSize { get => Get(14d); set => Set(value); }
        public FontAttributes FontAttributes { get => Get<FontAttributes>(); set => Set(value); }

        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (IsEnabled)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class Picker : View
    {
        public string Title { get => Get<string>(); set => Set(value); }
        public IList<string> Items { get; } = new List<string>();
        /// <summary>
        /// Read-only here and derived from SelectedIndex; in Xamarin.Forms SelectedItem is a
        /// settable bindable property that also selects the matching item.
        /// </summary>
        public object SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get => Get(-1);
            set
            {
                if (Set(Math.Max(-1, Math.Min(value, Items.Count - 1))))
                {
                    SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public double OldValue { get; }
        public double NewValue { get; }

        public ValueChangedEventArgs(double oldValue, double newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    public class Slider : View
    {
        public double Minimum { get => Get(0d); set => Set(value); }
        public double Maximum { get => Get(1d); set => Set(value); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public double Value
        {
            get => Get(0d);
            set
            {
                var old = Value;
                if (Set(Math.Max(Minimum, Math.Min(value, Maximum))))
                {
                    ValueChanged?.Invoke(this, new ValueChangedEventArgs(old, Value));
                }
            }
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public string OldTextValue { get; }
        public string NewTextValue { get; }

        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }
    }

    public class SearchBar : View
    {
        public string Placeholder { get => Get<string>(); set => Set(value); }
        public ICommand SearchCommand { get => Get<ICommand>(); set => Set(value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => Get<string>();
            set
            {
                var old = Text;
                if (Set(value))
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
                }
            }
        }

        /// <summary>
        /// Passes null to the command and raises no event; Xamarin.Forms passes
        /// SearchCommandParameter and also raises SearchButtonPressed.
        /// </summary>
        public void OnSearchButtonPressed()
        {
            if (SearchCommand != null && SearchCommand.CanExecute(null))
            {
                SearchCommand.Execute(null);
            }
        }
    }

    public class Command : ICommand
    {
        readonly Action execute;

        public event EventHandler CanExecuteChanged;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    public abstract class ImageSource
    {
        /// <summary>
        /// Always makes a FileImageSource in this stub; Xamarin.Forms makes a UriImageSource when
        /// the string is an absolute URI whose scheme is not file.
        /// </summary>
        public static implicit operator ImageSource(string file)
        {
            return new FileImageSource { File = file };
        }
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public class Image : View
    {
        public ImageSource Source { get => Get<ImageSource>(); set => Set(value); }
        public Aspect Aspect { get => Get<Aspect>(); set => Set(value); }
    }

    public class ActivityIndicator : View
    {
        public Color Color { get => Get<Color>(); set => Set(value); }
        public bool IsRunning { get => Get(false); set => Set(value); }
    }
}
