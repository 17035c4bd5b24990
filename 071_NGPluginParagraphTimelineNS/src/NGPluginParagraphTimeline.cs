using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// Diese Klasse bildet die Daten einer NGPluginParagraphTimeline-Instanz ab.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTimeline : NGPluginParagraph
    {
        // zusätzlich zu den eingebauten DomainParagraph und DomainParagraphExtended sind wir auf die Domain Paragraph Timeline eingestiegen.
        public const string DomainParagraphTimeline = "paragraphtimeline";

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public  NGPluginParagraphTimeline() : base()
        {
            // Defaults for a new paragraph: items empty, dark colour 221,221,221 and bright colour
            // white, no animation, two columns.
            PluginName            = "NGPluginParagraphTimeline";
            Items                 = new System.Collections.Generic.List<string>();
            ColorDark             = Color.FromRgb(221,221,221);
            ColorBright           = Color.FromRgb(255,255,255);
            Animate               = false;
            Columns               = 2;
        }

        /// <summary>
        /// The items of the List.
        /// </summary>
        /// <returns></returns>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTimeline, Localized = true, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public System.Collections.Generic.List<string> Items { get; set; }

        /// <summary>
        /// Should the diagram be animated to 100% on first visit of the page?
        /// </summary>
        /// <param></param>
        [NGObjectMappedProperty("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTimeline)]
        public bool Animate { get; set; }

        /// <summary>
        /// Number of columns to display. At the moment, only two are supported columns = 2. Otherwise, the data will be displayed in one big column.
        /// </summary>
        /// <returns></returns>
        [NGObjectMappedProperty("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTimeline)]
        public int Columns { get; set; }

        /// <summary>
        /// Color, that is used for the multiplicity 1/n part.
        /// </summary>
        /// <returns></returns>
        public Color ColorDark { get; set; }

        ///<summary>
        ///Color, that is used for the multiplicity 1/n part as web color.
        ///</summary>
        ///<returns></returns>
        [NGObjectMappedProperty("dark", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTimeline)]
        public string ColorDarkVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorDark);
            }
            set
            {
                // An unparsable web colour falls back to 221,221,221, the same value the
                // constructor sets, so the loaded colour never stays undefined.
                ColorDark = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(221, 221, 221));
            }
        }

        /// <summary>
        /// Color, that is used for the multiplicity 1 to n part.
        /// </summary>
        /// <returns></returns>
        public Color ColorBright { get; set; }

        /// <summary>
        /// Color, that is used for the multiplicity 1 to n part as web color.
        /// </summary>
        /// <returns></returns>
        [NGObjectMappedProperty("bright", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTimeline)]
        public string ColorBrightVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorBright);
            }
            set
            {
                // An unparsable web colour falls back to white, matching the constructor default.
                ColorBright = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255));
            }
        }


        /// <summary>
        /// CReates a copy of this object.
        /// </summary>
        /// <returns>cloned copy of this object.</returns>
        public override NGObjectMapped Clone() 
        {
            // Copying starts from a freshly constructed instance, so its defaults are in place
            // before CloneTo copies the values over.
            NGPluginParagraphTimeline theClone = new NGPluginParagraphTimeline();
            CloneTo(theClone);
            return theClone;
        }

        /// <summary>
        /// Gets the preview control that is shown in the paragraph selection form.
        /// </summary>
        public override System.Windows.FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
