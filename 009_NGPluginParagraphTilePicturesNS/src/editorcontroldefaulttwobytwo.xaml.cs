/*
 * Edits a two-by-two tile paragraph of four pictures, following the same load and save steps as
 * the four-picture editor but bound to NGPluginParagraphTilePicturesTwoByTwo. WriteToControls puts
 * the four picture UIDs and links into the selectors and copies the eight layout options into a
 * private settings object. ReadFromControls writes the selectors and that object back to the
 * paragraph. The advanced settings button passes the object to WindowAdvancedSettings.Show and
 * then resets the four selectors' crop ratio from its desktop tile ratio. WriteToControls has to
 * be called before the other two, which both read the settings it creates.
 */
namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefaultTwoByTwo.xaml
    /// </summary>
    public partial class EditorControlDefaultTwoByTwo : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Stays null until WriteToControls; carries layout options from load to save and through
        /// the dialog.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefaultTwoByTwo(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            // The paragraph must be an NGPluginParagraphTilePicturesTwoByTwo: each as cast below
            // returns null otherwise, and setting a property on it throws NullReferenceException.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).PictureUIDOne = pictureSelectorOne.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).LinkOne = this.linkSelectorOne.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).PictureUIDTwo = pictureSelectorTwo.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).LinkTwo = this.linkSelectorTwo.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).PictureUIDThree = pictureSelectorThree.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).LinkThree = this.linkSelectorThree.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).PictureUIDFour = pictureSelectorFour.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).LinkFour = this.linkSelectorFour.SelectedLink.Clone();

            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).Panorama = this.settings.Panorama;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileHover = this.settings.TileHover;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileGutter = this.settings.TileGutter;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileRatioDesktop = this.settings.TileRatioDesktop;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileRatioMobile = this.settings.TileRatioMobile;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileRoundedCorners = this.settings.TileRoundedCorners;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).TileShadow = this.settings.TileShadow;
            (paragraph as NGPluginParagraphTilePicturesTwoByTwo).UseLightbox = this.settings.UseLightbox;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // Same type requirement as ReadFromControls; p is null otherwise.
            NGPluginParagraphTilePicturesTwoByTwo p = paragraph as NGPluginParagraphTilePicturesTwoByTwo;

            pictureSelectorOne.PictureUID = p.PictureUIDOne;
            // Links go through Clone here and again when saved, rather than being assigned
            // straight across.
            this.linkSelectorOne.SelectedLink = p.LinkOne.Clone();
            pictureSelectorTwo.PictureUID = p.PictureUIDTwo;
            this.linkSelectorTwo.SelectedLink = p.LinkTwo.Clone();
            pictureSelectorThree.PictureUID = p.PictureUIDThree;
            this.linkSelectorThree.SelectedLink = p.LinkThree.Clone();
            pictureSelectorFour.PictureUID = p.PictureUIDFour;
            this.linkSelectorFour.SelectedLink = p.LinkFour.Clone();

            // Replaced on every load, so unsaved dialog edits to an earlier settings object do not
            // carry over to the paragraph just loaded.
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

            // Only TileRatioDesktop sets the editor's crop shape; TileRatioMobile is only held and
            // saved.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorFour.CropRatio = this.settings.TileRatioDesktop;
        }

        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(this.settings, this);
            // Re-read after the dialog call so that a desktop ratio changed on this shared
            // settings object is applied to all four selectors.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorFour.CropRatio = this.settings.TileRatioDesktop;
        }
    }
}
