/*
 * Data model for a table-of-contents paragraph. It keeps a style UID and an icon color. The color
 * is persisted through ColorValueIcon as a web color string. Clone creates a new instance of this
 * type and copies state into it with CloneTo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTOCNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTOC : NGPluginParagraph
    {
        public const string DomainParagraphTOC = "paragraphtoc";

        public NGPluginParagraphTOC()
        {
            PluginName = "NGPluginParagraphTOC";

            // New paragraphs start with the "default" style and a gray icon of 85 on each channel.
            PluginStyle = "default";
            ColorIcon = Color.FromRgb(85, 85, 85);
        }

        [NGObjectMappedProperty("pluginstyle", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTOC.DomainParagraphTOC)]
        public string PluginStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Not mapped itself, so it is stored and loaded only through ColorValueIcon.
        /// </summary>
        public Color ColorIcon { get; set; }
        [NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTOC.DomainParagraphTOC)]
        public String ColorValueIcon
        {
            get { return NGColor.ConvertRGBToWebColor(ColorIcon); }
            // The second argument is a different gray, 0x30 on each channel, from the 85 default
            // set in the constructor.
            set { ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0x30, 0x30, 0x30)); }
        }

        public override NGObjectMapped Clone()
        {
            // A new instance of this type is created so the clone keeps the TOC type.
            NGPluginParagraphTOC newNGPluginParagraphTOC = new NGPluginParagraphTOC();
            CloneTo(newNGPluginParagraphTOC);
            return newNGPluginParagraphTOC;
        }
        #region UI

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        #endregion
    }
}
