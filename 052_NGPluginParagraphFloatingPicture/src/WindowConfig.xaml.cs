using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphFloatingPicturesNS
{
    /// <summary>
    /// Layout settings dialog
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// Link to an NGSession
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        //Class for public datamigarion
        public class LayoutSettings
        {
            public NGPicture.CropSetting.CropRatios Crop;
            public bool Panorama;
            public System.Windows.Media.Color TextColor;
            public string TextOverlay;
            public int Delay;
            public int TextSize;
            public bool TextBold;
            public bool TextItalic;
            public int ZoomDepth;
        }

        //Instance variables
        LayoutSettings layoutSettings;

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            // Session is set before InitializeComponent so bindings created by the XAML already
            // see it.
            this.Session = session;
            this.layoutSettings = layoutSettings;
            this.InitializeComponent();
        }

        /// <summary>
        /// Set the Dependency Session property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Show the dialog centered on the screen
        /// </summary>
        public static new bool Show(NGSession session, LayoutSettings layoutsettings)
        {
            WindowConfig window = new WindowConfig(session, layoutsettings);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (window.ShowDialog() == true);
        }

        /// <summary>
        /// Show the dialog centered on its owner window
        /// </summary>
        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner)
        {
            WindowConfig window = new WindowConfig(session, layoutsettings);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (window.ShowDialog() == true);
        }

        /// <summary>
        /// Show the dialog if a control is available instead of a window
        /// </summary>
        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner)
        {
            // Finds the window hosting the control so the dialog can center on it and stay modal
            // to it.
            return (Show(session, layoutsettings, NGUI.GetParentWindow(owner)));
        }

        /// <summary>
        /// When saving the settings
        /// </summary>
        private bool Accept()
        {
            // Settings are copied back only after validation passes; on failure the shared object
            // keeps its old values and the dialog stays open.
            if (Validate() == true)
            {
                ReadFromControls();
                return (true);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Copy local configuration setting to window
        /// </summary>
        private void WriteToControls()
        {
            // object to controls
            this.comboBoxCrop.SelectedRatio=layoutSettings.Crop;
            this.checkBoxPanorama.IsChecked=layoutSettings.Panorama;
            this.sliderDelay.Value=layoutSettings.Delay;
            this.textBoxOverlay.Text = layoutSettings.TextOverlay;
            this.colorOverlay.SelectedColor = layoutSettings.TextColor;
            this.sliderSize.Value = layoutSettings.TextSize;
            this.checkBoxBold.IsChecked=layoutSettings.TextBold;
            this.checkBoxItalic.IsChecked=layoutSettings.TextItalic;
            this.sliderZoomdepth.Value = layoutSettings.ZoomDepth;
            UpdateSize();
        }
        
        /// <summary>
        /// Copy local configuration setting from window
        /// </summary>
        private void ReadFromControls()
        {
            // controls to object
            this.layoutSettings.Crop=this.comboBoxCrop.SelectedRatio;
            // IsChecked is nullable; comparing with true turns an indeterminate state into false.
            this.layoutSettings.Panorama = this.checkBoxPanorama.IsChecked==true;
            // Slider values are doubles; the sliders snap to whole ticks, so the cast keeps the
            // chosen step, for example 7.0 becomes 7.
            this.layoutSettings.Delay = (int) this.sliderDelay.Value;
            this.layoutSettings.TextOverlay = this.textBoxOverlay.Text;
            this.layoutSettings.TextColor = this.colorOverlay.SelectedColor;
            this.layoutSettings.TextSize = (int) this.sliderSize.Value;
            this.layoutSettings.TextBold=this.checkBoxBold.IsChecked==true;
            this.layoutSettings.TextItalic=this.checkBoxItalic.IsChecked==true;
            this.layoutSettings.ZoomDepth = (int) this.sliderZoomdepth.Value;
        }

        /// <summary>
        /// Validate the input
        /// </summary>
        private bool Validate()
        {
            return (true);
        }

        /// <summary>
        /// Event handlers...
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel from configuration
        }

        /// <summary>
        /// Event handlers...
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Save configuration
            if (this.Accept())
            {               
                // Setting DialogResult closes the modal dialog and makes Show return true; Cancel
                // closes through IsCancel without touching layoutSettings.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Initialize the controls when the window is loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are filled on Loaded, after InitializeComponent has created them.
            WriteToControls(); // Initializes the configuration
        }

        /// <summary>
        /// Show the help
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryFloatingPictures.HelpFileHelper, this);
        }

        /// <summary>
        /// Update the size caption when the slider moves
        /// </summary>
        private void sliderSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateSize();
        }

        /// <summary>
        /// Looks up the caption resource matching the slider step, so slider value 3 reads key
        /// "size3"; a value outside 1 to 5 finds no resource and shows no text.
        /// </summary>
        private void UpdateSize()
        {
            this.textBlockSize.Text = (string)this.Resources["size" + ((int)this.sliderSize.Value).ToString()];
        }
    }
}
