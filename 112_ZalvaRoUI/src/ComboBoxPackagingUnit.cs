using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Eine ComboBox zum Auswählen einer Verpackungseinheit.
    /// </summary>
    public class ComboBoxPackagingUnit: ComboBox
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der ComboBoxPackagingUnit-Klasse.
        /// </summary>
        public ComboBoxPackagingUnit()
        {
            // FindResource throws if the flatEditableComboBox style is not reachable from here.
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
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ComboBoxPackagingUnit), new UIPropertyMetadata(null, (s, e) =>
            {
                ((ComboBoxPackagingUnit)s).OnSessionChanged((NGSession)e.NewValue, (NGSession)e.OldValue);
            }));

        private void OnSessionChanged(NGSession newSession, NGSession oldSession)
        {
            if (newSession != null)
            {
                // The settings list is bound directly; a null session keeps the old list.
                this.ItemsSource = newSession.SettingsShopController.Settings.PackagingUnits;
            }
        }
    }
}
