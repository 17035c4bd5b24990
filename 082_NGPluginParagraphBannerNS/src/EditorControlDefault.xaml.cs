/*
 * Moves banner settings between an NGPluginParagraphBanner and this editor. WriteToControls splits
 * the paragraph into a freshly built NGBouquet, which goes to the bouquet editor, and into the
 * layoutSettings object. The advanced settings dialog edits layoutSettings directly.
 * ReadFromControls later copies the bouquet editor's bouquet and layoutSettings back into a
 * paragraph. The drag-source visibility flag is kept on the factory rather than on the editor.
 */
using System.Windows;

using ZalvaRo;

namespace NGPluginParagraphBannerNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        private NGPluginParagraphBanner paragraph;
        private NGPluginParagraphFactoryBanner factory;
        /// <summary>
        /// Created once per editor and holds the layout values from WriteToControls, through any
        /// dialog edits, until ReadFromControls copies them out.
        /// </summary>
        private WindowConfig.LayoutSettings layoutSettings;


        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryBanner factory)
        {
            InitializeComponent();
            Session = session;
            this.factory = factory;
            layoutSettings = new WindowConfig.LayoutSettings();
        }

        /// <summary>
        /// ReadFromControl() has to “fill” the given paragraph (argument paragraph) with the data in the EditorControl’s controls.
        /// </summary>
        /// <param name="paragraph">The paragraph instance which needs to be filled.</param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            // A direct cast, so passing any other paragraph type throws InvalidCastException.
            NGPluginParagraphBanner target = (NGPluginParagraphBanner)paragraph;

            // Item source, sort, parent and items come from the bouquet editor's current bouquet.
            // Crop, gutter, delay, count, fade, orientation, shuffle and preview come from
            // layoutSettings.
            NGBouquet bouquet = editorBouqet.Bouquet;

            target.ItemsSource = bouquet.ItemSource;
            target.SortMode = bouquet.SortMode;
            target.ItemsParentUID = bouquet.ParentUID;
            target.Items = bouquet.ItemsXML;
            target.CropRatio = layoutSettings.CropRatio;
            target.Gutter = layoutSettings.Gutter;
            target.Delay = layoutSettings.Delay;
            target.ItemCount = layoutSettings.ItemCount;
            target.FadeMode = layoutSettings.FadeMode;
            target.Orientation = layoutSettings.Orientation;
            target.Shuffle = layoutSettings.Shuffle;
            target.PreviewData = layoutSettings.PreviewData;
            
            // Stored on the shared factory, so the next editor it creates starts with the same
            // setting.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        /// <summary>
        /// WriteToControls() has to “fill” the controls of the EditorControl with data from the given paragraph.
        /// </summary>
        /// <param name="paragraph">The paragraph instance which provides the necessary data for the controls.</param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphBanner target = (NGPluginParagraphBanner)paragraph;

            // A new bouquet on every call, so no item list carries over from a previously shown
            // paragraph.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = target.ItemsSource;
            bouquet.SortMode = target.SortMode;
            bouquet.ParentUID = target.ItemsParentUID;
            bouquet.ItemsXML = target.Items;
            layoutSettings.CropRatio = target.CropRatio;
            layoutSettings.Gutter = target.Gutter;
            layoutSettings.Delay = target.Delay;
            layoutSettings.ItemCount = target.ItemCount;
            layoutSettings.FadeMode = target.FadeMode;
            layoutSettings.Orientation = target.Orientation;
            layoutSettings.Shuffle = target.Shuffle;

            // The bouquet editor is given the paragraph's crop ratio before it receives the
            // bouquet.
            editorBouqet.CropRatio = layoutSettings.CropRatio;
            editorBouqet.ShowDragSource = factory.ShowDragSource;
            this.paragraph = target;
            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Only a true result pushes the new crop ratio to the bouquet editor. The other layout
            // values reach the paragraph later, when ReadFromControls copies layoutSettings.
            if (WindowConfig.Show(Session, layoutSettings, this))
            {
                editorBouqet.CropRatio = layoutSettings.CropRatio;
            }
        }
    }
}
