/*
 * Edits an AdvancedSettings object in a modal dialog. A static Show overload builds the window
 * around the caller's object, Window_Loaded copies its values into the checkboxes, radio buttons,
 * sliders and icon list, and OK copies the controls back and closes with a true result. The object
 * is changed in place, so the caller sees the edits through its own reference, and the bool from
 * Show only reports whether OK was accepted. ReadFromControls is reached only through the OK
 * button, so any other way of closing leaves the object as it was.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphUltraSliderNS
{
    public partial class WindowConfig : Window
    {
        public WindowConfig(AdvancedSettings settings)
        {
            // The reference is kept rather than copied, so ReadFromControls later writes straight
            // into the caller's object.
            this.settings = settings;

            InitializeComponent();
            // Built after InitializeComponent so that listBoxIcon exists and the XAML resources
            // can be looked up. Each key is an icon name as stored in LinkIcon (the default is
            // "arrow"), and a resource of any type other than Brush makes the cast throw.
            this.listBoxIcon.ItemsSource = new Dictionary<string, Brush>()
            {

                    {"arrow",(Brush)Resources["arrow"]},
                    {"bigchevron",(Brush)Resources["bigchevron"]},
                    {"triangle",(Brush)Resources["triangle"]},
                    {"circle",(Brush)Resources["circle"]},
                    {"more",(Brush)Resources["more"] },
                    {"label",(Brush)Resources["label"]},
                    {"circlehollow",(Brush)Resources["circlehollow"]},
                    {"smallchevron",(Brush)Resources["smallchevron"]},
                    {"info",(Brush)Resources["info"]},
                    {"doubletriangle",(Brush)Resources["doubletriangle"]}
            };
        }

        public static bool Show(AdvancedSettings settings)
        {
            WindowConfig window = new WindowConfig(settings);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and comparing it with true maps both false and
            // null to false.
            return window.ShowDialog() == true;
        }

        public static bool Show(AdvancedSettings settings, Window owner)
        {
            WindowConfig window = new WindowConfig(settings);

            // Setting Owner is what lets CenterOwner place the dialog over that window.
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }
        public static bool Show(AdvancedSettings settings, Control owner)
        {
            // Resolves the control to its window and delegates to the overload that takes an owner
            // window.
            return Show(settings, ZalvaRo.UI.NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Controls are read into settings only when Validate passes, so a refused OK leaves the
        /// caller's object untouched.
        /// </summary>
        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
                return false;
        }
        void WriteToControls()
        {
            this.checkBoxShowCaptions.IsChecked = this.settings.ShowCaptions;
            this.checkBoxBold.IsChecked = this.settings.CaptionBold;
            this.checkBoxItalic.IsChecked = this.settings.CaptionItalic;
            this.checkBoxSpaced.IsChecked = this.settings.CaptionSpaced;
            this.checkBoxUppercase.IsChecked = this.settings.CaptionUpper;
            this.checkBoxSticky.IsChecked = this.settings.Sticky;
            // Only the matching button is set here, and ReadFromControls derives Darkmode from
            // radioButtonDark alone.
            if (this.settings.Darkmode == true)
                this.radioButtonDark.IsChecked = true;
            else
                this.radioButtonBright.IsChecked = true;
            this.sliderDelay.Value = this.settings.Delay;
            this.sliderZoom.Value = this.settings.Zoom;
            this.listBoxIcon.SelectedValue = this.settings.LinkIcon;
        }
        void ReadFromControls()
        {
            this.settings.ShowCaptions = this.checkBoxShowCaptions.IsChecked.Value;
            this.settings.CaptionBold = this.checkBoxBold.IsChecked.Value;
            this.settings.CaptionItalic = this.checkBoxItalic.IsChecked.Value;
            this.settings.CaptionSpaced = this.checkBoxSpaced.IsChecked.Value;
            this.settings.CaptionUpper = this.checkBoxUppercase.IsChecked.Value;
            this.settings.Sticky = this.checkBoxSticky.IsChecked.Value;
            this.settings.Darkmode = this.radioButtonDark.IsChecked.Value;
            // Slider values are doubles, and the cast truncates toward zero, so 5.7 becomes 5.
            this.settings.Delay = (int)this.sliderDelay.Value;
            this.settings.Zoom = (int)this.sliderZoom.Value;
            // The selected value is cast back to string, so the list's values must be the
            // icon-name keys.
            this.settings.LinkIcon = (string)this.listBoxIcon.SelectedValue;
        }
        bool Validate()
        {
            return true;
        }

        AdvancedSettings settings;

        /// <summary>
        /// Plain field bag that EditorControlDefault copies to and from a paragraph. It has no
        /// defaults of its own, so whoever creates it must set every field.
        /// </summary>
        public class AdvancedSettings
        {
            public bool Darkmode;
            public bool ShowCaptions;
            public bool Sticky;
            public int Delay;
            public int Zoom;
            public string LinkIcon;
            public bool CaptionBold;
            public bool CaptionItalic;
            public bool CaptionUpper;
            public bool CaptionSpaced;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            if (this.Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled on Loaded rather than in the constructor, so the values are
            // written once the window's content is ready.
            this.WriteToControls();

        }
    }
}
