/*
 * A modal WPF dialog that edits one shipping method object in place. The constructor stores the
 * method, the country list and the session, and Window_Loaded copies the method's values into the
 * controls through WriteToControls. OK runs Accept, which calls Validate and then
 * ReadFromControls, so the object changes only after every check has passed. Setting DialogResult
 * to true then closes the window, and each static Show overload returns true only in that case.
 * The allowed-zips text is normalized through CleanUpZips and BeautifyZips whenever that box loses
 * focus and again at the start of validation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
	public partial class WindowEditShippingMethod : Window
	{
		#region Private Fields
		
		/// <summary>
		/// The object being edited; ReadFromControls writes into it directly, so a dialog closed
		/// without a successful OK leaves it unchanged.
		/// </summary>
		NGShippingMethod shippingMethod;
		/// <summary>
		/// Read only in WriteToControls, where each country becomes a checkable entry keyed by its
		/// Iso2 code.
		/// </summary>
		NGCountries countries;
		
		#endregion Private Fields

        #region Dependency Properties

        /// <summary>
        /// Backing store for Session, with a default value of null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditShippingMethod), new UIPropertyMetadata(null));

        #endregion Dependency Properties

        #region Construction

        public WindowEditShippingMethod(NGShippingMethod shippingMethod, NGCountries countries, NGSession session)
		{
            // Session is assigned before InitializeComponent, so it already holds the session
            // while the XAML content is being built.
            Session = session;
            this.shippingMethod = shippingMethod; 
			this.countries = countries;
            InitializeComponent();
		}

		#endregion Construction
        #region Public Properties

        /// <summary>
        /// Raltavik session.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty);}
            set { SetValue(SessionProperty, value); }
        }

        #endregion Public Properties

		#region Public Functions

		public static bool Show(NGShippingMethod shippingMethod, NGCountries countries, NGSession session)
		{
            // ShowDialog returns a nullable bool, and comparing it with true maps both null and
            // false to false.
            return (new WindowEditShippingMethod(shippingMethod, countries, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true);
		}

		/// <summary>
		/// Same as the overload above, but the dialog is owned by the given window and centred on
		/// it.
		/// </summary>
		public static bool Show(NGShippingMethod shippingMethod, NGCountries countries, NGSession session, System.Windows.Window owner)
		{
            return (new WindowEditShippingMethod(shippingMethod, countries, session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true);
        }
			
		public static bool Show(NGShippingMethod shippingMethod, NGCountries countries, NGSession session, System.Windows.Controls.Control owner)
		{
            // Resolves the control's containing window through NGUI.GetParentWindow and delegates
            // to the window-owner overload.
            return Show(shippingMethod, countries, session, NGUI.GetParentWindow(owner));
        }

        #endregion Public Functions

        #region Private Functions
		
		/// <summary>
		/// ReadFromControls runs only after Validate succeeds, so the object never receives a
		/// partly invalid set of values.
		/// </summary>
		bool Accept()
		{
			if (Validate())
			{
                ReadFromControls();
				return true;
			}
			return false;
        }

        void WriteToControls()
        {
            // With a permission value of zero or less, the three position rows are hidden. Their
            // selections are still loaded, validated and saved below.
            if (Session.GetAppPermission("virtualproducts") <= 0)
            {
                labelPhysicalPositions.Visibility = System.Windows.Visibility.Collapsed;
                comboBoxPhysicalPositions.Visibility = System.Windows.Visibility.Collapsed;
                labelVirtualPositions.Visibility = System.Windows.Visibility.Collapsed;
                comboBoxVirtualPositions.Visibility = System.Windows.Visibility.Collapsed;
                labelServicePositions.Visibility = System.Windows.Visibility.Collapsed;
                comboBoxServicePositions.Visibility = System.Windows.Visibility.Collapsed;
            }
			textBoxCaption.Text = shippingMethod.Caption;
            htmlEditorSummary.HTML = shippingMethod.Summary;

            textBlockFeePerShipmentCurrency.Text = Session.SettingsShopController.Settings.Currency;
            textBlockFeePerProductCurrency.Text = Session.SettingsShopController.Settings.Currency;
            textBlockFreeShipping.Text = Session.SettingsShopController.Settings.Currency;

            // Each entry pairs an enum value with its display text, so the combo box's
            // SelectedValue round-trips the enum. Amount is shown as the shop currency and Percent
            // as "%".
            KeyValuePair<NGShippingMethod.AmountTypes, string>[] sourceList = new KeyValuePair<NGShippingMethod.AmountTypes, string>[]
			{
				new KeyValuePair<NGShippingMethod.AmountTypes, string>(NGShippingMethod.AmountTypes.Amount, Session.SettingsShopController.Settings.Currency),
				new KeyValuePair<NGShippingMethod.AmountTypes, string>(NGShippingMethod.AmountTypes.Percent, "%")
			};
			comboBoxDiscountType.ItemsSource = sourceList;
            comboBoxDiscountType.SelectedValue = shippingMethod.DiscountType;
            textBoxDiscount.Value = shippingMethod.Discount;

            // A single array serves as the items source for all three position combo boxes, which
            // all offer May, Yes and No with their resource captions.
            KeyValuePair<NGShippingMethod.PositionRules, string>[] sourceListPhysicallyOrVirtual = new KeyValuePair<NGShippingMethod.PositionRules, string>[]
			{
				new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.May, (string)Resources["May"]),
				new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.Yes, (string)Resources["Yes"]),
				new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.No, (string)Resources["No"])
			};
            comboBoxPhysicalPositions.ItemsSource = sourceListPhysicallyOrVirtual;
            comboBoxPhysicalPositions.SelectedValue = shippingMethod.PhysicalPositions;
            comboBoxVirtualPositions.ItemsSource = sourceListPhysicallyOrVirtual;
            comboBoxVirtualPositions.SelectedValue = shippingMethod.VirtualPositions;
            comboBoxServicePositions.ItemsSource = sourceListPhysicallyOrVirtual;
            comboBoxServicePositions.SelectedValue = shippingMethod.ServicePositions;

            KeyValuePair<NGShippingMethod.PositionRules, string>[] sourceListPackstation = new KeyValuePair<NGShippingMethod.PositionRules, string>[]
			{
                new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.May, (string)Resources["PackstationMay"]),
                new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.Yes, (string)Resources["PackstationYes"]),
                new KeyValuePair<NGShippingMethod.PositionRules, string>(NGShippingMethod.PositionRules.No, (string)Resources["PackstationNo"])
			};
            comboBoxPackstation.ItemsSource = sourceListPackstation;
            comboBoxPackstation.SelectedValue = shippingMethod.Packstation;

            // The fee mode chooses the fees tab. The price goes into that tab's box, and the other
            // price box is set to 0. If the mode matches none of the three cases, no fee control
            // is set.
            switch (shippingMethod.ShippingFeeMode)
            {
                case NGShippingMethod.ShippingFeeModes.PerOrder:
                    textBoxPricePerOrder.Value = shippingMethod.Price;
                    textBoxPricePerProduct.Value = 0;
                    listViewShippingFees.Items.Clear();
                    tabControlFees.SelectedItem = tabItemFeesPerOrder;
                    break;
                case NGShippingMethod.ShippingFeeModes.PerProduct:
                    textBoxPricePerOrder.Value = 0;
                    textBoxPricePerProduct.Value = shippingMethod.Price;
                    listViewShippingFees.Items.Clear();
                    tabControlFees.SelectedItem = tabItemFeesPerProduct;
                    break;
                case NGShippingMethod.ShippingFeeModes.ByWeight:
                    textBoxPricePerOrder.Value = 0;
                    textBoxPricePerProduct.Value = 0;
                    // Only the by-weight mode fills the list view, with clones of the stored fees.
                    shippingMethod.ShippingFees.CloneTo(listViewShippingFees.Items);
                    tabControlFees.SelectedItem = tabItemFeesByWeight;
                    break;
            }
            textBoxFreeShipping.Value = shippingMethod.FreeShipping;
            comboBoxVatRate.Value = shippingMethod.VatRate;

			// The items have to be added before UnmarkedIds is assigned. After that assignment,
			// every unchecked country is a prohibited one.
			foreach (NGCountry country in countries)
			{
				listBoxCountries.Items.Add(new NGItemCheckable(country.Iso2, country.Caption));
			}
			listBoxCountries.UnmarkedIds = shippingMethod.ProhibitedCountries;

			checkBoxActive.IsChecked = shippingMethod.Active;
            textBoxTrackingUrl.Text = shippingMethod.TrackingUrl;

            // The stored list has no spaces after the commas, and BeautifyZips adds them for
            // display: "101,20095" is shown as "101, 20095".
            textBoxAllowedZips.Text = BeautifyZips(shippingMethod.AllowedZips);
        }

        /// <summary>
        /// Reads every control back into the object. The casts from the nullable Value properties
        /// depend on Validate having already rejected null in each box that is read.
        /// </summary>
        void ReadFromControls()
        {
			
			shippingMethod.Caption = textBoxCaption.Text;
            shippingMethod.Summary = htmlEditorSummary.HTML;

            // The selected fees tab, not a stored mode, decides the fee mode. The price box of a
            // tab that is not selected is ignored.
            if (tabControlFees.SelectedItem == tabItemFeesPerOrder)
            {
                shippingMethod.ShippingFeeMode = NGShippingMethod.ShippingFeeModes.PerOrder;
                shippingMethod.Price = (double)textBoxPricePerOrder.Value;
                shippingMethod.ShippingFees.Clear();
            }
            if (tabControlFees.SelectedItem == tabItemFeesPerProduct)
            {
                shippingMethod.ShippingFeeMode = NGShippingMethod.ShippingFeeModes.PerProduct;
                shippingMethod.Price = (double)textBoxPricePerProduct.Value;
                shippingMethod.ShippingFees.Clear();
            }
            if (tabControlFees.SelectedItem == tabItemFeesByWeight)
            {
                shippingMethod.ShippingFeeMode = NGShippingMethod.ShippingFeeModes.ByWeight;
                shippingMethod.Price = 0;
                shippingMethod.ShippingFees.Clear();
                // Fees are copied as clones in the sorted order of the list view, so the object
                // does not share instances with the list.
                foreach (NGShippingFee fee in listViewShippingFees.ItemsSorted.View)
                {
                    shippingMethod.ShippingFees.Add(fee.Clone());
                }
            }
            shippingMethod.FreeShipping = (double)textBoxFreeShipping.Value;
            shippingMethod.VatRate = (double)comboBoxVatRate.Value;
			shippingMethod.DiscountType = (NGShippingMethod.AmountTypes)comboBoxDiscountType.SelectedValue;
			shippingMethod.Discount = (double)textBoxDiscount.Value;
			// Unchecked countries are saved as the prohibited ones, which mirrors how
			// WriteToControls loaded them.
			shippingMethod.ProhibitedCountries = listBoxCountries.UnmarkedIds;

			shippingMethod.Active = checkBoxActive.IsChecked == true;
            shippingMethod.PhysicalPositions = (NGShippingMethod.PositionRules)comboBoxPhysicalPositions.SelectedValue;
            shippingMethod.VirtualPositions = (NGShippingMethod.PositionRules)comboBoxVirtualPositions.SelectedValue;
            shippingMethod.ServicePositions = (NGShippingMethod.PositionRules)comboBoxServicePositions.SelectedValue;
            shippingMethod.Packstation = (NGShippingMethod.PositionRules)comboBoxPackstation.SelectedValue;
            shippingMethod.TrackingUrl = NGUI.ValidateURL(textBoxTrackingUrl.Text);
            // Zips are stored in the compact form from CleanUpZips, without spaces after the
            // commas.
            shippingMethod.AllowedZips = CleanUpZips(textBoxAllowedZips.Text);
		}

		bool Validate()
		{
            // The zip text is normalized first, so the zip check below sees the cleaned text. For
            // example, " , " becomes empty and passes.
            FixAllowedZips();
			
			// Caption
			if (textBoxCaption.Text == "")
			{
                tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((string)Resources["missingCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxCaption.Focus();
                textBoxCaption.SelectAll();
                return false;
			}

			// Physically and virtually

            if (((NGShippingMethod.PositionRules)comboBoxPhysicalPositions.SelectedValue == NGShippingMethod.PositionRules.No)
                && ((NGShippingMethod.PositionRules)comboBoxVirtualPositions.SelectedValue == NGShippingMethod.PositionRules.No)
                && ((NGShippingMethod.PositionRules)comboBoxServicePositions.SelectedValue == NGShippingMethod.PositionRules.No))
			{
                // This check runs even when the permission rows are hidden, so a method that has
                // all three position rules set to No can never be saved.
                tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((string)Resources["noOrderType"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				comboBoxPhysicalPositions.Focus();
				return false;
			}

			// Fees, Fees by Weight

            if (tabControlFees.SelectedItem == tabItemFeesPerOrder)
            {
                // Each price check runs only for the fees tab that is selected. A null value and a
                // negative value are both rejected.
                if (textBoxPricePerOrder.Value == null || textBoxPricePerOrder.Value < 0)
                {
                    tabControl.SelectedItem = tabItemFees;
                    MessageBox.Show((string)Resources["illegalPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBoxPricePerOrder.Focus();
                    textBoxPricePerOrder.SelectAll();
                    return false;
                }
            }

			if (tabControlFees.SelectedItem == tabItemFeesPerProduct)
            {
                if (textBoxPricePerProduct.Value == null || textBoxPricePerProduct.Value < 0)
                {
                    tabControl.SelectedItem = tabItemFees;
                    MessageBox.Show((string)Resources["illegalPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    textBoxPricePerProduct.Focus();
                    textBoxPricePerProduct.SelectAll();
                    return false;
                }
            }

			if (tabControlFees.SelectedItem == tabItemFeesByWeight)
            {
                // The by-weight mode needs at least one fee row.
                if (listViewShippingFees.Items.Count == 0) 
				{
					tabControl.SelectedItem = tabItemFees;
					MessageBox.Show((string)Resources["missingFees"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					listViewShippingFees.Focus();
					return false;
				}
            }

            if ((textBoxFreeShipping.Value == null) || (textBoxFreeShipping.Value < 0))
			{
				tabControl.SelectedItem = tabItemFees;
				MessageBox.Show((string)Resources["illegalFreeShipping"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxFreeShipping.Focus();
                textBoxFreeShipping.SelectAll();
                return false;
			}
            // The VAT rate must lie between 0 and 100, with both ends allowed.
            if ((comboBoxVatRate.Value == null) || (comboBoxVatRate.Value < 0) || (comboBoxVatRate.Value > 100))
            {
                tabControl.SelectedItem = tabItemFees;
                MessageBox.Show((string)Resources["illegalVatRate"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                comboBoxVatRate.Focus();
                return false;
            }

			// Discount

            if ((textBoxDiscount.Value == null) || (textBoxDiscount.Value < 0))
			{
                tabControl.SelectedItem = tabItemFees;
                MessageBox.Show((string)Resources["invalidDiscount"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxDiscount.Focus();
                textBoxDiscount.SelectAll();
                return false;
			}

			// Countries, Zips

			if ((listBoxCountries.Items.Count > 0) && (listBoxCountries.MarkedIds == ""))
			{
				// At least one country must stay checked whenever any countries are listed. With
				// an empty country list this check is skipped.
				tabControl.SelectedItem = tabItemCountries;
				MessageBox.Show((string)Resources["noCountries"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}
			// A zip list is accepted only when exactly one country is checked.
			if ((listBoxCountries.CheckedItemsCount != 1) && (textBoxAllowedZips.Text != ""))
			{
				tabControl.SelectedItem = tabItemCountries;
				MessageBox.Show((string)Resources["oneCountry"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxAllowedZips.Focus(); 
                textBoxAllowedZips.SelectAll();
                return false;
			}
			
			return true;
		}

        /// <summary>
        /// Splits on commas and joins with ", ". For example, "101,20095" becomes "101, 20095".
        /// Input that already has spaces would gain an extra one after each comma.
        /// </summary>
        string BeautifyZips(string value)
        {
            if (value == "")
            {
                return "";
            }
            return String.Join(", ", value.Split(new char[] { ',' }));
        }

        /// <summary>
        /// Trims each comma-separated entry, sorts the entries and drops empty ones. It also drops
        /// any entry that starts with the entry kept before it. Example: " 10115, 101 ,,20095"
        /// gives the sorted list "", "101", "10115", "20095". The empty entry is skipped, 101 is
        /// kept, 10115 is dropped because it starts with 101, and 20095 is kept, so the result is
        /// "101,20095".
        /// </summary>
        string CleanUpZips(string value)
        {
            value = value.Trim();
            if (value == "")
            {
                return value;
            }

            string[] zipList = value.Split(new char[] { ',' });
            List<string> cleanList = new List<string>();
            foreach (string zip in zipList)
            {
                cleanList.Add(zip.Trim());
            }
            // Sorting puts a shorter prefix before the longer entries that start with it, so
            // comparing each entry only with the last kept one is enough to drop them all.
            cleanList.Sort();
            List<string> zipsToCheck = new List<string>();
            string last = "";
            foreach (string zip in cleanList)
            {
                if (zip == "")
                {
                    continue;
                }
                // Duplicates are dropped by the same test, because a string always starts with
                // itself.
                if ((last == "") || (!zip.StartsWith(last)))
                {
                    zipsToCheck.Add(zip);
                    last = zip;
                }
            }

            return String.Join(",", zipsToCheck);
        }

        void FixAllowedZips()
        {
            // CleanUpZips runs before BeautifyZips, so the displayed text always has exactly one
            // space after each comma and never a doubled space.
            textBoxAllowedZips.Text = BeautifyZips(CleanUpZips(textBoxAllowedZips.Text));
        }

        #endregion Private Functions

        #region Functions

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a window shown with ShowDialog closes it. When Accept
                // fails, the window stays open with the warning's tab and control selected.
                DialogResult = true;
            }
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled on Loaded rather than in the constructor, after the XAML
            // content exists.
            WriteToControls();
        }

        void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }

        private void TextBoxAllowedZips_LostFocus(object sender, RoutedEventArgs e)
        {
            // The zip text is normalized as soon as the user leaves the box, so the user sees the
            // cleaned list before pressing OK.
            FixAllowedZips();
        }

        #endregion
    }
}
