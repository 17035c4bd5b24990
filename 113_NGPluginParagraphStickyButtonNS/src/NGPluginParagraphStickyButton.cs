/*
 * Holds the settings of one sticky-button paragraph, each tagged for mapping under one shared
 * domain with a key and a property type. The constructor fills every setting with a default. The
 * three colors are kept as WPF Color values and are mapped only through string wrappers that
 * convert to and from web colors. Clone and CreatePreview return a copy of the paragraph and a
 * Preview element.
 */
namespace NGPluginParagraphStickyButtonNS
{
    using ZalvaRo;
    using System.Windows;
    using System.Windows.Media;

    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphStickyButton : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property below passes this constant as its Domain.
        /// </summary>
        public const string DomainParagraphStickyButton = "paragraphstickybutton";
        
        public NGPluginParagraphStickyButton()
            : base()
        {
            // Matches the Name returned by the factory, so paragraph and factory use one
            // identifier.
            PluginName = "NGPluginParagraphStickyButton";

            // An empty Text and Link are the starting values for a new button.
            Text = "";
            FontFamily = "Open Sans";
            FontSize = 20;
            Round = 6;
            FontBold = false;
            FontItalic = false;
            FontColor = Colors.White;
            // The same RGB value is handed to the converter in BackColorVerbose's setter, so
            // defaults match.
            BackColor = Color.FromRgb(0xb8, 0x0f, 0x0f);
            FrameColor = Colors.Black;
            // A zero FrameWidth is the starting value, while FrameColor stays Black.
            FrameWidth = 0;
            DropShadow = false;
            Position = "bottomright";
            Link = "";
            VerticalSpacing = 8;
            HorizontalSpacing = 16;
            // Delay starts at zero.
            Delay = 0;
            IconStyle = "";
        }

        /// <summary>
        /// Text is the only property mapped with Localized set to true.
        /// </summary>
        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphStickyButton, Localized = true)]
        public string Text { get; set; }
        
        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int Delay { get; set; }

        [NGObjectMappedProperty("iconstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string IconStyle { get; set; }

        [NGObjectMappedProperty("fontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string FontFamily { get; set; }

        [NGObjectMappedProperty("fontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int FontSize { get; set; }

        [NGObjectMappedProperty("round", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int Round { get; set; }

        [NGObjectMappedProperty("verticalspacing", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int VerticalSpacing { get; set; }

        [NGObjectMappedProperty("horizontalspacing", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int HorizontalSpacing { get; set; }

        [NGObjectMappedProperty("fontbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphStickyButton)]
        public bool FontBold { get; set; }

        [NGObjectMappedProperty("fontitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphStickyButton)]
        public bool FontItalic { get; set; }

        /// <summary>
        /// Not mapped directly; it is persisted as a string through FontColorVerbose.
        /// </summary>
        public Color FontColor { get; set; }

        [NGObjectMappedProperty("fontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string FontColorVerbose
        {
            // Reading converts the stored Color to web-color text for mapping.
            get { return NGColor.ConvertRGBToWebColor(FontColor); }
            // Writing parses the text back to a Color, passing White to the converter as the
            // fallback, the same color the constructor uses.
            set { FontColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }


        public Color BackColor { get; set; }

        [NGObjectMappedProperty("backcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string BackColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(BackColor); }
            // The fallback handed to the converter repeats the constructor's default background.
            set { BackColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0xb8, 0x0f, 0x0f)); }
        }

        public Color FrameColor { get; set; }

        [NGObjectMappedProperty("framecolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string FrameColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(FrameColor); }
            // Black is handed as the fallback, matching the constructor's FrameColor.
            set { FrameColor = NGColor.ConvertWebColorToRGB(value, Colors.Black); }
        }

        [NGObjectMappedProperty("framewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphStickyButton)]
        public int FrameWidth { get; set; }

        [NGObjectMappedProperty("dropshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphStickyButton)]
        public bool DropShadow { get; set; }

        /// <summary>
        /// Defaults to "bottomright" in the constructor; the value is stored as free text with no
        /// check.
        /// </summary>
        [NGObjectMappedProperty("position", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string Position { get; set; }

        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphStickyButton)]
        public string Link { get; set; }

        public override NGObjectMapped Clone()
        {
            // The new instance starts with constructor defaults; CloneTo then copies this
            // paragraph's state into it.
            NGPluginParagraphStickyButton p = new NGPluginParagraphStickyButton();
            CloneTo(p);
            return p;
        }

        public override FrameworkElement CreatePreview()
        {
            // Returns a new Preview element each call, without passing it this paragraph.
            return new Preview();
        }

    }
}
