using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;

using ZalvaRo;
using System.Windows.Media.Animation;

namespace NGPluginParagraphSFXPopTextNS
{
    /// <summary>
    /// This class is the core of a NGPluginParagraph.
    /// 
    /// It needs to inherit from NGPluginParagraph.
    /// It needs to have the NGObjectMappedAttribute("NGPluginParagraph") in front of the class definition.
    /// 
    /// You may want to add additional properties to be saved for your paragraph. 
    /// In this case, please use NGObjectMapped compatible Attributes
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSFXPopText : NGPluginParagraph
    {
        /// <summary>
        /// Shared Domain for every mapped property below, which groups this paragraph's saved
        /// settings.
        /// </summary>
        public const string DomainParagraphSFXPopText = "paragraphsfxpoptext";
        /// <summary>
        /// Your constructor will have to call the base constructor with the plugin name
        /// </summary>
        public NGPluginParagraphSFXPopText()
        {
            // Must match the factory's Name property exactly, because the string links saved
            // paragraphs back to this plugin.
            PluginName = "NGPluginParagraphSFXPopText"; // must be as defined in the plugin factory
            Text = "";
            StartColor = Colors.Transparent;
            EndColor = Colors.Transparent;
            // These defaults fall inside the editor slider ranges: offset 0–200, font size
            // 100–500, duration 100–5000, blur 0–20.
            Offset = 50;
            FontSizePercent = 200;
            Duration = 1000;
            Blur = 0;
        }

        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXPopText, Localized = true)]
        public string Text { get; set; } 
       

        /// <summary>
        /// Not mapped itself; it is persisted through StartColorVerbose as a web colour string.
        /// </summary>
        public Color StartColor { get; set; }
        [NGObjectMappedProperty("startcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXPopText)]
        public string StartColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(StartColor);
            }
            set
            {
                // Text that cannot be read as a colour becomes Transparent rather than throwing.
                StartColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);

            }
        }

        public Color EndColor { get; set; }
        [NGObjectMappedProperty("endcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXPopText)]
        public string EndColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(EndColor);
            }
            set
            {
                // Same fallback as StartColorVerbose: text that cannot be read as a colour becomes
                // Transparent.
                EndColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);

            }
        }

        /// <summary>
        /// The int properties are marked Localized, so each language of the project can hold its
        /// own value.
        /// </summary>
        [NGObjectMappedProperty("offset", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXPopText, Localized = true)]
        public int Offset { get; set; }

        [NGObjectMappedProperty("blur", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXPopText, Localized = true)]
        public int Blur { get; set; }

        [NGObjectMappedProperty("fontsizepercent", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXPopText, Localized = true)]
        public int FontSizePercent { get; set; }

        [NGObjectMappedProperty("duration", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXPopText, Localized = true)]
        public int Duration { get; set; }

        /// <summary>
        /// returns a deep copy of this plugin paragraph. The paragraph does not have any relation to any 
        /// paragraph group it may be included in.
        /// 
        /// Attention - make sure to copy all parameters.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphSFXPopText clone;

            // Starting from a fresh instance gives the constructor defaults before CloneTo copies
            // the values over them.
            clone = new NGPluginParagraphSFXPopText();
            CloneTo(clone);

            return clone;
        }

        // Preview in a NGBoard
        public override FrameworkElement CreatePreview()
        {
            // A new Preview is created on each call, independent of this paragraph's settings.
            return new Preview();
        }

    }
    
}
