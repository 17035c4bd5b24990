/*
 * Holds the stored settings of a panorama paragraph: the picture UID, crop ratio, caption position
 * and color, frame color, fade mode, optional local caption and summary, and a link. Enum and
 * color values live in typed properties, while mapped string twins convert them on save and load,
 * falling back to the constructor's defaults on bad input. The paragraph also builds its preview
 * control, offers its picture as drag data, and takes a picture UID from dropped data.
 */
using System;
using System.Windows;
using System.Windows.Data;

using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPanoramaNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphPanorama : NGPluginParagraph
    {
        /// <summary>
        /// Domain shared by every mapped property below, grouping this plugin's stored fields.
        /// </summary>
        public const string DomainParagraphPanorama = "paragraphpanorama";

        /// <summary>
        /// Each default here equals the fallback used by the matching string setter below, so a new
        /// paragraph and one loaded with an unreadable value end in the same state.
        /// </summary>
        public NGPluginParagraphPanorama() : base()
        {
            // Parameter
            PluginName = "NGPluginParagraphPanorama";

			// Picture properties
			PictureUID = "";
			UseLocalCaption = false;
			LocalCaption = "";
			LocalSummary = "";
			CaptionColor = Colors.White;
			FrameColor = Colors.Transparent;
			FadeMode = NGPluginParagraphPanoramaNS.WindowConfig.FadeModes.Dark;
			CaptionPosition = NGPluginParagraphPanoramaNS.WindowConfig.CaptionPositions.BottomLeft;
			// A new paragraph starts without a fixed crop ratio, and an unreadable stored crop
			// string falls back to the same.
			Crop = NGPicture.CropSetting.CropRatios.RatioUnknown;
			Link = "";
			LinkTitle = "";
        }

        // 
        // Picture UID
        // 
        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphPanorama, Localized = false)]
        public string PictureUID { get; set; }

		// 
		// Crop setting
		// 
		public NGPicture.CropSetting.CropRatios Crop { get; set; }

		/// <summary>
		/// Crop itself carries no mapping attribute; this string twin is what gets stored, and
		/// writing it replaces Crop.
		/// </summary>
		[NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama, Localized = false)]
		public string CropVerbose
		{
			get
			{
				return NG.EnumToString(Crop);
			}
			set
			{
				Crop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.RatioUnknown);
			}
		}

		// 
		// Caption position (inside the 360° view)
		// 
		public NGPluginParagraphPanoramaNS.WindowConfig.CaptionPositions CaptionPosition { get; set; }

		[NGObjectMappedProperty("captionposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama, Localized = false)]
		public string CaptionPositionVerbose
		{
			get
			{
				return NG.EnumToString(CaptionPosition);
			}
			set
			{
				// An unknown or unreadable position string yields BottomLeft, the same value the
				// constructor sets and the Preview control shows by default.
				CaptionPosition = NG.StringToEnum<NGPluginParagraphPanoramaNS.WindowConfig.CaptionPositions>(value, NGPluginParagraphPanoramaNS.WindowConfig.CaptionPositions.BottomLeft);
			}
		}

		// 
		// Caption color (inside the 360° view)
		// 
		public Color CaptionColor { get; set; }

		[NGObjectMappedProperty("captioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama)]
		public string CaptionColorVerbose
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(CaptionColor);
			}
			set
			{
				// White is passed alongside the stored web color string, the same color the
				// constructor sets.
				CaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
			}
		}

		// 
		// Frame color (for the complete 360° view)
		// 
		public Color FrameColor { get; set; }

		[NGObjectMappedProperty("framecolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama)]
		public string FrameColorVerbose
		{
			get
			{
				return NGColor.ConvertRGBToWebColor(FrameColor);
			}
			set
			{
				FrameColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
			}
		}

		// 
		// Fade mode (for the complete 360° view)
		// 
		public NGPluginParagraphPanoramaNS.WindowConfig.FadeModes FadeMode { get; set; }

		[NGObjectMappedProperty("fademode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama, Localized = false)]
		public string FadeModeVerbose
		{
			get
			{
				return NG.EnumToString(FadeMode);
			}
			set
			{
				// Dark is the fallback for a fade mode string that does not parse, as in the
				// constructor.
				FadeMode = NG.StringToEnum<NGPluginParagraphPanoramaNS.WindowConfig.FadeModes>(value, NGPluginParagraphPanoramaNS.WindowConfig.FadeModes.Dark);
			}
		}

		// 
		// Picture Locals
		[NGObjectMappedProperty("uselocalcaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPanorama, Localized = false)]
		public bool UseLocalCaption { get; set; }

		// 
		// Picture Caption
		// 
		[NGObjectMappedProperty("localcaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama, Localized = true)]
		public string LocalCaption { get; set; }

		// 
		// Picture Summary
		// 
		[NGObjectMappedProperty("localsummary", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPanorama, Localized = true)]
		public string LocalSummary { get; set; }

		// 
		// Picture Link
		// 
		[NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPanorama)]
		public string Link { get; set; }

		// 
		// Picture LinkTitle
		// 
		[NGObjectMappedProperty("linktitle", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPanorama, Localized = true)]
		public string LinkTitle { get; set; }

		// 
		// Create clone
		// 
		public override NGObjectMapped Clone()
        {
            // The new instance starts from constructor defaults before CloneTo copies this
            // paragraph's values onto it.
            var pco = new NGPluginParagraphPanorama();
            CloneTo(pco);
            return pco;
        }
		
        // 
        // Create preview control
        // 
        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

			// Bind the PreviewData to the string in Paragraph class
            Binding binding = new Binding("PreviewData");
            // The source is this paragraph, so updates to its PreviewData, which the editor sets
            // to the caption position name, flow into the preview.
            binding.Source = this;
            preview.SetBinding(Preview.PreviewDataProperty, binding);
			
            return preview;
        }
		
		// Return related NGData bouquet 
		public override System.Windows.IDataObject GetRelatedData()
        {
            var data = new DataObject();

            var bouquet = new NGBouquet();
            // The picture travels in two formats: a one-item bouquet with a manual item source
            // here, and the bare UID under "NGPicture" below for targets that only read that
            // format.
            bouquet.Items.Add(new NGBouquetItem(PictureUID, "", "NGPicture"));
            bouquet.ItemSource = NGBouquet.ItemSources.Manual;
            data.SetData("NGPictureBouquet", bouquet);
            
             // Set single picture for drop targets
            data.SetData("NGPicture", PictureUID);

            return data;
        }

        // Exchange (store) dragged NGData 
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // A multi-object move is taken only when it holds exactly one object whose class is
            // the picture class; any other count or class leaves PictureUID unchanged.
            var draggedObjects = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (draggedObjects != null)
            {
                if (draggedObjects.MovedObjects.Count == 1)
                {
                    if (draggedObjects.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        PictureUID = draggedObjects.MovedObjects[0].ObjectUID;
                    }
                }
            }

            // Support drop nGPicture
            string draggedPictureUid = draggedObject.GetData("NGPicture") as string;
            // Checked after the move data, so when both formats are present the plain "NGPicture"
            // UID is the one that stays.
            if (draggedPictureUid != null)
            {
                PictureUID = draggedPictureUid;
            }
        }

    }
}
