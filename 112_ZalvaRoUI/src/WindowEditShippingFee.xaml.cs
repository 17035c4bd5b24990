/*
 * Modal dialog that edits one shipping fee tier, a maximum weight and a price, in place against
 * the list of all tiers. Each Show overload creates the window, centres it, and returns true only
 * after a confirmed OK with valid input. Window_Loaded fills both boxes and sets the currency and
 * weight unit labels from the session's shop settings. OK runs Validate, which checks the weight
 * before the price, so the first failing field gets the message and the focus. Only when every
 * check passes does ReadFromControls write both values back into the ShippingFee object passed in.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditShippingFee.xaml
    /// </summary>
    public partial class WindowEditShippingFee : System.Windows.Window
    {
        /// <summary>
        /// Default is null; the constructor sets it before InitializeComponent, and WriteToControls
        /// reads it through the Session property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditShippingFee), new UIPropertyMetadata(null));
        
        /// <summary>
        /// The tier being edited; it is changed in place, and only on a confirmed OK.
        /// </summary>
        private NGShippingFee ShippingFee;
        /// <summary>
        /// All tiers, used only for the duplicate maximum weight check.
        /// </summary>
        private NGShippingFees ShippingFees;

        public WindowEditShippingFee(NGShippingFee ShippingFee, NGShippingFees ShippingFees, NGSession session)
        {
            Session = session;
            this.ShippingFee = ShippingFee;
            this.ShippingFees = ShippingFees;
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
        /// <param name="ShippingFee">Eine Staffelung</param>
        /// <param name="ShippingFees">Gesamtliste</param>
        /// <param name="session">Sitzung</param>
        /// <returns>True wenn erfolgreich</returns>
        public static bool Show(NGShippingFee ShippingFee, NGShippingFees ShippingFees, NGSession session)
        {
            WindowEditShippingFee dlg = new WindowEditShippingFee(ShippingFee, ShippingFees, session);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog returns a bool?; null and false both count as not confirmed.
            return dlg.ShowDialog() == true;
        }

        public static bool Show(NGShippingFee ShippingFee, NGShippingFees ShippingFees, NGSession session, Window owner)
        {
            WindowEditShippingFee dlg = new WindowEditShippingFee(ShippingFee, ShippingFees, session);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return dlg.ShowDialog() == true;
        }

        public static bool Show(NGShippingFee ShippingFee, NGShippingFees ShippingFees, NGSession session, Control owner)
        {
            // The owner overload centres the dialog on the window that contains the control.
            return Show(ShippingFee, ShippingFees, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            // Validate ensures both boxes hold values before ReadFromControls reads them with
            // Value.Value.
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
            textBoxMaxWeight.Value = ShippingFee.MaxWeight;
            textBoxPrice.Value = ShippingFee.Price;
            // The unit labels are read from the shop settings each time the window loads.
            textBlockPrice.Text = Session.SettingsShopController.Settings.Currency;
            textBlockWeight.Text = Session.SettingsShopController.Settings.WeightUnit;
        }

        /// <summary>
        /// Werte von den Kontrollelementen holen.
        /// </summary>
        private void ReadFromControls()
        {
            // Neither value can be null here, because Validate rejected empty boxes.
            ShippingFee.MaxWeight = textBoxMaxWeight.Value.Value;
            ShippingFee.Price = textBoxPrice.Value.Value;
        }

        /// <summary>
        /// Korrektheit der Eingabewerte in den Kontrollelementen prüfen.
        /// </summary>
        /// <returns>True bei Erfolg.</returns>
        private bool Validate()
        {
            // The maximum weight must be present and above zero: 0.5 passes, 0.0 is rejected.
            if(textBoxMaxWeight.Value.HasValue == false || textBoxMaxWeight.Value <= 0.0)
            {
                MessageBox.Show((string)Resources["illegalMaxWeight"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxMaxWeight.SelectAll();
                textBoxMaxWeight.Focus();
                return false;
            }
            // Runs only when the weight changed, so keeping a tier's own weight is not reported as
            // a duplicate; the comparison is exact equality on the number.
            if(textBoxMaxWeight.Value != ShippingFee.MaxWeight)
                foreach (NGShippingFee item in ShippingFees)
                {
                    if (item.MaxWeight == textBoxMaxWeight.Value)
                    {
                        // The clashing weight fills the resource text's format placeholder.
                        MessageBox.Show(string.Format((string)Resources["duplicateMaxWeight"], item.MaxWeight), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        textBoxMaxWeight.SelectAll();
                        textBoxMaxWeight.Focus();
                        return false;
                    }
                }

            // The price must be present and may be zero: 0.0 passes, -0.01 is rejected.
            if(textBoxPrice.Value.HasValue == false || textBoxPrice.Value < 0.0)
            {
                MessageBox.Show((string)Resources["illegalPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxPrice.SelectAll();
                textBoxPrice.Focus();
                return false;
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult closes the dialog; otherwise it stays open on the field that
            // failed.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the boxes and unit labels once the window has loaded.
            WriteToControls();
        }
    }
}
