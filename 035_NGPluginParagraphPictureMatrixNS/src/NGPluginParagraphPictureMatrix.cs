/*
 * Holds the settings of a paragraph that shows pictures as a grid: which pictures (source, sort
 * order, parent UID, item XML) and how they are laid out (columns, row limit, border, multipage
 * colors). Enum and color values are stored through string properties tagged with
 * NGObjectMappedPropertyAttribute, all in the paragraphpicturematrix domain. UpdatePreviewData
 * reduces the settings to a "columns,items" string, which CreatePreview binds to a Preview grid.
 * GetRelatedData and ApplyDraggedData move the picture selection out and in as an
 * NGPictureBouquet.
 */
using System.Windows;
using System.Windows.Data;
using ZalvaRo;
using ZalvaRo.UI;
namespace NGPluginParagraphPictureMatrixNS
{
    /// <summary>
    /// Mapped under the NGPluginParagraph object class; the PluginName set in the constructor
    /// matches the factory's Name.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphPictureMatrix : NGPluginParagraph
    {
        #region constants

        /// <summary>
        /// Domain for fields containing plugin specific data
        /// </summary>
        public const string DomainParagraphPictureMatrix = "paragraphpicturematrix";

        #endregion constants
        #region members

        /// <summary>
        /// Not mapped themselves; they are stored through ItemsSourceVerbose and SortModeVerbose.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;

        #endregion members
        public NGPluginParagraphPictureMatrix()
        {
            PluginName = "NGPluginParagraphPictureMatrix";

            ItemsSource = NGBouquet.ItemSources.ChildPictures;
            SortMode = NGBouquet.SortModes.NameAsc;
            ItemsParentUID = "";
            Items = "";
            ColCount = 3;
            // With 0, UpdatePreviewData skips the row limit and falls back to a single row.
            MaxRowCount = 0;
            BorderWidth = 0;
            MatrixBorderColor = System.Windows.Media.Colors.LightGray;
            MultiPage = true;
            MultipageColorA = System.Windows.Media.Colors.White;
            MultipageColorB = System.Windows.Media.Colors.Gray;
        }

        /// <summary>
        /// Verbose version of ItemsSource XML property for editor.
        /// </summary>
        [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = "paragraphpicturematrix")]
        public string ItemsSourceVerbose
        {
            get
            {
                return (NG.EnumToString(ItemsSource));
            }
            set
            {
                // An unreadable stored string falls back to ChildPictures, the same value the
                // constructor sets.
                ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.ChildPictures);
            }
        }


        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = "paragraphpicturematrix")]
        public string SortModeVerbose
        {
            get
            {
                return (NG.EnumToString(SortMode));
            }
            set
            {
                // An unreadable stored string falls back to NameAsc.
                SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.NameAsc);
            }
        }

        [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = "paragraphpicturematrix")]
        public string ItemsParentUID { get; set; }

        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = "paragraphpicturematrix")]
        public string Items { get; set; }

        [NGObjectMappedPropertyAttribute("colcount", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphpicturematrix")]
        public int ColCount { get; set; }

        [NGObjectMappedPropertyAttribute("maxrowcount", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphpicturematrix")]
        public int MaxRowCount { get; set; }
        [NGObjectMappedPropertyAttribute("borderwidth", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphpicturematrix")]
        public int BorderWidth { get; set; }
        [NGObjectMappedPropertyAttribute("multipage", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphpicturematrix")]
        public bool MultiPage { get; set; }
        /// <summary>
        /// Not mapped directly; it is stored as a web color string through
        /// MatrixBorderColorVerbose.
        /// </summary>
        public System.Windows.Media.Color MatrixBorderColor { get; set; }
        [NGObjectMappedPropertyAttribute("bordercolor", NGProperty.PropertyTypes.TypeString, Domain = "paragraphpicturematrix")]
        public string MatrixBorderColorVerbose
        {
            get
            {
                return (NGColor.ConvertRGBToWebColor(MatrixBorderColor));
            }
            set
            {
                // An unreadable string yields Black, not the constructor's LightGray.
                MatrixBorderColor = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Black);
            }
        }
        public System.Windows.Media.Color MultipageColorA { get; set; }
        [NGObjectMappedPropertyAttribute("multipagecolora", NGProperty.PropertyTypes.TypeString, Domain = "paragraphpicturematrix")]
        public string MultipageColorAVerbose
        {
            get
            {
                return (NGColor.ConvertRGBToWebColor(MultipageColorA));
            }
            set
            {
                MultipageColorA = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.White);
            }
        }
        public System.Windows.Media.Color MultipageColorB { get; set; }
        [NGObjectMappedPropertyAttribute("multipagecolorb", NGProperty.PropertyTypes.TypeString, Domain = "paragraphpicturematrix")]
        public string MultipageColorBVerbose
        {
            get
            {
                return (NGColor.ConvertRGBToWebColor(MultipageColorB));
            }
            set
            {
                // An unreadable string yields DimGray, while the constructor default is Gray.
                MultipageColorB = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.DimGray);
            }
        }

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphPictureMatrix _clone = new NGPluginParagraphPictureMatrix();
            this.CloneTo(_clone);
            return (_clone);
        }

        public override System.Windows.FrameworkElement CreatePreview()
        {
            Preview control = new Preview();
            // The Preview takes its column and item counts from this paragraph's PreviewData
            // through this binding, not from a copied value.
            Binding binding = new Binding("PreviewData");
            binding.Source = this;
            control.SetBinding(Preview.PreviewDataProperty, binding);
            return (control);
        }

        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;
            // Packed under the NGPictureBouquet format that HandleDragOver and ApplyDraggedData
            // accept, so one paragraph's selection can be dragged onto another.
            data.SetData("NGPictureBouquet", bouquet);

            return (data);
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // The NGBouquet constructor turns a multi-object drag into a bouquet. If the data
            // object also carries an NGPictureBouquet, the second block runs after this one and
            // its values win.
            DragDataMovableMulti draggedDataMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (draggedDataMulti != null)
            {
                NGBouquet bouquet = new NGBouquet(draggedDataMulti.MovedObjects);
                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
                UpdatePreviewData();
            }
            NGBouquet draggedBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (draggedBouquet != null)
            {
                Items = draggedBouquet.ItemsXML;
                ItemsSource = draggedBouquet.ItemSource;
                SortMode = draggedBouquet.SortMode;
                ItemsParentUID = draggedBouquet.ParentUID;
                UpdatePreviewData();
            }
        }

        /// <summary>
        /// Called by the editor's ReadFromControls and by ApplyDraggedData after they change the
        /// settings.
        /// </summary>
        internal void UpdatePreviewData()
        {
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = Items;
            // Worked cases with ColCount 3: a manual list of 7 items gives "3,7". With MaxRowCount
            // 10 the count is 30, capped at 15, giving "3,15". With MaxRowCount 0 the count stays
            // 0 and is raised to 3, giving "3,3".
            int items = 0;
            // Only a manual selection takes its count from the item XML; other sources use columns
            // times the row limit when a limit is set.
            if (ItemsSource == NGBouquet.ItemSources.Manual)
            {
                items = bouquet.Items.Count;
            }
            else if (MaxRowCount > 0)
            {
                items = ColCount * MaxRowCount;
            }
            // Falls back to one full row when nothing was counted.
            if (items < 1)
            {
                items = ColCount;
            }
            // Caps the preview at five rows.
            if (items > 5 * ColCount)
            {
                items = 5 * ColCount;
            }
            PreviewData = string.Format("{0},{1}", ColCount, items);
        }
    }
}
