/*
 * Shows a modal dialog for editing a string of prohibited country ids with a checkable list box.
 * On load each shop country becomes an item keyed by its Iso2 code, and the incoming string is
 * applied through UnmarkedIds; OK reads UnmarkedIds back into the field. Show returns that string
 * only when the dialog is confirmed, otherwise null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für WindowSearchProductsEditProhibitedCountries.xaml
	/// </summary>
	public partial class WindowSearchProductsEditProhibitedCountries : Window
	{

		/// <summary>
		/// Holds the caller's string until OK replaces it with the list's UnmarkedIds.
		/// </summary>
		private string prohibitedCountries;

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsEditProhibitedCountries), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			set { SetValue(SessionProperty, value); }
			get { return (NGSession)GetValue(SessionProperty); }
		}

		public WindowSearchProductsEditProhibitedCountries(string prohibitedCountries, NGSession session)
		{
			this.prohibitedCountries = prohibitedCountries;
			this.Session = session;
			InitializeComponent();
		}

		public static string Show(string prohibitedCountries, NGSession session)
		{
			WindowSearchProductsEditProhibitedCountries w = new WindowSearchProductsEditProhibitedCountries(prohibitedCountries, session);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Null lets callers tell a cancelled dialog from an edited value.
			return w.ShowDialog() == true ? w.prohibitedCountries : null;
		}

		public static string Show(string prohibitedCountries, NGSession session, Window owner)
		{
			WindowSearchProductsEditProhibitedCountries w = new WindowSearchProductsEditProhibitedCountries(prohibitedCountries, session);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return w.ShowDialog() == true ? w.prohibitedCountries : null;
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
			// Items are added before UnmarkedIds is assigned, so the id string is applied to a
			// filled list.
			foreach (NGCountry o in Session.SettingsShopController.Settings.Countries)
			{
				listBoxProhibitedCountries.Items.Add(new NGItemCheckable(o.Iso2, o.Caption));
			}
			listBoxProhibitedCountries.UnmarkedIds = prohibitedCountries;
		}

		private void ReadFromControls()
		{
			prohibitedCountries = listBoxProhibitedCountries.UnmarkedIds;
		}

		private bool Validate()
		{
			// Always true, so Accept always reads the controls and OK always closes the dialog.
			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				this.DialogResult = true;
		}

		/// <summary>
		/// Runs after InitializeComponent and the constructor's Session assignment, and
		/// WriteToControls needs both.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
	}
}
