/*
 * Paragraph model for the SFX band. It holds the picture bouquet description (source, sort mode,
 * parent UID, items XML) plus integer size, gutter, effect and inertia, each exposed to the host's
 * object mapping through NGObjectMappedProperty attributes in one domain. The two enum fields are
 * persisted through string properties that convert to and from text. The paragraph hands out and
 * accepts its bouquet as drag data under the NGPictureBouquet format, and its preview is a Preview
 * control bound to PreviewData.
 */
using System;
using ZalvaRo;

namespace NGPluginParagraphSFXBandNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphSFXBand : NGPluginParagraph
	{
		/// <summary>
		/// Passed as Domain to every mapped property below, which places all of them in one domain.
		/// </summary>
		public const string DomainParagraphSFXBand = "paragraphsfxband";

		#region Member Declarations

		/// <summary>
		/// These public fields carry no mapping attribute; ItemsSourceVerbose and SortModeVerbose
		/// carry them to storage as text.
		/// </summary>
		public NGBouquet.ItemSources ItemsSource;
		public NGBouquet.SortModes SortMode; 

		#endregion Member Declarations


		#region Constructor

		public NGPluginParagraphSFXBand() : base()
		{
			PluginName = "NGPluginParagraphSFXBand";

			ItemsSource = NGBouquet.ItemSources.Manual;
			SortMode = NGBouquet.SortModes.Natural;
			ItemsParentUID = "";
			Items = "";

			// These defaults equal those of WindowSettings.Settings. PreviewData "l" matches the
			// negative default Effect, following the same sign rule the editor's ReadFromControls
			// applies.
			Effect = -20;
			Size = 20;
			Gutter = 10;
			Inertia = 0;

			PreviewData = "l";
		}

		#endregion Constructor


		#region Properties

		#region ItemsSource, done
		[NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXBand)]
		public string ItemsSourceVerbose
		{
			get { return NG.EnumToString(ItemsSource); }
			// Unknown or missing stored text falls back to Manual rather than throwing.
			set { ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual); }
		} 
		#endregion ItemsSource


		#region SortMode, done
		[NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXBand)]
		public string SortModeVerbose
		{
			get { return NG.EnumToString(SortMode); }
			// Unknown stored text falls back to Natural.
			set { SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Natural); }
		} 
		#endregion SortMode


		#region ItemsParentUID, done
		[NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXBand)]
		public string ItemsParentUID { get; set; }
		#endregion ItemsParentUID


		#region Items, done
		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXBand)]
		public string Items { get; set; }
		#endregion Items


		#region Effect, done
		[NGObjectMappedProperty("effect", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXBand)]
		public int Effect { get; set; }
		#endregion Effect


		#region Size, done
		[NGObjectMappedProperty("size", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXBand)]
		public int Size { get; set; }
		#endregion Size


		#region Gutter, done
		[NGObjectMappedProperty("gutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXBand)]
		public int Gutter { get; set; }
		#endregion Gutter


		#region Inertia, done
		[NGObjectMappedProperty("inertia", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSFXBand)]
		public int Inertia { get; set; }
		#endregion Inertia 

		#endregion Properties


		#region Method NGObject.Clone

		/// <summary>
		/// Creates a fresh instance so the clone has this type, then CloneTo copies the state into
		/// it.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphSFXBand cloneObject = new NGPluginParagraphSFXBand();
			CloneTo(cloneObject);
			return cloneObject;
		}

		#endregion Method NGObject.Clone


		#region Method NGPluginParagraph.CreatePreview

		/// <summary>
		/// The binding uses this paragraph as its source, so the Preview reads PreviewData through
		/// the binding instead of receiving a copied value.
		/// </summary>
		public override System.Windows.FrameworkElement CreatePreview()
		{
			Preview preview = new Preview();

			preview.SetBinding(Preview.PreviewDataProperty,
				new System.Windows.Data.Binding("PreviewData") { Source = this });

			return preview;
		}

		#endregion Method NGPluginParagraph.CreatePreview


		#region Method NGPluginParagraph.GetRelatedData

		/// <summary>
		/// Packs the four bouquet fields under the NGPictureBouquet format, the key that the
		/// factory's HandleDragOver accepts and ApplyDraggedData reads. Dragging one band paragraph
		/// onto another therefore transfers its picture list.
		/// </summary>
		public override System.Windows.IDataObject GetRelatedData()
		{
			System.Windows.DataObject data = new System.Windows.DataObject();
			NGBouquet bouquet = new NGBouquet();
		
			bouquet.ItemsXML = Items;
			bouquet.ItemSource = ItemsSource;
			bouquet.SortMode = SortMode;
			bouquet.ParentUID = ItemsParentUID;
			
			data.SetData("NGPictureBouquet", bouquet);

			return data;
		}

		#endregion Method NGPluginParagraph.GetRelatedData


		#region Method NGPluginParagraph.ApplyDropData

		/// <summary>
		/// Two sources are checked in order: a gallery multi-drag builds a new bouquet from the
		/// moved objects, then an NGPictureBouquet entry is copied. If both are present, the
		/// bouquet wins because it is applied last; if neither is present, nothing changes. Effect,
		/// size, gutter and inertia are never touched, and draggedObject must not be null.
		/// </summary>
		public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
		{
			ZalvaRo.UI.DragDataMovableMulti multiDragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
			NGBouquet bouquet;

			// Pics from gallery
			if (multiDragData != null)
			{
				NGBouquet newBouquet = new NGBouquet(multiDragData.MovedObjects);

				ItemsSource = newBouquet.ItemSource;
				SortMode = newBouquet.SortMode;
				ItemsParentUID = newBouquet.ParentUID;
				Items = newBouquet.ItemsXML;
			}

			bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
			// Paragraph data
			if (bouquet != null)
			{
				Items = bouquet.ItemsXML;
				ItemsSource = bouquet.ItemSource;
				SortMode = bouquet.SortMode;
				ItemsParentUID = bouquet.ParentUID;
			}
		}

		#endregion Method NGPluginParagraph.ApplyDropData
	}
}
