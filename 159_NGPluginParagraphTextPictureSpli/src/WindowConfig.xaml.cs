/*
 * Runs a modal WPF dialog that edits a caller-supplied Settings object: panorama on/off, height
 * mode, text padding, watermark style, parallax and fade effect. A Show overload builds the window
 * and shows it modally; on load, WriteToControls copies the settings into the controls. OK runs
 * Validate, then ReadFromControls writes the values back to the same object and sets DialogResult.
 * Show therefore returns true only after an accepted OK, and the object is only changed in that
 * case. Every instance shares one static style controller.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

using static NGPluginParagraphTextPictureSplitNS.NGPluginParagraphTextPictureSplit;

namespace NGPluginParagraphTextPictureSplitNS
{
    public partial class WindowConfig : Window
    {

        // ------------------------------------------------------------------------------------------------------


        public WindowConfig(Settings settings, NGSession session)
        {

            // Kept by reference, so ReadFromControls changes the caller's own object rather than a
            // copy.
            this.settings = settings;
            this.session = session;

            // The controller is created once, using the session of the first dialog ever built.
            // Later dialogs reuse that same instance.
            if (styleController == null) {
                styleController = new NGStyleController(session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphtextpicturesplit/styles/");
            }

            InitializeComponent();

        }


        // ------------------------------------------------------------------------------------------------------


        public class Settings
        {
            /// <summary>
            /// Holds a number plus a unit suffix, such as "15%" or "24px". WriteToControls splits
            /// it on that suffix.
            /// </summary>
            public string TextPadding;
            public bool Panorama;
            public HeightModes HeightMode;
            public string Watermark;
            public int Parallax;
            public string FadeEffect;
        }


        // ------------------------------------------------------------------------------------------------------


        public static bool Show(Settings settings, NGSession session)
        {
            WindowConfig windowConfig = new WindowConfig(settings, session);
            windowConfig.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so a null result or a false one both make Show
            // return false.
            return windowConfig.ShowDialog() == true;
        }

        public static bool Show(Settings settings, NGSession session, Window owner)
        {
            WindowConfig windowConfig = new WindowConfig(settings, session);
            windowConfig.Owner = owner;
            windowConfig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return windowConfig.ShowDialog() == true;
        }

        public static bool Show(Settings settings, NGSession session, Control owner)
        {
            // Finds the window that hosts the control and centers the dialog on it.
            return Show(settings, session, NGUI.GetParentWindow(owner));
        }


        // ------------------------------------------------------------------------------------------------------


        private bool Accept()
        {
            // The settings are written only after validation passes, so invalid input leaves the
            // caller's object as it was.
            if (Validate()) {

                ReadFromControls();
                return true;
            }

            return false;
        }


        // ------------------------------------------------------------------------------------------------------


        private void WriteToControls()
        {

            checkBoxPanorama.IsChecked = settings.Panorama;
            switch (settings.HeightMode) {
                case HeightModes.Content: radioButtonContent.IsChecked = true; break;
                case HeightModes.Window: radioButtonWindow.IsChecked = true; break;
            }

            // For "15%" the combo gets index 0 and the last character is cut, giving 15. If the
            // value has neither suffix, the padding controls keep their defaults.
            if (settings.TextPadding.EndsWith("%")) {
                comboBoxPaddingMode.SelectedIndex = 0;
                textBoxPadding.Value = int.Parse(settings.TextPadding.Substring(0, settings.TextPadding.Length - 1));
            }
            if (settings.TextPadding.EndsWith("px")) {
                comboBoxPaddingMode.SelectedIndex = 1;
                textBoxPadding.Value = int.Parse(settings.TextPadding.Substring(0, settings.TextPadding.Length - 2));
            }

            sliderParallax.Value = settings.Parallax;

            // Each child is expected to be a RadioButton whose Tag holds an effect name. If no Tag
            // matches, no fade button is checked.
            foreach (RadioButton radio in gridFadeEffect.Children) {
                if ((string)radio.Tag == settings.FadeEffect) {
                    radio.IsChecked = true;
                    break;
                }
            }

            // Runs after the panorama box is set, so the height buttons are enabled to match. When
            // panorama is off, this also forces Content.
            UpdateSize();

            listBoxStyle.Session = session;
            listBoxStyle.StyleController = styleController;
            // The list gets the session and the shared controller, then the stored watermark UID
            // to select.
            listBoxStyle.SelectedUID = settings.Watermark;

        }


        // ------------------------------------------------------------------------------------------------------


        private void ReadFromControls()
        {

            settings.Panorama = checkBoxPanorama.IsChecked == true;
            // UpdateSize forces Content while panorama is off, so a non-panorama save always
            // stores Content.
            settings.HeightMode = radioButtonContent.IsChecked == true ? HeightModes.Content : HeightModes.Window;
            // Validate has already rejected a null Value. For example, 24 with combo index 1 gives
            // "24px", and any index other than 0 means px.
            settings.TextPadding = textBoxPadding.Value.Value.ToString() + (comboBoxPaddingMode.SelectedIndex == 0 ? "%" : "px");

            settings.Watermark = listBoxStyle.SelectedUID;
            settings.Parallax = (int)sliderParallax.Value;

            // If no fade button is checked, FadeEffect keeps its previous value.
            foreach (RadioButton radio in gridFadeEffect.Children) {
                if (radio.IsChecked == true) {
                    settings.FadeEffect = (string)radio.Tag;
                    break;
                }
            }

        }


        // ------------------------------------------------------------------------------------------------------


        private bool Validate()
        {
            // A null Value means the padding box holds no usable number. The warning text comes
            // from the window's resources, and focus goes back to the box.
            if (textBoxPadding.Value == null) {
                MessageBox.Show((string)Resources["invalidPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxPadding.Focus();
                return false;
            }
            return true;
        }


        // ------------------------------------------------------------------------------------------------------


        private void UpdateSize()
        {
            // The height choice only applies in panorama mode, so it is locked otherwise.
            if (checkBoxPanorama.IsChecked == true) {
                labelSize.IsEnabled = true;
                radioButtonContent.IsEnabled = true;
                radioButtonWindow.IsEnabled = true;
            }
            else {
                labelSize.IsEnabled = false;
                radioButtonContent.IsEnabled = false;
                radioButtonWindow.IsEnabled = false;
                radioButtonContent.IsChecked = true;
            }
        }


        // ------------------------------------------------------------------------------------------------------


        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }


        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept()) {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                // On failed validation the dialog stays open.
                DialogResult = true;
            }
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the controls only once the window is loaded, after InitializeComponent has
            // created them.
            WriteToControls();
        }


        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTextPictureSplit.HelpFileHelper, this);
        }


        private void checkBoxPanorama_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the height controls enabled or disabled as the user toggles panorama.
            UpdateSize();
        }


        // ------------------------------------------------------------------------------------------------------

        private Settings settings;
        private NGSession session;

        /// <summary>
        /// Static, so it lives beyond any single dialog and every instance shares it.
        /// </summary>
        private static NGStyleController styleController;

    }
}
