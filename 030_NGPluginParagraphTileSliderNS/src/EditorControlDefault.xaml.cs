/*
 * Lets the user edit a tile slider paragraph by splitting its values between the bouquet editor
 * (picture source, sort mode, parent UID and item XML) and a settings object that holds the layout
 * options. WriteToControls builds a new bouquet and a new settings object from the paragraph.
 * ReadFromControls copies both back onto the paragraph. Because the settings object is created
 * only in WriteToControls, that method must run before ReadFromControls or the advanced-settings
 * button is used. The drag-source flag is kept on the factory, so it carries over to later editors
 * the factory creates.
 */
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileSliderNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        private NGPluginParagraphFactoryTileSlider factory;

        /// <summary>
        /// Holds the layout options between WriteToControls and ReadFromControls. The
        /// advanced-settings dialog is given this same object, and its values are read back after
        /// the dialog returns.
        /// </summary>
        private WindowSettings.Settings settings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTileSlider factory)
        {
            InitializeComponent();
            base.Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The paragraph must be a tile slider paragraph. Any other type gives null here, and
            // the assignments below then throw.
            NGPluginParagraphTileSlider nGPluginParagraphTileSlider = paragraph as NGPluginParagraphTileSlider;
            NGBouquet bouquet = editorBouqet.Bouquet;
            nGPluginParagraphTileSlider.ItemsSource = bouquet.ItemSource;
            nGPluginParagraphTileSlider.SortMode = bouquet.SortMode;
            nGPluginParagraphTileSlider.ItemsParentUID = bouquet.ParentUID;
            nGPluginParagraphTileSlider.Items = bouquet.ItemsXML;
            // The layout options are read from the settings object, not from controls on this
            // form.
            nGPluginParagraphTileSlider.CropRatioDesktop = settings.CropRatioDesktop;
            nGPluginParagraphTileSlider.CropRatioMobile = settings.CropRatioMobile;
            nGPluginParagraphTileSlider.Panorama = settings.Panorama;
            nGPluginParagraphTileSlider.NavStyle = settings.NavStyle;
            nGPluginParagraphTileSlider.BulletStyle = settings.BulletStyle;
            nGPluginParagraphTileSlider.TileRoundedCorners = settings.TileRoundedCorners;
            nGPluginParagraphTileSlider.TileGutter = settings.TileGutter;
            nGPluginParagraphTileSlider.TileShadow = settings.TileShadow;
            nGPluginParagraphTileSlider.UseLightbox = settings.UseLightbox;
            nGPluginParagraphTileSlider.TouchGestures = settings.TouchGestures;
            // Saved on the shared factory so the next editor starts with the same drag-source
            // visibility.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTileSlider nGPluginParagraphTileSlider = paragraph as NGPluginParagraphTileSlider;
            NGBouquet nGBouquet = new NGBouquet();
            nGBouquet.ItemSource = nGPluginParagraphTileSlider.ItemsSource;
            nGBouquet.SortMode = nGPluginParagraphTileSlider.SortMode;
            nGBouquet.ParentUID = nGPluginParagraphTileSlider.ItemsParentUID;
            nGBouquet.ItemsXML = nGPluginParagraphTileSlider.Items;
            settings = new WindowSettings.Settings
            {
                CropRatioDesktop = nGPluginParagraphTileSlider.CropRatioDesktop,
                CropRatioMobile = nGPluginParagraphTileSlider.CropRatioMobile,
                Panorama = nGPluginParagraphTileSlider.Panorama,
                NavStyle = nGPluginParagraphTileSlider.NavStyle,
                BulletStyle = nGPluginParagraphTileSlider.BulletStyle,
                TileRoundedCorners = nGPluginParagraphTileSlider.TileRoundedCorners,
                TileGutter = nGPluginParagraphTileSlider.TileGutter,
                TileShadow = nGPluginParagraphTileSlider.TileShadow,
                TouchGestures = nGPluginParagraphTileSlider.TouchGestures,
                UseLightbox = nGPluginParagraphTileSlider.UseLightbox
            };
            editorBouqet.ShowDragSource = factory.ShowDragSource;
            editorBouqet.Bouquet = nGBouquet;
            // The bouquet editor is given only the desktop crop ratio. The mobile ratio has no
            // effect on it.
            editorBouqet.CropRatio = settings.CropRatioDesktop;
        }

        private void advancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowSettings.Show(settings, this);
            // Re-applied after the dialog so that a changed desktop ratio reaches the bouquet
            // editor straight away.
            editorBouqet.CropRatio = settings.CropRatioDesktop;
        }
    }
}
