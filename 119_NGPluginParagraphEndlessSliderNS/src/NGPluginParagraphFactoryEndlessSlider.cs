using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphEndlessSliderNS
{
  public class NGPluginParagraphFactoryEndlessSlider : NGPluginFactoryParagraph<NGPluginParagraphEndlessSlider>
  {
    /// <summary>
    /// Holds the localized strings read by Caption, CategoryCaption and Summary; the keys must
    /// exist there or those casts yield null.
    /// </summary>
    private PluginResources pluginResources = new PluginResources();
    /// <summary>
    /// Shared by every editor this factory creates, so the drag source visibility chosen in one
    /// editor carries over to the next one opened.
    /// </summary>
    internal bool ShowDragSource = true;

    public NGPluginParagraphFactoryEndlessSlider()
    {
    }

    // Tell ZalvaRo what the factory is named (Used in the logs).
    public override string Name
    {
      get { return "NGPluginParagraphEndlessSlider"; }
    }

    // Tell ZalvaRo the caption of the Factory object.
    public override string Caption
    {
      get { return (string)pluginResources["factoryCaption"]; }
    }

    // Tell ZalvaRo the caption of the plugin's category.
    public override string CategoryCaption
    {
      get { return (string)pluginResources["factoryCategoryCaption"]; }
    }

    // Tell ZalvaRo the summary.
    public override string Summary
    {
      get { return (string)pluginResources["factorySummary"]; }
    }

    // Tell ZalvaRo the URL of an icon, used as icon in the media type listbox,
    // as well as icon for the media type on screen).
    // Must be an absolute URL.
    protected override string ImageRessourceURL
    {
      get { return "pack://application:,,,/NGPluginParagraphEndlessSlider;component/Images/PluginPreview/PluginPreview.png"; }
    }

    // Tell SignageNG the URL of the full preview picture.
    // Must be an absolute URL.
    protected override string PreviewRessourceURL
    {
      get { return "pack://application:,,,/NGPluginParagraphEndlessSlider;component/Images/PluginPreview/BigPreview.png"; }
    }

    public override string Author
    {
      get { return "Example Software Co."; }
    }

    // Create the editor control which the user will use to edit the plugin's
    // settings.
    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      return new EditorControlDefault(Session, this);
    }


    // Return the path of the help file.
    public override string HelpFile
    {
      get { return HelpFileHelper; }
    }

    // Return the full URL of the help file.
    public static string HelpFileHelper
    {
      get
      {
        // The help file is expected next to this assembly and named after it, e.g. a plugin
        // assembly named Foo loads Foo.chm from its own folder.
        string s = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        string n = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        return System.IO.Path.Combine(s, n + ".chm");
      }
    }

    // The version, in which this plugin was originally introduced.
    public override string InitialVersion
    {
      get { return "3.0"; }
    }

    // Handle Drag and Drop
    public override int HandleDragOver(IDataObject draggedObject)
    {
      // Returns 100 to accept the drop and -1 to refuse it; a null data object is always refused.
      if (draggedObject != null)
      { 
        // Accept moved objects only if they contain between 5 and 10 pictures
        ZalvaRo.UI.DragDataMovableMulti movedObjects = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
                
        // Only moved objects whose class matches the picture class are counted; other object types
        // in the selection are ignored.
        string picID = ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture));
       
        int nPicID = 0;
        if (movedObjects != null)
          {
             foreach (NGObjectNamed m in movedObjects.MovedObjects)
                {
                 if (m.ObjectClass == picID)
                 {
                    nPicID++;
                 }
             }
             // A multi-object drag decides here and never falls through to the bouquet check
             // below, even if it also carries a bouquet.
             if (nPicID >= 5 && nPicID <= 10) 
               return 100; 
             else return -1;
         }
         // A whole bouquet is accepted regardless of how many pictures it holds.
         if (draggedObject.GetDataPresent("NGPictureBouquet"))
            return 100;
      }
      return -1;
    }
  }
}
