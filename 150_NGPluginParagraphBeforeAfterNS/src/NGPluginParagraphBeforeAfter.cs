/*
 * Holds the data of one before/after paragraph: two picture UIDs, a button style name, a crop
 * ratio, two colors and a panorama flag. The mapped properties are persisted under the
 * "paragraphbeforeafter" domain. The crop ratio and the colors are not stored directly;
 * string-typed "Verbose" properties convert them to and from text. Dropping exactly two pictures
 * onto the paragraph sets the before and after images in drop order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBeforeAfterNS
{
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphBeforeAfter : NGPluginParagraph
  {
    /// <summary>
    /// Domain shared by every mapped property below, so all of them persist in one group.
    /// </summary>
    public const string DomainParagraphBeforeAfter = "paragraphbeforeafter";

    [NGObjectMappedProperty("picturebefore", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBeforeAfter)]
    public string PictureBefore { get; set; }
    [NGObjectMappedProperty("pictureafter", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBeforeAfter)]
    public string PictureAfter { get; set; }
    [NGObjectMappedProperty("buttonstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBeforeAfter)]
    public string ButtonStyle { get; set; }
    /// <summary>
    /// Not mapped itself. It is saved and loaded only through CropRatioVerbose.
    /// </summary>
    public NGPicture.CropSetting.CropRatios CropRatio;
    /// <summary>
    /// The two colors carry no mapping and are persisted as web color strings through the Verbose
    /// properties further down.
    /// </summary>
    public Color ColorBright { get; set; }
    public Color ColorDark { get; set; }
    [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBeforeAfter)]
    public bool Panorama { get; set; }

    [NGObjectMappedProperty("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBeforeAfter)]
    public string CropRatioVerbose
    {
      // Converts the enum value to its text form for storage.
      get { return NG.EnumToString(CropRatio); }
      // A stored value that does not parse falls back to Ratio16by9, the same default
      // the constructor sets.
      set { CropRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio16by9); }
    }

    /// <summary>
    /// These defaults match the fallbacks in the Verbose setters, so a missing or unparsable stored
    /// value gives the same result as a new paragraph.
    /// </summary>
    public NGPluginParagraphBeforeAfter()
    {
      PluginName = "NGPluginParagraphBeforeAfter";
      PictureBefore = "";
      PictureAfter = "";
      ButtonStyle = "default";
      CropRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
      ColorBright = Color.FromRgb(254, 254, 254);
      ColorDark = Color.FromRgb(68, 68, 68);
      Panorama = false;
    }

    /// <summary>
    /// Stores ColorBright as web color text. Text that does not convert falls back to RGB
    /// 254,254,254.
    /// </summary>
    [NGObjectMappedProperty("colorbright", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBeforeAfter)]
    public string ColorBrightVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(ColorBright); }
      set { ColorBright = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(254, 254, 254)); }
    }

    /// <summary>
    /// Same conversion for ColorDark, with a fallback of RGB 68,68,68.
    /// </summary>
    [NGObjectMappedProperty("colordark", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBeforeAfter)]
    public string ColorDarkVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(ColorDark); }
      set { ColorDark = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(68, 68, 68)); }
    }


    /// <summary>
    /// A fresh instance of this same type receives the copied state, so the clone keeps the
    /// before/after type and not only the base paragraph type.
    /// </summary>
    public override NGObjectMapped Clone()
    {
      NGPluginParagraphBeforeAfter clone = new NGPluginParagraphBeforeAfter();
      CloneTo(clone);
      return clone;
    }

    /// <summary>
    /// A new preview element is created on every call.
    /// </summary>
    public override FrameworkElement CreatePreview()
    {
      return new Preview();
    }

    /// <summary>
    /// Acts only when the drag carries exactly two objects and both are pictures. The first becomes
    /// the before image and the second the after image. For example, a picture and a text object
    /// leave both UIDs unchanged, as do three pictures.
    /// </summary>
    public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
    {
      DragDataMovableMulti dragDataObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
      if (dragDataObject != null)
      {
        if (dragDataObject.MovedObjects.Count == 2)
        {
          string pictureObjectClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));
          if ((dragDataObject.MovedObjects[0].ObjectClass == pictureObjectClass) && (dragDataObject.MovedObjects[1].ObjectClass == pictureObjectClass))
          {
            PictureBefore = dragDataObject.MovedObjects[0].ObjectUID;
            PictureAfter = dragDataObject.MovedObjects[1].ObjectUID;
          }
        }
      }
    }
  }

}
