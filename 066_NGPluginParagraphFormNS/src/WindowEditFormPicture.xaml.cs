/*
 * Runs a modal dialog that edits the caption and picture of an NGFormItemPicture. Show opens it,
 * and Window_Loaded copies the item's caption and picture UID into the controls. OK checks that a
 * picture is chosen, writes both values back into the same item and returns it. Cancelling returns
 * null and leaves the item unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditFormPicture : Window
    {
        private NGFormItemPicture formItem;
        public NGSession Session { get; set; }

        public WindowEditFormPicture(NGFormItemPicture formItem, NGSession session)
        {
            this.formItem = formItem;
            this.Session = session;
            this.InitializeComponent();
        }

        public static NGFormItemPicture Show(NGFormItemPicture formItem, NGSession session)
        {
            WindowEditFormPicture w = new WindowEditFormPicture(formItem, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Only a true DialogResult, set by buttonOK_Click after Accept succeeds, returns the
            // item.
            if (w.ShowDialog() != true) return null;
            return w.formItem;
        }

        public static NGFormItemPicture Show(NGFormItemPicture formItem, NGSession session, Window owner)
        {
            WindowEditFormPicture w = new WindowEditFormPicture(formItem, session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (w.ShowDialog() != true) return null;
            return w.formItem;
        }

        public static NGFormItemPicture Show(NGFormItemPicture formItem, NGSession session, Control owner)
        {
            // Finds the control's parent window and delegates so the dialog centres on that
            // window.
            return Show(formItem, session, NGUI.GetParentWindow(owner));
        }

        private Boolean Accept()
        {
            if (!this.Validate()) return false;
            // Runs only after validation passes, so a rejected OK never changes the item.
            this.ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            this.textBoxCaption.Text = this.formItem.Caption;
            // Preselects the item's current picture; if the UID is empty, Validate refuses OK
            // until the user picks one.
            this.pictureSelector.PictureUID = this.formItem.PictureUID;
            this.textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            this.formItem.Caption = this.textBoxCaption.Text;
            this.formItem.PictureUID = this.pictureSelector.PictureUID;
        }

        private Boolean Validate()
        {
            // An empty UID means no picture is selected; the message text comes from this window's
            // resources, and returning false keeps the dialog open.
            if (this.pictureSelector.PictureUID == "") { MessageBox.Show((String)this.Resources["noPicture"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation); return false; }
            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!this.Accept()) return;
            this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
        }
    }
}
