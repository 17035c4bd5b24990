/*
 * Moves a floating-pictures paragraph's settings between the paragraph and the editor. The picture
 * selection goes through the bouquet editor, and the layout values go through a LayoutSettings
 * object that the advanced-settings dialog edits. WriteToControls fills both and ReadFromControls
 * copies them back, so WriteToControls must run before ReadFromControls or the Click handler,
 * since both use layoutSettings. The drag-source toggle is kept on the factory rather than on the
 * paragraph.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFloatingPicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Reference to the plugin factory
        /// </summary>
        NGPluginParagraphFactoryFloatingPictures factory;

        /// <summary>
        /// Created in WriteToControls and passed by reference to WindowConfig, whose OK button
        /// writes the edited values into this same object; ReadFromControls then copies them into
        /// the paragraph.
        /// </summary>
        private WindowConfig.LayoutSettings layoutSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryFloatingPictures factory)
        {
            this.InitializeComponent();
            this.Session = session;
            this.factory = factory;
        }
        
        /// <summary>
        /// Read data from controls into paragraph
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The as-cast gives null for any other paragraph type, so callers must pass a
            // NGPluginParagraphFloatingPictures.
            NGPluginParagraphFloatingPictures floatingpictures = paragraph as NGPluginParagraphFloatingPictures;
                      
            NGBouquet bouquet = this.editorBouqet.Bouquet;
            floatingpictures.ItemsSource = bouquet.ItemSource;
            floatingpictures.SortMode = bouquet.SortMode;
            floatingpictures.ItemsParentUID = bouquet.ParentUID;
            floatingpictures.Items = bouquet.ItemsXML;
            
            floatingpictures.TextOverlay = layoutSettings.TextOverlay;
            floatingpictures.TextColor = layoutSettings.TextColor;
            floatingpictures.TextSize = layoutSettings.TextSize;
            floatingpictures.Delay = layoutSettings.Delay;
            floatingpictures.Crop = layoutSettings.Crop;
            floatingpictures.Panorama = layoutSettings.Panorama;
            floatingpictures.TextBold = layoutSettings.TextBold;
            floatingpictures.TextItalic = layoutSettings.TextItalic;
            floatingpictures.ZoomDepht = layoutSettings.ZoomDepth;                        
            
            // Stored on the factory, so the next editor it creates starts with the same setting,
            // because WriteToControls reads it back from there.
            this.factory.ShowDragSource = this.editorBouqet.ShowDragSource;
        }

        /// <summary>
        /// Write data from paragraph in to the controls
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphFloatingPictures floatingpictures = paragraph as NGPluginParagraphFloatingPictures;

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = floatingpictures.ItemsSource;
            bouquet.SortMode = floatingpictures.SortMode;
            bouquet.ParentUID = floatingpictures.ItemsParentUID;
            bouquet.ItemsXML = floatingpictures.Items;          
            
            //textbox
            this.editorBouqet.ShowDragSource = this.factory.ShowDragSource;
            // A fresh object on each write, so dialog edits not yet read back are dropped when the
            // editor is refilled.
            this.layoutSettings = new WindowConfig.LayoutSettings()
            {
                TextOverlay = floatingpictures.TextOverlay,
                TextColor = floatingpictures.TextColor,
                TextSize = floatingpictures.TextSize,
                Delay = floatingpictures.Delay,
                Crop=floatingpictures.Crop,
                Panorama=floatingpictures.Panorama,
                TextBold=floatingpictures.TextBold,
                TextItalic=floatingpictures.TextItalic,
                ZoomDepth=floatingpictures.ZoomDepht
            };                    

            this.editorBouqet.Bouquet = bouquet;
        }

        /// <summary>
        /// Open the layout settings dialog
        /// </summary>
        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves layoutSettings untouched; only OK copies the dialog controls into it,
            // and the paragraph sees those values at the next ReadFromControls.
            WindowConfig.Show(this.Session, layoutSettings, this);
        }
    }
}
