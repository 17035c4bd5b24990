/*
 * Provides the modal dialog that edits a teaser's string-keyed configuration dictionary. The
 * static Show overloads build the window with the caller's dictionary and session, then block in
 * ShowDialog. On Loaded, the stored values, or defaults for missing keys, are pushed into the
 * controls. OK runs validation and then writes every control back into the same dictionary, so the
 * caller sees changes only after an accepted dialog. The Defaults button resets the controls
 * without touching the dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using NGPluginTeaserPictureEdgeNS.Properties;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureEdgeNS
{
    /// <summary>
    /// Interaction logic for WindowEditConfig.xaml
    /// </summary>
    public partial class WindowEditConfig : Window
    {
        /// <summary>
        /// Registered as a dependency property with a null default, so XAML bindings can reach the
        /// session through the window's DataContext.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
                                                                                         "Session",
                                                                                         typeof(NGSession),
                                                                                         typeof(WindowEditConfig),
                                                                                         new UIPropertyMetadata(null));

        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }

            set
            {
                SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// The caller's dictionary is held by reference. Only ReadFromControls writes to it, so
        /// nothing changes when the dialog closes without OK.
        /// </summary>
        Dictionary<string, string> configuration;

        /// <summary>
        /// These are the keys stored in the dictionary. WriteToControls and ReadFromControls must
        /// agree on them for settings to round-trip.
        /// </summary>
        private const string IDColumns = "columns";
        private const string IDBackgroundColor = "backgroundcolor";
        private const string IDForegroundColor = "foregroundcolor";
        private const string IDPadding = "padding";
        private const string IDInnerPadding = "innerpadding";
        private const string IDCrop = "crop";
        private const string IDHover = "hover";
        private const string IDEdgePosition = "edgeposition";
        /// <summary>
        /// These are the values stored under the edge position key, one for each corner radio
        /// button.
        /// </summary>
        private const string ValueTopRight = "topright";
        private const string ValueTopLeft = "topleft";
        private const string ValueBottomRight = "bottomright";
        private const string ValueBottomLeft = "bottomleft";

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            this.Session = session;

            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads resolve against this window, including Session.
            DataContext = this;

            InitializeComponent();
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            var window = new WindowEditConfig(configuration, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and comparing with true turns both false and
            // null into false.
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            var window = new WindowEditConfig(configuration, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            // Resolves the control's containing window and delegates to the owner overload, so the
            // dialog is centred on that window.
            var window = NGUI.GetParentWindow(owner);
            return Show(configuration, session, window);
        }

        private bool Accept()
        {
            // Validation gates the write-back. If it fails, the dictionary is left as it was and
            // the dialog stays open.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }

        private void WriteToControls()
        {
            // The column count defaults to 4 when the key is missing. int.TryParse assigns its out
            // value even when it fails, so an unparsable stored value yields 0, not 4.
            int columns = 4;
            if (configuration.ContainsKey(IDColumns))
            {
                int.TryParse(configuration[IDColumns], out columns);
            }
            comboboxColumnCount.SelectedValue = columns;

            // Each setting below follows the same pattern: it uses the stored value when the key
            // exists, and otherwise the default that ResetToDefaults also applies.
            if (configuration.ContainsKey(IDCrop))
            {
                cropSelector.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(configuration[IDCrop], NGPicture.CropSetting.CropRatios.Ratio1by1);
            }
            else
            {
                cropSelector.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            }

            if (configuration.ContainsKey(IDBackgroundColor))
            {
                colorSelectorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackgroundColor], Colors.Transparent);
            }
            else
            {
                colorSelectorBackground.SelectedColor = Color.FromRgb(0, 0, 0);
            }

            if (configuration.ContainsKey(IDForegroundColor))
            {
                colorSelectorForeground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForegroundColor], Color.FromRgb(255, 255, 255));
            }
            else
            {
                colorSelectorForeground.SelectedColor = Color.FromRgb(255, 255, 255);
            }

            if (configuration.ContainsKey(IDPadding))
            {
                sliderPadding.Value = NG.StringToInt(configuration[IDPadding]);
            }
            else
            {
                sliderPadding.Value = 10;
            }

            if (configuration.ContainsKey(IDInnerPadding))
            {
                sliderInnerPadding.Value = NG.StringToInt(configuration[IDInnerPadding]);
            }
            else
            {
                sliderInnerPadding.Value = 8;
            }

            if (configuration.ContainsKey(IDHover))
            {
                checkBoxHover.IsChecked = NG.StringToBool(configuration[IDHover]);
            }
            else
            {
                checkBoxHover.IsChecked = true;
            }

            // Any unrecognised stored value falls into the default branch and selects bottom
            // right, the same as a missing key.
            if (configuration.ContainsKey("edgeposition"))
            {
                switch (configuration["edgeposition"])
                {
                    case ValueTopLeft:
                        radioTopLeft.IsChecked = true;
                        break;

                    case ValueTopRight:
                        radioTopRight.IsChecked = true;
                        break;

                    case ValueBottomLeft:
                        radioBottomLeft.IsChecked = true;
                        break;

                    case ValueBottomRight:
                    default:
                        radioBottomRight.IsChecked = true;
                        break;
                }
            }
            else
            {
                radioBottomRight.IsChecked = true;
            }
        }

        /// <summary>
        /// Mirrors the missing-key defaults in WriteToControls. A default changed in one place must
        /// also be changed in the other to keep them consistent.
        /// </summary>
        private void ResetToDefaults()
        {
            comboboxColumnCount.SelectedValue = 4;
            cropSelector.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            colorSelectorBackground.SelectedColor = Color.FromRgb(0, 0, 0);
            colorSelectorForeground.SelectedColor = Color.FromRgb(255, 255, 255);
            sliderPadding.Value = 10;
            sliderInnerPadding.Value = 8;
            checkBoxHover.IsChecked = true;
            radioBottomRight.IsChecked = true;
        }

        private void ReadFromControls()
        {
            // Every setting is written on each accept, so afterwards the dictionary holds all
            // eight keys, even ones that were missing when the dialog opened.
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);
            configuration[IDCrop] = NG.EnumToString(cropSelector.SelectedRatio);
            configuration[IDBackgroundColor] = NGColor.ConvertRGBToWebColor(colorSelectorBackground.SelectedColor);
            configuration[IDForegroundColor] = NGColor.ConvertRGBToWebColor(colorSelectorForeground.SelectedColor);
            // Slider values are doubles, and the cast truncates them toward zero; for example,
            // 10.7 is stored as 10.
            configuration[IDPadding] = NG.IntToString((int)sliderPadding.Value);
            configuration[IDInnerPadding] = NG.IntToString((int)sliderInnerPadding.Value);
            configuration[IDHover] = NG.BoolToString(checkBoxHover.IsChecked == true);

            // The radio buttons are tested in a fixed order and the first checked one wins. If
            // none of the first three is checked, bottom right is stored.
            if (radioTopLeft.IsChecked.Value)
            {
                configuration[IDEdgePosition] = ValueTopLeft;
            }
            else if (radioTopRight.IsChecked.Value)
            {
                configuration[IDEdgePosition] = ValueTopRight;
            }
            else if (radioBottomLeft.IsChecked.Value)
            {
                configuration[IDEdgePosition] = ValueBottomLeft;
            }
            else
            {
                configuration[IDEdgePosition] = ValueBottomRight;
            }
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
            // Setting DialogResult closes the window and makes ShowDialog return true. After a
            // failed Accept, the window stays open.
            if (Accept())
            {
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled each time the window loads, from the dictionary's current
            // contents.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help from the .chm path beside the plugin assembly, which the plugin class
            // computes.
            NGUI.ShowHelpForWindow(NGPluginTeaserPictureEdge.HelpFileHelper, this);
        }
    }
}
