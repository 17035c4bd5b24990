/*
 * Edits a two-picture tile paragraph. WriteToControls fills two picture selectors and two link
 * selectors from the paragraph and copies its layout options into a settings object kept in a
 * field; ReadFromControls copies selectors and settings back. The advanced settings button opens
 * WindowAdvancedSettings on that object, then reapplies the desktop tile ratio as the crop ratio
 * of both selectors. WriteToControls must run first, since only it creates the settings object.
 */
namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefaultTwo.xaml
    /// </summary>
    public partial class EditorControlDefaultTwo : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Null until WriteToControls assigns it; shared by ReadFromControls and the button
        /// handler.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefaultTwo(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            // Requires an NGPluginParagraphTilePicturesTwo: each as cast below yields null for
            // other types and the property write then throws NullReferenceException.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTilePicturesTwo).PictureUIDOne = pictureSelectorOne.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwo).LinkOne = this.linkSelectorOne.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesTwo).PictureUIDTwo = pictureSelectorTwo.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwo).LinkTwo = this.linkSelectorTwo.SelectedLink.Clone();

            (paragraph as NGPluginParagraphTilePicturesTwo).Panorama = this.settings.Panorama;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileHover = this.settings.TileHover;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileGutter = this.settings.TileGutter;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileRatioDesktop = this.settings.TileRatioDesktop;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileRatioMobile = this.settings.TileRatioMobile;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileRoundedCorners = this.settings.TileRoundedCorners;
            (paragraph as NGPluginParagraphTilePicturesTwo).TileShadow = this.settings.TileShadow;
            (paragraph as NGPluginParagraphTilePicturesTwo).UseLightbox = this.settings.UseLightbox;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // Null for any other paragraph type, as in ReadFromControls.
            NGPluginParagraphTilePicturesTwo p = paragraph as NGPluginParagraphTilePicturesTwo;

            pictureSelectorOne.PictureUID = p.PictureUIDOne;
            this.linkSelectorOne.SelectedLink = p.LinkOne.Clone();
            pictureSelectorTwo.PictureUID = p.PictureUIDTwo;
            this.linkSelectorTwo.SelectedLink = p.LinkTwo.Clone();

            // A new object each load discards dialog edits that were never read back into a
            // paragraph.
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

            // Cropping follows the desktop ratio only; TileRatioMobile is merely stored.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
        }
        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(this.settings, this);
            // Read after Show returns so that a TileRatioDesktop changed on this same object is
            // applied to both selectors.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
        }
    }
}
