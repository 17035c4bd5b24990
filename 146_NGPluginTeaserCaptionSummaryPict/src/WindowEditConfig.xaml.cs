using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserCaptionSummaryPictureNS
{
    /// <summary>   Window for editing the configuration. </summary>
    public partial class WindowEditConfig : Window
    {
        #region Session

        // using a DependencyProperty as the backing store for Session. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
            "Session", typeof(ZalvaRo.NGSession), typeof(WindowEditConfig),
            new UIPropertyMetadata(null));

        /// <summary>   Gets or sets the session. </summary>
        /// <value> The session. </value>
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region Members

        /// <summary>   The configuration. </summary>
        private Dictionary<string, string> configuration;

        /// <summary>   Configuration key of the border color. </summary>
        private const string IDBorderColor = "bordercolor";
        /// <summary>   Configuration key of the border width. </summary>
        private const string IDBorderWidth = "borderwidth";
        /// <summary>   Configuration key of the picture size. </summary>
        private const string IDPictureSize = "picturesize";
        /// <summary>   Configuration key of the more link. </summary>
        private const string IDShowMore = "showmore";

        #endregion

        #region Constructor

        /// <summary>   Initializes a new instance of the <see cref="WindowEditConfig"/> class. </summary>
        /// <param name="configuration">    The configuration. </param>
        /// <param name="session">          The session. </param>
        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            // The caller's dictionary is kept by reference, so Accept writes straight into it.
            this.configuration = configuration;
            this.Session = session;
            // Must run before InitializeComponent so XAML bindings to Session resolve against this
            // window.
            this.DataContext = this;
            InitializeComponent();
        }

        /// <summary>   Show dialog. </summary>
        /// <param name="configuration">    The configuration. </param>
        /// <param name="session">          The session. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session)
        {
            WindowEditConfig dlg = new WindowEditConfig(configuration, session);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns null or false when the window is closed without OK; only an
            // explicit true counts as success.
            return dlg.ShowDialog() == true;
        }
        /// <summary>   Show dialog. </summary>
        /// <param name="configuration">    The configuration. </param>
        /// <param name="session">          The session. </param>
        /// <param name="owner">            The owner. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session, Window owner)
        {
            WindowEditConfig dlg = new WindowEditConfig(configuration, session);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return dlg.ShowDialog() == true;
        }
        /// <summary>   Show dialog. </summary>
        /// <param name="configuration">    The configuration. </param>
        /// <param name="session">          The session. </param>
        /// <param name="owner">            The owner. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        public static bool Show(Dictionary<string, string> configuration, ZalvaRo.NGSession session, System.Windows.Controls.Control owner)
        {
            // Lets a caller pass any control inside a window; the dialog is then centred on that
            // control's window.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Handling

        /// <summary>	Loads the UI from the configuration. </summary>
        private void WriteToControls()
        {
            // colors
            if (configuration.ContainsKey(IDBorderColor))
            {
                // Falls back to the light grey 240,240,240 when the stored text cannot be
                // converted; this is the same colour used when the key is absent and by Defaults.
                colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBorderColor], System.Windows.Media.Color.FromRgb(240, 240, 240));
            }
            else 
            {
                colorSelectorBorder.SelectedColor = System.Windows.Media.Color.FromRgb(240, 240, 240);
            }
            
            // border width
            int borderWidth = 1;
            if (configuration.ContainsKey(IDBorderWidth)) 
            {
                // A failed parse leaves borderWidth at 0, not 1, because TryParse always
                // overwrites its out value.
                int.TryParse(configuration[IDBorderWidth], out borderWidth);
            }
            this.strokeSelectorWidth.SelectedWidth = borderWidth;

            // picture size
            int pictureSize = 2;
            if (configuration.ContainsKey(IDPictureSize)) 
            {
                // A failed parse sets pictureSize to 0, which the default branch below treats as
                // Medium.
                int.TryParse(configuration[IDPictureSize], out pictureSize);
            }
            // Only 1 and 3 are matched explicitly; every other value, including 0 and out-of-range
            // numbers, selects Medium, so exactly one radio button is always checked.
            switch (pictureSize) 
            {
                case 1:
                    radioPictureSize1.IsChecked = true;
                    break;
                case 3:
                    radioPictureSize3.IsChecked = true;
                    break;
                default:
                    radioPictureSize2.IsChecked = true;
                    break;
            }

            // more link
            if (configuration.ContainsKey(IDShowMore) && NG.StringToBool(configuration[IDShowMore]))
            {
                checkBoxShowMore.IsChecked = true;
            }
            else 
            {
                checkBoxShowMore.IsChecked = false;
            }


        }

        /// <summary>	Sets all controls to default state. </summary>
        private void ResetToDefaults()
        {
            // Mirrors the fallbacks in WriteToControls: light grey border, width 1, Medium
            // picture.
            this.colorSelectorBorder.SelectedColor = System.Windows.Media.Color.FromRgb(240, 240, 240);
            this.strokeSelectorWidth.SelectedWidth = 1;
            this.radioPictureSize2.IsChecked = true;
        }

        /// <summary>	Write the configuration from the UI into the configuration. </summary>
        private void ReadFromControls()
        {
            // Border Color
            configuration[IDBorderColor] = ZalvaRo.NGColor.ConvertRGBToWebColor(colorSelectorBorder.SelectedColor);
            // Border Width
            configuration[IDBorderWidth] = this.strokeSelectorWidth.SelectedWidth.ToString();
            // Picture Size
            if (radioPictureSize1.IsChecked == true)
            {
                // The radio buttons share one group, so at most one of these assignments runs; if
                // none is checked, the stored size is left unchanged.
                configuration[IDPictureSize] = "1";
            }
            if (radioPictureSize2.IsChecked == true)
            {
                configuration[IDPictureSize] = "2";
            }
            if (radioPictureSize3.IsChecked == true)
            {
                configuration[IDPictureSize] = "3";
            }
            // More Link
            configuration[IDShowMore] = NG.BoolToString(checkBoxShowMore.IsChecked == true);
        }

        /// <summary>	Validates this object. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        private bool Validate()
        {
            return true;
        }

        /// <summary>	Accepts this.
        /// 			All validation of data takes place here. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        private bool Accept()
        {
            if (Validate())
            {
                // Controls are copied into the dictionary only on acceptance; Cancel leaves the
                // caller's configuration untouched.
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>	Event handler. Called by buttonLanguage for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            WindowEditLanguageResourceDictionaries.Show(this.Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphteaser/language/langteaser.xml", this);
        }

        /// <summary>	Event handler. Called by buttonDefaults for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        /// <summary>	Event handler. Called by buttonCancel for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // nothing to do here
        }

        /// <summary>	Event handler. Called by buttonOK for click events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                this.DialogResult = true;
            }
        }

        /// <summary>	Event handler. Called by Window for loaded events. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded instead of in the constructor, so the named controls and their
            // templates exist before values are pushed into them.
            WriteToControls();
        }

        /// <summary>	Event handler. Called by CommandBindingHelp for executed events. </summary>
        /// <param name="sender">	Source of the event. </param>
        /// <param name="e">		Executed routed event information. </param>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Bound to ApplicationCommands.Help, so F1 anywhere in the window opens the plugin's
            // help file.
            NGUI.ShowHelpForWindow(NGPluginTeaserCaptionSummaryPicture.HelpFileHelper, this);
        }
        #endregion
    }
}
