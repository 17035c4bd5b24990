/*
 * Shows a modal dialog that changes the price of every given search result in place. On OK each
 * result's "price" text is parsed, passed through the amount chosen in textBoxAmount, optionally
 * rounded to a price ending chosen by radio button, and written back. Negative results are set to
 * zero, counted, and reported with a singular or plural warning. Show returns whether the dialog
 * was confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaktionslogik für WindowSearchProductsSetPrice.xaml
	/// </summary>
	public partial class WindowSearchProductsSetPrice : Window
	{
		
		/// <summary>
		/// The result objects are edited directly, so the caller sees the new prices in its own
		/// list.
		/// </summary>
		private List<NGShopSearchProductsResult> result;
		
		private const string NodePrice = "price";

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsSetPrice), new PropertyMetadata(null));

		public NGSession Session
		{
			set { SetValue(SessionProperty, value); }
			get { return (NGSession)GetValue(SessionProperty); }
		}

		public WindowSearchProductsSetPrice(List<NGShopSearchProductsResult> result, NGSession session)
		{
			this.result = result;
			this.Session = session;
			InitializeComponent();
		}

		public static bool Show(List<NGShopSearchProductsResult> result, NGSession session)
		{
			WindowSearchProductsSetPrice w = new WindowSearchProductsSetPrice(result, session);
			w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return w.ShowDialog() == true;
		}

		public static bool Show(List<NGShopSearchProductsResult> result, NGSession session, Window owner)
		{
			WindowSearchProductsSetPrice w = new WindowSearchProductsSetPrice(result, session);
			w.Owner = owner;
			w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return w.ShowDialog() == true;
		}

		public static bool Show(List<NGShopSearchProductsResult> result, NGSession session, Control owner)
		{
			return Show(result, session, NGUI.GetParentWindow(owner));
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
		}

		private void ReadFromControls()
		{
			// Counts prices that went below zero and were set to 0.
			int ct = 0;
			foreach (NGShopSearchProductsResult pr in result)
			{
				double signupPrice = NG.StringToFloat(pr[NodePrice]);
				double price = textBoxAmount.Value.Apply(signupPrice);
				// Math.Round rounds halves to even, so 12.5 becomes 12; the .95 option turns 12.34
				// into 12 − 0.05 = 11.95.
				if (radioButtonPriceAdjustmentRound0.IsChecked.Value)
					price = Math.Round(price);
				if (radioButtonPriceAdjustmentRound95.IsChecked.Value)
					price = Math.Round(price) - 0.05;
				if (radioButtonPriceAdjustmentRound99.IsChecked.Value)
					price = Math.Round(price) - 0.01;
				if (radioButtonPriceAdjustmentRound98.IsChecked.Value)
					price = Math.Round(price) - 0.02;
				if (radioButtonPriceAdjustmentRoundAuto.IsChecked.Value)
				{
					// The original price's cents, rounded to two places so the equality tests
					// match despite binary error. For example, 19.99 gives 0.99, so a new price of
					// 22.40 becomes 21.99; other endings leave the price unrounded.
					double signupPriceNachkomma = Math.Round((signupPrice - Math.Truncate(signupPrice)), 2);
					if (signupPriceNachkomma == 0.00)
						price = Math.Round(price);
					if (signupPriceNachkomma == 0.99)
						price = Math.Round(price) - 0.01;
					if (signupPriceNachkomma == 0.98)
						price = Math.Round(price) - 0.02;
					if (signupPriceNachkomma == 0.95)
						price = Math.Round(price) - 0.05;
				}
				// For example, 0.30 with the .95 option gives 0 − 0.05, which is set to 0 and
				// counted.
				if (price < 0.0)
				{
					price = 0.0;
					ct++;
				}
				pr[NodePrice] = NG.FloatToString(price);
				pr.ForceUpdate();
			}
			// The resource key picks singular or plural text, and the count is formatted into it.
			if (ct > 0)
				MessageBox.Show(string.Format((string)this.Resources[(ct == 1 ? "belowNullOne" : "belowNull")], ct), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		private bool Validate()
		{
			// An empty amount (Keep) combined with no rounding is rejected with a "prices would not change"
			// message.
			if (textBoxAmount.Value.AmountType == NGAmount.AmountTypes.Keep)
			{
				if (radioButtonPriceAdjustmentNone.IsChecked.Value)
				{
					MessageBox.Show((string)this.Resources["none"], this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
					textBoxAmount.Focus();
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
			if (Accept())
				this.DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

	}
}
