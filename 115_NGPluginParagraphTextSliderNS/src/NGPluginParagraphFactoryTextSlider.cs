using System;
using ZalvaRo;
using System.Windows;
using System.IO;
using System.Reflection;
using NGPluginParagraphTextSliderNS;

namespace NGPluginParagraphTextSliderNS
{
    public class NGPluginParagraphFactoryTextSlider : NGPluginFactoryParagraph<NGPluginParagraphTextSlider>
    {

        #region IProdPluginFactory-Implementierung (Interface)
        private PluginResources pluginResources = new PluginResources();


        /// <summary>
        /// Caption of the plugin to display in the selection list
        /// </summary>
        public override string Caption
        {
            get { return (String)pluginResources["factoryCaption"]; }
        }
        /// <summary>
        /// Author of this plugin, will be displayed in the about box
        /// </summary>
        public override string Author
        {
            get { return "Sample Software Ltd."; }
        }

        /// <summary>
        /// Summary of this plugin, will be displayed in the plugin preview function and the about box
        /// </summary>
        public override string Summary
        {
            get
            {

                return (String)pluginResources["factorySummary"];

            }
        }

        public override string Name
        {
            get
            {
                // This name matches PluginName set in the paragraph constructor; changing one
                // without the other breaks the link between factory and paragraph.
                return "NGPluginParagraphTextSlider";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (String)pluginResources["factoryCategoryCaption"];
            }
        }
        #endregion


        /// <summary>
        /// ressource url to an image which will be displayed in the selection list. don't forget to add the file to the project tree and to set the build action to "ressource"
        /// specify pack url, like "pack://application:,,,[assemblyname;Component/pathtoimage.png]"
        /// </summary>
        protected override string ImageRessourceURL
        {
            get
            {
                // Pack URLs point into this assembly by name, so the images must stay built as
                // resources under these paths.
                return "pack://application:,,,/NGPluginParagraphTextSlider;component/Images/Preview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphTextSlider;component/Images/Preview/BigPreview.png";
            }
        }
        /// <summary>
        /// creates the editor control of this plugin
        /// </summary>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The editor receives the factory's session so it can work inside the current editing
            // context.
            return new EditorControlDefault(Session);
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help file is looked up next to the plugin assembly and named after it, so
                // renaming the assembly also changes the expected .chm name.
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;

                return Path.Combine(folder, name + ".chm");
            }
        }
        /// <summary>
        /// optional help file location
        /// </summary>
        public override string HelpFile
        {
            get
            {
                        return HelpFileHelper;
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "2.0";
            }
            
        }

        /// <summary>
        /// checks if the type of the data object allows drop
        /// </summary>
        /// <param name="draggedObject">the dragged data</param>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            // Only data carrying an "NGHTMLList" entry, as produced by GetRelatedData, is
            // accepted; 100 signals a drop is possible and -1 refuses it.
            if (draggedObject != null && draggedObject.GetDataPresent("NGHTMLList"))
            {
                return 100;
            }
            else
            {
                return -1;
            }
        }



    }
}
