/*
 * Edits a carousel paragraph by moving its values between the paragraph and two holders: the
 * bouquet editor (editorBouqet) for item selection, and a LayoutSettings object for delay, item
 * count and reflection. WriteToControls fills both holders from a paragraph, and ReadFromControls
 * copies them back. The advanced-settings dialog changes the same LayoutSettings instance in
 * place, so those edits reach the paragraph only on the next ReadFromControls. The drag-source
 * flag lives on the factory, so every editor made by that factory shares it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCarouselNS {
    /// <summary>
    /// Interaction-Logik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl {
        NGPluginParagraphCarousel paragraph;
        NGPluginParagraphFactoryCarousel factory;

        /// <summary>
        /// Created once per editor and handed by reference to WindowConfig, which writes into it
        /// when the dialog is confirmed.
        /// </summary>
        WindowConfig.LayoutSettings layoutSettings;
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryCarousel factory) {
            InitializeComponent();
            Session = session;
            this.factory = factory;
            layoutSettings = new WindowConfig.LayoutSettings();

        }

        public override void ReadFromControls(NGPluginParagraph paragraph) {
            base.ReadFromControls(paragraph);
            // Throws InvalidCastException if the paragraph is not a carousel paragraph.
            var p = (NGPluginParagraphCarousel)paragraph;
            var bouquet = editorBouqet.Bouquet;
            p.ItemsSource = bouquet.ItemSource;
            p.SortMode = bouquet.SortMode;
            p.ItemsParentUID = bouquet.ParentUID;
            p.Items = bouquet.ItemsXML;
            p.Delay = layoutSettings.Delay;
            p.MaxItems = layoutSettings.MaxItems;
            p.Reflection = layoutSettings.Reflection;
            // Written back to the factory, so the next editor it creates starts with this choice.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph) {
            base.WriteToControls(paragraph);

            var p = (NGPluginParagraphCarousel)paragraph;
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = p.ItemsSource;
            bouquet.SortMode = p.SortMode;
            bouquet.ParentUID = p.ItemsParentUID;
            bouquet.ItemsXML = p.Items;
            layoutSettings.Delay = p.Delay;
            layoutSettings.MaxItems = p.MaxItems;
            layoutSettings.Reflection = p.Reflection;
            editorBouqet.ShowDragSource = factory.ShowDragSource;

            this.paragraph = p;

            // The bouquet is assigned only after all its fields are filled, so the editor receives
            // it complete.
            editorBouqet.Bouquet = bouquet;
        }


        /// <summary>
        /// The dialog changes layoutSettings only when closed with OK; Cancel leaves the current
        /// values untouched.
        /// </summary>
        private void advancedSettings_Click(object sender, RoutedEventArgs e) {
            WindowConfig.Show(Session, layoutSettings, this);

        }
    }
}
