/*
 * A modal dialog edits a text-input form item in place. Show returns the same item on
 * confirmation, or null otherwise. On load, WriteToControls fills the controls, including the
 * autocomplete combo box and the max-length box. Clicking OK runs Accept, which always passes
 * Validate, so ReadFromControls writes the values back, mapping the combo index back to an enum
 * value and clamping the max length.
 */
using ZalvaRo.UI;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace NGPluginParagraphFormNS
{
    /// <summary>
    /// Interaction logic for WindowEditText.xaml
    /// </summary>
    public partial class WindowEditText : Window
    {
        /// <summary>
        /// The caller's object, edited directly and returned by Show.
        /// </summary>
        private NGFormItemText formItem;

        public WindowEditText(NGFormItemText formItem)
        {
            this.formItem = formItem;
            InitializeComponent();
        }

        public static NGFormItemText Show(NGFormItemText formItem)
        {
            WindowEditText w = new WindowEditText(formItem);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Returns null unless buttonOK_Click has set DialogResult to true.
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemText Show(NGFormItemText formItem, Window owner)
        {
            WindowEditText w = new WindowEditText(formItem);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemText Show(NGFormItemText formItem, System.Windows.Controls.Control owner)
        {
            return Show(formItem, NGUI.GetParentWindow(owner));
        }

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
            textBoxCaption.Text = formItem.Caption;
            textBoxDefault.Text = formItem.DefaultValue;
            checkBoxMandatory.IsChecked = formItem.Mandatory;
            textBoxPlaceholder.Text = formItem.Placeholder;
            switch (formItem.AutoComplete)
            {
                // The combo box entries must stay in the order Default, On, Off. Any mode other
                // than On or Off shows as index 0.
                case NGFormItemText.AutoCompleteModes.On: comboBoxAutocomplete.SelectedIndex = 1; break;
                case NGFormItemText.AutoCompleteModes.Off: comboBoxAutocomplete.SelectedIndex = 2; break;
                default: comboBoxAutocomplete.SelectedIndex = 0; break;
            }
            textBoxMaxLength.Value = formItem.MaxLength;
            textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            formItem.DefaultValue = textBoxDefault.Text;
            formItem.Mandatory = checkBoxMandatory.IsChecked == true;
            formItem.Placeholder = textBoxPlaceholder.Text;
            // This is the reverse of the mapping in WriteToControls. No selection (index -1) or
            // any other index gives Default.
            switch (comboBoxAutocomplete.SelectedIndex)
            {
                case 1: formItem.AutoComplete = NGFormItemText.AutoCompleteModes.On; break;
                case 2: formItem.AutoComplete = NGFormItemText.AutoCompleteModes.Off; break;
                default: formItem.AutoComplete = NGFormItemText.AutoCompleteModes.Default; break;
            }
            // Only values from 1 to 524288 are kept, and the cast cannot overflow int under that
            // bound. Empty, zero, negative or larger values store 0; for example, 1000 stays 1000
            // and 600000 becomes 0.
            if (textBoxMaxLength.Value != null && textBoxMaxLength.Value > 0 && textBoxMaxLength.Value <= 524288)
                formItem.MaxLength = (int)textBoxMaxLength.Value;
            else
                formItem.MaxLength = 0;
        }

        /// <summary>
        /// There are no checks here, so every OK click is accepted.
        /// </summary>
        private bool Validate()
        {
            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }

    }
}
