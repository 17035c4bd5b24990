/*
 * Defines the one-of-many paragraph's stored data: which pictures it uses (item source, sort mode,
 * parent folder UID and an items XML text) and how they are laid out (crop ratio, shift, radius,
 * spacing). Each value is exposed through an NGObjectMappedProperty under one shared domain, and
 * the enum fields are carried as text through Verbose wrapper properties. GetRelatedData packs the
 * item selection into an NGBouquet for dragging out. ApplyDraggedData takes a selection back in,
 * from either moved objects or such a bouquet, and overwrites the four selection values.
 */
using ZalvaRo;
using System.Windows;
using NGPluginParagraphSFXOneOfManyNS;
using System.Windows.Controls;
using System;
using System.Windows.Controls.Primitives;
using System.Xml.XPath;
using ZalvaRo.UI;


namespace NGPluginParagraphSFXOneOfManyNS
{
	[NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphSFXOneOfMany : NGPluginParagraph
	{
        /// <summary>
        /// Domain name given to all eight mapped properties below.
        /// </summary>
        public const String DomainParagraphSFXOneOfMany = "paragraphsfxoneofmany";

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NGPluginParagraphSFXOneOfMany()
		{
            // New paragraphs start with a manual, name-sorted, empty selection cropped 1:1, with
            // shift 600, radius 0 and spacing 10; Clone also starts from these values.
            PluginName = "NGPluginParagraphSFXOneOfMany";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.NameAsc;
            ItemsParentUID = "";
            Items = "";
            Crop = NGPicture.CropSetting.CropRatios.Ratio1by1;
            Shift = 600;
            Radius = 0;
            Spacing = 10;
		}
		#endregion

        #region Properties (DefinePropertiesNG)

        /// <summary>
        /// {itemssource:: Item source
        /// r:r
        /// d:Item source}
        /// </summary>
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXOneOfMany)]
        public String ItemsSourceVerbose
        {
            get { return NG.EnumToString(ItemsSource); }
            // Unparsable or unknown text falls back to Manual rather than throwing.
            set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
        }
        /// <summary>
        /// Enum field behind ItemsSourceVerbose; only the Verbose wrapper is mapped, so this value
        /// is stored in its string form.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

        /// <summary>
        /// {sortmode:: Sort mode
        /// r:r
        /// d:Sort mode}
        /// </summary>
        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXOneOfMany)]
        public String SortModeVerbose
        {
            get { return NG.EnumToString(SortMode); }
            // Unknown text falls back to NameAsc.
            set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.NameAsc); }
        }
        public NGBouquet.SortModes SortMode;

        /// <summary>
        /// {itemsparentuid:: UID of parent folder
        /// r:r
        /// d:UID of parent folder}
        /// </summary>
        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXOneOfMany)]
        public String ItemsParentUID { get; set; }

        /// <summary>
        /// {items:: Items definition
        /// r:r
        /// d:Items definition}
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXOneOfMany)]
        public String Items { get; set; }

        /// <summary>
        /// {crop:: Image aspect ratio
        /// r:r
        /// d:Image aspect ratio}
        /// </summary>
        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXOneOfMany)]
        public String CropVerbose
        {
            get { return NG.EnumToString(Crop); }
            // An unreadable stored value becomes Ratio1by1.
            set { Crop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio1by1); }
        }
        /// <summary>
        /// Enum field behind CropVerbose; the editor also passes it to the bouquet editor as its
        /// crop ratio.
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop;

        /// <summary>
        /// {shift:: Shift
        /// r:r
        /// d:Shift}
        /// </summary>
        [NGObjectMappedProperty("shift", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXOneOfMany)]
        public Int32 Shift { get; set; }

        /// <summary>
        /// {radius:: Radius
        /// r:r
        /// d:Radius}
        /// </summary>
        [NGObjectMappedProperty("radius", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXOneOfMany)]
        public Int32 Radius { get; set; }

        /// <summary>
        /// {spacing:: Spacing
        /// r:r
        /// d:Spacing}
        /// </summary>
        [NGObjectMappedProperty("spacing", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXOneOfMany)]
        public Int32 Spacing { get; set; }

        #endregion

		#region NGObjectMapped implementation

		/// <summary>
		/// Clone
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphSFXOneOfMany obj = new NGPluginParagraphSFXOneOfMany();
			// The copy starts from the constructor defaults; anything CloneTo does not transfer
			// keeps those defaults.
			base.CloneTo(obj);
			return obj;
		}


		#endregion

		#region NGPlugin Implementation

		/// <summary>
		/// Create Control for this plugin
		/// </summary>
		/// <returns>FrameworkElement</returns>
		public override FrameworkElement CreatePreview()
		{
			// Each call returns a fresh Preview control.
			return new Preview();
		}

        public override IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();
            NGBouquet b = new NGBouquet();
            b.ItemsXML = Items;
            b.ItemSource = ItemsSource;
            b.SortMode = SortMode;
            b.ParentUID = ItemsParentUID;
            // Stored under the same format name that the factory's HandleDragOver accepts and
            // ApplyDraggedData reads, so one paragraph's selection can be dropped onto another.
            result.SetData("NGPictureBouquet", b);
            return result;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // The check for 5, 10 or 15 pictures is made in the factory's HandleDragOver; this
            // method takes whatever moved objects it is given.
            DragDataMovableMulti list = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (list != null)
            {
                NGBouquet b = new NGBouquet(list.MovedObjects);
                ItemsSource = b.ItemSource;
                SortMode = b.SortMode;
                ItemsParentUID = b.ParentUID;
                Items = b.ItemsXML;
            }
            // Checked after the moved-object branch, so if a drag carries both formats, the
            // bouquet's values are the ones kept.
            NGBouquet d = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (d != null)
            {
                Items = d.ItemsXML;
                ItemsSource = d.ItemSource;
                SortMode = d.SortMode;
                ItemsParentUID = d.ParentUID;
            }
        }



        #endregion

    }
}
