/*
 * Modal dialog that edits a plugin configuration held as string key/value pairs. Show builds the
 * window, which fills its controls from the dictionary when it loads and falls back to fixed
 * defaults for missing keys. OK runs Accept, which writes every control back into the same
 * dictionary the caller passed and closes with a true result. Only Accept writes to the
 * dictionary, so closing any other way leaves it unchanged. The Defaults button resets the
 * controls alone.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserSplitNS
{
    public partial class WindowEditConfig : Window
    {
        /// <summary>
        /// Registered as a dependency property so the session can take part in WPF binding against
        /// this window, which is its own DataContext.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        /// <summary>
        /// The caller's dictionary, held by reference, so ReadFromControls changes the caller's own
        /// instance.
        /// </summary>
        private readonly Dictionary<String, String> configuration;
        /// <summary>
        /// Keys under which each setting is stored; renaming one hides values saved under the old
        /// key, and those settings then fall back to their defaults.
        /// </summary>
        private const String IDColumns = "columns";
        private const String IDBackgroundColorCaption = "backgroundcolorcaption";
        private const String IDForegroundColorCaption = "foregroundcolorcaption";
        private const String IDBackgroundColorSummary = "backgroundcolorsummary";
        private const String IDForegroundColorSummary = "foregroundcolorsummary";            
        private const String IDWidthCaption = "widthcaption";
        private const String IDHover = "hover";
        private const String IDOpacity = "opacity";
        private const String IDPadding = "padding";
        private const String IDInnerPadding = "innerpadding";
        private const String IDCrop = "crop";
        /// <summary>
        /// Crop ratio shown when no crop key is stored, passed to NG.StringToEnum as its fallback,
        /// and restored by ResetToDefaults.
        /// </summary>
        private const NGPicture.CropSetting.CropRatios DefaultCropRatio = (NGPicture.CropSetting.CropRatios)9;

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            this.configuration = configuration;
            this.Session = session;
            // DataContext is set before InitializeComponent so bindings created while the markup
            // loads already see this window and its Session.
            DataContext = this;
            InitializeComponent();
        }

        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog returns a nullable bool; comparing with true maps both false and null to
            // false, so only a DialogResult of true, set by the OK handler, counts as accepted.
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

        public static bool Show(Dictionary<string, string> configuration, NGSession session, System.Windows.Controls.Control owner)
        {
            // Finds the window that contains the given control and uses the Window overload, so
            // the dialog is centred on that window.
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        private Boolean Accept()
        {
            // Validation runs before anything is written, so a failed check leaves the dictionary
            // untouched and the dialog open.
            if (!Validate()) return false;
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            // Starts at 3 so a missing columns key shows three columns; these defaults are
            // repeated in ResetToDefaults and the two must stay in step.
            Int32 defaultColumns = 3;
            if (configuration.ContainsKey(IDColumns)) Int32.TryParse(configuration[IDColumns], out defaultColumns);
            comboboxColumnCount.SelectedValue = defaultColumns;

            if (configuration.ContainsKey(IDCrop)) cropSelector.SelectedRatio = NG.StringToEnum(configuration[IDCrop], DefaultCropRatio); else cropSelector.SelectedRatio = DefaultCropRatio;
            // Caption defaults to black text on white and the summary to white on black; each
            // stored web colour string is converted with that same default passed as the fallback.
            if (configuration.ContainsKey(IDBackgroundColorCaption)) colorSelectorBackgroundCaption.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackgroundColorCaption], System.Windows.Media.Color.FromRgb(255, 255, 255)); else colorSelectorBackgroundCaption.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            if (configuration.ContainsKey(IDForegroundColorCaption)) colorSelectorForegroundCaption.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForegroundColorCaption], System.Windows.Media.Color.FromRgb(0, 0, 0)); else colorSelectorForegroundCaption.SelectedColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
            if (configuration.ContainsKey(IDBackgroundColorSummary)) colorSelectorBackgroundSummary.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackgroundColorSummary], System.Windows.Media.Color.FromRgb(0, 0, 0)); else colorSelectorBackgroundSummary.SelectedColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
            if (configuration.ContainsKey(IDForegroundColorSummary)) colorSelectorForegroundSummary.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForegroundColorSummary], System.Windows.Media.Color.FromRgb(255, 255, 255)); else colorSelectorForegroundSummary.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);

            // Slider defaults are padding 20, caption width 80, opacity 50 and inner padding 20;
            // hover defaults to checked.
            if (configuration.ContainsKey(IDPadding)) sliderPadding.Value = NG.StringToInt(configuration[IDPadding]); else sliderPadding.Value = 20;
            if (configuration.ContainsKey(IDWidthCaption)) sliderWidthCaption.Value = NG.StringToInt(configuration[IDWidthCaption]); else sliderWidthCaption.Value = 80;
            if (configuration.ContainsKey(IDOpacity)) sliderOpacity.Value = NG.StringToInt(configuration[IDOpacity]); else sliderOpacity.Value = 50;

            if (configuration.ContainsKey(IDHover)) checkBoxHover.IsChecked = NG.StringToBool(configuration[IDHover]); else checkBoxHover.IsChecked = true;

            if (configuration.ContainsKey(IDInnerPadding)) sliderInnerPadding.Value = NG.StringToInt(configuration[IDInnerPadding]); else sliderInnerPadding.Value = 20;
        }

        private void ResetToDefaults()
        {
            comboboxColumnCount.SelectedValue = 3;

            cropSelector.SelectedRatio = DefaultCropRatio;
            colorSelectorBackgroundCaption.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            colorSelectorForegroundCaption.SelectedColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
            colorSelectorBackgroundSummary.SelectedColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
            colorSelectorForegroundSummary.SelectedColor = System.Windows.Media.Color.FromRgb(255, 255, 255);

            sliderPadding.Value = 20;
            sliderInnerPadding.Value = 20;
            sliderWidthCaption.Value = 80;
            sliderOpacity.Value = 50;
        
            checkBoxHover.IsChecked = true;
        }

        private void ReadFromControls()
        {
            // Every key is written on accept, including ones that were absent, so after the first
            // OK the dictionary holds a full set and WriteToControls no longer reaches its
            // defaults.
            configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);

            configuration[IDCrop] = NG.EnumToString(cropSelector.SelectedRatio);
            configuration[IDBackgroundColorCaption] = NGColor.ConvertRGBToWebColor(colorSelectorBackgroundCaption.SelectedColor);
            configuration[IDForegroundColorCaption] = NGColor.ConvertRGBToWebColor(colorSelectorForegroundCaption.SelectedColor);
            configuration[IDBackgroundColorSummary] = NGColor.ConvertRGBToWebColor(colorSelectorBackgroundSummary.SelectedColor);
            configuration[IDForegroundColorSummary] = NGColor.ConvertRGBToWebColor(colorSelectorForegroundSummary.SelectedColor);

            // Slider values are doubles and the cast truncates toward zero, e.g. 20.7 is stored as
            // 20.
            configuration[IDPadding] = NG.IntToString((Int32)sliderPadding.Value);
            configuration[IDInnerPadding] = NG.IntToString((Int32)sliderInnerPadding.Value);
            configuration[IDWidthCaption] = NG.IntToString((Int32)sliderWidthCaption.Value);
            configuration[IDOpacity] = NG.IntToString((Int32)sliderOpacity.Value);

            configuration[IDHover] = NG.BoolToString(checkBoxHover.IsChecked.Value);
        }

        private Boolean Validate()
        {
            return true;
        }
   
        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            // Only the controls change here; the dictionary takes these values only if the user
            // then presses OK.
            ResetToDefaults();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are filled once, when the window loads, from the dictionary as it stands at
            // that moment.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginTeaserSplit.HelpFileHelper, this);
        }     
    }
}
