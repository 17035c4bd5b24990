using System.Windows.Media;
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// The mapped name and the Domain value on each property identify these settings when stored.
    /// </summary>
    [NGObjectMappedAttribute("NGSettingsAccordion")]
    public class NGSettingsAccordion : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainAccordion = "accordion";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGSettingsAccordion() : base()
        {
            // These defaults match the fallbacks of the colour accessors below, so an unreadable
            // web colour restores the constructor value.
            this.StyleUID = "default";
            this.Animate = false;
            this.ColorLine = Colors.LightGray;
            this.ColorIcon = Color.FromRgb(48, 48, 48);
            // A line width of 0 is the starting value.
            this.WidthLine = 0;
            this.MarginBottom = 20;
            this.Id = "Accordion";
        }

        /// <summary>
        /// Id des Styles
        /// </summary>
        [NGObjectMappedProperty("styleuid", NGProperty.PropertyTypes.TypeString, Domain = DomainAccordion)]
        public string StyleUID { get; set; }

        /// <summary>
        /// die Teilelemente sollen mit Animation geöffnet und geschlossen werden
        /// </summary>
        [NGObjectMappedProperty("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainAccordion)]
        public bool Animate { get; set; }

        /// <summary>
        /// Farbe der Teilelemente
        /// </summary>
        public Color ColorLine { get; set; }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        [NGObjectMappedProperty("colorvalueline", NGProperty.PropertyTypes.TypeString, Domain = DomainAccordion, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueLine
        {
            // ColorLine itself is not mapped; it is stored through this string.
            get { return NGColor.ConvertRGBToWebColor(ColorLine); }
            // Falls back to light grey when the string cannot be converted.
            set { ColorLine = NGColor.ConvertWebColorToRGB(value, Colors.LightGray); }
        }

        /// <summary>
        /// Farbe des Plus-/Minussymbols
        /// </summary>
        public Color ColorIcon { get;  set; }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        [NGObjectMappedProperty("colorvalueicon", NGProperty.PropertyTypes.TypeString, Domain = DomainAccordion, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueIcon
        {
            get { return NGColor.ConvertRGBToWebColor(ColorIcon); }
            // Falls back to the same dark grey the constructor sets.
            set { ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(48,48,48)); }
        }

        /// <summary>
        /// Breite der Linie
        /// </summary>
        [NGObjectMappedProperty("widthline", NGProperty.PropertyTypes.TypeInt, Domain = DomainAccordion)]
        public int WidthLine { get; set; }

        /// <summary>
        /// Rand unterhalb der Lines
        /// </summary>
        [NGObjectMappedProperty("marginbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainAccordion)]
        public int MarginBottom { get; set; }

        /// <summary>
        /// erstellt eine Kopie der Settings
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            // Creates an accordion settings instance so the copy keeps its type before the base
            // copy runs.
            NGSettingsAccordion newSettings = new NGSettingsAccordion();
            this.CloneTo(newSettings);
            return newSettings;
        }

    }
}
