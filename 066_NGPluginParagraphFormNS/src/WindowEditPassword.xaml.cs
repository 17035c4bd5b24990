/*
 * Modal editor for a password form item that exposes only its caption and mandatory flag; no
 * password value is edited here. Show builds the window, Loaded copies both fields into the
 * controls, and OK writes them back into the same item object, which Show returns. Cancel returns
 * null and leaves the item unchanged.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Input;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditPassword : Window
    {
        NGFormItemPassword formItem;

        public WindowEditPassword(NGFormItemPassword formItem)
        {
            this.formItem = formItem;

            InitializeComponent();
        }


        public static NGFormItemPassword Show(NGFormItemPassword formItem)
        {
            WindowEditPassword window = new WindowEditPassword(formItem);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemPassword Show(NGFormItemPassword formItem, Window owner)
        {
            WindowEditPassword window = new WindowEditPassword(formItem);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemPassword Show(NGFormItemPassword formItem, System.Windows.Controls.Control owner)
        {
            // Resolves the window hosting the control and delegates to the owner overload.
            return Show(formItem, owner.GetParentWindow());
        }


        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }


        void WriteToControls()
        {
            textBoxCaption.Text = formItem.Caption;
            checkBoxMandatory.IsChecked = formItem.Mandatory;
            textBoxCaption.Focus();
        }


        void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            // A null IsChecked, the indeterminate state, counts as not mandatory.
            formItem.Mandatory = checkBoxMandatory.IsChecked == true;
        }


        /// <summary>
        /// Always succeeds, so pressing OK always writes the controls back and closes the dialog.
        /// </summary>
        bool Validate()
        {
            return true;
        }


        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Closes the modal window and makes ShowDialog report true, which is how Show
                // decides to return the item rather than null.
                DialogResult = true;
            }
        }


        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }
    }
}
