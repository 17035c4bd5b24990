/*
 * Registers the calendar paragraph type with the host. It supplies localized captions from the
 * resource dictionary, preview images, the help file path and the editor control. It also declares
 * which drags it accepts, and those are the same picture drags the paragraph applies in
 * ApplyDraggedData.
 */
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphXmasCalendarNS;

public class NGPluginParagraphFactoryXmasCalendar : NGPluginFactoryParagraph<NGPluginParagraphXmasCalendar>
{
 public override string Caption => (string)pluginResources["factoryCaption"];

 public override string Summary => (string)pluginResources["factorySummary"];

 public override string Name => "NGPluginParagraphXmasCalendar";

 public override string CategoryCaption => (string)pluginResources["factoryCategoryCaption"];

 /// <summary>
 /// The caption properties read this dictionary on each access, so their declaration order does not
 /// matter.
 /// </summary>
 private PluginResources pluginResources = new PluginResources();
 
 protected override string ImageRessourceURL => "pack://application:,,,/NGPluginParagraphXmasCalendar;component/Images/PluginPreview/PluginPreview.png";

 protected override string PreviewRessourceURL => "pack://application:,,,/NGPluginParagraphXmasCalendar;component/Images/PluginPreview/BigPreview.png";

 public override string Author => "Example Software Ltd.";

 public override NGPluginParagraphEditorControl CreateEditorControl()
 {
  return new EditorControlDefault(Session);
 }

 public static string HelpFileHelper
 {
  get
  {
   // The help file sits next to the executing assembly and takes its name. An assembly named X in
   // folder D resolves to D\X.chm.
   string ModulePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
   string ModuleName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
   return System.IO.Path.Combine(ModulePath, ModuleName + ".chm");
  }
 }
 public override string HelpFile
 {
  get
  {
   return HelpFileHelper;
  }
 }

 public override string InitialVersion => "8.0";

 /// <summary>
 /// Returns 100 when the drag carries exactly one moved picture object or NGPicture data, and -1
 /// otherwise.
 /// </summary>
 public override int HandleDragOver(IDataObject draggedObject)
 {
  if (draggedObject != null)
  {
   if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dragData)
   {
    if (dragData.MovedObjects.Count == 1 && dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
    {
     return 100;
    }
   }
   if (draggedObject.GetDataPresent("NGPicture"))
   {
    return 100;
   }
  }
  return -1;
 }
}
