/*
 * Edits one zoom paragraph. WriteToControls copies a paragraph into two picture selectors, an HTML
 * text editor and the private layoutSettings object, and ReadFromControls copies them back. The
 * zoom mode decides which controls carry content and where they sit: SetZoomMode lays them out and
 * SetCropRatio passes the crop ratio to both selectors. The radio buttons and the config dialog
 * change layoutSettings and re-run those methods, so layoutSettings is the state shared by
 * loading, editing and saving. WriteToControls is expected to fill it before any other method
 * reads it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphZoomNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        #region Variables

        /// <summary>
        /// Working copy of the layout values. WriteToControls creates it, the radio buttons and the
        /// config dialog change it, and ReadFromControls writes it back into the paragraph.
        /// </summary>
        private WindowConfig.LayoutSettings layoutSettings;
        #endregion


        #region Constructor

        /// <summary>
        /// The session is kept so that buttonConfig_Click can hand it to the config dialog.
        /// </summary>
        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            Session = session;
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Saves the editor state into the paragraph, which is expected to be an
        /// NGPluginParagraphZoom. Content is taken by the current mode. The single-picture modes
        /// keep the first picture and the HTML text and clear the second picture. Any other mode
        /// keeps both pictures and clears the text, so content the current mode doesn't use is not
        /// saved.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphZoom zoomparagraph = paragraph as NGPluginParagraphZoom;

            switch (layoutSettings.ZoomMode)
            {
                case NGPluginParagraphZoom.ZoomModes.PictureLeft:
                    zoomparagraph.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureLeft;
                    zoomparagraph.Picture1Uid = pictureSelector1.PictureUID;
                    zoomparagraph.Picture2Uid =  "";
                    zoomparagraph.Text = htmlEditorText.HTML;
                    break;
                case NGPluginParagraphZoom.ZoomModes.PictureRight:
                    zoomparagraph.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureRight;
                    zoomparagraph.Picture1Uid = pictureSelector1.PictureUID;
                    zoomparagraph.Picture2Uid = "";
                    zoomparagraph.Text = htmlEditorText.HTML;
                    break;
                // Any mode other than the two single-picture modes is saved as TwoPictures.
                default:
                    zoomparagraph.ZoomMode = NGPluginParagraphZoom.ZoomModes.TwoPictures;
                    zoomparagraph.Picture1Uid = pictureSelector1.PictureUID;
                    zoomparagraph.Picture2Uid = pictureSelector2.PictureUID;
                    zoomparagraph.Text = "";
                    break;
            }

            // Layout values come from layoutSettings rather than from the controls, because the
            // radio buttons and the config dialog edit that object.
            zoomparagraph.ZoomMode = layoutSettings.ZoomMode;
            zoomparagraph.CropRatio = layoutSettings.CropRatio;
            zoomparagraph.ZoomFactorLeft = layoutSettings.ZoomFactorLeft;
            zoomparagraph.ZoomFactorRight = layoutSettings.ZoomFactorRight;
            zoomparagraph.TextAlignment = layoutSettings.TextAlignment;
            zoomparagraph.TextPadding = layoutSettings.TextPadding;
            zoomparagraph.ColorBackground = layoutSettings.ColorBackground;
            zoomparagraph.ColorForeground = layoutSettings.ColorForeground;

            // Builds "mode,left,right", where each flag is 1 when that zoom factor is above 1.
            // With a left factor of 2 and a right factor of 1, the flags are 1 and 0.
            // Preview.Update parses exactly this three-part form.
            paragraph.PreviewData = NG.EnumToString(zoomparagraph.ZoomMode) + "," +
                                    (zoomparagraph.ZoomFactorLeft > 1 ? '1' : '0') + "," +
                                    (zoomparagraph.ZoomFactorRight > 1 ? '1' : '0');
        }


        /// <summary>
        /// Loads a paragraph into the editor in three steps: it fills the content controls
        /// according to the mode, builds a fresh layoutSettings from the paragraph, and then
        /// applies the layout and the crop ratio. The control the mode doesn't use is cleared, so a
        /// later change of mode finds it empty.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphZoom zoomparagraph = paragraph as NGPluginParagraphZoom;

            switch (zoomparagraph.ZoomMode)
            {
                case NGPluginParagraphZoom.ZoomModes.PictureLeft:
                    pictureSelector1.PictureUID = zoomparagraph.Picture1Uid;
                    pictureSelector2.PictureUID = "";
                    htmlEditorText.HTML = zoomparagraph.Text;
                    break;
                case NGPluginParagraphZoom.ZoomModes.PictureRight:
                    pictureSelector1.PictureUID = zoomparagraph.Picture1Uid;
                    pictureSelector2.PictureUID = "";
                    htmlEditorText.HTML = zoomparagraph.Text;
                    break;
                default:
                    pictureSelector1.PictureUID = zoomparagraph.Picture1Uid;
                    pictureSelector2.PictureUID = zoomparagraph.Picture2Uid;
                    htmlEditorText.HTML = "";
                    break;
            }

            // A new settings object on each load, so edits made in the editor reach the paragraph
            // only when ReadFromControls runs.
            layoutSettings = new WindowConfig.LayoutSettings
                             {
                                 ColorBackground = zoomparagraph.ColorBackground,
                                 ColorForeground = zoomparagraph.ColorForeground,
                                 CropRatio = zoomparagraph.CropRatio,
                                 TextPadding = zoomparagraph.TextPadding,
                                 TextAlignment = zoomparagraph.TextAlignment,
                                 ZoomFactorLeft = zoomparagraph.ZoomFactorLeft,
                                 ZoomFactorRight = zoomparagraph.ZoomFactorRight,
                                 ZoomMode = zoomparagraph.ZoomMode                                 
                             };

            SetZoomMode();
            SetCropRatio();
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Shows, hides and places the controls in a two-column grid for the current mode, and
        /// checks the matching radio button. Each control gets a margin of 3 on its inner edge, so
        /// the two columns are 6 apart. In PictureRight the picture moves to column 1 and the
        /// margins swap sides.
        /// </summary>
        private void SetZoomMode()
        {
            switch (layoutSettings.ZoomMode)
            {
                case NGPluginParagraphZoom.ZoomModes.PictureLeft:
                    pictureSelector1.Visibility = Visibility.Visible;
                    pictureSelector2.Visibility = Visibility.Collapsed;
                    htmlEditorText.Visibility = Visibility.Visible;
                    Grid.SetColumn(htmlEditorText, 1);
                    Grid.SetColumn(pictureSelector1, 0);
                    pictureSelector1.Margin = new Thickness(0, 0, 3, 0);
                    htmlEditorText.Margin = new Thickness(3, 0, 0, 0);
                    radioButtonPictureLeft.IsChecked = true;
                    break;
                case NGPluginParagraphZoom.ZoomModes.PictureRight:
                    pictureSelector1.Visibility = Visibility.Visible;
                    pictureSelector2.Visibility = Visibility.Collapsed;
                    htmlEditorText.Visibility = Visibility.Visible;
                    Grid.SetColumn(htmlEditorText, 0);
                    Grid.SetColumn(pictureSelector1, 1);
                    pictureSelector1.Margin = new Thickness(3, 0, 0, 0);
                    htmlEditorText.Margin = new Thickness(0, 0, 3, 0);
                    radioButtonPictureRight.IsChecked = true;
                    break;
                default:
                    pictureSelector1.Visibility = Visibility.Visible;
                    pictureSelector2.Visibility = Visibility.Visible;
                    htmlEditorText.Visibility = Visibility.Collapsed;
                    Grid.SetColumn(pictureSelector1, 0);
                    Grid.SetColumn(pictureSelector2, 1);
                    pictureSelector1.Margin = new Thickness(0, 0, 3, 0);
                    pictureSelector2.Margin = new Thickness(3, 0, 0, 0);
                    radioButtonTwoPictures.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Re-applies layoutSettings.CropRatio to both picture selectors.
        /// </summary>
        private void comboBoxCrop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SetCropRatio();
        }

        /// <summary>
        /// The hidden second selector also gets the ratio, so it already matches if two-picture
        /// mode is chosen later.
        /// </summary>
        private void SetCropRatio()
        {
            pictureSelector1.CropRatio = layoutSettings.CropRatio;
            pictureSelector2.CropRatio = layoutSettings.CropRatio;
        }

        /// <summary>
        /// Opens the config dialog on layoutSettings. The layout and crop ratio are re-applied only
        /// when the dialog returns true.
        /// </summary>
        private void buttonConfig_Click(object sender, RoutedEventArgs e)
        {
            if (WindowConfig.Show(this.Session, this.layoutSettings, this))
            {
                this.SetZoomMode();
                this.SetCropRatio();
            }
        }

        /// <summary>
        /// Each radio button sets the mode in layoutSettings and lays the controls out again.
        /// Content stays in place until ReadFromControls drops whatever the mode doesn't use.
        /// </summary>
        private void radioButtonPictureLeft_Click(object sender, RoutedEventArgs e)
        {
            layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureLeft;
            SetZoomMode();
        }
        private void radioButtonTwoPictures_Click(object sender, RoutedEventArgs e)
        {
            layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.TwoPictures;
            SetZoomMode();
        }
        private void radioButtonPictureRight_Click(object sender, RoutedEventArgs e)
        {
            layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureRight;
            SetZoomMode();
        }
        #endregion
    }
}
