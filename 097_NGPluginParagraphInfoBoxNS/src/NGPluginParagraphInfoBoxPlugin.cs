/*
 * Provides the info box paragraph plugin: a factory the host uses to describe the plugin, create
 * its editor and rate dragged data; a small style record used for copy and paste of colors; and
 * the paragraph class that holds the data. Paragraph properties carrying NGObjectMappedProperty
 * are mapped under the "paragraphinfobox" domain. Colors are kept as Color properties but mapped
 * through string "Verbose" wrappers that convert to and from web color strings, passing a fallback
 * color to the parse. Drag and drop runs on the "NGHTMLText" format: GetRelatedData puts InfoText
 * into it, the factory's HandleDragOver accepts data carrying it, and ApplyDraggedData copies it
 * back into InfoText.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using System.Windows;

using ZalvaRo;
using System.Windows.Automation;

namespace NGPluginParagraphInfoBoxNS
{
    /// <summary>
    /// Factory for the plugin 
    /// <see langword="NGPluginParagraphInfoBox"/>
    /// </summary>    
    public class NGPluginParagraphFactoryInfoBox : NGPluginFactoryParagraph<NGPluginParagraphInfoBox>
    {
        /// <summary>
        /// Source of the localized factory texts, looked up by key in the properties below.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        /// <summary>
        /// Matches the PluginName the paragraph constructor sets, which ties the factory to its
        /// paragraph type.
        /// </summary>
        public override string Name => "NGPluginParagraphInfoBox";

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            // Pack URI into the NGPluginParagraphInfoBox assembly's embedded images; the preview
            // below uses the same scheme.
            get { return @"pack://application:,,,/NGPluginParagraphInfoBox;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return @"pack://application:,,,/NGPluginParagraphInfoBox;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Software"; }
        }
        public NGPluginParagraphFactoryInfoBox()
            : base()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            
            // Each call returns a new editor bound to the factory's session.
            return new EditorControlDefault(Session);
        }
        public override string HelpFile
        {
            // Delegates to the static helper so the path can also be computed without a factory
            // instance.
            get { return HelpFileHelper; }

        }

        public static string HelpFileHelper
        {
            get
            {
                // The help file sits next to the executing assembly and shares its name, e.g. an
                // assembly named NGPluginParagraphInfoBox in folder plugins gives
                // plugins\NGPluginParagraphInfoBox.chm.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string fileName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, fileName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "6.0"; }
        }

        public override int HandleDragOver(IDataObject draggedObject)
        {
            // Null data and data without the "NGHTMLText" format get -1; that format is the one
            // GetRelatedData writes, so text dragged from another info box gets 100.
            if (draggedObject != null)
            {
                if (draggedObject.GetDataPresent("NGHTMLText"))
                {
                    return 100;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Carries the four colors and border radius that the editor copies, pastes and takes from the
    /// gallery; its string form is the clipboard payload.
    /// </summary>
    public class InfoBoxStyle
    {
        public System.Windows.Media.Color CaptionForeground {get;set;}
        public System.Windows.Media.Color CaptionBackground { get; set; }
        public System.Windows.Media.Color TextForeground { get; set; }
        public System.Windows.Media.Color TextBackground { get; set; }
        public int BorderRadius { get; set; }

        public static InfoBoxStyle FromString(string data)
        {
            // Expects at least five comma-separated parts in the order ToString writes them; each
            // color is parsed with white passed as the fallback and the fifth part goes through
            // NG.StringToInt.
            string[] parts = data.Split(',');
            return new InfoBoxStyle
            {
                CaptionForeground =NGColor.ConvertWebColorToRGB(parts[0], System.Windows.Media.Colors.White),
                CaptionBackground = NGColor.ConvertWebColorToRGB(parts[1], System.Windows.Media.Colors.White),
                TextForeground = NGColor.ConvertWebColorToRGB(parts[2], System.Windows.Media.Colors.White),
                TextBackground = NGColor.ConvertWebColorToRGB(parts[3], System.Windows.Media.Colors.White),
                BorderRadius = NG.StringToInt(parts[4])
            };
        }

        public override string ToString()
        {
            // The field order here must stay in step with the part indexes FromString reads.
            return string.Join(",", NGColor.ConvertRGBToWebColor(CaptionForeground),
                NGColor.ConvertRGBToWebColor(CaptionBackground),
                NGColor.ConvertRGBToWebColor(TextForeground),
                NGColor.ConvertRGBToWebColor(TextBackground),
                NG.IntToString(BorderRadius));
        }

    }

    /// <summary>
    /// A plugin paragraph that display a info box.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphInfoBox : NGPluginParagraph
    {

        /// <summary>
        /// Domain shared by every mapped property of this paragraph.
        /// </summary>
        public const string DomainParagraphInfoBox = "paragraphinfobox";

        /// <summary>
        /// HTML body of the box, as set by the editor's HTML editor; marked Localized like
        /// InfoLinkText.
        /// </summary>
        [NGObjectMappedProperty("infotext", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox, Localized = true)]
        public string InfoText { set; get; }

        /// <summary>
        /// MappedProperty InfoLink
        /// </summary>
        [NGObjectMappedProperty("infolink", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string InfoLink { get; set; }

        [NGObjectMappedProperty("infolinktext", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox, Localized = true)]
        public string InfoLinkText { set; get; }

        /// <summary>
        /// Holds an alignment key; the constructor defaults it to "right" and the editor offers
        /// left, center and right.
        /// </summary>
        [NGObjectMappedProperty("infolinkalignment", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string InfoLinkAlignment { get; set; }
        [NGObjectMappedProperty("infolinkicon", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string InfoLinkIcon { get; set; }
        /// <summary>
        /// Constants name the mapped color and radius properties so the attributes below use the
        /// same strings.
        /// </summary>
        public const string propNameCaptionForeground = "captionforeground";
        public const string propNameCaptionBackground = "captionbackground";
        public const string propNameTextForeground = "textforeground";
        public const string propNameTextBackground = "textbackground";
        public const string propNameBorderRadius = "borderradius";


        /// <summary>
        /// Set from the editor's slider after truncation to an int.
        /// </summary>
        [NGObjectMappedProperty(propNameBorderRadius, NGProperty.PropertyTypes.TypeInt, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public int BorderRadius { get; set; }


        public NGPluginParagraphInfoBox()
            : base()
        {
            // Must match the factory's Name.
            PluginName = "NGPluginParagraphInfoBox";
            InfoText = "";
            InfoLink = "";
            this.InfoLinkText = "";
            this.InfoLinkAlignment = "right";
            this.InfoLinkIcon = "";

            // The background defaults equal the fallbacks their Verbose setters pass, so an
            // unparsable stored value yields the same color as a new paragraph.
            TextForeground = System.Windows.Media.Color.FromRgb(255, 255, 255);
            TextBackground = System.Windows.Media.Color.FromRgb(79, 129, 189);
            CaptionForeground = System.Windows.Media.Color.FromRgb(255, 255, 255);
            CaptionBackground = System.Windows.Media.Color.FromRgb(31, 73, 125);
            BorderRadius = 0;

            // A closer style of "none" is the initial value of the UID chosen from
            // listCloserStyle.
            CloserStyle = "none";
            CloserForeground = System.Windows.Media.Color.FromRgb(95, 99, 104);
            CloserBackground = System.Windows.Media.Color.FromRgb(255, 255, 255);
        }
        [NGObjectMappedProperty("closerstyle", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string CloserStyle { get; set; }

        public const string propNameCloserForeground = "closerforeground";

        /// <summary>
        /// Mapped string form of CloserForeground: the getter formats the color as a web color
        /// string and the setter parses it back, with white passed as the fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameCloserForeground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string CloserForegroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CloserForeground);
            }
            set
            {
                this.CloserForeground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
        }
        /// <summary>
        /// Not mapped itself; it is stored only through CloserForegroundVerbose.
        /// </summary>
        public System.Windows.Media.Color CloserForeground { get; set; }

        public const string propNameCloserBackground = "closerbackground";
        /// <summary>
        /// Same wrapper pattern as CloserForegroundVerbose, with white passed as the fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameCloserBackground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string CloserBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CloserBackground);
            }
            set
            {
                this.CloserBackground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
        }
        public System.Windows.Media.Color CloserBackground { get; set; }

        /// <summary>
        /// Wrapper for CaptionForeground, with white as the fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameCaptionForeground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string CaptionForegroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CaptionForeground);
            }
            set
            {
                this.CaptionForeground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
        }
        public System.Windows.Media.Color CaptionForeground { get; set; }
       
        /// <summary>
        /// Wrapper for TextForeground, with white as the fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameTextForeground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string TextForegroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(TextForeground);
            }
            set
            {
                this.TextForeground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
        }
        /// <summary>
        /// TextColor.
        /// </summary>
        public System.Windows.Media.Color TextForeground { get; set; }

        /// <summary>
        /// Wrapper for CaptionBackground, with the constructor's default caption background as the
        /// fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameCaptionBackground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string CaptionBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CaptionBackground);
            }
            set
            {
                this.CaptionBackground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(31, 73, 125));
            }
        }
        public System.Windows.Media.Color CaptionBackground { get; set; }

        /// <summary>
        /// Wrapper for TextBackground, with the constructor's default text background as the
        /// fallback.
        /// </summary>
        [NGObjectMappedProperty(propNameTextBackground, NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphInfoBox.DomainParagraphInfoBox)]
        public string TextBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(TextBackground);
            }
            set
            {
                this.TextBackground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Color.FromRgb(79, 129, 189));
            }
        }
        public System.Windows.Media.Color TextBackground { get; set; }

        public override NGObjectMapped Clone()
        {
            // A fresh instance first gets the constructor defaults, then CloneTo copies this
            // object's values over them.
            NGPluginParagraphInfoBox obj = new NGPluginParagraphInfoBox();
            this.CloneTo(obj);
            return obj;
        }

        public override FrameworkElement CreatePreview()
        {
            // Each call returns a new preview element.
            return new Preview();
        }

        public override IDataObject GetRelatedData()
        {
            // Only InfoText goes into the dragged data, under the same format HandleDragOver
            // checks and ApplyDraggedData reads.
            var obj = new DataObject();
            obj.SetData("NGHTMLText", this.InfoText);
            return obj;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            string v = draggedObject.GetData("NGHTMLText") as string;
            // Data that yields no string under that format leaves InfoText unchanged; no other
            // property is touched.
            if (v != null)
            {
                this.InfoText = v;
            }
        }
    }
}
