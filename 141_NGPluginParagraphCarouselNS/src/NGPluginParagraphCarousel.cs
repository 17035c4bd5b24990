/*
 * Holds a carousel paragraph's persisted settings: item source, sort mode, parent UID, item XML,
 * item count, delay and reflection, all mapped under the "paragraphcarousel" domain. The two enum
 * settings are stored through string wrapper properties. Item settings move in and out as an
 * NGBouquet: GetRelatedData packs them under the "NGPictureBouquet" format, and ApplyDraggedData
 * unpacks either a multi-object drag or such a bouquet. The editor control and the factory both
 * read and write these public members directly.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCarouselNS {
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCarousel : NGPluginParagraph {
        /// <summary>
        /// Shared by every mapped property attribute below, grouping them under one domain.
        /// </summary>
        public const string DomainParagraphCarousel = "paragraphcarousel";

        /// <summary>
        /// These enum fields carry no mapping attribute; they are persisted through
        /// ItemsSourceVerbose and SortModeVerbose.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;

        /// <summary>
        /// These defaults are what a new paragraph starts with: child pictures as item source, natural order,
        /// 5 delay, 10 items, reflection on.
        /// </summary>
        public NGPluginParagraphCarousel() {
            PluginName = "NGPluginParagraphCarousel";
            ItemsSource = NGBouquet.ItemSources.ChildPictures;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            Delay = 5;
            MaxItems = 10;
            Reflection = true;
        }

        /// <summary>
        /// Stores the enum as text. A value that does not parse falls back to ChildPictures instead of
        /// failing the load.
        /// </summary>
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCarousel)]
        public string ItemsSourceVerbose {
            get {
                return NG.EnumToString(ItemsSource);
            } set {
                ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.ChildPictures);
            }
        }

        /// <summary>
        /// A sort mode that does not parse falls back to Natural.
        /// </summary>
        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCarousel)]
        public string SortModeVerbose {
            get {
                return NG.EnumToString(SortMode);
            } set {
                SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural);
            }
        }

        /// <summary>
        /// Starts as an empty string when no parent is set.
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphCarousel)]
        public string ItemsParentUID { get; set; }
        /// <summary>
        /// Holds the bouquet's item list as XML text, taken unchanged from NGBouquet.ItemsXML.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphCarousel)]
        public string Items { get; set; }
        [NGObjectMappedProperty("maxitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCarousel)]
        public int MaxItems { get; set; }
        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCarousel)]
        public int Delay { get; set; }
        [NGObjectMappedProperty("reflection", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCarousel)]
        public bool Reflection { get; set; }

        /// <summary>
        /// The "NGPictureBouquet" format name must match the one read by ApplyDraggedData and
        /// checked in the factory's HandleDragOver.
        /// </summary>
        public override IDataObject GetRelatedData() {
            var dataObject = new DataObject();

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = this.Items;
            bouquet.ItemSource = this.ItemsSource;
            bouquet.SortMode = this.SortMode;
            bouquet.ParentUID = this.ItemsParentUID;

            dataObject.SetData("NGPictureBouquet", bouquet);

            return dataObject;
        }

        /// <summary>
        /// The two checks are independent: if a drag carries both formats, the bouquet is applied
        /// second and wins. Delay, MaxItems and Reflection are never changed here, and a drag with
        /// neither format changes nothing.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject) {
            DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (dragData != null) {
                // NGBouquet derives source, sort mode, parent and item XML from the moved objects.
                NGBouquet bouquet = new NGBouquet(dragData.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }

            NGBouquet bouquetItems = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (bouquetItems != null) {
                Items = bouquetItems.ItemsXML;
                ItemsSource = bouquetItems.ItemSource;
                SortMode = bouquetItems.SortMode;
                ItemsParentUID = bouquetItems.ParentUID;
            }
        }

        /// <summary>
        /// The clone starts from constructor defaults, so any value base.CloneTo does not carry
        /// over keeps its default.
        /// </summary>
        public override NGObjectMapped Clone() {
            var clone = new NGPluginParagraphCarousel();
            base.CloneTo(clone);

            return clone;
        }

        /// <summary>
        /// A new Preview is built on each call, with no values from this paragraph passed to it.
        /// </summary>
        public override System.Windows.FrameworkElement CreatePreview() {
            return new Preview();
        }
    }
}
