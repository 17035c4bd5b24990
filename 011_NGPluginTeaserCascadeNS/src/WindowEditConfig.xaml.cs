/*
 * Modal dialog that edits a teaser's string-keyed configuration in place. A Show overload builds
 * the window, and its Loaded event copies the dictionary into the controls. The Defaults button
 * resets only the controls, while OK validates and then writes every control back into the
 * caller's dictionary before closing with a true result. The dictionary therefore changes only
 * when Show returns true, and an accepted dialog leaves every key it handles filled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserCascadeNS {

    public partial class WindowEditConfig : Window {

        /// <summary>
        /// Keys shared by WriteToControls and ReadFromControls; renaming one stops configurations
        /// stored under the old key from being read.
        /// </summary>
        private const string IDColumns = "columns";
        private const string IDCrop = "crop";
        private const string IDForeground = "foreground";
        private const string IDBackground = "background";
        private const string IDBackgroundFill = "backgroundfill";
        private const string IDPanorama = "panorama";
        private const string IDPadding = "padding";
        private const string IDInnerPadding = "innerpadding";
        private const string IDRows = "rows";
        private const string IDTextShow = "textshow";
        private const string IDShadow = "shadow";
        private const string IDHover = "hover";
        private const string IDLazy = "lazy";

        /// <summary>
        /// Used for both the outer and inner padding sliders, both when no value is stored and on
        /// reset.
        /// </summary>
        private const double DefaultPadding = 20;

        private static readonly Color DefaultForeground = Color.FromRgb (68, 68, 68);
        private static readonly Color DefaultBackground = Color.FromRgb (255, 255, 255);

        public static readonly DependencyProperty SessionProperty =
                DependencyProperty.Register ("Session", typeof (NGSession), typeof (WindowEditConfig), new UIPropertyMetadata (null));

        /// <summary>
        /// The caller's dictionary, held by reference so that ReadFromControls updates it directly.
        /// </summary>
        private Dictionary<string, string> configuration;

        public NGSession Session {
            get { return (NGSession) GetValue (SessionProperty); }
            set { SetValue (SessionProperty, value); }
        }

        public WindowEditConfig (Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            // Session and DataContext are set before InitializeComponent, so bindings created
            // while the XAML loads already see this window and its Session.
            Session = session;
            DataContext = this;
            InitializeComponent ();
        }

        /// <summary>
        /// Returns true only if the dialog closed with DialogResult true, which happens only in
        /// buttonOK_Click after Accept succeeds; a null result counts as false.
        /// </summary>
        public static bool Show (Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig (configuration, session) {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            return window.ShowDialog () == true;
        }

        public static bool Show (Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig (configuration, session) {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            return window.ShowDialog () == true;
        }

        /// <summary>
        /// Resolves the control's window with NGUI.GetParentWindow and reuses the owner overload,
        /// so the dialog is centred on that window.
        /// </summary>
        public static bool Show (Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            return Show (configuration, session, NGUI.GetParentWindow (owner));
        }

        private bool Accept ()
        {
            // Validation runs first, so an invalid form leaves the dictionary untouched and keeps
            // the dialog open.
            if (!Validate ())
                return false;

            ReadFromControls ();
            return true;
        }

        private void WriteToControls ()
        {
            // Columns map to combo indexes as 6→0, 4→1 and 2→2. A missing key keeps 4. An
            // unparsable value makes TryParse yield 0, which, like any other unlisted number,
            // falls to the default case, so "3" shows as 4 columns and is saved back as "4".
            int columns = 4;
            if (configuration.ContainsKey (IDColumns))
                int.TryParse (configuration [IDColumns], out columns);

            switch (columns) {
            case 6:
                comboBoxColumnCount.SelectedIndex = 0;
                break;
            case 2:
                comboBoxColumnCount.SelectedIndex = 2;
                break;
            default:
                comboBoxColumnCount.SelectedIndex = 1;
                break;
            }

            // Rows map straight to indexes 0–5; a missing, unparsable or out-of-range value such
            // as "7" selects index 0.
            int rows = 0;
            if (configuration.ContainsKey (IDRows))
                int.TryParse (configuration [IDRows], out rows);

            if (rows >= 0 && rows <= 5)
                comboBoxRowCount.SelectedIndex = rows;
            else
                comboBoxRowCount.SelectedIndex = 0;

            // The stored text is used even if it is empty; only a missing key falls back to the
            // "show" resource string.
            if (configuration.ContainsKey (IDTextShow))
                textBoxShow.Text = configuration [IDTextShow];
            else
                textBoxShow.Text = (string) Resources ["show"];

            if (configuration.ContainsKey (IDForeground))
                colorForeground.SelectedColor = NGColor.ConvertWebColorToRGB (configuration [IDForeground], DefaultForeground);
            else
                colorForeground.SelectedColor = DefaultForeground;

            if (configuration.ContainsKey (IDBackground))
                colorBackground.SelectedColor = NGColor.ConvertWebColorToRGB (configuration [IDBackground], DefaultBackground);
            else
                colorBackground.SelectedColor = DefaultBackground;

            // Unlike the white background, the fill defaults to transparent.
            if (configuration.ContainsKey (IDBackgroundFill))
                colorBackgroundFill.SelectedColor = NGColor.ConvertWebColorToRGB (configuration [IDBackgroundFill], Colors.Transparent);
            else
                colorBackgroundFill.SelectedColor = Colors.Transparent;

            if (configuration.ContainsKey (IDPadding))
                sliderPadding.Value = NG.StringToInt (configuration [IDPadding]);
            else
                sliderPadding.Value = DefaultPadding;

            if (configuration.ContainsKey (IDInnerPadding))
                sliderInnerPadding.Value = NG.StringToInt (configuration [IDInnerPadding]);
            else
                sliderInnerPadding.Value = DefaultPadding;

            if (configuration.ContainsKey (IDCrop))
                cropSelector.SelectedRatio = NG.StringToEnum (configuration [IDCrop], default (NGPicture.CropSetting.CropRatios));
            else
                cropSelector.SelectedRatio = default (NGPicture.CropSetting.CropRatios);

            // Panorama and lazy default to off, shadow and hover to on; ResetToDefaults repeats
            // these values and must be kept in step with them.
            checkBoxPanorama.IsChecked = ReadBool (IDPanorama, false);
            checkBoxShadow.IsChecked = ReadBool (IDShadow, true);
            checkBoxHover.IsChecked = ReadBool (IDHover, true);
            checkBoxLazy.IsChecked = ReadBool (IDLazy, false);
        }

        /// <summary>
        /// Returns defaultValue only when the key is absent; a present key is always converted,
        /// whatever its text.
        /// </summary>
        private bool ReadBool (string key, bool defaultValue)
        {
            if (configuration.ContainsKey (key))
                return NG.StringToBool (configuration [key]);

            return defaultValue;
        }

        /// <summary>
        /// Mirrors the fallback values of WriteToControls without touching the dictionary, so a
        /// reset is discarded on cancel and saved only through OK.
        /// </summary>
        private void ResetToDefaults ()
        {
            comboBoxColumnCount.SelectedIndex = 1;
            colorForeground.SelectedColor = DefaultForeground;
            colorBackground.SelectedColor = DefaultBackground;
            colorBackgroundFill.SelectedColor = Colors.Transparent;
            cropSelector.SelectedRatio = default (NGPicture.CropSetting.CropRatios);
            checkBoxPanorama.IsChecked = false;
            sliderPadding.Value = DefaultPadding;
            comboBoxRowCount.SelectedIndex = 0;
            textBoxShow.Text = (string) Resources ["show"];
            sliderInnerPadding.Value = DefaultPadding;
            checkBoxShadow.IsChecked = true;
            checkBoxHover.IsChecked = true;
            checkBoxLazy.IsChecked = false;
        }

        private void ReadFromControls ()
        {
            // Reverses the column mapping of WriteToControls; any index other than 0 or 2,
            // including -1 for no selection, is saved as "4".
            switch (comboBoxColumnCount.SelectedIndex) {
            case 0:
                configuration [IDColumns] = "6";
                break;
            case 2:
                configuration [IDColumns] = "2";
                break;
            default:
                configuration [IDColumns] = "4";
                break;
            }

            int rowIndex = comboBoxRowCount.SelectedIndex;
            // An index of -1 (nothing selected) or above 5 is stored as "0"; the invariant culture
            // keeps the digits independent of the user's culture.
            if (rowIndex >= 0 && rowIndex <= 5)
                configuration [IDRows] = rowIndex.ToString (System.Globalization.CultureInfo.InvariantCulture);
            else
                configuration [IDRows] = "0";

            configuration [IDBackground] = NGColor.ConvertRGBToWebColor (colorBackground.SelectedColor);
            configuration [IDBackgroundFill] = NGColor.ConvertRGBToWebColor (colorBackgroundFill.SelectedColor);
            configuration [IDForeground] = NGColor.ConvertRGBToWebColor (colorForeground.SelectedColor);
            configuration [IDCrop] = NG.EnumToString (cropSelector.SelectedRatio);
            configuration [IDPanorama] = NG.BoolToString (checkBoxPanorama.IsChecked == true);
            // The slider value is cast to int, which truncates the fraction, so 20.7 is stored as
            // 20.
            configuration [IDPadding] = NG.IntToString ((int) sliderPadding.Value);
            configuration [IDInnerPadding] = NG.IntToString ((int) sliderInnerPadding.Value);
            // Text is stored as typed, including an empty string when rows is 0, since Validate
            // allows that case.
            configuration [IDTextShow] = textBoxShow.Text;
            configuration [IDShadow] = NG.BoolToString (checkBoxShadow.IsChecked == true);
            configuration [IDHover] = NG.BoolToString (checkBoxHover.IsChecked == true);
            configuration [IDLazy] = NG.BoolToString (checkBoxLazy.IsChecked == true);
        }

        private bool Validate ()
        {
            // Any row count above index 0 needs a non-empty label, though whitespace-only text
            // passes. On failure the message is shown, focus moves to the text box and Accept
            // returns false.
            if (comboBoxRowCount.SelectedIndex > 0 && textBoxShow.Text == "") {
                MessageBox.Show ((string) Resources ["noText"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxShow.Focus ();
                return false;
            }

            return true;
        }

        private void buttonDefaults_Click (object sender, RoutedEventArgs e)
        {
            ResetToDefaults ();
        }

        private void buttonCancel_Click (object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click (object sender, RoutedEventArgs e)
        {
            // DialogResult is set only on success, which closes the modal window; after a failed
            // Accept the window stays open for correction.
            if (Accept ())
                DialogResult = true;
        }

        private void Window_Loaded (object sender, RoutedEventArgs e)
        {
            // The dictionary is copied into the controls when the window loads; nothing else fills
            // the UI from it.
            WriteToControls ();
        }

        private void CommandBindingHelp_Executed (object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow (NGPluginTeaserCascade.HelpFileHelper, this);
        }
    }
}
