/*
 * Moves a tile paragraph's content and style between the paragraph object and the editor's
 * controls. WriteToControls fills the nested editorTileOne control from the paragraph and copies
 * the tile style values into a private settings object. ReadFromControls writes the controls and
 * that settings object back, so WriteToControls must run before ReadFromControls or the
 * advanced-settings button, since settings starts null. The advanced-settings window receives the
 * same settings object. After a load and after that window, SetCropRatio turns the tile height
 * into three crop ratios on editorTileOne, which picks the one matching the current layout for its
 * picture selector.
 */
using ZalvaRo;
using System.Windows;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Editor control for tile paragraph.
    /// </summary>
    public partial class EditorControlDefaultOne : NGPluginParagraphEditorControl
    {
        #region Variables

        /// <summary>
        /// Tile style values kept between loading and saving; null until WriteToControls builds it,
        /// and this same instance is passed to the advanced-settings window.
        /// </summary>
        private WindowAdvancedSettings.Settings settings = null;

        #endregion

        #region Constructors

        /// <summary>
        /// The session is kept in Session, which the advanced-settings button later passes to
        /// WindowAdvancedSettings.
        /// </summary>
        public EditorControlDefaultOne(NGSession session)
            : base()
        {
            // Initialize class
            InitializeComponent();

            // Set attributes
            Session = session;
        }

        #endregion

        #region OverrideMethods

        /// <summary>
        /// Expects an NGPluginParagraphTileOne, since every line casts the paragraph with as. Base
        /// fields are read first, then the tile content from editorTileOne, then the style values
        /// from settings. PreviewData is set from NG.EnumToString of LayoutOne only after LayoutOne
        /// is assigned, so it reflects the layout just read from the combo box.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base editor reads its shared fields before the tile-specific ones are set.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTileOne).LayoutOne = (NGPluginParagraphTileOne.Layouts)editorTileOne.comboBoxLayout.SelectedValue;
            (paragraph as NGPluginParagraphTileOne).CaptionOne = editorTileOne.textBoxCaption.Text;
            (paragraph as NGPluginParagraphTileOne).SummaryOne = editorTileOne.htmlEditorSummary.HTML;
            (paragraph as NGPluginParagraphTileOne).ButtonsOne = editorTileOne.listBoxButtons.Items.ToString();
            (paragraph as NGPluginParagraphTileOne).LinkOne = editorTileOne.linkSelector.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTileOne).PictureUIDOne = editorTileOne.pictureSelector.PictureUID;
            (paragraph as NGPluginParagraphTileOne).PreviewData = ZalvaRo.NG.EnumToString((paragraph as NGPluginParagraphTileOne).LayoutOne);
            (paragraph as NGPluginParagraphTileOne).TileBackgroundColor = settings.TileBackgroundColor;
            (paragraph as NGPluginParagraphTileOne).TileBackgroundColorFade = settings.TileBackgroundColorFade;
            (paragraph as NGPluginParagraphTileOne).TileCaptionBold = settings.TileCaptionBold;
            (paragraph as NGPluginParagraphTileOne).TileCaptionColor = settings.TileCaptionColor;
            (paragraph as NGPluginParagraphTileOne).TileCaptionSize = settings.TileCaptionSize;
            (paragraph as NGPluginParagraphTileOne).TileCaptionUppercase = settings.TileCaptionUppercase;
            (paragraph as NGPluginParagraphTileOne).TileCaptionAlignment = settings.TileCaptionAlignment;
            (paragraph as NGPluginParagraphTileOne).TileHeight = settings.TileHeight;
            (paragraph as NGPluginParagraphTileOne).TileRatioMobile = settings.TileRatioMobile;
            (paragraph as NGPluginParagraphTileOne).TileRoundedCorners = settings.TileRoundedCorners;
            (paragraph as NGPluginParagraphTileOne).TilePadding = settings.TilePadding;
            (paragraph as NGPluginParagraphTileOne).TileGutter = settings.TileGutter;
            (paragraph as NGPluginParagraphTileOne).TileShadow = settings.TileShadow;
            (paragraph as NGPluginParagraphTileOne).Panorama = settings.Panorama;
            (paragraph as NGPluginParagraphTileOne).TileHover = settings.TileHover;
            (paragraph as NGPluginParagraphTileOne).TileSummaryBold = settings.TileSummaryBold;
            (paragraph as NGPluginParagraphTileOne).TileSummaryColor = settings.TileSummaryColor;
            (paragraph as NGPluginParagraphTileOne).TileSummarySize = settings.TileSummarySize;
            (paragraph as NGPluginParagraphTileOne).TileSummaryUppercase = settings.TileSummaryUppercase;
            (paragraph as NGPluginParagraphTileOne).TileSummaryAlignment = settings.TileSummaryAlignment;
            (paragraph as NGPluginParagraphTileOne).TileLinkBold = settings.TileLinkBold;
            (paragraph as NGPluginParagraphTileOne).TileLinkColor = settings.TileLinkColor;
            (paragraph as NGPluginParagraphTileOne).TileLinkBackground = settings.TileLinkBackground;
            (paragraph as NGPluginParagraphTileOne).TileLinkSize = settings.TileLinkSize;
            (paragraph as NGPluginParagraphTileOne).TileLinkUppercase = settings.TileLinkUppercase;
            (paragraph as NGPluginParagraphTileOne).TileLinkAlignment = settings.TileLinkAlignment;
            (paragraph as NGPluginParagraphTileOne).TileTextAlignment = settings.TileTextAlignment;
        }



        /// <summary>
        /// Mirror of ReadFromControls: base fields first, then the tile content, then a fresh
        /// settings object built from the paragraph's style values, and last the crop ratios
        /// derived from its height.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // Assumes a tile paragraph; p is used below without a null check.
            NGPluginParagraphTileOne p = paragraph as NGPluginParagraphTileOne;
            // When this changes the selection, EditorTile's selection handler rearranges the text
            // and picture areas and sets the picture crop from the ratios current at that moment;
            // SetCropRatio at the end then updates those ratios, which applies the crop again.
            editorTileOne.comboBoxLayout.SelectedValue = p.LayoutOne;
            editorTileOne.textBoxCaption.Text = p.CaptionOne;
            editorTileOne.htmlEditorSummary.HTML = p.SummaryOne;
            editorTileOne.listBoxButtons.Items.ParseString(p.ButtonsOne);
            editorTileOne.linkSelector.SelectedLink = p.LinkOne.Clone();
            editorTileOne.pictureSelector.PictureUID = p.PictureUIDOne;
            // A new settings object replaces the previous one on each load, so values edited in
            // the advanced window for an earlier paragraph do not carry over.
            settings = new WindowAdvancedSettings.Settings()
            {
                TileBackgroundColor = p.TileBackgroundColor,
                TileBackgroundColorFade = p.TileBackgroundColorFade,
                TileCaptionBold = p.TileCaptionBold,
                TileCaptionColor = p.TileCaptionColor,
                TileCaptionSize = p.TileCaptionSize,
                TileCaptionUppercase = p.TileCaptionUppercase,
                TileCaptionAlignment = p.TileCaptionAlignment,
                TileHeight = p.TileHeight,
                TileRatioMobile = p.TileRatioMobile,
                TileRoundedCorners = p.TileRoundedCorners,
                TilePadding = p.TilePadding,
                TileSummaryBold = p.TileSummaryBold,
                TileSummaryColor = p.TileSummaryColor,
                TileSummarySize = p.TileSummarySize,
                TileSummaryUppercase = p.TileSummaryUppercase,
                TileSummaryAlignment = p.TileSummaryAlignment,
                TileLinkBold = p.TileLinkBold,
                TileLinkColor = p.TileLinkColor,
                TileLinkBackground = p.TileLinkBackground,
                TileLinkSize = p.TileLinkSize,
                TileLinkUppercase = p.TileLinkUppercase,
                TileLinkAlignment = p.TileLinkAlignment,
                TileTextAlignment = p.TileTextAlignment,
                TileShadow = p.TileShadow,
                Panorama = p.Panorama,
                TileHover = p.TileHover,
                TileGutter = p.TileGutter
            };

            // Must follow the settings assignment because SetCropRatio reads settings.TileHeight.
            SetCropRatio();
        }

        #endregion

        #region ButtonActions

        /// <summary>
        /// Maps the tile height to the three crop ratios on editorTileOne; each is a dependency
        /// property whose change callback reapplies the crop to the picture selector. The
        /// half-width ratio is always the full ratio with its width halved, e.g. Height3by2 gives
        /// full 3by2 and half-width 3by4. A height not listed here leaves the three ratios as they
        /// were.
        /// </summary>
        private void SetCropRatio()
        {
            switch (settings.TileHeight)
            {
                // These three values match the defaults registered on EditorTile's crop-ratio
                // properties.
                case NGPluginParagraphTileOne.Heights.Height1by1:
                    editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height2by1:
                    editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by1:
                    editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;
                    editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by2:
                    editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4;
                    editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;
                    break;
            }
        }

        /// <summary>
        /// Relies on settings having been created by WriteToControls before the button is used.
        /// </summary>
        private void ButtonAdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(Session, settings, 1, this);
            // Runs after Show returns so the crop ratios follow the TileHeight that settings holds
            // then; the paragraph itself only changes when ReadFromControls copies settings back.
            SetCropRatio();
        }
        #endregion
    }
}
