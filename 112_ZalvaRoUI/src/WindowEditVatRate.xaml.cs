/*
 * Modal editor for one VAT rate percentage that rejects values out of range or already in use. The
 * constructor stores the rate and the list of existing rates, and Loaded copies the rate into the
 * text box. OK runs Accept, which validates before reading the box back, so the stored rate
 * changes only when validation passes. Show returns the new rate after a confirmed close and null
 * otherwise.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditVatRate.xaml
    /// </summary>
    public partial class WindowEditVatRate : Window
    {
        /// <summary>
        /// Existing rates used only for the duplicate check; they are enumerated again on each
        /// validation.
        /// </summary>
        private IEnumerable<double> items;
        /// <summary>
        /// Holds the starting value until Accept succeeds, then the value the caller gets back.
        /// </summary>
        private double? vatRate;

        public WindowEditVatRate(IEnumerable<double> items, double? vatRate)
        {
            this.items = items;
            this.vatRate = vatRate;
            InitializeComponent();
        }

        public static double? Show(IEnumerable<double> items, double? vatRate)
        {
            WindowEditVatRate windowEditVatRate = new WindowEditVatRate(items, vatRate);
            windowEditVatRate.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Any close other than a confirmed OK yields null, so callers treat null as "no
            // change".
            if (windowEditVatRate.ShowDialog() != true)
                return null;
            return windowEditVatRate.vatRate;
        }

        public static double? Show(IEnumerable<double> items, double? vatRate, Window owner)
        {
            WindowEditVatRate windowEditVatRate = new WindowEditVatRate(items, vatRate);
            windowEditVatRate.Owner = owner;
            windowEditVatRate.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (windowEditVatRate.ShowDialog() != true)
                return null;
            return windowEditVatRate.vatRate;
        }

        public static double? Show(IEnumerable<double> items, double? vatRate, Control owner)
        {
            return Show(items, vatRate, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (!Validate())
                return false;
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            textBoxVatRate.Value = vatRate;
            // Selecting the text lets the user type over the old rate at once.
            textBoxVatRate.SelectAll();
        }

        private void ReadFromControls()
        {
            vatRate = textBoxVatRate.Value;
        }

        private bool Validate()
        {
            // The inclusive range 0 to 100 is enforced: 0.0 and 100.0 pass, while -1, 100.5 and an
            // empty box fail.
            if (textBoxVatRate.Value == null || textBoxVatRate.Value < 0.0 || textBoxVatRate.Value > 100.0)
            {
                MessageBox.Show((string)Resources["illegalValue"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxVatRate.Focus();
                textBoxVatRate.SelectAll();
                return false;
            }
            // The duplicate scan is skipped when the value is unchanged, so keeping the original
            // rate is accepted even if the list contains it. With an original of 20 and items {10,
            // 20}, keeping 20 passes and typing 10 is rejected.
            if (vatRate != textBoxVatRate.Value)
            {
                double? n = textBoxVatRate.Value;
                foreach (double item in items)
                {
                    // Exact double equality is used, so 7.5 matches 7.5 but 7.50001 does not.
                    if (item == n)
                    {
                        MessageBox.Show(string.Format((string)Resources["duplicateValue"], textBoxVatRate.Value), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        textBoxVatRate.Focus();
                        textBoxVatRate.SelectAll();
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
            if (!Accept())
                return;
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
