/*
 * Holds border styling values with defaults set in the constructor. Each value is kept as a typed
 * property and mirrored by a string property. Only the string properties carry the mapping
 * attribute in the "border" domain. They convert through ToString on read and through a
 * string-parsing constructor or NGColor on write. NGSettingsBorder derives from this class and
 * adds its own style fields.
 */
using System.Windows.Media;
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Rahmeneigenschaften für neue NGAccessoires
    /// </summary>
    [NGObjectMappedAttribute("NGPluginBorderStandardSettings")]
    public class NGSettingsBorderStandard : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainBorder = "border";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGSettingsBorderStandard() : base()
        {
            // A new setting uses these defaults until mapped strings or CloneTo overwrite them.
            // Every typed property gets a non-null value, which the string getters rely on.
            this.Background = NGBackground.CreateSolidColor(Colors.White);
            this.BorderColor = Colors.LightGray;
            this.BorderWidth = new NGMargin(1);
            this.Margin = new NGMargin(0);
            this.Padding = new NGMargin(10);
            this.Shadow = new NGShadow(0, 3, 3, NGShadow.Directions.SE);
            this.RoundedCorners = new NGRoundedCorners(0);
            this.Id = "Border";
        }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        public NGBackground Background { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string BackgroundVerbose 
        {
            // Calls ToString on Background, so Background must not be null when this property is
            // read.
            get { return this.Background.ToString(); }
            // Replaces Background with a new NGBackground parsed from the string instead of
            // changing the current object.
            set { this.Background = new NGBackground(value); }
        }

        public NGMargin BorderWidth { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("borderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder)]
        public string BorderWidthVerbose
        {
            // Same pattern as BackgroundVerbose: the string round-trips through NGMargin's
            // ToString and its string constructor.
            get { return this.BorderWidth.ToString(); }
            set { this.BorderWidth = new NGMargin(value); }
        }


        public Color BorderColor { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("bordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string BorderColorVerbose
        {
            // Converts through NGColor in both directions, with Colors.White as the converter's
            // second argument on write.
            get { return NGColor.ConvertRGBToWebColor(this.BorderColor); }
            set { this.BorderColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public NGMargin Margin { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("margin", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder)]
        public string MarginVerbose
        {
            // Margin and Padding use the same NGMargin type, so both accept the same string
            // format.
            get { return this.Margin.ToString(); }
            set { this.Margin = new NGMargin(value); }
        }

        public NGMargin Padding { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("padding", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder)]
        public string PaddingVerbose
        {
            get { return this.Padding.ToString(); }
            set { this.Padding = new NGMargin(value); }
        }

        public NGShadow Shadow { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("shadow", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder)]
        public string ShadowVerbose
        {
            // Shadow round-trips through its own string constructor, and reading requires a
            // non-null Shadow.
            get { return this.Shadow.ToString(); }
            set { this.Shadow = new NGShadow(value); }
        }

        public NGRoundedCorners RoundedCorners { get; set; }

        /// <summary>
        /// Akzessor für NG
        /// </summary>
        [NGObjectMappedProperty("roundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainBorder)]
        public string RoundedCornersVerbose
        {
            get { return this.RoundedCorners.ToString(); }
            set { this.RoundedCorners = new NGRoundedCorners(value); }
        }

        /// <summary>
        /// Creates an instance with constructor defaults and lets the inherited CloneTo copy the
        /// values into it. NGSettingsBorder overrides this to return its own type.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGSettingsBorderStandard newSettings = new NGSettingsBorderStandard();
            this.CloneTo(newSettings);
            return newSettings;
        }

    }
}
