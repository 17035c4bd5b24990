/*
 * Modal WPF dialog that edits one slide of a paragraph slider in place. The Show overloads build
 * the window and run it modally, and return true only when OK passes validation. Window_Loaded
 * copies the slide's fields into the controls through WriteToControls. On OK, Accept runs Validate
 * and only then calls ReadFromControls to write the controls back into the same slide object, so a
 * cancelled or rejected dialog leaves the slide unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace NGPluginParagraphSliderNS
{
    public partial class WindowEditSlide : System.Windows.Window
    {
        /// <summary>
        /// Registered as a dependency property so that XAML bindings can reach the session, since
        /// the window is its own DataContext.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowEditSlide), new UIPropertyMetadata());

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        
        private ListItemSlide slide;
        private SliderSettings settings;
        /// <summary>
        /// Video counts as present when any of the three video download controls holds a non-empty
        /// object UID.
        /// </summary>
        private bool HasVideo
        {
            get
            {
                return (downloadOgv.ObjectUID != "" || downloadMP4.ObjectUID != "" || downloadWebM.ObjectUID != "");
            }
        }

        /// <summary>
        /// Audio counts as present when either audio download control holds a non-empty object UID.
        /// </summary>
        private bool HasAudio
        {
            get
            {
                return (downloadMP3.ObjectUID != "" || downloadOgg.ObjectUID != "");
            }
        }



        /// <summary>
        /// ShowDialog returns a nullable bool, so comparing it with true turns a null or false
        /// result into false.
        /// </summary>
        public static bool Show(ZalvaRo.NGSession session, SliderSettings settings, ListItemSlide slide)
        {
            WindowEditSlide wnd = new WindowEditSlide(session, slide, settings);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return wnd.ShowDialog() == true;
        }

        public static bool Show(ZalvaRo.NGSession session, SliderSettings settings, ListItemSlide slide, Window owner)
        {
            WindowEditSlide wnd = new WindowEditSlide(session, slide, settings);
            wnd.Owner = owner;
            wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return wnd.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the window that contains the control and hands it to the Window overload, so the
        /// dialog is centred on that window.
        /// </summary>
        public static bool Show(ZalvaRo.NGSession session, SliderSettings settings, ListItemSlide slide, Control owner)
        {
            return WindowEditSlide.Show(session, settings, slide, ZalvaRo.UI.NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public WindowEditSlide(ZalvaRo.NGSession session, ListItemSlide slide, SliderSettings settings)
        {
            // Session and DataContext are set before InitializeComponent, so the bindings created
            // while the XAML loads can already see them.
            this.Session = session;
            this.slide = slide;
            this.DataContext = this; // für Bindings auf Objekt statt auf ViewModel
            this.settings = settings;
            InitializeComponent();
        }

        // Slide lesen, bei Fehler false zurückgeben
        private bool Accept()
        {
            if (Validate() == true)
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            // The crop ratio comes from the slider settings, not from the slide, so every slide of
            // one slider is cropped the same way.
            pictureSelector.PictureUID = slide.PictureUID;
            pictureSelector.CropRatio = settings.Crop;
            // The stored link string is wrapped in an NGLink for the selector, and
            // ReadFromControls turns it back into a string with ToString.
            linkSelector.SelectedLink = new ZalvaRo.NGLink(slide.Link);
            textBoxCaption.Text = slide.Caption;
            textBoxSubCaption.Text = slide.SubCaption;
            downloadMP3.ObjectUID = slide.AudioMP3UID;
            downloadOgg.ObjectUID = slide.AudioOggUID;
            downloadMP4.ObjectUID = slide.VideoMP4UID;
            downloadWebM.ObjectUID = slide.VideoWebMUID;
            downloadOgv.ObjectUID = slide.VideoOggUID;

            // If the slide holds a caption position outside these four cases, no radio button is
            // checked here.
            switch (slide.CaptionPosition)
            {
                case ListItemSlide.CaptionPositions.BottomLeft:
                    radioButtonCaptionPositionBottomLeft.IsChecked = true;
                    break;
                case ListItemSlide.CaptionPositions.BottomRight:
                    radioButtonCaptionPositionBottomRight.IsChecked = true;
                    break;
                case ListItemSlide.CaptionPositions.TopLeft:
                    radioButtonCaptionPositionTopLeft.IsChecked = true;
                    break;
                case ListItemSlide.CaptionPositions.TopRight:
                    radioButtonCaptionPositionTopRight.IsChecked = true;
                    break;
            }

            // Runs from Window_Loaded, so the caption box takes focus once the window is shown.
            textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            slide.PictureUID = pictureSelector.PictureUID;
            slide.Link = linkSelector.SelectedLink.ToString();
            slide.Caption = textBoxCaption.Text;
            slide.SubCaption = textBoxSubCaption.Text;
            slide.AudioMP3UID = downloadMP3.ObjectUID;
            slide.AudioOggUID = downloadOgg.ObjectUID;
            slide.VideoMP4UID = downloadMP4.ObjectUID;
            slide.VideoWebMUID = downloadWebM.ObjectUID;
            slide.VideoOggUID = downloadOgv.ObjectUID;

            // The checks run in sequence without else, so if several buttons were checked the last
            // match, TopRight, would win. If none is checked, the slide keeps its previous
            // position.
            if (radioButtonCaptionPositionBottomLeft.IsChecked == true)
            {
                slide.CaptionPosition = ListItemSlide.CaptionPositions.BottomLeft;
            }
            if (radioButtonCaptionPositionBottomRight.IsChecked == true)
            {
                slide.CaptionPosition = ListItemSlide.CaptionPositions.BottomRight;
            }
            if (radioButtonCaptionPositionTopLeft.IsChecked == true)
            {
                slide.CaptionPosition = ListItemSlide.CaptionPositions.TopLeft;
            }
            if (radioButtonCaptionPositionTopRight.IsChecked == true)
            {
                slide.CaptionPosition = ListItemSlide.CaptionPositions.TopRight;
            }
        }

        /// <summary>
        /// A missing picture is a hard stop. The two mixed-media cases only warn, with OK to go on
        /// and Cancel to stay in the dialog, and both warnings can appear one after the other.
        /// </summary>
        private bool Validate()
        {
            // Foto wurde nicht angegeben
            if (pictureSelector.PictureUID == "")
            {
                MessageBox.Show((string)this.Resources["resourceNoPicture"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // Gleichzeitig Audio und Video angegeben
            if (HasAudio == true && HasVideo == true)
            {
                if (MessageBox.Show((string)this.Resources["resourceAudioAndVideo"], this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel) return false;
            }

            // Gleichzeitig Video angegeben und Link nicht 0
            if (HasVideo == true && linkSelector.SelectedLink.LinkType != ZalvaRo.NGLink.LinkTypes.Undefined)
            {
                if (MessageBox.Show((string)this.Resources["resourceVideoAndLink"], this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel) return false;
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // nur Dialog schließen
            // DialogResult == False
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the modal window and makes Show return true.
            // When validation fails, the window stays open so the user can correct the input.
            if (Accept() == true)
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help for this window using the help file helper of the slider factory.
            ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactorySlider.HelpFileHelper, this);
        }
    }
}
