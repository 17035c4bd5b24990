/*
 * Modal dialog that edits a caller-owned LayoutSettings object in place. A Show overload creates
 * the window and centres it on the screen or on an owner, then returns true only when OK was
 * accepted. On load the settings are copied into the controls. OK copies them back through Accept,
 * so a cancelled dialog leaves the object untouched. Two style controllers, each rooted at a style
 * path for navigation or bullets, are set before the XAML is built.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginParagraphProSliderNS
{
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// The caller's instance, not a copy; ReadFromControls writes straight into it.
        /// </summary>
        private LayoutSettings settings;

        #region Surface Properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty StyleControllerNavProperty =
            DependencyProperty.Register("StyleControllerNav", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));

        public NGStyleController StyleControllerNav
        {
            get { return (NGStyleController)GetValue(StyleControllerNavProperty); }
            set { SetValue(StyleControllerNavProperty, value); }
        }

        public static readonly DependencyProperty StyleControllerBulletsProperty =
            DependencyProperty.Register("StyleControllerBullets", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));

        public NGStyleController StyleControllerBullets
        {
            get { return (NGStyleController)GetValue(StyleControllerBulletsProperty); }
            set { SetValue(StyleControllerBulletsProperty, value); }
        }

        #endregion


        #region Static Methods


        /// <summary>
        /// Returns true only when the dialog closed with DialogResult true, which buttonOK_Click
        /// sets.
        /// </summary>
        public static bool Show(NGSession session, LayoutSettings settings)
        {
            var window = new WindowConfig(session, settings);

            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings settings, Window owner)
        {
            var window = new WindowConfig(session, settings);

            window.Owner = owner;
            // Centres on the given owner instead of the screen.
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings settings, Control owner)
        {
            // Resolves the control's window and uses it as owner.
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }

        #endregion
        #region Constructors + Destroctuctor


        public WindowConfig(NGSession session, LayoutSettings settings)
        {
            Session = session;
            this.settings = settings;

            // Each controller lists the styles under its own path, one for navigation and one for
            // bullets.
            StyleControllerNav = new NGStyleController(session, @"/classes/plugins/ngpluginparagraph/ngpluginparagraphproslider/styles/nav/");
            StyleControllerBullets = new NGStyleController(session, @"/classes/plugins/ngpluginparagraph/ngpluginparagraphproslider/styles/bullet/");



            // The session and controllers are assigned before InitializeComponent, so they are
            // already set when the XAML is built.
            InitializeComponent();
        }
		#endregion

        #region Private Methods

        /// <summary>
        /// Writes the controls into settings only when Validate succeeds, so OK never leaves
        /// settings half-updated.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Called from Window_Loaded, once the controls exist.
        /// </summary>
        private void WriteToControls()
        {
            comboBoxCropRatio.SelectedRatio = settings.Crop;
            listBoxStyleBullets.SelectedUID = settings.BulletStyle;
            listBoxStyleNav.SelectedUID = settings.NavStyle;
            colorSelectorNav.SelectedColor = settings.NavColor;
            colorSelectorBullets.SelectedColor = settings.BulletColor;
            textBoxMore.Text = settings.More;
            checkBoxTouch.IsChecked = settings.Touch;
        }


        private void ReadFromControls()
        {
            settings.Crop = comboBoxCropRatio.SelectedRatio;
            settings.BulletStyle = listBoxStyleBullets.SelectedUID;
            settings.NavStyle = listBoxStyleNav.SelectedUID;
            settings.NavColor = colorSelectorNav.SelectedColor;
            settings.BulletColor = colorSelectorBullets.SelectedColor;
            settings.More = textBoxMore.Text;
            // IsChecked is nullable; an undetermined (null) state is stored as false.
            settings.Touch = checkBoxTouch.IsChecked == true;
        }
        

        private bool Validate()
        {
            // Accepts every input, so Accept always copies the controls.
            return true;
        }

        #endregion Private Methods

        #region Event Handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }



        #endregion Event Handlers

        #region Inner class defintions

        /// <summary>
        /// Mutable holder passed by reference between the editor control and this dialog; the
        /// dialog's edits are seen by the editor without copying.
        /// </summary>
        public class LayoutSettings
        {
            public NGPicture.CropSetting.CropRatios Crop;
            public string NavStyle;
            public Color NavColor;
            public string BulletStyle;
            public Color BulletColor;
            public string More;
            public bool Touch;
        }
        #endregion Inner class defintions
    }
}
