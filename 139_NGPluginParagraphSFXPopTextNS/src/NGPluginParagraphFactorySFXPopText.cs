using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using ZalvaRo;
using System.IO;
using System.Windows.Media.Animation;

namespace NGPluginParagraphSFXPopTextNS
{
    /// <summary>
    /// This class represents a NGPluginParagraph Factory, means it knows everything needed to
    /// create &quot;SFXPopText&quot; and manage them.
    /// 
    /// Please take attention to the name of the class. It has to be build in the form as shown.
    /// 
    /// Do also adjust the Name property common to the plugin, editor and factory.
    /// 
    /// Please have also a look to the PluginPreview.png and the BigPreview.png. 
    /// These images are mandatory and will be shown
    /// in the main UI and the the preview shown in the plugin manager.
    /// 
    /// The classes defined here may be instantiated in the main UI without any
    /// account or user context, so do not request anything.
    /// 
    /// </summary>
    public class NGPluginParagraphFactorySFXPopText : NGPluginFactoryParagraph<NGPluginParagraphSFXPopText>
    {
        /// <summary>
        /// Resource lookups below cast to string, so each key must exist in the resources and hold
        /// a string.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Takes no arguments, so the main UI can create the factory without any account or user
        /// context.
        /// </summary>
        public NGPluginParagraphFactorySFXPopText()
            : base()
        {
        }
        /// <summary>
        /// Caption, Summary and CategoryCaption come from plugin resources so they can be
        /// localized. Name, by contrast, is fixed code.
        /// </summary>
        public override string Caption => (string)pluginResources["factoryCaption"];

        public override string Summary => (string)pluginResources["factorySummary"];

        /// <summary>
        /// Typically, this will show up as the caption on the menu item triggering the cration of a plugin of this type.
        /// The captions are also triggered by a setup solution in order to activate plugins preferred by the content.
        /// Please do not use any styling tags such as ... since this will cause problems in the ot configuration process.
        /// </summary>
        public override string Name => "NGPluginParagraphSFXPopText";

        public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

        /// <summary>
        /// the path on the resources of the ngplugin assembly to find an image, representing a paragraph of this
        /// type in the main ui. The compiler will not show errors if the file cannot be found. So - make sure 
        /// the image will be found.
        /// </summary>
        protected override string ImageRessourceURL => @"pack://application:,,,/NGPluginParagraphSFXPopText;component/Images/PluginPreview/PluginPreview.png";

        /// <summary>
        /// the path on the resources of the ngplugin assembly to find a big image, representing a paragraph of this
        /// type in the setup of the plugin manager. Usually, an image of about 600x400 is preferred.
        /// The compiler will not show errors if the file cannot be found. So - make sure 
        /// the image will be found.
        /// </summary>
        protected override string PreviewRessourceURL => @"pack://application:,,,/NGPluginParagraphSFXPopText;component/Images/PluginPreview/BigPreview.png";

        /// <summary>
        /// Fixed text, not taken from resources, so it is never localized.
        /// </summary>
        public override string Author => "Example Plugin Works Ltd.";

        /// <summary>
        /// Create an instance of the specalized editor control of the registered paragraph plugin.
        /// </summary>
        /// <returns></returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // A new editor is created on each call and is given the factory's Session.
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// If there is a documentation file, give it's path here
        /// </summary>
        public override string HelpFile
        {
            get
            {

                // Location is the loaded DLL's path, so the help file is looked up next to the
                // plugin rather than next to the host program.
                string AssemblyDirName = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                // For example, if the assembly is NGPluginParagraphSFXPopText.dll in C:\Plugins,
                // this gives C:\Plugins\NGPluginParagraphSFXPopText.chm. The file's existence is
                // not checked.
                return Path.Combine(AssemblyDirName, AssemblyName + ".chm");
            }
        }

        /// <summary>
        /// Format must be [00].[00]. This helps the production system to find tags into the pc that have been introduced
        /// in a certain version of the plugins. This helps when copying paragraphs between different computer, for example.
        /// </summary>
        public override string InitialVersion => "6.0";
    }
}
