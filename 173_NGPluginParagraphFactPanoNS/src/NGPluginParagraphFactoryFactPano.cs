/*
 * Registers the panel paragraph with the host as a plugin factory. Its captions come from plugin
 * resources, its images from pack URIs inside the NGPluginParagraphFactPano assembly, and its
 * editor is an EditorControlDefault bound to the factory's session. The help file is located next
 * to the running assembly.
 */
using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Markup;

using ZalvaRo;


namespace NGPluginParagraphFactPanoNS
{
    public class NGPluginParagraphFactoryFactPano : NGPluginFactoryParagraph<NGPluginParagraphFactPano>
    {
        /// <summary>
        /// Localized strings are looked up by key and cast to string.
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
        /// Same string the paragraph constructor assigns to PluginName.
        /// </summary>
        public override string Name
        {
            get { return "NGPluginParagraphFactPano"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        /// <summary>
        /// Pack URIs that resolve to embedded images in the NGPluginParagraphFactPano assembly.
        /// </summary>
        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFactPano;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphFactPano;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Software Ltd."; }
        }    

        public NGPluginParagraphFactoryFactPano() : base()
        { 

        }

        /// <summary>
        /// Each call creates a new editor that shares the factory's session.
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault( this.Session );
        }

        public override string HelpFile
        {
            get
            {
                return (NGPluginParagraphFactoryFactPano.HelpFileHelper);
            }
        }

        /// <summary>
        /// Builds the help path from the directory and name of the executing assembly, so an
        /// assembly named NGPluginParagraphFactPano in folder dir gives
        /// dir\NGPluginParagraphFactPano.chm.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                String path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                String name = Assembly.GetExecutingAssembly().GetName().Name;

                return (System.IO.Path.Combine(path, (name + ".chm")));
            }
        }


        /// <summary>
		/// NG8: Returns the version of NG8 in which this plugin was initially contained in NG
		/// </summary>
		public override string InitialVersion
		{
			get { return "3.0"; }		
		}

    }
}
