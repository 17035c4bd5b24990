using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Eine ComboBox zur Auswahl einer Umsatzsteuer.
    /// </summary>
    public class ComboBoxVatRate : ComboBox
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ComboBoxVatRate-Klasse.
        /// </summary>
        public ComboBoxVatRate()
        {
            // FindResource throws if the flatEditableComboBox style cannot be found from this
            // control.
            Style = (Style)FindResource("flatEditableComboBox");
            IsEditable = true;
        }

        /// <summary>
        /// Ruft die NGSession ab oder legt diese fest.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Session.  This enables animation, styling, binding, etc...
        /// <summary>
        /// Das Identifikationsmerkmal für die Session-Eigenschaft.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ComboBoxVatRate), new UIPropertyMetadata(null, (s, e) =>
            {
                ((ComboBoxVatRate)s).OnSessionChanged((NGSession)e.NewValue, (NGSession)e.OldValue);
            }));

        private void OnSessionChanged(NGSession newSession, NGSession oldSession)
        {
            if (newSession != null)
            {
                List<string> items = new List<string>();
                // Rates are shown with two decimals; typed text is parsed back the same way by
                // Value.
                foreach (double value in newSession.SettingsShopController.Settings.VatRates)
                    items.Add(NGUI.DoubleToStringUI(value, 2));
                // A null session leaves the previous item list in place.
                this.ItemsSource = items;
            }
        }

        /// <summary>
        /// Ruft den Mehrwertsteuersatz ab oder legt diesen fest.
        /// </summary>
        public double? Value
        {
            get
            {
                // Reads the editable text, so a value typed by the user that is not in the list is
                // returned as well; text that does not parse yields whatever StringToDoubleUI
                // returns.
                return NGUI.StringToDoubleUI(this.Text, 2);
            }
            set
            {
                this.Text = NGUI.DoubleToStringUI(value, 2);
            }
        }
    }
}
