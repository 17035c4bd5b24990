/*
 * Modal editor for one form option: its caption, whether it is the default, a page chosen through
 * a page selector, and an optional email recipient. Show builds the window, Loaded copies the
 * option into the controls, and OK validates the recipient. It then writes every control back into
 * the same option object, which Show returns; cancel returns null and leaves the option unchanged.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditOption : Window
    {
        NGFormOption formOption;

        public WindowEditOption(NGFormOption formItem, NGSession session)
        {
            this.formOption = formItem;

            InitializeComponent();

            // The page selector is created by InitializeComponent, and it gets the session here
            // before Loaded sets its SelectedUID.
            pageSelectorSuccess.Session = session;
        }


        public static NGFormOption Show(NGFormOption formOption, NGSession session)
        {
            WindowEditOption window = new WindowEditOption(formOption, session);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true ? window.formOption : null;
        }


        public static NGFormOption Show(NGFormOption formOption, NGSession session, Window owner)
        {
            WindowEditOption window = new WindowEditOption(formOption, session);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true ? window.formOption : null;
        }


        public static NGFormOption Show(NGFormOption formOption, NGSession session, Control owner)
        {
            // Resolves the window hosting the control and goes through the owner overload, so the
            // dialog is centered on it.
            return Show(formOption, session, owner.GetParentWindow());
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
            textBoxCaption.Text = formOption.Caption;
            checkBoxDefault.IsChecked = formOption.IsDefault;
            pageSelectorSuccess.SelectedUID = formOption.PageSuccess;
            textBoxSendTo.Text = formOption.SendTo;
            textBoxCaption.Focus();
        }


        void ReadFromControls()
        {
            formOption.Caption = textBoxCaption.Text;
            formOption.IsDefault = checkBoxDefault.IsChecked == true;
            formOption.PageSuccess = pageSelectorSuccess.SelectedUID;
            formOption.SendTo = textBoxSendTo.Text;
        }


        bool Validate()
        {
            // An empty recipient is accepted. Any other text must pass the email address check, or
            // the warning is shown and the text is selected for correction.
            if (textBoxSendTo.Text != "" && !NGUI.CheckEmailAddress(textBoxSendTo.Text))
            {
                MessageBox.Show((string)FindResource("invalidEmail"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxSendTo.Focus();
                textBoxSendTo.SelectAll();
                return false;
            }

            return true;
        }


        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true;
                // when Accept fails, the window stays open.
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
