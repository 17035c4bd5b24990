/*
 * Shows a modal dialog for editing a string of prohibited shipping-method ids with a checkable
 * list box. On load each shipping method from the shop settings becomes an item keyed by its
 * ObjectUID, and the incoming string is applied through UnmarkedIds; OK reads it back. Show
 * returns the edited string when confirmed, otherwise null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für WindowSearchProductsEditProhibitedShippingMethods.xaml
	/// </summary>
	public partial class WindowSearchProductsEditProhibitedShippingMethods : Window
	{

		private string prohibitedShippingMethods;

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsEditProhibitedShippingMethods), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			set { SetValue(SessionProperty, value); }
			get { return (NGSession)GetValue(SessionProperty); }
		}

		/// <summary>
		/// The parameter prohibitedCountries carries the shipping-method id string, not country
		/// codes.
		/// </summary>
		public WindowSearchProductsEditProhibitedShippingMethods(string prohibitedCountries, NGSession session)
		{
			this.prohibitedShippingMethods = prohibitedCountries;
			this.Session = session;
			InitializeComponent();
		}

		public static string Show(string prohibitedCountries, NGSession session)
		{
			WindowSearchProductsEditProhibitedShippingMethods w = new WindowSearchProductsEditProhibitedShippingMethods(prohibitedCountries, session);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Null marks a dialog closed without OK.
			return w.ShowDialog() == true ? w.prohibitedShippingMethods : null;
		}

		public static string Show(string prohibitedCountries, NGSession session, Window owner)
		{
			WindowSearchProductsEditProhibitedShippingMethods w = new WindowSearchProductsEditProhibitedShippingMethods(prohibitedCountries, session);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return w.ShowDialog() == true ? w.prohibitedShippingMethods : null;
		}

		public static string Show(string prohibitedCountries, NGSession session, FrameworkElement owner)
		{
			return Show(prohibitedCountries, session, NGUI.GetParentWindow(owner));
		}

		private bool Accept()
		{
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
			// Items are added before UnmarkedIds is set, so the id string is applied to a filled
			// list.
			foreach (NGShippingMethod o in Session.SettingsShopController.Settings.ShippingsMethods)
			{
				listBoxProhibitedShippingMethods.Items.Add(new NGItemCheckable(o.ObjectUID, o.Caption));
			}
			listBoxProhibitedShippingMethods.UnmarkedIds = prohibitedShippingMethods;
		}

		private void ReadFromControls()
		{
			// The ids read back are ObjectUIDs, the same keys the items were built with.
			prohibitedShippingMethods = listBoxProhibitedShippingMethods.UnmarkedIds;
		}

		private bool Validate()
		{
			// Nothing is checked, so OK always accepts.
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window and makes Show return the field.
			if (Accept())
				this.DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
	}
}
