using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

/**************************************************************************/
///  \class  NGPluginParagraphPictureStretch
///
///  \date   2013/01/21
///
///  \brief  The plugin class for the picture stretch plugin.
///
/**************************************************************************/

namespace NGPluginParagraphPictureStretchNS
{
	[ZalvaRo.NGObjectMappedAttribute("NGPluginParagraph")]
	public class NGPluginParagraphPictureStretch : ZalvaRo.NGPluginParagraph
	{
		public const string DomainParagraphPictureStretch = @"paragraphpicturestretch";

		/// <summary>
		///  The source for all the pictures.
		/// </summary>
		public ZalvaRo.NGBouquet.ItemSources ItemsSource;

		/// <summary>
		/// The sort mode for all the pictures;
		/// </summary>
		public ZalvaRo.NGBouquet.SortModes SortMode;

		public NGPluginParagraphPictureStretch()
			: base()
		{
			PluginName = @"NGPluginParagraphPictureStretch";
			this.ItemsSource = ZalvaRo.NGBouquet.ItemSources.Manual;
			this.SortMode = ZalvaRo.NGBouquet.SortModes.Natural;
			// Empty strings rather than null so the stored properties always have a value before
			// any pictures are added.
			this.ItemsParentUID = "";
			this.Items = "";

			GalleryCaption = "";
			GallerySummary = "";
			BackgroundColor = Colors.White;
			ForegroundColor = Colors.Black;

			CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9;
		}

		/// <summary>
		/// The crop ratio of the picture.
		/// </summary>
		public ZalvaRo.NGPicture.CropSetting.CropRatios CropRatio
		{
			get;
			set;
		}

		/// <summary>
		/// Only this string form is stored; an unknown or missing value falls back to
		/// Ratio16by9, matching the constructor default.
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"cropratio", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string CropRatioVerbose
		{
			get
			{
				return ZalvaRo.NG.EnumToString(this.CropRatio);
			}
			set
			{
				this.CropRatio = ZalvaRo.NG.StringToEnum<ZalvaRo.NGPicture.CropSetting.CropRatios>(value, ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio16by9);
			}
		}

		/// <summary>
		/// ItemsSourceVerbose.
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"itemssource", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string ItemsSourceVerbose
		{
			get
			{
				return ZalvaRo.NG.EnumToString(this.ItemsSource);
			}
			set
			{
				// An unreadable stored value falls back to Manual, the constructor default.
				this.ItemsSource = ZalvaRo.NG.StringToEnum<ZalvaRo.NGBouquet.ItemSources>(value, ZalvaRo.NGBouquet.ItemSources.Manual);
			}
		}

		/// <summary>
		/// The sort mode for all the pictures;
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"sortmode", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string SortModeVerbose
		{
			get
			{
				return ZalvaRo.NG.EnumToString(this.SortMode);
			}
			set
			{
				// An unreadable stored value falls back to Natural, the constructor default.
				this.SortMode = ZalvaRo.NG.StringToEnum<ZalvaRo.NGBouquet.SortModes>(value, ZalvaRo.NGBouquet.SortModes.Natural);
			}
		}

		/// <summary>
		/// The parent of the pictures displayed by this plugin, if they are manually added.
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"itemsparentuid", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string ItemsParentUID
		{
			get;
			set;
		}

		/// <summary>
		/// The list of pictures displayed by this plugin, if they are manually added.
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"items", ZalvaRo.NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPictureStretch)]
		public string Items
		{
			get;
			set;
		}

		/// <summary>
		/// Localized, so each page language keeps its own caption.
		/// </summary>
		[ZalvaRo.NGObjectMappedPropertyAttribute(@"gallerycaption", ZalvaRo.NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPictureStretch, Localized = true)]
		public string GalleryCaption
		{
			get;
			set;
		}

		[ZalvaRo.NGObjectMappedPropertyAttribute(@"gallerysummary", ZalvaRo.NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPictureStretch, Localized = true)]
		public string GallerySummary
		{
			get;
			set;
		}

		/// <summary>
		/// Not stored directly; BackgroundColorVerbose persists it as a web colour string.
		/// </summary>
		public System.Windows.Media.Color BackgroundColor
		{
			get;
			set;
		}

		[ZalvaRo.NGObjectMappedPropertyAttribute(@"backgroundcolor", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string BackgroundColorVerbose
		{
			get { return ZalvaRo.NGColor.ConvertRGBToWebColor(this.BackgroundColor); }
			// A value that cannot be parsed becomes white, the constructor default.
			set { this.BackgroundColor = ZalvaRo.NGColor.ConvertWebColorToRGB(value, Colors.White); }
		}

		public System.Windows.Media.Color ForegroundColor
		{
			get;
			set;
		}

		[ZalvaRo.NGObjectMappedPropertyAttribute(@"foregroundcolor", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureStretch)]
		public string ForegroundColorVerbose
		{
			get { return ZalvaRo.NGColor.ConvertRGBToWebColor(this.ForegroundColor); }
			// A value that cannot be parsed becomes black, the constructor default.
			set { this.ForegroundColor = ZalvaRo.NGColor.ConvertWebColorToRGB(value, Colors.Black); }
		}

		public override ZalvaRo.NGObjectMapped Clone()
		{
			// A fresh instance first gets the constructor defaults, then CloneTo overwrites them
			// with this paragraph's values.
			NGPluginParagraphPictureStretch pictureGallery = new NGPluginParagraphPictureStretch();
			this.CloneTo(pictureGallery);
			return pictureGallery;
		}

		/// <summary>
		/// Creates a WPF control for presenting this content.
		/// </summary>
		/// <returns>A preview control.</returns>
		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}

		/// <summary>
		///	Returns the related data for this plugin, if any (null else).
		/// </summary>
		/// <returns>The related data.</returns>
		public override IDataObject GetRelatedData()
		{
			// The picture set is offered under the same "NGPictureBouquet" format that
			// HandleDragOver and ApplyDraggedData accept, so it can be dragged into another
			// picture paragraph.
			DataObject retVal = new DataObject();
			ZalvaRo.NGBouquet bouquet = new ZalvaRo.NGBouquet();
			bouquet.ItemsXML = this.Items;
			bouquet.ItemSource = this.ItemsSource;
			bouquet.SortMode = this.SortMode;
			bouquet.ParentUID = this.ItemsParentUID;
			retVal.SetData(@"NGPictureBouquet", bouquet);
			return retVal;
		}

		/// <summary>
		/// Applies the dragged data to this plugin.
		/// </summary>
		public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
		{
			ZalvaRo.UI.DragDataMovableMulti dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
			if (dragData != null)
			{
				// Loose pictures are turned into a bouquet so they are stored the same way as a
				// dropped collection.
				ZalvaRo.NGBouquet movedBouquet = new ZalvaRo.NGBouquet(dragData.MovedObjects);
				ItemsSource = movedBouquet.ItemSource;
				SortMode = movedBouquet.SortMode;
				ItemsParentUID = movedBouquet.ParentUID;
				Items = movedBouquet.ItemsXML;
			}

			// Checked after the picture list, so if a drag carries both formats the collection
			// wins.
			ZalvaRo.NGBouquet bouquet = draggedObject.GetData(@"NGPictureBouquet") as ZalvaRo.NGBouquet;
			if (bouquet != null)
			{
				Items = bouquet.ItemsXML;
				ItemsSource = bouquet.ItemSource;
				SortMode = bouquet.SortMode;
				ItemsParentUID = bouquet.ParentUID;
			}
		}
	}
}
