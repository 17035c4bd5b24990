/*
 * Edits a four-picture tile paragraph. WriteToControls copies its four picture UIDs and links into
 * the matching selectors, and gathers its eight layout options into a private settings object.
 * ReadFromControls copies all of these back into the paragraph. The advanced settings button hands
 * the settings object to WindowAdvancedSettings.Show and then reapplies its desktop tile ratio as
 * every selector's crop ratio. WriteToControls must run before ReadFromControls or the button,
 * because both read the settings field it creates.
 */
namespace NGPluginParagraphTilePicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefaultFour.xaml
    /// </summary>
    public partial class EditorControlDefaultFour : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Null until WriteToControls runs. Holds the layout options between loading and saving, so
        /// dialog edits reach the paragraph only when ReadFromControls copies them out.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefaultFour(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            // Every cast below uses as, so a paragraph of another type yields null and the first
            // property write throws NullReferenceException; the caller must pass an
            // NGPluginParagraphTilePicturesFour.
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTilePicturesFour).PictureUIDOne = pictureSelectorOne.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesFour).LinkOne = this.linkSelectorOne.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesFour).PictureUIDTwo = pictureSelectorTwo.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesFour).LinkTwo = this.linkSelectorTwo.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesFour).PictureUIDThree = pictureSelectorThree.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesFour).LinkThree = this.linkSelectorThree.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTilePicturesFour).PictureUIDFour = pictureSelectorFour.PictureUID;
            (paragraph as NGPluginParagraphTilePicturesFour).LinkFour = this.linkSelectorFour.SelectedLink.Clone();

            (paragraph as NGPluginParagraphTilePicturesFour).Panorama = this.settings.Panorama;
            (paragraph as NGPluginParagraphTilePicturesFour).TileHover = this.settings.TileHover;
            (paragraph as NGPluginParagraphTilePicturesFour).TileGutter = this.settings.TileGutter;
            (paragraph as NGPluginParagraphTilePicturesFour).TileRatioDesktop = this.settings.TileRatioDesktop;
            (paragraph as NGPluginParagraphTilePicturesFour).TileRatioMobile = this.settings.TileRatioMobile;
            (paragraph as NGPluginParagraphTilePicturesFour).TileRoundedCorners = this.settings.TileRoundedCorners;
            (paragraph as NGPluginParagraphTilePicturesFour).TileShadow = this.settings.TileShadow;
            (paragraph as NGPluginParagraphTilePicturesFour).UseLightbox = this.settings.UseLightbox;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // Same precondition as ReadFromControls: p is null for any other paragraph type.
            NGPluginParagraphTilePicturesFour p = paragraph as NGPluginParagraphTilePicturesFour;

            pictureSelectorOne.PictureUID = p.PictureUIDOne;
            // Each link passes through Clone on the way into the selector here and on the way back
            // out in ReadFromControls, rather than being assigned across directly.
            this.linkSelectorOne.SelectedLink = p.LinkOne.Clone();
            pictureSelectorTwo.PictureUID = p.PictureUIDTwo;
            this.linkSelectorTwo.SelectedLink = p.LinkTwo.Clone();
            pictureSelectorThree.PictureUID = p.PictureUIDThree;
            this.linkSelectorThree.SelectedLink = p.LinkThree.Clone();
            pictureSelectorFour.PictureUID = p.PictureUIDFour;
            this.linkSelectorFour.SelectedLink = p.LinkFour.Clone();

            // A fresh settings object replaces any earlier one, so dialog edits not yet saved by
            // ReadFromControls are dropped when a paragraph is reloaded.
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

            // Only the desktop ratio drives cropping in the editor; TileRatioMobile is just
            // carried in settings and written back.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorFour.CropRatio = this.settings.TileRatioDesktop;
        }
        private void ButtonAdvancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(this.settings, this);
            // The ratio is read again after Show returns, so a change the dialog makes to this
            // same settings object's TileRatioDesktop reaches all four selectors at once.
            pictureSelectorOne.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorTwo.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorThree.CropRatio = this.settings.TileRatioDesktop;
            pictureSelectorFour.CropRatio = this.settings.TileRatioDesktop;
        }
    }
}
