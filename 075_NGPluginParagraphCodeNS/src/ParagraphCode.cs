/*
 * Defines the code paragraph plugin. A factory describes it to the host through resource captions,
 * preview images, a help file path and an editor control, and the paragraph class holds the code
 * text, language, style, sizes and colors as mapped properties. Colors are not mapped directly.
 * Each Color has a string companion that is mapped and converts to and from web color text,
 * passing the constructor's default color to the conversion. CreateEditorControl hands the
 * factory's session to EditorControlDefault, which reads and writes these properties, and Clone
 * starts from a fresh default instance and lets CloneTo copy the values.
 */
using System;
using System.Windows.Media;
using ZalvaRo;
using System.IO;
using System.Windows;
using ZalvaRo.UI;
using System.Windows.Controls;

namespace NGPluginParagraphCodeNS
{
    public class NGPluginParagraphFactoryCode : NGPluginFactoryParagraph<NGPluginParagraphCode>
    {
        /// <summary>
        /// Captions and the summary are looked up in this resource set on every get.
        /// </summary>
        PluginResources pluginResources = new PluginResources();
        public override string Caption { get { return (string)pluginResources["factoryCaption"]; } } // Caption is shown to end user
        public override string Summary { get { return (string)pluginResources["factorySummary"]; } } // Plugin description of the functionality to the user
        /// <summary>
        /// Must equal the PluginName that the NGPluginParagraphCode constructor assigns.
        /// </summary>
        public override string Name { get { return "NGPluginParagraphCode"; } } // Name is the identification of the plugin; this must exact match with the plugin name
        public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } } // Category under which the plugin should be grouped when showing
                                                                                                                      // them in a list
        protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCode;component/Images/PluginPreview/PluginPreview.png"; } } // Preview image for list of available plugins
        protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphCode;component/Images/PluginPreview/BigPreview.png"; } } // Preview image for quick preview width
        protected override string LanguageResourceDictionaryURL { get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphcode/language/langcode.xml"; } } // URL of the language resource file of the plugin
        public override string Author { get { return "Example Software"; } }
        public NGPluginParagraphFactoryCode() : base()
        {
        }
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call creates a new editor bound to the factory's current session.
            return new EditorControlDefault(Session);
        }
       public override bool OnShowConfigGUI(NGPluginParagraphCode paragraph, NGSession session)
        {
            if (session.ServerURL.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase))
                paragraph.ShowCopy = true;
            return true;
        }

        /// <summary>
        /// Delegates to the static helper, so the path can also be built without a factory
        /// instance.
        /// </summary>
        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        public static string HelpFileHelper
        {
            get
            {
                // Builds the path from the executing assembly. For an assembly named N loaded from
                // folder D, the result is D\N.chm, whether or not that file exists.
                string directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                var assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                string filename = assembly.Name;
                return System.IO.Path.Combine(directory, filename + ".chm");
            }
        }

        public override string InitialVersion { get { return "8.0"; } }
    }


    /// <summary>
    /// Instances are mapped under the shared "NGPluginParagraph" name. PluginName tells this
    /// plugin's paragraphs apart.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCode : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property of this class uses this domain, which keeps its keys separate from
        /// those of the base paragraph.
        /// </summary>
        public const string DomainParagraphCode = "paragraphcode";
        /// <summary>
        /// These defaults are what a new paragraph and every Clone start from. The color values
        /// match the defaults passed in the Verbose setters below.
        /// </summary>
        public NGPluginParagraphCode()
        {
            PluginName = "NGPluginParagraphCode";
            Code = "";
            ColorCodeForeground = Color.FromRgb(235, 235, 235);
            ColorCodeBackground = Color.FromRgb(70, 70, 70);
            ColorScrollbarForeground = Color.FromRgb(90, 90, 90);
            ColorScrollbarBackground = Color.FromRgb(50, 50, 50);
            ColorAction = Color.FromRgb(175, 175, 175);
            ColorActionHover = Color.FromRgb(235, 235, 235);
            ShowCopy = false;
            ShowExpand = false;
            CodePadding = 20;
            CodeRoundedCorners = 0;
            CodeHeight = 0;
            CodeFontSize = 16;
            CodeLang = "";
            CodeStyle = "dark";
        }

        [NGObjectMappedProperty("code", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphCode)]
        public string Code { get; set; }
        [NGObjectMappedProperty("codelang", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string CodeLang { get; set; }
        [NGObjectMappedProperty("codestyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string CodeStyle { get; set; }
        [NGObjectMappedProperty("codepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCode)]
        public int CodePadding { get; set; }
        [NGObjectMappedProperty("coderoundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCode)]
        public int CodeRoundedCorners { get; set; }
        [NGObjectMappedProperty("codeheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCode)]
        public int CodeHeight { get; set; }
        [NGObjectMappedProperty("showcopy", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCode)]
        public bool ShowCopy { get; set; }
        [NGObjectMappedProperty("showexpand", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCode)]
        public bool ShowExpand { get; set; }
        [NGObjectMappedProperty("codefontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCode)]
        public int CodeFontSize { get; set; }

        /// <summary>
        /// Has no mapping attribute and is persisted only through ColorActionVerbose. The same
        /// pattern holds for the other five Color properties.
        /// </summary>
        public Color ColorAction { get; set; }
        [NGObjectMappedProperty("coloraction", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorActionVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorAction); }
            // The second argument is the same color that the constructor sets for this property.
            set { ColorAction = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(175, 175, 175)); }
        }
        public Color ColorActionHover { get; set; }
        [NGObjectMappedProperty("coloractionhover", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorActionHoverVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorActionHover); }
            set { ColorActionHover = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(235, 235, 235)); }
        }
        public Color ColorCodeForeground { get; set; }
        [NGObjectMappedProperty("colorcodeforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorCodeForegroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorCodeForeground); }
            set { ColorCodeForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(235, 235, 235)); }
        }

        public Color ColorCodeBackground { get; set; }
        [NGObjectMappedProperty("colorcodebackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorCodeBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorCodeBackground); }
            set { ColorCodeBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(70, 70, 70)); }
        }

        public Color ColorScrollbarForeground { get; set; }
        [NGObjectMappedProperty("colorscrollbarforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorScrollbarForegroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorScrollbarForeground); }
            set { ColorScrollbarForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(90, 90, 90)); }
        }

        public Color ColorScrollbarBackground { get; set; }
        [NGObjectMappedProperty("colorscrollbarbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCode)]
        public string ColorScrollbarBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorScrollbarBackground); }
            set { ColorScrollbarBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(50, 50, 50)); }
        }

        /// <summary>
        /// The new instance first gets constructor defaults, then CloneTo copies this paragraph's
        /// values over them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphCode paragraph = new NGPluginParagraphCode();
            CloneTo(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Returns a new Preview on each call. No paragraph values are passed to it.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
