/*
 * Data model of the zoom paragraph. It holds the mode, two picture UIDs, the HTML text and the
 * layout values, and maps them to named properties through NGObjectMapped attributes. Enums and
 * colors are stored through "Verbose" string properties, whose setters pass the constructor's
 * defaults as the fallback value to the conversion. CreatePreview binds a Preview to PreviewData.
 * ApplyDraggedData fills the content from dropped pictures and writes PreviewData in the same
 * three-part form that the editor uses.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;


namespace NGPluginParagraphZoomNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphZoom : NGPluginParagraph
    {
        #region Localization Domains

        public const string DomainParagraphZoom = "paragraphzoom";
        #endregion

        #region Properties

        /// <summary>
        /// Not mapped itself; it is stored through CropRatioVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatio { get; set; }
        /// <summary>
        /// Stored string form of CropRatio. The setter uses Ratio16by9, the constructor default, as
        /// the fallback.
        /// </summary>
        [NGObjectMappedProperty("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphZoom)]
        public string CropRatioVerbose
        {
            get { return NG.EnumToString(CropRatio); }
            set { CropRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio16by9); }
        }

        public ZoomModes ZoomMode { get; set; }
        /// <summary>
        /// The fallback is TwoPictures, which is also the branch that the editor and preview
        /// switches take for any other value.
        /// </summary>
        [NGObjectMappedProperty("zoommode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphZoom)]
        public string ZoomModeVerbose
        {
            get { return NG.EnumToString(ZoomMode); }
            set { ZoomMode = NG.StringToEnum<ZoomModes>(value, ZoomModes.TwoPictures); }
        }

        public TextAlignments TextAlignment { get; set; }
        [NGObjectMappedProperty("textalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphZoom)]
        public string TextAlignmentVerbose
        {
            get { return NG.EnumToString(TextAlignment); }
            set { TextAlignment = NG.StringToEnum<TextAlignments>(value, TextAlignments.Bottom); }
        }

        public Color ColorBackground { get; set; }
        /// <summary>
        /// Colors are stored as web color strings. The background falls back to Transparent, as the
        /// constructor sets it.
        /// </summary>
        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphZoom)]
        public string ColorBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorBackground); }
            set { ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        public Color ColorForeground { get; set; }
        /// <summary>
        /// Falls back to RGB 68,68,68, the same value the constructor sets.
        /// </summary>
        [NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphZoom)]
        public string ColorForegroundVerbose
        {
            set { ColorForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(68, 68, 68)); }
            get { return NGColor.ConvertRGBToWebColor(ColorForeground); }
        }

        /// <summary>
        /// When a factor is above 1, the editor marks that side as zoomed in PreviewData, so the
        /// default of 2 shows as zoomed.
        /// </summary>
        [NGObjectMappedProperty("zoomfactorleft", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphZoom)]
        public int ZoomFactorLeft { get; set; }
        [NGObjectMappedProperty("zoomfactorright", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphZoom)]
        public int ZoomFactorRight { get; set; }
        [NGObjectMappedProperty("textpadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphZoom)]
        public int TextPadding { get; set; }

        /// <summary>
        /// An empty string stands for no picture. The constructor sets this, and so do the modes
        /// that don't use the second picture.
        /// </summary>
        [NGObjectMappedProperty("picture1uid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphZoom)]
        public string Picture1Uid { get; set; }
        [NGObjectMappedProperty("picture2uid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphZoom)]
        public string Picture2Uid { get; set; }

        /// <summary>
        /// Holds the HTML from the editor's text control; it is empty in TwoPictures mode.
        /// </summary>
        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphZoom, Localized = true)]
        public string Text { get; set; }

        public enum ZoomModes
        { 
            TwoPictures = 0,
            PictureLeft = 1,
            PictureRight = 2
        }

        public enum TextAlignments
        { 
            Top,
            Middle,
            Bottom
        }


        #endregion


        #region Constructor

        /// <summary>
        /// The defaults give a two-picture paragraph with a 16:9 crop, a zoom factor of 2 on both
        /// sides, bottom-aligned text with padding 20, a transparent background and a grey
        /// foreground.
        /// </summary>
        public NGPluginParagraphZoom()
        {
            PluginName = "NGPluginParagraphZoom";
            Picture1Uid = "";
            Picture2Uid = "";
            Text = "";
            ZoomMode = ZoomModes.TwoPictures;
            CropRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            ZoomFactorLeft = 2;
            ZoomFactorRight = 2;
            TextAlignment = TextAlignments.Bottom;
            TextPadding = 20;
            ColorBackground = Colors.Transparent;
            ColorForeground = Color.FromRgb(68, 68, 68);
        }
        #endregion


        #region Public Methods

        /// <summary>
        /// Starts from a default-constructed instance and lets CloneTo copy this paragraph's values
        /// over it.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphZoom cloned = new NGPluginParagraphZoom();
            CloneTo(cloned);
            return cloned;
        }

        /// <summary>
        /// Binds the preview's PreviewData to this paragraph's PreviewData, so the preview is
        /// redrawn through its property callback whenever the binding delivers a new value.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            Binding binding = new Binding("PreviewData");
            binding.Source = this;
            preview.SetBinding(Preview.PreviewDataProperty, binding);
            return preview;
        }

        /// <summary>
        /// Keeps only the pictures from the drop, in drag order. One picture gives PictureLeft with
        /// that picture, two give TwoPictures with both, and any other count leaves the paragraph
        /// unchanged. Both cases clear the text and set PreviewData to "mode,1,1", which shows both
        /// sides as zoomed.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            ZalvaRo.UI.DragDataMovableMulti dragdata = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

            string classPicture = NGObjectMapped.GetObjectClass(typeof(NGPicture));
            List<NGObjectNamed> pictures = new List<NGObjectNamed>();

            if (dragdata != null)
            {
                foreach (NGObjectNamed obj in dragdata.MovedObjects)
                {
                    if (obj.ObjectClass == classPicture) pictures.Add(obj);
                }

                if (pictures.Count == 1)
                {
                    ZoomMode = ZoomModes.PictureLeft;
                    Picture1Uid = pictures[0].ObjectUID;
                    Picture2Uid = "";
                    Text = "";
                    PreviewData = NG.EnumToString(ZoomMode) + ",1,1";
                }

                if (pictures.Count == 2)
                {
                    ZoomMode = ZoomModes.TwoPictures;
                    Picture1Uid = pictures[0].ObjectUID;
                    Picture2Uid = pictures[1].ObjectUID;
                    Text = "";
                    PreviewData = NG.EnumToString(ZoomMode) + ",1,1";
                }
            }
        }
        #endregion
    }
}
