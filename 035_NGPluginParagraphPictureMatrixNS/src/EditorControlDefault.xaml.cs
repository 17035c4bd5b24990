/*
 * Edits a picture-matrix paragraph. WriteToControls copies the paragraph's item selection into a
 * new NGBouquet for the editorBouqet control, and its layout values into a LayoutSettings object.
 * ReadFromControls copies both back. The layout dialog opened by advancedSettings_Click edits that
 * same LayoutSettings object in place, so its changes reach the paragraph only at the next
 * ReadFromControls. WriteToControls must run before the other two methods, because it creates
 * layoutSettings.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPictureMatrixNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        private NGPluginParagraphPictureMatrix paragraph = null;
        private NGPluginParagraphFactoryPictureMatrix factory;
        /// <summary>
        /// Created in WriteToControls and shared by reference with WindowEditLayout, which
        /// overwrites its fields when that dialog is accepted.
        /// </summary>
        private WindowEditLayout.LayoutSettings layoutSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryPictureMatrix factory)
        {
            InitializeComponent();

            Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphPictureMatrix ownParagraph = (NGPluginParagraphPictureMatrix)paragraph;
            NGBouquet bouquet = editorBouqet.Bouquet;
            ownParagraph.ItemsSource = bouquet.ItemSource;
            ownParagraph.SortMode = bouquet.SortMode;
            ownParagraph.ItemsParentUID = bouquet.ParentUID;
            ownParagraph.Items = bouquet.ItemsXML;
            ownParagraph.MatrixBorderColor = layoutSettings.BorderColor;
            ownParagraph.BorderWidth = layoutSettings.BorderWidth;
            ownParagraph.ColCount = layoutSettings.ColCount;
            ownParagraph.MaxRowCount = layoutSettings.MaxRowCount;
            ownParagraph.MultiPage = layoutSettings.MultiPage;
            ownParagraph.MultipageColorA = layoutSettings.MultipageColorA;
            ownParagraph.MultipageColorB = layoutSettings.MultipageColorB;

            // Runs after every value it reads (items, source, column and row counts) has been
            // copied, so the preview string matches the new settings.
            ownParagraph.UpdatePreviewData();
            // Stored on the factory, so the drag-source choice carries over to the next editor
            // that factory creates.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphPictureMatrix ownParagraph = (NGPluginParagraphPictureMatrix)paragraph;
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = ownParagraph.ItemsSource;
            bouquet.SortMode = ownParagraph.SortMode;
            bouquet.ParentUID = ownParagraph.ItemsParentUID;
            bouquet.ItemsXML = ownParagraph.Items;

            layoutSettings = new WindowEditLayout.LayoutSettings()
            {
                BorderColor = ownParagraph.MatrixBorderColor,
                BorderWidth = ownParagraph.BorderWidth,
                ColCount = ownParagraph.ColCount,
                MaxRowCount = ownParagraph.MaxRowCount,
                MultiPage = ownParagraph.MultiPage,
                MultipageColorA = ownParagraph.MultipageColorA,
                MultipageColorB = ownParagraph.MultipageColorB
            };
            editorBouqet.ShowDragSource = factory.ShowDragSource;
            this.paragraph = ownParagraph;
            editorBouqet.ColCount = ownParagraph.ColCount;
            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            if (WindowEditLayout.Show(Session, layoutSettings, this))
            {
                // Only the column count goes to the bouquet editor now; the other edited settings
                // stay in layoutSettings until ReadFromControls copies them to the paragraph.
                editorBouqet.ColCount = layoutSettings.ColCount;
            }
        }
    }
}
