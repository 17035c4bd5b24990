/*
 * A modal WPF dialog that edits one payment method object in place. The static Show overloads
 * build the window and return true only when DialogResult ends up true. On Loaded, WriteToControls
 * fills the controls from the payment method, adds a plugin property page tab if the plugin
 * supplies one, and starts an asynchronous language resource load when the plugin gives a URL. OK
 * runs Validate, then ReadFromControls copies the values back into the object, then saves the
 * language resources before closing. The busy flag is set around the asynchronous load and save;
 * while it is set, both buttons are disabled and the window cannot close.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  public partial class WindowEditPaymentMethod : Window
  {
    /// <summary>
    /// Backing store for Session, default null; the Session accessors below read and write it.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditPaymentMethod), new UIPropertyMetadata(null));

    /// <summary>
    /// The object being edited; ReadFromControls writes straight into it, so it changes as soon as
    /// validation passes.
    /// </summary>
    private NGPaymentMethod paymentMethod;
    private NGShippingMethods shippingMethods;
    private NGCountries countries;
    /// <summary>
    /// Stays null when the plugin creates no property page; Validate and ReadFromControls both
    /// check for that.
    /// </summary>
    private NGPluginPaymentPropertyPage propertyPagePlugin;
    /// <summary>
    /// Exists only when propertyPagePlugin does; Validate selects it when the plugin page rejects
    /// its input.
    /// </summary>
    private TabItem tabItemPlugin;
    /// <summary>
    /// Set in WriteToControls; a non-null value keeps the language tab and makes Accept save the
    /// resources before setting DialogResult.
    /// </summary>
    private string languageRessourceUrl;
    /// <summary>
    /// Read by Window_Closing; written only through the write-only Busy property, which also
    /// updates the buttons and cursor.
    /// </summary>
    private bool busy;

    public WindowEditPaymentMethod(NGPaymentMethod paymentMethod, NGShippingMethods shippingMethods, NGCountries countries, NGSession session)
    {
      // Only references are stored here; the controls are filled later, in Window_Loaded.
      Session = session;
      this.paymentMethod = paymentMethod;
      this.shippingMethods = shippingMethods;
      this.countries = countries;
      InitializeComponent();
      // Rating choices from -2 to 2 with labels from the window resources; the int keys are what
      // ReadFromControls casts back with (int).
      comboBoxMinRating.ItemsSource = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-2, (string)Resources["ratingminus2"]), new KeyValuePair<int, string>(-1, (string)Resources["ratingminus1"]), new KeyValuePair<int, string>(0, (string)Resources["rating0"]), new KeyValuePair<int, string>(1, (string)Resources["ratingplus1"]), new KeyValuePair<int, string>(2, (string)Resources["ratingplus2"]) };
    }
    private bool Busy
    {
      set
      {
        // Setting Cursor to null drops the local wait cursor so the window uses its normal one
        // again.
        busy = value;
        if (busy)
        {
          buttonOK.IsEnabled = false;
          buttonCancel.IsEnabled = false;
          Cursor = Cursors.Wait;
        }
        else
        {
          buttonOK.IsEnabled = true;
          buttonCancel.IsEnabled = true;
          Cursor = null;
        }
      }
    }

    [Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// ShowDialog returns bool?, so comparing with true turns both null and false into false.
    /// </summary>
    public static bool Show(NGPaymentMethod paymentMethod, NGShippingMethods shippingMethods, NGCountries countries, NGSession session)
    {
      WindowEditPaymentMethod window = new WindowEditPaymentMethod(paymentMethod, shippingMethods, countries, session);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }
    public static bool Show(NGPaymentMethod paymentMethod, NGShippingMethods shippingMethods, NGCountries countries, NGSession session, Window owner)
    {
      WindowEditPaymentMethod window = new WindowEditPaymentMethod(paymentMethod, shippingMethods, countries, session);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }
    public static bool Show(NGPaymentMethod paymentMethod, NGShippingMethods shippingMethods, NGCountries countries, NGSession session, Control owner)
    {
      // Finds the window that contains the control and delegates to the overload that takes an
      // owner, centering on it.
      return WindowEditPaymentMethod.Show(paymentMethod, shippingMethods, countries, session, NGUI.GetParentWindow(owner));
    }
    private void Accept()
    {
      // On failure Validate has already shown a message and focused the field, so Accept simply
      // returns and leaves the dialog open.
      if (Validate())
      {
        ReadFromControls();

        // With a language URL, DialogResult is set only in the success callback. On error Busy is
        // cleared and the dialog stays open, but the payment method already holds the new values
        // from ReadFromControls.
        if (languageRessourceUrl != null)
        {
          Busy = true;
          listBoxLanguage.Save
          (
            delegate (List<NGLanguageResourceDictionary> resources)
            {
              Busy = false;
              DialogResult = true;
            },
            delegate (Exception x)
            {
              Busy = false;
              NGUI.HandleException(x);
            }
          );
        }
        else
          DialogResult = true;
      }
    }
    private void WriteToControls()
    {
      // A permission of zero or less hides the three position-rule combos. They still get their
      // values below, so Validate and ReadFromControls keep working with the stored rules.
      if (Session.GetAppPermission("virtualproducts") <= 0)
      {
        labelPhysicalPositions.Visibility = Visibility.Collapsed;
        comboBoxPhysicalPositions.Visibility = Visibility.Collapsed;
        labelVirtualPositions.Visibility = Visibility.Collapsed;
        comboBoxVirtualPositions.Visibility = Visibility.Collapsed;
        labelServicePositions.Visibility = Visibility.Collapsed;
        comboBoxServicePositions.Visibility = Visibility.Collapsed;
      }
      // One array serves both the price and discount type combos: Amount is shown with the shop
      // currency and Percent with "%".
      var units = new KeyValuePair<NGPaymentMethod.AmountTypes, string>[] { new KeyValuePair<NGPaymentMethod.AmountTypes, string>(NGPaymentMethod.AmountTypes.Amount, Session.SettingsShopController.Settings.Currency), new KeyValuePair<NGPaymentMethod.AmountTypes, string>(NGPaymentMethod.AmountTypes.Percent, "%") };
      comboBoxPriceType.ItemsSource = units;
      comboBoxDiscountType.ItemsSource = units;
      textBoxCaption.Text = paymentMethod.Caption;
      htmlEditorSummary.HTML = paymentMethod.Summary;
      checkBoxActive.IsChecked = paymentMethod.Active;
      // One array of May/Yes/No choices is shared by all three position combos.
      KeyValuePair<NGPaymentMethod.PositionRules, string>[] positionRules = new KeyValuePair<NGPaymentMethod.PositionRules, string>[] { new KeyValuePair<NGPaymentMethod.PositionRules, string>(NGPaymentMethod.PositionRules.May, (string)Resources[@"May"]), new KeyValuePair<NGPaymentMethod.PositionRules, string>(NGPaymentMethod.PositionRules.Yes, (string)Resources[@"Yes"]), new KeyValuePair<NGPaymentMethod.PositionRules, string>(NGPaymentMethod.PositionRules.No, (string)Resources[@"No"]) };
      comboBoxPhysicalPositions.ItemsSource = positionRules;
      comboBoxPhysicalPositions.SelectedValue = paymentMethod.PhysicalPositions;
      comboBoxVirtualPositions.ItemsSource = positionRules;
      comboBoxVirtualPositions.SelectedValue = paymentMethod.VirtualPositions;
      comboBoxServicePositions.ItemsSource = positionRules;
      comboBoxServicePositions.SelectedValue = paymentMethod.ServicePositions;
      comboBoxMinRating.SelectedValue = paymentMethod.MinRating;
      // Each country becomes a checkable item keyed by its ISO2 code. Assigning
      // ProhibitedCountries to UnmarkedIds leaves those countries unchecked, so a checked item
      // means the country is allowed.
      foreach (NGCountry country in countries)
        listBoxCountries.Items.Add(new NGItemCheckable(country.Iso2, country.Caption));
      listBoxCountries.UnmarkedIds = paymentMethod.ProhibitedCountries;
      // Shipping methods are keyed by ObjectUID and follow the same rule: the prohibited ones
      // start unchecked.
      foreach (NGShippingMethod shippingMethod in shippingMethods)
        listBoxShippingMethods.Items.Add(new NGItemCheckable(shippingMethod.ObjectUID, shippingMethod.Caption));
      listBoxShippingMethods.UnmarkedIds = paymentMethod.ProhibitedShippingMethods;
      // The payment plugin is looked up by the method's PluginName; the same lookup is repeated
      // below for the page, the language URL and the help file.
      textBlockPlugin.Text = Session.PaymentController[paymentMethod.PluginName].Caption;
      textBoxPrice.Value = paymentMethod.Price;
      comboBoxPriceType.SelectedValue = paymentMethod.PriceType;
      comboBoxVatRate.Value = paymentMethod.VatRate;
      textBoxDiscount.Value = paymentMethod.Discount;
      comboBoxDiscountType.SelectedValue = paymentMethod.DiscountType;
      pictureSelectorLogo.PictureUID = paymentMethod.Logo;
      textBoxMinTotal.Value = paymentMethod.MinTotal;
      textBlockMinTotal.Text = Session.SettingsShopController.Settings.Currency;
      textBoxMaxTotal.Value = paymentMethod.MaxTotal;
      textBlockMaxTotal.Text = Session.SettingsShopController.Settings.Currency;
      textBoxFreePayment.Value = paymentMethod.FreePayment;
      textBlockFreePayment.Text = Session.SettingsShopController.Settings.Currency;
      // The plugin decides whether it has a property page; a null result means no extra tab.
      propertyPagePlugin = Session.PaymentController[paymentMethod.PluginName].CreatePropertyPage();
      if (propertyPagePlugin != null)
      {
        propertyPagePlugin.Session = Session;
        tabItemPlugin = new TabItem();
        tabItemPlugin.Header = propertyPagePlugin.Caption;
        tabItemPlugin.Content = propertyPagePlugin;
        propertyPagePlugin.Margin = new Thickness(6);
        tabControl.Items.Add(tabItemPlugin);
        // The page fills its own controls from the method's PluginSettings and ObjectUID after it
        // is added to the tab control.
        propertyPagePlugin.WriteToControls(paymentMethod.PluginSettings, paymentMethod.ObjectUID);
      }
      languageRessourceUrl = Session.PaymentController[paymentMethod.PluginName].LanguageResourceDictionaryURL;
      // Without a URL, the language tab is removed, and Accept later skips the save step.
      if (languageRessourceUrl == null)
        tabControl.Items.Remove(tabItemLanguageRessources);
      else
      {
        listBoxLanguage.ShowGroupCategoriesSwitch = false;
        listBoxLanguage.GroupCategories = false;
        // Busy stays set until one of the load callbacks runs, which blocks OK, Cancel and closing
        // in the meantime.
        Busy = true;
        listBoxLanguage.Load
        (
          languageRessourceUrl,
          delegate (NGLanguageResourceDictionary resources)
          {
            Busy = false;
          },
          delegate (Exception x)
          {
            Busy = false;
            NGUI.HandleException(x);
          }
        );
      }
    }
    /// <summary>
    /// The casts from Value to double rely on Validate having already rejected null values in these
    /// fields.
    /// </summary>
    private void ReadFromControls()
    {
      paymentMethod.Caption = textBoxCaption.Text;
      paymentMethod.Summary = htmlEditorSummary.HTML;
      paymentMethod.Active = checkBoxActive.IsChecked == true;
      // Unchecked items are stored back as the prohibited lists, the reverse of the mapping in
      // WriteToControls.
      paymentMethod.ProhibitedCountries = listBoxCountries.UnmarkedIds;
      paymentMethod.ProhibitedShippingMethods = listBoxShippingMethods.UnmarkedIds;
      paymentMethod.Price = (double)textBoxPrice.Value;
      paymentMethod.VatRate = (double)comboBoxVatRate.Value;
      paymentMethod.PriceType = (NGPaymentMethod.AmountTypes)comboBoxPriceType.SelectedValue;
      paymentMethod.Discount = (double)textBoxDiscount.Value;
      paymentMethod.DiscountType = (NGPaymentMethod.AmountTypes)comboBoxDiscountType.SelectedValue;
      paymentMethod.MinRating = (int)comboBoxMinRating.SelectedValue;
      paymentMethod.MinTotal = (double)textBoxMinTotal.Value;
      paymentMethod.MaxTotal = (double)textBoxMaxTotal.Value;
      paymentMethod.FreePayment = (double)textBoxFreePayment.Value;
      paymentMethod.PhysicalPositions = (NGPaymentMethod.PositionRules)comboBoxPhysicalPositions.SelectedValue;
      paymentMethod.VirtualPositions = (NGPaymentMethod.PositionRules)comboBoxVirtualPositions.SelectedValue;
      paymentMethod.ServicePositions = (NGPaymentMethod.PositionRules)comboBoxServicePositions.SelectedValue;
      paymentMethod.Logo = pictureSelectorLogo.PictureUID;
      // The plugin page writes its own settings into the same PluginSettings object it was filled
      // from.
      if (propertyPagePlugin != null)
        propertyPagePlugin.ReadFromControls(paymentMethod.PluginSettings);
    }
    /// <summary>
    /// Checks run in a fixed order. The first failure switches to the tab holding the bad field,
    /// shows a resource message, focuses the field where it can and returns false.
    /// </summary>
    private bool Validate()
    {
      if (textBoxCaption.Text == "")
      {
        tabControl.SelectedItem = tabItemCommon;
        MessageBox.Show((string)Resources["missingCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxCaption.Focus();
        textBoxCaption.SelectAll();
        return false;
      }
      // At least one of the physical, virtual and service rules must be something other than No.
      if (((NGPaymentMethod.PositionRules)comboBoxPhysicalPositions.SelectedValue == NGPaymentMethod.PositionRules.No) && ((NGPaymentMethod.PositionRules)comboBoxVirtualPositions.SelectedValue == NGPaymentMethod.PositionRules.No) && ((NGPaymentMethod.PositionRules)comboBoxServicePositions.SelectedValue == NGPaymentMethod.PositionRules.No))
      {
        tabControl.SelectedItem = tabItemCommon;
        MessageBox.Show((string)Resources["noOrderType"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        comboBoxPhysicalPositions.Focus();
        return false;
      }
      // Null means the field is empty or unreadable; negative amounts are rejected too, and zero
      // is allowed.
      if ((textBoxPrice.Value == null) || (textBoxPrice.Value < 0))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidPrice"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxPrice.Focus();
        textBoxPrice.SelectAll();
        return false;
      }
      if ((textBoxDiscount.Value == null) || (textBoxDiscount.Value < 0))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidDiscount"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxDiscount.Focus();
        textBoxDiscount.SelectAll();
        return false;
      }
      if ((textBoxMinTotal.Value == null) || (textBoxMinTotal.Value < 0))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidMinTotal"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxMinTotal.Focus();
        textBoxMinTotal.SelectAll();
        return false;
      }
      if ((textBoxMaxTotal.Value == null) || (textBoxMaxTotal.Value < 0))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidMaxTotal"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxMaxTotal.Focus();
        textBoxMaxTotal.SelectAll();
        return false;
      }
      // The order check runs only when both totals are non-zero. For example, min 50 with max 50
      // fails, min 50 with max 0 passes, and min 0 with max 10 passes.
      if ((textBoxMaxTotal.Value != 0) && (textBoxMinTotal.Value != 0) && (textBoxMaxTotal.Value <= textBoxMinTotal.Value))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidMinMaxTotal"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxMaxTotal.Focus();
        textBoxMaxTotal.SelectAll();
        return false;
      }
      if ((textBoxFreePayment.Value == null) || (textBoxFreePayment.Value < 0))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["invalidFreePayment"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxFreePayment.Focus();
        textBoxFreePayment.SelectAll();
        return false;
      }
      // The VAT rate must lie between 0 and 100, both ends included.
      if ((comboBoxVatRate.Value == null) || (comboBoxVatRate.Value < 0) || (comboBoxVatRate.Value > 100))
      {
        tabControl.SelectedItem = tabItemPrices;
        MessageBox.Show((string)Resources["illegalVatRate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        comboBoxVatRate.Focus();
        return false;
      }
      // An empty MarkedIds string means nothing is checked; an empty list skips the check, so
      // having no countries is accepted.
      if ((listBoxCountries.Items.Count > 0) && (listBoxCountries.MarkedIds == ""))
      {
        tabControl.SelectedItem = tabItemCountries;
        MessageBox.Show((string)Resources["noCountries"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return false;
      }
      // The same rule applies to shipping methods: if any exist, at least one must stay checked.
      if ((listBoxShippingMethods.Items.Count > 0) && (listBoxShippingMethods.MarkedIds == ""))
      {
        tabControl.SelectedItem = tabItemShippingMethods;
        MessageBox.Show((string)Resources["noShippingMethods"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return false;
      }
      // The page is first asked with false; only after its tab is selected is Validate called
      // again with true.
      if ((propertyPagePlugin != null) && (!propertyPagePlugin.Validate(false)))
      {
        tabControl.SelectedItem = tabItemPlugin;
        propertyPagePlugin.Validate(true);
        return false;
      }
      return true;
    }
    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      Accept();
    }
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The controls are filled on Loaded rather than in the constructor, after the window's
      // elements exist.
      WriteToControls();
    }
    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The plugin's own help file is shown if it names one; otherwise the generic help for this
      // window is shown.
      string url = Session.PaymentController[paymentMethod.PluginName].HelpFile;
      if (url == null)
        NGUI.ShowHelpForWindow(this, true);
      else
        HTMLHelp.DisplayTOC(url);
    }
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      // Closing is cancelled while an asynchronous load or save is running, so its callbacks still
      // have an open window to update.
      if (busy)
        e.Cancel = true;
    }
  }
}
