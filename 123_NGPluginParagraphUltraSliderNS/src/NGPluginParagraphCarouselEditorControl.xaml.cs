/*
 * Edits an ultra-slider paragraph. WriteToControls loads the paragraph's picture selection into
 * the bouquet editor and copies its display options into a private AdvancedSettings object. The
 * advanced-settings button lets WindowConfig change that object in place, and ReadFromControls
 * writes both the selection and the options back to the paragraph. Option edits therefore reach
 * the paragraph only when ReadFromControls runs. WriteToControls must run first because it creates
 * the settings object that the button and ReadFromControls use. The factory's ShowDragSource flag
 * carries the bouquet editor's drag-source setting from one editor instance to the next.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphUltraSliderNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryUltraSlider factory)
        {
            InitializeComponent();
            this.Session = session;
            this.factory = factory;
        }
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base call runs first. Then the bouquet's four picture fields and the ten option
            // fields are copied onto the paragraph.
            base.ReadFromControls(paragraph);
            NGPluginParagraphUltraSlider paragraphCarousel = paragraph as NGPluginParagraphUltraSlider;
            NGBouquet ngBouquet = this.editorBouqet.Bouquet;
            paragraphCarousel.ItemsSource = ngBouquet.ItemSource;
            paragraphCarousel.SortMode = ngBouquet.SortMode;
            paragraphCarousel.ItemsParentUID = ngBouquet.ParentUID;
            paragraphCarousel.Items = ngBouquet.ItemsXML;
            paragraphCarousel.Darkmode = this.settings.Darkmode;
            paragraphCarousel.Delay = this.settings.Delay;
            paragraphCarousel.ShowCaptions = this.settings.ShowCaptions;
            paragraphCarousel.Zoom = this.settings.Zoom;
            paragraphCarousel.Sticky = this.settings.Sticky;
            paragraphCarousel.LinkIcon = this.settings.LinkIcon;
            paragraphCarousel.CaptionBold = this.settings.CaptionBold;
            paragraphCarousel.CaptionItalic = this.settings.CaptionItalic;
            paragraphCarousel.CaptionUpper = this.settings.CaptionUpper;
            paragraphCarousel.CaptionSpaced = this.settings.CaptionSpaced;
            // Stores the editor's drag-source visibility on the shared factory so the next editor
            // opened starts the same way.
            this.factory.ShowDragSource = this.editorBouqet.ShowDragSource;
        }
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphUltraSlider paragraphCarousel = paragraph as NGPluginParagraphUltraSlider;
            // A new bouquet is filled from the paragraph's four picture fields and handed to the
            // editor below.
            NGBouquet ngBouquet = new NGBouquet();
            ngBouquet.ItemSource = paragraphCarousel.ItemsSource;
            ngBouquet.SortMode = paragraphCarousel.SortMode;
            ngBouquet.ParentUID = paragraphCarousel.ItemsParentUID;
            ngBouquet.ItemsXML = paragraphCarousel.Items;
            // This is a fresh copy rather than the paragraph itself, so dialog changes stay local
            // until ReadFromControls copies them back.
            this.settings = new WindowConfig.AdvancedSettings()
            {
                Darkmode = paragraphCarousel.Darkmode,
                Delay = paragraphCarousel.Delay,
                ShowCaptions = paragraphCarousel.ShowCaptions,
                Zoom = paragraphCarousel.Zoom,
                Sticky = paragraphCarousel.Sticky,
                LinkIcon = paragraphCarousel.LinkIcon,
                CaptionBold = paragraphCarousel.CaptionBold,
                CaptionItalic = paragraphCarousel.CaptionItalic,
                CaptionSpaced = paragraphCarousel.CaptionSpaced,
                CaptionUpper = paragraphCarousel.CaptionUpper
            };
            this.editorBouqet.Bouquet = ngBouquet;
            this.editorBouqet.ShowDragSource = this.factory.ShowDragSource;
        }

        private NGPluginParagraphFactoryUltraSlider factory;

        WindowConfig.AdvancedSettings settings;

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // The result is ignored: OK has already updated settings in place, and a cancelled
            // dialog leaves it unchanged.
            WindowConfig.Show(settings, this);
        }
    }
}
