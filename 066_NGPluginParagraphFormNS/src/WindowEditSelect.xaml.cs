/*
 * A modal dialog edits a select-type form item in place and returns it to the caller. Show opens
 * the window with ShowDialog and returns the same item it was given if the user confirms, or null
 * if the dialog closes any other way. On load, WriteToControls copies the item's caption, options
 * and mandatory flag into the controls. When OK is clicked, Validate requires the option list to
 * have items and a default, and only then does ReadFromControls write the edits back into the
 * item.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace NGPluginParagraphFormNS
{
    /// <summary>
    /// Interaction logic for WindowEditSelect.xaml
    /// </summary>
    public partial class WindowEditSelect : Window
    {
        /// <summary>
        /// This is the caller's own object, not a copy, so accepted edits show up through the
        /// caller's reference.
        /// </summary>
        private NGFormItemSelect formItem;
        public WindowEditSelect(NGFormItemSelect formItem, NGSession session)
        {
            this.formItem = formItem;
            InitializeComponent();
            // listBox exists only after InitializeComponent, and it gets the session here, before
            // Window_Loaded fills it through ReadFrom.
            listBox.Session = session;
        }

        public static NGFormItemSelect Show(NGFormItemSelect formItem, NGSession session)
        {
            WindowEditSelect w = new WindowEditSelect(formItem, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns bool?, and only an explicit true counts as confirmation;
            // buttonOK_Click sets it after validation.
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        public static NGFormItemSelect Show(NGFormItemSelect formItem, NGSession session, Window owner)
        {
            WindowEditSelect w = new WindowEditSelect(formItem, session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (w.ShowDialog() == true ? w.formItem : null);
        }

        /// <summary>
        /// Finds the window that contains the control and centres the dialog on it.
        /// </summary>
        public static NGFormItemSelect Show(NGFormItemSelect formItem, NGSession session, System.Windows.Controls.Control owner)
        {
            return Show(formItem, session, NGUI.GetParentWindow(owner));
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
            listBox.ReadFrom(formItem.Options);
            checkBoxMandatory.IsChecked = formItem.Mandatory;
            textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            formItem.Mandatory = checkBoxMandatory.IsChecked == true;
            listBox.SaveTo(formItem.Options);
        }

        private bool Validate()
        {
            // The checks run in order and stop at the first failure, so an empty list reports
            // noItems, never noDefault; the dialog then stays open.
            if (!listBox.HasItems)
            {
                MessageBox.Show((string)FindResource("noItems"), this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            if (!listBox.HasDefault)
            {
                MessageBox.Show((string)FindResource("noDefault"), this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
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
