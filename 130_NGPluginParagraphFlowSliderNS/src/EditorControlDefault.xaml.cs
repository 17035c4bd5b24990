/*
 * Moves a flow slider paragraph's data between the paragraph object and this editor. The picture
 * bouquet fields go through the editorBouqet control, and the layout fields go through a private
 * LayoutSettings object that the WindowConfig dialog edits in place. WriteToControls must run
 * before ReadFromControls or the advanced-settings button, because it is the only place
 * layoutSettings is created; until then the field is null.
 */
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlowSliderNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Owning factory; it holds ShowDragSource, so the editor's drag-source choice outlives a
        /// single editor instance.
        /// </summary>
        private NGPluginParagraphFactoryFlowSlider factory;

        /// <summary>
        /// The WindowConfig dialog receives this same object and writes the user's changes straight
        /// into it.
        /// </summary>
        private WindowConfig.LayoutSettings layoutSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryFlowSlider factory)
        {
            InitializeComponent();
            this.Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The cast yields null for any other paragraph type, and the next assignment would
            // then throw, so callers must pass an NGPluginParagraphFlowSlider.
            NGPluginParagraphFlowSlider paraFlowSlider = paragraph as NGPluginParagraphFlowSlider;
            NGBouquet bouquet = editorBouqet.Bouquet;
            paraFlowSlider.ItemsSource = bouquet.ItemSource;
            paraFlowSlider.SortMode = bouquet.SortMode;
            paraFlowSlider.ItemsParentUID = bouquet.ParentUID;
            paraFlowSlider.Items = bouquet.ItemsXML;

            // These values may include dialog edits made since WriteToControls, because the dialog
            // changes layoutSettings directly.
            paraFlowSlider.ColorFrame = layoutSettings.ColorFrame;
            paraFlowSlider.Crop = layoutSettings.Crop;
            paraFlowSlider.Panorama = layoutSettings.Panorama;
            paraFlowSlider.ShowNav = layoutSettings.ShowNav;
            paraFlowSlider.ShowBullets = layoutSettings.ShowBullets;
            paraFlowSlider.DarkMode = layoutSettings.DarkMode;
            paraFlowSlider.SizeToScreen = layoutSettings.SizeToScreen;
            paraFlowSlider.Delay = layoutSettings.Delay;
            paraFlowSlider.HeightPercent = layoutSettings.HeightPercent;
            paraFlowSlider.NavStyle = layoutSettings.NavStyle;
            paraFlowSlider.ShowCaptions = layoutSettings.ShowCaptions;

            // Stored on the shared factory rather than on the paragraph, so the next editor this
            // factory creates starts with the same choice.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphFlowSlider paraFlowSlider = paragraph as NGPluginParagraphFlowSlider;
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = paraFlowSlider.ItemsSource;
            bouquet.SortMode = paraFlowSlider.SortMode;
            bouquet.ParentUID = paraFlowSlider.ItemsParentUID;
            bouquet.ItemsXML = paraFlowSlider.Items;

            editorBouqet.ShowDragSource = factory.ShowDragSource;

            // A new object is built on every load, so dialog edits that were never read back into
            // the paragraph are discarded.
            layoutSettings = new WindowConfig.LayoutSettings()
            {
                ColorFrame = paraFlowSlider.ColorFrame,
                Crop = paraFlowSlider.Crop,
                Panorama = paraFlowSlider.Panorama,
                ShowNav = paraFlowSlider.ShowNav,
                ShowBullets = paraFlowSlider.ShowBullets,
                DarkMode = paraFlowSlider.DarkMode,
                SizeToScreen = paraFlowSlider.SizeToScreen,
                Delay = paraFlowSlider.Delay,
                ShowCaptions = paraFlowSlider.ShowCaptions,
                NavStyle = paraFlowSlider.NavStyle,
                HeightPercent = paraFlowSlider.HeightPercent
            };

            // With SizeToScreen on, the bouquet editor offers every crop ratio; otherwise it is
            // fixed to the stored Crop, for example Ratio4by3 for a new paragraph.
            SetCrop();
            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Show returns true only after OK, and by then the dialog has already written into
            // layoutSettings, so only the crop display needs refreshing; after a cancel nothing
            // has changed.
            if (WindowConfig.Show(Session, layoutSettings, this))
            {
                SetCrop();
            }
        }

        private void SetCrop()
        {
            // CropRatio is left as it was when all ratios are shown; it is set only in the
            // fixed-ratio case.
            if (layoutSettings.SizeToScreen)
            {
                editorBouqet.CropShowAllRatios = true;
            }
            else
            {
                editorBouqet.CropShowAllRatios = false;
                editorBouqet.CropRatio = layoutSettings.Crop;
            }
        }
    }
}
