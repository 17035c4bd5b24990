/*
 * Modal editor for the caption of an info form item, where the caption is edited as HTML in an
 * HTML editor control. A Show overload builds the window, the Loaded handler copies the caption
 * into the editor, and the OK handler validates and writes the editor's HTML back into the same
 * item object. Show returns that item on OK and null on cancel. Because the write-back only
 * happens on OK, a cancelled dialog leaves the item's caption untouched.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Input;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditInfo : Window
    {
        NGFormItemInfo formItem;

        public WindowEditInfo(NGSession session, NGFormItemInfo formItem)
        {
            this.formItem = formItem;

            InitializeComponent();

            // The editor exists only after InitializeComponent, so the session is handed to it
            // here, before Loaded fills it with the caption.
            htmlEditor.Session = session;
        }


        public static NGFormItemInfo Show(NGSession session, NGFormItemInfo formItem)
        {
            WindowEditInfo window = new WindowEditInfo(session, formItem);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        public static NGFormItemInfo Show(NGSession session, NGFormItemInfo formItem, Window owner)
        {
            WindowEditInfo window = new WindowEditInfo(session, formItem);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true ? window.formItem : null;
        }


        /// <summary>
        /// Resolves the window that hosts the control and delegates to the owner overload, so the
        /// dialog is centered on that window.
        /// </summary>
        public static NGFormItemInfo Show(NGSession sessionControl, NGFormItemInfo formItem, System.Windows.Controls.Control owner)
        {
            return Show(sessionControl, formItem, owner.GetParentWindow());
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
            htmlEditor.HTML = formItem.Caption;
            htmlEditor.SetFocus();
        }


        void ReadFromControls()
        {
            formItem.Caption = htmlEditor.HTML;
        }


        bool Validate()
        {
            // Always succeeds, so pressing OK always copies the editor's HTML into the caption and
            // closes the dialog.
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
