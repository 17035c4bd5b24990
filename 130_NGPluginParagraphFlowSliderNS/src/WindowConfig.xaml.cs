/*
 * A modal dialog for a flow slider's layout options that edits a caller-supplied LayoutSettings in
 * place. The static Show overloads build the window, centre it on the screen or on an owner, and
 * return the dialog result; the Control overload first finds the control's parent window.
 * Window_Loaded copies the settings into the controls. Only the OK path, through Accept, copies
 * the controls back, so closing the dialog any other way leaves the settings unchanged and returns
 * false.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFlowSliderNS
{
    /// <summary>
    /// Interaktionslogik für WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// Registered as a dependency property with a null default, so it can take part in WPF
        /// bindings.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty StyleControllerProperty =
            DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));

        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }

        /// <param name="session"></param>
        /// <param name="layoutsettings"></param>
        public static bool Show(NGSession session, LayoutSettings layoutsettings)
        {
            // The dialog keeps a reference to layoutsettings, not a copy, so pressing OK changes
            // the caller's object directly.
            WindowConfig windowConfig = new WindowConfig(session, layoutsettings);
            windowConfig.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (bool)windowConfig.ShowDialog();
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner)
        {
            WindowConfig windowConfig = new WindowConfig(session, layoutsettings);
            windowConfig.Owner = owner;
            windowConfig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (bool)windowConfig.ShowDialog();
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner)
        {
            // Finds the Window that contains the control, so the dialog can centre on it.
            return Show(session, layoutsettings, NGUI.GetParentWindow(owner));
        }


        private LayoutSettings layoutSettings;

        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            this.Session = session;
            this.layoutSettings = layoutSettings;
            // Set before InitializeComponent, so the value is already in place when the XAML
            // content is created.
            StyleController = new NGStyleController(session, @"/classes/plugins/ngpluginparagraph/ngpluginparagraphflowslider/styles/");
            InitializeComponent();
        }

        private bool Accept()
        {
            if (Validate())
            {
                // Runs only after Validate passes; otherwise DialogResult stays unset and the
                // dialog remains open.
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            comboBoxCrop.SelectedRatio = layoutSettings.Crop;
            checkBoxPanorama.IsChecked = layoutSettings.Panorama;
            checkBoxShowBullets.IsChecked = layoutSettings.ShowBullets;
            checkBoxShowNav.IsChecked = layoutSettings.ShowNav;
            listBoxStyle.SelectedUID = layoutSettings.NavStyle;
            colorPickerFrame.SelectedColor = layoutSettings.ColorFrame;
            sliderDelay.Value = layoutSettings.Delay;
            sliderHeight.Value = layoutSettings.HeightPercent;
            checkBoxCaption.IsChecked = layoutSettings.ShowCaptions;
            // SizeToScreen and DarkMode each use a pair of radio buttons; one button of each pair
            // is checked here, and ReadFromControls reads only the On button.
            if (layoutSettings.SizeToScreen)
            {
                radioButtonSizeToSrceenOn.IsChecked = true;
            }
            else
            {
                radioButtonSizeToSrceenOff.IsChecked = true;
            }
            if (layoutSettings.DarkMode)
            {
                radioButtonDarkmodeOn.IsChecked = true;
            }
            else
            {
                radioButtonDarkmodeOff.IsChecked = true;
            }
        }

        private void ReadFromControls()
        {
            layoutSettings.Crop = comboBoxCrop.SelectedRatio;
            // IsChecked is nullable, and comparing it with true turns an unset or indeterminate
            // box into false.
            layoutSettings.Panorama = checkBoxPanorama.IsChecked == true;
            layoutSettings.ShowBullets = checkBoxShowBullets.IsChecked == true;
            layoutSettings.ShowNav = checkBoxShowNav.IsChecked == true;
            layoutSettings.NavStyle = listBoxStyle.SelectedUID;
            layoutSettings.ColorFrame = colorPickerFrame.SelectedColor;
            // Slider values are doubles, and the cast truncates, so 4.7 becomes 4.
            layoutSettings.Delay = (int)sliderDelay.Value;
            layoutSettings.HeightPercent = (int)sliderHeight.Value;
            layoutSettings.ShowCaptions = checkBoxCaption.IsChecked == true;
            layoutSettings.SizeToScreen = radioButtonSizeToSrceenOn.IsChecked == true;
            layoutSettings.DarkMode = radioButtonDarkmodeOn.IsChecked == true;
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the window and makes ShowDialog return true.
                DialogResult = true;
            }
        }


        /// <summary>
        /// Fills the controls once the XAML controls exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the static help path, because the dialog holds no factory.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryFlowSlider.HelpFileHelper, this);
        }

        /// <summary>
        /// A delay of 0 shows the "null" resource text; any other value is formatted into the
        /// "more" resource, so 5 fills its placeholder with 5.
        /// </summary>
        private void sliderDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (sliderDelay.Value == 0)
            {
                textBlockDelay.Text = (string)(Resources["null"]);
            }
            else
            {
                textBlockDelay.Text = string.Format((string)(Resources["more"]), sliderDelay.Value);
            }
        }

        /// <summary>
        /// A mutable container shared by reference between EditorControlDefault and this dialog; it
        /// mirrors the paragraph's layout fields and leaves out the picture selection.
        /// </summary>
        public class LayoutSettings
        {
            public NGPicture.CropSetting.CropRatios Crop;

            public bool Panorama;

            public bool ShowNav;

            public bool ShowBullets;

            public bool DarkMode;

            public int Delay;

            public string NavStyle;

            public System.Windows.Media.Color ColorFrame;

            public bool SizeToScreen;

            public bool ShowCaptions;

            public int HeightPercent;
        }
    }
}
