/*
 * Runs a modal dialog that edits a plugin's string-keyed configuration dictionary in place. On
 * load, WriteToControls parses each stored value into its control and falls back to built-in
 * defaults for missing keys. The Defaults button applies the same defaults to the controls without
 * touching the dictionary. OK calls Accept, which writes every control back as strings into the
 * caller's dictionary, while the Cancel handler writes nothing. The static Show overloads build
 * and position the window and report whether it closed through OK.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureCaptionNS
{
    public partial class WindowEditConfig : Window
    {
        /// <summary>
        /// Caller-owned dictionary, edited in place with no copy kept, so changes made by
        /// ReadFromControls reach the caller even though Show returns only a bool.
        /// </summary>
        private Dictionary<string, string> configuration;

        /// <summary>
        /// The same key names are used for reading in WriteToControls and writing in
        /// ReadFromControls, so a renamed key no longer finds values saved under the old name.
        /// </summary>
        private const string IDColumns = "columns";
        private const string IDBorderColor = "bordercolor";
        private const string IDBorderWidth = "borderwidth";
        private const string IDForeground = "foreground";
        private const string IDBackground = "background";
        private const string IDGutter = "gutter";
        private const string IDBorderColorHover = "bordercolorhover";
        private const string IDForegroundHover = "foregroundhover";
        private const string IDBackgroundHover = "backgroundhover";

        /// <summary>
        /// Registered as a dependency property so bindings in the markup can reach the session
        /// through the DataContext set in the constructor.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            Session = session;
            // DataContext is set before InitializeComponent so bindings created from the markup
            // resolve against this window, including Session.
            DataContext = this;
            InitializeComponent();
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog returns a nullable bool, and comparing with true turns both false and
            // null into false.
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            return window.ShowDialog() == true;
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            // Finds the window that hosts the control and passes it to the owner overload, so the
            // dialog is centred on that window.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validate always returns true, so Accept always copies the controls into the dictionary
        /// and returns true.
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

        private void WriteToControls()
        {
            // Starts at the default of 4. When the key exists but its text is not an integer,
            // TryParse sets columns to 0, so the combo box receives 0 rather than 4.
            int columns = 4;
            if (configuration.ContainsKey(IDColumns))
            {
                int.TryParse(configuration[IDColumns], out columns);
            }
            comboboxColumnCount.SelectedValue = columns;

            if (configuration.ContainsKey(IDBackground))
            {
                // Each colour uses one default in both branches: it is passed as the second
                // argument to ConvertWebColorToRGB when the key exists, and assigned directly when
                // it does not. These defaults match ResetToDefaults.
                colorSelectorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackground], Colors.Black);
            }
            else
            {
                colorSelectorBackground.SelectedColor = Colors.Black;
            }

            if (configuration.ContainsKey(IDForeground))
            {
                colorSelectorForeground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForeground], Colors.White);
            }
            else
            {
                colorSelectorForeground.SelectedColor = Colors.White;
            }

            if (configuration.ContainsKey(IDBorderColor))
            {
                colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBorderColor], Color.FromRgb(240, 240, 240));
            }
            else
            {
                colorSelectorBorder.SelectedColor = Color.FromRgb(240, 240, 240);
            }

            if (configuration.ContainsKey(IDBackgroundHover))
            {
                colorSelectorBackgroundHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackgroundHover], Color.FromRgb(102, 102, 102));
            }
            else
            {
                colorSelectorBackgroundHover.SelectedColor = Color.FromRgb(102, 102, 102);
            }

            if (configuration.ContainsKey(IDForegroundHover))
            {
                colorSelectorForegroundHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForegroundHover], Colors.White);
            }
            else
            {
                colorSelectorForegroundHover.SelectedColor = Colors.White;
            }

            if (configuration.ContainsKey(IDBorderColorHover))
            {
                colorSelectorBorderHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBorderColorHover], Color.FromRgb(102, 102, 102));
            }
            else
            {
                colorSelectorBorderHover.SelectedColor = Color.FromRgb(102, 102, 102);
            }

            // Same parse pattern as columns: 1 when the key is missing, 0 when the stored text
            // does not parse.
            int borderWidth = 1;
            if (configuration.ContainsKey(IDBorderWidth))
            {
                int.TryParse(configuration[IDBorderWidth], out borderWidth);
            }
            strokeSelectorWidth.SelectedWidth = borderWidth;

            // Default 5, or 0 when the stored text does not parse.
            int gutter = 5;
            if (configuration.ContainsKey(IDGutter))
            {
                int.TryParse(configuration[IDGutter], out gutter);
            }
            comboBoxGutter.SelectedValue = gutter;
        }

        /// <summary>
        /// Changes only the controls; the dictionary is updated only if the user then presses OK.
        /// </summary>
        private void ResetToDefaults()
        {
            comboboxColumnCount.SelectedValue = 4;
            colorSelectorBackground.SelectedColor = Colors.Black;
            colorSelectorForeground.SelectedColor = Colors.White;
            colorSelectorBorder.SelectedColor = Color.FromRgb(240, 240, 240);
            colorSelectorBackgroundHover.SelectedColor = Color.FromRgb(102, 102, 102);
            colorSelectorForegroundHover.SelectedColor = Colors.White;
            colorSelectorBorderHover.SelectedColor = Color.FromRgb(102, 102, 102);
            strokeSelectorWidth.SelectedWidth = 1;
            comboBoxGutter.SelectedValue = 5;
        }

        private void ReadFromControls()
        {
            // All nine keys are overwritten, so after OK the dictionary holds every setting even
            // if some were absent before. Colours are stored as web colour strings, the same form
            // WriteToControls reads back.
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);
            configuration[IDBackground] = NGColor.ConvertRGBToWebColor(colorSelectorBackground.SelectedColor);
            configuration[IDForeground] = NGColor.ConvertRGBToWebColor(colorSelectorForeground.SelectedColor);
            configuration[IDBorderColor] = NGColor.ConvertRGBToWebColor(colorSelectorBorder.SelectedColor);
            configuration[IDBorderWidth] = strokeSelectorWidth.SelectedWidth.ToString();
            configuration[IDGutter] = comboBoxGutter.SelectedValue.ToString();
            configuration[IDBackgroundHover] = NGColor.ConvertRGBToWebColor(colorSelectorBackgroundHover.SelectedColor);
            configuration[IDForegroundHover] = NGColor.ConvertRGBToWebColor(colorSelectorForegroundHover.SelectedColor);
            configuration[IDBorderColorHover] = NGColor.ConvertRGBToWebColor(colorSelectorBorderHover.SelectedColor);
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        /// <summary>
        /// Leaves DialogResult unset, so if the window closes, Show returns false and the
        /// dictionary is unchanged.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // In WPF, setting DialogResult on a modal window closes it and makes ShowDialog
                // return true.
                DialogResult = true;
            }
        }

        /// <summary>
        /// Controls are filled on Loaded, after InitializeComponent has created them, so the
        /// dictionary values show when the window first appears.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help file found beside the plugin assembly, with this window as context.
            NGUI.ShowHelpForWindow(NGPluginTeaserPictureCaption.HelpFileHelper, this);
        }
    }
}
