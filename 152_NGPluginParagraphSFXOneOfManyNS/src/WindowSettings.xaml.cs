/*
 * Modal dialog that edits a caller-owned Settings object in place. The static Show overloads
 * construct it around that object, and Window_Loaded copies the values into the crop combo box and
 * three sliders. The OK button copies them back and sets DialogResult. Because Settings is a
 * class, the caller sees the new values through its own reference after OK; cancelling leaves the
 * object untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXOneOfManyNS
{
    /// <summary>
    /// Interaction logic for WindowSettings.xaml
    /// </summary>
    public partial class WindowSettings : Window
    {
        public WindowSettings(Settings settings)
        {
            this.settings = settings;
            InitializeComponent();
        }

        #region Settings

        private Settings settings;

        public class Settings
        {
            public NGPicture.CropSetting.CropRatios Crop;
            public int Shift;
            public int Radius;
            public int Spacing;
        }

        #endregion

        #region Show static menthod

        public static bool Show(Settings settings)
        {
            WindowSettings w = new WindowSettings(settings);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool; only an explicit true counts as accepted, so
            // closing the window any other way returns false.
            return w.ShowDialog() == true;
        }

        public static bool Show(Settings settings, Window owner)
        {
            WindowSettings w = new WindowSettings(settings);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        public static bool Show(Settings settings, Control owner)
        {
            // Resolves the control's parent window so the dialog can be owned by it and centered
            // on it.
            return Show(settings, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Accept / Write / Read / Validate

        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        void WriteToControls()
        {
            comboBoxCrop.SelectedRatio = settings.Crop;
            sliderShift.Value = settings.Shift;
            sliderRadius.Value = settings.Radius;
            sliderSpacing.Value = settings.Spacing;
        }

        void ReadFromControls()
        {
            settings.Crop = comboBoxCrop.SelectedRatio;
            // The int cast truncates slider values, e.g. 10.7 becomes 10.
            settings.Shift = (int)sliderShift.Value;
            settings.Radius = (int)sliderRadius.Value;
            settings.Spacing = (int)sliderSpacing.Value;
        }

        bool Validate()
        {
            return true;
        }

        #endregion

        #region Button Handler

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                this.DialogResult = true;
            }
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

    }
}
