/*
 * Stores the chosen layout style, its variant, the color palette and the layout type used for
 * them, as four string properties mapped in the "layoutstyle" domain. Clone creates a default
 * instance and lets the inherited CloneTo fill it.
 */
namespace ZalvaRo
{
    [NGObjectMappedAttribute("NGSettingsLayoutStyle")]
    public class NGSettingsLayoutStyle : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainLayoutStyle = "layoutstyle";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGSettingsLayoutStyle() : base()
        {
            // Id reuses the domain constant, so this setting's Id and its mapping domain are the
            // same string.
            this.Id = DomainLayoutStyle;
            this.LayoutStyleId = "";
            this.LayoutSubStyleId = "";
            // Only the layout type has a non-empty default; the style, variant and palette ids
            // start empty.
            this.LayoutStyleType = "NGPluginLayoutFlexR"; 
            this.PaletteId = "";
        }

        /// <summary>
        /// Id des Layoutstyles (ohne Varianten)
        /// </summary>
        [NGObjectMappedProperty("layoutstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutStyle)]
        public string LayoutStyleId { get; set; }

        /// <summary>
        /// Id der Variante
        /// </summary>
        [NGObjectMappedProperty("layoutsubstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutStyle)]
        public string LayoutSubStyleId { get; set; }

        /// <summary>
        /// Id der Farbpalette
        /// </summary>
        [NGObjectMappedProperty("palette", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutStyle)]
        public string PaletteId { get; set; }

        /// <summary>
        /// Id des im Moment dafür verwendeten Layouts
        /// </summary>
        [NGObjectMappedProperty("layouttype", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutStyle)]
        public string LayoutStyleType { get; set; }

        /// <summary>
        /// A fresh instance starts with the constructor defaults before CloneTo overwrites them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGSettingsLayoutStyle newSettings = new NGSettingsLayoutStyle();
            this.CloneTo(newSettings);
            return newSettings;
        }
    }
}
