/*
 * Modal dialog that edits a product's base price, passed in and returned as a string. Show creates
 * the window and opens it with ShowDialog. On Loaded, the string is parsed into NGBasePrice and
 * the quantity, unit and factor controls are filled. OK runs Validate and then ReadFromControls,
 * which re-encodes the controls into the same field. It then sets DialogResult so that Show
 * returns the new string. Template buttons prefill common unit pairs before the user confirms.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo.UI;

namespace ZalvaRo.UI
{
	public partial class WindowSearchProductsEditBasePrice : Window
	{
		#region variables

		/// <summary>
		/// Holds the base price string: at first the value passed in, and after a successful OK the
		/// re-encoded result that Show returns.
		/// </summary>
		string basePriceAsString;

		#endregion

		#region constructor

		public WindowSearchProductsEditBasePrice(string basePrice)
		{
			basePriceAsString = basePrice;
			InitializeComponent();
		}

		#endregion

		#region public

		/// <summary>
		/// Returns null unless the dialog was closed through OK; otherwise returns the edited base
		/// price string.
		/// </summary>
		public static string Show(string basePrice)
		{
			WindowSearchProductsEditBasePrice w = new WindowSearchProductsEditBasePrice(basePrice);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (w.ShowDialog() != true)
				return null;
			return w.basePriceAsString;
		}

		public static string Show(string basePrice, Window owner)
		{
			WindowSearchProductsEditBasePrice w = new WindowSearchProductsEditBasePrice(basePrice);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (w.ShowDialog() != true)
				return null;
			return w.basePriceAsString;
		}

		/// <summary>
		/// Looks up the window that contains the given element and centres the dialog on that
		/// window.
		/// </summary>
		public static string Show(string basePrice, FrameworkElement owner)
		{
			return Show(basePrice, NGUI.GetParentWindow(owner));
		}

		#endregion

		#region private

		/// <summary>
		/// Order matters here: nothing is written to basePriceAsString unless every check passes,
		/// so rejected input leaves the original value in place.
		/// </summary>
		bool Accept()
		{
			if (!Validate())
				return false;
			ReadFromControls();
			return true;
		}

		void WriteToControls()
		{
			NGBasePrice ngbp = new NGBasePrice(basePriceAsString);

			textBoxBasePriceQuantity.Value = ngbp.Quantity;
			comboBoxBasePriceUnit.Text = ngbp.Unit;

			textBoxBasePriceBaseQuantity.Value = ngbp.BaseQuantity;
			comboBoxBasePriceBaseUnit.Text = ngbp.BaseUnit;

			textBoxBasePriceFactor.Value = ngbp.Factor;
		}

		/// <summary>
		/// A defined price needs a positive quantity, base quantity and factor. If any of them is
		/// missing or zero, NGBasePrice.Undefined is stored instead, which is how an all-empty form
		/// clears the base price.
		/// </summary>
		void ReadFromControls()
		{
			NGBasePrice ngbp = new NGBasePrice(basePriceAsString);

			if (textBoxBasePriceQuantity.Value.HasValue && textBoxBasePriceQuantity.Value.Value > 0 &&
				textBoxBasePriceBaseQuantity.Value.HasValue && textBoxBasePriceBaseQuantity.Value.Value > 0 &&
				textBoxBasePriceFactor.Value.HasValue && textBoxBasePriceFactor.Value.Value > 0)
			{
				ngbp = new NGBasePrice
				{
					Quantity = textBoxBasePriceQuantity.Value.Value,
					Unit = comboBoxBasePriceUnit.Text,
					BaseQuantity = textBoxBasePriceBaseQuantity.Value.Value,
					BaseUnit = comboBoxBasePriceBaseUnit.Text,
					Factor = textBoxBasePriceFactor.Value.Value,
				};
			}
			else
				ngbp = NGBasePrice.Undefined;

			basePriceAsString = ngbp.ToString();
		}

		/// <summary>
		/// Shows the first problem found, focuses the offending control and returns false. Negative
		/// quantities, and a factor of zero or less, are rejected outright. A missing factor passes
		/// here.
		/// </summary>
		bool Validate()
		{
			if (textBoxBasePriceQuantity.Value != null && textBoxBasePriceQuantity.Value < 0)
			{
				MessageBox.Show((string)Resources["illegalBasePriceQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceQuantity.Focus();
				textBoxBasePriceQuantity.SelectAll();
				return false;
			}

			if (textBoxBasePriceBaseQuantity.Value != null && textBoxBasePriceBaseQuantity.Value < 0)
			{
				MessageBox.Show((string)Resources["illegalBasePriceBaseQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceBaseQuantity.Focus();
				textBoxBasePriceBaseQuantity.SelectAll();
				return false;
			}

			if (textBoxBasePriceFactor.Value != null && textBoxBasePriceFactor.Value <= 0)
			{
				MessageBox.Show((string)Resources["illegalBasePriceFactor"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceFactor.Focus();
				textBoxBasePriceFactor.SelectAll();
				return false;
			}

			// Once any quantity or unit has been entered, all four fields must be filled. For
			// example, 250 g per 1 kg passes, while 250 with no unit stops at the unit check.
			if ((textBoxBasePriceQuantity.Value != null && textBoxBasePriceQuantity.Value > 0) ||
				(textBoxBasePriceBaseQuantity.Value != null && textBoxBasePriceBaseQuantity.Value > 0) ||
				comboBoxBasePriceUnit.Text != "" ||
				comboBoxBasePriceBaseUnit.Text != "")
			{

				if (textBoxBasePriceQuantity.Value == null || textBoxBasePriceQuantity.Value <= 0)
				{
					MessageBox.Show((string)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxBasePriceQuantity.Focus();
					textBoxBasePriceQuantity.SelectAll();
					return false;
				}

				if (textBoxBasePriceBaseQuantity.Value == null || textBoxBasePriceBaseQuantity.Value <= 0)
				{
					MessageBox.Show((string)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxBasePriceBaseQuantity.Focus();
					textBoxBasePriceBaseQuantity.SelectAll();
					return false;
				}

				if (comboBoxBasePriceUnit.Text == "")
				{
					MessageBox.Show((string)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					comboBoxBasePriceUnit.Focus();
					return false;
				}

				if (comboBoxBasePriceBaseUnit.Text == "")
				{
					MessageBox.Show((string)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					comboBoxBasePriceBaseUnit.Focus();
					return false;
				}
			}

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog; when validation fails, the dialog stays
		/// open.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				DialogResult = true;
		}

		/// <summary>
		/// Controls are filled on Loaded, after InitializeComponent has created them.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Prefills grams per kilogram, with base quantity 1 and factor 1000, and leaves the
		/// quantity for the user to type.
		/// </summary>
		private void buttonTemplateGram_Click(object sender, RoutedEventArgs e)
		{
			comboBoxBasePriceUnit.Text = "g";
			comboBoxBasePriceBaseUnit.Text = "kg";
			textBoxBasePriceBaseQuantity.Value = 1;
			textBoxBasePriceFactor.Value = 1000;
			textBoxBasePriceQuantity.Focus();
		}

		private void buttonTemplateMl_Click(object sender, RoutedEventArgs e)
		{
			comboBoxBasePriceUnit.Text = "ml";
			comboBoxBasePriceBaseUnit.Text = "l";
			textBoxBasePriceBaseQuantity.Value = 1;
			textBoxBasePriceFactor.Value = 1000;
			textBoxBasePriceQuantity.Focus();
		}

		/// <summary>
		/// Zero quantities, empty units and a factor of 1 pass Validate, and ReadFromControls then
		/// stores NGBasePrice.Undefined.
		/// </summary>
		private void buttonTemplateNoBasePrice_Click(object sender, RoutedEventArgs e)
		{
			comboBoxBasePriceUnit.Text = "";
			comboBoxBasePriceBaseUnit.Text = "";
			textBoxBasePriceBaseQuantity.Value = 0;
			textBoxBasePriceQuantity.Value = 0;
			textBoxBasePriceFactor.Value = 1;
			textBoxBasePriceQuantity.Focus();
		}

		#endregion
	}
}
