/*
 * Lets a user edit a slider paragraph. WriteToControls copies the paragraph's item selection into
 * a bouquet editor and its layout values into a private LayoutSettings object. The
 * advanced-settings button opens WindowConfig on that same object. ReadFromControls copies both
 * back into the paragraph. The drag-source visibility is kept on the factory rather than the
 * paragraph.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;

namespace NGPluginParagraphProSliderNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        // Private Attributes
        private NGPluginParagraphFactoryProSlider factory;
        /// <summary>
        /// Created only in WriteToControls, then edited in place by WindowConfig, so
        /// WriteToControls must run before ReadFromControls or the advanced-settings click use it.
        /// </summary>
        private WindowConfig.LayoutSettings settings;

        public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphFactoryProSlider factory)
        {
            InitializeComponent();

            this.Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            var par = paragraph as NGPluginParagraphProSlider;

            var bouquet = editorBouqet.Bouquet;
            par.ItemsSource = bouquet.ItemSource;
            par.SortMode = bouquet.SortMode;
            par.ItemsParentUID = bouquet.ParentUID;
            par.Items = bouquet.ItemsXML;

            par.Crop = settings.Crop;
            par.NavStyle = settings.NavStyle;
            par.BulletStyle = settings.BulletStyle;
            par.NavColor = settings.NavColor;
            par.BulletColor = settings.BulletColor;
            par.More = settings.More;
            par.Touch = settings.Touch;

            // Kept on the shared factory, so the next editor it creates starts with the same
            // drag-source visibility (see WriteToControls).
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            var par = paragraph as NGPluginParagraphProSlider;

            var bouquet = new NGBouquet();
            bouquet.ItemSource = par.ItemsSource;
            bouquet.SortMode = par.SortMode;
            bouquet.ParentUID = par.ItemsParentUID;
            bouquet.ItemsXML = par.Items;

            settings = new WindowConfig.LayoutSettings()
              {
                  BulletStyle = par.BulletStyle,
                  NavStyle = par.NavStyle,
                  Crop = par.Crop,
                  NavColor = par.NavColor,
                  BulletColor = par.BulletColor,
                  More = par.More,
                  Touch = par.Touch
              };

            editorBouqet.Bouquet = bouquet;

            editorBouqet.ShowDragSource = factory.ShowDragSource;
            // Keeps the bouquet editor's crop preview in step with the layout crop ratio.
            editorBouqet.CropRatio = settings.Crop;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // The dialog writes into this same settings instance only on OK, and its return value
            // is ignored. Re-reading Crop afterwards covers both outcomes, because a cancelled
            // dialog leaves the value unchanged.
            WindowConfig.Show(Session, settings);
            editorBouqet.CropRatio = settings.Crop;
        }
    }
}
