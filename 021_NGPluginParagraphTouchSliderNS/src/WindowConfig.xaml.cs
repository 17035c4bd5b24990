/*
 * Modal dialog for the touch slider's layout settings: a static Show opens it on a LayoutSettings
 * object, Window_Loaded copies that object into the crop, panorama, navigation, style and color
 * controls, and OK runs Accept, which validates and copies control values back into the same
 * object before setting DialogResult. Because LayoutSettings is a class and the dialog edits it in
 * place, callers see accepted changes through their own reference; Show returns true only when the
 * dialog result is true. The style list draws on an NGStyleController created for this plugin's
 * styles path.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTouchSliderNS
{
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        #region Fields (1)

        /// <summary>
        /// The instance the caller passed; written only on accept.
        /// </summary>
        private LayoutSettings layoutSettings;

        #endregion

        #region Properties (2)

        /// <summary>
        /// Registered as dependency properties, which makes them usable as data-binding sources.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig),
            new UIPropertyMetadata(null));

        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }
        public static readonly DependencyProperty StyleControllerProperty =
            DependencyProperty.Register("StyleController", typeof(NGStyleController),
            typeof(WindowConfig), new UIPropertyMetadata(null));

        #endregion

        #region Methods (8)

        // Public Methods (2) 

        public static bool Show(NGSession session, LayoutSettings layoutsettings)
        {
            WindowConfig w = new WindowConfig(session, layoutsettings) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            // ShowDialog returns a nullable bool, so a window closed without a result counts as
            // false.
            return w.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner)
        {
            WindowConfig w = new WindowConfig(session, layoutsettings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            return w.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner)
        {
            // Resolves the window that hosts the control and uses it as owner, so the dialog
            // centers over it.
            return Show(session, layoutsettings, NGUI.GetParentWindow(owner));
        }


        // Private Methods (6) 

        private bool Accept()
        {
            // Control values are copied only after validation passes; otherwise the object is left
            // unchanged and no DialogResult is set.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        void WriteToControls()
        {
            comboBoxCrop.SelectedRatio = layoutSettings.Crop;
            checkBoxPanorama.IsChecked = layoutSettings.Panorama;
            checkBoxShowBullets.IsChecked = layoutSettings.ShowNav;
            listBoxStyle.SelectedUID = layoutSettings.NavStyle;

            colorPickerA.SelectedColor = layoutSettings.ColorA;
            colorPickerB.SelectedColor = layoutSettings.ColorB;
            colorPickerFrame.SelectedColor = layoutSettings.ColorFrame;
        }

        void ReadFromControls()
        {
            layoutSettings.Crop = comboBoxCrop.SelectedRatio;
            // IsChecked is nullable; null counts as unchecked.
            layoutSettings.Panorama = checkBoxPanorama.IsChecked == true;
            layoutSettings.ShowNav = checkBoxShowBullets.IsChecked == true;
            layoutSettings.NavStyle = listBoxStyle.SelectedUID;

            layoutSettings.ColorA = colorPickerA.SelectedColor;
            layoutSettings.ColorB = colorPickerB.SelectedColor;
            layoutSettings.ColorFrame = colorPickerFrame.SelectedColor;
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
            // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the controls once, when the window loads.
            WriteToControls();
        }

        #endregion

        #region Constructors (1)

        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            Session = session;
            this.layoutSettings = layoutSettings;
            // Set before InitializeComponent so both properties already hold values when the XAML
            // content is built.
            StyleController = new NGStyleController(session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphtouchslider/styles/"); 
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Plain mutable holder passed by reference between editor and dialog.
        /// </summary>
        public class LayoutSettings
        {
            public ZalvaRo.NGPicture.CropSetting.CropRatios Crop;
            public bool Panorama;
            public bool ShowNav;
            public string NavStyle;

            public System.Windows.Media.Color ColorA;
            public System.Windows.Media.Color ColorB;
            public System.Windows.Media.Color ColorFrame;

        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Uses the static help path, since the dialog has no factory instance.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTouchSlider.HelpFileHelper, this);
        }
    }
}
