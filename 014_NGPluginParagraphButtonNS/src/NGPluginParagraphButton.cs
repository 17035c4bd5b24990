/*
 * Holds the settings of a button paragraph and maps them to named keys for storage. These settings
 * are a text, font, bold, italic and colour for each of three slots A, B and C, plus a style, two
 * extra colours, alignment, a link, the rendered button image and its pixel size. Texts, style,
 * link, image and size belong to the "paragraphbutton" domain, while fonts, bold, italic, colours
 * and the Retina flag belong to "paragraphbuttonex". Alignment, the colours and the link are typed
 * values without mapping attributes. They are stored through string wrapper properties that
 * convert in both directions on each get and set. The editor control fills and reads these
 * properties, and CreatePreview binds a Preview control to this object.
 */
using System;
using ZalvaRo;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace NGPluginParagraphButtonNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphButton : NGPluginParagraph
    {
        public enum Alignments { Left, Center, Right };
        public const string DomainParagraphButton = "paragraphbutton";
        public const string DomainParagraphButtonEx = "paragraphbuttonex";
        /// <summary>
        /// Texts start from the PluginResources entries "texta", "textb" and "textc". Color1 and
        /// Color2 start as Transparent, which WriteToControls treats as "leave the editor's colours
        /// alone". ButtonWidth and ButtonHeight stay 0 until the editor renders an image.
        /// </summary>
        public NGPluginParagraphButton()
            : base()
        {
            PluginName = "NGPluginParagraphButton";
            ButtonImage = new NGFileData();
            TextA = (string)PluginResources.Instance["texta"];
            ColorA = Colors.White;
            BoldA = true;
            ItalicA = false;
            FontFamilyA = "Arial";
            TextB = (string)PluginResources.Instance["textb"];
            ColorB = Colors.White;
            BoldB = true;
            ItalicB = false;
            FontFamilyB = "Arial";
            TextC = (string)PluginResources.Instance["textc"];
            ColorC = Colors.White;
            BoldC = true;
            ItalicC = false;
            FontFamilyC = "Arial";
            Color1 = Colors.Transparent;
            Color2 = Colors.Transparent;
            Alignment = Alignments.Center;
            Style = "";
            SelectedLink = new NGLink();
            ButtonWidth = 0;
            ButtonHeight = 0;
            Retina = true;
        }

        /// <summary>
        /// Carries no mapping attribute; its stored form is AlignmentVerbose.
        /// </summary>
        public Alignments Alignment { get; set; }

        [NGObjectMappedProperty("alignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton)]
        public string AlignmentVerbose
        {
            get { return NG.EnumToString(Alignment); }
            // Center, the constructor default, is the second argument passed to NG.StringToEnum.
            set { Alignment = NG.StringToEnum(value, Alignments.Center); }
        }

        [NGObjectMappedProperty("style", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton)]
        public string Style { get; set; }

        /// <summary>
        /// Must not be null, because both link wrappers below dereference it; the constructor
        /// assigns a new NGLink.
        /// </summary>
        public NGLink SelectedLink { get; set; }
        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton)]
        public string SelectedLinkVerbose { get { return SelectedLink.ToString(); } set { SelectedLink.Parse(value); } }

        /// <summary>
        /// The title lives inside the link's Properties, and this wrapper stores it under its own
        /// key with Localized set, separate from "link".
        /// </summary>
        [NGObjectMappedProperty("linktitle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton, Localized = true)]
        public string SelectedLinkTitleVerbose { get { return SelectedLink.Properties.Title; } set { SelectedLink.Properties.Title = value; } }

        [NGObjectMappedProperty("texta", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton, Localized = true)]
        public string TextA { get; set; }
        [NGObjectMappedProperty("textb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton, Localized = true)]
        public string TextB { get; set; }
        [NGObjectMappedProperty("textc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButton, Localized = true)]
        public string TextC { get; set; }
        [NGObjectMappedProperty("fontfamilya", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string FontFamilyA { get; set; }
        [NGObjectMappedProperty("fontfamilyb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string FontFamilyB { get; set; }
        [NGObjectMappedProperty("fontfamilyc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string FontFamilyC { get; set; }
        [NGObjectMappedProperty("bolda", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool BoldA { get; set; }
        [NGObjectMappedProperty("boldb", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool BoldB { get; set; }
        [NGObjectMappedProperty("boldc", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool BoldC { get; set; }
        [NGObjectMappedProperty("italica", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool ItalicA { get; set; }
        [NGObjectMappedProperty("italicb", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool ItalicB { get; set; }
        [NGObjectMappedProperty("italicc", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool ItalicC { get; set; }
        [NGObjectMappedProperty("retina", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphButtonEx)]
        public bool Retina { get; set; }

        /// <summary>
        /// Stored only through ColorAVerbose; the same pattern holds for ColorB, ColorC, Color1 and
        /// Color2.
        /// </summary>
        public Color ColorA { get; set; }
        [NGObjectMappedProperty("colora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string ColorAVerbose { get { return NGColor.ConvertRGBToWebColor(ColorA); } set { ColorA = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        public Color ColorB { get; set; }
        [NGObjectMappedProperty("colorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string ColorBVerbose { get { return NGColor.ConvertRGBToWebColor(ColorB); } set { ColorB = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        public Color ColorC { get; set; }
        [NGObjectMappedProperty("colorc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string ColorCVerbose { get { return NGColor.ConvertRGBToWebColor(ColorC); } set { ColorC = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        public Color Color1 { get; set; }
        [NGObjectMappedProperty("color1", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string Color1Verbose { get { return NGColor.ConvertRGBToWebColor(Color1); } set { Color1 = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); } }

        public Color Color2 { get; set; }
        [NGObjectMappedProperty("color2", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphButtonEx)]
        public string Color2Verbose { get { return NGColor.ConvertRGBToWebColor(Color2); } set { Color2 = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); } }

        [NGObjectMappedProperty("buttonimage", NGProperty.PropertyTypes.TypeFile, Domain = DomainParagraphButton)]
        public NGFileData ButtonImage { get; set; }

        [NGObjectMappedProperty("buttonwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphButton)]
        public int ButtonWidth { get; set; }

        [NGObjectMappedProperty("buttonheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphButton)]
        public int ButtonHeight { get; set; }

        /// <summary>
        /// A new instance first gets the constructor defaults, and CloneTo from the base class then
        /// fills it from this object.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphButton ret = new NGPluginParagraphButton();

            CloneTo(ret);

            return ret;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

            // The binding source is the paragraph itself, so the Preview control tracks
            // PreviewData, which ReadFromControls sets to at most the first 100 characters of
            // TextA.
            Binding binding = new Binding("PreviewData");
            binding.Source = this;

            preview.SetBinding(Preview.PreviewDataProperty, binding);
            
            return preview;
        }
    }
}
