/*
 * A modal dialog that edits the local value of one language resource, held in a helper object
 * passed in by the caller. On load it shows the resource's caption and description and the
 * helper's current local value. OK copies the text box back into the helper and closes with true.
 * Reset puts the resource's default value into the text box, and the Reset button is enabled only
 * while the text differs from that default.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditLanguageResource.xaml
    /// </summary>
    public partial class WindowEditLanguageResource : Window
    {
        /// <summary>
        /// Edited in place: ReadFromControls writes LocalValue straight into this caller-owned
        /// object, and only on OK.
        /// </summary>
        private ListBoxEditableLanguageResources.LanguageResourceHelper languageResourceHelper;

        public WindowEditLanguageResource(ListBoxEditableLanguageResources.LanguageResourceHelper languageResourceHelper)
        {
            this.languageResourceHelper = languageResourceHelper; 
            InitializeComponent();
        }

        public static bool Show(ListBoxEditableLanguageResources.LanguageResourceHelper languageResourceHelper)
        {
            WindowEditLanguageResource window = new WindowEditLanguageResource(languageResourceHelper);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog gives true only when buttonOK_Click sets DialogResult; closing the window
            // any other way returns false.
            return window.ShowDialog() == true;
        }

        public static bool Show(ListBoxEditableLanguageResources.LanguageResourceHelper languageResourceHelper, Window owner)
        {
            WindowEditLanguageResource window = new WindowEditLanguageResource(languageResourceHelper);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        public static bool Show(ListBoxEditableLanguageResources.LanguageResourceHelper languageResourceHelper, Control owner)
        {
            return Show(languageResourceHelper, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validation comes before the write-back, so the helper is changed only when the whole
        /// accept step succeeds.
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

        /// <summary>
        /// Writes the initially selected object in the dialog
        /// </summary>
        private void WriteToControls()
        {
            textBlockCaption.Text = languageResourceHelper.LanguageResource.Caption;
            textBoxLocalValue.Text = languageResourceHelper.LocalValue;
            textBlockDescription.Text = languageResourceHelper.LanguageResource.Description;
            // Selecting the whole value lets typing replace it at once.
            textBoxLocalValue.SelectAll();
        }

        /// <summary>
        /// Reads back the selected object from the dialog and sets it in the property
        /// </summary>
        private void ReadFromControls()
        {
            languageResourceHelper.LocalValue = textBoxLocalValue.Text;
        }

        /// <summary>
        /// Validates the edit controls content.
        /// </summary>
        /// <returns>true on no error, otherwise false.</returns>
        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the dialog; Show returns true only through this
                // path.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            // This changes only the text box; the helper keeps its old LocalValue until OK is
            // pressed.
            textBoxLocalValue.Text = languageResourceHelper.LanguageResource.DefaultValue;
        }

        private void textBoxLocalValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs both when the value is first written and after Reset, so the button state
            // always follows the text; for example, default "Save" with text "Save" disables
            // Reset, and text "Store" enables it.
            buttonReset.IsEnabled = (languageResourceHelper.LanguageResource.DefaultValue != textBoxLocalValue.Text);
        }
    }
}
