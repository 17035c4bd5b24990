/*
 * Describes the facts paragraph plugin to the host. Display texts come from a PluginResources
 * lookup, images come from pack URIs into the plugin assembly, and CreateEditorControl supplies an
 * EditorControlDefault tied to the factory's Session. The generic base parameter links this
 * factory to NGPluginParagraphFacts, whose constructor sets the same PluginName that Name returns
 * here.
 */
using ZalvaRo;
using System.IO;
using NGPluginParagraphFactsNS;
using System.Reflection;

namespace NGPluginParagraphFactsNS
{
    public class NGPluginParagraphFactoryFacts : NGPluginFactoryParagraph<NGPluginParagraphFacts>
    {
        /// <summary>
        /// One resource instance serves the caption, summary and category lookups, and each value
        /// is cast to string.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        public override string Name
        {
            get { return "NGPluginParagraphFacts"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        #region Ressources 

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFacts;component/Images/PluginPreview/PluginPreview.png"; }
        }
        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFacts;component/Images/PluginPreview/BigPreview.png"; }
        }

        #endregion


        public override string Author
        {
            get { return "Example Software GmbH"; }
        }

        /// <summary>
        /// Creates a new NGPluginEditorControl and returns it
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        /// <summary>
        /// Builds the help path next to the executing assembly, so an assembly named Facts loaded
        /// from folder Plugins gives Plugins\Facts.chm. Being static, it needs no factory instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string plugin = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directory, plugin + ".chm");
               
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "3.0";
            }
        }
    }
}
