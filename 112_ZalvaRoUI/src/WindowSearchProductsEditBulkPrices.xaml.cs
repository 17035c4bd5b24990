/*
 * Modal dialog for editing a product's bulk prices, which are kept as one serialized string. The
 * list view's Items parse the string when the window loads. When OK is pressed, Accept writes the
 * items back with ToString and sets DialogResult, which closes the window. A Show overload then
 * returns the new string. Cancelling or closing the window in any other way returns null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
	public partial class WindowSearchProductsEditBulkPrices : Window {

		string bulkPrices = null;
		
		/// <summary>
		/// A dependency property, so that bindings declared in the window's XAML can use the
		/// session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsEditBulkPrices), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public WindowSearchProductsEditBulkPrices(string bulkPrices, NGSession session) {
			this.bulkPrices = bulkPrices;
			this.Session = session;
			InitializeComponent();
		}

		public static string Show(string bulkPrices, NGSession session) {

			WindowSearchProductsEditBulkPrices editBulkPricesWindow = new WindowSearchProductsEditBulkPrices(bulkPrices, session);

			editBulkPricesWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			if(editBulkPricesWindow.ShowDialog() == true)
				return editBulkPricesWindow.bulkPrices;
			else
				return null;
		}

		public static string Show(string bulkPrices, NGSession session, System.Windows.Window owner) {

			WindowSearchProductsEditBulkPrices editBulkPricesWindow = new WindowSearchProductsEditBulkPrices(bulkPrices, session);
			editBulkPricesWindow.Owner = owner;
			editBulkPricesWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// Only a DialogResult of true returns the edited string; false or null returns null,
			// which is how callers recognise a cancel.
			if(editBulkPricesWindow.ShowDialog() == true)
				return editBulkPricesWindow.bulkPrices;
			else
				return null;

		}

		/// <summary>
		/// Resolves the hosting window with NGUI.GetParentWindow and uses the Window overload, so
		/// the dialog is owned by that window and centred on it.
		/// </summary>
		public static string Show(string bulkPrices, NGSession session, System.Windows.FrameworkElement owner) {

			return Show(bulkPrices, session, NGUI.GetParentWindow(owner));

		}

		private bool Accept() {

			if(Validate()) {
				ReadFromControls();
				return true;
			} else {
				return false;
			}
		}

		private void WriteToControls() {

			// Rebuilds the list from the stored string; this runs in Window_Loaded, after the
			// named controls exist.
			listViewBulkPrices.Items.ParseString(bulkPrices);

		}

		private void ReadFromControls() {

			// Serializing the items with ToString produces the string that Show hands back to the
			// caller.
			bulkPrices = listViewBulkPrices.Items.ToString();

		}

		private bool Validate() {

			return true;

		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e) {

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e) {

			if(Accept())
				DialogResult = true;

		}

		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

	}

}
