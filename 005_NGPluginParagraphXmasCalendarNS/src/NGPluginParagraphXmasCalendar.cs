/*
 * Defines the calendar paragraph's data model. Properties with NGObjectMappedProperty are stored
 * under the paragraphxmascalendar domain. Enums and the color have no attribute themselves, so
 * their Verbose string wrappers do the mapping. Settings carries the non-item options between the
 * paragraph and the editor. A dragged picture becomes the background picture, and GetRelatedData
 * exposes that picture.
 */
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphXmasCalendarNS
{
 [NGObjectMapped("NGPluginParagraph")]
 public class NGPluginParagraphXmasCalendar : NGPluginParagraph
 {
  public const string DomainParagraphXmasCalendar = "paragraphxmascalendar";

  /// <summary>
  /// These are the defaults for a new paragraph. An empty Items string makes the editor generate 24
  /// shuffled doors.
  /// </summary>
  public NGPluginParagraphXmasCalendar() : base()
  {
   this.PluginName = "NGPluginParagraphXmasCalendar";

   this.Items = "";
   this.BackgroundPicture = "";
   this.BackgroundColor = Colors.DarkRed;
   this.Orientation = Orientations.Landscape;
   this.DayPosition = DayPositions.TopLeft;
   this.ColorMode = ColorModes.Bright;
   this.TestMode = true;
   this.Zoom = true;
   this.EmphasizeXmasEve = true;
   this.SaveDays = true;
  }

  /// <summary>
  /// This holds the XML string written by ListItemsDay.ToString.
  /// </summary>
  [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphXmasCalendar, Localized = true)]
  public string Items { get; set; }

  [NGObjectMappedProperty("backgroundpicture", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphXmasCalendar)]
  public string BackgroundPicture { get; set; }

  [NGObjectMappedProperty("testmode", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphXmasCalendar)]
  public bool TestMode { get; set; }

  [NGObjectMappedProperty("zoom", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphXmasCalendar)]
  public bool Zoom { get; set; }

  [NGObjectMappedProperty("emphasizexmaseve", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphXmasCalendar)]
  public bool EmphasizeXmasEve { get; set; }

  [NGObjectMappedProperty("savedays", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphXmasCalendar)]
  public bool SaveDays { get; set; }

  public enum Orientations
  {
   Portrait, Landscape
  }

  /// <summary>
  /// This property is not mapped; it is stored through OrientationVerbose.
  /// </summary>
  public Orientations Orientation { get; set; }

  [NGObjectMappedProperty("orientation", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphXmasCalendar)]
  public string OrientationVerbose
  {
   get
   {
    return NG.EnumToString(Orientation);
   }
   set
   {
    // The second argument matches the constructor default; the same pattern holds for DayPosition
    // and ColorMode.
    Orientation = NG.StringToEnum(value, Orientations.Landscape);
   }
  }

  public enum DayPositions
  {
   TopLeft, TopRight, BottomRight, BottomLeft
  }

  public DayPositions DayPosition { get; set; }

  [NGObjectMappedProperty("dayposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphXmasCalendar)]
  public string DayPositionVerbose
  {
   get
   {
    return NG.EnumToString(DayPosition);
   }
   set
   {
    DayPosition = NG.StringToEnum(value, DayPositions.TopLeft);
   }
  }

  public enum ColorModes
  {
   Dark, Bright
  }

  public ColorModes ColorMode { get; set; }

  [NGObjectMappedProperty("colormode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphXmasCalendar)]
  public string ColorModeVerbose
  {
   get
   {
    return NG.EnumToString(ColorMode);
   }
   set
   {
    ColorMode = NG.StringToEnum(value, ColorModes.Bright);
   }
  }

  public Color BackgroundColor { get; set; }

  [NGObjectMappedProperty("backgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphXmasCalendar)]
  public string BackgroundColorVerbose
  {
   get
   {
    return NGColor.ConvertRGBToWebColor(BackgroundColor);
   }
   set
   {
    // The color is stored as a web color string; the second argument matches the constructor
    // default of DarkRed.
    BackgroundColor = NGColor.ConvertWebColorToRGB(value, Colors.DarkRed);
   }
  }

  /// <summary>
  /// Public fields on a reference type let the settings dialog change the editor's copy directly.
  /// Items is not included; it travels separately as XML.
  /// </summary>
  public class Settings
  {
   public Orientations Orientation;
   public DayPositions DayPosition;
   public bool Zoom;
   public bool EmphasizeXmasEve;
   public bool SaveDays;
   public ColorModes ColorMode;
   public Color BackgroundColor;
   public string BackgroundPicture;
   public bool TestMode;
  }

  public override NGObjectMapped Clone()
  {
   var clone = new NGPluginParagraphXmasCalendar();
   // A fresh instance with constructor defaults is passed to CloneTo.
   this.CloneTo(clone);
   return clone;
  }

  public override FrameworkElement CreatePreview()
  {
   return new Preview();
  }

  public override IDataObject GetRelatedData()
  {
   DataObject data = new DataObject();
   NGBouquet bouquet = new NGBouquet();
   // The bouquet holds a single manual entry for the background picture.
   bouquet.Items.Add(new NGBouquetItem(BackgroundPicture, "", typeof(NGPicture).Name));
   bouquet.ItemSource = NGBouquet.ItemSources.Manual;
   data.SetData(typeof(NGPicture).Name, BackgroundPicture);
   data.SetData("NGPictureBouquet", bouquet);
   
   return data;
  }

  public override void ApplyDraggedData(IDataObject draggedObject)
  {
   // Two drag formats are checked. If both are present, the NGPicture string is applied last and
   // wins.
   if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dragData) 
   {
    if (dragData.MovedObjects.Count == 1) 
    {
     if (dragData.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
     {
      BackgroundPicture = dragData.MovedObjects[0].ObjectUID;
     }
    }
   }

   if (draggedObject.GetData("NGPicture") is string picUID)
   {
    BackgroundPicture = picUID;
   }
  }
 }
}
