/*
 * Moves a split-slider paragraph's data between the paragraph object and this editor's controls.
 * WriteToControls loads the picture set into the bouquet editor and copies the display options
 * into a settings object held in a field. The advanced-settings button lets the WindowConfig
 * dialog edit that object. ReadFromControls later copies the bouquet and the settings back onto
 * the paragraph. Because settings is only assigned in WriteToControls, that method must run before
 * ReadFromControls or the button handler.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSplitSliderNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Keeps the factory so WriteToControls can read its ShowDragSource flag.
        /// </summary>
        public EditorControlDefault(NGSession session, NGPluginParagraphFactorySplitSlider factory) : base()
        {
			InitializeComponent();
            
            Session = session;
            this.factory = factory;
        }

        /// <summary>
        /// Working copy of the non-picture options, shared by WriteToControls, the dialog and
        /// ReadFromControls.
        /// </summary>
        WindowConfig.Settings settings;
        NGPluginParagraphFactorySplitSlider factory;
        
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            // Expects a split-slider paragraph; the property copies below rely on that type.
            NGPluginParagraphSplitSlider pluginParagraph = paragraph as NGPluginParagraphSplitSlider;

            NGBouquet bouquet = editorBouqet.Bouquet;
            pluginParagraph.ItemsSource = bouquet.ItemSource;
            pluginParagraph.SortMode = bouquet.SortMode;
            pluginParagraph.ItemsParentUID = bouquet.ParentUID;
            pluginParagraph.Items = bouquet.ItemsXML;

            pluginParagraph.AutoChange = settings.AutoChange;
            pluginParagraph.BulletStyle = settings.BulletStyle;
            pluginParagraph.MoreStyle = settings.MoreStyle;

            pluginParagraph.ColorBackground = settings.ColorBackground;
			pluginParagraph.ColorForeground = settings.ColorForeground;
			pluginParagraph.CropRatio = settings.CropRatio;
			pluginParagraph.PicturePadding = settings.PicturePadding;

            pluginParagraph.PicturePosition = settings.PicturePosition;
			pluginParagraph.PictureWidth = settings.PictureWidth;
            pluginParagraph.Panorama = settings.Panorama;

            // Joins position and width with one comma, the two-part layout that Preview.Update
            // splits and parses back into enums.
            pluginParagraph.PreviewData = NG.EnumToString(pluginParagraph.PicturePosition) + "," + NG.EnumToString(pluginParagraph.PictureWidth);
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
			NGPluginParagraphSplitSlider pluginParagraph = paragraph as NGPluginParagraphSplitSlider;
            
            NGBouquet bouquet = new NGBouquet();
			bouquet.ItemSource = pluginParagraph.ItemsSource;
            bouquet.SortMode = pluginParagraph.SortMode;
            bouquet.ParentUID = pluginParagraph.ItemsParentUID;
            bouquet.ItemsXML = pluginParagraph.Items;

            editorBouqet.Bouquet = bouquet;
            editorBouqet.ShowDragSource = factory.ShowDragSource;
			// The bouquet editor crops its pictures by the paragraph's ratio, so it is set here as
			// well as in settings.
			editorBouqet.CropRatio = pluginParagraph.CropRatio;

			settings = new WindowConfig.Settings()
			{
				AutoChange = pluginParagraph.AutoChange,
				BulletStyle = pluginParagraph.BulletStyle,
				MoreStyle = pluginParagraph.MoreStyle,

				ColorBackground = pluginParagraph.ColorBackground,
				ColorForeground = pluginParagraph.ColorForeground,
				CropRatio = pluginParagraph.CropRatio,
				PicturePadding = pluginParagraph.PicturePadding,

				PicturePosition = pluginParagraph.PicturePosition,
				PictureWidth = pluginParagraph.PictureWidth,
				Panorama = pluginParagraph.Panorama,
			};
            
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // On confirmation only the crop ratio is applied at once, so picture previews match;
            // the other options reach the paragraph when ReadFromControls runs.
            if (WindowConfig.Show(Session, settings, this))
            {
                editorBouqet.CropRatio = settings.CropRatio;
            }
        }
    }
}
