/*
 * Holds column-layout styling for column group containers: a separator color and width, a gutter,
 * a bottom margin and a panoramic background, with defaults from the constructor. Color and
 * background are stored as typed values and exposed to mapping as strings in the "columns" domain,
 * while the integers are mapped directly. Clone builds a default instance and lets the inherited
 * CloneTo fill it.
 */
using System.Windows.Media;
using System.Windows;

namespace ZalvaRo
{
    [NGObjectMappedAttribute("NGSettingsColumns")]
    public class NGSettingsColumns : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainColumns = "columns";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGSettingsColumns() : base()
        {
            // ColorSeparator starts as Colors.LightGray, the same color that ColorValueSeparator
            // passes to NGColor when it converts a string.
            this.ColorSeparator = Colors.LightGray;
            this.WidthSeparator = 0;
            // The integer settings have no range check, so any value passes through unchanged.
            this.Gutter = 40;
            this.MarginBottom = 20;
            this.PanoramicBackground = NGPanoramicBackground.None;
            this.Id = "Columns";
        }

        public Color ColorSeparator { get; set; }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        [NGObjectMappedProperty("colorvalueseparator", NGProperty.PropertyTypes.TypeString, Domain = DomainColumns, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueSeparator
        {
            get { return NGColor.ConvertRGBToWebColor(ColorSeparator); }
            set { ColorSeparator = NGColor.ConvertWebColorToRGB(value, Colors.LightGray); }
        }

        /// <summary>
        /// Breite der Trennlinie
        /// </summary>
        [NGObjectMappedProperty("widthseparator", NGProperty.PropertyTypes.TypeInt, Domain = DomainColumns)]
        public int WidthSeparator { get; set; }

        /// <summary>
        /// Breite der Lücke zwischen den Spalten
        /// </summary>
        [NGObjectMappedProperty("gutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainColumns)]
        public int Gutter { get; set; }

        /// <summary>
        /// Rand unterhalb der Spalten
        /// </summary>
        [NGObjectMappedProperty("marginbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainColumns)]
        public int MarginBottom { get; set; }

        /// <summary>
        /// Backing field shared by PanoramicBackground and PanoramicBackgroundVerbose.
        /// </summary>
        NGPanoramicBackground panoramicBackground;
        /// <summary>
        /// Accessor
        /// </summary>
        public NGPanoramicBackground PanoramicBackground 
        {
            get { return this.panoramicBackground; }
            // Raises OnPropertyChanged on every assignment, whether or not the value differs.
            set { this.panoramicBackground = value; OnPropertyChanged("PanoramicBackground"); }
        }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        [NGObjectMappedProperty("panoramicbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainColumns)]
        public string PanoramicBackgroundVerbose
        {
            get { return this.panoramicBackground.ToString(); }
            // Writes the backing field directly, so setting the string form raises no
            // PropertyChanged, unlike PanoramicBackground.
            set { this.panoramicBackground = NGPanoramicBackground.CreateFromString(value); }
        }

        public override NGObjectMapped Clone()
        {
            NGSettingsColumns newSettings = new NGSettingsColumns();
            this.CloneTo(newSettings);
            return newSettings;
        }
    }
}
