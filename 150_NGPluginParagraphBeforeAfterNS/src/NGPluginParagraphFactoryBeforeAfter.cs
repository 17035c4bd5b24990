/*
 * Registers the before/after paragraph with the host. It supplies localized captions from the
 * plugin's resources, pack URIs for the preview images, and a help file path beside the assembly.
 * It creates the editor control bound to the factory's session. Drag-over scoring decides whether
 * dragged pictures can be accepted.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphBeforeAfterNS
{
  public class NGPluginParagraphFactoryBeforeAfter : NGPluginFactoryParagraph<NGPluginParagraphBeforeAfter>
  {
    /// <summary>
    /// Each factory instance keeps its own resource lookup; the caption properties cast the
    /// looked-up entries to string.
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
      // Matches the PluginName assigned in the paragraph constructor.
      get { return "NGPluginParagraphBeforeAfter"; }
    }

    public override string CategoryCaption
    {
      get { return (string)pluginResources["factoryCategoryCaption"]; }
    }

    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      return new EditorControlDefault(Session);
    }

    protected override string ImageRessourceURL
    {
      get
      {
        string URI = @"pack://application:,,,/NGPluginParagraphBeforeAfter;component/Images/PluginPreview/PluginPreview.png";
        return URI;
      }
    }

    protected override string PreviewRessourceURL
    {
      get
      {
        string URI = @"pack://application:,,,/NGPluginParagraphBeforeAfter;component/Images/PluginPreview/BigPreview.png";
        return URI;
      }
    }

    public override string Author
    {
      get { return "Example Software GmbH"; }
    }

    /// <summary>
    /// Built from the location and name of the executing assembly. An assembly named Foo in
    /// directory D therefore gives D/Foo.chm.
    /// </summary>
    public override string HelpFile
    {
      get
      {
        string AssemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        return Path.Combine(AssemblyLocation, AssemblyName + ".chm");
      }
    }

    public override string InitialVersion
    {
      get { return "8.0"; }
    }

    /// <summary>
    /// Counts the picture objects among all dragged objects. It returns 100 when there are exactly
    /// two and -1 in every other case, including null data or data that is not a
    /// DragDataMovableMulti. For example, one picture gives -1, two give 100 and three give -1.
    /// </summary>
    public override int HandleDragOver(IDataObject draggedObject)
    {
      if (draggedObject != null)
      {
        DragDataMovableMulti dragDataObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
        string pictureObjectClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
        int Num = 0;
        if (dragDataObject != null)
        {
          foreach (NGObjectNamed pictureObject in dragDataObject.MovedObjects)
          {
            if (pictureObject.ObjectClass == pictureObjectClass)
            {
              Num++;
            }
          }
          if (Num == 2)
          {
            return 100;
          }
          else
          {
            return -1;
          }
        }
      }
      return -1;
    }

  }
}
