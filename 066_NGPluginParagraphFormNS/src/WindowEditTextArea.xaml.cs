/*
 * A modal dialog edits a multi-line text form item, with the same flow as the single-line text
 * dialog. WriteToControls copies the caption, default text, mandatory flag and max length into the
 * controls on load. OK runs Accept; Validate always passes, so ReadFromControls stores the values
 * back into the caller's object. Show then returns that same object, or null if the dialog was not
 * confirmed.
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
    /// Interaction logic for WindowEditTextArea.xaml
    /// </summary>
    public partial class WindowEditTextArea : Window
    {
        private NGFormItemTextArea formItem;

        public WindowEditTextArea(NGFormItemTextArea formItem)
        {
            this.formItem = formItem;
            InitializeComponent();
        }

        public static NGFormItemTextArea Show(NGFormItemTextArea formItem)
        {
            WindowEditTextArea w = new WindowEditTextArea(formItem);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemTextArea Show(NGFormItemTextArea formItem, Window owner)
        {
            WindowEditTextArea w = new WindowEditTextArea(formItem);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemTextArea Show(NGFormItemTextArea formItem, System.Windows.Controls.Control owner)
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
            // The box shows whatever the item holds, including 0. Only the write-back clamps the
            // value.
            textBoxMaxLength.Value = formItem.MaxLength;
            textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            formItem.DefaultValue = textBoxDefault.Text;
            formItem.Mandatory = checkBoxMandatory.IsChecked == true;
            // A value is kept only if it is between 1 and 524288; anything else, including an
            // empty box, stores 0. For example, 5000 stays 5000, while -3 becomes 0.
            if (textBoxMaxLength.Value != null && textBoxMaxLength.Value > 0 && textBoxMaxLength.Value <= 524288)
                formItem.MaxLength = (int)textBoxMaxLength.Value;
            else
                formItem.MaxLength = 0;
        }

        private bool Validate()
        {
            return true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult true closes the window, and Show returns the edited item.
            if (Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
