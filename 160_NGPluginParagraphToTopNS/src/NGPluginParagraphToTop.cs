/*
 * A paragraph model for a to-top element, persisted through three mapped string properties under
 * the "paragraphtotop" domain. The color is stored as a web-color string in ToTopColorVerbose and
 * exposed as a Color through ToTopColor, which converts in both directions. The constructor sets
 * the plugin name and default style, color and alignment. Clone and CreatePreview supply a copy
 * and a preview element.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;

namespace NGPluginParagraphToTopNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphToTop : NGPluginParagraph
    {
        public const string DomainParagraphToTop = "paragraphtotop";

        public NGPluginParagraphToTop()
        {
            // Matches the Name that NGPluginParagraphFactoryToTop reports.
            PluginName = "NGPluginParagraphToTop";

            ToTopStyle = "totopchevron";
            ToTopColor = Color.FromRgb(68,68,68);
            ToTopAlignment = "right";
        }
     
        [NGObjectMappedPropertyAttribute("totopstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphToTop)]
        public string ToTopStyle { get; set; }

        [NGObjectMappedPropertyAttribute("totopalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphToTop)]
        public string ToTopAlignment { get; set; }

        /// <summary>
        /// This string is the persisted form of the color. ToTopColor is not mapped and is derived
        /// from it.
        /// </summary>
        [NGObjectMappedPropertyAttribute("totopcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphToTop)]
        public string ToTopColorVerbose { get; set; }

        public Color ToTopColor 
        { 
            // Converted again on every read, so setting ToTopColorVerbose directly changes
            // ToTopColor. The gray passed here is the same as the constructor default.
            get => NGColor.ConvertWebColorToRGB(ToTopColorVerbose, Color.FromRgb(68,68,68));
            set => ToTopColorVerbose = NGColor.ConvertRGBToWebColor(value);
        }

        public override NGObjectMapped Clone()
        {
            // The new instance already carries the constructor defaults before CloneTo copies onto
            // it.
            NGPluginParagraphToTop clone = new NGPluginParagraphToTop();
            CloneTo(clone);
            return clone;
        }
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
