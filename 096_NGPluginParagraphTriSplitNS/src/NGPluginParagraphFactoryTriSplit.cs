/*
 * Factory that describes the three-column split paragraph to the host and creates its editor:
 * display texts come from the plugin's resource dictionary, preview images from pack URIs in this
 * assembly, and the help file lies next to the assembly. It also decides whether a drag may drop
 * here, accepting only drags that carry exactly three pictures.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTriSplitNS
{
    public class NGPluginParagraphFactoryTriSplit : NGPluginFactoryParagraph<NGPluginParagraphTriSplit>
    {
        /// <summary>
        /// Created once per factory instance; the caption, summary and category getters read string
        /// keys from it.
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

        public override string Name
        {
            // Same string that the paragraph constructor puts in PluginName.
            get { return "NGPluginParagraphTriSplit"; }
        }

        public override string CategoryCaption 
        {
            get { return (String)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTriSplit;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphTriSplit;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        { 
            get { return "Example Software Ltd."; }
        }

        public NGPluginParagraphFactoryTriSplit()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Each call makes a new editor bound to the factory's session.
            return new EditorControlDefault(Session);
        }

        public override string HelpFile
        {
            get { return HelpFileHelper; }
        }

        public static string HelpFileHelper
        {
            get
            {
                // The help path is the executing assembly's folder plus its simple name with .chm,
                // so an assembly named X in folder D gives D\X.chm.
                var directory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                return System.IO.Path.Combine(directory, assemblyName + ".chm");
            }
        }

        public override string InitialVersion
        {
            get { return "8.0"; }
        }

        /// <summary>
        /// Returns 100 to accept and -1 to refuse. Only pictures are counted, so three pictures
        /// plus other objects still give 100, while two or four pictures give -1; drag data without
        /// a DragDataMovableMulti also gives -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                var dragDataMoveableMulti = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                var objectClassPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                var countPicture = 0;

                if (dragDataMoveableMulti != null)
                {
                    foreach (ZalvaRo.NGObjectNamed movedObject in dragDataMoveableMulti.MovedObjects)
                    {
                        if (movedObject.ObjectClass == objectClassPicture)
                        {
                            countPicture++;
                        }
                    }

                    if (countPicture == 3)
                        return 100;
                    else
                        return -1;
                }
            }

            return -1;
        }
    }
}
