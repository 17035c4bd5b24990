/*
 * Edits a two-tile paragraph: WriteToControls loads layout, caption, summary HTML, buttons, link
 * and picture into editorTileOne and editorTileTwo, and ReadFromControls writes them back,
 * mirroring the three-tile editor with one tile fewer. Styling values live in the settings field,
 * including a TileColumnRatio that the three-tile editor lacks. WriteToControls builds this field
 * from the paragraph, the advanced settings window receives it, and ReadFromControls copies it
 * back. SetCropRatio uses TileColumnRatio to choose one of three per-tile routines for each tile,
 * and each routine then chooses crop ratios from TileHeight. WriteToControls must run first, since
 * everything else reads settings.
 */
namespace NGPluginParagraphTileNS {
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EditorControlDefaultTwo.xaml
    /// </summary>
    public partial class EditorControlDefaultTwo : ZalvaRo.NGPluginParagraphEditorControl {

        /// <summary>
        /// Null until WriteToControls assigns a new Settings built from the paragraph;
        /// ReadFromControls, SetCropRatio and the settings button all dereference it.
        /// </summary>
        WindowAdvancedSettings.Settings settings;    // Store settings for this editor, not in actual paragraph

        /// <summary>
        /// Initialize editor control
        /// </summary>
        /// <param name="session">NGSession object</param>
        public EditorControlDefaultTwo(ZalvaRo.NGSession session) {
            // Creates editorTileOne and editorTileTwo from the XAML before any other member uses
            // them.
            InitializeComponent();

            // Stored for the advanced settings window opened in ButtonAdvancedSettings_Click.
            this.Session = session;
        }


        /// <summary>
        /// Read form controls into the NGPluginParagraph object
        /// </summary>
        /// <param name="paragraph">NGPluginParagraph object to update</param>
        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph) {
            // Base fields are written before the tile-specific ones.
            base.ReadFromControls(paragraph);

            // Requires a NGPluginParagraphTileTwo; otherwise the as cast gives null and the next
            // line throws.
            NGPluginParagraphTileTwo p = paragraph as NGPluginParagraphTileTwo;

            // Both tiles use NGPluginParagraphTileOne.Layouts, and the unboxing cast needs the
            // combo box's SelectedValue to be of that type.
            p.LayoutOne = (NGPluginParagraphTileOne.Layouts)this.editorTileOne.comboBoxLayout.SelectedValue;
            p.CaptionOne = this.editorTileOne.textBoxCaption.Text;
            p.SummaryOne = this.editorTileOne.htmlEditorSummary.HTML;
            // Buttons are kept as the string from Items.ToString(); WriteToControls reverses this
            // with ParseString.
            p.ButtonsOne = this.editorTileOne.listBoxButtons.Items.ToString();
            // The paragraph gets the result of Clone, not the selector's own link object.
            p.LinkOne = this.editorTileOne.linkSelector.SelectedLink.Clone();
            p.PictureUIDOne = this.editorTileOne.pictureSelector.PictureUID;

            p.LayoutTwo = (NGPluginParagraphTileOne.Layouts)this.editorTileTwo.comboBoxLayout.SelectedValue;
            p.CaptionTwo = this.editorTileTwo.textBoxCaption.Text;
            p.SummaryTwo = this.editorTileTwo.htmlEditorSummary.HTML;
            p.ButtonsTwo = this.editorTileTwo.listBoxButtons.Items.ToString();
            p.LinkTwo = this.editorTileTwo.linkSelector.SelectedLink.Clone();
            p.PictureUIDTwo = this.editorTileTwo.pictureSelector.PictureUID;

            // Settings
            p.TileBackgroundColor = this.settings.TileBackgroundColor;
            // Styling values are taken from this.settings, not from form controls, so they reflect
            // whatever WriteToControls or the settings window left there.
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
            p.TileGutter = this.settings.TileGutter;
            // TileColumnRatio is the one setting this editor copies that the three-tile editor
            // does not. With no third layout, it also fills the third PreviewData field.
            // PreviewData therefore reads layout one, layout two and the column ratio, each passed
            // through EnumToString and joined by commas.
            p.TileColumnRatio = this.settings.TileColumnRatio;

            // Preview
            p.PreviewData = string.Format("{0},{1},{2}", ZalvaRo.NG.EnumToString(p.LayoutOne), ZalvaRo.NG.EnumToString(p.LayoutTwo), ZalvaRo.NG.EnumToString(p.TileColumnRatio));
        }


        /// <summary>
        /// Write values from NGPluginParagraph to controls
        /// </summary>
        /// <param name="paragraph">NGPluginParagraph object to use as data source</param>
        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
            // Base fields load first, matching ReadFromControls.
            base.WriteToControls(paragraph);

            // A paragraph of another type makes p null here, and the next line throws.
            NGPluginParagraphTileTwo p = paragraph as NGPluginParagraphTileTwo;

            this.editorTileOne.comboBoxLayout.SelectedValue = p.LayoutOne;
            this.editorTileOne.textBoxCaption.Text = p.CaptionOne;
            this.editorTileOne.htmlEditorSummary.HTML = p.SummaryOne;
            // Rebuilds the button list from the string ReadFromControls stored.
            this.editorTileOne.listBoxButtons.Items.ParseString(p.ButtonsOne);
            // The selector gets a clone, mirroring ReadFromControls.
            this.editorTileOne.linkSelector.SelectedLink = p.LinkOne.Clone();
            this.editorTileOne.pictureSelector.PictureUID = p.PictureUIDOne;

            this.editorTileTwo.comboBoxLayout.SelectedValue = p.LayoutTwo;
            this.editorTileTwo.textBoxCaption.Text = p.CaptionTwo;
            this.editorTileTwo.htmlEditorSummary.HTML = p.SummaryTwo;
            this.editorTileTwo.listBoxButtons.Items.ParseString(p.ButtonsTwo);
            this.editorTileTwo.linkSelector.SelectedLink = p.LinkTwo.Clone();
            this.editorTileTwo.pictureSelector.PictureUID = p.PictureUIDTwo;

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
                TileGutter = p.TileGutter,
                TileColumnRatio = p.TileColumnRatio
            };

            // Must follow the settings assignment, because SetCropRatio reads TileColumnRatio and
            // TileHeight from the new object.
            this.SetCropRatio();
        }


        /// <summary>
        /// Set crop ratios based on tile height
        /// </summary>
        private void SetCropRatio() {
            // The column ratio decides which routine each tile gets, and each routine then
            // switches on TileHeight. A TileColumnRatio outside these three cases sets no ratios,
            // leaving both tiles as they were.
            switch(this.settings.TileColumnRatio) {
                case NGPluginParagraphTileTwo.ColumnRatios.Equal:
                    // Equal columns give both tiles the same ratios; for example, Height2by1 gives
                    // Ratio1by2 half width, Ratio2by1 half height and Ratio1by1 full.
                    this.SetCropRatioEqual(this.editorTileOne);
                    this.SetCropRatioEqual(this.editorTileTwo);
                    break;

                case NGPluginParagraphTileTwo.ColumnRatios.LeftWider:
                    // The wider left tile takes the Wide table and the right tile the Narrow one;
                    // RightWider below swaps them.
                    this.SetCropRatioWide(this.editorTileOne);
                    this.SetCropRatioNarrow(this.editorTileTwo);
                    break;

                case NGPluginParagraphTileTwo.ColumnRatios.RightWider:
                    this.SetCropRatioNarrow(this.editorTileOne);
                    this.SetCropRatioWide(this.editorTileTwo);
                    break;
            }
        }


        /// <summary>
        /// Sets the three crop ratios of one tile for equal-width columns from settings.TileHeight;
        /// a height outside the four cases leaves the tile's ratios unchanged.
        /// </summary>
        private void SetCropRatioEqual(EditorTile editor) {
            switch(this.settings.TileHeight) {
                case NGPluginParagraphTileOne.Heights.Height3by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;
                    break;

                case NGPluginParagraphTileOne.Heights.Height2by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height1by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by2:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4;
                    break;
            }
        }


        /// <summary>
        /// Crop ratios for the narrower column of an unequal pair, chosen by settings.TileHeight;
        /// its table matches the three-tile editor's SetCropRatio case for case.
        /// </summary>
        private void SetCropRatioNarrow(EditorTile editor) {
            switch(this.settings.TileHeight) {
                // Example: LeftWider with Height3by1 gives the right tile Ratio1by2, Ratio2by1 and
                // Ratio1by1 here, while the left tile gets Ratio1by1, Ratio3by1 and Ratio2by1 from
                // SetCropRatioWide.
                case NGPluginParagraphTileOne.Heights.Height3by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height2by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height1by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by2:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    break;
            }
        }


        /// <summary>
        /// Crop ratios for the wider column of an unequal pair; like the other two routines, it
        /// assigns nothing when TileHeight matches none of its four cases.
        /// </summary>
        private void SetCropRatioWide(EditorTile editor) {
            switch(this.settings.TileHeight) {
                case NGPluginParagraphTileOne.Heights.Height3by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    break;

                case NGPluginParagraphTileOne.Heights.Height2by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height1by1:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by3;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;
                    break;

                case NGPluginParagraphTileOne.Heights.Height3by2:
                    editor.CropRatioHalfWidth = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by2;
                    editor.CropRatioHalfHeight = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by1;
                    editor.CropRatioFull = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;
                    break;
            }
        }


        /// <summary>
        /// Show advanced settings window when button is clicked
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event arguments</param>
        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Passes the settings object with the literal 2, where the three-tile editor passes 3;
            // no return value is taken.
            WindowAdvancedSettings.Show(this.Session, this.settings, 2, this);

            // Recomputes crop ratios afterwards, so if the window changed TileColumnRatio or
            // TileHeight in the settings object, both tiles' picture crops follow.
            this.SetCropRatio();
        }
    }
}
