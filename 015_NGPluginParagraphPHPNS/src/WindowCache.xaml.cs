/*
 * Modal dialog that edits a paragraph's cache setting as one of five string values. A Show
 * overload creates the window with the incoming value, and Window_Loaded checks the matching radio
 * button. OK reads the checked button back into the cache field and then closes the window with a
 * true DialogResult. Show returns that field, or null when the dialog ends any other way.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPHPNS
{
    /// <summary>
    /// Interaction logic for WindowCache.xaml
    /// </summary>
    public partial class WindowCache : Window
    {
        /// <summary>
        /// Holds the value passed in and, after OK, the value chosen; "" stands for the continuous
        /// option.
        /// </summary>
        private string cache;

        public WindowCache(string cache)
        {
            // The value is only stored here; the radio buttons are set from it later in
            // Window_Loaded.
            this.cache = cache;

            InitializeComponent();
        }

        static public string Show(string cache)
        {
            WindowCache window = new WindowCache(cache);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (window.ShowDialog() != true)
            {
                return null;
            }

            return window.cache;
        }

        static public string Show(string cache, Window owner)
        {
            WindowCache window = new WindowCache(cache);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (window.ShowDialog() != true)
            {
                return null;
            }

            return window.cache;
        }

        static public string Show(string cache, Control owner)
        {
            // A Control has no Owner of its own, so its parent window is looked up and used as the
            // owner.
            return Show(cache, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {

            // Any value other than the four named ones, including "", selects the continuous
            // button.
            if (cache == "never")
            {
                radioButtonNever.IsChecked = true;
            }
            else if (cache == "minutely")
            {
                radioButtonMinutely.IsChecked = true;
            }
            else if (cache == "hourly")
            {
                radioButtonHourly.IsChecked = true;
            }
            else if (cache == "daily")
            {
                radioButtonDaily.IsChecked = true;
            }
            else
            {
                radioButtonContinuously.IsChecked = true;
            }
        }

        private void ReadFromControls()
        {
            // Radio buttons in one group leave at most one checked, so only one of these
            // assignments takes effect; if none is checked, the old value stays.
            if (radioButtonContinuously.IsChecked == true)
            {
                cache = "";
            }

            if (radioButtonMinutely.IsChecked == true)
            {
                cache = "minutely";
            }
            if (radioButtonHourly.IsChecked == true)
            {
                cache = "hourly";
            }
            if (radioButtonDaily.IsChecked == true)
            {
                cache = "daily";
            }
            if (radioButtonNever.IsChecked == true)
            {
                cache = "never";
            }
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the window and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Help opens from the .chm that sits beside the plugin assembly, as located by the
            // factory.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryPHP.HelpFileHelper, this);
        }
    }
}
