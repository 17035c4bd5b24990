/*
 * Holds a split paragraph's data: the picture bouquet's source, sort mode, parent UID and item
 * XML, plus picture side, colors, font size and the More text. Enums and colors are kept in typed
 * members and are persisted through string-valued mapped properties in the paragraphsfxsplit
 * domain, whose setters parse the strings back. The class also clones itself, builds its preview
 * and exchanges its bouquet by drag and drop. GetRelatedData packs the bouquet under
 * "NGPictureBouquet", and ApplyDraggedData unpacks that format or a multi-object selection.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphSFXSplitNS {
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSFXSplit : NGPluginParagraph {

        public enum PicturePositions {
            Left,
            Right
        } 

        /// <summary>
        /// Domain shared by every mapped property below.
        /// </summary>
        public const string DomainParagraphSFXSplit = "paragraphsfxsplit";

        /// <summary>
        /// Typed field with no mapping attribute; it is persisted only through ItemsSourceVerbose.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit)]
        public string ItemsSourceVerbose {
            get {
                return NG.EnumToString(ItemsSource);
            }
            set {
                // Manual is passed as the default value, the same value the constructor sets.
                ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual);
            }
        }

        public PicturePositions PicturePosition;

        [NGObjectMappedProperty("pictureposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit)]
        public string PicturePositionVerbose {
            get {
                return NG.EnumToString(PicturePosition);
            }
            set {
                // Left is the default here, while Preview parses the same string with Right as its
                // default.
                PicturePosition = NG.StringToEnum(value, PicturePositions.Left);
            }
        }

        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit)]
        public string SortModeVerbose {
            get {
                return NG.EnumToString(SortMode);
            }
            set {
                SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural);
            }
        }

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXSplit)]
        public string ItemsParentUID {
            get;
            set;
        }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXSplit)]
        public string Items {
            get;
            set;
        }

        [NGObjectMappedProperty("fontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXSplit)]
        public int FontSize {
            get;
            set;
        }

        /// <summary>
        /// Persisted only as a web color string through BackgroundColorVerbose.
        /// </summary>
        public Color BackgroundColor {
            get;
            set;
        }

        [NGObjectMappedProperty("backgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit)]
        public string BackgroundColorVerbose {
            get {
                return NGColor.ConvertRGBToWebColor(BackgroundColor);
            }
            set {
                // The fallback color is the same as the constructor's default background.
                BackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(68, 68, 68));
            }
        }

        public Color ForegroundColor {
            get;
            set;
        }

        [NGObjectMappedProperty("foregroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit)]
        public string ForegroundColorVerbose {
            get {
                return NGColor.ConvertRGBToWebColor(ForegroundColor);
            }
            set {
                ForegroundColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        [NGObjectMappedProperty("more", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXSplit, Localized = true)]
        public string More {
            get;
            set;
        }

        /// <summary>
        /// These defaults match the fallback values in the verbose setters for source, sort mode,
        /// position and both colors.
        /// </summary>
        public NGPluginParagraphSFXSplit() {
            PluginName = "NGPluginParagraphSFXSplit";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            BackgroundColor = Color.FromRgb(68, 68, 68);
            ForegroundColor = Colors.White;
            PicturePosition = PicturePositions.Left;
            More = "mehr";
            FontSize = 150;
        }

        /// <summary>
        /// Constructor defaults apply to the new instance first, and then CloneTo fills it from
        /// this paragraph.
        /// </summary>
        public override NGObjectMapped Clone() {
            NGPluginParagraphSFXSplit clone = new NGPluginParagraphSFXSplit();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview() {
            Preview result = new Preview();
            // The binding points the preview's PreviewData at this paragraph's PreviewData by
            // path. The editor sets that value to the picture position name, which Preview.Update
            // turns into a column layout.
            var binding = new Binding("PreviewData");
            binding.Source = this;
            result.SetBinding(Preview.PreviewDataProperty, binding);
            return result;
        }

        /// <summary>
        /// The format name is the one the factory's HandleDragOver accepts and ApplyDraggedData
        /// reads.
        /// </summary>
        public override IDataObject GetRelatedData() {
            var data = new DataObject();
            NGBouquet temp = new NGBouquet {
                ItemsXML = Items,
                ItemSource = ItemsSource,
                SortMode = SortMode,
                ParentUID = ItemsParentUID
            };
            data.SetData("NGPictureBouquet", temp);
            return data;
        }

        /// <summary>
        /// Both checks run in turn. When an object carries both a multi-object selection and a
        /// NGPictureBouquet, the bouquet's values are written second and win. If neither is
        /// present, the paragraph stays unchanged.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject) {
            DragDataMovableMulti dragData = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (dragData != null) {
                // The bouquet derives its source, sort mode, parent and item XML from the moved
                // objects, and these replace all four current values.
                NGBouquet bouquet = new NGBouquet(dragData.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }
            NGBouquet data = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (data != null) {
                Items = data.ItemsXML;
                ItemsSource = data.ItemSource;
                SortMode = data.SortMode;
                ItemsParentUID = data.ParentUID;
            }
        }
    }
}
