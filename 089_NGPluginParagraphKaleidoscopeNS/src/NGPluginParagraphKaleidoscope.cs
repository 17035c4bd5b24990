/*
 * Defines the kaleidoscope paragraph's stored data and its drag-and-drop handling. Each setting is
 * persisted through an NGObjectMappedProperty in one domain. Enums and colors are mapped through
 * string proxy properties. GetRelatedData packages the picture selection as an NGBouquet under the
 * NGPictureBouquet format, which the factory's drag-over check accepts and ApplyDraggedData reads
 * back. This lets one paragraph's selection be dropped onto another.
 */
using System;
using System.Xml;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphKaleidoscopeNS
{

#region NGPluginParagraphKaleidoscope
/// <summary>
/// The actual paragraph class itself
/// </summary>
[NGObjectMapped("NGPluginParagraph")]
public class NGPluginParagraphKaleidoscope : NGPluginParagraph
{
  /// <summary>
  /// Domain passed to every mapped property in this class.
  /// </summary>
  public const string DomainParagraphKaleidoscope = "paragraphkaleidoscope";

  public NGBouquet.ItemSources ItemsSource;
  public NGBouquet.SortModes SortMode;

  public NGPluginParagraphKaleidoscope()
  {
    // Matches the Name the factory reports.
    PluginName   = "NGPluginParagraphKaleidoscope";

    ItemsSource  = NGBouquet.ItemSources.ChildPictures;
    SortMode     = NGBouquet.SortModes.NameAsc;

    ItemsParentUID = "";
    Items         = "";
    // New paragraphs start with Delay 5 and MaxItems 16; ColorA starts white.
    Delay         = 5;
    MaxItems      = 16;
    Reflection    = true;

    ColorA        = Color.FromRgb(255, 255, 255);
    ColorB        = Color.FromRgb(136, 136, 136);
    ColorC        = Color.FromRgb(0, 150, 255);

    ShowNav       = true;
    ShowCaptions  = false;
    Show3d        = false;
  }

  // So that we can display recently used formats in Blade
  // Proxy for ItemsSource, in English...
  [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphKaleidoscope)]
  public string ItemsSourceVerbose { get { return NG.EnumToString(ItemsSource); } set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.ChildPictures); } }

  // Proxy for SortMode, in English...
  [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphKaleidoscope)]
  public string SortModeVerbose { get { return NG.EnumToString(SortMode); } set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.NameAsc); } }


  /// <summary>
  /// Mapped as a UID rather than plain text; starts empty.
  /// </summary>
  [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphKaleidoscope)]
  public string ItemsParentUID { get; set; }

  /// <summary>
  /// Holds the bouquet's ItemsXML string as copied in and out by the editor, GetRelatedData and
  /// ApplyDraggedData.
  /// </summary>
  [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphKaleidoscope)]
  public string Items { get; set; }

  [NGObjectMappedProperty("maxitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphKaleidoscope)]
  public int MaxItems { get; set; }

  [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphKaleidoscope)]
  public int Delay { get; set; }

  [NGObjectMappedProperty("reflection", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphKaleidoscope)]
  public bool Reflection { get; set; }

  [NGObjectMappedProperty("shownav", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphKaleidoscope)]
  public bool ShowNav { get; set; }

  [NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphKaleidoscope)]
  public bool ShowCaptions { get; set; }

  [NGObjectMappedProperty("show3d", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphKaleidoscope)]
  public bool Show3d { get; set; }

  /// <summary>
  /// These carry no mapping attribute; they are persisted only through the ColorAVerbose,
  /// ColorBVerbose and ColorCVerbose strings below.
  /// </summary>
  public Color ColorA { get; set; }
  public Color ColorB { get; set; }
  public Color ColorC { get; set; }

  /// <summary>
  /// Stored as a web color string. All three setters pass Colors.White as the second argument,
  /// although ColorB and ColorC start as other colors.
  /// </summary>
  [NGObjectMappedProperty("colora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphKaleidoscope)]
  public string ColorAVerbose { get { return NGColor.ConvertRGBToWebColor(ColorA); } set { ColorA = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

  [NGObjectMappedProperty("colorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphKaleidoscope)]
  public string ColorBVerbose { get { return NGColor.ConvertRGBToWebColor(ColorB); } set { ColorB = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

  [NGObjectMappedProperty("colorc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphKaleidoscope)]
  public string ColorCVerbose { get { return NGColor.ConvertRGBToWebColor(ColorC); } set { ColorC = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

  /// <summary>
  /// Only the picture selection goes into the bouquet; layout options are not included, so a drop
  /// transfers just the selection.
  /// </summary>
  public override IDataObject GetRelatedData()
  {
    DataObject result = new DataObject();
    NGBouquet bouquet   = new NGBouquet();

    bouquet.ItemsXML    = Items;
    bouquet.ItemSource  = ItemsSource;
    bouquet.SortMode    = SortMode;
    bouquet.ParentUID   = ItemsParentUID;

    result.SetData("NGPictureBouquet", bouquet);

    return result;
  }

  /// <summary>
  /// Both branches can run. When the data holds moved objects and an NGPictureBouquet, the bouquet
  /// is applied second and its values win. Moved objects are turned into a bouquet by the NGBouquet
  /// constructor.
  /// </summary>
  public override void ApplyDraggedData(IDataObject draggedObject)
  {
    var ddmm = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

    if (ddmm != null)
    {
      NGBouquet temp = new NGBouquet(ddmm.MovedObjects);
      ItemsSource = temp.ItemSource;
      SortMode = temp.SortMode;
      ItemsParentUID = temp.ParentUID;
      Items = temp.ItemsXML;
    }
    NGBouquet tmp = draggedObject.GetData("NGPictureBouquet") as NGBouquet;

    if (tmp != null)
    {
      Items = tmp.ItemsXML;
      ItemsSource = tmp.ItemSource;
      SortMode = tmp.SortMode;
      ItemsParentUID = tmp.ParentUID;
    }
  }

  /// <summary>
  /// The new instance starts with constructor defaults before it is passed to CloneTo.
  /// </summary>
  public override NGObjectMapped Clone()
  {
    NGPluginParagraphKaleidoscope result = new NGPluginParagraphKaleidoscope();
    CloneTo(result);
    return result;
  }

  
  /// <summary>
  /// Returns a new Preview element on each call.
  /// </summary>
  public override FrameworkElement CreatePreview()
  {
    return new Preview();
  }
}
#endregion

}
