/*
 * Modal editor for a radio form item: a caption plus the list of options it offers, edited in a
 * list control that is bound to the session. Loaded fills the caption box and the list from the
 * item. On OK, Validate requires at least one option and a default option. After that, the caption
 * and the list contents are written back into the item, which Show returns, or null on cancel.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Input;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditRadio : Window
    {
        NGFormItemRadio formItem;

        public WindowEditRadio(NGFormItemRadio formItem, NGSession session)
        {
            this.formItem = formItem;

            InitializeComponent();

            // The list control is created by InitializeComponent and gets the session here, before
            // Loaded reads the options into it.
            listBox.Session = session;
        }


        public static NGFormItemRadio Show(NGFormItemRadio formItem, NGSession session)
        {
            WindowEditRadio window = new WindowEditRadio(formItem, session);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemRadio Show(NGFormItemRadio formItem, NGSession session, Window owner)
        {
            WindowEditRadio window = new WindowEditRadio(formItem, session);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemRadio Show(NGFormItemRadio formItem, NGSession session, System.Windows.Controls.Control owner)
        {
            return Show(formItem, session, owner.GetParentWindow());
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
            listBox.ReadFrom(formItem.Options);
            textBoxCaption.Focus();
        }


        void ReadFromControls()
        {
            formItem.Caption = textBoxCaption.Text;
            // Writes the edited list into the item's existing Options collection rather than
            // assigning a new one.
            listBox.SaveTo(formItem.Options);
        }


        bool Validate()
        {
            // Both checks show information messages and leave focus where it is. An empty list is
            // reported before a missing default, so an empty list shows only the noItems message.
            if (!listBox.HasItems)
            {
                MessageBox.Show((string)FindResource("noItems"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (!listBox.HasDefault)
            {
                MessageBox.Show((string)FindResource("noDefault"), Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            return true;
        }


        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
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
