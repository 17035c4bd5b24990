/*
 * Edits a three-picture tile paragraph. WriteToControls loads the paragraph's three picture UIDs
 * and links into the selectors and copies its eight layout options into a private settings object;
 * ReadFromControls writes both back. The advanced settings button shows that object in
 * WindowAdvancedSettings and then sets the three selectors' crop ratio from its desktop tile
 * ratio. The settings field is created only by WriteToControls, so that call has to come before
 * saving or opening the dialog.
 */
namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefaultThree.xaml
    /// </summary>
    public partial class EditorControlDefaultThree : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Null until WriteToControls runs; ReadFromControls and the button handler both read it,
        /// so either one called first would throw NullReferenceException.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefaultThree(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            // The as casts below give null for any paragraph that is not an
            // NGPluginParagraphTilePicturesThree, and the property writes would then throw.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTilePicturesThree).PictureUIDOne = pictureSelectorOne.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesThree).LinkOne = this.linkSelectorOne.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesThree).PictureUIDTwo = pictureSelectorTwo.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesThree).LinkTwo = this.linkSelectorTwo.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesThree).PictureUIDThree = pictureSelectorThree.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesThree).LinkThree = this.linkSelectorThree.SelectedLink.Clone();

            (paragraph as NGPluginParagraphTilePicturesThree).Panorama = this.settings.Panorama;
            (paragraph as NGPluginParagraphTilePicturesThree).TileHover = this.settings.TileHover;
            (paragraph as NGPluginParagraphTilePicturesThree).TileGutter = this.settings.TileGutter;
            (paragraph as NGPluginParagraphTilePicturesThree).TileRatioDesktop = this.settings.TileRatioDesktop;
            (paragraph as NGPluginParagraphTilePicturesThree).TileRatioMobile = this.settings.TileRatioMobile;
            (paragraph as NGPluginParagraphTilePicturesThree).TileRoundedCorners = this.settings.TileRoundedCorners;
            (paragraph as NGPluginParagraphTilePicturesThree).TileShadow = this.settings.TileShadow;
            (paragraph as NGPluginParagraphTilePicturesThree).UseLightbox = this.settings.UseLightbox;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // p is null if the paragraph is of any other type, the same rule as in
            // ReadFromControls.
            NGPluginParagraphTilePicturesThree p = paragraph as NGPluginParagraphTilePicturesThree;

            pictureSelectorOne.PictureUID = p.PictureUIDOne;
            this.linkSelectorOne.SelectedLink = p.LinkOne.Clone();
            pictureSelectorTwo.PictureUID = p.PictureUIDTwo;
            this.linkSelectorTwo.SelectedLink = p.LinkTwo.Clone();
            pictureSelectorThree.PictureUID = p.PictureUIDThree;
            this.linkSelectorThree.SelectedLink = p.LinkThree.Clone();

            // Rebuilt on every load, so it always starts from the paragraph's stored values and
            // not from earlier unsaved dialog edits.
            this.settings = new WindowAdvancedSettings.Settings
            {
                Panorama = p.Panorama,
                TileHover = p.TileHover,
                TileGutter = p.TileGutter,
                TileRatioDesktop = p.TileRatioDesktop,
                TileRatioMobile = p.TileRatioMobile,
                TileRoundedCorners = p.TileRoundedCorners,
                TileShadow = p.TileShadow,
                UseLightbox = p.UseLightbox,
            };

            // The selectors crop to the desktop ratio only; the mobile ratio has no effect in this
            // editor beyond being stored.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
        }

        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(this.settings, this);
            // Re-read after the dialog call so that an updated TileRatioDesktop on the shared
            // settings object shows up in the three selectors' cropping.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
        }
    }
}
