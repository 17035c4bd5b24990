/*
 * Small thumbnail of a zoom paragraph, driven only by the PreviewData string. Each change of the
 * dependency property calls Update. Update parses "mode,flag,flag" and shows, hides and places the
 * picture borders, the text panel and the zoomed or unzoomed images to match.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;


namespace NGPluginParagraphZoomNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        #region Dependency properties

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// The default is an empty string. The change callback passes the old and new values to
        /// Update.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(
                                   "PreviewData",
                                   typeof(string),
                                   typeof(Preview),
                                   new UIPropertyMetadata("", (s, e) => ((Preview)s).Update((string)e.OldValue, (string)e.NewValue)));
        #endregion

        /// <summary>
        /// Starts from two pictures with both sides zoomed and changes these only when the string
        /// has exactly three parts. An empty string splits into one part and so keeps the defaults.
        /// A flag counts as zoomed only when it is exactly "1", so flags 1 and 0 show the first
        /// side zoomed and the second plain.
        /// </summary>
        private void Update(string oldvalue, string newvalue)
        {
            NGPluginParagraphZoom.ZoomModes mode = NGPluginParagraphZoom.ZoomModes.TwoPictures;
            bool zoom1 = true;
            bool zoom2 = true;

            string[] splitted = newvalue.Split(',');
            if (splitted.Length == 3)
            {
                // A mode that can't be converted falls back to TwoPictures.
                mode = NG.StringToEnum(splitted[0], NGPluginParagraphZoom.ZoomModes.TwoPictures);
                zoom1 = splitted[1] == "1";
                zoom2 = splitted[2] == "1";
            }

            // Hidden, unlike Collapsed, keeps its layout space, so the grid cells stay sized while
            // parts are invisible.
            switch (mode)
            {
                case NGPluginParagraphZoom.ZoomModes.PictureLeft:
                    borderPicture1.Visibility = Visibility.Visible;
                    borderPicture2.Visibility = Visibility.Hidden;
                    stackPanelText.Visibility = Visibility.Visible;
                    // In the single-picture modes the first picture border takes one column and
                    // the text panel takes the other.
                    Grid.SetColumn(borderPicture1, 0);
                    Grid.SetColumn(stackPanelText, 1);
                    if (zoom1)
                    {
                        canvasZoom1.Visibility = Visibility.Visible;
                        imageNoZoom1.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        canvasZoom1.Visibility = Visibility.Hidden;
                        imageNoZoom1.Visibility = Visibility.Visible;
                    }

                    break;
                case NGPluginParagraphZoom.ZoomModes.PictureRight:
                    borderPicture1.Visibility = Visibility.Visible;
                    borderPicture2.Visibility = Visibility.Hidden;
                    stackPanelText.Visibility = Visibility.Visible;
                    Grid.SetColumn(borderPicture1, 1);
                    Grid.SetColumn(stackPanelText, 0);
                    if (zoom2)
                    {
                        canvasZoom1.Visibility = Visibility.Visible;
                        imageNoZoom1.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        canvasZoom1.Visibility = Visibility.Hidden;
                        imageNoZoom1.Visibility = Visibility.Visible;
                    }

                    break;
                default:
                    borderPicture1.Visibility = Visibility.Visible;
                    borderPicture2.Visibility = Visibility.Visible;
                    stackPanelText.Visibility = Visibility.Hidden;
                    Grid.SetColumn(borderPicture1, 0);
                    Grid.SetColumn(borderPicture2, 1);
                    // Two-picture mode applies each flag to its own side's zoomed canvas and plain
                    // image.
                    if (zoom1)
                    {
                        canvasZoom1.Visibility = Visibility.Visible;
                        imageNoZoom1.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        canvasZoom1.Visibility = Visibility.Hidden;
                        imageNoZoom1.Visibility = Visibility.Visible;
                    }

                    if (zoom2)
                    {
                        canvasZoom2.Visibility = Visibility.Visible;
                        imageNoZoom2.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        canvasZoom2.Visibility = Visibility.Hidden;
                        imageNoZoom2.Visibility = Visibility.Visible;
                    }

                    break;
            }
        }

        #region Constructor

        public Preview()
        {
            InitializeComponent();
        }
        #endregion
    }
}
