/*
 * Dialog that edits one NGInternationalSite object in place through caption, URL and icon
 * controls. The site's fields are copied into the controls on Loaded. They are copied back only
 * when OK passes validation, so cancelling leaves the object unchanged. The URL text is normalized
 * through NGUI.ValidateURL when its box loses focus, when its button is clicked, and when
 * validation runs.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class WindowEditInternationalSite : Window
    {
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowEditInternationalSite), new UIPropertyMetadata(null));

        /// <summary>
        /// Object edited by reference; the caller sees the new values after Show returns true.
        /// </summary>
        private NGInternationalSite internationalSite;

        public WindowEditInternationalSite(NGInternationalSite internationalSite, ZalvaRo.NGSession session)
        {
            // Session is assigned before InitializeComponent, so it is already set when the XAML
            // content is built.
            this.Session = session;
            this.internationalSite = internationalSite;
            this.InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(NGInternationalSite internationalSite, ZalvaRo.NGSession session)
        {
            WindowEditInternationalSite window = new WindowEditInternationalSite(internationalSite, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // True only when OK passed Validate and set DialogResult; Cancel or closing the window
            // yields null or false, and both are reported as false.
            bool? result = window.ShowDialog();
            return (result.HasValue && result.Value);
        }

        public static bool Show(NGInternationalSite internationalSite, ZalvaRo.NGSession session, Window owner)
        {
            WindowEditInternationalSite window = new WindowEditInternationalSite(internationalSite, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = window.ShowDialog();
            return (result.HasValue && result.Value);
        }

        public static bool Show(NGInternationalSite internationalSite, ZalvaRo.NGSession session, Control owner)
        {
            return WindowEditInternationalSite.Show(internationalSite, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (this.Validate())
            {
                this.ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            this.textBoxCaption.Text = this.internationalSite.Caption;
            this.textBoxUrl.Text = this.internationalSite.Url;
            // The icon is selected in the list by its UID, and the same UID is read back on OK.
            this.listBoxIcon.SelectedUID = this.internationalSite.Icon;
        }

        private void ReadFromControls()
        {
            this.internationalSite.Caption = this.textBoxCaption.Text;
            this.internationalSite.Url = this.textBoxUrl.Text;
            this.internationalSite.Icon = this.listBoxIcon.SelectedUID;
        }

        private void textBoxUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Normalizes the typed URL as soon as the user leaves the box.
            WindowEditInternationalSite.FixUrl((TextBox)sender);
        }

        private static void FixUrl(TextBox textBox)
        {
            textBox.Text = NGUI.ValidateURL(textBox.Text);
        }

        /// <summary>
        /// The box's button normalizes the URL and then opens it; the open is skipped when the
        /// normalized text is empty.
        /// </summary>
        private void textBoxUrl_Click(object sender, RoutedEventArgs e)
        {
            ((TextBoxWithButton)sender).Text = NGUI.ValidateURL(((TextBoxWithButton)sender).Text);
            if (((TextBoxWithButton)sender).Text != "")
                NGUI.OpenUrl(((TextBoxWithButton)sender).Text);
        }

        private bool Validate()
        {
            // Normalization runs first, so the empty checks below see the same text that
            // ReadFromControls will store.
            WindowEditInternationalSite.FixUrl(this.textBoxUrl);
            // The caption is checked before the URL, so with both empty only the missing-name
            // warning appears and the caption box gets focus. Both messages come from the window's
            // noName and noUrl resources.
            if (this.textBoxCaption.Text == "")
            {
                this.textBoxCaption.Focus();
                MessageBox.Show((string)this.Resources["noName"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (this.textBoxUrl.Text == "")
            {
                this.textBoxUrl.Focus();
                MessageBox.Show((string)this.Resources["noUrl"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, "windows/internationalsites.html");
        }
    }
}
