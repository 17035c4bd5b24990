/*
 * Defines the stored data of a puzzle paragraph. Each setting is mapped under the
 * "paragraphpuzzle" domain. The crop ratio and background colour are persisted through string
 * twins of their typed fields. The class also builds the design-time Preview bound to PreviewData,
 * takes a picture from drag data, and exposes its puzzle picture in the same "NGPicture" format it
 * accepts.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPuzzleNS
{
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphPuzzle : NGPluginParagraph
  {
    /// <summary>
    /// Domain shared by every mapped property below.
    /// </summary>
    public const string DomainParagraphPuzzle = "paragraphpuzzle";

    [NGObjectMappedProperty("picturepuzzle", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphPuzzle)]
    public string PicturePuzzle { get; set; }

    [NGObjectMappedProperty("picturewin", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphPuzzle)]
    public string PictureWin { get; set; }

    [NGObjectMappedProperty("linkwin", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPuzzle)]
    public string LinkWin { get; set; }

    [NGObjectMappedProperty("showmoves", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPuzzle)]
    public bool ShowMoves { get; set; }

    [NGObjectMappedProperty("showtime", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPuzzle)]
    public bool ShowTime { get; set; }

    [NGObjectMappedProperty("shuffle", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPuzzle)]
    public int Shuffle { get; set; }

    /// <summary>
    /// Not mapped itself; it is stored through CropRatioVerbose as an enum name, and parsing passes
    /// RatioUnknown as the default value.
    /// </summary>
    public NGPicture.CropSetting.CropRatios CropRatio;
    [NGObjectMappedProperty("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPuzzle)]
    public string CropRatioVerbose
    {
      get
      {
        return NG.EnumToString(CropRatio);
      }
      set
      {
        CropRatio = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.RatioUnknown);
      }
    }

    /// <summary>
    /// Not mapped itself; it is stored through ColorBackgroundVerbose as a web colour string, and
    /// parsing passes Transparent as the default value.
    /// </summary>
    public System.Windows.Media.Color ColorBackground { get ; set; }
    [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPuzzle)]
    public string ColorBackgroundVerbose
    {
      get
      {
        return NGColor.ConvertRGBToWebColor(ColorBackground);
      }
      set
      {
        ColorBackground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent);
      }
    }

    [NGObjectMappedProperty("puzzlesize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPuzzle)]
    public int PuzzleSize { get; set; }

    [NGObjectMappedProperty("puzzlegutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPuzzle)]
    public int PuzzleGutter { get; set; }

    [NGObjectMappedProperty("puzzleborderradius", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPuzzle)]
    public int PuzzleBorderRadius { get; set; }

    [NGObjectMappedProperty("soundmove", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPuzzle)]
    public string SoundMove { get; set; }

    [NGObjectMappedProperty("soundwin", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPuzzle)]
    public string SoundWin { get; set; }

    /// <summary>
    /// Defaults describe a 3 by 3 puzzle with no pictures, link or sounds. PreviewData starts as
    /// "3" to match PuzzleSize.
    /// </summary>
    public NGPluginParagraphPuzzle() : base()
    {
      this.PluginName = "NGPluginParagraphPuzzle";

      this.PicturePuzzle = "";
      this.PictureWin = "";
      this.LinkWin = "";
      this.CropRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
      this.ColorBackground = System.Windows.Media.Colors.Transparent;
      this.PuzzleSize = 3;
      this.PuzzleGutter = 2;
      this.PuzzleBorderRadius = 10;
      this.SoundMove = "";
      this.SoundWin = "";
      this.ShowMoves = true;
      this.ShowTime = true;
      this.Shuffle = 5;
      this.PreviewData = "3";
    }

    public override NGObjectMapped Clone()
    {
      NGPluginParagraphPuzzle clone = new NGPluginParagraphPuzzle();
      this.CloneTo(clone);
      return clone;
    }

    public override FrameworkElement CreatePreview()
    {
      Preview preview = new Preview();
      // The binding keeps the preview in step with the paragraph, so when ReadFromControls changes
      // PreviewData the grid is redrawn.
      preview.SetBinding(Preview.PreviewDataProperty, new Binding("PreviewData"){Source =  this});
      return preview;
    }

    /// <summary>
    /// A single dragged object is taken as the puzzle picture only if it is a picture. An
    /// "NGPicture" string in the data is applied afterwards, so it wins when both are present.
    /// </summary>
    public override void ApplyDraggedData(IDataObject draggedObject)
    {
      DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
      if (dragData != null && dragData.MovedObjects.Count == 1)
      {
        string pictureClassName = NGObjectMapped.GetObjectClass(typeof(NGPicture));
        if (dragData.MovedObjects[0].ObjectClass == pictureClassName)
        {
          this.PicturePuzzle = dragData.MovedObjects[0].ObjectUID;
        }
      }
      if (draggedObject.GetData("NGPicture") is string text)
      {
        this.PicturePuzzle = text;
      }
    }

    /// <summary>
    /// Uses the same "NGPicture" format that ApplyDraggedData and the factory's HandleDragOver
    /// accept.
    /// </summary>
    public override IDataObject GetRelatedData()
    {
      DataObject dataObject = new DataObject();
      dataObject.SetData("NGPicture", this.PicturePuzzle);
      return dataObject;
    }
  }
}
