/*
 * Moves a split paragraph's pictures and display settings between the paragraph object and this
 * editor. WriteToControls loads the picture bouquet into the bouquet editor and copies the other
 * values into a Settings object. The advanced dialog edits that same object in place, and
 * ReadFromControls writes the bouquet and the settings back to the paragraph. WriteToControls has
 * to run before ReadFromControls or the advanced button is used, because it is what creates the
 * Settings instance.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXSplitNS {
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault: NGPluginParagraphEditorControl {

        /// <summary>
        /// Holds the display settings between WriteToControls and ReadFromControls; WindowConfig
        /// gets this reference and changes it directly when its dialog is accepted.
        /// </summary>
        WindowConfig.Settings settings;
        
        public EditorControlDefault(NGSession session) {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph) {
            base.ReadFromControls(paragraph);

            NGPluginParagraphSFXSplit plugin = paragraph as NGPluginParagraphSFXSplit;
            NGBouquet bouquet = editorBouqet.Bouquet;
            plugin.ItemsSource = bouquet.ItemSource;
            plugin.SortMode = bouquet.SortMode;
            plugin.ItemsParentUID = bouquet.ParentUID;
            plugin.Items = bouquet.ItemsXML;
            plugin.PicturePosition = settings.PicturePosition;
            plugin.BackgroundColor = settings.BackgroundColor;
            plugin.ForegroundColor = settings.ForegroundColor;
            plugin.FontSize = settings.FontSize;
            plugin.More = settings.More;

            // The preview gets the enum name of the position, for example "Left", and Preview uses
            // it to choose the image column.
            plugin.PreviewData = NG.EnumToString(plugin.PicturePosition);
        }

        public override void WriteToControls(NGPluginParagraph paragraph) {
            base.WriteToControls(paragraph);

            NGPluginParagraphSFXSplit plugin = paragraph as NGPluginParagraphSFXSplit;
            NGBouquet bouquet = new NGBouquet {
                ItemSource = plugin.ItemsSource,
                SortMode = plugin.SortMode,
                ParentUID = plugin.ItemsParentUID,
                ItemsXML = plugin.Items
            };
            editorBouqet.Bouquet = bouquet;
            settings = new WindowConfig.Settings() {
                PicturePosition = plugin.PicturePosition,
                ForegroundColor = plugin.ForegroundColor,
                BackgroundColor = plugin.BackgroundColor,
                FontSize = plugin.FontSize,
                More = plugin.More
            };
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e) {
            // Passing this control lets WindowConfig find the parent window that owns the dialog.
            // The result is ignored because accepted edits are already in settings.
            WindowConfig.Show(Session, settings, this);
        }
    }
}
