/*
 * Describes a paragraph plugin to its host by overriding the NGPluginFactoryParagraph members for
 * the paragraph type NGPluginParagraphOneOfThree. Caption, summary and category text come from a
 * PluginResources instance. Preview images are addressed as pack URIs into the plugin assembly,
 * and the help file path is built next to the running assembly. CreateEditorControl passes the
 * factory's Session to a new EditorControlDefault, and HandleDragOver decides whether a dragged
 * selection of products is accepted.
 */
namespace NGPluginParagraphOneOfThreeNS {
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Controls.Primitives;
    using System.Reflection;
    using System.IO;
    using ZalvaRo;
    using ZalvaRo.UI;
    
    
    public class NGPluginParagraphFactoryOneOfThree : NGPluginFactoryParagraph<NGPluginParagraphOneOfThree> {
        
        /// <summary>
        /// Shared by every caption getter: each read indexes it by key and casts the result to
        /// string, so a key yielding a non-string value throws InvalidCastException.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();
        
        public override string Caption {
            get {
                return (string)(this.pluginResources["factoryCaption"]);
            }
        }
        
        public override string Summary {
            get {
                return (string)(this.pluginResources["factorySummary"]);
            }
        }
        
        /// <summary>
        /// A fixed identifier that does not depend on the resources, so it stays the same whatever
        /// the localized caption is.
        /// </summary>
        public override string Name {
            get {
                return "NGPluginParagraphOneOfThree";
            }
        }
        
        public override string CategoryCaption {
            get {
                return (string)(this.pluginResources["factoryCategoryCaption"]);
            }
        }
        
        protected override string ImageRessourceURL {
            get {
                return "pack://application:,,,/NGPluginParagraphOneOfThree;component/Images/PluginPreview" +
                    "/PluginPreview.png";
            }
        }
        
        protected override string PreviewRessourceURL {
            get {
                return "pack://application:,,,/NGPluginParagraphOneOfThree;component/Images/PluginPreview" +
                    "/BigPreview.png";
            }
        }
        
        public override string Author {
            get {
                return "Example Software GmbH & Co. KG";
            }
        }
        
        public override NGPluginParagraphEditorControl CreateEditorControl() {
            return new EditorControlDefault(base.Session);
        }
        
        public override string HelpFile {
            get {
                return NGPluginParagraphFactoryOneOfThree.HelpFileHelper;
            }
        }
        
        /// <summary>
        /// Joins the folder and simple name of the assembly holding this code with a .chm
        /// extension: an assembly named N loaded from folder D gives D\N.chm. Being static, it can
        /// be used without a factory instance.
        /// </summary>
        public static string HelpFileHelper {
            get {
                string asemblyDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                string documentationFile = System.IO.Path.Combine(asemblyDir, assemblyName + ".chm");
                return documentationFile;
            }
        }
        
        public override string InitialVersion {
            get {
                return "6.0";
            }
        }
        
        /// <summary>
        /// Returns 100 to accept a drag and -1 to refuse it. A drag is accepted only when it
        /// carries a DragDataMovableMulti with 3 to 5 moved objects whose first entry has the
        /// product class; the other entries are not checked. Example: 4 products give 100, while 2
        /// or 6 products, or a drag without that data format, give -1.
        /// </summary>
        public override int HandleDragOver(System.Windows.IDataObject draggedObject) {
            if ((draggedObject != null)) {
                ZalvaRo.UI.DragDataMovableMulti dd = (draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti);
                string productClass = NGObjectMapped.GetObjectClass(typeof(NGProduct));
                if (((dd != null) 
                            && ((dd.MovedObjects.Count >= 3) 
                                && ((dd.MovedObjects.Count <= 5) 
                                && (dd.MovedObjects[0].ObjectClass == productClass))))) {
                    return 100;
                }
            }
            return -1;
        }
    }
}
