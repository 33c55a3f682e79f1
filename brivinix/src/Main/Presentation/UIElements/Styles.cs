/*
 * Central fonts, colors, sizes and Label styles. Font names depend on the platform: on Android the
 * font file path is joined to the face name with '#', and other platforms use the face name alone.
 * GeneralLabelStyle builds a new Style from four choices: color, size, weight and alignment. Each
 * named style property calls it again on every read, so each caller gets a separate Style object
 * that it can change. The font sizes are read from the platform's named sizes once, when the class
 * is first used.
 */
using Xamarin.Forms;

namespace brivinix.Main.Presentation.UIElements
{
    public class Styles
    {
        public static string MainFont {
			get {
				// Android loads custom fonts from a packaged file, so it needs the asset path
				// before the '#' and the face name after it.
				if (Device.RuntimePlatform == Device.Android) {
					return "fonts/klavika_regular.ttf#Klavika-Regular";
				} else {
					return "Klavika-Regular";
				}
			}
		}

        public static string MainBoldFont
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return "fonts/klavika_bold.ttf#Klavika-Bold";
                }
                else
                {
                    return "Klavika-Bold";
                }
            }
        }

        public static string GlyphiconFont
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return "fonts/glyphicons-halflings-regular.ttf#GLYPHICONSHalflings-Regular";
                }
                else
                {
                    return "GLYPHICONSHalflings-Regular";
                }
            }
        }

		/// <summary>
		/// Built from hex on each read; this is the color the LTextColor.Primary option, used by
		/// the "Blue" styles, maps to.
		/// </summary>
		public static Color PrimaryColor {
			get { return Color.FromHex("#027d9d"); }
		}

        public static Color DarkSandColor
        {
            get { return Color.FromHex("#8a6d3c"); }
        }

        public static Color LightSandColor
        {
            get { return Color.FromHex("#fcf9e3"); }
        }

        public static int Spacing
        {
            get { return 5; }
        }
            

        public enum LFontSize { Small, Medium, Big };

        public enum LTextColor { Primary, White, Black };

        /// <summary>
        /// Scaled from the platform's named sizes. A Large size of 20 gives a BigFontSize of 22,
        /// Medium is reduced by 0.925, and Small is used unchanged.
        /// </summary>
        public static double BigFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))*1.1;
        public static double MediumFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))*0.925;
        public static double SmallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))*1.0;
        /// <summary>
        /// Taken from Button's medium size, not Label's, and not scaled.
        /// </summary>
        public static double FilterButtonSize = Device.GetNamedSize (NamedSize.Medium, typeof(Button));

        public enum LHAlign { Left, Center, Right };

        public static Style GeneralLabelStyle(LTextColor color = LTextColor.Primary, LFontSize fontSize = LFontSize.Medium, 
            bool bold = false, LHAlign align = LHAlign.Center)
        {
            // Alignment maps Center to Center, Left to Start and anything else to End. Color maps
            // White and Primary, and anything else becomes Black. Size maps Big and Medium, and
            // anything else becomes Small. Bold sets both the Bold attribute and the bold font
            // family.
            var style = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = (align == LHAlign.Center) ? TextAlignment.Center : (align == LHAlign.Left) ? TextAlignment.Start : TextAlignment.End
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
						Property = Label.TextColorProperty,
						Value = (color == LTextColor.White) ? Color.White : ((color == LTextColor.Primary) ? PrimaryColor : Color.Black)
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = (bold) ? FontAttributes.Bold : FontAttributes.None
                    },
                    new Setter
                    {
						Property = Label.FontSizeProperty,
						Value = (fontSize == LFontSize.Big) ? BigFontSize : ((fontSize == LFontSize.Medium) ? MediumFontSize : SmallFontSize)
                    },
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = (bold) ? Styles.MainBoldFont : Styles.MainFont
                    }
                }
            };

            return style;
        }

        /// <summary>
        /// Each named style is a fixed set of arguments to GeneralLabelStyle; MediumLabelStyle is
        /// the only one aligned left, and the rest are centered.
        /// </summary>
        public static Style HeadlineLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Primary, LFontSize.Big, true); }
        }

        public static Style MediumBoldBlueLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Primary, LFontSize.Medium, true); }
        }

        public static Style BigBlueLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Primary, LFontSize.Big); }
        }

        public static Style MediumLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Black, LFontSize.Medium, false, LHAlign.Left); }
        }

        public static Style MediumBlueLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Primary, LFontSize.Medium); }
        }

        public static Style SmallBlueLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Primary, LFontSize.Small); }
        }

        public static Style SmallLabelStyle
        {
            get { return GeneralLabelStyle(LTextColor.Black, LFontSize.Small); }
        }

        public static Style DetailsTitleLabelStyle
        {
            get 
			{
				Style style = GeneralLabelStyle(LTextColor.Primary, LFontSize.Medium, true);
				// Adds a second FontSize setter next to the first: Medium times 1.05, so 16 gives
				// 16.8 here against 14.8 from the 0.925 factor.
				style.Setters.Add (new Setter{ Property = Label.FontSizeProperty, Value = Device.GetNamedSize (NamedSize.Medium, typeof(Label))*1.05});
				return style;
			}
        }

		public static Style CheckinRideDetailLabelStyle {
			get {
				// Built exactly like DetailsTitleLabelStyle.
				Style style = GeneralLabelStyle(LTextColor.Primary, LFontSize.Medium, true);
				style.Setters.Add (new Setter{ Property = Label.FontSizeProperty, Value = Device.GetNamedSize (NamedSize.Medium, typeof(Label))*1.05});
				return style;
			}
		}

        /// <summary>
        /// The private constructor leaves the static members as the only way to use the class.
        /// </summary>
        private Styles() { }

        /// <summary>
        /// Returns a new line on every call, 1 unit high and light gray at 0.8 opacity, inset by 80
        /// on the left and right.
        /// </summary>
        public static AbsoluteLayout MenuSeparator()
        {
            AbsoluteLayout separator = new AbsoluteLayout();
            separator.HeightRequest = 1;
            separator.HorizontalOptions = LayoutOptions.FillAndExpand;
            separator.BackgroundColor = Color.LightGray;
            separator.Margin = new Thickness(80, 0, 80, 0);
            separator.Opacity = 0.8;
            return separator;
        }

    }
}
