/*
 * Registers the puzzle paragraph with the host. It supplies captions from PluginResources, preview
 * images, a help file path and the editor control, and it rates drag-over data so that a picture
 * can be dropped onto the paragraph.
 */
using System.Windows;
using System.IO;
using System.Reflection;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPuzzleNS
{
  public class NGPluginParagraphFactoryPuzzle : NGPluginFactoryParagraph<NGPluginParagraphPuzzle>
  {
    /// <summary>
    /// Holds the localized strings read by Caption, Summary and CategoryCaption.
    /// </summary>
    private PluginResources pluginResources = new PluginResources();

    public override string Caption { get => (string)pluginResources["factoryCaption"]; }
    public override string Summary { get => (string)pluginResources["factorySummary"]; }
    /// <summary>
    /// Same string that the NGPluginParagraphPuzzle constructor assigns to PluginName.
    /// </summary>
    public override string Name { get => "NGPluginParagraphPuzzle"; }
    public override string CategoryCaption { get => (string)pluginResources["factoryCategoryCaption"]; }

    protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphPuzzle;component/Images/PluginPreview/PluginPreview.png";
    protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphPuzzle;component/Images/PluginPreview/BigPreview.png";

    public override string Author => "Example Vendor";

    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      return new EditorControlDefault(Session);
    }

    public override string HelpFile
    {
      get
      {
        // Returns a .chm file named after the executing assembly and placed in its folder. An
        // assembly named P in folder D gives D\P.chm.
        string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string assemblyFileName = Assembly.GetExecutingAssembly().GetName().Name;
        return Path.Combine(assemblyFolder, assemblyFileName + ".chm");
      }
    }

    public override string InitialVersion
    {
      get
      {
        return "8.0";
      }
    }

    /// <summary>
    /// Returns 100 to accept a drag and -1 to refuse it. A multi-object drag is accepted only when
    /// exactly one of its objects is a picture: one picture among three objects scores 100, and two
    /// pictures score -1. Otherwise the drag is accepted when an "NGPicture" format is present.
    /// </summary>
    public override int HandleDragOver(IDataObject draggedObject)
    {
      if (draggedObject != null)
      {
        DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
        string pictureClassName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
        int numberOfSuccesses = 0;
        if (dragData != null)
        {
          foreach (NGObjectNamed item in dragData.MovedObjects)
          {
            if (item.ObjectClass == pictureClassName)
            {
              numberOfSuccesses += 1;
            }
          }
          if (numberOfSuccesses == 1)
          {
            return 100;
          }
          return -1;
        }
        else if (draggedObject.GetDataPresent("NGPicture"))
        {
          return 100;
        }
      }
      return -1;
    }

  }
}
