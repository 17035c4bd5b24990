/*
 * Holds a gallery paragraph's stored state: which pictures it shows (source, sort order, parent
 * UID and an items XML) and its layout values (captions, panorama, size, gutter). Mapped
 * properties persist under the paragraphliquidgallery domain, and the two enums are stored as text
 * through the Verbose properties. The picture selection moves between this paragraph and the
 * bouquet type three ways: through the editor, through GetRelatedData packing a bouquet for
 * dragging out, and through ApplyDraggedData reading one dropped in.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphLiquidGalleryNS
{
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphLiquidGallery : NGPluginParagraph
  {
    public const string DomainParagraphLiquidGallery = "paragraphliquidgallery";

    public NGBouquet.ItemSources ItemsSource;
    public NGBouquet.SortModes SortMode;

    /// <summary>
    /// Clone also starts from these defaults before CloneTo is called.
    /// </summary>
    public NGPluginParagraphLiquidGallery():base()
    {
      PluginName = "NGPluginParagraphLiquidGallery";
      ItemsSource = NGBouquet.ItemSources.Manual;
      SortMode = NGBouquet.SortModes.NameAsc;
      ItemsParentUID = "";
      Items = "";
      Captions = true;
      Panorama = true;
      Gutter = 10;
      // Size is kept as text because it is used as the selected id of the size choice in
      // WindowConfig.
      Size = "200";
    }

    /// <summary>
    /// Stored as text; an unknown stored value falls back to Manual instead of failing.
    /// </summary>
    [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLiquidGallery)]
    public string ItemsSourceVerbose { get { return NG.EnumToString(ItemsSource); } set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); } }

    /// <summary>
    /// Uses the same text mapping as ItemsSourceVerbose, but an unknown stored value falls back to
    /// NameAsc.
    /// </summary>
    [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLiquidGallery)]
    public string SortModeVerbose { get { return NG.EnumToString(SortMode); } set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.NameAsc); } }

    [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphLiquidGallery)]
    public string ItemsParentUID { get; set; }

    [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphLiquidGallery)]
    public string Items { get; set; }

    [NGObjectMappedProperty("captions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLiquidGallery)]
    public bool Captions { get; set; }

    [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLiquidGallery)]
    public bool Panorama { get; set; }

    [NGObjectMappedProperty("size", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLiquidGallery)]
    public string Size { get; set; }

    [NGObjectMappedProperty("gutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphLiquidGallery)]
    public int Gutter { get; set; }

    public override NGObjectMapped Clone()
    {
      NGPluginParagraphLiquidGallery result = new NGPluginParagraphLiquidGallery();
      CloneTo(result);
      return result;

    }

    public override FrameworkElement CreatePreview()
    {
      return new Preview();
    }


    /// <summary>
    /// Packs the selection under the "NGPictureBouquet" format. The factory's HandleDragOver
    /// accepts that format and ApplyDraggedData reads it back, so the selection round-trips through
    /// a drag.
    /// </summary>
    public override IDataObject GetRelatedData()
    {
      DataObject dataObject = new DataObject();
      NGBouquet bouquet = new NGBouquet();
      bouquet.ItemsXML = Items;
      bouquet.ItemSource = ItemsSource;
      bouquet.SortMode = SortMode;
      bouquet.ParentUID = ItemsParentUID;
      dataObject.SetData("NGPictureBouquet", bouquet);

      return dataObject;
    }



    /// <summary>
    /// Both formats are checked in turn. When an object carries both, the "NGPictureBouquet" values
    /// are applied last and win; if neither is present, nothing changes.
    /// </summary>
    public override void ApplyDraggedData(IDataObject draggedObject)
    {
      DragDataMovableMulti dragDataMover = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
      if (dragDataMover != null)
      {
        // The bouquet built from the moved objects sets the source, sort order and parent UID as
        // well as the item list.
        NGBouquet bouquet = new NGBouquet(dragDataMover.MovedObjects);
        ItemsSource = bouquet.ItemSource;
        SortMode = bouquet.SortMode;
        ItemsParentUID = bouquet.ParentUID;
        Items = bouquet.ItemsXML;

      }
      NGBouquet x = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
      if (x!=null)
      {
        Items = x.ItemsXML;
        ItemsSource = x.ItemSource;
        SortMode = x.SortMode;
        ItemsParentUID = x.ParentUID;
      }

    }

    /// <summary>
    /// Static so WindowConfig can reach the help file without a paragraph instance. For an assembly
    /// named A in folder F it yields F\A.chm, the same path the factory's HelpFile returns.
    /// </summary>
    public static string HelpFileHelper { get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm"); } }


  }

}
