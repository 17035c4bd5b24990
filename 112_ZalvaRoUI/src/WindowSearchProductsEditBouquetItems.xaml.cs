/*
 * Modal dialog for editing a product's bouquet items, held as an XML string. The string given to
 * the constructor is loaded into the editor on Loaded. On OK, Accept reads the editor's ItemsXML
 * back and sets DialogResult, which closes the window. A static Show overload then returns the
 * edited string. Any other way of closing makes Show return null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
	public partial class WindowSearchProductsEditBouquetItems : Window {

		string bouquetItems = null;

		/// <summary>
		/// Session is stored as a dependency property so that XAML bindings inside the window can
		/// reach it.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsEditBouquetItems), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public WindowSearchProductsEditBouquetItems(string bouquetItems, NGSession session) {
			this.bouquetItems = bouquetItems;
			this.Session = session;
			InitializeComponent();
		}

		public static string Show(string bouquetItems, NGSession session) {

			WindowSearchProductsEditBouquetItems editBouquetItemsWindow = new WindowSearchProductsEditBouquetItems(bouquetItems, session);

			editBouquetItemsWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			// ShowDialog returns a nullable bool, and only true counts as accepted; false or null
			// gives null. This lets callers tell a cancel apart from an empty item list.
			if(editBouquetItemsWindow.ShowDialog() == true)
				return editBouquetItemsWindow.bouquetItems;
			else
				return null;
		}

		public static string Show(string bouquetItems, NGSession session, System.Windows.Window owner) {

			WindowSearchProductsEditBouquetItems editBouquetItemsWindow = new WindowSearchProductsEditBouquetItems(bouquetItems, session);
			editBouquetItemsWindow.Owner = owner;
			editBouquetItemsWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if(editBouquetItemsWindow.ShowDialog() == true)
				return editBouquetItemsWindow.bouquetItems;
			else
				return null;

		}

		/// <summary>
		/// Finds the window that contains the element through NGUI.GetParentWindow, then uses the
		/// Window overload so the dialog is centred on that window.
		/// </summary>
		public static string Show(string bouquetItems, NGSession session, System.Windows.FrameworkElement owner) {

			return Show(bouquetItems, session, NGUI.GetParentWindow(owner));

		}

		/// <summary>
		/// Validate currently accepts all input, so the editor's content is always read back before
		/// DialogResult is set.
		/// </summary>
		private bool Accept() {

			if(Validate()) {
				ReadFromControls();
				return true;
			} else {
				return false;
			}
		}

		private void WriteToControls() {

			editorBouquet.ItemsXML = bouquetItems;

		}

		private void ReadFromControls() {

			bouquetItems = editorBouquet.ItemsXML;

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

		/// <summary>
		/// The editor receives the stored string only once the window has loaded, after
		/// InitializeComponent has created editorBouquet.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			WriteToControls();
		}

	}

}
