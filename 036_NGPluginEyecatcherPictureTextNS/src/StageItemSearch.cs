/*
 * A search-box stage item whose look is kept in plain fields: text color, background, border color
 * and widths, rounded corners, style, and font settings. Each field is exposed through a property
 * that raises two notifications: its own name, and the name of a WPF value (a brush, FontWeight,
 * Thickness and so on) that is rebuilt from the field on every read. Only the width can be
 * resized. The background reaches views through a BackgroundBrush whose Brush is bound into
 * BindableBackgroundBrush. Data joins fifteen fields with pipes and parses them back.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginEyecatcherPictureTextNS
{
    public class StageItemSearch : StageItem
    {
        public const string PrefixSearch = "search";

        /// <summary>
        /// The Data setter writes these fields directly, so it raises no PropertyChanged for them.
        /// Only Left, Top, Width and Height go through their properties.
        /// </summary>
        Color color;
        NGBackground background;
        Color borderColor;
        NGMargin borderWidth;
        NGRoundedCorners roundedCorners;

        /// <summary>
        /// Owned by this item. The constructor binds its Session to this item and binds its Brush
        /// into BindableBackgroundBrush.
        /// </summary>
        BackgroundBrush backgroundBrush;

        /// <summary>
        /// These are public fields, so writing them directly skips the notifications that the
        /// matching properties raise.
        /// </summary>
        public string styleUID;

        public string fontFamily;
        public int fontSize;
        public bool bold;
        public bool italic;

        public override string Data
        {
            get
            {
                // Fifteen parts in order: prefix, Left, Top, Width, Height, text color,
                // background, border color, border width, corners, style, font family, font size,
                // bold, italic. fontSize goes in as an object and is formatted by its own
                // ToString, not by NG.IntToString.
                return string.Join("|", new object[] { PrefixSearch,
                    NG.IntToString((int)Left), NG.IntToString((int)Top),
                    NG.IntToString((int)Width), NG.IntToString((int)Height),
                    NGColor.ConvertRGBToWebColor(color),
                    background.ToString(),
                    NGColor.ConvertRGBToWebColor(borderColor),
                    borderWidth.ToString(),
                    roundedCorners.ToString(),
                    styleUID,
                    fontFamily,
                    fontSize,
                    NG.BoolToString(bold),
                    NG.BoolToString(italic)
                });
            }
            set
            {
                // when Data is set, everything in item is set to new values
                string[] items = value.Split('|');
                // Any other part count or prefix leaves the item unchanged.
                if (items.Length == 15 && items[0] == PrefixSearch)
                {
                    Left = NG.StringToInt(items[1]);
                    Top = NG.StringToInt(items[2]);
                    Width = NG.StringToInt(items[3]);
                    Height = NG.StringToInt(items[4]);
                    // The second argument here and for the border color matches the constructor's
                    // default colors, black and light gray.
                    color = NGColor.ConvertWebColorToRGB(items[5], Colors.Black);
                    background = new NGBackground(items[6]);
                    // The field is assigned directly, so the brush is updated here, as the
                    // Background setter does.
                    backgroundBrush.Background = background; // updates the binding source
                    borderColor = NGColor.ConvertWebColorToRGB(items[7], Colors.LightGray);
                    borderWidth = new NGMargin(items[8]);
                    roundedCorners = new NGRoundedCorners(items[9]);
                    styleUID = items[10];
                    fontFamily = items[11];
                    fontSize = NG.StringToInt(items[12]);
                    bold = NG.StringToBool(items[13]);
                    italic = NG.StringToBool(items[14]);
                }
            }
        }

        public string FontFamily
        {
            get { return fontFamily; }
            set
            {
                if (fontFamily != value)
                {
                    fontFamily = value;
                    OnPropertyChanged("FontFamily");
                    OnPropertyChanged("BindableFontFamily");
                }
            }
        }

        /// <summary>
        /// A new FontFamily is built from the stored name on every read.
        /// </summary>
        public FontFamily BindableFontFamily
        {
            get { return new FontFamily(fontFamily); }
        }

        public int FontSize
        {
            get { return fontSize; }
            set
            {
                if (fontSize != value)
                {
                    fontSize = value;
                    OnPropertyChanged("FontSize");
                    OnPropertyChanged("BindableFontSize");
                }
            }
        }

        /// <summary>
        /// Returns the int size as the double WPF uses for font sizes, so 13 becomes 13.0.
        /// </summary>
        public double BindableFontSize
        {
            get { return fontSize; }
        }

        public bool Bold
        {
            get { return bold; }
            set
            {
                if (bold != value)
                {
                    bold = value;
                    OnPropertyChanged("Bold");
                    OnPropertyChanged("BindableFontWeight");
                }
            }
        }

        public FontWeight BindableFontWeight
        {
            get { return bold ? FontWeights.Bold : FontWeights.Normal; }
        }

        public bool Italic
        {
            get { return italic; }
            set
            {
                if (italic != value)
                {
                    italic = value;
                    OnPropertyChanged("Italic");
                    OnPropertyChanged("BindableFontStyle");
                }
            }
        }

        public FontStyle BindableFontStyle
        {
            get { return italic ? FontStyles.Italic : FontStyles.Normal; }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged("Color");
                    OnPropertyChanged("ColorBrush");
                }
            }
        }

        public SolidColorBrush ColorBrush
        {
            get { return new SolidColorBrush(color); }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    OnPropertyChanged("BorderColor");
                    // This name must stay identical to the BoderColorBrush property below;
                    // otherwise views bound to it are not refreshed.
                    OnPropertyChanged("BoderColorBrush");
                }
            }
        }

        public SolidColorBrush BoderColorBrush
        {
            get { return new SolidColorBrush(borderColor); }
        }

        public NGBackground Background
        {
            get { return background; }
            set
            {
                if (!background.Equals(value))
                {
                    background = value;
                    // Pushes the new value into the brush that BindableBackgroundBrush is bound
                    // to.
                    backgroundBrush.Background = background; // updates the binding source
                    OnPropertyChanged("Background");
                }
            }
        }

        public string StyleUID // style of the textbox, which contains all the background sprites
        {
            get { return styleUID; }
            set
            {
                if (styleUID != value)
                {
                    styleUID = value;
                    OnPropertyChanged("StyleUID");
                    // SearchImagePath is derived from the style, so it is announced as well.
                    OnPropertyChanged("SearchImagePath");
                }
            }
        }

        public string SearchImagePath
        {
            // The style image is a png named after styleUID in the search styles folder; the
            // constructor's "default" style gives default.png.
            get { return NG.CombinePathsUnix("/classes/plugins/ngpluginparagraph/ngpluginparagraphsearch/styles/", styleUID) + ".png"; }
        }

        public static readonly DependencyProperty BindableBackgroundBrushProperty = DependencyProperty.Register("BindableBackgroundBrush", typeof(Brush), typeof(StageItemSearch), new UIPropertyMetadata(null));
        public Brush BindableBackgroundBrush
        {
            get { return (Brush)GetValue(BindableBackgroundBrushProperty); }
            set { SetValue(BindableBackgroundBrushProperty, value); }
        }

        public NGMargin BorderWidth
        {
            get { return borderWidth; }
            set
            {
                if (!borderWidth.Equals(value))
                {
                    borderWidth = value;
                    OnPropertyChanged("BorderWidth");
                    OnPropertyChanged("BindableBorderThickness");
                }
            }
        }

        public Thickness BindableBorderThickness
        {
            // Uses four separate sides when IndividualMargins is set; otherwise the single All
            // value applies to every side.
            get { return borderWidth.IndividualMargins ? new Thickness(borderWidth.Left, borderWidth.Top, borderWidth.Right, borderWidth.Bottom) : new Thickness(borderWidth.All); }
        }

        public NGRoundedCorners RoundedCorners
        {
            get { return roundedCorners; }
            set
            {
                if (!roundedCorners.Equals(value))
                {
                    roundedCorners = value;
                    OnPropertyChanged("RoundedCorners");
                    OnPropertyChanged("BindableCornerRadius");
                }
            }
        }

        public CornerRadius BindableCornerRadius
        {
            // CornerRadius takes top-left, top-right, bottom-right and bottom-left, which is the
            // order passed here.
            get { return roundedCorners.IndividualCorners ? new CornerRadius(roundedCorners.TopLeft, roundedCorners.TopRight, roundedCorners.BottomRight, roundedCorners.BottomLeft) : new CornerRadius(roundedCorners.All); }
        }

        public StageItemSearch(NGSession session)
        {
            color = Colors.Black;
            background = NGBackground.CreateSolidColor(Colors.White);
            backgroundBrush = new BackgroundBrush();
            backgroundBrush.Background = background;
            borderColor = Colors.LightGray;
            borderWidth = new NGMargin(1);
            roundedCorners = new NGRoundedCorners(0);
            styleUID = "default";

            // Width-only resizing makes the base Height getter return NaN for this item, including
            // when Data reads it.
            ResizeMode = ResizeModes.ResizeWidth;

            Session = session;

            fontFamily = "Tahoma";
            fontSize = 13;
            bold = false;
            italic = false;

            // The brush's Session follows this item's Session, and BindableBackgroundBrush follows
            // the brush's Brush. Both bindings are made last, once backgroundBrush exists and
            // Session is set.
            BindingOperations.SetBinding(backgroundBrush, BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
            BindingOperations.SetBinding(this, BindableBackgroundBrushProperty, new Binding("Brush") { Source = backgroundBrush });
        }

        public StageItemSearch(string data, NGSession session) : this(session)
        {
            // Parsed after all defaults and bindings exist, so the Data setter can update
            // backgroundBrush.
            Data = data;
        }

        public override string ToString()
        {
            return Data;
        }

        #region implementation of StageItem

        public override string DisplayCaption
        {
            get { return (string)(PluginResources.Instance[PrefixSearch]); }
        }

        public override string DisplayType
        {
            get { return PrefixSearch; }
        }

        #endregion
    }
}
