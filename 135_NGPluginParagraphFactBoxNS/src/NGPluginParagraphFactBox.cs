/*
 * Holds the settings of a fact box paragraph and maps them for storage: every mapped property
 * carries a key under the paragraphfactbox domain, and colours are kept as Color values but mapped
 * through string properties that convert to and from web colour text. The constructor sets the
 * defaults that EditorControlDefault shows in its controls, and the editor writes edited values
 * back here. Clone builds a fresh instance and hands it to the base class. The NGHTMLText data
 * format carries FactText out of and into the paragraph on drag and drop, the same format the
 * factory checks when a drag passes over.
 */
using System;
using ZalvaRo;
using System.Windows.Media;
using System.Windows;

namespace NGPluginParagraphFactBoxNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphFactBox : NGPluginParagraph
    {
        /// <summary>
        /// Domain shared by every mapped property of this paragraph.
        /// </summary>
        public const string DomainParagraphFactBox = "paragraphfactbox";

        /// <summary>
        /// Sets defaults for a new paragraph; PluginName has to equal the factory's Name.
        /// </summary>
        public NGPluginParagraphFactBox()
        {
            // set a unique name for your plugin (suggestion: same as dll name)
            this.PluginName = "NGPluginParagraphFactBox";

            // give all attributes meaningful default values
            FactText = "";
            FactLinkText = "";
            ColorBackground = Color.FromRgb(87, 121, 163);
            ColorText = Color.FromRgb(255, 255, 255);
            ColorButtonBackground = Color.FromRgb(255, 255, 255);
            ColorButtonText = Color.FromRgb(0, 0, 0);
            ColorButtonHover = Color.FromRgb(250, 250, 250);
            ColorIcon = Colors.Transparent;
            Panorama = true;
            MaxWidth = 800;
            ButtonAlignment = "center";
            BackgroundStyle = "stars";
            // Opacity is a percentage from 0 to 100, which the editor shows as 0.2 for this
            // default.
            BackgroundOpacity = 20;
            Icon = "";
            ButtonIcon = "";
            IconWidth = 100;
            IconAlignment = "center";
            PictureUID = "";
            IconUID = "";
            RoundIcon = false;
        }

        /// <summary>
        /// Marked Localized, as is FactLinkText; the drag and drop methods also read and write this
        /// HTML text.
        /// </summary>
        [NGObjectMappedProperty("facttext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFactBox, Localized = true)]
        public string FactText { get; set; }

        [NGObjectMappedProperty("factlink", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string FactLink { get; set; }

        [NGObjectMappedProperty("factlinktext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFactBox, Localized = true)]
        public string FactLinkText { get; set; }

        /// <summary>
        /// Mapped form of ColorBackground: the getter turns the colour into web colour text and the
        /// setter parses it back, passing a colour as the conversion's second argument; each
        /// Verbose property below follows this pattern with its own second argument.
        /// </summary>
        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
            set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(4, 47, 54)); }
        }
        /// <summary>
        /// Not mapped itself; only the Verbose string property above is stored.
        /// </summary>
        public Color ColorBackground { get; set; }

        [NGObjectMappedProperty("colortext", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorTextVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorText); }
            set { ColorText = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255)); }
        }
        public Color ColorText { get; set; }

        [NGObjectMappedProperty("colorbuttonbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorButtonBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorButtonBackground); }
            set { ColorButtonBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(250, 202, 10)); }
        }
        public Color ColorButtonBackground { get; set; }

        [NGObjectMappedProperty("colorbuttontext", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorButtonTextVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorButtonText); }
            set { ColorButtonText = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255)); }
        }
        public Color ColorButtonText { get; set; }

        [NGObjectMappedProperty("colorbuttonhover", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorButtonHoverVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorButtonHover); }
            set { ColorButtonHover = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0, 0, 0)); }
        }
        public Color ColorButtonHover { get; set; }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFactBox)]
        public bool Panorama { get; set; }

        [NGObjectMappedProperty("maxwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactBox)]
        public int MaxWidth { get; set; }

        [NGObjectMappedProperty("buttonalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ButtonAlignment { get; set; }

        [NGObjectMappedProperty("backgroundstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string BackgroundStyle { get; set; }

        /// <summary>
        /// Percentage of background opacity, which the editor divides by 100.
        /// </summary>
        [NGObjectMappedProperty("backgroundopacity", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactBox)]
        public int BackgroundOpacity { get; set; }

        [NGObjectMappedProperty("icon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string Icon { get; set; }

        [NGObjectMappedProperty("buttonicon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ButtonIcon { get; set; }

        /// <summary>
        /// Passes Transparent to the conversion, the same colour the constructor gives ColorIcon.
        /// </summary>
        [NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string ColorIconVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorIcon); }
            set { ColorIcon = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }
        public Color ColorIcon { get; set; }

        [NGObjectMappedProperty("iconwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFactBox)]
        public int IconWidth { get; set; }

        [NGObjectMappedProperty("iconalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string IconAlignment { get; set; }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string PictureUID { get; set; }


        [NGObjectMappedProperty("iconuid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFactBox)]
        public string IconUID { get; set; }


        [NGObjectMappedProperty("roundicon", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFactBox)]
        public bool RoundIcon { get; set; }


        /// <summary>
        /// The new instance starts with the constructor defaults and is then handed to
        /// base.CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphFactBox clone = new NGPluginParagraphFactBox();
            base.CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// Creates a new Preview element on each call.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Offers FactText under the NGHTMLText format so the host can take the paragraph's HTML as
        /// data.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData("NGHTMLText", FactText);
            return dataObject;
        }

        /// <summary>
        /// Replaces FactText only when the dragged object holds a string in the NGHTMLText format;
        /// otherwise the paragraph is unchanged.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            string draggedText = draggedObject.GetData("NGHTMLText") as string;
            if (draggedText != null)
                this.FactText = draggedText;
        }
    }
}
