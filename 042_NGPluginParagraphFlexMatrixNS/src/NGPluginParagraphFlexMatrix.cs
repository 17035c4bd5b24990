/*
 * Holds the data of a FlexMatrix paragraph: a picture selection (source, sort mode, parent UID and
 * items text) plus layout values. Mapped attributes persist these values in the
 * "paragraphflexmatrix" domain. Enum and Color values are not mapped directly; string "Verbose"
 * properties convert them and fall back to defaults on unreadable input. GetRelatedData and
 * ApplyDraggedData exchange the selection as an NGBouquet under the "NGPictureBouquet" format, the
 * same format the factory's drag check accepts.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlexMatrixNS
{
	// Für paragraphsuche innerhalb des Sessiondokuments
	[NGObjectMappedAttribute("NGPluginParagraph")]
	// Class implements main functionality of this plugin		
	public class NGPluginParagraphFlexMatrix : NGPluginParagraph
	{
		/// <summary>
		/// Domain that groups every mapped property of this paragraph.
		/// </summary>
		public const string DomainParagraphFlexMatrix = "paragraphflexmatrix";

		//
		// Properties (Members)
		//

		public NGBouquet.ItemSources ItemsSource;

		[NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlexMatrix)]
		public string ItemsSourceVerbose
		{
			get { return NG.EnumToString(ItemsSource); }
			// A stored value that doesn't parse becomes Manual, matching the constructor default.
			set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
		}


		// Sortieren nach...
		public NGBouquet.SortModes SortMode;

		[NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlexMatrix)]
		public string SortModeVerbose
		{
			get { return NG.EnumToString(SortMode); }
			// An unreadable stored value falls back to Natural.
			set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural); }
		}


		[NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFlexMatrix)]
		public string ItemsParentUID { get; set; }


		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFlexMatrix)]
		public string Items { get; set; }


		/// <summary>
		/// Defaults to 5; WindowConfig refuses a value of 1 while EmphasizeFirst is set.
		/// </summary>
		[NGObjectMappedProperty("maxrowcount", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFlexMatrix)]
		public int MaxRowCount { get; set; }

		/// <summary>
		/// Abstand zwischen den Bildern
		/// </summary>
		[NGObjectMappedProperty("gutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFlexMatrix)]
		public int Gutter { get; set; }

		/// <summary>
		/// Gibt das erste Bild als 2x2 Bild aus
		/// </summary>
		[NGObjectMappedProperty("emphasizefirst", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlexMatrix)]
		public bool EmphasizeFirst { get; set; }

        /// <summary>
		/// Ob Bildunterschriften angezeigt werden sollen
		/// </summary>
		[NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFlexMatrix)]
		public bool ShowCaptions { get; set; }

        /// <summary>
        /// Not mapped itself; MatrixBorderColorVerbose persists it as a web color string.
        /// </summary>
        public Color MatrixBorderColor { get; set; }

        // Bildraster Farbe des Rahmes
        [NGObjectMappedPropertyAttribute("matrixbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFlexMatrix)]
        public string MatrixBorderColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(MatrixBorderColor); }
            // An invalid or empty web color string becomes Transparent, the same as the
            // constructor default.
            set { MatrixBorderColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        /// <summary>
        /// Sets the defaults a new paragraph starts with; Clone also starts from these before
        /// copying.
        /// </summary>
        public NGPluginParagraphFlexMatrix()
		{
			PluginName = "NGPluginParagraphFlexMatrix";
			ItemsSource = NGBouquet.ItemSources.Manual;
			SortMode = NGBouquet.SortModes.Natural;
			ItemsParentUID = "";
			Items = "";
			MaxRowCount = 5;
			EmphasizeFirst = true;
			Gutter = 3;
			MatrixBorderColor = Colors.Transparent;
			ShowCaptions = true;
		}


		/// <summary>
		/// Packs the current selection into an NGBouquet under "NGPictureBouquet"; layout values
		/// are not included.
		/// </summary>
		public override IDataObject GetRelatedData()
		{
			DataObject dataObject = new DataObject();		// the dataobject put on the clipboard
			NGBouquet bouquet = new NGBouquet();				// the wrapped sequenece of images
			bouquet.ItemsXML = Items;
			bouquet.ItemSource = ItemsSource;
			bouquet.SortMode = SortMode;
			bouquet.ParentUID = ItemsParentUID;

			dataObject.SetData("NGPictureBouquet", bouquet);
			return dataObject;
		}


		/// <summary>
		/// Both branches can run for one drop. The "NGPictureBouquet" data is applied second, so it
		/// wins if both formats are present. If neither format is present, the paragraph is left
		/// unchanged.
		/// </summary>
		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			// ein NGImageDragDataMultiObject wird hier akzeptiert
			DragDataMovableMulti dragDataMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if (dragDataMulti != null)
			{
				NGBouquet wrapper = new NGBouquet(dragDataMulti.MovedObjects);
				ItemsSource = wrapper.ItemSource;
				SortMode = wrapper.SortMode;
				ItemsParentUID = wrapper.ParentUID;
				Items = wrapper.ItemsXML;
			}

			NGBouquet testNgBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
			if (testNgBouquet != null)
			{
				Items = testNgBouquet.ItemsXML;
				ItemsSource = testNgBouquet.ItemSource;
				SortMode = testNgBouquet.SortMode;
				ItemsParentUID = testNgBouquet.ParentUID;
			}

		}


		/// <summary>
		/// Gives the same path as the factory's HelpFile, but statically, so WindowConfig can reach
		/// it without a factory.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				string pathHelpFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string helpFile = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(pathHelpFile, helpFile + ".chm");
			}
		}

		//
		// Methods (for NGObject)
		//
		// virtueller Copy-Konstruktor (für Undo- und Collaborationsystem)
		public override NGObjectMapped Clone()
		{
			// A new instance starts with the constructor defaults and is then filled by the base
			// CloneTo.
			NGPluginParagraphFlexMatrix obj = new NGPluginParagraphFlexMatrix();
			CloneTo(obj);
			return obj;
		}

		

		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}
	}
}
