/*
 * Modal dialog that edits one bulk price entry, a quantity and an amount, in place, checking it
 * against the list it belongs to. Each Show overload builds the window, centres it, and returns
 * true only when the user confirmed input that passed the checks. Window_Loaded copies the entry
 * into the two boxes. OK runs Validate and, only if that passes, ReadFromControls writes the
 * values back into the same bulkPrice object the caller passed in. So the caller sees the change
 * without any return value, and a cancelled dialog leaves the entry untouched.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditBulkPrice.xaml
    /// </summary>
    public partial class WindowEditBulkPrice : Window
    {
        /// <summary>
        /// Default is null; the Session property wrapper below reads and writes this value.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditBulkPrice), new UIPropertyMetadata(null));

        /// <summary>
        /// The entry being edited; it is changed in place only on a confirmed OK.
        /// </summary>
        private NGBulkPrice bulkPrice;
        /// <summary>
        /// The whole list, used only to reject a quantity that another entry already has.
        /// </summary>
        private NGBulkPrices bulkPrices;

        public WindowEditBulkPrice(NGBulkPrice bulkPrice, NGBulkPrices bulkPrices, NGSession session)
        {
            Session = session;
            this.bulkPrice = bulkPrice;
            this.bulkPrices = bulkPrices;
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Anzeigen und bearbeiten
        /// </summary>
        /// <param name="bulkPrice">Eine Staffelung</param>
        /// <param name="bulkPrices">Gesamtliste</param>
        /// <param name="session">Sitzung</param>
        /// <returns>True wenn erfolgreich</returns>
        public static bool Show(NGBulkPrice bulkPrice, NGBulkPrices bulkPrices, NGSession session)
        {
            WindowEditBulkPrice dlg = new WindowEditBulkPrice(bulkPrice, bulkPrices, session);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Both false and null from ShowDialog count as cancel.
            return dlg.ShowDialog() == true;
        }

        public static bool Show(NGBulkPrice bulkPrice, NGBulkPrices bulkPrices, NGSession session, Window owner)
        {
            WindowEditBulkPrice dlg = new WindowEditBulkPrice(bulkPrice, bulkPrices, session);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return dlg.ShowDialog() == true;
        }

        public static bool Show(NGBulkPrice bulkPrice, NGBulkPrices bulkPrices, NGSession session, Control owner)
        {
            return Show(bulkPrice, bulkPrices, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            // Validate guarantees a quantity is present, so the Value.Value read in
            // ReadFromControls does not throw.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
                return false;
        }

        private void WriteToControls()
        {
            textBoxQuantity.Value = bulkPrice.Quantity;
            textBoxAmount.Value = bulkPrice.Amount;
        }

        /// <summary>
        /// Daten aus den Kontrollelementen lesen.
        /// </summary>
        private void ReadFromControls()
        {
            bulkPrice.Quantity = textBoxQuantity.Value.Value;
            // Validate sets no rule on the amount, so whatever textBoxAmount.Value holds, null
            // included, is assigned.
            bulkPrice.Amount = textBoxAmount.Value;
        }

        /// <summary>
        /// Korrektheit der Eingabewerte in den Kontrollelementen prüfen.
        /// </summary>
        /// <returns>True bei Erfolg.</returns>
        private bool Validate()
        {
            // The quantity must be present and greater than zero: 1 passes, 0 and -3 are rejected.
            if (textBoxQuantity.Value.HasValue == false || textBoxQuantity.Value <= 0)
            {
                MessageBox.Show((string)Resources["illegalQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxQuantity.SelectAll();
                textBoxQuantity.Focus();
                return false;
            }
            // The duplicate search runs only when the quantity changed, so an unchanged quantity
            // is not reported as a copy of itself; for example, moving an entry from 10 to 20
            // fails if another entry already has 20.
            if (textBoxQuantity.Value != bulkPrice.Quantity)
                foreach (NGBulkPrice item in bulkPrices)
                {
                    if (item.Quantity == textBoxQuantity.Value)
                    {
                        // The duplicate quantity is passed into the resource text's format
                        // placeholder.
                        MessageBox.Show(string.Format((string)Resources["duplicateQuantity"], item.Quantity), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        textBoxQuantity.SelectAll();
                        textBoxQuantity.Focus();
                        return false;
                    }
                }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult closes the dialog; on a failed check it stays open with the
            // quantity box focused.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls exist by Loaded, so the entry's current values can be shown.
            WriteToControls();
        }
    }
}
