/*
 * Edits a three-tile paragraph: WriteToControls loads each tile's layout, caption, summary HTML,
 * buttons, link and picture into the editorTileOne, editorTileTwo and editorTileThree sub-editors,
 * and ReadFromControls writes them back in the same order. Shared styling values travel separately
 * through the settings field. WriteToControls builds that field from the paragraph, the advanced
 * settings button hands it to the settings window, and ReadFromControls copies it onto the
 * paragraph. WriteToControls must run before ReadFromControls or the button, because both read
 * settings, which is null until then. Once settings is assigned or the window call returns,
 * SetCropRatio derives every tile's crop ratios from TileHeight.
 */
namespace NGPluginParagraphTileNS {
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EditorControlDefaultThree.xaml
    /// </summary>
    public partial class EditorControlDefaultThree : ZalvaRo.NGPluginParagraphEditorControl {

        /// <summary>
        /// Holds the styling values between WriteToControls and ReadFromControls; it is null until
        /// WriteToControls runs, and each such call replaces it with a new instance.
        /// </summary>
        WindowAdvancedSettings.Settings settings;    // Store settings for this editor, not in actual paragraph

        /// <summary>
        /// Initialize editor control
        /// </summary>
        /// <param name="session">NGSession object</param>
        public EditorControlDefaultThree(ZalvaRo.NGSession session) {
            // Builds the XAML-declared controls, including the three tile editors, so they exist
            // before any Read or Write call touches them.
            InitializeComponent();

            // Kept for ButtonAdvancedSettings_Click, which passes it to
            // WindowAdvancedSettings.Show.
            this.Session = session;
        }


        /// <summary>
        /// Read form controls into the NGPluginParagraph object
        /// </summary>
        /// <param name="paragraph">NGPluginParagraph object to update</param>
        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph) {
            // The base class handles its own part of the paragraph first; the tile-specific fields
            // follow.
            base.ReadFromControls(paragraph);

            // The paragraph must be a NGPluginParagraphTileThree: with any other type the as cast
            // yields null and the next assignment throws.
            NGPluginParagraphTileThree p = paragraph as NGPluginParagraphTileThree;

            // The unboxing cast requires the combo box's SelectedValue to hold a
            // NGPluginParagraphTileOne.Layouts value; the three-tile paragraph reuses the one-tile
            // layout type for every tile.
            p.LayoutOne = (NGPluginParagraphTileOne.Layouts)this.editorTileOne.comboBoxLayout.SelectedValue;
            p.CaptionOne = this.editorTileOne.textBoxCaption.Text;
            p.SummaryOne = this.editorTileOne.htmlEditorSummary.HTML;
            // The button list is stored on the paragraph as the string its Items.ToString()
            // returns; WriteToControls turns it back into items with ParseString.
            p.ButtonsOne = this.editorTileOne.listBoxButtons.Items.ToString();
            // The paragraph receives the result of Clone rather than the selector's own
            // SelectedLink object; WriteToControls does the same in the other direction.
            p.LinkOne = this.editorTileOne.linkSelector.SelectedLink.Clone();
            p.PictureUIDOne = this.editorTileOne.pictureSelector.PictureUID;

            p.LayoutTwo = (NGPluginParagraphTileOne.Layouts)this.editorTileTwo.comboBoxLayout.SelectedValue;
            p.CaptionTwo = this.editorTileTwo.textBoxCaption.Text;
            p.SummaryTwo = this.editorTileTwo.htmlEditorSummary.HTML;
            p.ButtonsTwo = this.editorTileTwo.listBoxButtons.Items.ToString();
            p.LinkTwo = this.editorTileTwo.linkSelector.SelectedLink.Clone();
            p.PictureUIDTwo = this.editorTileTwo.pictureSelector.PictureUID;

            p.LayoutThree = (NGPluginParagraphTileOne.Layouts)this.editorTileThree.comboBoxLayout.SelectedValue;
            p.CaptionThree = this.editorTileThree.textBoxCaption.Text;
            p.SummaryThree = this.editorTileThree.htmlEditorSummary.HTML;
            p.ButtonsThree = this.editorTileThree.listBoxButtons.Items.ToString();
            p.LinkThree = this.editorTileThree.linkSelector.SelectedLink.Clone();
            p.PictureUIDThree = this.editorTileThree.pictureSelector.PictureUID;

            // Settings
            p.TileBackgroundColor = this.settings.TileBackgroundColor;
            // All styling values come from this.settings, not from the form, so they are whatever
            // WriteToControls or the advanced settings window left there.
            p.TileBackgroundColorFade = this.settings.TileBackgroundColorFade;
            p.TileCaptionBold = this.settings.TileCaptionBold;
            p.TileCaptionColor = this.settings.TileCaptionColor;
            p.TileCaptionSize = this.settings.TileCaptionSize;
            p.TileCaptionUppercase = this.settings.TileCaptionUppercase;
            p.TileCaptionAlignment = this.settings.TileCaptionAlignment;
            p.TileHeight = this.settings.TileHeight;
            p.TileRatioMobile = this.settings.TileRatioMobile;
            p.TileRoundedCorners = this.settings.TileRoundedCorners;
            p.TilePadding = this.settings.TilePadding;
            p.TileShadow = this.settings.TileShadow;
            p.Panorama = this.settings.Panorama;
            p.TileHover = this.settings.TileHover;
            p.TileSummaryBold = this.settings.TileSummaryBold;
            p.TileSummaryColor = this.settings.TileSummaryColor;
            p.TileSummarySize = this.settings.TileSummarySize;
            p.TileSummaryUppercase = this.settings.TileSummaryUppercase;
            p.TileSummaryAlignment = this.settings.TileSummaryAlignment;
            p.TileLinkBold = this.settings.TileLinkBold;
            p.TileLinkColor = this.settings.TileLinkColor;
            p.TileLinkBackground = this.settings.TileLinkBackground;
            p.TileLinkSize = this.settings.TileLinkSize;
            p.TileLinkUppercase = this.settings.TileLinkUppercase;
            p.TileLinkAlignment = this.settings.TileLinkAlignment;
            p.TileTextAlignment = this.settings.TileTextAlignment;
            // After this last setting, PreviewData is built from the three tile layouts, each
            // converted by EnumToString and joined with commas in tile order one, two, three.
            p.TileGutter = this.settings.TileGutter;

            // Preview
            p.PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(p.LayoutOne), ZalvaRo.NG.EnumToString(p.LayoutTwo), ZalvaRo.NG.EnumToString(p.LayoutThree));
        }


        /// <summary>
        /// Write values from NGPluginParagraph to controls
        /// </summary>
        /// <param name="paragraph">NGPluginParagraph object to use as data source</param>
        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
            // Base fields are loaded before the tile controls, matching the order in
            // ReadFromControls.
            base.WriteToControls(paragraph);

            // As in ReadFromControls, a paragraph of another type makes p null and the first
            // access throws.
            NGPluginParagraphTileThree p = paragraph as NGPluginParagraphTileThree;

            this.editorTileOne.comboBoxLayout.SelectedValue = p.LayoutOne;
            this.editorTileOne.textBoxCaption.Text = p.CaptionOne;
            this.editorTileOne.htmlEditorSummary.HTML = p.SummaryOne;
            // ParseString fills the list from the string form produced by Items.ToString() in
            // ReadFromControls.
            this.editorTileOne.listBoxButtons.Items.ParseString(p.ButtonsOne);
            this.editorTileOne.linkSelector.SelectedLink = p.LinkOne.Clone();
            this.editorTileOne.pictureSelector.PictureUID = p.PictureUIDOne;

            this.editorTileTwo.comboBoxLayout.SelectedValue = p.LayoutTwo;
            this.editorTileTwo.textBoxCaption.Text = p.CaptionTwo;
            this.editorTileTwo.htmlEditorSummary.HTML = p.SummaryTwo;
            this.editorTileTwo.listBoxButtons.Items.ParseString(p.ButtonsTwo);
            this.editorTileTwo.linkSelector.SelectedLink = p.LinkTwo.Clone();
            this.editorTileTwo.pictureSelector.PictureUID = p.PictureUIDTwo;

            this.editorTileThree.comboBoxLayout.SelectedValue = p.LayoutThree;
            this.editorTileThree.textBoxCaption.Text = p.CaptionThree;
            this.editorTileThree.htmlEditorSummary.HTML = p.SummaryThree;
            this.editorTileThree.listBoxButtons.Items.ParseString(p.ButtonsThree);
            this.editorTileThree.linkSelector.SelectedLink = p.LinkThree.Clone();
            this.editorTileThree.pictureSelector.PictureUID = p.PictureUIDThree;

            // Settings
            this.settings = new WindowAdvancedSettings.Settings {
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
                TileShadow = p.TileShadow,
                Panorama = p.Panorama,
                TileHover = p.TileHover,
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
                TileGutter = p.TileGutter
            };

            // Crop ratios depend on settings.TileHeight, so this call must follow the assignment
            // of the new settings object above.
            this.SetCropRatio();
        }


        /// <summary>
        /// Set crop ratios based on tile height
        /// </summary>
        private void SetCropRatio() {
            // Only editorTileOne is assigned here; a TileHeight matching none of the four cases
            // leaves its previous ratios in place, and those are then copied to the other tiles.
            switch(this.settings.TileHeight) {
                // Example: TileHeight Height3by1 gives half width Ratio1by2, half height Ratio2by1
                // and full Ratio1by1 for all three tiles. This table matches the two-tile editor's
                // SetCropRatioNarrow case for case.
                case NGPluginParagraphTileOne.Heights.Height3by1:
                    this.editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    this.editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    this.editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height2by1:
                    this.editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    this.editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
                    this.editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height1by1:
                    this.editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    this.editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    this.editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by2:
                    this.editorTileOne.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    this.editorTileOne.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    this.editorTileOne.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    break;
            }

            // Use same ratios on all tiles
            this.editorTileTwo.CropRatioHalfWidth = this.editorTileOne.CropRatioHalfWidth;
            // These reads of editorTileOne must follow the switch; they give tiles two and three
            // the ratios it just set, so all three tiles crop alike.
            this.editorTileTwo.CropRatioHalfHeight = this.editorTileOne.CropRatioHalfHeight;
            this.editorTileTwo.CropRatioFull = this.editorTileOne.CropRatioFull;

            this.editorTileThree.CropRatioHalfWidth = this.editorTileOne.CropRatioHalfWidth;
            this.editorTileThree.CropRatioHalfHeight = this.editorTileOne.CropRatioHalfHeight;
            this.editorTileThree.CropRatioFull = this.editorTileOne.CropRatioFull;
        }


        /// <summary>
        /// Show advanced settings window when button is clicked
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The settings object is handed to the window together with the literal 3, where the
            // two-tile editor passes 2; no return value is taken here.
            WindowAdvancedSettings.Show(this.Session, this.settings, 3, this);

            // Recomputes crop ratios from settings.TileHeight as it stands after the window call,
            // so if the window changed TileHeight, the picture crop ratios follow it.
            this.SetCropRatio();
        }
    }
}
