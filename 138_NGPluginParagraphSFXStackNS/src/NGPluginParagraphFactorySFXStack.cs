/*
 * Describes the stack paragraph plugin to the host. It supplies localized caption, summary and
 * category texts, preview image URIs and a help file path, and creates the editor control bound to
 * the current session. HandleDragOver judges whether a drag can become a stack paragraph. It
 * accepts either a multi-object move containing three to five pictures, or a bouquet published
 * under the "NGPictureBouquet" format, which is what the paragraph's GetRelatedData produces.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXStackNS {
  public class NGPluginParagraphFactorySFXStack: ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphSFXStack> {
    public override string Caption {
      get { return (string)(pluginResources["factoryCaption"]); }
    }

    public override string Summary {
      get { return (string)(pluginResources["factorySummary"]); }
    }

    // always english, for internal purposes
    public override string Name {
      get { return "NGPluginParagraphSFXStack"; }
    }

    public override string CategoryCaption {
      get { return (string)(pluginResources["factoryCategoryCaption"]); }
    }
    
    #region picture
    protected override string ImageRessourceURL {
      get { return "pack://application:,,,/NGPluginParagraphSFXStack;component/Images/PluginPreview/PluginPreview.png"; }
    }

    protected override string PreviewRessourceURL {
      get { return "pack://application:,,,/NGPluginParagraphSFXStack;component/Images/PluginPreview/BigPreview.png"; }
    }
    #endregion picture

    public override string Author {
      get { return "Example Software Ltd."; }
    }

    /// <summary>
    /// Initialized before the constructor body runs, so the caption, summary and category getters
    /// can read texts from it at any time.
    /// </summary>
    private PluginResources pluginResources = new PluginResources();
    /// <summary>
    /// Default paragraph editor factory
    /// </summary>
    public NGPluginParagraphFactorySFXStack() {
    }

    public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl() {
      return new EditorControlDefault(Session);
    }

    /// <summary>
    /// Get the path to the plugin helpfile next to the plugin assembly.
    /// </summary>
    public override string HelpFile {
      get {
        // Takes the directory of this plugin's own assembly, so the help file is found beside the
        // DLL wherever it is installed.
        string location = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        // For example, an assembly named NGPluginParagraphSFXStack gives
        // NGPluginParagraphSFXStack.chm in that directory.
        return Path.Combine(location, assemblyName + ".chm");
      }
    }

    public override string InitialVersion {
      get { return "6.0"; }
    }

    /// <summary>
    /// Used to speed up drag-over decisions when many things are dragged at once. This should be implemented by all plugins.
    /// </summary>
    /// <param name="draggedObject"></param>
    /// <returns></returns>
    public override int HandleDragOver(IDataObject draggedObject) {
      if (draggedObject != null) {
        // Yields null when the drag does not carry a multi-object move, so control falls through
        // to the bouquet check.
        DragDataMovableMulti mmObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
        string picClass = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));
        int picCount = 0;
        if (mmObjects != null) {
          foreach (ZalvaRo.NGObjectNamed objNamed in mmObjects.MovedObjects) {
            if (objNamed.ObjectClass == picClass) {
              picCount++;
            }
          }
          // Only picture objects are counted. With four pictures this returns 100, while two or
          // six return -1, and the bouquet format below is then never checked.
          if (picCount >= 3 && picCount <= 5) {
            return 100;
          } else {
            return -1;
          }
        }
        if (draggedObject.GetDataPresent("NGPictureBouquet")) {
          return 100;
        }
      }
      return -1;
    }

   }

}
