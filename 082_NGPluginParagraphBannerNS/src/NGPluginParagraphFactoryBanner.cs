/*
 * Registers the banner paragraph plugin with the host. It supplies its caption, summary and
 * category from PluginResources, its images, help file path and version. It creates
 * EditorControlDefault editors and passes itself in, so every editor shares the ShowDragSource
 * flag. HandleDragOver scores dragged data by how many pictures it holds or whether it carries a
 * picture bouquet.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBannerNS
{
    /// <summary>
    /// This factory provides Plugins of type NGPluginParagraphBanner (see <see cref="NGPluginParagraphBanner"/>).
    /// </summary>
    public class NGPluginParagraphFactoryBanner : NGPluginFactoryParagraph<NGPluginParagraphBanner>
    {
        /// <summary>
        /// A fixed author string.
        /// </summary>
        public override string Author
        {
            get
            {
                return "Example Plugins Ltd.";
            }
        }

        public override string Caption
        {
            get
            {
                // Read from the resource dictionary by key and cast, so a missing key yields null
                // and a non-string value throws.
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
            get { return "NGPluginParagraphBanner"; }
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
                return "pack://application:,,,/NGPluginParagraphBanner;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphBanner;component/Images/PluginPreview/BigPreview.png";
            }
        }

        /// <summary>
        /// One flag per factory, starting true. Each editor reads it in WriteToControls and writes
        /// it back in ReadFromControls.
        /// </summary>
        internal bool ShowDragSource = true;

        PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryBanner()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
        }

        /// <summary>
        /// Rates how well this plugin can handle the dragged data.
        /// </summary>
        /// <param name="draggedObject">Data which is dragged.</param>
        /// <returns>-1 if the data cannot be handled, 50 for a single picture, 100 for several pictures or a picture bouquet.</returns>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (null != draggedObject)
            {
                ZalvaRo.UI.DragDataMovableMulti multiDrag = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                // Pictures are recognised by comparing each moved object's class name with the
                // mapped class name of NGPicture.
                string pictureObjectClassName = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                int countPictures = 0;
                // A multi-object drag is decided by its picture count alone. For example, three
                // objects including two pictures give 100, and one picture among others gives 50.
                // With no pictures the result is -1, even if a bouquet format is also present.
                if (null != multiDrag)
                {
                    foreach (NGObjectNamed draggedObject2 in multiDrag.MovedObjects)
                    {
                        if (draggedObject2.ObjectClass == pictureObjectClassName)
                        {
                            countPictures++;
                        }
                    }
                    if (countPictures == 0)
                    {
                        return -1;
                    }
                    else if (countPictures == 1)
                    {
                        return 50;
                    }
                    else
                    {
                        return 100;
                    }
                }
                // Reached only when there is no multi-object drag.
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }
            return -1;
        }

        public static string HelpFileHelper
        {
            get
            {
                // Looks for a .chm named after the executing assembly, in that assembly's folder:
                // folder F and assembly name N give F\N.chm. HelpFile below builds the same path.
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(folder, assemblyName + ".chm");
            }
        }
        public override string HelpFile
        {
            get
            {
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(folder, assemblyName + ".chm");
            }
        }
        public override string InitialVersion
        {
            get
            {
                // Reported as the plugin's first version string.
                return "1.0";
            }
        }

    }
}
