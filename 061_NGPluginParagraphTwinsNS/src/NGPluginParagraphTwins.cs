/*
 * Data model of the twins paragraph, persisted through NGObjectMapped attributes in the
 * "paragraphtwins" domain. Enum and color values are stored as strings through the Verbose wrapper
 * properties, which convert them on get and on set. The static helpers map a layout to its picture
 * count and a picture count to a layout; the factory's drag scoring and the editor's requirements
 * text use them. ApplyDraggedData and GetRelatedData exchange the item selection as an NGBouquet,
 * using the same "NGPictureBouquet" format the factory checks for.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using ZalvaRo;

namespace NGPluginParagraphTwinsNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTwins : NGPluginParagraph
    {
        public const string DomainParagraphTwins = "paragraphtwins";

        /// <summary>
        /// For every layout, RequiredPicturesForLayout returns half the product of the two numbers
        /// in its name; for example, 6by4 gives 24 / 2 = 12.
        /// </summary>
        public enum TileLayouts
        {
            TileLayout3by2, TileLayout2by3, TileLayout4by3, TileLayout3by4, TileLayout4by4, TileLayout6by4
        }

        #region XML property getter/setter

        /// <summary>
        /// Not mapped directly; it is persisted through TileLayoutVerbose.
        /// </summary>
        public TileLayouts TileLayout { get; set; }

        [NGObjectMappedProperty("tilelayout", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string TileLayoutVerbose
        {
            get
            {
                return TileLayout.EnumToString();
            }
            set
            {
                // TileLayout4by4 is passed as the second argument, which matches the constructor's
                // default layout.
                TileLayout = value.StringToEnum(TileLayouts.TileLayout4by4);
            }
        }

        public NGBouquet.ItemSources ItemsSource;

        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string ItemsSourceVerbose
        {
            get
            {
                return ItemsSource.EnumToString();
            }
            set
            {
                // default(NGBouquet.ItemSources) is the enum's zero value, which is not
                // necessarily the Manual value the constructor sets.
                ItemsSource = value.StringToEnum(default(NGBouquet.ItemSources));
            }
        }

        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string SortModeVerbose
        {
            get
            {
                return SortMode.EnumToString();
            }
            set
            {
                SortMode = value.StringToEnum(default(NGBouquet.SortModes));
            }
        }

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTwins)]
        public string ItemsParentUID { get; set; }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTwins)]
        public string Items { get; set; }

        [NGObjectMappedProperty("soundflip", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string SoundFlip { get; set; }

        [NGObjectMappedProperty("soundwin", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string SoundWin { get; set; }

        [NGObjectMappedProperty("soundmatch", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string SoundMatch { get; set; }

        [NGObjectMappedProperty("picturewin", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTwins)]
        public string PictureWin { get; set; }

        [NGObjectMappedProperty("linkwin", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string LinkWin { get; set; }

        [NGObjectMappedProperty("backpicture", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTwins)]
        public string BackPicture { get; set; }

        /// <summary>
        /// Persisted as a web color string through BackColorAVerbose.
        /// </summary>
        public Color BackColorA { get; set; }

        [NGObjectMappedProperty("backcolora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string BackColorAVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BackColorA);
            }
            set
            {
                // The color passed as the fallback is the same one the constructor assigns, so a
                // stored value that cannot be converted behaves like a new paragraph.
                BackColorA = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(79, 129, 189));
            }
        }

        public Color BackColorB { get; set; }

        [NGObjectMappedProperty("backcolorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwins)]
        public string BackColorBVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BackColorB);
            }
            set
            {
                // The fallback is transparent, which matches the constructor's default for
                // BackColorB.
                BackColorB = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        [NGObjectMappedProperty("showmoves", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTwins)]
        public bool ShowMoves { get; set; }

        [NGObjectMappedProperty("showtime", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTwins)]
        public bool ShowTime { get; set; }

        [NGObjectMappedProperty("tilesgutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTwins)]
        public int TilesGutter { get; set; }

        [NGObjectMappedProperty("tilesborderradius", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTwins)]
        public int TilesBorderRadius { get; set; }

        #endregion


        /// <summary>
        /// Any value outside the six cases returns 0, which matches no real picture count in the
        /// factory's drag check.
        /// </summary>
        public static int RequiredPicturesForLayout(TileLayouts layout)
        {
            switch (layout)
            {
                case TileLayouts.TileLayout2by3: return 3; 
                case TileLayouts.TileLayout3by2: return 3;
                case TileLayouts.TileLayout3by4: return 6;
                case TileLayouts.TileLayout4by3: return 6;
                case TileLayouts.TileLayout4by4: return 8;
                case TileLayouts.TileLayout6by4: return 12;
                default: return 0;
            }
        }

        /// <summary>
        /// Not an exact inverse of RequiredPicturesForLayout: 3 maps to 3by2 rather than 2by3, and
        /// 6 maps to 4by3 rather than 3by4. Any other count, including 0, maps to 4by4; for
        /// example, 5 pictures select 4by4, which needs 8.
        /// </summary>
        public static TileLayouts SuitableLayoutForPictureCount(int count)
        {
            switch (count)
            {
                case 3: return TileLayouts.TileLayout3by2;
                case 6: return TileLayouts.TileLayout4by3;
                case 8: return TileLayouts.TileLayout4by4;
                case 12: return TileLayouts.TileLayout6by4;
                    
                default: return TileLayouts.TileLayout4by4;
            }
        }

        /// <summary>
        /// String properties start empty rather than null, so they can be serialized and compared
        /// without null checks.
        /// </summary>
        public NGPluginParagraphTwins()
        {
            PluginName = "NGPluginParagraphTwins";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.NameAsc;
            ItemsParentUID = "";
            Items = "";
            SoundMatch = "";
            SoundFlip = "";
            SoundWin = "";
            PictureWin = "";
            LinkWin = "";
            BackPicture = "";
            BackColorA = Color.FromRgb(79, 129, 189);
            BackColorB = Colors.Transparent;
            ShowMoves = true;
            ShowTime = true;
            TilesGutter = 10;
            TilesBorderRadius = 10;
            TileLayout = TileLayouts.TileLayout4by4;
        }

        public override NGObjectMapped Clone()
        {
            // The copy starts from the constructor's defaults, and CloneTo then transfers this
            // instance's state onto it.
            NGPluginParagraphTwins clone = new NGPluginParagraphTwins();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Both cases are checked independently. If the data holds both formats, the bouquet case
        /// runs second and its values overwrite the first case's values. draggedObject must not be
        /// null, because GetData is called on it first.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Case 1: Media objects
            ZalvaRo.UI.DragDataMovableMulti dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            if (dragData != null)
            {
                NGBouquet dragBouquet = new NGBouquet(dragData.MovedObjects);
                ItemsSource = dragBouquet.ItemSource;
                SortMode = dragBouquet.SortMode;
                ItemsParentUID = dragBouquet.ParentUID;
                Items = dragBouquet.ItemsXML;

                // Applied even when the drag held no items, in which case
                // SuitableLayoutForPictureCount(0) sets 4by4.
                TileLayout = SuitableLayoutForPictureCount(dragBouquet.Items.Count);
            }

            // Case 2: Bouquet from the media collection
            NGBouquet bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (bouquet != null)
            {
                // Update related properties
                Items = bouquet.ItemsXML;
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;

                // Unlike the first case, an empty bouquet leaves the current layout unchanged.
                if (bouquet.Items.Count > 0)
                {
                    TileLayout = SuitableLayoutForPictureCount(bouquet.Items.Count);
                }
            }
        }

        /// <summary>
        /// Packs the current item selection into a new bouquet under "NGPictureBouquet". This is
        /// the format ApplyDraggedData reads in its second case and the factory scores as 100.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();
            NGBouquet bouquet = new NGBouquet();

            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;
            data.SetData("NGPictureBouquet", bouquet);

            return data;
        }
    }
}
