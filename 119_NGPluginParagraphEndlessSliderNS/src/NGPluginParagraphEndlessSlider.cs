/*
 * Defines the data model of the endless-slider paragraph as a mapped object whose attributed
 * properties are persisted under the paragraphendlessslider domain. The two enums and three colors
 * are kept in plain members and persisted through string companion properties that convert on get
 * and set. The constructor sets every default, and Clone starts from those defaults before CloneTo
 * runs. The drag-and-drop methods move the item list, source, sort mode and parent UID in and out
 * as an NGBouquet under the NGPictureBouquet data format.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphEndlessSliderNS
{
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphEndlessSlider : NGPluginParagraph
  {
    // The Plugin's Domain name: This is used by the "mapped" properties which make up the bulk of the NGObjectMapped class:
    public const string DomainParagraphEndlessSlider = "paragraphendlessslider";

    // Properties we save:
    public NGBouquet.ItemSources ItemsSource;
    /// <summary>
    /// Neither this field nor ItemsSource carries a mapping attribute; both are persisted only
    /// through their Verbose string properties below.
    /// </summary>
    public NGBouquet.SortModes SortMode;

    public NGPluginParagraphEndlessSlider() :
      base()
    {
      this.PluginName = "NGPluginParagraphEndlessSlider";

      this.ItemsSource = NGBouquet.ItemSources.Manual;
      this.SortMode = NGBouquet.SortModes.Natural;
      this.ItemsParentUID = "";
      this.Items = "";
      // These defaults apply until a stored value is loaded. A CaptionsSize of 5 appears in
      // WindowConfig as combo index 4, because the dialog stores sizes one-based.
      this.Autochange = 10;
      this.SliderHeight = 80;
      this.CaptionsUpper = true;
      this.CaptionsBold = false;
      this.CaptionsItalic = false;
      this.CaptionsWide = true;
      this.CaptionsShadow = true;
      this.CaptionsSize = 5;
      this.CaptionsColor = Colors.White;
      this.BulletColorA = Colors.Black;
      this.BulletColorB = Colors.DarkGray;
      // BulletStyle holds a style UID string, which WindowConfig shows through a style selector's
      // SelectedUID.
      this.BulletStyle = "default";
    }

    /// <summary>
    /// Stored as text so that an unknown or missing value falls back to Manual when loaded.
    /// </summary>
    [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string ItemsSourceVerbose
    {
      get
      {
        return NG.EnumToString(this.ItemsSource);
      }
      set
      {
        this.ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual);
      }
    }

    /// <summary>
    /// An unknown or missing stored value falls back to Natural.
    /// </summary>
    [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string SortModeVerbose
    {
      get
      {
        return NG.EnumToString(this.SortMode);
      }
      set
      {
        this.SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural);
      }
    }

    /// <summary>
    /// Stored as a UID type but kept here as a plain string; the constructor starts it empty, as it
    /// does Items.
    /// </summary>
    [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphEndlessSlider)]
    public string ItemsParentUID { get; set; }

    /// <summary>
    /// Holds the bouquet's items in the XML form that NGBouquet.ItemsXML produces and accepts.
    /// </summary>
    [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphEndlessSlider)]
    public string Items { get; set; }

    [NGObjectMappedPropertyAttribute("autochange", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEndlessSlider)]
    public int Autochange { get; set; }

    [NGObjectMappedPropertyAttribute("sliderheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEndlessSlider)]
    public int SliderHeight { get; set; }

    [NGObjectMappedPropertyAttribute("captionsupper", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool CaptionsUpper { get; set; }

    [NGObjectMappedPropertyAttribute("captionsbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool CaptionsBold { get; set; }

    [NGObjectMappedPropertyAttribute("captionsitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool CaptionsItalic { get; set; }

    [NGObjectMappedPropertyAttribute("captionswide", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool CaptionsWide { get; set; }

    [NGObjectMappedPropertyAttribute("captionsshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool CaptionsShadow { get; set; }

    [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEndlessSlider)]
    public bool Panorama { get; set; }

    [NGObjectMappedPropertyAttribute("captionssize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEndlessSlider)]
    public int CaptionsSize { get; set; }

    /// <summary>
    /// Persisted as a web color string. A value that cannot be converted back becomes White, and
    /// the two bullet colors below use the same White fallback.
    /// </summary>
    [NGObjectMappedPropertyAttribute("captionscolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string CaptionsColorVerbose
    {
      get
      {
        return NGColor.ConvertRGBToWebColor(this.CaptionsColor);
      }

      set
      {
        this.CaptionsColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
      }
    }

    /// <summary>
    /// Runtime value only; CaptionsColorVerbose is the form that gets stored.
    /// </summary>
    public Color CaptionsColor { get; set; }

    [NGObjectMappedPropertyAttribute("bulletcolora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string BulletColorAVerbose
    {
      get
      {
        return NGColor.ConvertRGBToWebColor(this.BulletColorA);
      }

      set
      {
        this.BulletColorA = NGColor.ConvertWebColorToRGB(value, Colors.White);
      }
    }
    public Color BulletColorA { get; set; }

    [NGObjectMappedPropertyAttribute("bulletcolorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string BulletColorBVerbose
    {
      get
      {
        return NGColor.ConvertRGBToWebColor(this.BulletColorB);
      }

      set
      {
        this.BulletColorB = NGColor.ConvertWebColorToRGB(value, Colors.White);
      }
    }
    public Color BulletColorB { get; set; }

    [NGObjectMappedPropertyAttribute("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEndlessSlider)]
    public string BulletStyle { get; set; }

    // Clone the object:
    public override ZalvaRo.NGObjectMapped Clone()
    {
      // The fresh instance starts with the constructor defaults before CloneTo is applied to it,
      // so any member CloneTo does not set keeps those defaults.
      NGPluginParagraphEndlessSlider plugin = new NGPluginParagraphEndlessSlider();
      this.CloneTo(plugin);
      return plugin;
    }

    // Create a preview of the item on the studio's and player's desktop.
    public override FrameworkElement CreatePreview()
    {
      // Each call returns a new Preview element and does not pass this paragraph to it.
      return new Preview();
    }

    // Handle dragging and dropping: Expose a bouquet in the bouquet format.
    public override System.Windows.IDataObject GetRelatedData()
    {
      // Each call builds a new data object and bouquet from the current values, so later edits to
      // the paragraph do not alter one already handed out.
      DataObject dataObject = new DataObject();

      NGBouquet bouquet = new NGBouquet();
      bouquet.ItemsXML = this.Items;
      bouquet.ItemSource = this.ItemsSource;
      bouquet.SortMode = this.SortMode;
      bouquet.ParentUID = this.ItemsParentUID;

      // This is the same format name that ApplyDraggedData reads back, so one slider's items can
      // be dropped onto another slider.
      dataObject.SetData("NGPictureBouquet", bouquet);

      return dataObject;
    }

    // Handle Drop
    public override void ApplyDraggedData(IDataObject draggedObject)
    {
      // Handle objects dragged from an EditorBouquet:
      ZalvaRo.UI.DragDataMovableMulti moved = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
      // The four bouquet values replace the paragraph's current ones, and every caption, bullet
      // and layout setting is kept.
      if (moved != null)
      {
        // Create a bouquet from the dragged items, then export the data
        NGBouquet bouquet = new NGBouquet(moved.MovedObjects);

        this.ItemsSource = bouquet.ItemSource;
        this.SortMode = bouquet.SortMode;
        this.ItemsParentUID = bouquet.ParentUID;
        this.Items = bouquet.ItemsXML;
      }

      // Handle a dragged NGPictureBouquet:
      NGBouquet pictureBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
      // Both checks run independently. If a drop carries both formats, this branch runs second and
      // its values are the ones kept.
      if (pictureBouquet != null)
      {
        this.Items = pictureBouquet.ItemsXML;
        this.ItemsSource = pictureBouquet.ItemSource;
        this.SortMode = pictureBouquet.SortMode;
        this.ItemsParentUID = pictureBouquet.ParentUID;
      }
    }
  }
}
