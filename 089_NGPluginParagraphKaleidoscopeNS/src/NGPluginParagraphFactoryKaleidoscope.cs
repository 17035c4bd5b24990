using ZalvaRo;
using System.IO;
using System.Reflection;
using System.Windows;


namespace NGPluginParagraphKaleidoscopeNS
{
  /// <summary>
  /// Factory the host uses to list, preview, accept drops for and create editors for the carousel
  /// paragraph; all captions come from the plugin's resources.
  /// </summary>
  public class NGPluginParagraphFactoryKaleidoscope : NGPluginFactoryParagraph<NGPluginParagraphKaleidoscope>
  {
    // use to translate all co'de captions and strings
    readonly PluginResources pluginResources = new PluginResources();

    public override string Author
    {
      get { return "Sample Software Ltd."; }
    }

    /// <summary>
    /// Hier gibt man die Überschrift an, die der Paragraph im Verzeichnisbaum des Contenteditors trägt
    /// </summary>
    public override string Caption
    {
      get { return (string) pluginResources["factoryCaption"]; }
    }

    public override string Summary
    {
      get
      {
        return (string)pluginResources["factorySummary"];
      }
    }

    /// <summary>
    /// Hierüber kann der untergeordnete interne Name des Paragraphen im NGBlade angegeben werden, bitte DLL-Name und Klassenname gleichsetzen
    /// </summary>
    public override string Name
    {
      // Internal name of the paragraph; the paragraph class sets the same PluginName, so the two
      // must be changed together.
      get { return "NGPluginParagraphKaleidoscope"; }
    }

    /// <summary>
    /// Hier wird der Titel der Gruppe angegeben, in der der Paragraph zu finden ist
    /// </summary>
    public override string CategoryCaption
    {
      get { return (string) pluginResources["factoryCategoryCaption"]; }
    }

    /// <summary>
    /// Falls unsere Plugin ein Vorschaubild bzw. Symbol erhalten soll, können wir das hier festlegen
    /// </summary>
    protected override string ImageRessourceURL
    {
      // Pack URIs point at resources compiled into this assembly, so a renamed assembly or moved
      // image breaks them.
      get { return "pack://application:,,,/NGPluginParagraphKaleidoscope;component/Images/PluginPreview/PluginPreview.png"; }
    }

    /// <summary>
    /// Falls unsere Plugin ein Bitmap mit einer Vorschau erhalten soll, können wir das hier festlegen
    /// </summary>
    protected override string PreviewRessourceURL
    {
      get { return "pack://application:,,,/NGPluginParagraphKaleidoscope;component/Images/PluginPreview/BigPreview.png";}
    }

    /// <summary>
    /// Shared across editor instances so the drag-source state of the bouquet editor carries over
    /// from one opened paragraph to the next.
    /// </summary>
    internal bool ShowDragSource = true;

    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      return new EditorControlDefault(Session, this);
    }

    /// <summary>
    /// Returns 100 to accept a drop and -1 to refuse it; null data is refused.
    /// </summary>
    public override int HandleDragOver(IDataObject draggedObject)
    {
      if (draggedObject == null)
        return -1;

      var ddmm = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

      if (ddmm != null)
      {
        // Only objects of the picture class are counted, so other dragged objects neither help
        // reach nor push past the limits.
        string toFind = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(NGPicture));
        int count = 0;

        foreach (NGObjectNamed o in ddmm.MovedObjects)
        {
          if (o.ObjectClass == toFind)
            count++;
        }

        // A multi-object drag is refused outright when the count is outside 3 to 30, even if a
        // picture bouquet is also present.
        if (count >= 3 && count <= 30) // select at least 3 and at most 30 pictures
          return 100;

        return -1;
      }
      else
      {
        // A picture bouquet is accepted without any count check.
        if (draggedObject.GetDataPresent("NGPictureBouquet"))
        {
          return 100;
        }
      }

      return -1;
    }

    public override string HelpFile
    {
      get
      {
        // The help file is expected next to the plugin DLL with the same base name, for example
        // Kaleidoscope.dll gives Kaleidoscope.chm.
        string strDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

        return Path.Combine(strDirectory, assemblyName + ".chm");
      }
    }
    /// <summary>
    /// Static copy of HelpFile so the settings window can find the help without a factory instance.
    /// </summary>
    public static string HelpFileHelper
    {
      get
      {
        string strDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

        return Path.Combine(strDirectory, assemblyName + ".chm");
      }
    }

    public override string InitialVersion { get { return "2.0"; } }
  }
}
