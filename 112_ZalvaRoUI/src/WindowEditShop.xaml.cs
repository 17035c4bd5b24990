using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditShop.xaml
    /// </summary>
    public partial class WindowEditShop : Window
    {

        #region Attributes

        /// <summary>
        /// The settings object before modification.
        /// </summary>
        NGSettingsShop originalSettings;

        /// <summary>
        /// The settings object after modification.
        /// </summary>
        NGSettingsShop editedSettings;

        /// <summary>
        /// The site settings object before modification.
        /// </summary>
        NGSettingsSite originalSiteSettings;

        /// <summary>
        /// The site settings object after modification.
        /// </summary>
        NGSettingsSite editedSiteSettings;

        NGObject.LoadStates loadState;
        /// <summary>
        /// Set-only property. Loading and Saving show the progress chrome, disable both
        /// buttons and show the wait cursor. Every other state, including Error, restores the idle
        /// UI.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;

                switch (loadState)
                {

                    case NGObject.LoadStates.Loading:
                        loadStateChrome.LoadState = NGObject.LoadStates.Loading;
                        loadStateChrome.Visibility = Visibility.Visible;
                        this.buttonOK.IsEnabled = false;
                        this.buttonCancel.IsEnabled = false;
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    case NGObject.LoadStates.Saving:
                        loadStateChrome.LoadState = NGObject.LoadStates.Saving;
                        loadStateChrome.Visibility = Visibility.Visible;
                        this.buttonOK.IsEnabled = false;
                        this.buttonCancel.IsEnabled = false;
                        this.Cursor = System.Windows.Input.Cursors.Wait;
                        break;

                    // Normal and Error both end up here. The chrome is always told Normal, even when
                    // the state is Error.
                    default:
                        loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        loadStateChrome.Visibility = Visibility.Collapsed;
                        this.buttonOK.IsEnabled = true;
                        this.buttonCancel.IsEnabled = true;
                        this.Cursor = null;
                        break;
                }
            }
        }

        #endregion
     

        #region Constructor

        /// <summary>
        /// Creates the window.
        /// </summary>
        public WindowEditShop(NGSession session)
        {
            // Session must be set before the permission check below. It is stored as a dependency
            // property.
            Session = session;

            InitializeComponent();

            // Without discounts, hide coupons section.
            if (Session.GetAppPermission("discounts") <= 0)
            {
                // A discounts permission of zero or less hides the coupon controls. The Coupons
                // value is still read from the checkbox on save, so it keeps what was loaded.
                checkBoxCoupons.Visibility = System.Windows.Visibility.Collapsed;
                labelCoupons.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion
        

        #region Methods

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditShop), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Returns true only when every save step succeeded. Cancel, closing the window or a load
        /// error give false.
        /// </summary>
        public static bool Edit(NGSession session)
        {
            WindowEditShop window = new WindowEditShop(session);
            // Place it in the middle of the screen.
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }
        
        
        public static bool Edit(NGSession session, Window owner)
        {
            WindowEditShop window = new WindowEditShop(session);
            // Place it in the middle of the owner.
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }
        
        /// <summary>
        /// Finds the window that contains the control and uses it as the owner.
        /// </summary>
        public static bool Edit(NGSession session, Control owner)
        {
            return Edit(session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Checks if the shop data has been edited.
        /// </summary>
        /// <returns></returns>
        bool IsDirtyShop()
        {
            // Dirty means the properties differ. editedSettings is a fresh clone made in
            // ReadFromControls, so this compares the control values with the loaded settings.
            return ! originalSettings.ComparePropertiesTo(editedSettings);
        }

        /// <summary>
        /// Checks if the site data has been edited.
        /// </summary>
        /// <returns></returns>
        bool IsDirtySite()
        {
            return ! originalSiteSettings.ComparePropertiesTo(editedSiteSettings);
        }

        /// <summary>
        /// Attempts to accept the new shop settings.
        /// </summary>
        void Accept()
        {
            // Validate may change controls, such as the shipping address checkbox or an
            // upper-cased currency code, so it must run before ReadFromControls.
            if (Validate())
            {
                ReadFromControls();

                if (IsDirtyShop())
                {
                    // The edited values are copied into the object held in originalSettings before
                    // the save is queued. That object came from the controller's Settings in
                    // Window_Loaded, so this copy is the change that QueueSave writes.
                    editedSettings.CloneTo(originalSettings);
                    // Saving disables OK and Cancel and makes Window_Closing refuse to close
                    // until a save callback resets the state.
                    this.LoadState = NGObject.LoadStates.Saving;

                    Session.SettingsShopController.QueueSave(
                        OnSaveShopSuccess,
                        OnSaveError);
                }
                else
                {
                    // Nothing changed in the shop settings, so no save is queued. Calling the
                    // success handler directly keeps the chain running: shop, then site, then
                    // language texts.
                    OnSaveShopSuccess(null);
                }
            }
        }

        /// <summary>
        /// Saving failed!
        /// </summary>
        /// <param name="ex"></param>
        void OnSaveError(Exception ex)
        {
            // The Error state falls into the default branch of LoadState, so OK and Cancel are
            // enabled again. The user can retry or cancel, and the dialog stays open.
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        /// <summary>
        /// Shop settings saved. Continue with the site settings.
        /// </summary>
        /// <param name="objectChange"></param>
        void OnSaveShopSuccess(NGObjectChange objectChange)
        {
            if (IsDirtySite())
            {
                // As with the shop settings, the edits go into originalSiteSettings, the object
                // returned by the site controller's load, before QueueSave is called.
                editedSiteSettings.CloneTo(originalSiteSettings);
                this.LoadState = NGObject.LoadStates.Saving;

                Session.SettingsSiteController.QueueSave(
                    OnSaveSiteSuccess,
                    OnSaveError);
            }
            else
            {
                // Unchanged site settings skip the save but still go on to save the language
                // texts.
                OnSaveSiteSuccess(null);
            }
        }

        /// <summary>
        /// Saving succesful! We can close now.
        /// </summary>
        /// <param name="objectChange"></param>
        void OnSaveLanguageSuccess(List<NGLanguageResourceDictionary> objectChange)
        {
            // Reset to Normal first. Window_Closing refuses to close while the state is Saving,
            // and setting DialogResult closes the window.
            this.LoadState = NGObject.LoadStates.Normal;
            // Call the close event.
            this.DialogResult = true;
        }

        /// <summary>
        /// Site settings saved. Continue with the language resources.
        /// </summary>
        /// <param name="objectChange"></param>
        void OnSaveSiteSuccess(NGObjectChange objectChange)
        {
            // Last step of the save chain. Only OnSaveLanguageSuccess sets DialogResult, so the
            // dialog closes with true only after all three steps have succeeded.
            listBoxLanguage.Save(OnSaveLanguageSuccess, OnSaveError);
        }

        /// <summary>
        /// Fills the screen with the updated attribtues.
        /// </summary>
        void WriteToControls()
        {
            this.textBoxCurrency.Text = originalSettings.Currency;
            this.textBoxCurrencyCode.Text = originalSettings.CurrencyCode;
            this.textBoxWeightUnit.Text = originalSettings.WeightUnit;

            // Vat Rates.
            listBoxVatRates.Items.Clear();
            // VAT rates are shown as raw doubles, and ReadFromControls reads the items back as
            // doubles.
            foreach (double item in originalSettings.VatRates)
            {
                listBoxVatRates.Items.Add(item);
            }

            // Packaging Units.
            listBoxPackagingUnits.Items.Clear();
            foreach (string item in originalSettings.PackagingUnits)
            {
                listBoxPackagingUnits.Items.Add(item);
            }

            // Countries.
            this.listViewCountries.Items.ParseString(originalSettings.Countries.ToString());

            // Sum discounts.
            this.listViewSumDiscounts.Items.ParseString(originalSettings.SumDiscounts.ToString());

            // Order States.
            listBoxOrderStates.OrderStates = new NGOrderState[originalSettings.OrderStates.Length];

            // The order state list works on clones. Edits in the list do not touch
            // originalSettings until ReadFromControls copies the captions back. Only captions are
            // copied, and the edited array must keep the same length as the loaded one.
            for (int i = 0; i < originalSettings.OrderStates.Length; i++)
            {
                // Create clones.
                listBoxOrderStates.OrderStates[i] = originalSettings.OrderStates[i].Clone();
            }

            // The B2C, B2B, no-VAT radio buttons and the shop switch of the site influence each other.
            if (!originalSiteSettings.IsShop)
            {
                // No shop.
                radioButtonNoShop.IsChecked = true;
            }
            else
            {
                // Shop mode only matters when the site is a shop. Any mode other than B2B or
                // NoVat shows as B2C.
                switch (originalSettings.ShopMode)
                {
                    case NGSettingsShop.ShopModes.B2B:
                        this.radioButtonB2B.IsChecked = true;
                        break;

                    case NGSettingsShop.ShopModes.NoVat:
                        this.radioButtonNoVat.IsChecked = true;
                        break;

                    default:
                        this.radioButtonB2C.IsChecked = true;
                        break;
                }
            }


            // Digit modes other than Omit and Dash show as Normal.
            switch (originalSettings.DigitMode)
            {

                case NGSettingsShop.DigitModes.Omit:
                    radioButtonCurrencyDigitsOmit.IsChecked = true;
                    break;

                case NGSettingsShop.DigitModes.Dash:
                    radioButtonCurrencyDigitsDash.IsChecked = true;
                    break;

                default:
                    radioButtonCurrencyDigitsNormal.IsChecked = true;
                    break;
            }


            comboBoxDecimalPoint.Text = originalSettings.DecimalPoint;
            comboBoxThousandsSeparator.Text = originalSettings.ThousandsSeparator;

            checkBoxWriteMarkup.IsChecked = originalSettings.WriteMarkup;
            checkBoxCoupons.IsChecked = originalSettings.Coupons;
            checkBoxShowMemo.IsChecked = originalSettings.ShowMemo;
            checkBoxTrackViews.IsChecked = originalSettings.TrackViews;

            checkBoxHidePrices.IsChecked = originalSettings.HidePrices;
            textBoxHidePlaceholderPrice.Text = originalSettings.PlaceholderPrice;

            originalSettings.ShippingsMethods.CloneTo(this.listViewShippingMethods.Items);
            originalSettings.PaymentMethods.CloneTo(this.listViewPaymentMethods.Items);

            colorGreen.SelectedColor = originalSettings.ColorGreen;
            colorYellow.SelectedColor = originalSettings.ColorYellow;
            colorRed.SelectedColor = originalSettings.ColorRed;

            // Transparent is the stored marker for cropping. The selector gets White only as a
            // visible starting value; that White is never saved while Crop stays selected.
            if (originalSettings.BackgroundColorProductThumbnail == Colors.Transparent)
            {
                // Implies that images are cropped.
                colorSelectorBackgroundColorProductThumbnail.SelectedColor = Colors.White;
                radioButtonProductThumbnailCrop.IsChecked = true;
            }
            else
            {
                colorSelectorBackgroundColorProductThumbnail.SelectedColor = originalSettings.BackgroundColorProductThumbnail;
                radioButtonProductThumbnailBackground.IsChecked = true;
     
            }

            checkBoxCompany.IsChecked = originalSettings.CustomerProfile.Company;
            checkBoxConsent.IsChecked = originalSettings.CustomerProfile.Consent;
            checkBoxCancellation.IsChecked = originalSettings.CustomerProfile.Cancellation;
            checkBoxAllowSignup.IsChecked = originalSettings.CustomerProfile.AllowSignup;
            checkBoxSignupAsActive.IsChecked = originalSettings.CustomerProfile.SignupAsActive;
            checkBoxRepeatEmail.IsChecked = originalSettings.CustomerProfile.RepeatEmail;
            checkBoxShippingAddress.IsChecked = originalSettings.CustomerProfile.ShippingAddress;
            checkBoxShowTotalWeight.IsChecked = originalSettings.ShowTotalWeight;
            // The setter turns the stored comma list into the text "a, b" with a space after each
            // comma.
            Salutations = originalSettings.CustomerProfile.Salutations;
            originalSettings.CustomerProfile.CustomerFields.CloneTo(this.listBoxCustomerFields.Items);

            // Account mode combobox.
            Dictionary<NGSettingsShop.AccountModes, string> accountModes = new Dictionary<NGSettingsShop.AccountModes, string>();
            // The display text for each account mode is taken from a window resource named after
            // the enum member. Each member needs a string resource with its exact name, or the
            // label comes out null.
            foreach (NGSettingsShop.AccountModes accountMode in Enum.GetValues(typeof(NGSettingsShop.AccountModes)))
            {
                accountModes.Add(accountMode, (string)this.Resources[accountMode.ToString()]);
            }
            comboBoxAccountMode.ItemsSource = accountModes;
            // This selection raises comboBoxAccountMode_SelectionChanged, which already calls
            // UpdatePreferCustomers. The explicit call below also covers the case where the value
            // does not change.
            comboBoxAccountMode.SelectedValue = originalSettings.AccountMode;

            originalSettings.AdvancedProperties.CloneTo(this.listBoxAdvancedProperties.Items);

            originalSettings.OrderCustomFields.CloneTo(listBoxOrderFields.Items);

            if (originalSettings.PreferNewCustomers)
            {
                radioButtonPreferNewCustomers.IsChecked = true;
            }
            else
            {
                radioButtonPreferOldCustomers.IsChecked = true;
            }
            // Must run after the prefer radio buttons are set, so the enabled state matches the
            // loaded account mode.
            UpdatePreferCustomers();

            // Validate requires a value of 1 or more before it is read back.
            this.textBoxStartOrderId.Value = originalSettings.StartOrderId;
        }

        /// <summary>
        /// Gets the data from the controls.
        /// </summary>
        void ReadFromControls()
        {
            // A fresh clone on every OK press starts from the loaded values, so settings that have
            // no control here keep their stored values.
            editedSettings = (NGSettingsShop)(originalSettings.Clone());
            editedSiteSettings = (NGSettingsSite)(originalSiteSettings.Clone());

            editedSettings.Currency = this.textBoxCurrency.Text;
            editedSettings.CurrencyCode = this.textBoxCurrencyCode.Text;
            editedSettings.WeightUnit = this.textBoxWeightUnit.Text;
            editedSettings.StartOrderId = (int)this.textBoxStartOrderId.Value;
            editedSettings.WriteMarkup = (bool)checkBoxWriteMarkup.IsChecked;
            editedSettings.Coupons = (bool)checkBoxCoupons.IsChecked;
            editedSettings.ShowMemo = (bool)checkBoxShowMemo.IsChecked;
            editedSettings.TrackViews = (bool)checkBoxTrackViews.IsChecked;
            editedSettings.ShowTotalWeight = (bool)checkBoxShowTotalWeight.IsChecked;
            editedSettings.HidePrices = (bool)checkBoxHidePrices.IsChecked;
            editedSettings.PlaceholderPrice = this.textBoxHidePlaceholderPrice.Text;

            // Vat Rates.
            editedSettings.VatRates.Clear();
            foreach (double item in this.listBoxVatRates.Items)
            {
                editedSettings.VatRates.Add(item);
            }

            // Packaging Units.
            editedSettings.PackagingUnits.Clear();
            foreach (string item in this.listBoxPackagingUnits.Items)
            {
                editedSettings.PackagingUnits.Add(item);
            }

            // Countries.
            editedSettings.Countries.ParseString(this.listViewCountries.Items.ToString());

            // Sum discounts.
            editedSettings.SumDiscounts.ParseString(this.listViewSumDiscounts.Items.ToString());

            // Order States.
            for (int i = 0; i < listBoxOrderStates.OrderStates.Length; i++)
            {
                // Copy the caption.
                editedSettings.OrderStates[i].Caption =
                    listBoxOrderStates.OrderStates[i].Caption;
            }

            // The B2C, B2B, no-VAT radio buttons and the shop switch of the site influence each other.
            if ((bool)radioButtonNoShop.IsChecked)
            {
                // No shop.
                editedSiteSettings.IsShop = false;
                editedSettings.ShopMode = NGSettingsShop.ShopModes.B2C;
            }
            // Choosing No shop stores ShopMode B2C together with IsShop false. When loading,
            // IsShop false wins over ShopMode. The radio buttons share one group, so only one of
            // these branches applies.
            if ((bool)radioButtonB2C.IsChecked)
            {
                editedSiteSettings.IsShop = true;
                editedSettings.ShopMode = NGSettingsShop.ShopModes.B2C;
            }
            if ((bool)radioButtonB2B.IsChecked)
            {
                editedSiteSettings.IsShop = true;
                editedSettings.ShopMode = NGSettingsShop.ShopModes.B2B;
            }
            if ((bool)radioButtonNoVat.IsChecked)
            {
                editedSiteSettings.IsShop = true;
                editedSettings.ShopMode = NGSettingsShop.ShopModes.NoVat;
            }

            // The digit mode radios share a group. If none is checked, the cloned value stays
            // unchanged.
            if ((bool)radioButtonCurrencyDigitsDash.IsChecked)
            {
                editedSettings.DigitMode = NGSettingsShop.DigitModes.Dash;
            }
            if ((bool)radioButtonCurrencyDigitsNormal.IsChecked)
            {
                editedSettings.DigitMode = NGSettingsShop.DigitModes.Normal;
            }
            if ((bool)radioButtonCurrencyDigitsOmit.IsChecked)
            {
                editedSettings.DigitMode = NGSettingsShop.DigitModes.Omit;
            }

            // Both separators are cut to their first character, and the combobox is updated so the
            // user sees the cut value. For example, ". " becomes ".". Empty text stays empty.
            if (comboBoxDecimalPoint.Text.Length > 1)
            {
                comboBoxDecimalPoint.Text = comboBoxDecimalPoint.Text.Substring(0, 1);
            }
            if (comboBoxThousandsSeparator.Text.Length > 1)
            {
                comboBoxThousandsSeparator.Text = comboBoxThousandsSeparator.Text.Substring(0, 1);
            }
            editedSettings.DecimalPoint = comboBoxDecimalPoint.Text;
            editedSettings.ThousandsSeparator = comboBoxThousandsSeparator.Text;

            this.listViewShippingMethods.Items.CloneTo(editedSettings.ShippingsMethods);
            this.listViewPaymentMethods.Items.CloneTo(editedSettings.PaymentMethods);
            editedSettings.ColorGreen = colorGreen.SelectedColor;
            editedSettings.ColorYellow = colorYellow.SelectedColor;
            editedSettings.ColorRed = colorRed.SelectedColor;
            // Choosing Crop stores Transparent, which is the marker WriteToControls uses to
            // recognise cropping.
            if (radioButtonProductThumbnailCrop.IsChecked == true)
            {
                editedSettings.BackgroundColorProductThumbnail = Colors.Transparent;
            }
            else
            {
                editedSettings.BackgroundColorProductThumbnail = colorSelectorBackgroundColorProductThumbnail.SelectedColor;
            }

            editedSettings.CustomerProfile.Company = (bool)checkBoxCompany.IsChecked;
            editedSettings.CustomerProfile.Consent = (bool)checkBoxConsent.IsChecked;
            editedSettings.CustomerProfile.Cancellation = (bool)checkBoxCancellation.IsChecked;
            editedSettings.CustomerProfile.RepeatEmail = (bool)checkBoxRepeatEmail.IsChecked;
            editedSettings.CustomerProfile.ShippingAddress = (bool)checkBoxShippingAddress.IsChecked;
            editedSettings.CustomerProfile.AllowSignup = (bool)checkBoxAllowSignup.IsChecked;
            editedSettings.CustomerProfile.SignupAsActive = (bool)checkBoxSignupAsActive.IsChecked;
            editedSettings.CustomerProfile.Salutations = Salutations;
            this.listBoxCustomerFields.Items.CloneTo(editedSettings.CustomerProfile.CustomerFields);

            listBoxOrderFields.Items.CloneTo(editedSettings.OrderCustomFields);

            this.listBoxAdvancedProperties.Items.CloneTo(editedSettings.AdvancedProperties);

            // The cast assumes the account mode combobox has a selection. WriteToControls selected
            // the stored mode.
            editedSettings.AccountMode = (NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue;
            editedSettings.PreferNewCustomers = (bool)radioButtonPreferNewCustomers.IsChecked;

        }
        
        /// <summary>
        /// The getter splits on commas, trims each part, drops empty parts and joins with commas
        /// only. For example, " Mr , ,Ms" becomes "Mr,Ms".
        /// </summary>
        private string Salutations
        {
            get
            {
                string[] salutations = this.textBoxSalutations.Text.Split(',');
                StringBuilder returnValue = new StringBuilder();
                foreach (string salutation in salutations)
                {
                    string trimmedSalutation = salutation.Trim();
                    if (trimmedSalutation != "")
                    {
                        if (returnValue.Length > 0) returnValue.Append(',');
                        returnValue.Append(trimmedSalutation);
                    }
                }
                return returnValue.ToString();
            }
            set
            {
                // An empty stored value gives an empty text box, because splitting "" yields one
                // empty part.
                string[] salutations = value.Split(',');
                StringBuilder returnValue = new StringBuilder();
                foreach (string salutation in salutations)
                {
                    if (returnValue.Length > 0) returnValue.Append(", ");
                    returnValue.Append(salutation);
                }
                this.textBoxSalutations.Text = returnValue.ToString();
            }
        }

        /// <summary>
        /// Checks the entered data for validity
        /// </summary>
        /// <returns></returns>
        bool Validate()
        {
            // Collects optional lists that are empty. These only trigger a "save anyway?"
            // question; they do not block saving.
            List<string> missingOptions = new List<string>();

            if (textBoxCurrency.Text == "")
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCommon;

                // Show error message.
                MessageBox.Show((string)this.Resources["illegalCurrency"], this.Title,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                // Focus field.
                textBoxCurrency.Focus();
                textBoxCurrency.SelectAll();

                // Abort.
                return false;
            }

            // The currency code is upper-cased in the control itself, so the saved value is upper
            // case. It is then checked only for being empty; its length is not checked.
            textBoxCurrencyCode.Text = textBoxCurrencyCode.Text.ToUpper();
            if (textBoxCurrencyCode.Text == "")
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCommon;

                // Show error message.
                MessageBox.Show((string)(this.Resources["illegalCurrencyCode"]), this.Title,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                // Focus field.
                textBoxCurrencyCode.Focus();
                textBoxCurrencyCode.SelectAll();

                // Abort.
                return false;
            }

            if (textBoxWeightUnit.Text == "")
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCommon;

                // Show error message.
                MessageBox.Show((string)this.Resources["illegalWeightUnit"], this.Title,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                // Focus field.
                textBoxWeightUnit.Focus();
                textBoxWeightUnit.SelectAll();

                // Abort.
                return false;
            }
            if (this.listBoxVatRates.Items.Count == 0)
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCommon;

                // Show error message.
                MessageBox.Show((string)this.Resources["missingVatRates"], this.Title,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                // Focus field.
                this.listBoxVatRates.Focus();

                // Abort.
                return false;
            }


            // Start order ids must be set and at least 1.
            if (this.textBoxStartOrderId.Value == null || (int)this.textBoxStartOrderId.Value < 1)
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemOrders;

                // Show error message.
                MessageBox.Show((string)this.Resources["illegalStartId"], this.Title,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                // Focus field.
                this.textBoxStartOrderId.Focus();

                // Abort.
                return false;
            }

            // Runs when the shipping address field is off and at least one active shipping method
            // has Packstation set to Yes or May. Yes switches the field on and continues, No
            // keeps it off and continues, and Cancel stops saving.
            if (checkBoxShippingAddress.IsChecked != true
                && listViewShippingMethods.Items.FirstOrDefault(s => s.Active && (s.Packstation == NGShippingMethod.PositionRules.Yes || s.Packstation == NGShippingMethod.PositionRules.May)) != null)
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCustomerProfile;

                // Show warning.
                MessageBoxResult mbr = MessageBox.Show((string)this.Resources["packstationwithoutshippingaddress"], this.Title,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                switch (mbr)
                {
                    case MessageBoxResult.Cancel:
                        return false;

                    case MessageBoxResult.Yes:
                        checkBoxShippingAddress.IsChecked = true;
                        break;

                    default: // No
                        break;
                }
            }

            // Empty shipping, country or payment lists are listed together in one Yes/No question.
            // No stops saving, and Yes goes on with the rest of the checks.
            if (listViewShippingMethods.Items.Count == 0)
            {
                missingOptions.Add((string)this.Resources["shippingMethods"]);
            }
            if (listViewCountries.Items.Count == 0)
            {
                missingOptions.Add((string)this.Resources["countries"]);
            }
            if (listViewPaymentMethods.Items.Count == 0)
            {
                missingOptions.Add((string)this.Resources["paymentMethods"]);
            }
            if (missingOptions.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine((string)this.Resources["incompleteConfigurationTop"]);
                sb.AppendLine();
                foreach (string missingOption in missingOptions)
                {
                    sb.AppendLine(missingOption);
                }
                sb.AppendLine();
                sb.Append((string)this.Resources["incompleteConfigurationBottom"]);

                if (MessageBox.Show(sb.ToString(), this.Title,
                        MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
                    == MessageBoxResult.No) return false;
            }

            // Customer accounts with open signup and immediate activation. Cancel focuses the
            // account mode. Yes clears immediate activation but still returns false, so the user
            // sees the change and must press OK again. No keeps the settings and continues.
            if ((NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue == NGSettingsShop.AccountModes.Mandatory
                && (bool)checkBoxAllowSignup.IsChecked
                && (bool)checkBoxSignupAsActive.IsChecked)
            {
                // Make tab item visible.
                this.tabControl.SelectedItem = tabItemCustomerProfile;

                // Show error message.
                MessageBoxResult mbr = MessageBox.Show((string)this.Resources["badAccountMode"], this.Title,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Yes);

                // Focus field when canceld.
                if (mbr == MessageBoxResult.Cancel)
                {
                    comboBoxAccountMode.Focus();

                    return false;
                }

                // Fix problem when "activate immediately" is selected.
                if (mbr == MessageBoxResult.Yes)
                {
                    this.checkBoxSignupAsActive.IsChecked = false;

                    return false;
                }
            }

            // Hiding prices is refused while guests can order, and while product markup is
            // written. Both of these only show a message, and the user must change the setting by
            // hand.
            if ((bool)checkBoxHidePrices.IsChecked)
            {
                if ((NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue == NGSettingsShop.AccountModes.Disabled
                    || (NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue == NGSettingsShop.AccountModes.Optional)
                {
                    // Make tab item visible.
                    this.tabControl.SelectedItem = tabItemCustomerProfile;

                    // Show error message.
                    MessageBoxResult mbr = MessageBox.Show((string)this.Resources["hidePricesWithGuestAccounts"], this.Title,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }


                // MandatoryNoSignup with hidden prices. Yes switches to Mandatory and returns false so the
                // user can check and press OK again. No accepts the combination, and Cancel
                // focuses the account mode.
                if ((NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue == NGSettingsShop.AccountModes.MandatoryNoSignup)
                {
                    // Make tab item visible.
                    this.tabControl.SelectedItem = tabItemCustomerProfile;

                    // Show error message.
                    MessageBoxResult mbr = MessageBox.Show((string)this.Resources["hidePricesNoSignup"], this.Title,
                        MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, MessageBoxResult.Yes);

                    // Focus field when canceld.
                    if (mbr == MessageBoxResult.Cancel)
                    {
                        comboBoxAccountMode.Focus();
                        return false;
                    }

                    // Fix problem when "no singup" is selected.
                    if (mbr == MessageBoxResult.Yes)
                    {
                        comboBoxAccountMode.SelectedValue = NGSettingsShop.AccountModes.Mandatory;
                        return false;
                    }
                }

                // Checked only when prices are hidden. It runs after the account mode checks, so
                // fixing the account mode first can still leave this error.
                if (checkBoxWriteMarkup.IsChecked == true)
                {
                    // Make tab item visible.
                    this.tabControl.SelectedItem = tabItemCommon;

                    // Show error message.
                    MessageBoxResult mbr = MessageBox.Show((string)this.Resources["hidePricesRichSnippets"], this.Title,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }

            }


            return true;
        }

        #endregion


        #region Events

        /// <summary>
        /// Cancel input. Abort.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Accepts the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Accept settings.
            this.Accept();
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Use current settings.
            originalSettings = Session.SettingsShopController.Settings;

            // The shop settings are already in memory. Only the site settings and texts are
            // loaded, and Loading blocks closing until that is done.
            this.LoadState = NGObject.LoadStates.Loading;

            // The shop texts are shown as one flat list without the grouping switch.
            this.listBoxLanguage.ShowGroupCategoriesSwitch = false;
            this.listBoxLanguage.GroupCategories = false;

            // Load site settings, then language resources.
            Session.SettingsSiteController.QueueLoad(delegate(NGSettingsSite s1)
                {
                    // Normal is set here and again after the texts load. Between the two, OK is
                    // enabled before WriteToControls has run.
                    LoadState = NGObject.LoadStates.Normal;
                    originalSiteSettings = s1;

                    // Texts load only after the site settings arrive. WriteToControls needs
                    // originalSiteSettings, so it runs only in the inner callback.
                    listBoxLanguage.Load("classes/plugins/ngpluginshop/language/langshop.xml",
                        delegate(NGLanguageResourceDictionary s2)
                        {
                            this.LoadState = NGObject.LoadStates.Normal;
                            this.WriteToControls();

                            return;
                        },
                        HandleLoadError
                        );

                    return;
                },
                HandleLoadError);
        }

        private void HandleLoadError(Exception loadExpetion)
        {
            // Error leaves the busy states, so Window_Closing does not block the DialogResult
            // close that follows.
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(loadExpetion);

            // Any load failure closes the dialog with false, because the controls were never
            // filled.
            DialogResult = false;
        }

        /// <summary>
        /// Shows the help for this window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }

        /// <summary>
        /// Discard window while operations are taking place.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While a load or save is in progress, closing is refused, including by Cancel, Escape
            // or the title bar. The state must leave Loading or Saving, through Normal or
            // Error, before the window can close.
            if (loadState == NGObject.LoadStates.Loading || loadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
                return;
            }
        }

        #endregion
        
        private void comboBoxAccountMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdatePreferCustomers();
        }

        private void UpdatePreferCustomers()
        {
            // SelectionChanged can fire before the items source is set or while SelectedValue is
            // null. In that case the enabled state is left as it is.
            if (!(comboBoxAccountMode.SelectedValue is NGSettingsShop.AccountModes))
            {
                return;
            }

            // With Disabled there are no accounts to prefer, so the prefer choice is disabled.
            // Its value is still saved.
            if ((NGSettingsShop.AccountModes)comboBoxAccountMode.SelectedValue == NGSettingsShop.AccountModes.Disabled)
            {
                labelPreferCustomers.IsEnabled = false;
                radioButtonPreferNewCustomers.IsEnabled = false;
                radioButtonPreferOldCustomers.IsEnabled = false;
            }
            else
            {
                labelPreferCustomers.IsEnabled = true;
                radioButtonPreferNewCustomers.IsEnabled = true;
                radioButtonPreferOldCustomers.IsEnabled = true;
            }
        }


        private void ColorSelectorBackgroundColorProductThumbnail_ColorChanged(Color color)
        {
            // Picking a color implies the background option. Note that WriteToControls sets the
            // color first, then checks the right radio button, so Crop still wins on load.
            radioButtonProductThumbnailBackground.IsChecked = true;
        }

        /// <summary>
        /// Opens the "edit shop mails" window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperLinkMail_Click(object sender, RoutedEventArgs e)
        {
            // Shop mails are edited in their own window and are not part of this dialog's save
            // chain.
            WindowEditShopMail.Show(this.Session, this);
        }
    }

}
