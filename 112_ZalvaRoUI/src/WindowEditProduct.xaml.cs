/*
 * Edits a product in a modal WPF dialog. When the window loads, WriteToControls fills the controls
 * from the original product. When OK is pressed, Validate checks the inputs and ReadFromControls
 * builds a fresh clone that holds the edits. The dirty checks then decide whether that clone is
 * queued for saving on the session's product controller. The save reports back asynchronously:
 * OnSaveSuccess copies the clone into the original and closes the dialog, while OnSaveError
 * retries name collisions or shows the error. LoadState tracks the saving phase and blocks
 * closing, and the static EditProduct helpers show the dialog and return the caller's own product,
 * or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace ZalvaRo.UI
{
	public partial class WindowEditProduct: Window
	{
		// Deklarationen
		private NGProduct originalProduct;

		/// <summary>
		/// Built anew by ReadFromControls on every Accept as a clone of originalProduct, so fields
		/// without a control keep their original values; this clone, not the original, is queued
		/// for saving.
		/// </summary>
		private NGProduct editedProduct;

		/// <summary>
		/// Backs the Session property; its default is null until the constructor assigns the
		/// session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditProduct), new UIPropertyMetadata(null));

		/// <summary>
		/// Static, so it is shared by every instance of this window: ReadFromControls stores the
		/// bouquet editor's setting and WriteToControls hands it to the next dialog opened.
		/// </summary>
		private static Boolean bouquetShowDragSource = true;

		/// <summary>
		/// Written only through the LoadState setter and read by Window_Closing to decide whether
		/// the window may close.
		/// </summary>
		private NGObject.LoadStates loadState;

		/// <summary>
		/// Session is assigned before InitializeComponent, but the controls are filled later in
		/// Window_Loaded, not here.
		/// </summary>
		public WindowEditProduct(NGSession session, NGProduct product)
		{
			Session = session;
			this.originalProduct = product;

			InitializeComponent();
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get {return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Returns the same instance that was passed in, because OnSaveSuccess has already copied
		/// the edits into it; any ShowDialog result other than true gives null, and that includes
		/// OK with nothing changed.
		/// </summary>
		public static NGProduct EditProduct(NGProduct product, NGSession session)
		{
			WindowEditProduct wg = new WindowEditProduct(session, product);
			wg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (wg.ShowDialog() != true)
				return null;

			return product;
		}

		/// <summary>
		/// Same as the overload above, but the dialog is owned by and centred over the given
		/// window.
		/// </summary>
		public static NGProduct EditProduct(NGProduct product, NGSession session, Window owner)
		{
			WindowEditProduct wg = new WindowEditProduct(session, product);
			wg.Owner = owner;
			wg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (wg.ShowDialog() != true)
				return null;

			return product;
		}

		/// <summary>
		/// Finds the window that contains the control through NGUI.GetParentWindow and delegates to
		/// the window-owner overload.
		/// </summary>
		public static NGProduct EditProduct(NGProduct product, NGSession session, Control owner)
		{
			return EditProduct(product, session, NGUI.GetParentWindow(owner));
		}

		//
		// Laden, speichern, verlassen
		//
		#region Window Lifecycle

		private void Accept()
		{
			// Moves focus off whichever control was being edited before the checks read the
			// controls.
			buttonOK.Focus();

			// Validate runs first for two reasons: it may rewrite textBoxName, and it guarantees
			// the nullable numbers that ReadFromControls unwraps with .Value.Value.
			if (Validate())
			{
				ReadFromControls();

				// With no changes, DialogResult false closes the dialog and the caller of
				// EditProduct receives null.
				if (IsDirty() == true)
				{
					// Änderungen übernehmen
					LoadState = NGObject.LoadStates.Saving;
					// Saving runs in the background and reports back through OnSaveSuccess or
					// OnSaveError. Saving disables OK and Cancel, and Window_Closing refuses to
					// close the window until one of the callbacks resets the state.
					Session.ProductController.QueueSave(editedProduct, PropertiesDirty(), GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError);
				}
				else
					DialogResult = false;
			}
		}

		/// <summary>
		/// Only duplicate-value rejections are retried, and each retry replaces the product name;
		/// any other exception ends the save attempt.
		/// </summary>
		private void OnSaveError(Exception ex)
		{
			NGRestDuplicateValueException dc = ex as NGRestDuplicateValueException;
			if (dc != null)
			{
				// Example: a single collision on "name" takes the server's
				// PropertyValueAlternative; two collisions, or one on any other property, replace
				// the name with NG.CreateLocalUIDShort() instead.
				if ((dc.Collisions.Count == 1) && (dc.Collisions[0].PropertyName == "name"))
					editedProduct.Name = dc.Collisions[0].PropertyValueAlternative;
				else
					editedProduct.Name = NG.CreateLocalUIDShort();

				// The retry reuses the same callbacks, so LoadState stays Saving until a save
				// finally succeeds or fails with another error.
				Session.ProductController.QueueSave(editedProduct, PropertiesDirty(), GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError);
			}
			else
			{
				// Any state other than Saving re-enables OK and Cancel, and the window stays open
				// so the user can correct the input or cancel.
				LoadState = NGObject.LoadStates.Error;
				NGUI.HandleException(ex, this);
			}
		}

		// Übernehmen abgeschlossen
		private void OnSaveSuccess(NGObjectChange objectChange)
		{
			// Must come before DialogResult is set, because setting DialogResult closes the window
			// and Window_Closing would cancel that close while the state is still Saving.
			LoadState = NGObject.LoadStates.Normal;
			// Copies the saved values into the caller's instance so references held elsewhere see
			// the edits; the cached advanced properties are marked stale.
			editedProduct.CloneTo(originalProduct);
			originalProduct.InvalidateAdvancedProperties();

			// Closes the modal dialog, so ShowDialog in EditProduct returns true.
			DialogResult = true;
		}
		#endregion

		//
		// Changes: Read/write controls
		//
		#region Read/write of controls

		private void WriteToControls()
		{
			// Zugriffsrechte auf Sonderseiten überprüfen
			if ((Session.GetAppPermission("maxusers") <= 0) && (Session.GetAppPermission("unlimitedusers") <= 0))
				tabItemGrants.Visibility = Visibility.Collapsed;

			// Tabs stay visible only when the matching app permission is greater than zero; the
			// grants tab needs either maxusers or unlimitedusers.
			if (Session.GetAppPermission("virtualproducts") <= 0)
				tabItemDownloads.Visibility = Visibility.Collapsed;

			// Gruppen- und Zugriffsrechte initialisieren
			editorGrants.Grants = originalProduct.Grants;
			// The grants tab is enabled only with Admin permission, and ReadFromControls copies
			// grants and owner back under that same condition.
			editorGrants.Owner = originalProduct.Owner;
			editorGrants.OwnerGroup = originalProduct.OwnerGroup;
			tabItemGrants.IsEnabled = originalProduct.Permissions[NGObject.GrantAction.Admin];

			// Allgemeine Production Data
			textBlockCurrency.Text = Session.SettingsShopController.Settings.Currency;
			textBlockWeightUnit.Text = Session.SettingsShopController.Settings.WeightUnit;
			comboBoxVatRate.Value = originalProduct.VatRate;

			textBoxCaption.Text = originalProduct.Caption;
			textBoxSummary.Text = originalProduct.Summary;
			htmlEditorLinkPreview.HTML = originalProduct.LinkPreview;
			textBoxId.Text = originalProduct.Id;
			textBoxPrice.Value = originalProduct.Price;
			textBoxSalePrice.Value = originalProduct.SalePrice;
			textBoxWeight.Value = originalProduct.Weight;
			comboBoxUnit.Text = originalProduct.PackagingUnit;
			textBoxName.Text = originalProduct.Name;
			textBoxMinQuantity.Value = originalProduct.MinQuantity;
			textBoxMaxQuantity.Value = originalProduct.MaxQuantity;
			pageSelectorProductPage.SelectedUID = originalProduct.ProductPageUID;

			// DateTime.MinValue stands for no date. In that case the box is unchecked and the
			// picker is preset to today, so ticking it later starts from today. ReadFromControls
			// maps an unchecked box back to MinValue.
			if (originalProduct.SaleStart == DateTime.MinValue)
			{
				checkBoxSaleStart.IsChecked = false;
				dateTimePickerSaleStart.Value = DateTime.Now.Date;
			}
			else
			{
				checkBoxSaleStart.IsChecked = true;
				dateTimePickerSaleStart.Value = originalProduct.SaleStart;
			}

			if (originalProduct.SaleEnd == DateTime.MinValue)
			{
				checkBoxSaleEnd.IsChecked = false;
				dateTimePickerSaleEnd.Value = DateTime.Now.Date;
			}
			else
			{
				checkBoxSaleEnd.IsChecked = true;
				dateTimePickerSaleEnd.Value = originalProduct.SaleEnd;
			}

			checkBoxActive.IsChecked = originalProduct.Active;

			if (originalProduct.ActiveStart == DateTime.MinValue)
			{
				checkBoxActiveStart.IsChecked = false;
				dateTimePickerActiveStart.Value = DateTime.Now.Date;
			}
			else
			{
				checkBoxActiveStart.IsChecked = true;
				dateTimePickerActiveStart.Value = originalProduct.ActiveStart;
			}

			if (originalProduct.ActiveEnd == DateTime.MinValue)
			{
				checkBoxActiveEnd.IsChecked = false;
				dateTimePickerActiveEnd.Value = DateTime.Now.Date;
			}
			else
			{
				checkBoxActiveEnd.IsChecked = true;
				dateTimePickerActiveEnd.Value = originalProduct.ActiveEnd;
			}

			// Stock Data
			switch (originalProduct.Availability)
			{
				// A value matching none of these three cases leaves the radio buttons as the XAML
				// set them.
				case NGProduct.Availabilities.InStock:
					radioButtonAvailabilityInStock.IsChecked = true;
					break;

				case NGProduct.Availabilities.Backordered:
					radioButtonAvailabilityBackordered.IsChecked = true;
					break;

				case NGProduct.Availabilities.OutOfStock:
					radioButtonAvailabilityOutOfStock.IsChecked = true;
					break;
			}

			switch (originalProduct.StockMode)
			{
				// Same pattern for the stock mode; an unmatched value sets no radio button.
				case NGProduct.StockModes.None:
					radioButtonStockModeNone.IsChecked = true;
					break;

				case NGProduct.StockModes.Backordered:
					radioButtonStockModeBackordered.IsChecked = true;
					break;

				case NGProduct.StockModes.OutOfStock:
					radioButtonStockModeOutOfStock.IsChecked = true;
					break;
			}

			checkBoxOrderOutOfStock.IsChecked = originalProduct.OrderOutOfStock;

			// Picture
			if (Session.SettingsShopController.Settings.BackgroundColorProductThumbnail == Colors.Transparent)
			{
				// A transparent thumbnail background forces a 1:1 crop ratio with the crop shown;
				// any other colour leaves the selector's crop settings untouched.
				pictureSelector.CropRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
				pictureSelector.ShowCrop = true;
			}

			pictureSelector.PictureUID = originalProduct.Picture;

			// Base Price
			textBoxBasePriceQuantity.Value = originalProduct.BasePrice.Quantity;
			// These fields are shown as stored, even when the base price is undefined; BasePrice
			// decides on reading back whether they form a valid base price.
			comboBoxBasePriceUnit.Text = originalProduct.BasePrice.Unit;
			textBoxBasePriceBaseQuantity.Value = originalProduct.BasePrice.BaseQuantity;
			comboBoxBasePriceBaseUnit.Text = originalProduct.BasePrice.BaseUnit;
			textBoxBasePriceFactor.Value = originalProduct.BasePrice.Factor;

			// Bulk Prices
			listViewBulkPrices.Items.ParseString(originalProduct.BulkPricesVerbose);

			// Prohibited Shipping Methods
			foreach (NGShippingMethod sm in Session.SettingsShopController.Settings.ShippingsMethods)
				listBoxProhibitedShippingMethods.Items.Add(new NGItemCheckable(sm.ObjectUID, sm.Caption));

			// Every shop shipping method is listed first, keyed by its ObjectUID, and the
			// product's prohibited IDs are then applied as UnmarkedIds to those items.
			listBoxProhibitedShippingMethods.UnmarkedIds = originalProduct.ProhibitedShippingMethods;

			// Prohibited Shipping Countries
			foreach (NGCountry c in Session.SettingsShopController.Settings.Countries)
				listBoxProhibitedCountries.Items.Add(new NGItemCheckable(c.Iso2, c.Caption));

			// Countries are keyed by their Iso2 code, so ProhibitedCountries holds Iso2 codes.
			listBoxProhibitedCountries.UnmarkedIds = originalProduct.ProhibitedCountries;

			// Advanced Properties
			checkBoxNonDiscountable.IsChecked = !originalProduct.Discountable;

			// The editor receives a separate dictionary, so edits in it do not touch
			// originalProduct.AdvancedProperties before a save.
			Dictionary<String, String> advancedProperties = new Dictionary<String, String>();
			foreach (KeyValuePair<String, String> p in originalProduct.AdvancedProperties)
				advancedProperties.Add(p.Key, p.Value);

			editorAdvancedProperties.AdvancedPropertyDefinitionCategories = Session.SettingsShopController.Settings.AdvancedProperties;
			editorAdvancedProperties.AdvancedProperties = advancedProperties;

			// Virtual Products
			listViewDownloads.Items.Clear();
			// Each download is cloned, so edits in the list leave the original product's downloads
			// untouched.
			foreach (NGProductDownload d in originalProduct.Downloads)
				listViewDownloads.Items.Add(d.Clone());

			checkBoxIsService.IsChecked = originalProduct.IsService;

			// Search
			textBoxKeywords.Text = originalProduct.Keywords;
			textBoxDescription.Text = originalProduct.Description;

			// Bouquet items
			editorBouquet.ItemsXML = originalProduct.BouquetItems;
			// Restores the drag-source setting that the last dialog stored in the static field.
			editorBouquet.ShowDragSource = bouquetShowDragSource;

			// Erstellung ausgeben
			if (originalProduct.ChangeDate != DateTime.MinValue)
				textBlockChangeDate.Text = originalProduct.ChangeDate.ToLongDateString() + " " + originalProduct.ChangeDate.ToLongTimeString();

			// Dates equal to MinValue are treated as unset, and their text blocks keep their XAML
			// content.
			if (originalProduct.CreationDate != DateTime.MinValue)
				textBlockCreationDate.Text = originalProduct.CreationDate.ToLongDateString() + " " + originalProduct.CreationDate.ToLongTimeString();
		}

		/// <summary>
		/// Starts from a new clone each time, so repeated Accept calls after a failed save never
		/// stack edits; the .Value.Value reads would throw on empty fields that Validate has not
		/// rejected first.
		/// </summary>
		private void ReadFromControls()
		{
			editedProduct = (NGProduct)originalProduct.Clone();

			editedProduct.Caption = textBoxCaption.Text;
			editedProduct.Name = textBoxName.Text;
			editedProduct.Id = textBoxId.Text;
			editedProduct.Summary = textBoxSummary.Text;
			editedProduct.LinkPreview = htmlEditorLinkPreview.HTML;
			editedProduct.Price = textBoxPrice.Value.Value;
			// SalePrice is copied as a whole amount, including its AmountType, which Validate
			// checks against the sale date boxes.
			editedProduct.SalePrice = textBoxSalePrice.Value;
			editedProduct.VatRate = comboBoxVatRate.Value.Value;
			editedProduct.Weight = textBoxWeight.Value.Value;
			editedProduct.PackagingUnit = comboBoxUnit.Text;
			editedProduct.ProductPageUID = pageSelectorProductPage.SelectedUID;
			editedProduct.MinQuantity = textBoxMinQuantity.Value.Value;
			editedProduct.MaxQuantity = textBoxMaxQuantity.Value.Value;

			// An unchecked date box writes MinValue, the same no-date marker that WriteToControls
			// reads.
			editedProduct.SaleStart = checkBoxSaleStart.IsChecked == true ? dateTimePickerSaleStart.Value : DateTime.MinValue;
			editedProduct.SaleEnd = checkBoxSaleEnd.IsChecked == true ? dateTimePickerSaleEnd.Value : DateTime.MinValue;
			editedProduct.Active = checkBoxActive.IsChecked == true;
			editedProduct.ActiveStart = checkBoxActiveStart.IsChecked == true ? dateTimePickerActiveStart.Value : DateTime.MinValue;
			editedProduct.ActiveEnd = checkBoxActiveEnd.IsChecked == true ? dateTimePickerActiveEnd.Value : DateTime.MinValue;

			// If no availability button is checked, the value cloned from the original stays; if
			// several are checked, the last matching one wins.
			if (radioButtonAvailabilityInStock.IsChecked == true)
				editedProduct.Availability = NGProduct.Availabilities.InStock;
			if (radioButtonAvailabilityBackordered.IsChecked == true)
				editedProduct.Availability = NGProduct.Availabilities.Backordered;
			if (radioButtonAvailabilityOutOfStock.IsChecked == true)
				editedProduct.Availability = NGProduct.Availabilities.OutOfStock;

			// The order differs from WriteToControls, but each branch sets a distinct mode, so the
			// result is the same.
			if (radioButtonStockModeBackordered.IsChecked == true)
				editedProduct.StockMode = NGProduct.StockModes.Backordered;
			if (radioButtonStockModeOutOfStock.IsChecked == true)
				editedProduct.StockMode = NGProduct.StockModes.OutOfStock;
			if (radioButtonStockModeNone.IsChecked == true)
				editedProduct.StockMode = NGProduct.StockModes.None;

			editedProduct.OrderOutOfStock = checkBoxOrderOutOfStock.IsChecked == true;

			// Without Admin permission the clone keeps the original grants and owner, which also
			// keeps GrantsDirty and OwnerDirty false.
			if (originalProduct.Permissions[NGObject.GrantAction.Admin])
			{
				editedProduct.Grants = editorGrants.Grants;
				editedProduct.Owner = editorGrants.Owner;
				editedProduct.OwnerGroup = editorGrants.OwnerGroup;
			}

			editedProduct.Picture = pictureSelector.PictureUID;

			// Gets either a complete base price or NGBasePrice.Undefined from the property below.
			editedProduct.BasePrice = BasePrice;
			// Bulk prices travel as a verbose string: ParseString fills the list on load and
			// ToString serialises it back.
			editedProduct.BulkPricesVerbose = listViewBulkPrices.Items.ToString();
			editedProduct.ProhibitedShippingMethods = listBoxProhibitedShippingMethods.UnmarkedIds;
			editedProduct.ProhibitedCountries = listBoxProhibitedCountries.UnmarkedIds;

			// The checkbox is labelled the other way round from the property, hence the inversion
			// in both directions.
			editedProduct.Discountable = checkBoxNonDiscountable.IsChecked != true;

			// Cleared first, so keys removed in the editor are also removed from the product.
			editedProduct.AdvancedProperties.Clear();
			foreach (KeyValuePair<String, String> p in editorAdvancedProperties.AdvancedProperties)
				editedProduct.AdvancedProperties[p.Key] = p.Value;

			editedProduct.Downloads.Clear();
			foreach (NGProductDownload d in listViewDownloads.Items)
				editedProduct.Downloads.Add(d.Clone());

			editedProduct.IsService = checkBoxIsService.IsChecked == true;

			// Keywords pass through NGUI.CleanupKeywords before storing; the description is taken
			// verbatim.
			editedProduct.Keywords = NGUI.CleanupKeywords(textBoxKeywords.Text);
			editedProduct.Description = textBoxDescription.Text;

			editedProduct.BouquetItems = editorBouquet.ItemsXML;

			// Stored in the static field for the next dialog, even when Accept later finds nothing
			// to save.
			bouquetShowDragSource = editorBouquet.ShowDragSource;
		}

		// Reads BasePrices from controls
		private NGBasePrice BasePrice
		{
			// Returns a base price only when quantity, base quantity and factor all hold positive
			// values; the unit texts are not checked here. Example: 250 / 1 / 1000 is defined,
			// while a factor of 0 or an empty quantity gives Undefined.
			get
			{
				if (textBoxBasePriceQuantity.Value.HasValue && (textBoxBasePriceQuantity.Value.Value > 0))
				{
					if (textBoxBasePriceBaseQuantity.Value.HasValue && (textBoxBasePriceBaseQuantity.Value.Value > 0))
					{
						if (textBoxBasePriceFactor.Value.HasValue && (textBoxBasePriceFactor.Value.Value > 0))
						{
							return new NGBasePrice
							{
								Quantity = textBoxBasePriceQuantity.Value.Value,
								Unit = comboBoxBasePriceUnit.Text,
								BaseQuantity = textBoxBasePriceBaseQuantity.Value.Value,
								BaseUnit = comboBoxBasePriceBaseUnit.Text,
								Factor = textBoxBasePriceFactor.Value.Value
							};
						}
					}
				}

				// Also reached for negative or zero entries; Validate rejects some of these
				// separately.
				return NGBasePrice.Undefined;
			}
		}
		#endregion

		//
		// Dirty-Check
		//
		#region Dirty-Check

		// Gültigkeit prüfen
		private Boolean Validate()
		{
			// Each check that fails selects the tab holding the field, shows a resource message,
			// focuses the field and returns false. The checks run in order, so only the first
			// problem is reported.
			if (textBoxCaption.Text == "")
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxCaption.Focus();
				textBoxCaption.SelectAll();
				return false;
			}

			// Side effect even when validation fails later: a given name is sanitised in place,
			// and an empty name is derived from the caption plus ".html".
			if (textBoxName.Text != "")
				textBoxName.NGSafeFilename(true);
			else // Filename auto-generieren
				textBoxName.Text = NG.SafeFilename(textBoxCaption.Text + ".html", true);

			// A lifted comparison with null is false, so HasValue is checked first to reject an
			// empty price.
			if (!textBoxPrice.Value.HasValue || (textBoxPrice.Value < 0))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxPrice.Focus();
				textBoxPrice.SelectAll();
				return false;
			}

			// The VAT rate must lie between 0 and 100, both ends included.
			if (!comboBoxVatRate.Value.HasValue || (comboBoxVatRate.Value < 0) || (comboBoxVatRate.Value > 100))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalVatRate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				comboBoxVatRate.Focus();
				return false;
			}

			if (!textBoxWeight.Value.HasValue || (textBoxWeight.Value < 0))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalWeight"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxWeight.Focus();
				textBoxWeight.SelectAll();
				return false;
			}

			if (!textBoxMinQuantity.Value.HasValue || (textBoxMinQuantity.Value < 0))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalMinQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxMinQuantity.Focus();
				textBoxMinQuantity.SelectAll();
				return false;
			}

			if (!textBoxMaxQuantity.Value.HasValue || (textBoxMaxQuantity.Value < 0))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalMaxQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxMaxQuantity.Focus();
				textBoxMaxQuantity.SelectAll();
				return false;
			}

			// Only compared when both limits are positive. Example: min 5 and max 3 is rejected,
			// while min 5 and max 0 passes because a zero on either side skips the check.
			if ((textBoxMinQuantity.Value > 0) && (textBoxMaxQuantity.Value > 0) && (textBoxMinQuantity.Value > textBoxMaxQuantity.Value))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalMinMaxQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxMinQuantity.Focus();
				textBoxMinQuantity.SelectAll();
				return false;
			}

			// A sale date box ticked without a sale price (amount type Keep) is rejected.
			if ((textBoxSalePrice.Value.AmountType == NGAmount.AmountTypes.Keep) && ((checkBoxSaleEnd.IsChecked == true) || (checkBoxSaleStart.IsChecked == true)))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["missingSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxSalePrice.Focus();
				textBoxSalePrice.SelectAll();
				return false;
			}

			// An end date earlier than the start is rejected; the same day for both passes.
			if ((checkBoxSaleEnd.IsChecked == true) && (checkBoxSaleStart.IsChecked == true) && (dateTimePickerSaleEnd.Value < dateTimePickerSaleStart.Value))
			{
				tabControl.SelectedItem = tabItemCommon;
				MessageBox.Show((String)Resources["illegalSalePriceDate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				dateTimePickerSaleStart.Focus();
				return false;
			}

			// Same rule for the active period, whose fields sit on the active tab.
			if ((checkBoxActiveEnd.IsChecked == true) && (checkBoxActiveStart.IsChecked == true) && (dateTimePickerActiveEnd.Value < dateTimePickerActiveStart.Value))
			{
				tabControl.SelectedItem = tabItemActive;
				MessageBox.Show((String)Resources["illegalActiveDate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				dateTimePickerActiveStart.Focus();
				return false;
			}

			// A negative quantity is rejected here; a zero is allowed and simply leaves the base
			// price undefined.
			if (textBoxBasePriceQuantity.Value.HasValue && (textBoxBasePriceQuantity.Value.Value < 0))
			{
				tabControl.SelectedItem = tabItemBasePrice;
				MessageBox.Show((String)Resources["illegalBasePriceQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceQuantity.Focus();
				textBoxBasePriceQuantity.SelectAll();
				return false;
			}

			if (textBoxBasePriceBaseQuantity.Value.HasValue && (textBoxBasePriceBaseQuantity.Value.Value < 0))
			{
				tabControl.SelectedItem = tabItemBasePrice;
				MessageBox.Show((String)Resources["illegalBasePriceBaseQuantity"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceBaseQuantity.Focus();
				textBoxBasePriceBaseQuantity.SelectAll();
				return false;
			}

			// Unlike the quantities, a given factor must be strictly positive, since a factor of 0
			// is also rejected.
			if (textBoxBasePriceFactor.Value.HasValue && (textBoxBasePriceFactor.Value.Value <= 0))
			{
				tabControl.SelectedItem = tabItemBasePrice;
				MessageBox.Show((String)Resources["illegalBasePriceFactor"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxBasePriceFactor.Focus();
				textBoxBasePriceFactor.SelectAll();
				return false;
			}

			// Any base price input counts as started: a positive quantity, a positive base
			// quantity or either unit text. Once started, all four fields must be complete. The
			// factor alone never starts the check. Example: a unit of "g" with an empty quantity
			// fails at the first inner check.
			if (
				(textBoxBasePriceQuantity.Value.HasValue && (textBoxBasePriceQuantity.Value.Value > 0)) ||
				(textBoxBasePriceBaseQuantity.Value.HasValue && (textBoxBasePriceBaseQuantity.Value.Value > 0)) ||
				(comboBoxBasePriceUnit.Text != "") ||
				(comboBoxBasePriceBaseUnit.Text != ""))
			{
				if (!textBoxBasePriceQuantity.Value.HasValue || (textBoxBasePriceQuantity.Value.Value <= 0))
				{
					tabControl.SelectedItem = tabItemBasePrice;
					MessageBox.Show((String)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxBasePriceQuantity.Focus();
					textBoxBasePriceQuantity.SelectAll();
					return false;
				}

				if (!textBoxBasePriceBaseQuantity.Value.HasValue || (textBoxBasePriceBaseQuantity.Value.Value <= 0))
				{
					tabControl.SelectedItem = tabItemBasePrice;
					MessageBox.Show((String)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					textBoxBasePriceBaseQuantity.Focus();
					textBoxBasePriceBaseQuantity.SelectAll();
					return false;
				}

				if (comboBoxBasePriceUnit.Text == "")
				{
					tabControl.SelectedItem = tabItemBasePrice;
					MessageBox.Show((String)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					comboBoxBasePriceUnit.Focus();
					return false;
				}

				if (comboBoxBasePriceBaseUnit.Text == "")
				{
					tabControl.SelectedItem = tabItemBasePrice;
					MessageBox.Show((String)Resources["incompleteSalePrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					comboBoxBasePriceBaseUnit.Focus();
					return false;
				}
			}

			// Reached only when every check above passed, including the base price block when it
			// applies.
			return true;
		}

		private Boolean GrantsDirty()
		{
			// Always false without Admin permission, so grants are never reported as changed for
			// non-admins.
			return originalProduct.Permissions[NGObject.GrantAction.Admin] && !originalProduct.CompareGrantsTo(editedProduct);
		}

		private Boolean OwnerDirty()
		{
			return originalProduct.Permissions[NGObject.GrantAction.Admin] && !originalProduct.CompareOwnershipTo(editedProduct);
		}

		private Boolean PropertiesDirty()
		{
			// True when any ordinary product property differs between the original and the edited
			// clone.
			return !originalProduct.ComparePropertiesTo(editedProduct);
		}

		// Prüft, ob noch Daten geändert sind
		private Boolean IsDirty()
		{
			// Accept uses this to decide whether to save; the three flags are also passed
			// separately to QueueSave.
			return GrantsDirty() || OwnerDirty() || PropertiesDirty();
		}
		#endregion
		/// <summary>
		/// Recomputes the displayed base price from the current price and the base price fields. An
		/// empty price, or a null from CalculateBasePrice (for example when BasePrice is
		/// Undefined), shows the italic noBasePrice text instead.
		/// </summary>
		private void UpdateBasePrice()
		{
			if (textBoxPrice.Value.HasValue)
			{
				Double? basePrice = BasePrice.CalculateBasePrice(textBoxPrice.Value.Value);

				if (basePrice.HasValue)
				{
					textBlockBasePrice.Text = NGUI.DoubleToStringFixedUI(basePrice, 2) + Session.SettingsShopController.Settings.Currency;
					textBlockBasePrice.FontStyle = FontStyles.Normal;
					return;
				}
			}

			textBlockBasePrice.Text = (String)Resources["noBasePrice"];
			textBlockBasePrice.FontStyle = FontStyles.Italic;
		}

		//
		// Events
		//
		#region User Acions

		private void ButtonDescriptionFromSummary_Click(object sender, RoutedEventArgs e)
		{
			// Overwrites any existing description with the summary text.
			textBoxDescription.Text = textBoxSummary.Text;
		}

		private void buttonStock_Click(object sender, RoutedEventArgs e)
		{
			// Opens the stock editor for the original product rather than the unsaved clone.
			WindowEditStock.Show(originalProduct, Session, this);
		}

		private void buttonResetAdvancedProperties_Click(object sender, RoutedEventArgs e)
		{
			// Resets the advanced properties only after the user confirms with OK.
			if (MessageBox.Show((String)Resources["resetAll"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
			{
				editorAdvancedProperties.ResetAll();
			}
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		/// <summary>
		/// The controls are filled here, after InitializeComponent has created them and Session is
		/// set.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// This handler and the three below keep the base price preview in step with each edit.
		/// </summary>
		private void textBoxBasePriceQuantity_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateBasePrice();
		}

		private void textBoxBasePriceBaseQuantity_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateBasePrice();
		}

		private void textBoxBasePriceFactor_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateBasePrice();
		}

		private void textBoxPrice_TextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateBasePrice();
		}

		/// <summary>
		/// Presets grams per kilogram (base quantity 1, factor 1000) and leaves the package
		/// quantity for the user, focusing it.
		/// </summary>
		private void buttonTemplateGram_Click(object sender, RoutedEventArgs e)
		{
			comboBoxBasePriceUnit.Text = "g";
			comboBoxBasePriceBaseUnit.Text = "kg";
			textBoxBasePriceBaseQuantity.Value = 1;
			textBoxBasePriceFactor.Value = 1000;
			textBoxBasePriceQuantity.Focus();
		}

		/// <summary>
		/// Same preset for millilitres per litre.
		/// </summary>
		private void buttonTemplateMl_Click(object sender, RoutedEventArgs e)
		{
			comboBoxBasePriceUnit.Text = "ml";
			comboBoxBasePriceBaseUnit.Text = "l";
			textBoxBasePriceBaseQuantity.Value = 1;
			textBoxBasePriceFactor.Value = 1000;
			textBoxBasePriceQuantity.Focus();
		}

		/// <summary>
		/// Zero quantities and empty units keep the completeness check in Validate from triggering,
		/// and a factor of 1 passes its positive check, so BasePrice yields Undefined.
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

		#region Window Lifecycle

		/// <summary>
		/// Also stops the close that setting DialogResult triggers, which is why OnSaveSuccess
		/// resets LoadState first.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Fenster nicht schliessbar während gespeichert wird
			if ((loadState == NGObject.LoadStates.Loading) || (loadState == NGObject.LoadStates.Saving))
				e.Cancel = true;
		}

		/// <summary>
		/// Opens the help for this window through NGUI.ShowHelpForWindow.
		/// </summary>
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, true);
		}

		/// <summary>
		/// The setter only takes a state. Every value other than Saving re-enables the buttons and
		/// hides the busy overlay.
		/// </summary>
		private NGObject.LoadStates LoadState
		{
			set
			{
				loadState = value;
				switch (loadState)
				{
					// During a save the busy overlay is shown and both buttons are disabled, so
					// Accept cannot queue a second save.
					case NGObject.LoadStates.Saving:
						loadStateChrome.LoadState = NGObject.LoadStates.Saving;
						loadStateChrome.Visibility = Visibility.Visible;
						buttonOK.IsEnabled = false;
						buttonCancel.IsEnabled = false;
						Cursor = Cursors.Wait;
						break;

					default:
						loadStateChrome.LoadState = NGObject.LoadStates.Normal;
						loadStateChrome.Visibility = Visibility.Collapsed;
						buttonOK.IsEnabled = true;
						buttonCancel.IsEnabled = true;
						// Clearing the cursor removes the window's own setting, so the default
						// cursor returns.
						Cursor = null;
						break;
				}
			}
		}
		#endregion
		/// <summary>
		/// Jumps to the picture tab.
		/// </summary>
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			tabControl.SelectedItem = tabItemPicture;
		}

		/// <summary>
		/// An empty summary clears the preview rather than producing an empty paragraph.
		/// </summary>
		private void ButtonApplySummary_Click(object sender, RoutedEventArgs e)
		{
			if (textBoxSummary.Text == "")
			{
				htmlEditorLinkPreview.HTML = "";
				return;
			}

			// XElement escapes characters such as < and & in the summary, and DisableFormatting
			// keeps the paragraph on one line without added whitespace.
			htmlEditorLinkPreview.HTML = new XElement("p", textBoxSummary.Text).ToString(SaveOptions.DisableFormatting);
		}
	}
}
