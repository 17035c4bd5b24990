/*
 * Modal dialog that edits a LayoutSettings object in place. Window_Loaded fills the combo boxes
 * and checkbox from it; OK copies the control values back and sets DialogResult to true, which
 * closes the window. Because the caller's own instance is edited, changes appear only after OK.
 * The three Show overloads differ only in owner and startup position, and each returns true only
 * when OK was accepted.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCarouselNS {
    /// <summary>
    /// Interaktionslogik für WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window {
        /// <summary>
        /// Backs the Session property; the registered default is null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        /// <summary>
        /// Plain mutable fields, shared by reference between the editor control and this dialog.
        /// </summary>
        public class LayoutSettings {
            public int Delay;
            public int MaxItems;
            public bool Reflection;
        }

        LayoutSettings layoutSettings;
        
        /// <summary>
        /// Session and settings are set before InitializeComponent, so they are in place when the
        /// markup loads.
        /// </summary>
        public WindowConfig(NGSession session, LayoutSettings layoutSettings) {
            Session = session;
            this.layoutSettings = layoutSettings;
            InitializeComponent();
        }

        [System.ComponentModel.CategoryAttribute("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings) {
            var w = new WindowConfig(session, layoutsettings);
            w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            
            return w.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Window owner) {
            var w = new WindowConfig(session, layoutsettings);
            w.Owner = owner;
            w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            return w.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutsettings, Control owner) {
            var w = new WindowConfig(session, layoutsettings);
            // The owner is the window that contains the given control, and the dialog centers on
            // it.
            w.Owner = NGUI.GetParentWindow(owner);
            w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Validate accepts every input, so Accept always copies the values and returns true.
        /// </summary>
        private bool Accept() {
            if (Validate()) {
                ReadFromControls();
                return true;
            }

            return false;
        }

        
        private void WriteToControls() {
            comboBoxMaxItems.SelectedValue = layoutSettings.MaxItems;
            comboBoxDelay.SelectedValue = layoutSettings.Delay;
            checkBoxReflection.IsChecked = layoutSettings.Reflection;
        }

        private void ReadFromControls() {
            layoutSettings.MaxItems = comboBoxMaxItems.SelectedValue;
            layoutSettings.Delay = comboBoxDelay.SelectedValue;
            // IsChecked is nullable; an undetermined state counts as false.
            layoutSettings.Reflection = checkBoxReflection.IsChecked == true;
        }

        private bool Validate() {
            
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) {
                // Setting DialogResult closes the dialog and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        /// <summary>
        /// Controls are filled on Loaded, after the markup has created them.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }


        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Uses the static path because this dialog holds no factory reference.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryCarousel.HelpFileHelper, this);
        }

    }

}
