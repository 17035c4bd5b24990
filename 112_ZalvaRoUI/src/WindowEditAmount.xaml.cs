/*
 * Modal WPF dialog where the user chooses how an amount is applied: kept as is, set to an absolute
 * value, or shifted relatively by a value or a percentage. Each static Show overload builds the
 * window and centres it on the screen or on an owner. It returns the edited NGAmount only when the
 * dialog closes with DialogResult true, and null otherwise. Window_Loaded maps the amount's type
 * onto a radio button and the number box. OK runs Validate and, only if that passes,
 * ReadFromControls replaces the amount field with a new NGAmount.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditAmount.xaml
    /// </summary>
    public partial class WindowEditAmount : Window
    {
        // Der Betrag
        private NGAmount amount;

        /// <summary>
        /// Read only by the Absolute and Relative Checked handlers, to show the shop currency as
        /// the unit label.
        /// </summary>
        private NGSession session;

        public WindowEditAmount(NGSession session, NGAmount amount)
        {
            this.session = session;
            this.amount = amount;
            // The controls are not filled here; that happens later in Window_Loaded, once the
            // window has loaded.
            InitializeComponent();
        }

        /// <summary>
        /// Dialogfenster anzeigen.
        /// </summary>
        /// <param name="session">Die Sitzung.</param>
        /// <param name="amount">Der Betrag.</param>
        /// <returns>Der neue Wert oder null.</returns>
        public static NGAmount? Show(NGSession session, NGAmount amount)
        {
            WindowEditAmount dlg = new WindowEditAmount(session, amount);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog returns a bool?, so both false and null count as cancel; dlg.amount then
            // holds the value that ReadFromControls built.
            if (dlg.ShowDialog() == true)
                return dlg.amount;
            else
                return null;
        }

        /// <summary>
        /// Dialogfenster anzeigen.
        /// </summary>
        /// <param name="session">Die Sitzung.</param>
        /// <param name="amount">Der Betrag.</param>
        /// <param name="owner">Das Besitzerfenster.</param>
        /// <returns>Der neue Wert oder null.</returns>
        public static NGAmount? Show(NGSession session, NGAmount amount, Window owner)
        {
            WindowEditAmount dlg = new WindowEditAmount(session, amount);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (dlg.ShowDialog() == true)
                return dlg.amount;
            else
                return null;
        }

        /// <summary>
        /// Dialogfenster anzeigen.
        /// </summary>
        /// <param name="session">Die Sitzung.</param>
        /// <param name="amount">Der Betrag.</param>
        /// <param name="owner">Das auslösende Kontrollelement.</param>
        /// <returns>Der neue Wert oder null.</returns>
        public static NGAmount? Show(NGSession session, NGAmount amount, Control owner)
        {
            // Looks up the window that contains the control and uses the owner overload, so the
            // dialog is centred on that window.
            return Show(session, amount, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Auf Wert laut Dialog prüfen.
        /// </summary>
        private bool Accept()
        {
            // Validate must run first: ReadFromControls reads textBoxAmount.Value.Value, which
            // throws on an empty box for every type except Keep.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Kontrollelemente aus den Daten füllen.
        /// </summary>
        private void WriteToControls()
        {
            // An AmountType outside these four cases leaves the controls as they are.
            switch (amount.AmountType)
            {
                case NGAmount.AmountTypes.Keep:
                    radioButtonKeep.IsChecked = true;
                    textBoxAmount.Value = null;
                    break;
                case NGAmount.AmountTypes.Absolute:
                    radioButtonAbsolute.IsChecked = true;
                    textBoxAmount.Value = amount.Value;
                    break;
                case NGAmount.AmountTypes.Relative:
                    radioButtonRelative.IsChecked = true;
                    textBoxAmount.Value = amount.Value;
                    break;
                case NGAmount.AmountTypes.RelativePercent:
                    radioButtonRelativePercent.IsChecked = true;
                    textBoxAmount.Value = amount.Value;
                    break;
            }
        }

        /// <summary>
        /// Kontrollelemente in die Daten holen.
        /// </summary>
        private void ReadFromControls()
        {
            // These are separate ifs, not else-if, so a later checked branch would overwrite an
            // earlier one; if no button is checked, the amount passed in is returned unchanged.
            if (radioButtonKeep.IsChecked == true)
                amount = NGAmount.Keep;

            // Value.Value cannot be null here, because Validate rejected an empty box for this
            // type.
            if (radioButtonAbsolute.IsChecked == true)
                amount = new NGAmount(textBoxAmount.Value.Value, NGAmount.AmountTypes.Absolute);

            if (radioButtonRelative.IsChecked == true)
                amount = new NGAmount(textBoxAmount.Value.Value, NGAmount.AmountTypes.Relative);

            if (radioButtonRelativePercent.IsChecked == true)
                amount = new NGAmount(textBoxAmount.Value.Value, NGAmount.AmountTypes.RelativePercent);
        }

        /// <summary>
        /// Überprüfung der Eingabewerte.
        /// </summary>
        private bool Validate()
        {
            // Absolute accepts zero and positive values: 0.0 passes, -1.0 is rejected.
            if(radioButtonAbsolute.IsChecked == true)
            {
                if(textBoxAmount.Value.HasValue == false || textBoxAmount.Value < 0.0)
                {
                    MessageBox.Show((string)Resources["invalidAmount"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBoxAmount.Focus();
                    textBoxAmount.SelectAll();
                    return false;
                }
            }

            // Relative and percent accept negative values but not zero: -5 passes, 0 is rejected.
            if (radioButtonRelative.IsChecked == true || radioButtonRelativePercent.IsChecked == true)
            {
                if (textBoxAmount.Value.HasValue == false || textBoxAmount.Value == 0.0)
                {
                    MessageBox.Show((string)Resources["invalidAmount"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBoxAmount.Focus();
                    textBoxAmount.SelectAll();
                    return false;
                }
            }

            // Keep has no rule of its own, so with Keep selected the check always succeeds.
            return true;
        }

        private void radioButtonKeep_Checked(object sender, RoutedEventArgs e)
        {
            // Keep carries no number, so both the box and the unit label are cleared.
            textBoxAmount.Value = null;
            textBlockPrefix.Text = "";
        }

        private void radioButtonAbsolute_Checked(object sender, RoutedEventArgs e)
        {
            textBlockPrefix.Text = session.SettingsShopController.Settings.Currency;
        }

        private void radioButtonRelative_Checked(object sender, RoutedEventArgs e)
        {
            textBlockPrefix.Text = session.SettingsShopController.Settings.Currency;
        }

        private void radioButtonRelativePercent_Checked(object sender, RoutedEventArgs e)
        {
            // Percent shifts show a percent sign instead of the currency.
            textBlockPrefix.Text = "%";
        }

        private void textBoxAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing a non-empty text while Keep is selected switches to Absolute, so entering a
            // number moves away from Keep; clearing the text changes nothing.
            if(textBoxAmount.Text != "")
            {
                if (radioButtonKeep.IsChecked == true)
                    radioButtonAbsolute.IsChecked = true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the modal dialog and makes ShowDialog return
            // true; if validation fails, the dialog stays open with the box focused.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting a radio button's IsChecked to true raises its Checked handler, which also
            // sets the matching unit label.
            WriteToControls();
        }
    }
}
