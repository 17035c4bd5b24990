/*
 * Describes the food menu paragraph plugin to the host. Its display texts come from plugin
 * resources, and its images come from pack URIs into the plugin assembly. CreateEditorControl
 * supplies the editor and hands it the factory's Session.
 */
using System.IO;
using System.Reflection;
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
    public class NGPluginParagraphFactoryFoodMenu : NGPluginFactoryParagraph<NGPluginParagraphFoodMenu>
    {
        public override string Caption
        {
            get
            {
                // The cast throws InvalidCastException if the resource under this key is not a
                // string. The same applies to factorySummary and factoryCategoryCaption.
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name
        {
            get
            {
                // The NGPluginParagraphFoodMenu constructor sets this same text as its PluginName.
                return "NGPluginParagraphFoodMenu";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        protected override string ImageRessourceURL
        {
            get
            {
                // A pack URI to a resource file built into the assembly named
                // NGPluginParagraphFoodMenu.
                return "pack://application:,,,/NGPluginParagraphFoodMenu;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphFoodMenu;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Northwind Plugin Studio";
            }
        }

        public override string HelpFile
        {
            get
            {
                // Builds the help path from the folder and the simple name of this assembly. For
                // example, an assembly named FoodMenu loaded from a Plugins folder gives
                // Plugins\FoodMenu.chm.
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string pluginName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyPath, pluginName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "5.0";
            }
        }

        /// <summary>
        /// Created with each factory instance and read by every text property getter above.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryFoodMenu()
            : base()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }
    }
}
