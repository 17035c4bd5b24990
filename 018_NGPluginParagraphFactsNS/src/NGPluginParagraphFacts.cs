/*
 * Defines the stored facts paragraph, with each mapped property persisted under the paragraphfacts
 * domain. Colors and alignments are kept as typed values but mapped through string-valued Verbose
 * wrappers. The list of facts itself lives as one XML string in Items, which ItemsToString writes
 * and StringToItems reads, both called by the editor control. Settings is the plain field bundle
 * the editor list control uses for the same styling values.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Media;
using System.Xml;

namespace NGPluginParagraphFactsNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphFacts : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped attribute below shares this constant, so all the paragraph's properties
        /// fall in one domain.
        /// </summary>
        public const string DomainParagraphFacts = "paragraphfacts";

        #region Enums
        public enum Alignments
        {
            Left,
            Right,
            Center,
            Justify,
        }
        #endregion

        #region Properties
        /// <summary>
        /// Marked Localized, unlike the other mapped properties, it holds the whole fact list as
        /// XML text, for example
        /// &lt;items&gt;&lt;item&gt;&lt;caption&gt;A&lt;/caption&gt;&lt;/item&gt;&lt;/items&gt;.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFacts, Localized = true)]
        public string Items { get; set; }


        [NGObjectMappedProperty("colorsymbol", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string ColorSymbolVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorSymbol); }
            // Only the Color property holds state; this string form is computed from it on each
            // read and converted into it on each write.
            set { ColorSymbol = NGColor.ConvertWebColorToRGB(value, Colors.DimGray); }
        }

        public Color ColorSymbol { get; set; }


        [NGObjectMappedProperty("colorcaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string ColorCaptionVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorCaption); }
            set { ColorCaption = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        public Color ColorCaption { get; set; }

        [NGObjectMappedProperty("colorsummary", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string ColorSummaryVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorSummary); }
            set { ColorSummary = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        public Color ColorSummary { get; set; }

        [NGObjectMappedProperty("alignmentlink", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string AlignmentLinkVerbose
        {
            get { return NG.EnumToString(AlignmentLink); }
            // Right, passed here, is also the constructor default for the link alignment, and the
            // caption and summary wrappers pass Center and Justify, which match their defaults
            // too.
            set { AlignmentLink = NG.StringToEnum(value, Alignments.Right); }
        }

        public Alignments AlignmentLink { get; set; }

        [NGObjectMappedProperty("alignmentcaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string AlignmentCaptionVerbose
        {
            get { return NG.EnumToString(AlignmentCaption); }
            set { AlignmentCaption = NG.StringToEnum(value, Alignments.Center); }
        }

        public Alignments AlignmentCaption { get; set; }

        [NGObjectMappedProperty("alignmentsummary", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFacts)]
        public string AlignmentSummaryVerbose
        {
            get { return NG.EnumToString(AlignmentSummary); }
            set { AlignmentSummary = NG.StringToEnum(value, Alignments.Justify); }
        }

        public Alignments AlignmentSummary { get; set; }

        /// <summary>
        /// Animate is mapped directly as a bool, so it needs no string wrapper.
        /// </summary>
        [NGObjectMappedProperty("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFacts)]
        public bool Animate { get; set; }


        #endregion

        #region Constructor
        /// <summary>
        /// Sets PluginName to the factory's Name and gives every styling property a default, so a
        /// paragraph with no stored values still has colors, alignments and animation on.
        /// </summary>
        public NGPluginParagraphFacts()
            : base()
        {
            PluginName = "NGPluginParagraphFacts";
            ColorSymbol = Colors.Gray;
            ColorCaption = Colors.Transparent;
            ColorSummary = Colors.Transparent;
            AlignmentLink = Alignments.Right;
            AlignmentCaption = Alignments.Center;
            AlignmentSummary = Alignments.Justify;
            Animate = true;
            Items = "";
        }


        #endregion

        #region Methods

        /// <summary>
        /// The fresh instance starts with the constructor defaults before it is handed to the base
        /// CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            var copy = new NGPluginParagraphFacts();
            base.CloneTo(copy);
            return copy;
        }
        #endregion

     

        #region Serialization

        /// <summary>
        /// Writes one item element per fact, in input order, and leaves out each field equal to "".
        /// A fact with Caption "A" and Summary "B" gives
        /// &lt;item&gt;&lt;caption&gt;A&lt;/caption&gt;&lt;summary&gt;B&lt;/summary&gt;&lt;/item&gt;,
        /// and an empty list gives &lt;items /&gt;. DisableFormatting keeps the result on one line.
        /// </summary>
        internal static string ItemsToString(IEnumerable<ListItemFact> items)
        {
            XElement xml = new XElement("items");
            
            foreach (ListItemFact ai in items)
            {
                var child = new XElement("item");
                if (ai.Caption != "")
                    child.Add(new XElement("caption", ai.Caption));
                if (ai.Summary != "")
                    child.Add(new XElement("summary", ai.Summary));
                if (ai.Icon != "")
                    child.Add(new XElement("icon", ai.Icon));
                if (ai.LinkCaption != "")
                    child.Add(new XElement("linkcaption", ai.LinkCaption));
                if (ai.LinkUid != "")
                    child.Add(new XElement("linkuid", ai.LinkUid));
                if (ai.PictureUid != "")
                    child.Add(new XElement("pictureuid", ai.PictureUid));
                xml.Add(child);
            }
            return xml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Null or empty input yields an empty list; otherwise the text must parse as XML, or
        /// XElement.Parse throws XmlException. Only direct item children are read, and Element
        /// returns null for an absent field, which is handed to SafeValue with "" as the second
        /// argument.
        /// </summary>
        internal static IEnumerable<ListItemFact> StringToItems(string value)
        {
            List<ListItemFact> list = new List<ListItemFact>();
            if (!String.IsNullOrEmpty(value))
            {
                XElement xml = XElement.Parse(value);
                foreach (var element in xml.Elements("item"))
                {
                    list.Add(new ListItemFact()
                    {
                        Caption = element.Element("caption").SafeValue(""),
                        Summary = element.Element("summary").SafeValue(""),
                        Icon = element.Element("icon").SafeValue(""),
                        LinkCaption = element.Element("linkcaption").SafeValue(""),
                        LinkUid = element.Element("linkuid").SafeValue(""),
                        PictureUid = element.Element("pictureuid").SafeValue(""),
                    });
                }
            }
            return list;
        }
        #endregion


        /// <summary>
        /// Binds the preview's PreviewData dependency property to this paragraph's PreviewData,
        /// which ReadFromControls fills with the fact count.
        /// </summary>
        public override System.Windows.FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("PreviewData");
            binding.Source = this;
            preview.SetBinding(NGPluginParagraphFactsNS.Preview.PreviewDataProperty, binding);
            return preview;
        }
    }

    /// <summary>
    /// Carries the same colors, alignments and animate flag as the paragraph, but as plain fields
    /// with no mapping. WriteToControls builds one and ReadFromControls reads it back.
    /// </summary>
    public class Settings
    {
        public Color ColorSymbol;
        public Color ColorCaption;
        public Color ColorSummary;
        public NGPluginParagraphFacts.Alignments AlignmentLink;
        public NGPluginParagraphFacts.Alignments AlignmentCaption;
        public NGPluginParagraphFacts.Alignments AlignmentSummary;
        public bool Animate;
    }
}
