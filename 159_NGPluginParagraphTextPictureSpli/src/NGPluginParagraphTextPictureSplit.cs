/*
 * Holds the data of a paragraph that shows HTML text beside one picture, with colors, click
 * behaviour, crop and layout options. Each mapped property is stored under the paragraph's own
 * domain; enums, colors and the link are kept as typed members and exposed to storage through
 * string "Verbose" wrappers that convert both ways and fall back to a fixed value when the stored
 * text cannot be read. The paragraph also builds its preview and exchanges its picture UID through
 * drag and drop.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Media;

namespace NGPluginParagraphTextPictureSplitNS
{
	[NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphTextPictureSplit : NGPluginParagraph
	{
		/// <summary>
		/// Domain shared by every mapped property of this paragraph.
		/// </summary>
		public const string DomainParagraphTextPictureSplit = "paragraphtextpicturesplit";

		/// <summary>
		/// Plain fields that are not mapped themselves; they are stored through
		/// ColorForegroundVerbose and ColorBackgroundVerbose as web color strings.
		/// </summary>
		public Color ColorForeground;
		public Color ColorBackground;

		/// <summary>
		/// These defaults are what a new paragraph shows; PreviewData "r" matches the Right
		/// position.
		/// </summary>
		public NGPluginParagraphTextPictureSplit() : base()
		{
			this.PluginName = "NGPluginParagraphTextPictureSplit";

			this.PictureUID = "";
			this.SelectedLink = new NGLink();
			this.ClickBehaviour = NGPicture.PictureClickBehaviours.Enlarge;
			this.PicturePosition = PicturePositions.Right;
			this.ColorForeground = Color.FromRgb(30, 30, 30);
			this.ColorBackground = Color.FromRgb(200, 200, 200);
			this.TextPadding = "10%";
			this.Panorama = true;
			this.HeightMode = HeightModes.Content;
			this.PreviewData = "r";
			this.Crop = NGPicture.CropSetting.CropRatios.RatioUnknown;
			this.Watermark = "none";
			this.Parallax = 0;
			this.FadeEffect = "";
		}

		public override NGObjectMapped Clone()
		{
			// Starting from a default-constructed instance means any value CloneTo does not copy
			// keeps its constructor default.
			NGPluginParagraphTextPictureSplit clone = new NGPluginParagraphTextPictureSplit();

			this.CloneTo(clone);
			return clone;
		}

		[NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string PictureUID { get; set; }

		[NGObjectMappedProperty("textpadding", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string TextPadding { get; set; }

		[NGObjectMappedProperty("watermark", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string Watermark { get; set; }

		[NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public bool Panorama { get; set; }

		[NGObjectMappedProperty("parallax", NGProperty.PropertyTypes.TypeInt, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public int Parallax { get; set; }

		[NGObjectMappedProperty("fadeeffect", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit)]
		public string FadeEffect { get; set; }

		/// <summary>
		/// Content is 1 and Window follows as 2.
		/// </summary>
		public enum HeightModes
		{
			Content = 1,
			Window
		}

		public HeightModes HeightMode { get; set; }

		/// <summary>
		/// HeightMode is stored as text; an unreadable value falls back to Content, the constructor
		/// default.
		/// </summary>
		[NGObjectMappedProperty("heightmode", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string HeightModeVerbose
		{
			get
			{
				return NG.EnumToString(this.HeightMode);
			}
			set
			{
				this.HeightMode = NG.StringToEnum<HeightModes>(value, HeightModes.Content);			
			}
		}

		public NGPicture.PictureClickBehaviours ClickBehaviour { get; set; }

		[NGObjectMappedProperty("click", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string ClickBehaviourVerbose
		{
			get
			{
				return NG.EnumToString(this.ClickBehaviour);
			}
			set
			{
				// The fallback here is Link, while a new paragraph starts with Enlarge, so an
				// unreadable stored value does not restore the default.
				this.ClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(value, NGPicture.PictureClickBehaviours.Link);
			}
		}

		public NGLink SelectedLink { get; set; }

		/// <summary>
		/// The setter parses into the existing SelectedLink instance rather than creating a new
		/// one, so that instance must already exist, as the constructor ensures.
		/// </summary>
		[NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string SelectedLinkVerbose
		{
			get
			{
				return this.SelectedLink.ToString();
			}
			set
			{
				this.SelectedLink.Parse(value);
			}
		}

		[NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = true)]
		public string Text { get; set; }

		/// <summary>
		/// Left is 1 and Right follows as 2.
		/// </summary>
		public enum PicturePositions
		{
			Left = 1,
			Right
		}

		public PicturePositions PicturePosition { get; set; }

		[NGObjectMappedProperty("pictureposition", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string PicturePositionVerbose
		{
			get
			{
				return NG.EnumToString(this.PicturePosition);
			}
			set
			{
				// An unreadable stored position falls back to Right, the default.
				this.PicturePosition = NG.StringToEnum<PicturePositions>(value, PicturePositions.Right);
			}
		}

		[NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit)]
		public string ColorForegroundVerbose
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(this.ColorForeground);
			}
			set
			{
				// The foreground fallback is the same dark gray the constructor uses.
				this.ColorForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(30, 30, 30));
			}
		}

		[NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit)]
		public string ColorBackgroundVerbose
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(this.ColorBackground);
			}
			set
			{
				// The background fallback is Transparent, not the constructor's gray.
				this.ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		public NGPicture.CropSetting.CropRatios Crop { get; set; }

		[NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphTextPictureSplit.DomainParagraphTextPictureSplit, Localized = false)]
		public string CropVerbose
		{
			get
			{
				return NG.EnumToString(this.Crop);
			}
			set
			{
				// Falls back to RatioUnknown, the constructor default.
				this.Crop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.RatioUnknown);
			}
		}

		public override FrameworkElement CreatePreview()
		{
			Preview preview = new Preview();
			// The preview follows this paragraph's PreviewData through a binding, so its layout
			// tracks the value ReadFromControls sets.
			preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });

			return preview;
		}

		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			// Takes the UID of a single dragged picture; any other internal move leaves the
			// picture unchanged.
			DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if (dragDataMovableMulti != null && dragDataMovableMulti.MovedObjects.Count == 1 && dragDataMovableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
				PictureUID = dragDataMovableMulti.MovedObjects[0].ObjectUID;

			// Checked second, so when both formats are present the plain "NGPicture" UID wins.
			string uid = draggedObject.GetData("NGPicture") as string;
			if (uid != null)
				PictureUID = uid;
		}

		/// <summary>
		/// Offers the picture both as a one-item manual bouquet and as a plain UID, so drop targets
		/// for either format can take it.
		/// </summary>
		public override IDataObject GetRelatedData()
		{
			DataObject dataObject = new DataObject();

			NGBouquet bouquet = new NGBouquet();
			bouquet.Items.Add(new NGBouquetItem(this.PictureUID, "", "NGPicture"));
			bouquet.ItemSource = NGBouquet.ItemSources.Manual;

			dataObject.SetData("NGPictureBouquet", bouquet);

			dataObject.SetData("NGPicture", this.PictureUID);

			return dataObject;
		}
	}
}
