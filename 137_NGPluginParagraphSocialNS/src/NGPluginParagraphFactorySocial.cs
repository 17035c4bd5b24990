/*
 * Registers the social paragraph plugin with the host. It creates the editor control, passing the
 * factory's Session, and describes the plugin through captions, a help file, images and a language
 * file. The three caption properties are looked up by key in the PluginResources dictionary. The
 * images are WPF pack URIs into this assembly.
 */
using System;
using System.Reflection;
using System.IO;

using ZalvaRo;

namespace NGPluginParagraphSocialNS
{
    public class NGPluginParagraphFactorySocial : NGPluginFactoryParagraph<NGPluginParagraphSocial>
    {
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
           return new EditorControlDefault(Session);
        }


        /// <summary>
        /// Builds the help path from this assembly's folder and simple name. For example, an
        /// assembly named NGPluginParagraphSocial in folder D gives D/NGPluginParagraphSocial.chm.
        /// </summary>
        public override String HelpFile
        {
            get
            {
                string mainPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string executingFileName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(mainPath, executingFileName + ".chm");
            }
        }

        public override String InitialVersion
        {
            get
            {
                return "1.0";
            }
        }

        #region Implementation details

        public override String Caption
        {
            // The "as" cast yields null when the dictionary entry is not a string.
            get { return pluginResources["factoryCaption"] as String; }
        }

        public override String Author
        {
            get { return "Example Software Company"; }
        }


        public override String Summary
        {
            get { return pluginResources["factorySummary"] as String; }
        }

        public override String Name
        {
            // This matches the PluginName set in the NGPluginParagraphSocial constructor.
            get { return "NGPluginParagraphSocial"; }
        }

        public override String CategoryCaption
        {
            get { return pluginResources["factoryCategoryCaption"] as String; }
        }

        protected override String ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSocial;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override String LanguageResourceDictionaryURL
        {
            // The editor's ImageButton_Click opens this same path.
            get { return "classes/plugins/ngpluginparagraph/ngpluginparagraphsocial/language/langsocial.xml"; }
        }

        protected override String PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSocial;component/Images/PluginPreview/BigPreview.png"; }
        }



        /// <summary>
        /// Each factory instance loads its own copy of the XAML dictionary when it is constructed.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();


        #endregion
    }
}
