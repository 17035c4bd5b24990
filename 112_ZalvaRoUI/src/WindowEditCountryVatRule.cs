/*
 * Edits the input and output VAT rates of one country VAT rule in a modal dialog, and writes them
 * back into the passed rule only when OK is pressed with valid values. The static Show overloads
 * build the window, and the Loaded handler copies the rule into the two controls. The OK handler
 * checks both rates and also searches the whole rule collection for another rule with the same
 * input rate. The rule object is changed in place, so the caller already holds the new rates when
 * Show returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditCountryVatRule.xaml
    /// </summary>
    public partial class WindowEditCountryVatRule : Window
    {
        /// <summary>
        /// Session is a dependency property with a null default, so it can be used as a binding
        /// source from the window's XAML.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditCountryVatRule), new UIPropertyMetadata(null));

        public WindowEditCountryVatRule(NGCountryVatRule vatRule, NGCountryVatRules allRules, NGSession session)
        {
            // The session and rules are stored before InitializeComponent, so they already exist
            // when the controls declared in XAML are created.
            this.Session = session;
            this.vatRule = vatRule;
            this.allRules = allRules;
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(NGCountryVatRule vatRule, NGCountryVatRules allRules, NGSession session)
        {
            WindowEditCountryVatRule window = new WindowEditCountryVatRule(vatRule, allRules, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool. Only an explicit true, set by the OK handler
            // after validation, counts as accepted, so closing the window any other way gives
            // false.
            return window.ShowDialog() == true;
        }

        public static bool Show(NGCountryVatRule vatRule, NGCountryVatRules allRules, NGSession session, Window owner)
        {
            WindowEditCountryVatRule window = new WindowEditCountryVatRule(vatRule, allRules, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGCountryVatRule vatRule, NGCountryVatRules allRules, NGSession session, Control owner)
        {
            // Finds the window that hosts the given control and reuses the overload that centres
            // on that owner.
            return Show(vatRule, allRules, session, NGUI.GetParentWindow(owner));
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
            comboBoxVatIn.Value = vatRule.VatRateIn;
            textBoxVatOut.Value = vatRule.VatRateOut;

            comboBoxVatIn.Focus();
        }

        private void ReadFromControls()
        {
            // The inner .Value on the nullable rates is reached only after Validate has rejected
            // null, because Accept runs Validate first.
            vatRule.VatRateIn = comboBoxVatIn.Value.Value;
            vatRule.VatRateOut = textBoxVatOut.Value.Value;
        }

        private bool Validate()
        {
            // Both rates must lie between 0 and 100 inclusive. For example, 0 and 100 pass, while
            // -1 or 100.5 show the illegalVat message and focus the control holding the bad value.
            if (comboBoxVatIn.Value == null || comboBoxVatIn.Value.Value < 0 || comboBoxVatIn.Value.Value > 100)
            {
                MessageBox.Show((string)Resources["illegalVat"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                comboBoxVatIn.Focus();
                return false;
            }

            if (textBoxVatOut.Value == null || textBoxVatOut.Value.Value < 0 || textBoxVatOut.Value.Value > 100)
            {
                MessageBox.Show((string)Resources["illegalVat"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxVatOut.Focus();
                return false;
            }
            // Only the input rate is checked for duplicates, by exact equality, and the rule being
            // edited is skipped. Saving a rule whose input rate stays at 19 therefore passes, but
            // entering 19 when another rule already has 19 is rejected.
            foreach(NGCountryVatRule rule in allRules) 
            {
                if (rule != vatRule)
                {
                    if (rule.VatRateIn == comboBoxVatIn.Value.Value) {
                        MessageBox.Show(string.Format((string)Resources["duplicateVat"],  NGUI.DoubleToStringUI(comboBoxVatIn.Value.Value, 2)), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        comboBoxVatIn.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true. When
            // validation fails, the window stays open and the rule is left untouched.
            if (Accept()) DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private NGCountryVatRule vatRule;
        private NGCountryVatRules allRules;
    }
}
