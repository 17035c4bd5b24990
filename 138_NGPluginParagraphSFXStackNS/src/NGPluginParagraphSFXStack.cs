using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;

namespace NGPluginParagraphSFXStackNS {
  /// <summary>
  /// Plugin class that handles a picture paragraph. 
  /// </summary>
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphSFXStack: NGPluginParagraph {
    /// <summary>
    /// Shared domain for all mapped properties below; renaming it changes where stored values are
    /// looked up.
    /// </summary>
    public const string DomainParagraphSFXStack = "paragraphsfxstack";

    public NGBouquet.ItemSources ItemsSource;
    public NGBouquet.SortModes SortMode;
    public NGPicture.CropSetting.CropRatios Crop;

    public NGPluginParagraphSFXStack() {
      PluginName = "NGPluginParagraphSFXStack";
      // Defaults apply to a new paragraph; mapped values loaded afterwards overwrite them through
      // the setters below.
      ItemsSource = NGBouquet.ItemSources.Manual;
      SortMode = NGBouquet.SortModes.NameAsc;

      // Empty rather than null so serialization and the editor bouquet always receive a string.
      ItemsParentUID = "";
      Items = "";
      Round = true;
      Crop = NGPicture.CropSetting.CropRatios.Ratio1by1;
    }

    [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXStack)]
    public string ItemsSourceVerbose {
      get { return NG.EnumToString(ItemsSource); }
      // An unrecognised stored value falls back to Manual, and sort mode and crop fall back to
      // usable defaults.
      set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); }
    }

    [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXStack)]
    public string SortModeVerbose {
      get { return NG.EnumToString(SortMode); }
      set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.NameAsc); }
    }

    [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXStack)]
    public string ItemsParentUID { get; set; }

    [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXStack)]
    public string Items { get; set; }

    [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXStack)]
    public string CropVerbose {
      get { return NG.EnumToString(Crop); }
      // Defaults to Ratio1by1, matching the constructor, because the editor combo box offers no
      // "none" ratio.
      set { Crop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio1by1); }
    }

    [NGObjectMappedProperty("round", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSFXStack)]
    public bool Round { get; set; }

    public override NGObjectMapped Clone() {
      NGPluginParagraphSFXStack paragraph = new NGPluginParagraphSFXStack();
      // CloneTo copies the mapped properties, so only a new empty instance is needed here.
      CloneTo(paragraph);
      return paragraph;
    }

    /// <summary>
    /// Creates a GUI control for preview, usually used in online-editing
    /// </summary>
    /// <returns>GUI control for preview</returns>
    public override FrameworkElement CreatePreview() {
      return new Preview();
    }

    /// <summary>
    /// These are dragged over the designer and dropped to paragraph
    /// </summary>
    /// <returns></returns>
    public override IDataObject GetRelatedData() {
      // Packs the pictures as a picture set under the same format name the factory and
      // ApplyDraggedData recognise, so the set can be dropped onto another stack.
      DataObject dataObject = new DataObject();

      NGBouquet bouquetData = new NGBouquet();
      bouquetData.ItemsXML = Items;
      bouquetData.ItemSource = ItemsSource;
      bouquetData.SortMode = SortMode;
      bouquetData.ParentUID = ItemsParentUID;
      dataObject.SetData("NGPictureBouquet", bouquetData);

      return dataObject;
    }

    /// <summary>
    /// Implementation of the abstract method of NGPluginParagraph.
    /// </summary>
    /// <param name="draggedObject"></param>
    public override void ApplyDraggedData(IDataObject draggedObject) {
      // Assumes draggedObject is not null; the factory's drag-over check only lets non-null data
      // through.
      DragDataMovableMulti mmObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
      if (mmObjects != null) {
        NGBouquet bouquetData = new NGBouquet(mmObjects.MovedObjects);
        ItemsSource = bouquetData.ItemSource;
        SortMode = bouquetData.SortMode;
        ItemsParentUID = bouquetData.ParentUID;
        Items = bouquetData.ItemsXML;
      }

      // Runs after the multi-object branch, so when both formats are present the picture set wins.
      NGBouquet bouquetDataObject = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
      if (bouquetDataObject != null) {
        Items = bouquetDataObject.ItemsXML;
        ItemsSource = bouquetDataObject.ItemSource;
        SortMode = bouquetDataObject.SortMode;
        ItemsParentUID = bouquetDataObject.ParentUID;
      }
    }
  }

}
