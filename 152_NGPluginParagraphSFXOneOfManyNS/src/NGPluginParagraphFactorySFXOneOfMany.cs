/*
 * Registers the one-of-many paragraph plugin with the host. It supplies caption, summary and
 * category text from PluginResources, preview images from pack URIs, a help file path, and an
 * EditorControlDefault for editing. It also decides whether a drop can become this paragraph. A
 * drop is accepted if it carries a set of moved pictures of a fixed size, or a ready-made bouquet
 * under the NGPictureBouquet format, which is the same format the paragraph produces in
 * GetRelatedData.
 */
using System;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXOneOfManyNS
{
    public class NGPluginParagraphFactorySFXOneOfMany : NGPluginFactoryParagraph<NGPluginParagraphSFXOneOfMany>
    {
        #region Members

        PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Shared by every editor this factory creates; each editor reads it when loading a
        /// paragraph and writes it back when saving.
        /// </summary>
        internal bool ShowDragSource = true;

        #endregion

        #region Lifecycle

        public NGPluginParagraphFactorySFXOneOfMany() {}

        #endregion

        #region NGPluginFactoryParagraph<NGPluginParagraphSFXOneOfMany> override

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
            get { return "NGPluginParagraphSFXOneOfMany"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSFXOneOfMany;component/Images/PluginPreview/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphSFXOneOfMany;component/Images/PluginPreview/BigPreview.png"; }
        }

        public override string Author
        {
            get { return "Example Software Ltd"; }
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session, this);
        }

        public override String HelpFile
        {
            get
            {
                // Looks beside the plugin assembly for a help file named after it, e.g. an
                // assembly named Foo in folder D gives D\Foo.chm.
                String pluginPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String pluginName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(pluginPath, pluginName + ".chm");
            }
        }

        public override String InitialVersion
        {
            get
            { 
                return "5.0";
            }
        }

        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                // first: accept dragged native bouquet
                DragDataMovableMulti list = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                if (list != null)
                {
                    // Only picture objects are counted; other moved objects are ignored rather
                    // than rejected, e.g. 5 pictures plus 2 folders gives a count of 5 and is
                    // accepted.
                    String classPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
                    int count = 0;
                    foreach (NGObjectNamed moved in list.MovedObjects)
                    {
                        if (moved.ObjectClass == classPicture)
                        {
                            count++;
                        }
                    }
                    // Any other count, including zero, rejects the drop without going on to test
                    // the bouquet format below.
                    if ( (count == 5) || (count == 10) || (count == 15) )
                        return 100;
                    else
                        return -1;
                }

                // second: accept dragged bouquet
                if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }
            return -1;
        }


        #endregion
    }
}
