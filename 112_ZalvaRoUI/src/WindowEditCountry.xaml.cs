/*
 * A modal WPF dialog for editing one NGCountry: its caption, its three ISO codes, its VAT rule
 * list and three VAT-rule category flags. Window_Loaded copies the country into the controls. The
 * OK button runs Validate, which normalizes the ISO boxes, checks required fields, checks
 * uniqueness against the countries collection and may ask about VAT categories. Only after that
 * succeeds are the controls written back into the country and DialogResult set. The static Show
 * overloads return true only on that path, so a cancelled or failed edit leaves the country
 * unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
	public partial class WindowEditCountry : Window
	{
		/// <summary>
		/// Registered with a null default; the constructor assigns it before InitializeComponent,
		/// so WriteToControls can query permissions when the window loads.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditCountry), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get
			{
				return (NGSession)GetValue(SessionProperty);
			}
			set
			{
				SetValue(SessionProperty, value);
			}
		}

		/// <summary>
		/// The object being edited; it is changed only by ReadFromControls.
		/// </summary>
		private NGCountry country;
		/// <summary>
		/// Used only in Validate, as the set that new caption and ISO values must not collide with.
		/// </summary>
		private NGCountries countries;


		public WindowEditCountry(NGCountry country, NGCountries countries, NGSession session)
		{
			this.country = country;
			this.countries = countries;
			this.Session = session;
			InitializeComponent();
		}

		public static bool Show(NGCountry country, NGCountries countries, NGSession session)
		{
			var window = new WindowEditCountry(country, countries, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, so a closed window (null) and an explicit false
			// both map to false.
			return (window.ShowDialog() == true);
		}

		public static bool Show(NGCountry country, NGCountries countries, NGSession session, Window owner)
		{
			var window = new WindowEditCountry(country, countries, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (window.ShowDialog() == true);
		}

		public static bool Show(NGCountry country, NGCountries countries, NGSession session, Control owner)
		{
			// Resolves the control's parent window through NGUI and delegates to the Window
			// overload, so the dialog is centered on that window.
			return Show(country, countries, session, NGUI.GetParentWindow(owner));
		}

		private string fixIsoAlpha(string value)
		{
			return value.ToUpperInvariant();
		}

		/// <summary>
		/// Keeps only ASCII digits and left-pads to three; for example "7a4" becomes "74" and then
		/// "074". Input with no digits returns "" rather than "000", which Validate then reports as
		/// missing. Longer digit runs are not truncated.
		/// </summary>
		private string fixIsoNumeric(string value)
		{
			string result = "";
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] >= '0' && value[i] <= '9') result += value[i].ToString();
			}
			if (result != "")
			{
				while (result.Length < 3) result = "0" + result;
			}
			return result;
		}

		private bool Accept()
		{
			if (Validate())
			{
				// Runs only after validation passes, so a rejected entry never modifies the
				// country.
				ReadFromControls();
				return true;
			}
			return false;
		}

		private void WriteToControls()
		{
			textBoxCaption.Text = country.Caption;
			textBoxIso2.Text = country.Iso2;
			textBoxIso3.Text = country.Iso3;
			textBoxIsoNum.Text = country.IsoNum;

			listViewVatRules.Items.Clear();
			// The list shows the results of Clone rather than the country's own rule instances;
			// ReadFromControls clones again on the way back.
			foreach (NGCountryVatRule vatRule in country.VatRules)
				listViewVatRules.Items.Add(vatRule.Clone());

			checkBoxPhysical.IsChecked = country.VatRulesPhysical;
			checkBoxVirtual.IsChecked = country.VatRulesVirtual;
			checkBoxService.IsChecked = country.VatRulesService;
			// With a permission level of zero or less, the virtual and service boxes are hidden
			// but still hold the loaded values, so saving writes those values back unchanged.
			if (Session.GetAppPermission("virtualproducts") <= 0)
			{
				checkBoxVirtual.Visibility = Visibility.Collapsed;
				checkBoxService.Visibility = Visibility.Collapsed;
			}

			textBoxCaption.Focus();
		}

		private void ReadFromControls()
		{
			country.Caption = textBoxCaption.Text;
			country.Iso2 = textBoxIso2.Text;
			country.Iso3 = textBoxIso3.Text;
			country.IsoNum = textBoxIsoNum.Text;

			country.VatRules.Clear();
			foreach (NGCountryVatRule vatRule in listViewVatRules.Items)
				country.VatRules.Add(vatRule.Clone());
			// Sorting with the default comparer means the stored order does not depend on the
			// order of the list view.
			country.VatRules.Sort();

			country.VatRulesPhysical = checkBoxPhysical.IsChecked.Value;
			country.VatRulesVirtual = checkBoxVirtual.IsChecked.Value;
			country.VatRulesService = checkBoxService.IsChecked.Value;
		}

		private bool Validate()
		{
			// Normalizing here as well as on LostFocus covers text typed just before OK is
			// pressed.
			textBoxIso2.Text = fixIsoAlpha(textBoxIso2.Text);
			textBoxIso3.Text = fixIsoAlpha(textBoxIso3.Text);
			textBoxIsoNum.Text = fixIsoNumeric(textBoxIsoNum.Text);

			if (textBoxCaption.Text == "")
			{
				MessageBox.Show((string)Resources["noCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();
				return false;
			}
			// Only minimum lengths are enforced; a three-letter value in the Iso2 box passes this
			// check.
			if (textBoxIso2.Text.Length < 2)
			{
				MessageBox.Show((string)Resources["noIso2"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxIso2.Focus();
				return false;
			}
			if (textBoxIso3.Text.Length < 3)
			{
				MessageBox.Show((string)Resources["noIso3"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxIso3.Focus();
				return false;
			}
			if (textBoxIsoNum.Text == "")
			{
				MessageBox.Show((string)Resources["noIsoNum"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxIsoNum.Focus();
				return false;
			}

			// Uniqueness is tested only when a value differs from the loaded one, so saving
			// unchanged values never conflicts. Captions are compared ignoring case in the current
			// culture, but the ISO codes below use exact == string comparison.
			if (textBoxCaption.Text != country.Caption)
			{
				foreach (NGCountry c in countries)
				{
					if (c.Caption.Equals(textBoxCaption.Text, StringComparison.CurrentCultureIgnoreCase))
					{
						MessageBox.Show(String.Format((string)Resources["duplicateCaption"], c.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						textBoxCaption.Focus();
						textBoxCaption.SelectAll();
						return false;
					}
				}
			}

			if (textBoxIso2.Text != country.Iso2)
			{
				foreach (NGCountry c in countries)
				{
					if (c.Iso2 == textBoxIso2.Text)
					{
						MessageBox.Show(String.Format((string)Resources["duplicateIso"], c.Iso2, c.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						textBoxIso2.Focus();
						textBoxIso2.SelectAll();
						return false;
					}
				}
			}
			if (textBoxIso3.Text != country.Iso3)
			{
				foreach (NGCountry c in countries)
				{
					if (c.Iso3 == textBoxIso3.Text)
					{
						MessageBox.Show(String.Format((string)Resources["duplicateIso"], c.Iso3, c.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						textBoxIso3.Focus();
						textBoxIso3.SelectAll();
						return false;
					}
				}
			}
			if (textBoxIsoNum.Text != country.IsoNum)
			{
				foreach (NGCountry c in countries)
				{
					if (c.IsoNum == textBoxIsoNum.Text)
					{
						MessageBox.Show(String.Format((string)Resources["duplicateIso"], c.IsoNum, c.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
						textBoxIsoNum.Focus();
						textBoxIsoNum.SelectAll();
						return false;
					}
				}
			}

			// If VAT rules exist but no visible category box is ticked, the user is asked to
			// confirm. A ticked box that is hidden does not count. OK is the default and
			// continues; Cancel aborts the save.
			if (listViewVatRules.Items.Count > 0)
			{
				bool warn = true;
				if (checkBoxPhysical.IsChecked.Value && checkBoxPhysical.Visibility == Visibility.Visible) warn = false;
				if (checkBoxVirtual.IsChecked.Value && checkBoxVirtual.Visibility == Visibility.Visible) warn = false;
				if (checkBoxService.IsChecked.Value && checkBoxService.Visibility == Visibility.Visible) warn = false;
				if (warn)
				{
					if (MessageBox.Show((string)Resources["noVatRules"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.OK) == MessageBoxResult.Cancel)
						return false;
				}
			}

			return true;
		}

		
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// DialogResult is set only on success, and setting it closes the dialog; after a
			// failed check the window stays open.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Uppercases the Iso2 entry as soon as it loses focus, so the user sees the form that
		/// Validate will check.
		/// </summary>
		private void textBoxIso2_LostFocus(object sender, RoutedEventArgs e)
		{
			textBoxIso2.Text = fixIsoAlpha(textBoxIso2.Text);
		}

		private void textBoxIso3_LostFocus(object sender, RoutedEventArgs e)
		{
			textBoxIso3.Text = fixIsoAlpha(textBoxIso3.Text);
		}

		private void textBoxIsoNum_LostFocus(object sender, RoutedEventArgs e)
		{
			textBoxIsoNum.Text = fixIsoNumeric(textBoxIsoNum.Text);
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, true);
		}
		
	}

}
