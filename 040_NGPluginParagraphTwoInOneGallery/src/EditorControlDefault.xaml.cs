/*
 * Edits one gallery paragraph through a bouquet editor, three color selectors and a column slider.
 * WriteToControls copies the paragraph's item source, sort mode, parent UID and item XML into a
 * new NGBouquet, and its colors and column count into the controls. ReadFromControls copies the
 * same values back the other way. The drag-source flag is kept on the factory rather than on the
 * paragraph, so every editor made by that factory shares it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Controls.Primitives;


namespace NGPluginParagraphTwoInOneGalleryNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Holds the paragraph most recently passed to WriteToControls.
        /// </summary>
        NGPluginParagraphTwoInOneGallery paragraph;
        /// <summary>
        /// The factory that created this editor; both copy methods read or write its ShowDragSource
        /// flag.
        /// </summary>
        NGPluginParagraphFactoryTwoInOneGallery factory;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTwoInOneGallery factory)
        {
            this.InitializeComponent();

            this.Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTwoInOneGallery currentParagraph = paragraph as NGPluginParagraphTwoInOneGallery;

            // The bouquet holds the user's edits, and its four fields map one to one onto the
            // paragraph fields that WriteToControls loaded.
            NGBouquet bouquet = this.editorBouqet.Bouquet;
            currentParagraph.ItemsSource = bouquet.ItemSource;
            currentParagraph.SortMode = bouquet.SortMode;
            currentParagraph.ItemsParentUID = bouquet.ParentUID;
            currentParagraph.Items = bouquet.ItemsXML;

            this.factory.ShowDragSource = this.editorBouqet.ShowDragSource;

            currentParagraph.ColorControls = this.colorSelectorControls.SelectedColor;
            currentParagraph.ColorBorder = this.colorSelectorBorder.SelectedColor;
            currentParagraph.ColorBackground = this.colorSelectorBackground.SelectedColor;
            // The slider value is a double, and the cast truncates it, so 5.9 becomes 5 columns.
            currentParagraph.Columns = (int)this.sliderColumns.Value;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTwoInOneGallery currentParagraph = paragraph as NGPluginParagraphTwoInOneGallery;

            // A fresh bouquet is built on every call, so the editor never shares an instance with
            // an earlier paragraph.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = currentParagraph.ItemsSource;
            bouquet.SortMode = currentParagraph.SortMode;
            bouquet.ParentUID = currentParagraph.ItemsParentUID;
            bouquet.ItemsXML = currentParagraph.Items;

            this.editorBouqet.ShowDragSource = this.factory.ShowDragSource;

            this.paragraph = currentParagraph;
            this.editorBouqet.Bouquet = bouquet;

            this.colorSelectorControls.SelectedColor = currentParagraph.ColorControls;
            this.colorSelectorBorder.SelectedColor = currentParagraph.ColorBorder;
            this.colorSelectorBackground.SelectedColor = currentParagraph.ColorBackground;
            this.sliderColumns.Value = currentParagraph.Columns;
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language editor on the same path that the factory reports as
            // LanguageResourceDictionaryURL.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphtwoinonegallery/language/langtwoinonegallery.xml", this);
        }
    }
}
