/*
 * A modal dialog edits teaser layout settings kept in a caller-owned string dictionary: column
 * count, border color, hover border color, border width and gutter. On load the stored strings are
 * parsed into the controls, with fixed defaults for missing keys. On OK the control values are
 * written back as strings into the same dictionary, so the caller sees changes only after a
 * confirmed dialog. Each Show overload builds the window, positions it and reports whether
 * DialogResult ended true.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureNS
{
    /// <summary>
    /// Interaction logic for WindowEditConfig.xaml
    /// </summary>
    public partial class WindowEditConfig
    {
        /// <summary>
        /// Backs Session as a dependency property so XAML bindings on the window can read it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null) );
        /// <summary>
        /// Holds the caller's dictionary itself, not a copy, so ReadFromControls changes it in
        /// place.
        /// </summary>
        private Dictionary<string, string> configuration;

        /// <summary>
        /// Keys under which settings are stored; reading and writing both use them, so renaming one
        /// orphans values saved under the old key.
        /// </summary>
        private const string IDColumns = "columns";
        private const string IDBorderColor = "bordercolor";
        private const string IDBorderColorHover = "bordercolorhover";
        private const string IDBorderWidth = "borderwidth";
        private const string IDGutter = "gutter";

        public NGSession Session
        {
            set { SetValue(SessionProperty, value); }
            get { return (NGSession)GetValue(SessionProperty); }
        }

        /// <summary>
        /// Initialisiert ein neues Objekt der WindowEditConfig-Klasse
        /// </summary>
        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            this.Session = session;
            // DataContext is set before InitializeComponent so bindings created while the XAML
            // loads already resolve against this window.
            this.DataContext = this;

            InitializeComponent();
        }

        /// <summary>
        /// Zeigt Fenster (Dialogfenster modal)
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig windowLoad = new WindowEditConfig(configuration, session);
            windowLoad.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns bool?, so comparing with true maps both false and null to false.
            return (windowLoad.ShowDialog() == true);
        }

        /// <summary>
        /// Zeigt Fenster (Dialogfenster modal)
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            WindowEditConfig windowLoad = new WindowEditConfig(configuration, session);
            windowLoad.Owner = owner;
            windowLoad.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (windowLoad.ShowDialog() == true);
        }

        /// <summary>
        /// Zeigt Fenster (Dialogfenster modal)
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
        {
            // Resolves the window containing the control and delegates to the Window overload for
            // owner-centered placement.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Akzeptiert die aktuellen Werte und überträgt diese dann in die Konfiguration.
        /// </summary>
        private bool Accept()
        {
            // The configuration is written only when validation passes; otherwise nothing changes
            // and the window stays open.
            if (this.Validate() == true)
            {
                ReadFromControls();

                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            int columns = 4;
            if (configuration.ContainsKey(IDColumns) == true)
            {
                // int.TryParse writes 0 when the stored text is not a number, so "abc" yields 0
                // columns rather than 4; only a missing key keeps the default 4.
                int.TryParse(configuration[IDColumns], out columns);
            }

            comboboxColumnCount.SelectedValue = columns;

            if (configuration.ContainsKey(IDBorderColor) == true)
            {
                // Converts the stored web color to RGB, passing the same light gray (240,240,240)
                // that is used when the key is absent.
                colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBorderColor], System.Windows.Media.Color.FromRgb(240, 240, 240));
            }
            else
            {
                colorSelectorBorder.SelectedColor = System.Windows.Media.Color.FromRgb(240, 240, 240);
            }

            if (configuration.ContainsKey(IDBorderColorHover) == true)
            {
                colorSelectorBorderHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBorderColorHover], System.Windows.Media.Color.FromRgb(102, 102, 102));
            }
            else
            {
                colorSelectorBorderHover.SelectedColor = System.Windows.Media.Color.FromRgb(102, 102, 102);
            }

            int borderWidth = 1;
            if (configuration.ContainsKey(IDBorderWidth) == true)
            {
                // Same parse rule as columns: a missing key keeps 1, unparsable text gives 0.
                int.TryParse(configuration[IDBorderWidth], out borderWidth);
            }

            strokeSelectorWidth.SelectedWidth = borderWidth;

            int gutter = 5;
            if (configuration.ContainsKey(IDGutter) == true)
            {
                int.TryParse(configuration[IDGutter], out gutter);
            }

            comboBoxGutter.SelectedValue = gutter;
        }

        /// <summary>
        /// Fenster in Initialzustand versetzen
        /// </summary>
        private void ResetToDefaults()
        {
            // Same values as the fallbacks in WriteToControls; only the controls change, and the
            // dictionary stays untouched until OK.
            comboboxColumnCount.SelectedValue = 4;

            colorSelectorBorder.SelectedColor = System.Windows.Media.Color.FromRgb(240, 240, 240);
            colorSelectorBorderHover.SelectedColor = System.Windows.Media.Color.FromRgb(102, 102, 102);

            strokeSelectorWidth.SelectedWidth = 1;
            comboBoxGutter.SelectedValue = 5;
        }

        /// <summary>
        /// Lesen aus den Steuerelementen
        /// </summary>
        private void ReadFromControls()
        {
            // Every key is overwritten on accept, so keys absent before exist afterwards with the
            // current control values.
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);
            configuration[IDBorderColor] = NGColor.ConvertRGBToWebColor(colorSelectorBorder.SelectedColor);
            configuration[IDBorderColorHover] = NGColor.ConvertRGBToWebColor(colorSelectorBorderHover.SelectedColor);
            configuration[IDBorderWidth] = strokeSelectorWidth.SelectedWidth.ToString();
            configuration[IDGutter] = comboBoxGutter.SelectedValue.ToString();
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
            // nothing to do
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept() == true)
            {
                // Setting DialogResult to true closes the modal window and makes Show return true.
                this.DialogResult = true;
            }
            else
            {
                // Fenster bleibt offen
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the XAML controls exist, which WriteToControls needs because it assigns
            // their selected values.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help file located next to the plugin assembly, as computed by
            // HelpFileHelper.
            NGUI.ShowHelpForWindow(NGPluginTeaserPicture.HelpFileHelper, this);
        }
    }
}
