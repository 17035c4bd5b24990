/*
 * Runs the modal dialog for editing the Lightbox settings. On load it builds style controllers for
 * the two style folders, attaches them to the list boxes and asynchronously loads the settings
 * into the controls. OK copies the controls back into the same settings object and queues a save.
 * While either request is pending, the Busy state disables both buttons, shows the loading
 * indicator and blocks closing, and only a successful save closes the dialog with a true result.
 * Colour and radio changes redraw a small preview, and style selections swap preview images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLightboxNS
{
   /// <summary>
   /// Interaction logic for WindowConfig.xaml
   /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// Backing store for Session, registered with a null default so the value lives in the WPF
        /// property system.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        private NGStyleController styleController;
        private NGStyleController navStyleController;

        private NGSettingsController<NGPluginLightboxSettings> settingsController;

        /// <summary>
        /// Busy is derived from the OK button rather than a field. Setting it to true disables both
        /// buttons and shows the loading indicator, and false restores them; Window_Closing reads
        /// it to refuse closing mid-request.
        /// </summary>
        private bool Busy
        {
            get
            {
                return !buttonOK.IsEnabled;
            }
            set
            {
                buttonOK.IsEnabled = !value;
                buttonCancel.IsEnabled = !value;
                loadStateChrome.LoadState = value ? NGObject.LoadStates.Loading : NGObject.LoadStates.Normal;
                loadStateChrome.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public WindowConfig(NGSession session, NGSettingsController<NGPluginLightboxSettings> settingsController)
        {
            Session = session;
            this.settingsController = settingsController;
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)this.GetValue(SessionProperty);
            }
            set
            {
                this.SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// ShowDialog returns a nullable bool, so comparing with true turns both false and null
        /// into false; true comes back only after HandleSaveSuccess sets DialogResult.
        /// </summary>
        public static bool Show(NGSession session, NGSettingsController<NGPluginLightboxSettings> settingsController)
        {
            WindowConfig window = new WindowConfig(session, settingsController);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, NGSettingsController<NGPluginLightboxSettings> settingsController, Window owner)
        {
            WindowConfig window = new WindowConfig(session, settingsController);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// For callers that hold a control, the owner is the window that NGUI.GetParentWindow finds
        /// for it.
        /// </summary>
        public static bool Show(NGSession session, NGSettingsController<NGPluginLightboxSettings> settingsController, Control owner)
        {
            WindowConfig window = new WindowConfig(session, settingsController);
            window.Owner = NGUI.GetParentWindow(owner);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Busy stays set until QueueSave calls back. A failed save goes to HandleLoadError, which
        /// clears Busy and reports the exception while leaving the dialog open for another try.
        /// </summary>
        private void Accept()
        {
            Busy = true;
            settingsController.Settings.Style = listBoxStyle.SelectedUID;
            settingsController.Settings.NavStyle = listBoxNavStyle.SelectedUID;
            settingsController.Settings.Fader = colorSelectorFader.SelectedColor;
            settingsController.Settings.Background = colorSelectorBackground.SelectedColor;
            settingsController.Settings.Border = colorSelectorBorder.SelectedColor;
            settingsController.Settings.Foreground = colorSelectorForeground.SelectedColor;
            settingsController.Settings.ColorNav = colorSelectorNav.SelectedColor;
            settingsController.Settings.ColorCloser = colorSelectorCloser.SelectedColor;
            settingsController.QueueSave(HandleSaveSuccess, HandleLoadError);
        }

        private void HandleSaveSuccess(NGObjectChange change)
        {
            // Busy must be cleared before DialogResult is set, because setting it closes the
            // window and Window_Closing would otherwise cancel the close.
            Busy = false;
            DialogResult = true;
        }

        /// <summary>
        /// Called from Window_Loaded; OK and Cancel stay disabled until QueueLoad reports back
        /// through HandleLoadSuccess or HandleLoadError.
        /// </summary>
        private void WriteToControls()
        {
            Busy = true;
            styleController = new NGStyleController(Session, "classes/plugins/ngpluginlightbox/styles/");
            navStyleController = new NGStyleController(Session, "classes/plugins/ngpluginlightbox/navstyles/");
            listBoxStyle.StyleController = styleController;
            listBoxNavStyle.StyleController = navStyleController;
            settingsController.QueueLoad(HandleLoadSuccess, HandleLoadError);
        }

        /// <summary>
        /// Pushes each loaded value into its control and only then clears Busy, so OK cannot save
        /// half-filled controls.
        /// </summary>
        private void HandleLoadSuccess(NGPluginLightboxSettings settings)
        {
            listBoxStyle.SelectedUID = settings.Style;
            listBoxNavStyle.SelectedUID = settings.NavStyle;
            colorSelectorFader.SelectedColor = settings.Fader;
            colorSelectorBackground.SelectedColor = settings.Background;
            colorSelectorBorder.SelectedColor = settings.Border;
            colorSelectorForeground.SelectedColor = settings.Foreground;
            colorSelectorNav.SelectedColor = settings.ColorNav;
            colorSelectorCloser.SelectedColor = settings.ColorCloser;
            Busy = false;
        }

        private void HandleLoadError(Exception ex)
        {
            Busy = false;
            NGUI.HandleException(ex);
        }

        /// <summary>
        /// Only the fader, border, background and foreground colours are previewed. The shade keeps
        /// the fader's RGB but forces alpha 200 of 255, about 78 percent opacity, so a black fader
        /// gives a translucent black overlay behind the preview box.
        /// </summary>
        private void UpdatePreview()
        {
            borderShade.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(200, colorSelectorFader.SelectedColor.R, colorSelectorFader.SelectedColor.G, colorSelectorFader.SelectedColor.B));
            borderPrewiew.BorderBrush = new System.Windows.Media.SolidColorBrush(colorSelectorBorder.SelectedColor);
            borderPrewiew.Background = new System.Windows.Media.SolidColorBrush(colorSelectorBackground.SelectedColor);
            textBlockCaption.Foreground = new System.Windows.Media.SolidColorBrush(colorSelectorForeground.SelectedColor);
        }

        /// <summary>
        /// Shows the selected style's Preview file from the styles folder; with no selection, the
        /// previous image stays.
        /// </summary>
        private void listBoxStyle_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (listBoxStyle.SelectedStyle != null)
            {
                webImageCloser.Path = "classes/plugins/ngpluginlightbox/styles/" + listBoxStyle.SelectedStyle.Preview;
                webImageCloser.Visibility = Visibility.Visible;
            }
        }

        private void colorSelector_ColorChanged(System.Windows.Media.Color color)
        {
            UpdatePreview();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing to do
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void radio_Click(object sender, RoutedEventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Opens the contents page of the help file located beside the plugin assembly.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTOC(NGPluginLightbox.HelpFile);
        }

        /// <summary>
        /// Cancelling while Busy keeps the window open, including against the title-bar close,
        /// until a pending load or save has answered.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Busy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A UID ending in .svg loses those four characters before the suffix is added, so
        /// "arrows.svg" yields arrows_next.svg.png and arrows_prev.svg.png, while "arrows" yields
        /// arrows_next.png and arrows_prev.png.
        /// </summary>
        private void listBoxNavStyle_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (listBoxNavStyle.SelectedStyle != null)
            {
                if (listBoxNavStyle.SelectedStyle.UID.EndsWith(".svg"))
                {
                    webImageNext.Path = "classes/plugins/ngpluginlightbox/navstyles/" + listBoxNavStyle.SelectedStyle.UID.Substring(0, listBoxNavStyle.SelectedStyle.UID.Length - 4) + "_next.svg.png";
                    webImagePrev.Path = "classes/plugins/ngpluginlightbox/navstyles/" + listBoxNavStyle.SelectedStyle.UID.Substring(0, listBoxNavStyle.SelectedStyle.UID.Length - 4) + "_prev.svg.png";
                }
                else
                {
                    webImageNext.Path = "classes/plugins/ngpluginlightbox/navstyles/" + listBoxNavStyle.SelectedStyle.UID + "_next.png";
                    webImagePrev.Path = "classes/plugins/ngpluginlightbox/navstyles/" + listBoxNavStyle.SelectedStyle.UID + "_prev.png";
                }
                webImageNext.Visibility = Visibility.Visible;
                webImagePrev.Visibility = Visibility.Visible;
            }
        }
    }
}
