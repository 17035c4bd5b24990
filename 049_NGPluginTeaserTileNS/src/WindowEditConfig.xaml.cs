/*
 * Runs the modal dialog that edits the tile's settings, which are held as a string dictionary
 * under ten fixed keys. A Show overload builds the window, and on Loaded the stored strings are
 * parsed into the controls, with defaults for missing keys. Only the OK button copies the control
 * values back into the same dictionary and sets DialogResult, so Show returns true only on that
 * path. The Defaults button resets the controls without touching the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserTileNS
{
    public partial class WindowEditConfig : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession),
                                                                                typeof(WindowEditConfig), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private Dictionary<string, string> configuration;

        private const String IDColumns = "columns";
        private const String IDBackgroundColor = "backgroundcolor";
        private const String IDForegroundColor = "foregroundcolor";
        private const String IDPadding = "padding";
        private const String IDInnerPadding = "innerpadding";
        private const String IDCropPicture = "croppicture";
        private const String IDCropText = "croptext";
        private const String IDHover = "hover";
        private const String IDShadow = "shadow";
        private const String IDPictureTop = "picturetop";

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            Session = session;
            // DataContext is set before InitializeComponent, so XAML bindings resolve against this
            // window, including Session.
            this.DataContext = this;
            InitializeComponent();
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig win = new WindowEditConfig(configuration, session);
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and closing the window without OK gives false
            // here.
            return win.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig win = new WindowEditConfig(configuration, session);
            win.Owner = owner;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return win.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            // Resolves the control's parent window and reuses the owner overload.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }


        private bool Accept()
        {
            // Validate always returns true, so every call reads the controls and reports success.
            if (Validate())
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
        /// Called from Window_Loaded, after the named controls exist. Each missing key falls back
        /// to the same value ResetToDefaults uses.
        /// </summary>
        private void WriteToControls()
        {
            int numCoulmns = 3;
            if (configuration.ContainsKey(IDColumns))
            {
                // When parsing fails, TryParse sets the out value to 0. A stored "abc" therefore
                // selects 0 columns, not the default 3.
                Int32.TryParse(configuration[IDColumns], out numCoulmns);
            }
            comboboxColumnCount.SelectedValue = numCoulmns;
            if (configuration.ContainsKey(IDCropPicture))
            {
                cropSelectorPicture.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(configuration[IDCropPicture],
                    NGPicture.CropSetting.CropRatios.Ratio4by3);
            }
            else
            {
                cropSelectorPicture.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (configuration.ContainsKey(IDCropText))
            {
                cropSelectorText.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(configuration[IDCropText],
                    NGPicture.CropSetting.CropRatios.Ratio4by3);
            }
            else
            {
                cropSelectorText.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            }
            if (configuration.ContainsKey(IDBackgroundColor))
            {
                colorSelectorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackgroundColor], Colors.White);
            }
            else
            {
                colorSelectorBackground.SelectedColor = Colors.White;
            }
            if (configuration.ContainsKey(IDForegroundColor))
            {
                colorSelectorForeground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForegroundColor], Colors.Black);
            }
            else
            {
                colorSelectorForeground.SelectedColor = Colors.Black;
            }
            if (configuration.ContainsKey(IDPadding))
            {
                sliderPadding.Value = NG.StringToInt(configuration[IDPadding]);
            }
            else
            {
                sliderPadding.Value = 20;
            }
            if (configuration.ContainsKey(IDInnerPadding))
            {
                sliderInnerPadding.Value = NG.StringToInt(configuration[IDInnerPadding]);
            }
            else
            {
                sliderInnerPadding.Value = 20;
            }
            if (configuration.ContainsKey(IDHover))
            {
                checkBoxHover.IsChecked = NG.StringToBool(configuration[IDHover]);
            }
            else
            {
                checkBoxHover.IsChecked = true;
            }
            if (configuration.ContainsKey(IDShadow))
            {
                // Hover is set before shadow. So when this line changes the shadow box to
                // unchecked, its handler clears and disables hover even if the stored hover value
                // was true.
                checkBoxShadow.IsChecked = NG.StringToBool(configuration[IDShadow]);
            }
            else
            {
                checkBoxShadow.IsChecked = true;
            }
            if (configuration.ContainsKey(IDPictureTop))
            {
                // A false value checks the text-top radio button instead of unchecking the
                // picture-top one.
                if (NG.StringToBool(configuration[IDPictureTop]))
                    radioButtonPictureTop.IsChecked = true;
                else
                    radioButtonTextTop.IsChecked = true;
            }
            else
            {
                radioButtonPictureTop.IsChecked = true;
            }
        }

        /// <summary>
        /// Changes only the controls. The dictionary stays as it was until OK runs
        /// ReadFromControls.
        /// </summary>
        private void ResetToDefaults()
        {
            comboboxColumnCount.SelectedValue = 3;
            cropSelectorPicture.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            cropSelectorText.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio4by3;
            colorSelectorBackground.SelectedColor = Colors.White;
            colorSelectorForeground.SelectedColor = Colors.Black;
            sliderPadding.Value = 20;
            sliderInnerPadding.Value = 20;
            checkBoxHover.IsChecked = true;
            checkBoxShadow.IsChecked = true;
            radioButtonPictureTop.IsChecked = true;
        }

        /// <summary>
        /// Writes all ten keys, so after OK the dictionary holds every key, whatever it held
        /// before.
        /// </summary>
        private void ReadFromControls()
        {
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);
            configuration[IDCropPicture] = NG.EnumToString(cropSelectorPicture.SelectedRatio);
            configuration[IDCropText] = NG.EnumToString(cropSelectorText.SelectedRatio);
            configuration[IDBackgroundColor] = NGColor.ConvertRGBToWebColor(colorSelectorBackground.SelectedColor);
            configuration[IDForegroundColor] = NGColor.ConvertRGBToWebColor(colorSelectorForeground.SelectedColor);
            // The cast truncates the slider value, so 20.7 is stored as "20".
            configuration[IDPadding] = NG.IntToString((int)sliderPadding.Value);
            configuration[IDInnerPadding] = NG.IntToString((int)sliderInnerPadding.Value);
            configuration[IDHover] = NG.BoolToString(checkBoxHover.IsChecked == true);
            configuration[IDShadow] = NG.BoolToString(checkBoxShadow.IsChecked == true);
            // A null or false IsChecked compares unequal to true, so if neither radio button is
            // checked, "picture on top" is stored as false.
            configuration[IDPictureTop] = NG.BoolToString(radioButtonPictureTop.IsChecked == true);
        }

        private bool Validate()
        {
            return true;
        }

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
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Opens help from the .chm path built next to the plugin assembly.
            ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginTeaserTile.HelpFileHelper, this);
        }

        private void CheckBoxShadow_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still building controls, before
            // checkBoxHover is assigned, so the null check guards that case.
            if (checkBoxHover != null)
            {
                checkBoxHover.IsEnabled = true;
            }
        }

        /// <summary>
        /// With shadow off, hover is cleared and locked. Re-checking shadow only re-enables hover
        /// and does not restore its earlier tick.
        /// </summary>
        private void CheckBoxShadow_Unchecked(object sender, RoutedEventArgs e)
        {
            if (checkBoxHover != null)
            {
                checkBoxHover.IsEnabled = false;
                checkBoxHover.IsChecked = false;
            }
        }
    }
}
