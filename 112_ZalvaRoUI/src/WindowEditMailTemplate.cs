/*
 * Edits a shop mail template: sender address and name, copy address, subject, HTML body, a
 * create-bill flag, an attachment list and an optional change of order state. Loaded copies the
 * template into the controls and hides the bill options when the session lacks the PDF bill
 * permission. OK validates the input and copies everything back into the same template object.
 * Clicking a placeholder hyperlink inserts its text at the caret of the HTML editor, and the two
 * expanders are kept so that opening one closes the other. The order state combo box is fed by the
 * enumerable class at the end, which puts an "unchanged" entry before the shop's configured
 * states.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditMailTemplate.xaml
    /// </summary>
    public partial class WindowEditMailTemplate : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditMailTemplate), new UIPropertyMetadata(null));


        public WindowEditMailTemplate(NGSession session, NGShopMailTemplate mailtemplate)
        {   
            // Session is assigned before InitializeComponent. WriteToControls reads the session's
            // settings and permissions, so the session must be set by the time the window loads.
            Session = session;
            this.mailtemplate = mailtemplate;
            InitializeComponent();
        }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(NGSession session, NGShopMailTemplate mailtemplate)
        {
            WindowEditMailTemplate window = new WindowEditMailTemplate(session, mailtemplate);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Only an explicit DialogResult of true, which buttonOK_Click sets after validation,
            // counts as accepted.
            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, NGShopMailTemplate mailtemplate, Window owner)
        {
            WindowEditMailTemplate window = new WindowEditMailTemplate(session, mailtemplate);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, NGShopMailTemplate mailtemplate, Control owner)
        {
            return Show(session, mailtemplate, NGUI.GetParentWindow(owner));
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
            textBoxSenderMail.Text = mailtemplate.SenderMail;
            textBoxSenderName.Text = mailtemplate.SenderName;
            textBoxCopy.Text = mailtemplate.Copy;
            textBoxSubject.Text = mailtemplate.Subject;
            htmlEditorText.HTML = mailtemplate.Text;
            checkBoxCreateBill.IsChecked = mailtemplate.CreateBill;
            // Attachments travel as a string: the template's attachment list is turned into text
            // and parsed into the list box items. ReadFromControls reverses this.
            listBoxAttachments.Items.ParseString(mailtemplate.Attachments.ToString());
            // The combo box receives the configured order states with an extra Unc entry in front,
            // captioned by the "unchanged" resource, so a template that leaves the state alone has
            // an item to select.
            comboBoxOrderState.ItemsSource = new WindowEditMailTemplateOrderStatesWithUnchanged((string)Resources["unchanged"], Session.SettingsShopController.Settings.OrderStates);
            comboBoxOrderState.SelectedValue = mailtemplate.ChangeState;

  
            // A permission value of zero or less hides the create-bill check box and removes the
            // two bill placeholders from the placeholder grid. The hidden check box still holds
            // the template's value, so ReadFromControls writes that same value back.
            if (Session.GetAppPermission("NGPluginShopPDFBills") <= 0)
            {
                checkBoxCreateBill.Visibility = Visibility.Collapsed;
                gridPlaceholders.Children.Remove(textBlockBillDate);
                gridPlaceholders.Children.Remove(textBlockBillId);
            }
        }

        private void ReadFromControls()
        {
            mailtemplate.SenderMail = textBoxSenderMail.Text;
            mailtemplate.SenderName = textBoxSenderName.Text;
            mailtemplate.Copy = textBoxCopy.Text;
            mailtemplate.Subject = textBoxSubject.Text;
            mailtemplate.Text = htmlEditorText.HTML;
            mailtemplate.CreateBill = checkBoxCreateBill.IsChecked.Value;
            // The cast assumes a selection exists; the first list entry maps to Unc (unchanged), meaning
            // the order state is left as it is.
            mailtemplate.ChangeState = (NGOrderState.OrderStates)comboBoxOrderState.SelectedValue;
            mailtemplate.Attachments.ParseString(listBoxAttachments.Items.ToString());
        }

        private bool Validate()
        {
            // Checks run in this order: subject, body, sender, copy. The first failure shows its
            // message, focuses the field and stops validation.
            if (textBoxSubject.Text == "")
            {
                MessageBox.Show((string)Resources["noSubject"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxSubject.Focus();
                textBoxSubject.SelectAll();
                return false;
            }

            if (htmlEditorText.HTML == "")
            {
                MessageBox.Show((string)Resources["noText"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                htmlEditorText.SetFocus();
                return false;
            }

            // Sender and copy addresses are optional. An empty box passes, and a non-empty one
            // must pass NGUI.CheckEmailAddress.
            if (textBoxSenderMail.Text != "" && !NGUI.CheckEmailAddress(textBoxSenderMail.Text))
            {
                MessageBox.Show((string)Resources["noSender"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxSenderMail.Focus();
                textBoxSenderMail.SelectAll();
                return false;
            }

            if (textBoxCopy.Text != "" && !NGUI.CheckEmailAddress(textBoxCopy.Text))
            {
                MessageBox.Show((string)Resources["noCopy"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxCopy.Focus();
                textBoxCopy.SelectAll();
                return false;
            }
            
            return true;
        }



        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept()) DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();            
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is swallowed, so the click then has no further effect. For example, if
            // the first inline is not a Run, the cast fails before the text is edited.
            try
            {
                // The clicked hyperlink's first inline is taken as a Run holding the placeholder
                // text to insert.
                Run r = (Run)((Hyperlink)sender).Inlines.FirstInline;
                // BeginChange and EndChange group removing the selection and inserting the
                // placeholder into one change block.
                htmlEditorText.richTextBoxHTML.BeginChange();
                // Any selected text is removed first, so the placeholder replaces the selection.
                if (htmlEditorText.richTextBoxHTML.Selection.Text != String.Empty)
                    htmlEditorText.richTextBoxHTML.Selection.Text = String.Empty;
                // A pointer at the current caret position is kept, and the caret is set back to it
                // after the insertion.
                TextPointer stringStartPointer = htmlEditorText.richTextBoxHTML.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Forward);
                htmlEditorText.richTextBoxHTML.CaretPosition.InsertTextInRun(r.Text);
                htmlEditorText.richTextBoxHTML.CaretPosition = stringStartPointer;
                htmlEditorText.richTextBoxHTML.EndChange();

                Keyboard.Focus(htmlEditorText.richTextBoxHTML);        // Textbox den Fokus geben und den Cursor darin setzen
            }
            catch (Exception)
            {
            }
        }

        private NGShopMailTemplate mailtemplate;

        /// <summary>
        /// F1.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }

        private void expanderPlaceholders_Expanded(object sender, RoutedEventArgs e)
        {
            // Opening the placeholders expander collapses the attachments expander, so only one is
            // open at a time. The null check covers the event firing before the other expander
            // field is assigned.
            if (expanderAttachments != null) expanderAttachments.IsExpanded = false;
        }

        private void expanderAttachments_Expanded(object sender, RoutedEventArgs e)
        {
            // Mirrors the handler above for the other expander.
            if (expanderPlaceholders != null) expanderPlaceholders.IsExpanded = false;
        }
    }


    /// <summary>
    /// Enumerates order states for the combo box with a synthetic unchanged entry first. For
    /// example, a settings array of two states yields three items: the Unc entry, then both states
    /// in array order.
    /// </summary>
    public class WindowEditMailTemplateOrderStatesWithUnchanged : IEnumerable
    {
        private string captionUnchanged;
        private NGOrderState[] orderStates;

        public IEnumerator GetEnumerator()
        {
            // A new Unc entry is created on each enumeration, so separate enumerations never share
            // that object.
            yield return new NGOrderState() 
            {
                State = NGOrderState.OrderStates.Unc,
                Caption = captionUnchanged
            };

            foreach(NGOrderState orderState in orderStates)
            {
                yield return orderState;
            }
        }

        /// <summary>
        /// The array is held by reference and read lazily, each time the collection is enumerated.
        /// </summary>
        public WindowEditMailTemplateOrderStatesWithUnchanged(string captionUnchanged, NGOrderState[] orderStates)
        {
            this.captionUnchanged = captionUnchanged;
            this.orderStates = orderStates;
        }
    }
}
