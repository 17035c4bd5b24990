/*
 * Runs a modal dialog that edits a Settings object in place. Window_Loaded copies the settings
 * into the radio buttons, color pickers, text box and slider. OK runs Accept, which copies the
 * controls back and sets DialogResult to true, closing the dialog. Show returns whether that
 * happened; if the dialog is closed any other way, the Settings object is left untouched.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphSFXSplitNS {
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig: Window {

        /// <summary>
        /// Mutable carrier shared by reference with the caller; this is how accepted edits reach
        /// the caller without a return value.
        /// </summary>
        public class Settings {
            public NGPluginParagraphSFXSplit.PicturePositions PicturePosition;
            public Color BackgroundColor;
            public Color ForegroundColor;
            public string More;
            public int FontSize;
        }

        WindowConfig.Settings settings;

        public WindowConfig(NGSession session, Settings settings) {
            Session = session;
            this.settings = settings;
            InitializeComponent();
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
            typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")] public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// With no owner, the dialog is centered on the screen. The nullable result of ShowDialog
        /// counts only when it is true, so a null or false result returns false.
        /// </summary>
        public static bool Show(NGSession session, WindowConfig.Settings settings) {
            bool? check = new WindowConfig(session, settings) {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            }.ShowDialog();
            return check == true;
        }

        public static bool Show(NGSession session, WindowConfig.Settings settings, Window owner) {
            return new WindowConfig(session, settings) {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the window that contains the control and uses the owner overload, which centers
        /// the dialog on that window.
        /// </summary>
        public static bool Show(NGSession session, WindowConfig.Settings settings, Control owner) {
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }

        private bool Accept() {
            if (Validate()) {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls() {
            // Any position other than Left selects the Right button.
            if (settings.PicturePosition == NGPluginParagraphSFXSplit.PicturePositions.Left) {
                radioButtonLeft.IsChecked = true;
            } else {
                radioButtonRight.IsChecked = true;
            }
            colorBackground.SelectedColor = settings.BackgroundColor;
            colorForeground.SelectedColor = settings.ForegroundColor;
            textMore.Text = settings.More;
            sliderFontSize.Value = settings.FontSize;
        }

        private void ReadFromControls() {
            // IsChecked is a nullable bool, so an unchecked or indeterminate Left button both
            // count as Right.
            if (radioButtonLeft.IsChecked == true) {
                settings.PicturePosition = NGPluginParagraphSFXSplit.PicturePositions.Left;
            } else {
                settings.PicturePosition = NGPluginParagraphSFXSplit.PicturePositions.Right;
            }
            settings.BackgroundColor = colorBackground.SelectedColor;
            settings.ForegroundColor = colorForeground.SelectedColor;
            settings.More = textMore.Text;
            // The cast truncates the slider's double toward zero, so 149.7 becomes 149.
            settings.FontSize = (int)sliderFontSize.Value;
        }

        private bool Validate() {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // DialogResult is set only when Accept returns true. Validate returns true, so every
            // OK click copies the controls and closes the dialog.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
    }
}
