/*
 * A factory that describes the to-top paragraph plugin and creates its editor. Caption, summary
 * and category text come from one PluginResources instance. Name repeats the PluginName that the
 * NGPluginParagraphToTop constructor sets. Fixed pack URIs point at the preview images. The help
 * path is built next to the executing assembly.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphToTopNS
{
    public class NGPluginParagraphFactoryToTop : NGPluginFactoryParagraph<NGPluginParagraphToTop>
    {
        public override string Caption => (string) pluginResources["factoryCaption"];
        public override string Summary =>  (string)pluginResources["factorySummary"];

        /// <summary>
        /// This string is the same one NGPluginParagraphToTop assigns to PluginName in its
        /// constructor.
        /// </summary>
        public override string Name => "NGPluginParagraphToTop";
        public override string CategoryCaption => ((string)pluginResources["factoryCategoryCaption"]);
        
        protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphToTop;component/Images/PluginPreview/PluginPreview.png";
        protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphToTop;component/Images/PluginPreview/BigPreview.png";

        /// <summary>
        /// A field initializer, so it is ready before any of the caption properties above read from
        /// it.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public override string Author => "Example Software GmbH";


        /// <summary>
        /// Each call builds a new editor control bound to the factory's Session.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl() 
        {
            return new EditorControlDefault(Session);
        }

        //The help file has to be a .chm file with the same name as the assembly.
        public override string HelpFile => Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
        public override string InitialVersion => "6.0";
    }
}
