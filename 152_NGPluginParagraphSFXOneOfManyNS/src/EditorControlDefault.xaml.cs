/*
 * Binds a one-of-many paragraph to an editor form. WriteToControls copies the paragraph's item
 * selection into the bouquet editor and its layout values into a Settings object, and the settings
 * button edits those values in a modal dialog. ReadFromControls then copies both back into the
 * paragraph. The Settings instance is created in WriteToControls, so for each paragraph that
 * method has to run before ReadFromControls or the settings button is used.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXOneOfManyNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Holds crop, shift, radius and spacing between WriteToControls and ReadFromControls; the
        /// dialog edits this same object in place.
        /// </summary>
        private WindowSettings.Settings settings;
        private NGPluginParagraphFactorySFXOneOfMany factory;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactorySFXOneOfMany factory)
        {
            InitializeComponent();
            this.Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphSFXOneOfMany plain = paragraph as NGPluginParagraphSFXOneOfMany;

            NGBouquet bouquet = editorBouqet.Bouquet;

            plain.ItemsSource = bouquet.ItemSource;
            plain.SortMode = bouquet.SortMode;
            plain.ItemsParentUID = bouquet.ParentUID;
            plain.Items = bouquet.ItemsXML;
            plain.Crop = settings.Crop;
            plain.Spacing = settings.Spacing;
            plain.Shift = settings.Shift;
            plain.Radius = settings.Radius;

            // The drag-source toggle lives on the factory, so its last state carries over to the
            // next editor that factory creates.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphSFXOneOfMany plain = paragraph as NGPluginParagraphSFXOneOfMany;

            NGBouquet b = new NGBouquet();
            b.ItemSource = plain.ItemsSource;
            b.SortMode = plain.SortMode;
            b.ParentUID = plain.ItemsParentUID;
            b.ItemsXML = plain.Items;
            editorBouqet.Bouquet = b;

            editorBouqet.CropRatio = plain.Crop;

            this.settings = new WindowSettings.Settings()
            {
                Crop = plain.Crop,
                Radius = plain.Radius,
                Shift = plain.Shift,
                Spacing = plain.Spacing
            };
            editorBouqet.ShowDragSource = factory.ShowDragSource;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowSettings.Show(settings, this);
            // Runs whatever the dialog returned; on cancel the dialog never writes to settings, so
            // the previous ratio is simply applied again.
            editorBouqet.CropRatio = settings.Crop;
        }
    }
}
