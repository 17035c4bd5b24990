/*
 * A modal dialog that edits the teaser's settings, which are held in a string-to-string
 * dictionary. A static Show overload builds the window, and on load WriteToControls copies each
 * known key into its control, using built-in defaults for absent keys. The Defaults button
 * reapplies those defaults to the controls only. OK runs Accept, which writes the controls back
 * into the same dictionary object the caller passed and closes the dialog with a true result. Any
 * other way out leaves the dictionary untouched, and Show returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserAnimatedBoxNS
{
    public partial class WindowEditConfig : Window
    {
        #region Constants

        /// <summary>
        /// These keys name the entries in the dictionary. Renaming one means WriteToControls no
        /// longer finds values stored under the old key, and ReadFromControls writes under the new
        /// one.
        /// </summary>
        private const String IDInfoOnLeft = "infoonleft";
        private const String IDOpaque = "opaque";
        private const String IDOpacity = "opacity";
        private const String IDInfoWidth = "infowidth";
        private const String IDColorBackgroundCaptionIB = "colorbackgroundcaptionib";
        private const String IDColorTextCaptionIB = "colortextcaptionib";
        private const String IDColorBorder = "colorborder";
        private const String IDColorBackgroundCountdown = "colorbackgroundcountdown";
        private const String IDColorForegroundCountdown = "colorforegroundcountdown";
        private const String IDAnimateSlide = "animateslide";
        private const String IDDelay = "delay";
        private const String IDBorderWidth = "borderwidth";
        private const String IDWideRatio = "wideratio";

        /// <summary>
        /// Stored values for the info width key. WriteToControls maps each to its radio button, and
        /// ReadFromControls writes them back.
        /// </summary>
        private const String ValueSmall = "small";
        private const String ValueMedium = "medium";
        private const String ValueLarge = "large";
        private const String ValueDefault = "large";

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Backs the Session property so it can serve as a binding source, since DataContext is the
        /// window itself.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));

        #endregion

        #region Attributes

        /// <summary>
        /// Holds the caller's dictionary by reference. ReadFromControls assigns into it directly,
        /// so changes are visible to the caller after Show returns.
        /// </summary>
        private Dictionary<String, String> configuration;

        #endregion

        #region Construction

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            this.Session = session;
            // Set before InitializeComponent so bindings created while loading the markup already
            // resolve against this window and its Session.
            this.DataContext = this;

            InitializeComponent();
        }

        #endregion

        #region Public Interface

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Centers on screen when no owner is given; the other overloads place the dialog over an
        /// owning window.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // ShowDialog returns null or false unless DialogResult was set to true, which only
            // buttonOK_Click does after a successful Accept.
            bool? result = window.ShowDialog();
            return (result == true);
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            bool? result = window.ShowDialog();
            return (result == true);
        }

        /// <summary>
        /// Resolves the control's window with NGUI.GetParentWindow and delegates to the Window
        /// overload.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            return (Show(configuration, session, NGUI.GetParentWindow(owner)));
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Writes the controls into the dictionary only when Validate passes. A false result leaves
        /// both the dictionary and the open dialog unchanged.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return (true);
            }
            return (false);
        }

        private void WriteToControls()
        {
            // Each boolean option checks its first radio button only when the key exists and
            // parses as true. A missing key or a false value selects the alternative; for example,
            // no infoonleft key selects the right position.
            if (configuration.ContainsKey(IDInfoOnLeft) && NG.StringToBool(configuration[IDInfoOnLeft]))
            {
                radioButtonPositionLeft.IsChecked = true;
            }
            else
            {
                radioButtonPositionRight.IsChecked = true;
            }

            if (configuration.ContainsKey(IDOpaque) && NG.StringToBool(configuration[IDOpaque]))
            {
                radioButtonOpaque.IsChecked = true;
            }
            else
            {
                radioButtonTransparent.IsChecked = true;
            }

            if (configuration.ContainsKey(IDWideRatio) && NG.StringToBool(configuration[IDWideRatio]))
            {
                radioButtonRatioWide.IsChecked = true;
            }
            else
            {
                radioButtonRatioDefault.IsChecked = true;
            }

            // Unrecognised width values fall back to medium. A stored value of huge therefore
            // shows medium and, unless changed, is saved back as medium on OK.
            if (configuration.ContainsKey(IDInfoWidth))
            {
                switch (configuration[IDInfoWidth])
                {
                    case ValueSmall:
                        radioButtonWidthSmall.IsChecked = true;
                        break;

                    case ValueMedium:
                        radioButtonWidthMedium.IsChecked = true;
                        break;

                    case ValueLarge:
                        radioButtonWidthLarge.IsChecked = true;
                        break;

                    default:
                        radioButtonWidthMedium.IsChecked = true;
                        break;
                }
            }
            else
            {
                radioButtonWidthMedium.IsChecked = true;
            }

            if (configuration.ContainsKey(IDColorBackgroundCaptionIB))
            {
                // The fallback color passed to the converter matches the default used when the key
                // is absent, Black here. Every color key below follows the same pattern with its
                // own default.
                colorSelectorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBackgroundCaptionIB], Colors.Black);
            }
            else
            {
                colorSelectorBackground.SelectedColor = Colors.Black;
            }

            if (configuration.ContainsKey(IDColorTextCaptionIB))
            {
                colorSelectorText.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorTextCaptionIB], Colors.White);
            }
            else
            {
                colorSelectorText.SelectedColor = Colors.White;
            }

            if (configuration.ContainsKey(IDColorBorder))
            {
                colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBorder], Colors.Black);
            }
            else
            {
                colorSelectorBorder.SelectedColor = Colors.Black;
            }

            // Opacity is loaded even when the opaque option is selected; a missing key gives 70.
            if (configuration.ContainsKey(IDOpacity))
            {
                sliderOpacity.SelectedOpacity = NG.StringToInt(configuration[IDOpacity]);
            }
            else
            {
                sliderOpacity.SelectedOpacity = 70;
            }

            if (configuration.ContainsKey(IDBorderWidth))
            {
                strokeSelectorWidth.SelectedWidth = NG.StringToInt(configuration[IDBorderWidth]);
            }
            else
            {
                strokeSelectorWidth.SelectedWidth = 1;
            }

            if (configuration.ContainsKey(IDColorBackgroundCountdown))
            {
                colorSelectorBackgroundTimer.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBackgroundCountdown], Colors.Black);
            }
            else
            {
                colorSelectorBackgroundTimer.SelectedColor = Colors.Black;
            }

            if (configuration.ContainsKey(IDColorForegroundCountdown))
            {
                colorSelectorForegroundTimer.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorForegroundCountdown], Colors.White);
            }
            else
            {
                colorSelectorForegroundTimer.SelectedColor = Colors.White;
            }

            if (configuration.ContainsKey(IDAnimateSlide) && NG.StringToBool(configuration[IDAnimateSlide]))
            {
                radioButtonAnimateSlide.IsChecked = true;
            }
            else
            {
                radioButtonAnimateFade.IsChecked = true;
            }

            // Matches a combo box item by its integer value; a missing key selects 5.
            if (configuration.ContainsKey(IDDelay))
            {
                comboBoxDelay.SelectedValue = NG.StringToInt(configuration[IDDelay]);
            }
            else
            {
                comboBoxDelay.SelectedValue = 5;
            }
        }

        /// <summary>
        /// Restores the values WriteToControls uses for missing keys, applied to the controls only.
        /// Nothing reaches the dictionary until OK runs Accept.
        /// </summary>
        private void ResetToDefaults()
        {
            radioButtonPositionRight.IsChecked = true;
            radioButtonTransparent.IsChecked = true;
            radioButtonWidthMedium.IsChecked = true;

            colorSelectorBackground.SelectedColor = Colors.Black;
            colorSelectorText.SelectedColor = Colors.White;
            colorSelectorBorder.SelectedColor = Colors.Black;
            sliderOpacity.SelectedOpacity = 70;
            strokeSelectorWidth.SelectedWidth = 1;
            colorSelectorBackgroundTimer.SelectedColor = Colors.Black;
            colorSelectorForegroundTimer.SelectedColor = Colors.White;
            radioButtonAnimateFade.IsChecked = true;
            comboBoxDelay.SelectedValue = 5;
        }

        /// <summary>
        /// Overwrites each key except info width from the current control state, so keys that were
        /// absent are added. Each boolean is stored as NG.BoolToString of whether its first option
        /// is checked.
        /// </summary>
        private void ReadFromControls()
        {
            configuration[IDInfoOnLeft] = NG.BoolToString(radioButtonPositionLeft.IsChecked == true);
            configuration[IDOpaque] = NG.BoolToString(radioButtonOpaque.IsChecked == true);

            // These are three independent checks. If none of the width buttons is checked, the
            // existing infowidth value stays as it was.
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

            configuration[IDColorBackgroundCaptionIB] = NGColor.ConvertRGBToWebColor(colorSelectorBackground.SelectedColor);
            configuration[IDColorTextCaptionIB] = NGColor.ConvertRGBToWebColor(colorSelectorText.SelectedColor);
            configuration[IDColorBorder] = NGColor.ConvertRGBToWebColor(colorSelectorBorder.SelectedColor);
            configuration[IDOpacity] = NG.IntToString(sliderOpacity.SelectedOpacity);
            configuration[IDBorderWidth] = NG.IntToString(strokeSelectorWidth.SelectedWidth);
            configuration[IDColorBackgroundCountdown] = NGColor.ConvertRGBToWebColor(colorSelectorBackgroundTimer.SelectedColor);
            configuration[IDColorForegroundCountdown] = NGColor.ConvertRGBToWebColor(colorSelectorForegroundTimer.SelectedColor);
            configuration[IDAnimateSlide] = NG.BoolToString(radioButtonAnimateSlide.IsChecked == true);
            // SelectedValue goes straight to NG.IntToString, matching the integer values set in
            // WriteToControls.
            configuration[IDDelay] = NG.IntToString(comboBoxDelay.SelectedValue);
            configuration[IDWideRatio] = NG.BoolToString(radioButtonRatioWide.IsChecked == true);
        }

        private bool Validate()
        {
            return (true);
        }

        #endregion

        #region Event & Command Handlers

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                // When Accept fails, the dialog stays open.
                DialogResult = true;
            }
        }

        // Window

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the controls from the dictionary the constructor stored.
            WriteToControls();
        }

        private void radioButtonOpaque_Checked(object sender, RoutedEventArgs e)
        {
            // The slider is disabled while opaque is chosen and re-enabled for transparent. Its
            // value is still saved either way.
            sliderOpacity.IsEnabled = false;
        }

        private void radioButtonTransparent_Checked(object sender, RoutedEventArgs e)
        {
            sliderOpacity.IsEnabled = true;
        }

        // Help

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help file whose path NGPluginTeaserAnimatedBox.HelpFileHelper builds
            // beside the plugin assembly.
            NGUI.ShowHelpForWindow(NGPluginTeaserAnimatedBox.HelpFileHelper, this);
        }

        #endregion
    }
}
