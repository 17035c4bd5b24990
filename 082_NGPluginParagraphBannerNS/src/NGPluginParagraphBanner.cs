/*
 * Holds a banner paragraph's settings, each persisted as a mapped property in the
 * "paragraphbanner" domain. Enum settings are stored as their names through string wrapper
 * properties. For drag and drop, GetRelatedData packs the bouquet settings under the
 * "NGPictureBouquet" format. ApplyDraggedData reads that format or a multi-object drag back into
 * the same four bouquet fields. CreatePreview returns a Preview control bound to the paragraph's
 * PreviewData.
 */
using System.Windows;
using System.Windows.Data;

using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;

namespace NGPluginParagraphBannerNS
{
    /// <summary>
    /// This NGPluginParagraph implementation is for editing the traits of a NGPluginParagraphBanner. It comes with a GetRelatedData() and
    /// ApplyDraggedData() implementation, which supports NGPicture references.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphBanner : NGPluginParagraph
    {
        /// <summary>
        /// Neither enum has a zero member, so a default(…) value is unnamed; the constructor
        /// assigns every field explicitly.
        /// </summary>
        public enum FadeModes { Hard = 1, CrossFade, FadeInOut }
        public enum Orientations { Horizontal = 1, Vertical }

        public const string DomainParagraphBanner = "paragraphbanner";

        /// <summary>
        /// These enum fields carry no mapping attribute; they are persisted through the matching
        /// *Verbose string properties.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;
        public FadeModes FadeMode;
        public NGPicture.CropSetting.CropRatios CropRatio;
        public Orientations Orientation;

        /// <summary>
        /// Defaults: manual items sorted naturally, no parent, empty item list, 3:1 crop, gutter 3,
        /// delay 5, three items, cross-fade, horizontal, no shuffle.
        /// </summary>
        public NGPluginParagraphBanner()
        {
            PluginName = "NGPluginParagraphBanner";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by1;
            Gutter = 3;
            Delay = 5;
            ItemCount = 3;
            FadeMode = FadeModes.CrossFade;
            Orientation = Orientations.Horizontal;
            Shuffle = false;
        }

        /// <summary>
        /// Stored as the enum's name. The setter passes Manual, the same value the constructor
        /// sets, to StringToEnum.
        /// </summary>
        [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBanner)]
        public string ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); }
        }
        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBanner)]
        public string SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); }
        }
        [NGObjectMappedPropertyAttribute("fademode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBanner)]
        public string FadeModeVerbose
        {
            get { return NG.EnumToString(FadeMode); }
            set { FadeMode = NG.StringToEnum(value, FadeModes.CrossFade); }
        }
        [NGObjectMappedPropertyAttribute("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBanner)]
        public string CropRatioVerbose                                             
        {                                                                          
            get { return NG.EnumToString(CropRatio); }                             
            set { CropRatio = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio3by1); }
        }
        [NGObjectMappedPropertyAttribute("orientation", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBanner)]
        public string OrientationVerbose
        {
            get { return NG.EnumToString(Orientation); }
            set { Orientation = NG.StringToEnum(value, Orientations.Horizontal); }
        }

        [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBanner)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds the bouquet's item list as text, taken from and handed back to NGBouquet.ItemsXML.
        /// </summary>
        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphBanner)]
        public string Items { get; set; }

        [NGObjectMappedPropertyAttribute("gutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphBanner)]
        public int Gutter { get; set; }
        [NGObjectMappedPropertyAttribute("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphBanner)]
        public int Delay { get; set; }
        [NGObjectMappedPropertyAttribute("shuffle", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBanner)]
        public bool Shuffle { get; set; }
        [NGObjectMappedPropertyAttribute("itemcount", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphBanner)]
        public int ItemCount { get; set; }

        /// <summary>
        /// Rebuilds a bouquet from the four stored bouquet fields and offers it as
        /// "NGPictureBouquet". This is the format ApplyDraggedData and the factory's HandleDragOver
        /// look for.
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
        /// A multi-object drag is applied first. If the data also carries an "NGPictureBouquet",
        /// that bouquet overwrites all four fields. If neither is present, the paragraph is left
        /// unchanged.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti multiDrag = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (null != multiDrag)
            {
                // The bouquet built from the moved objects decides the source, sort, parent and
                // items written here.
                NGBouquet bouquet = new NGBouquet(multiDrag.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }

            NGBouquet bouquetData = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (null != bouquetData)
            {
                Items = bouquetData.ItemsXML;
                ItemsSource = bouquetData.ItemSource;
                SortMode = bouquetData.SortMode;
                ItemsParentUID = bouquetData.ParentUID;
            }
        }

        /// <summary>
        /// Creates a fresh instance, whose constructor sets defaults, then lets CloneTo fill it
        /// from this one.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphBanner inst = new NGPluginParagraphBanner();
            CloneTo(inst);
            return inst;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview result = new Preview();
            // The binding's source is this paragraph, so the Preview's PreviewData follows the
            // paragraph's PreviewData property.
            Binding previewBinder = new Binding("PreviewData");
            previewBinder.Source = this;
            result.SetBinding(Preview.PreviewDataProperty, previewBinder);
            return result;
        }
    }
}
