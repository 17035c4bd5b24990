/*
 * Describes the liquid gallery paragraph plugin to the host: captions from plugin resources,
 * preview image locations, the help file, an editor factory and a drag-over check. HandleDragOver
 * decides whether a dragged object can become this paragraph. The two data shapes it accepts are
 * the ones NGPluginParagraphLiquidGallery.ApplyDraggedData reads.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphLiquidGalleryNS
{
  public class NGPluginParagraphFactoryLiquidGallery : NGPluginFactoryParagraph<NGPluginParagraphLiquidGallery>
  {
    PluginResources pluginResources = new PluginResources();

    public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }
    public override string Summary { get { return (string)pluginResources["factorySummary"]; } }
    public override string Name { get { return "NGPluginParagraphLiquidGallery"; } }
    public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }
    protected override string ImageRessourceURL { get { return "pack://application:,,,/NGPluginParagraphLiquidGallery;component/Images/PluginPreview/PluginPreview.png"; } }
    protected override string PreviewRessourceURL { get { return "pack://application:,,,/NGPluginParagraphLiquidGallery;component/Images/PluginPreview/BigPreview.png"; } }
    public override string Author { get { return "Example Publisher Ltd"; } }
    /// <summary>
    /// The help file sits next to the assembly and is named after it with a .chm extension.
    /// </summary>
    public override string HelpFile { get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm"); } }
    public override string InitialVersion { get { return "2.0"; } }

    /// <summary>
    /// Shared by every EditorControlDefault this factory creates; each editor reads it on load and
    /// writes it back on save.
    /// </summary>
    public bool ShowDragSource = true;


    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      return new EditorControlDefault(Session, this);
    }

    /// <summary>
    /// Returns 100 or -1, and a null object yields -1.
    /// </summary>
    public override int HandleDragOver(IDataObject draggedObject)
    {
      if (draggedObject != null)
      {
        DragDataMovableMulti dragDataMover = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
        string pictureClassName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
        int numPictures = 0;
        if (dragDataMover !=null)
        {
          foreach (NGObjectNamed obj in dragDataMover.MovedObjects)
          {
            if (obj.ObjectClass == pictureClassName)
              numPictures++;
          }
          // Only picture objects are counted. With 12 moved objects of which 9 are pictures the
          // result is -1; with 10 pictures it is 100.
          if (numPictures >= 10)
            return 100;
          else
            return -1;
        }
        else if (draggedObject.GetDataPresent("NGPictureBouquet"))
          return 100;
      }
      return -1;
    }

  }
}
