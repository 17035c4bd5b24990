/*
 * Defines the persisted content and look of the under-construction page: picture, background, and
 * font, color and style for caption, summary, links and footer. Each mapped property carries a key
 * and the "underconstruction" domain, while the inherited IsEnabled uses the base class's own
 * domain. Color values are not mapped themselves; each has a string twin that converts to and from
 * web color text, and only the twin is stored. Caption, summary, links and footer are marked
 * Localized. The link list is kept as one XML string that the two static helpers build from
 * ListItemLink objects and parse back.
 */
using System.Windows.Media;
using System.Xml.Linq;
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginUnderConstructionNS
{
    [NGObjectMapped("NGPluginUnderConstSettings")]
    public class NGPluginUnderConstructionSettings : NGPluginUnderConstructionSettingsBase
    {
        // Settings for picture

        public const string DomainUnderConstruction = "underconstruction";

        /// <summary>
        /// Mapped with the UID property type rather than as plain text; the constructor starts it
        /// as an empty string.
        /// </summary>
        [NGObjectMappedProperty("picture", NGProperty.PropertyTypes.TypeUID, Domain = DomainUnderConstruction)]
        public string Picture { get; set; }

        #region Background configuration

        /// <summary>
        /// Not mapped itself; it is loaded and saved only through BackgroundVerbose.
        /// </summary>
        public Color Background { get; set; }

        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string BackgroundVerbose
        {
            get
            {
                // Converts on every read, so the stored text and the Color can never disagree.
                return NGColor.ConvertRGBToWebColor(this.Background);
            }

            set
            {
                // Writing the mapped text lands directly in Background, which is the value the
                // rest of the code reads.
                this.Background = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        #endregion Background configuration

        #region Caption configuration

        /// <summary>
        /// Localized like the summary, so each language of the project keeps its own caption.
        /// </summary>
        [NGObjectMappedProperty("caption", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction, Localized = true)]
        public string Caption { get; set; }

        /// <summary>
        /// Font family is stored by name as plain text; the constructor default is "Tahoma".
        /// </summary>
        [NGObjectMappedProperty("captionfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string CaptionFontFamily { get; set; }

        [NGObjectMappedProperty("captionfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int CaptionFontSize { get; set; }

        /// <summary>
        /// Like every Color here, kept only in memory and persisted through the matching Verbose
        /// string.
        /// </summary>
        public Color CaptionFontColor { get; set; }

        [NGObjectMappedProperty("captionfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string CaptionFontColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.CaptionFontColor);
            }

            set
            {
                this.CaptionFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }


        /// <summary>
        /// Bold and italic are independent flags, so both can be on at once.
        /// </summary>
        [NGObjectMappedProperty("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool CaptionBold { get; set; }

        [NGObjectMappedProperty("captionitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool CaptionItalic { get; set; }

        #endregion Caption configuration

        #region Summary configuration

        /// <summary>
        /// Localized, so each project language keeps its own summary text alongside the caption.
        /// </summary>
        [NGObjectMappedProperty("summary", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction, Localized = true)]
        public string Summary { get; set; }

        [NGObjectMappedProperty("summaryfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string SummaryFontFamily { get; set; }

        /// <summary>
        /// Point size as a plain int; the constructor default is 14, and 36 for the caption.
        /// </summary>
        [NGObjectMappedProperty("summaryfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int SummaryFontSize { get; set; }

        public Color SummaryFontColor { get; set; }

        [NGObjectMappedProperty("summaryfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string SummaryFontColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.SummaryFontColor);
            }

            set
            {
                this.SummaryFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        /// <summary>
        /// Bold and italic for the summary both start false in the constructor.
        /// </summary>
        [NGObjectMappedProperty("summarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool SummaryBold { get; set; }

        [NGObjectMappedProperty("summaryitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool SummaryItalic { get; set; }

        #endregion Summary configuration

        #region Link configuration

        /// <summary>
        /// Link styling applies to all entries in Links together; individual links carry only
        /// caption and URL.
        /// </summary>
        [NGObjectMappedProperty("linkfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string LinkFontFamily { get; set; }

        [NGObjectMappedProperty("linkfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int LinkFontSize { get; set; }

        public Color LinkFontColor { get; set; }

        [NGObjectMappedProperty("linkfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string LinkFontColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.LinkFontColor);
            }

            set
            {
                this.LinkFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }


        [NGObjectMappedProperty("linkbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool LinkBold { get; set; }

        [NGObjectMappedProperty("linkitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool LinkItalic { get; set; }

        /// <summary>
        /// Button fill for links in the normal state; BackgroundLinkHover is the fill while
        /// hovered.
        /// </summary>
        public Color BackgroundLink { get; set; }

        [NGObjectMappedProperty("backgroundlink", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string BackgroundLinkVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.BackgroundLink);
            }

            set
            {
                // SteelBlue here is the same color the constructor uses as the default fill.
                this.BackgroundLink = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
            }
        }


        public Color BackgroundLinkHover { get; set; }

        [NGObjectMappedProperty("backgroundlinkhover", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string BackgroundLinkHoverVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.BackgroundLinkHover);
            }

            set
            {
                // LightSteelBlue matches the constructor's default hover fill.
                this.BackgroundLinkHover = NGColor.ConvertWebColorToRGB(value, Colors.LightSteelBlue);
            }
        }

        /// <summary>
        /// Padding and corner radius are plain ints with constructor defaults of 8, 8 and 6.
        /// </summary>
        [NGObjectMappedProperty("linkpaddingvertical", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int LinkPaddingVertical { get; set; }

        [NGObjectMappedProperty("linkpaddinghorizontal", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int LinkPaddingHorizontal { get; set; }

        [NGObjectMappedProperty("linkroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int LinkRoundedCorners { get; set; }

        /// <summary>
        /// Holds the XML text produced by ItemsToString; being Localized, each language keeps its
        /// own link list. An empty string stands for no links.
        /// </summary>
        [NGObjectMappedProperty("links", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction, Localized = true)]
        public string Links { get; set; }

        /// <summary>
        /// Builds one &lt;link&gt; element per item inside a &lt;links&gt; root, keeping the input
        /// order. An empty sequence gives "&lt;links /&gt;".
        /// </summary>
        internal static string ItemsToString(IEnumerable<ListItemLink> links)
        {
            XElement linksElement = new XElement("links");

            foreach (var link in links)
            {
                var linkElement = new XElement("link");

                // Empty captions and URLs are left out entirely; StringToItems reads a missing
                // element back with string.Empty as its fallback value.
                if (link.Caption != string.Empty)
                {
                    linkElement.Add(new XElement("caption", link.Caption));
                }

                if (link.LinkUrl != string.Empty)
                {

                    linkElement.Add(new XElement("linkurl", link.LinkUrl));
                }

                linksElement.Add(linkElement);
            }

            // DisableFormatting keeps the text on one line with no indentation. For example, a
            // single item with caption "Home" and an empty URL gives
            // <links><link><caption>Home</caption></link></links>.
            return linksElement.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Inverse of ItemsToString. It returns a new list, in document order, for the list editor
        /// to work on.
        /// </summary>
        internal static IEnumerable<ListItemLink> StringToItems(string value)
        {
            List<ListItemLink> links = new List<ListItemLink>();

            // Null or empty input yields an empty list without parsing, so the constructor's Links
            // = string.Empty reads as no links.
            if (!string.IsNullOrEmpty(value))
            {
                // XElement.Parse throws XmlException on malformed text, and nothing here catches
                // it.
                var linksElement = XElement.Parse(value);

                // Only direct <link> children of the root are read, and the root's own name is not
                // checked.
                foreach (XElement linkElement in linksElement.Elements("link"))
                {
                    links.Add(new ListItemLink
                    {
                        Caption = linkElement.Element("caption").SafeValue(string.Empty),
                        LinkUrl = linkElement.Element("linkurl").SafeValue(string.Empty),
                    });
                }
            }

            return links;
        }

        #endregion Link configuration

        #region Footer configuration

        [NGObjectMappedProperty("footer", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction, Localized = true)]
        public string Footer { get; set; }

        [NGObjectMappedProperty("footerfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string FooterFontFamily { get; set; }

        [NGObjectMappedProperty("footerfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainUnderConstruction)]
        public int FooterFontSize { get; set; }

        public Color FooterFontColor { get; set; }

        [NGObjectMappedProperty("footerfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainUnderConstruction)]
        public string FooterFontColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.FooterFontColor);
            }

            set
            {
                this.FooterFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }


        [NGObjectMappedProperty("footerbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool FooterBold { get; set; }

        [NGObjectMappedProperty("footeritalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainUnderConstruction)]
        public bool FooterItalic { get; set; }

        #endregion

        /// <summary>
        /// Defaults match the values NGSpecialPageTemplate starts with. Caption and Summary come
        /// from the plugin resources, and the string cast throws InvalidCastException if the
        /// resource holds a different type. Picture, Links and Footer start empty.
        /// </summary>
        public NGPluginUnderConstructionSettings()
        {
            // Picture

            this.Picture = string.Empty;

            // Background

            this.Background = Colors.White;

            // Caption

            this.Caption = (string)PluginResources.Instance["resourceCaption"];

            this.CaptionFontFamily = "Tahoma";
            this.CaptionFontSize = 36;
            this.CaptionFontColor = Colors.SteelBlue;
            this.CaptionBold = true;
            this.CaptionItalic = false;

            // Summary

            this.Summary = (string)PluginResources.Instance["resourceSummary"];

            this.SummaryFontFamily = "Tahoma";
            this.SummaryFontSize = 14;
            this.SummaryFontColor = Colors.DimGray;
            this.SummaryBold = false;
            this.SummaryItalic = false;

            // Link

            this.Links = string.Empty;

            this.LinkFontFamily = "Tahoma";
            this.LinkFontSize = 14;
            this.LinkFontColor = Colors.White;
            this.LinkBold = true;
            this.LinkItalic = false;

            this.LinkPaddingHorizontal = 8;
            this.LinkPaddingVertical = 8;
            this.LinkRoundedCorners = 6;
            this.BackgroundLink = Colors.SteelBlue;
            this.BackgroundLinkHover = Colors.LightSteelBlue;

            // Footer

            this.Footer = string.Empty;

            this.FooterFontFamily = "Tahoma";
            this.FooterFontSize = 13;
            this.FooterFontColor = Colors.DimGray;
            this.FooterBold = false;
            this.FooterItalic = false;
        }

        /// <summary>
        /// A new instance of this derived type is created first so the copy keeps the full set of
        /// properties, and then CloneTo fills it from this object.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginUnderConstructionSettings clone = new NGPluginUnderConstructionSettings();

            this.CloneTo(clone);

            return clone;
        }
    }
}
