/*
 * Runs a modal dialog that edits the caption and HTML consent text of an NGFormItemConsent. A Show
 * overload builds the window, and the window copies the item's values into the controls on Loaded.
 * OK copies them back into that same item and closes with DialogResult true, so Show returns the
 * edited item. Any other close returns null and leaves the item untouched. Extra buttons insert a
 * privacy link token, load the default text, or open the standard pages editor for the session.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
    public partial class WindowEditConsent : Window
    {
        private NGFormItemConsent formItem;
        private ZalvaRo.NGSession session;

        /// <summary>
        /// Stores the item and session before InitializeComponent; the controls are filled later,
        /// in Window_Loaded, not here.
        /// </summary>
        public WindowEditConsent(NGFormItemConsent formItem, NGSession session)
        {
            this.formItem = formItem;
            this.session = session;
            this.InitializeComponent();
        }

        public static NGFormItemConsent Show(NGFormItemConsent formItem, NGSession session)
        {
            WindowEditConsent w = new WindowEditConsent(formItem, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns null or false when the window closes without OK, so only a true
            // result yields the item.
            if (w.ShowDialog() != true) return null;
            return w.formItem;
        }

        public static NGFormItemConsent Show(NGFormItemConsent formItem, NGSession session, Window owner)
        {
            WindowEditConsent w = new WindowEditConsent(formItem, session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (w.ShowDialog() != true) return null;
            return w.formItem;
        }

        public static NGFormItemConsent Show(NGFormItemConsent formItem, NGSession session, Control owner)
        {
            // Resolves the window that hosts the control and delegates to the Window overload so
            // the dialog centres on it.
            return Show(formItem, session, NGUI.GetParentWindow(owner));
        }

        private Boolean Accept()
        {
            if (!this.Validate()) return false;
            this.ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            this.textBoxCaption.Text = this.formItem.Caption;
            this.textBoxConsent.Html = this.formItem.ValueCaption;
            this.textBoxCaption.Focus();
        }

        private void ReadFromControls()
        {
            this.formItem.Caption = this.textBoxCaption.Text;
            this.formItem.ValueCaption = this.textBoxConsent.Html;
        }

        private Boolean Validate()
        {
            // Accepts any content, so pressing OK always commits the values and closes the dialog.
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

        private void buttonInsertLink_Click(object sender, RoutedEventArgs e)
        {
            this.textBoxConsent.InsertToken(@"ng://standardpage/privacy", (String)PluginResources.Instance["privacy"]);
        }

        private void buttonPages_Click(object sender, RoutedEventArgs e)
        {
            WindowEditStandardPages.Show(this.session, this);
        }

        private void buttonDefault_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the whole consent HTML with the localized default text, discarding any
            // edits made so far.
            this.textBoxConsent.Html = (String)PluginResources.Instance["defaultprivacytext"];
        }
    }
}
