/*
 * Data object for a paragraph showing HTML text beside a picture on the left or right, with
 * colors, a link and link text. Values reach the object mapping through the attributed string
 * properties in the paragraphsfxparasplit domain. Those properties convert to and from the Color
 * fields, the position enum and the NGLink. The object also binds a Preview to its PreviewData,
 * takes a picture UID from dragged data and hands the picture UID out again in two formats.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Data;

namespace NGPluginParagraphSFXParaSplitNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphSFXParaSplit : NGPluginParagraph
	{
		/// <summary>
		/// Defaults match the editor and the converters' fallbacks: right side, PreviewData "r",
		/// dark gray 30,30,30 text on a transparent background. It also creates the NGLink that
		/// SelectedLinkVerbose parses into.
		/// </summary>
		public NGPluginParagraphSFXParaSplit()
		{
			PluginName = "NGPluginParagraphSFXParaSplit";

			PictureUID = "";
			SelectedLink = new NGLink();
			PicturePosition = PicturePositions.Right;

			ColorForeground = Color.FromRgb(30, 30, 30);
			ColorBackground = Colors.Transparent;

			PreviewData = "r";
			Text = "";
			LinkText = "mehr …";
		}

		#region Properties
		public enum PicturePositions
		{
			Left = 1,
			Right = 2
		};

		public Color ColorForeground;
		public Color ColorBackground;
		public const string DomainParagraphSFXParaSplit = "paragraphsfxparasplit";

		[NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSFXParaSplit, Localized = false)]
		public string PictureUID { get; set; }

		[NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXParaSplit, Localized = true)]
		public string Text { get; set; }

		[NGObjectMappedProperty("linktext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSFXParaSplit, Localized = true)]
		public string LinkText { get; set; }

		public PicturePositions PicturePosition { get; set; }

		[NGObjectMappedProperty("pictureposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXParaSplit, Localized = false)]
		public string PicturePositionVerbose
		{
			get { return NG.EnumToString(PicturePosition); }
			// Right is passed as the fallback value for text that does not convert.
			set { PicturePosition = NG.StringToEnum<PicturePositions>(value, PicturePositions.Right); }
		}

		public NGLink SelectedLink { get; set; }

		[NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXParaSplit, Localized = false)]
		public string SelectedLinkVerbose
		{
			get { return SelectedLink.ToString(); }
			// Parses into the existing NGLink rather than replacing it, so it relies on the
			// constructor having set SelectedLink.
			set { SelectedLink.Parse(value); }
		}

		[NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXParaSplit)]
		public string ColorForegroundVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(ColorForeground); }
			// Passes 30,30,30 as the fallback color, the same as the constructor default; the
			// background setter passes Transparent instead.
			set { ColorForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(30, 30, 30)); }
		}

		[NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSFXParaSplit)]
		public string ColorBackgroundVerbose
		{
			get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
			set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
		}

		#endregion


		/// <summary>
		/// Creates a fresh instance, so its constructor defaults are in place before CloneTo copies
		/// state onto it.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGPluginParagraphSFXParaSplit clone = new NGPluginParagraphSFXParaSplit();
			CloneTo(clone);

			return clone;
		}

		/// <summary>
		/// The binding path is PreviewData on this object. ReadFromControls sets it to "r" or "l",
		/// and Preview maps that value to its picture column.
		/// </summary>
		public override FrameworkElement CreatePreview()
		{
			Preview preview = new Preview();

			Binding binding = new Binding();
			binding.Source = this;
			binding.Path = new PropertyPath("PreviewData");
			preview.SetBinding(Preview.PreviewDataProperty, binding);

			return preview;
		}


		/// <summary>
		/// Both sources are checked in turn; if both are present, the "NGPicture" string wins
		/// because it is assigned last. When neither is present, PictureUID is left unchanged.
		/// </summary>
		public override void ApplyDraggedData(IDataObject draggedObject)
		{
			DragDataMovableMulti movableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

			// The NGPicture is provided by drag'n'drop in the NGObjectListView
			if (movableMulti != null && movableMulti.MovedObjects.Count == 1 && movableMulti.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
			{
				PictureUID = movableMulti.MovedObjects[0].ObjectUID;
			}

			// The NGPicture is provided by clipboard in the NGObjectListView
			string picture = draggedObject.GetData("NGPicture") as string;
			if (picture != null)
			{
				PictureUID = picture;
			}
		}

		public override IDataObject GetRelatedData()
		{
			// Packs the picture UID twice: as a one-item manual NGBouquet under
			// "NGPictureBouquet", and as the raw string under "NGPicture". The raw string is the
			// format that ApplyDraggedData and HandleDragOver accept.
			DataObject ngData = new DataObject();

			NGBouquet newBouquet = new NGBouquet();
			newBouquet.Items.Add(new NGBouquetItem(PictureUID, "", "NGPicture"));
			newBouquet.ItemSource = NGBouquet.ItemSources.Manual;
			ngData.SetData("NGPictureBouquet", newBouquet);

			// NGPicture provided for the text editor:
			ngData.SetData("NGPicture", PictureUID);

			return ngData;
		}
	}
}
