/*
 * A modal WPF dialog edits the info box teaser's string-keyed configuration dictionary in place. A
 * static Show overload builds the window, which keeps the caller's dictionary and session, creates
 * one style controller for the bullet list box and one for the "more" list box, and opens modally.
 * On Loaded, WriteToControls fills every control from the dictionary, or from built-in defaults
 * where a key is missing. Only the OK path, through Accept and ReadFromControls, writes control
 * values back under the same keys and sets DialogResult so Show returns true; nothing else in the
 * window writes the dictionary, so Cancel or closing leaves it as it was.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserInfoBoxNS
{
    /// <summary>
    /// Interaction logic for WindowEditConfig.xaml
    /// </summary>
    public partial class WindowEditConfig : Window
    {
        /// <summary>
        /// Session is a dependency property with a null default, so the window can expose it to
        /// data binding, having set itself as its own DataContext in the constructor.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The caller's own dictionary instance, not a copy; ReadFromControls mutates it directly,
        /// which is how results reach the caller.
        /// </summary>
        private Dictionary<string, string> configuration;
        /// <summary>
        /// Each controller is rooted at a different style path under the session, one feeding the
        /// bullet list box and one the "more" list box.
        /// </summary>
        private NGStyleController styleControllerBullet;
        private NGStyleController styleControllerMore;

        /// <summary>
        /// These keys are the persisted names of the settings; WriteToControls and ReadFromControls
        /// must use the same constant for each setting, or saved values will not be read back.
        /// </summary>
        private const string IDInfoOnLeft = "infoonleft";
        private const string IDOpaque = "opaque";
        private const string IDOpacity = "opacity";
        private const string IDInfoWidth = "infowidth";
        private const string IDInfoCount = "infocount";
        private const string IDColorBackgroundCaptionIB = "colorbackgroundcaptionib";
        private const string IDColorTextCaptionIB = "colortextcaptionib";
        private const string IDColorBorder = "colorborder";
        private const string IDBulletStyle = "bulletstyle";
        private const string IDMoreStyle = "morestyle";
        private const string IDBorderWidth = "borderwidth";
        private const string IDWideRatio = "wideratio";
        private const string IDBulletColor = "bulletcolor";
        private const string IDMoreColor = "morecolor";

        /// <summary>
        /// Stored values for the info width setting; ValueDefault is also the style UID selected
        /// when no bullet or "more" style is stored.
        /// </summary>
        private const string ValueSmall = "small";
        private const string ValueMedium = "medium";
        private const string ValueLarge = "large";
        private const string ValueDefault = "default";

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            // Session must be assigned before the style controllers are built, because both
            // constructors take this.Session.
            this.configuration = configuration;
            this.Session = session;

            DataContext = this;

            this.styleControllerBullet = new NGStyleController(this.Session, "classes/plugins/ngpluginteaser/ngpluginteaserinfobox/styles/bullet/");
            this.styleControllerMore = new NGStyleController(this.Session, "classes/plugins/ngpluginteaser/ngpluginteaserinfobox/styles/more/");

            // InitializeComponent creates the named controls, so the list box assignments below
            // must come after it; Width and Height at this point hold the XAML values, which
            // become the minimum size.
            InitializeComponent();
            // Set initial & miniminal window sizes as they are in XAML file
            this.MinWidth = this.Width;
            this.MinHeight = this.Height;

            // Assign the style controllers to the appropriate listboxes
            this.listBoxBullet.StyleController = this.styleControllerBullet;
            this.listBoxMore.StyleController = this.styleControllerMore;
        }

        /// <summary>
        /// Centers on screen when there is no owner; ShowDialog returns null or false when the
        /// window is closed without OK, and both map to false here.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session) {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            bool? dialogResult = window.ShowDialog();

            return (dialogResult.HasValue && (dialogResult.Value == true));
        }

        /// <summary>
        /// Same as the screen-centered overload, but parented to owner and centered on it.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session) {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            bool? dialogResult = window.ShowDialog();
            return (dialogResult.HasValue && (dialogResult.Value == true));
        }

        /// <summary>
        /// Resolves the control's parent window through NGUI.GetParentWindow and delegates to the
        /// Window overload.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            return WindowEditConfig.Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Gate for the OK button: only when Validate passes are control values copied into the
        /// dictionary; on false nothing is written and, since buttonOK_Click then leaves
        /// DialogResult unset, the dialog stays open.
        /// </summary>
        private bool Accept()
        {
            if (this.Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// For each setting, a present key is parsed and a missing key falls back to a fixed
        /// default; for the two-way options the second radio button is the default, e.g. a missing
        /// or false "opaque" selects Transparent.
        /// </summary>
        private void WriteToControls()
        {
            // Info On Left
            if (configuration.ContainsKey(IDInfoOnLeft) && NG.StringToBool(configuration[IDInfoOnLeft]))
            {
                radioButtonPositionLeft.IsChecked = true;
            }
            else
            {
                radioButtonPositionRight.IsChecked = true;
            }

            // Opaque
            if (configuration.ContainsKey(IDOpaque) && NG.StringToBool(configuration[IDOpaque]))
            {
                radioButtonOpaque.IsChecked = true;
            }
            else
            {
                radioButtonTransparent.IsChecked = true;
            }

            // Small, medium or large item width
            if (configuration.ContainsKey(IDInfoWidth))
            {
                // Unknown values fall back like a missing key: "large" checks Large, while "huge"
                // or an absent key both check Medium.
                switch (configuration[IDInfoWidth])
                {
                    case ValueSmall:
                        {
                            radioButtonWidthSmall.IsChecked = true;
                            break;
                        }
                    case ValueMedium:
                        {
                            radioButtonWidthMedium.IsChecked = true;
                            break;
                        }
                    case ValueLarge:
                        {
                            radioButtonWidthLarge.IsChecked = true;
                            break;
                        }
                    default:
                        {
                            radioButtonWidthMedium.IsChecked = true;
                            break;
                        }
                }
            }
            else
            {
                radioButtonWidthMedium.IsChecked = true;
            }

            // Wide ratio on or off
            if (configuration.ContainsKey(IDWideRatio) && NG.StringToBool(configuration[IDWideRatio]))
            {
                radioButtonRatioWide.IsChecked = true;
            }
            else
            {
                radioButtonRatioDefault.IsChecked = true;
            }

            // Background color
            if (configuration.ContainsKey(IDColorBackgroundCaptionIB))
            {
                // The color used for a missing key is also passed as the conversion's fallback
                // argument, so both paths agree on black here.
                colorSelectorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBackgroundCaptionIB], System.Windows.Media.Colors.Black);
            }
            else
            {
                colorSelectorBackground.SelectedColor = System.Windows.Media.Colors.Black;
            }

            // Text color
            if (configuration.ContainsKey(IDColorTextCaptionIB))
            {
                colorSelectorText.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorTextCaptionIB], System.Windows.Media.Colors.White);
            }
            else
            {
                colorSelectorText.SelectedColor = System.Windows.Media.Colors.White;
            }

            // Border color
            if (configuration.ContainsKey(IDColorBorder))
            {
                colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBorder], System.Windows.Media.Colors.Black);
            }
            else
            {
                colorSelectorBorder.SelectedColor = System.Windows.Media.Colors.Black;
            }

            // Opacity in percent
            if (configuration.ContainsKey(IDOpacity))
            {
                sliderOpacity.SelectedOpacity = NG.StringToInt(configuration[IDOpacity]);
            }
            else
            {
                // 70 percent is the default opacity, matching ResetToDefaults.
                sliderOpacity.SelectedOpacity = 70;
            }

            // Item count
            if (configuration.ContainsKey(IDInfoCount))
            {
                // The combo box allows 1 to 5 (MinValue/MaxValue in XAML); the stored count is
                // assigned as read.
                comboBoxItemCount.SelectedValue = NG.StringToInt(configuration[IDInfoCount]);
            }
            else
            {
                comboBoxItemCount.SelectedValue = 3;
            }

            // Style of bullet
            if (configuration.ContainsKey(IDBulletStyle))
            {
                // The stored UID is handed to the list box unchanged; the style controller's
                // entries determine what it matches.
                listBoxBullet.SelectedUID = configuration[IDBulletStyle];
            }
            else
            {
                listBoxBullet.SelectedUID = ValueDefault;
            }

            // Style of more
            if (configuration.ContainsKey(IDMoreStyle))
            {
                listBoxMore.SelectedUID = configuration[IDMoreStyle];
            }
            else
            {
                listBoxMore.SelectedUID = ValueDefault;
            }

            // Width of border
            if (configuration.ContainsKey(IDBorderWidth))
            {
                strokeSelectorWidth.SelectedWidth = NG.StringToInt(configuration[IDBorderWidth]);
            }
            else
            {
                strokeSelectorWidth.SelectedWidth = 1;
            }

            // Color of bullet
            if (configuration.ContainsKey(IDBulletColor))
            {
                colorSelectorStyle.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBulletColor], System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
            else
            {
                colorSelectorStyle.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            }

            // Color of more
            if (configuration.ContainsKey(IDMoreColor))
            {
                colorSelectorMore.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDMoreColor], System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
            else
            {
                colorSelectorMore.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            }
        }

        /// <summary>
        /// Changes only the controls, not the dictionary, so the defaults take effect only if the
        /// user then presses OK; these values must stay in step with the missing-key branches of
        /// WriteToControls.
        /// </summary>
        private void ResetToDefaults()
        {
            radioButtonPositionRight.IsChecked = true;
            radioButtonTransparent.IsChecked = true;
            radioButtonWidthMedium.IsChecked = true;
            radioButtonRatioDefault.IsChecked = true;
            colorSelectorBackground.SelectedColor = System.Windows.Media.Colors.Black;
            colorSelectorText.SelectedColor = System.Windows.Media.Colors.White;
            colorSelectorBorder.SelectedColor = System.Windows.Media.Colors.Black;
            sliderOpacity.SelectedOpacity = 70;
            comboBoxItemCount.SelectedValue = 3;
            listBoxBullet.SelectedUID = ValueDefault;
            listBoxMore.SelectedUID = ValueDefault;
            strokeSelectorWidth.SelectedWidth = 1;
            colorSelectorMore.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            colorSelectorStyle.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
        }

        /// <summary>
        /// Thirteen keys are written unconditionally, so after OK the dictionary holds them even if
        /// they were absent before; info width is written only when one of its three radio buttons
        /// is checked.
        /// </summary>
        private void ReadFromControls()
        {
            // Info on left
            configuration[IDInfoOnLeft] = NG.BoolToString(radioButtonPositionLeft.IsChecked == true);

            // Opaque
            configuration[IDOpaque] = NG.BoolToString(radioButtonOpaque.IsChecked == true);

            // Small, medium or large item width
            if (radioButtonWidthSmall.IsChecked == true)
            {
                configuration[IDInfoWidth] = ValueSmall;
            }
            if (radioButtonWidthMedium.IsChecked == true)
            {
                configuration[IDInfoWidth] = ValueMedium;
            }
            if (radioButtonWidthLarge.IsChecked == true)
            {
                configuration[IDInfoWidth] = ValueLarge;
            }

            // Background color
            configuration[IDColorBackgroundCaptionIB] = NGColor.ConvertRGBToWebColor(colorSelectorBackground.SelectedColor);

            // Text color
            configuration[IDColorTextCaptionIB] = NGColor.ConvertRGBToWebColor(colorSelectorText.SelectedColor);

            // Border color
            configuration[IDColorBorder] = NGColor.ConvertRGBToWebColor(colorSelectorBorder.SelectedColor);

            // Opacity
            configuration[IDOpacity] = NG.IntToString(sliderOpacity.SelectedOpacity);

            // Item Count
            configuration[IDInfoCount] = NG.IntToString(comboBoxItemCount.SelectedValue);

            // style bullet
            configuration[IDBulletStyle] = listBoxBullet.SelectedUID;

            // style more
            configuration[IDMoreStyle] = listBoxMore.SelectedUID;

            // border width
            configuration[IDBorderWidth] = NG.IntToString(strokeSelectorWidth.SelectedWidth);

            // Wide or default ratio
            configuration[IDWideRatio] = NG.BoolToString(radioButtonRatioWide.IsChecked == true);

            // color of bullet
            configuration[IDBulletColor] = NGColor.ConvertRGBToWebColor(colorSelectorStyle.SelectedColor);

            // color of more
            configuration[IDMoreColor] = NGColor.ConvertRGBToWebColor(colorSelectorMore.SelectedColor);
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            this.ResetToDefaults();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog in Show return
        /// true.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Controls are filled on Loaded, after the constructor has assigned the style controllers
        /// to the list boxes, so style selections are set once their controllers are in place.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        /// <summary>
        /// Opacity only matters in transparent mode, so the slider is disabled while Opaque is
        /// selected; its value is kept.
        /// </summary>
        private void radioButtonOpaque_Checked(object sender, RoutedEventArgs e)
        {
            sliderOpacity.IsEnabled = false;
        }

        /// <summary>
        /// Re-enables the slider with whatever value it held before Opaque was chosen.
        /// </summary>
        private void radioButtonTransparent_Checked(object sender, RoutedEventArgs e)
        {
            sliderOpacity.IsEnabled = true;
        }

        /// <summary>
        /// Opens help for this window from the CHM file that HelpFileHelper locates next to the
        /// plugin assembly, named after the assembly.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginTeaserInfoBox.HelpFileHelper, this);
        }
    }
}
