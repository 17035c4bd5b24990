/*
 * Holds the settings of one embedded-frame paragraph: URL, height, border, scrolling, panorama
 * mode, cookie options and extra head code. Mapped properties are stored under the
 * "paragraphiframe" domain by the NGObjectMapped attributes. The border colour is kept as a WPF
 * Color and persisted only through a web-colour string property.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;

namespace NGPluginParagraphIFrameNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphIFrame : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property below uses this string as its Domain.
        /// </summary>
        public const string DomainParagraphIFrame = "paragraphiframe";

        /// <summary>
        /// These defaults apply to new paragraphs, and also to any mapped property that the loaded
        /// data leaves unset.
        /// </summary>
        public NGPluginParagraphIFrame()
        {
            PluginName = "NGPluginParagraphIFrame";
            Url = "";
            FrameBorderColor = Colors.LightGray;
            FrameBorderWidth = 1;
            Height = 200;
            Scrolling = "auto";
            // "allwaysboxed" is one of the three strings the editor reads and writes.
            Panorama = "allwaysboxed";
            CookieId = "";
            ShowCookieMessage = true;
            HeadCode = "";
        }

        [NGObjectMappedProperty("url", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphIFrame)]
        public string Url { get; set; }

        [NGObjectMappedProperty("height", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphIFrame)]
        public int Height { get; set; }

        [NGObjectMappedProperty("cookieid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphIFrame)]
        public string CookieId { get; set; }

        [NGObjectMappedProperty("showcookiemessage", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphIFrame)]
        public bool ShowCookieMessage { get; set; }

        /// <summary>
        /// Not mapped itself; FrameBorderColorVerbose stores it.
        /// </summary>
        public Color FrameBorderColor { get; set; }

        [NGObjectMappedProperty("framebordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphIFrame)]
        public string FrameBorderColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(FrameBorderColor); }
            // Parses the stored string and passes LightGray as the default colour, matching the
            // constructor.
            set { FrameBorderColor = NGColor.ConvertWebColorToRGB(value, Colors.LightGray); }
        }

        [NGObjectMappedProperty("frameborderwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphIFrame)]
        public int FrameBorderWidth { get; set; }

        [NGObjectMappedProperty("scrolling", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphIFrame)]
        public string Scrolling { get; set; }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphIFrame)]
        public string Panorama { get; set; }

        [NGObjectMappedProperty("headcode", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphIFrame)]
        public string HeadCode { get; set; }

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphIFrame clone = new NGPluginParagraphIFrame();
            // CloneTo copies the base and mapped state into the freshly constructed instance, so
            // its constructor defaults are overwritten.
            CloneTo(clone);

            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
