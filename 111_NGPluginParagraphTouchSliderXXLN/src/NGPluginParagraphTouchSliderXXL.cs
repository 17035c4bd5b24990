using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;
using static ZalvaRo.NGProperty;

namespace NGPluginParagraphTouchSliderXXLNS
{
    /// <summary>
    /// Each mapped property below is stored under the plug-in domain, so renaming a key or the
    /// domain string loses values already saved.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTouchSliderXXL : NGPluginParagraph
    {
        // This is the domain name for this plugin. A domain is used to group properties that belong to a NG plug-in.
        // Each plugin property is bound to the plugin's domain.
        public const string DomainParagraphTouchSliderXXL = "paragraphtouchsliderxxl";

        /// <summary>
        /// Kept as a Color for the editor; it is persisted only through ColorFrameVerbose.
        /// </summary>
        public Color ColorFrame;
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;

        /// <summary>
        /// Defaults for a new paragraph: manual items in natural order, no items, stage height 90,
        /// transparent frame, fade "up", white navigation.
        /// </summary>
        public NGPluginParagraphTouchSliderXXL()
        {
            PluginName = "NGPluginParagraphTouchSliderXXL";

            // Initialize variables
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            StageHeight = 90;
            ColorFrame = Colors.Transparent;
            FadeEffect = "up";
            BlackNav = false;
        }

        [NGObjectMappedProperty("blacknav", PropertyTypes.TypeBool, Domain = DomainParagraphTouchSliderXXL)]
        public Boolean BlackNav { get; set; }
        [NGObjectMappedProperty("fadeeffect", PropertyTypes.TypeString, Domain = DomainParagraphTouchSliderXXL)]
        public String FadeEffect { get; set; }
        [NGObjectMappedProperty("stageheight", PropertyTypes.TypeInt, Domain = DomainParagraphTouchSliderXXL)]
        public Int32 StageHeight { get; set; }
        /// <summary>
        /// An unreadable stored value falls back to transparent instead of failing.
        /// </summary>
        [NGObjectMappedProperty("colorframe", PropertyTypes.TypeString, Domain = DomainParagraphTouchSliderXXL)]
        public String ColorFrameVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorFrame); }
            set { ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }
        /// <summary>
        /// Enums are saved as strings; an unknown string reads back as Manual / Natural.
        /// </summary>
        [NGObjectMappedProperty("itemssource", PropertyTypes.TypeString, Domain = DomainParagraphTouchSliderXXL)]
        public String ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); }
        }
        [NGObjectMappedProperty("sortmode", PropertyTypes.TypeString, Domain = DomainParagraphTouchSliderXXL)]
        public String SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); }
        }
        [NGObjectMappedProperty("itemsparentuid", PropertyTypes.TypeUID, Domain = DomainParagraphTouchSliderXXL)]
        public String ItemsParentUID { get; set; }
        /// <summary>
        /// Holds the bouquet's item list as XML text, exactly as NGBouquet.ItemsXML produces it.
        /// </summary>
        [NGObjectMappedProperty("items", PropertyTypes.TypeText, Domain = DomainParagraphTouchSliderXXL)]
        public String Items { get; set; }

        // Clone (= create a copy of a plug-in)
        // Concrete plug-in classes must implement Clone().
        public override NGObjectMapped Clone()
        {
            // CloneTo copies the mapped state into the fresh instance.
            NGPluginParagraphTouchSliderXXL clone = new NGPluginParagraphTouchSliderXXL();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Packs the current items into an "NGPictureBouquet" entry, the same format HandleDragOver
        /// and ApplyDraggedData accept, so a paste restores the pictures.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            // Gets the data that are related to this plugin (used for paste operation).
            DataObject data = new DataObject();

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;

            data.SetData("NGPictureBouquet", bouquet);

            return data;
        }

        /// <summary>
        /// Both formats are checked in turn; if a drop carries both, the bouquet entry is applied
        /// last and wins.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Unlike HandleDragOver, there is no null check here, so draggedObject must not be
            // null.
            DragDataMovableMulti draggedObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (draggedObjects != null)
            {
                NGBouquet bouquet = new NGBouquet(draggedObjects.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }

            NGBouquet draggedBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (draggedBouquet != null)
            {
                Items = draggedBouquet.ItemsXML;
                ItemsSource = draggedBouquet.ItemSource;
                SortMode = draggedBouquet.SortMode;
                ItemsParentUID = draggedBouquet.ParentUID;
            }
        }
    }
}
