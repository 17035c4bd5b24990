/*
 * Edits one echo slider paragraph through a picture-collection editor and a separate settings
 * object. WriteToControls copies the paragraph's item-selection fields into a new NGBouquet for
 * the editorBouqet control, and copies its display options into a fresh WindowSettings.Settings
 * kept in the settings field. ReadFromControls copies both sets back onto the paragraph. The
 * advanced-settings button hands that same settings object to WindowSettings.Show. WriteToControls
 * must therefore run before ReadFromControls or the button, because it is the only code that
 * creates settings. The drag-source toggle is stored on the factory rather than on the paragraph.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphEchoSliderNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {

        private NGPluginParagraphFactoryEchoSlider factory;
        /// <summary>
        /// Assigned only in WriteToControls, then read by ReadFromControls and
        /// advancedSettings_Click; whatever that object holds at read time is what gets copied back
        /// onto the paragraph.
        /// </summary>
        private WindowSettings.Settings settings;
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryEchoSlider factory)
        {
            InitializeComponent();

            Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            // Expects an NGPluginParagraphEchoSlider, because the as cast leaves plugin null for
            // any other paragraph type and the assignments below would then throw.
            NGPluginParagraphEchoSlider plugin = paragraph as NGPluginParagraphEchoSlider;
            plugin.ItemsSource = editorBouqet.Bouquet.ItemSource;
            plugin.SortMode = editorBouqet.Bouquet.SortMode;
            plugin.ItemsParentUID = editorBouqet.Bouquet.ParentUID;
            plugin.Items = editorBouqet.Bouquet.ItemsXML;
            plugin.AutoChange = settings.AutoChange;
            plugin.EchoEffect = settings.EchoEffect;
            plugin.BulletStyle = settings.BulletStyle;
            plugin.CaptionBold = settings.CaptionBold;
            plugin.CaptionColor = settings.CaptionColor;
            plugin.CaptionItalic = settings.CaptionItalic;
            plugin.CaptionLetterSpacing = settings.CaptionLetterSpacing;
            plugin.CaptionSize = settings.CaptionSize;
            plugin.CaptionUppercase = settings.CaptionUppercase;
            plugin.CropRatioDesktop = settings.CropRatioDesktop;
            plugin.CropRatioMobile = settings.CropRatioMobile;
            plugin.NavStyle = settings.NavStyle;
            plugin.Panorama = settings.Panorama;
            plugin.UseLightbox = settings.UseLightbox;
            // Written to the shared factory rather than the paragraph, so the choice carries over
            // to the next editor the same factory creates and is never stored with the paragraph
            // itself.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphEchoSlider plugin = paragraph as NGPluginParagraphEchoSlider;

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = plugin.ItemsSource;
            bouquet.SortMode = plugin.SortMode;
            bouquet.ParentUID = plugin.ItemsParentUID;
            bouquet.ItemsXML = plugin.Items;
            settings = new WindowSettings.Settings
            {
                AutoChange = plugin.AutoChange,
                EchoEffect = plugin.EchoEffect,
                BulletStyle = plugin.BulletStyle,
                CaptionBold = plugin.CaptionBold,
                CaptionColor = plugin.CaptionColor,
                CaptionItalic = plugin.CaptionItalic,
                CaptionLetterSpacing = plugin.CaptionLetterSpacing,
                CaptionSize = plugin.CaptionSize,
                CaptionUppercase = plugin.CaptionUppercase,
                CropRatioDesktop = plugin.CropRatioDesktop,
                CropRatioMobile = plugin.CropRatioMobile,
                NavStyle = plugin.NavStyle,
                Panorama = plugin.Panorama,
                UseLightbox = plugin.UseLightbox
            };
            editorBouqet.ShowDragSource = factory.ShowDragSource;
            // The editor's crop ratio follows only the desktop setting; the mobile ratio travels
            // in settings but is not handed to editorBouqet.
            editorBouqet.CropRatio = settings.CropRatioDesktop;
            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowSettings.Show(Session, settings, this);
        }
    }
}
