/*
 * Drives a product search dialog: the user picks a profile that decides which criteria appear as
 * search fields and which appear as editable grid columns, runs a query against the shop through
 * the session's search controller, edits the returned rows in place, and on OK sends every changed
 * row back as a patch. The criteria catalogue (AllCriterias) is built lazily from fixed product
 * fields plus the shop's advanced property definitions. ApplyProfile copies a profile's flags onto
 * those shared criterion objects and rebuilds the grid, menus and search layout. Edits are
 * collected into pendingPatches whenever the result set is about to be replaced, and RunQueue
 * sends them one at a time, each completion callback starting the next. LoadState is the single
 * switch that toggles spinner, grid, progress bar and buttons as the dialog moves between
 * searching, showing and saving.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
namespace ZalvaRo.UI
{
public partial class WindowSearchProducts : System.Windows.Window
{
/// <summary>
/// Product property names used in three roles at once: as keys into AllCriterias, as indexer keys
/// on result rows and patches, and as keys into Resources for the localized column captions.
/// Renaming one changes the server-side name as well as the caption lookup.
/// </summary>
private class NodeNames
{
public const string Caption = "caption";
public const string PackagingUnit = "packagingunit";
public const string Availability = "availability";
public const string StockMode = "stockmode";
public const string Active = "active";

public const string ActiveStart = "activestart";
public const string ActiveEnd = "activeend";

public const string ProductPageUID = "productpageuid";
public const string Picture = "picture";
public const string OrderOutOfStock = "orderoutofstock";
public const string Discountable = "discountable";
public const string Summary = "summary";
public const string Description = "description";
public const string Keywords = "keywords";
public const string Price = "price";
public const string SalePrice = "saleprice";
public const string SaleStart = "salestart";
public const string SaleEnd = "saleend";
public const string Weight = "weight";
public const string MinQuantity = "minquantity";
public const string MaxQuantity = "maxquantity";
public const string VatRate = "vatrate";
public const string Id = "id";
/// <summary>
/// Has no product domain when registered in AllCriterias, unlike the other fixed fields.
/// </summary>
public const string CaptionFolder = "caption_folder";
public const string Name = "name";
public const string BasePrice = "baseprice";
public const string BulkPrices = "bulkprices";
public const string ProhibitedCountries = "prohibitedcountries";
public const string ProhibitedShippingMethods = "prohibitedshippingmethods";
public const string BouquetItems = "bouquetitems";
/// <summary>
/// Used as the prefix of advanced property criterion names, joined to the definition id with "@".
/// </summary>
public const string AdvancedProperties = "advancedproperties";
}
/// <summary>
/// Name of the custom clipboard format holding a name-to-value dictionary; Copy and CopyMulti write
/// it, Paste and the paste CanExecute handler read it.
/// </summary>
private class ClipboardFormats
{
public const string ProductProperties = "DataFormatProductProperties";
}
/// <summary>
/// Resource keys for the built-in profiles; the localized string found under each key becomes the
/// profile caption, and that caption is also what lastProfile stores.
/// </summary>
private class Profiles
{
public const string Standard = "standard";
public const string AllFields = "allfields";
public const string Commercial = "commercial";
public const string Presentation = "presentation";
public const string AllFieldsWithAdvancedProperties = "allfieldswithadvancedproperties";
}
#region Static
/// <summary>
/// Static, so the profile chosen in one window is preselected the next time the dialog opens; it
/// holds the combo box's SelectedValue, and WriteToControls falls back to the standard profile's
/// caption when it is empty.
/// </summary>
private static string lastProfile = "";
/// <summary>
/// One settings controller per session, created on first use by SettingsContoller and then shared
/// by every window opened with that session.
/// </summary>
private static Dictionary<NGSession, NGSettingsController<WindowSearchProductsSettings>> settingsContoller = new System.Collections.Generic.Dictionary<NGSession, NGSettingsController<WindowSearchProductsSettings>>();
/// <summary>
/// These option lists are static: the first window that reads one builds it from its own Resources
/// (and, for vatRates, its session's VAT rates), and every later window reuses that same list.
/// </summary>
private static Dictionary<string, string> checkBoxOptions = null;
private static List<KeyValuePair<string, string>> checkBoxOptionsNoAll = null;
private static List<KeyValuePair<string, string>> availabilities = null;
private static List<KeyValuePair<string, string>> stockModes = null;
private static List<string> vatRates = null;
#endregion
#region Dependency Properties
/// <summary>
/// Default of 4 columns for the search criteria grid; ApplyProfile replaces it with a value derived
/// from how many search criteria the profile has.
/// </summary>
public static readonly DependencyProperty SearchGridColumnsProperty = DependencyProperty.Register("SearchGridColumns", typeof(int), typeof(WindowSearchProducts), new PropertyMetadata(4));
/// <summary>
/// Criteria shown as input fields in the search area, rebuilt by ApplyProfile from criteria whose
/// ShowInSearch flag is set.
/// </summary>
public static readonly DependencyProperty SearchCriteriasProperty = DependencyProperty.Register("SearchCriterias", typeof(List<WindowSearchProductsCriteria>), typeof(WindowSearchProducts), new PropertyMetadata(null));
/// <summary>
/// Criteria shown as grid columns; also drives the copy-selection list, CriteriaInDisplay and the
/// caption sort after a search.
/// </summary>
public static readonly DependencyProperty DisplayCriteriasProperty = DependencyProperty.Register("DisplayCriterias", typeof(List<WindowSearchProductsCriteria>), typeof(WindowSearchProducts), new PropertyMetadata(null));
#endregion
#region Private
/// <summary>
/// Folder UID the dialog opens on; WriteToControls preselects it in the folder selector.
/// </summary>
private string parentUID;
/// <summary>
/// Set by Window_Closing while loading or saving, reset by CommitChanges; RunQueue checks it before
/// sending the next patch.
/// </summary>
private bool cancelPending;
/// <summary>
/// Counts patches the server rejected with an access-denied error so RunQueue can report the total
/// once the queue is empty.
/// </summary>
private int missigPermissions;
/// <summary>
/// Rows currently bound to the grid; EnqueueProductPatches reads their pending edits before the
/// list is replaced.
/// </summary>
private List<NGShopSearchProductsResult> result;
/// <summary>
/// The patch in flight, kept so HandlePatchError can alter its values and resend it.
/// </summary>
private NGProductPatch currentPatch;
private NGObject.LoadStates loadState;
/// <summary>
/// Maps each generated grid column back to its criterion so Copy can find the property name behind
/// the current cell.
/// </summary>
private Dictionary<DataGridColumn, WindowSearchProductsCriteria> dataColumns;
/// <summary>
/// Per-window caches built from the session's shop settings on first read.
/// </summary>
private List<KeyValuePair<string, string>> allVatRates;
private List<KeyValuePair<string, string>> allCountries;
private List<KeyValuePair<string, string>> allShippingMethods;
private Dictionary<string, WindowSearchProductsCriteria> allCriterias;
/// <summary>
/// Returns null when no session is set; otherwise lazily creates and caches a controller for this
/// session in the static dictionary.
/// </summary>
private NGSettingsController<WindowSearchProductsSettings> SettingsContoller
{
get
{
if (null == Session)
{
return null;
}
if (!settingsContoller.ContainsKey(Session))
{
settingsContoller[Session] = new NGSettingsController<WindowSearchProductsSettings>(Session);
}
return settingsContoller[Session];
}
}
#endregion
#region Public
/// <summary>
/// Setting this drives the visible state of the dialog; reading it is how the close and search
/// handlers tell whether a request is running.
/// </summary>
public NGObject.LoadStates LoadState
{
get
{
return loadState;
}
set
{
loadState = value;
// NotInitialized and NotFound show a message instead of the grid, Loading shows only the spinner,
// Saving adds the progress bar and leaves Cancel enabled, Normal shows the grid. Any other state,
// such as Cancelled or Error, matches no case and leaves the controls as they were.
switch (loadState)
{
case NGObject.LoadStates.NotInitialized:
textBlockState.Text = ((string)Resources["NotInitialized"]);
textBlockState.Visibility = Visibility.Visible;
waitSpinner.Visibility = Visibility.Collapsed;
dataGrid.Visibility = Visibility.Collapsed;
progressBarSave.Visibility = Visibility.Collapsed;
buttonOK.IsEnabled = true;
buttonCancel.IsEnabled = true;
break;
case NGObject.LoadStates.Loading:
textBlockState.Visibility = Visibility.Collapsed;
waitSpinner.Visibility = Visibility.Visible;
progressBarSave.Visibility = Visibility.Collapsed;
buttonOK.IsEnabled = false;
buttonCancel.IsEnabled = false;
break;
case NGObject.LoadStates.Saving:
textBlockState.Visibility = Visibility.Collapsed;
waitSpinner.Visibility = Visibility.Visible;
progressBarSave.Visibility = Visibility.Visible;
buttonOK.IsEnabled = false;
buttonCancel.IsEnabled = true;
break;
case NGObject.LoadStates.Normal:
textBlockState.Visibility = Visibility.Collapsed;
waitSpinner.Visibility = Visibility.Collapsed;
dataGrid.Visibility = Visibility.Visible;
progressBarSave.Visibility = Visibility.Collapsed;
buttonOK.IsEnabled = true;
buttonCancel.IsEnabled = true;
break;
case NGObject.LoadStates.NotFound:
textBlockState.Text = ((string)Resources["NotFound"]);
textBlockState.Visibility = Visibility.Visible;
waitSpinner.Visibility = Visibility.Collapsed;
dataGrid.Visibility = Visibility.Collapsed;
progressBarSave.Visibility = Visibility.Collapsed;
buttonOK.IsEnabled = true;
buttonCancel.IsEnabled = true;
break;
}
// Forces WPF to re-run every CanExecute handler at once, so the search and edit commands follow
// the new state without waiting for input.
CommandManager.InvalidateRequerySuggested();
}
}
public int SearchGridColumns
{
get
{
return (int)GetValue(SearchGridColumnsProperty);
}
set
{
SetValue(SearchGridColumnsProperty, value);
}
}
public List<WindowSearchProductsCriteria> SearchCriterias
{
get
{
return (List<WindowSearchProductsCriteria>)GetValue(SearchCriteriasProperty);
}
set
{
SetValue(SearchCriteriasProperty, value);
}
}
public List<WindowSearchProductsCriteria> DisplayCriterias
{
get
{
return (List<WindowSearchProductsCriteria>)GetValue(DisplayCriteriasProperty);
}
set
{
SetValue(DisplayCriteriasProperty, value);
}
}
/// <summary>
/// Criteria shown either in the search area or in the grid; Search sends one criterion per entry,
/// and InjectDefaultValues and RemoveDefaultValues consider only these.
/// </summary>
public List<WindowSearchProductsCriteria> ActiveCriterias { get; set; }
/// <summary>
/// Built-in profiles are added by WriteToControls, user profiles later by
/// HandleLoadSettingsSuccess; the profile editor receives this same collection.
/// </summary>
public ObservableCollection<WindowSearchProductsProfile> AllProfiles { get; private set; } = new ObservableCollection<WindowSearchProductsProfile>();
/// <summary>
/// Key is the rate in the machine format from NG.FloatToString, used as the command parameter and
/// stored value; the display text is the rate with two decimals from NGUI.DoubleToStringFixedUI
/// followed by " %".
/// </summary>
public List<KeyValuePair<string, string>> AllVatRates
{
get
{
if (allVatRates == null)
{
allVatRates = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
foreach (double vatRate in Session.SettingsShopController.Settings.VatRates)
{
allVatRates.Add(new System.Collections.Generic.KeyValuePair<string, string>(NG.FloatToString(vatRate), NGUI.DoubleToStringFixedUI(vatRate, 2) + " %"));
}
}
return allVatRates;
}
}
/// <summary>
/// Countries keyed by ISO 2 code, the form stored in a product's pipe-separated prohibited
/// countries value.
/// </summary>
public List<KeyValuePair<string, string>> AllCountries
{
get
{
if (allCountries == null)
{
allCountries = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
foreach (NGCountry country in Session.SettingsShopController.Settings.Countries)
{
allCountries.Add(new System.Collections.Generic.KeyValuePair<string, string>(country.Iso2, country.Caption));
}
}
return allCountries;
}
}
/// <summary>
/// Shipping methods keyed by ObjectUID, the form stored in a product's prohibited shipping methods
/// value.
/// </summary>
public List<KeyValuePair<string, string>> AllShippingMethods
{
get
{
if (allShippingMethods == null)
{
allShippingMethods = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
foreach (NGShippingMethod shippingMethod in Session.SettingsShopController.Settings.ShippingsMethods)
{
allShippingMethods.Add(new System.Collections.Generic.KeyValuePair<string, string>(shippingMethod.ObjectUID, shippingMethod.Caption));
}
}
return allShippingMethods;
}
}
/// <summary>
/// Lazily built catalogue of every criterion the dialog knows, keyed by criterion name; the fixed
/// product fields come first, then one criterion per advanced property definition from the shop
/// settings. The criterion objects are shared: ApplyProfile writes profile flags into them and the
/// search fields bind to their Value and ValueTo.
/// </summary>
public Dictionary<string, WindowSearchProductsCriteria> AllCriterias
{
get
{
if (allCriterias == null)
{
allCriterias = new Dictionary<string, WindowSearchProductsCriteria>();
// Arguments are name, domain, cell type, property type, may show in results, may show in search
// and column width in pixels; the caption is looked up in Resources under the name.
AddCriteriaToAllCriterias(NodeNames.Caption, NodeNames.Name, WindowSearchProductsCriteria.CellTypes.TextBox, NGProperty.PropertyTypes.TypeString, true, true, 200);
AddCriteriaToAllCriterias(NodeNames.Id, "product", WindowSearchProductsCriteria.CellTypes.TextBox, NGProperty.PropertyTypes.TypeString, true, true, 100);
AddCriteriaToAllCriterias(NodeNames.Summary, NodeNames.Summary, WindowSearchProductsCriteria.CellTypes.TextBox, NGProperty.PropertyTypes.TypeText, true, true, 350);
AddCriteriaToAllCriterias(NodeNames.PackagingUnit, "product", WindowSearchProductsCriteria.CellTypes.PackagingUnit, NGProperty.PropertyTypes.TypeString, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.Picture, NodeNames.Picture, WindowSearchProductsCriteria.CellTypes.ObjectUID, NGProperty.PropertyTypes.TypeUID, true, true, 50);
// Array-valued fields such as bouquet items, base price, bulk prices, description, keywords and
// the prohibited lists are registered with search disallowed, so they can only be displayed.
AddCriteriaToAllCriterias(NodeNames.BouquetItems, "product", WindowSearchProductsCriteria.CellTypes.BouquetItems, NGProperty.PropertyTypes.TypeArray, true, false, 100);
AddCriteriaToAllCriterias(NodeNames.Name, NodeNames.Name, WindowSearchProductsCriteria.CellTypes.Filename, NGProperty.PropertyTypes.TypeString, true, true, 200);
AddCriteriaToAllCriterias(NodeNames.Price, "product", WindowSearchProductsCriteria.CellTypes.Currency, NGProperty.PropertyTypes.TypeFloat, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.SalePrice, "product", WindowSearchProductsCriteria.CellTypes.Amount, NGProperty.PropertyTypes.TypeString, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.SaleStart, "product", WindowSearchProductsCriteria.CellTypes.DateTime, NGProperty.PropertyTypes.TypeDateTime, true, true, 125);
AddCriteriaToAllCriterias(NodeNames.SaleEnd, "product", WindowSearchProductsCriteria.CellTypes.DateTime, NGProperty.PropertyTypes.TypeDateTime, true, true, 125);
AddCriteriaToAllCriterias(NodeNames.BasePrice, "product", WindowSearchProductsCriteria.CellTypes.BasePrice, NGProperty.PropertyTypes.TypeArray, true, false, 100);
AddCriteriaToAllCriterias(NodeNames.BulkPrices, "product", WindowSearchProductsCriteria.CellTypes.BulkPrices, NGProperty.PropertyTypes.TypeArray, true, false, 200);
AddCriteriaToAllCriterias(NodeNames.VatRate, "product", WindowSearchProductsCriteria.CellTypes.VatRate, NGProperty.PropertyTypes.TypeFloat, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.Weight, "product", WindowSearchProductsCriteria.CellTypes.Weight, NGProperty.PropertyTypes.TypeFloat, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.Active, "product", WindowSearchProductsCriteria.CellTypes.CheckBox, NGProperty.PropertyTypes.TypeBool , true, true, 50);
AddCriteriaToAllCriterias(NodeNames.ActiveStart, "product", WindowSearchProductsCriteria.CellTypes.DateTime, NGProperty.PropertyTypes.TypeDateTime, true, true, 125);
AddCriteriaToAllCriterias(NodeNames.ActiveEnd, "product", WindowSearchProductsCriteria.CellTypes.DateTime, NGProperty.PropertyTypes.TypeDateTime, true, true, 125);
// The two combo box criteria carry their option lists; the grid column uses them directly and
// ItemsSourceWithAll adds an "all" entry in front for the search field.
AddCriteriaToAllCriterias(NodeNames.Availability, "product", WindowSearchProductsCriteria.CellTypes.ComboBox, NGProperty.PropertyTypes.TypeString, true, true, 170, Availabilities);
AddCriteriaToAllCriterias(NodeNames.StockMode, "product", WindowSearchProductsCriteria.CellTypes.ComboBox, NGProperty.PropertyTypes.TypeString, true, true, 170, StockModes);
AddCriteriaToAllCriterias(NodeNames.OrderOutOfStock, "product", WindowSearchProductsCriteria.CellTypes.CheckBox, NGProperty.PropertyTypes.TypeBool, true, true, 50);
AddCriteriaToAllCriterias(NodeNames.MinQuantity, "product", WindowSearchProductsCriteria.CellTypes.Int, NGProperty.PropertyTypes.TypeInt, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.MaxQuantity, "product", WindowSearchProductsCriteria.CellTypes.Int, NGProperty.PropertyTypes.TypeInt, true, true, 80);
AddCriteriaToAllCriterias(NodeNames.Discountable, "product", WindowSearchProductsCriteria.CellTypes.CheckBox, NGProperty.PropertyTypes.TypeBool, true, true, 50);
AddCriteriaToAllCriterias(NodeNames.Description, "product", WindowSearchProductsCriteria.CellTypes.TextBox, NGProperty.PropertyTypes.TypeArray, true, false, 200);
AddCriteriaToAllCriterias(NodeNames.Keywords, "product", WindowSearchProductsCriteria.CellTypes.Keywords, NGProperty.PropertyTypes.TypeArray, true, false, 200);
AddCriteriaToAllCriterias(NodeNames.CaptionFolder, "", WindowSearchProductsCriteria.CellTypes.Folder, NGProperty.PropertyTypes.TypeString, true, false, 200);
AddCriteriaToAllCriterias(NodeNames.ProductPageUID, "product", WindowSearchProductsCriteria.CellTypes.ObjectUID, NGProperty.PropertyTypes.TypeUID, true, true, 50);
AddCriteriaToAllCriterias(NodeNames.ProhibitedCountries, "product", WindowSearchProductsCriteria.CellTypes.ProhibitedCountries, NGProperty.PropertyTypes.TypeArray, true, false, 100);
AddCriteriaToAllCriterias(NodeNames.ProhibitedShippingMethods, "product", WindowSearchProductsCriteria.CellTypes.ProhibitedShippingMethods, NGProperty.PropertyTypes.TypeArray, true, false, 100);
// Each advanced property becomes a display-only criterion whose cell type depends on the
// definition's concrete type.
foreach (NGAdvancedPropertyDefinitionCategory category in Session.SettingsShopController.Settings.AdvancedProperties)
{
foreach (NGAdvancedPropertyDefinition definition in category.Items)
{
AddCriteriaToAllCriterias(definition, category);
}
}
}
return allCriterias;
}
}
/// <summary>
/// Three-way filter for check box criteria: the empty key means no filter, "1" yes and "0" no,
/// matching the values Search passes through unchanged.
/// </summary>
public Dictionary<string, string> CheckBoxOptions
{
get
{
if (checkBoxOptions == null)
{
checkBoxOptions = new System.Collections.Generic.Dictionary<string, string>()
{
{"", (string)Resources["all"]},
{"1", (string)Resources["yes"]},
{"0", (string)Resources["no"]}
};
}
return checkBoxOptions;
}
}
/// <summary>
/// Same yes and no values without the "all" entry, for the menus that set a flag on rows, where "no
/// filter" has no meaning.
/// </summary>
public List<KeyValuePair<string, string>> CheckBoxOptionsNoAll
{
get
{
if (checkBoxOptionsNoAll == null)
{
checkBoxOptionsNoAll = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
{
new System.Collections.Generic.KeyValuePair<string, string>("1", (string)Resources["yes"]),
new System.Collections.Generic.KeyValuePair<string, string>("0", (string)Resources["no"])
};
}
return checkBoxOptionsNoAll;
}
}
/// <summary>
/// Keys are the stored availability values, values the localized display text from Resources.
/// </summary>
public List<KeyValuePair<string, string>> Availabilities
{
get
{
if (availabilities == null)
{
availabilities = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()
{
new System.Collections.Generic.KeyValuePair<string, string>("InStock", (string)Resources["InStock"]),
new System.Collections.Generic.KeyValuePair<string, string>("Backordered", (string)Resources["Backordered"]),
new System.Collections.Generic.KeyValuePair<string, string>("OutOfStock", (string)Resources["OutOfStock"]),
};
}
return availabilities;
}
}
/// <summary>
/// Stock mode options in the same key and display form as Availabilities.
/// </summary>
public List<KeyValuePair<string, string>> StockModes
{
get
{
if (stockModes == null)
{
stockModes = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()
{
new System.Collections.Generic.KeyValuePair<string, string>("None", (string)Resources["None"]),
new System.Collections.Generic.KeyValuePair<string, string>("Backordered", (string)Resources["Backordered"]),
new System.Collections.Generic.KeyValuePair<string, string>("OutOfStock", (string)Resources["OutOfStock"]),
};
}
return stockModes;
}
}
/// <summary>
/// Rates formatted for display only, with two decimals; AllVatRates keeps the raw key alongside.
/// </summary>
public List<string> VatRates
{
get
{
if (vatRates == null)
{
vatRates = new System.Collections.Generic.List<string>();
foreach (double vatRate in Session.SettingsShopController.Settings.VatRates)
{
vatRates.Add(NGUI.DoubleToStringFixedUI(vatRate, 2));
}
}
return vatRates;
}
}
#endregion

/// <summary>
/// Session is assigned first because building the menus reads the session's shop settings;
/// InitializeComponent must run before that too, since it creates the menu items and loads the
/// window resources the option lists read.
/// </summary>
public WindowSearchProducts(string parentUID, NGSession session)
{
this.parentUID = parentUID;
Session = session;
InitializeComponent();
folderSelector.RootUID = "w0000000000000000000000000000024";
// Each call fills a submenu with one entry per option; choosing an entry fires the given command
// with the option key, and the matching CommandBinding handler writes that key into the selected
// rows.
CreateMenu(menuItemSetAvailability, Availabilities, WindowSearchProductsCommands.SetAvailability);
CreateMenu(menuItemSetStockMode, StockModes, WindowSearchProductsCommands.SetStockMode);
CreateMenu(menuItemSetActive, CheckBoxOptionsNoAll, WindowSearchProductsCommands.SetActive);
CreateMenu(menuItemSetDiscountable, CheckBoxOptionsNoAll, WindowSearchProductsCommands.SetDiscountable);
CreateMenu(menuItemSetOrderOutOfStock, CheckBoxOptionsNoAll, WindowSearchProductsCommands.SetOrderOutOfStock);
CreateMenu(menuItemSetVatRate, AllVatRates, WindowSearchProductsCommands.SetVatRate);
CreateMenu(menuItemSetPackagingUnit, Session.SettingsShopController.Settings.PackagingUnits, WindowSearchProductsCommands.SetPackagingUnit);
CreateMenu(menuItemSetCountry, AllCountries, WindowSearchProductsCommands.SetCountry);
CreateMenu(menuItemSetShippingMethod, AllShippingMethods, WindowSearchProductsCommands.SetShippingMethod);
}
/// <summary>
/// Header shows the display text while CommandParameter carries the key, so commands receive the
/// stored value rather than the caption.
/// </summary>
private void CreateMenu(MenuItem parentMenuItem, List<KeyValuePair<string, string>> items, RoutedUICommand command)
{
foreach (KeyValuePair<string, string> item in items)
{
parentMenuItem.Items.Add(new MenuItem()
{
Header = item.Value,
Command = command,
CommandParameter = item.Key,
});
}
}
/// <summary>
/// Overload for plain string lists such as packaging units, where the shown text and the stored
/// value are the same string.
/// </summary>
private void CreateMenu(MenuItem parentMenuItem, List<string> items, RoutedUICommand command)
{
foreach (string item in items)
{
parentMenuItem.Items.Add(new MenuItem()
{
Header = item,
Command = command,
CommandParameter = item,
});
}
}
#region Session
/// <summary>
/// Dependency property so templates built in code can bind to it with this window as the source.
/// </summary>
[Category("Common Properties")]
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
public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProducts), new UIPropertyMetadata(null));
#endregion
/// <summary>
/// Opens the dialog modally and returns true only when DialogResult was set to true, which happens
/// after the save queue drains or is cancelled.
/// </summary>
public static bool Show(string parentUID, NGSession session)
{
WindowSearchProducts window = new WindowSearchProducts(parentUID, session)
{
WindowStartupLocation = WindowStartupLocation.CenterScreen,
};
return window.ShowDialog() == true;
}
public static bool Show(string parentUID, NGSession session, Window owner)
{
WindowSearchProducts window = new WindowSearchProducts(parentUID, session)
{
Owner = owner,
WindowStartupLocation = WindowStartupLocation.CenterOwner,
};
return window.ShowDialog() == true;
}
/// <summary>
/// Resolves the window that hosts the control and centers the dialog on it.
/// </summary>
public static bool Show(string parentUID, NGSession session, Control owner)
{
return Show(parentUID, session, NGUI.GetParentWindow(owner));
}
private bool Accept()
{
if (Validate())
{
ReadFromControls();
return true;
}
return false;
}
/// <summary>
/// Runs once from Window_Loaded. The built-in profiles are added before the saved selection is
/// restored, and user profiles arrive later through the asynchronous settings load.
/// </summary>
private void WriteToControls()
{
folderSelector.SelectedUID = parentUID;
AllProfiles.Add(CreateStockProfile(Profiles.Standard, new List<string>
{
NodeNames.Caption,
NodeNames.Id,
NodeNames.Summary,
NodeNames.Price,
NodeNames.VatRate,
NodeNames.Active,
NodeNames.Availability,
NodeNames.Name
}));
AllProfiles.Add(CreateStockProfile(Profiles.Commercial, new List<string>
{
NodeNames.Caption,
NodeNames.Id,
NodeNames.Price,
NodeNames.SalePrice,
NodeNames.SaleStart,
NodeNames.SaleEnd,
NodeNames.BulkPrices,
NodeNames.MinQuantity,
NodeNames.MaxQuantity,
NodeNames.VatRate,
NodeNames.BasePrice,
NodeNames.Weight,
NodeNames.Active,
NodeNames.Discountable,
NodeNames.Availability,
NodeNames.PackagingUnit
}));
AllProfiles.Add(CreateStockProfile(Profiles.Presentation, new List<string>
{
NodeNames.Caption,
NodeNames.Id,
NodeNames.Summary,
NodeNames.Picture,
NodeNames.BouquetItems,
NodeNames.ProductPageUID,
NodeNames.Description,
NodeNames.Keywords,
NodeNames.Name
}));
AllProfiles.Add(CreateStockProfileWithAllFields(Profiles.AllFields, false));
AllProfiles.Add(CreateStockProfileWithAllFields(Profiles.AllFieldsWithAdvancedProperties, true));
// lastProfile holds a profile caption, so the fallback is the localized caption of the standard
// profile rather than its key.
if (string.IsNullOrEmpty(lastProfile))
{
lastProfile = (string)Resources[Profiles.Standard];
}
// Setting the selection raises SelectionChanged, which runs ApplyProfile and builds the grid for
// that profile.
comboBoxProfile.SelectedValue = lastProfile;
// Loads the user's saved profiles asynchronously; the success callback adds them and reselects,
// which covers a remembered profile that is a user profile not yet in the list.
SettingsContoller.QueueLoad(HandleLoadSettingsSuccess, HandleLoadSettingsError);
LoadState = NGObject.LoadStates.NotInitialized;
}
private void HandleLoadSettingsError(Exception exception)
{
NGUI.HandleException(exception);
}
/// <summary>
/// Skips the update when the window is no longer loaded, so a late callback does not touch a closed
/// dialog.
/// </summary>
private void HandleLoadSettingsSuccess(WindowSearchProductsSettings result)
{
if (IsLoaded)
{
foreach (WindowSearchProductsProfile userProfile in result.Profiles)
{
AllProfiles.Add(CreateUserProfile(userProfile));
}
comboBoxProfile.SelectedValue = lastProfile;
}
}
/// <summary>
/// Copies a saved profile, keeping only criteria that still exist in AllCriterias, so a criterion
/// for a removed advanced property disappears. The Allow flags come from the current catalogue, not
/// from the saved data, while the caption and show flags come from the saved entry.
/// </summary>
private WindowSearchProductsProfile CreateUserProfile(WindowSearchProductsProfile userProfile)
{
WindowSearchProductsProfile profile = new WindowSearchProductsProfile
{
Caption = userProfile.Caption,
StockProfile = false
};
foreach (WindowSearchProductsProfileCriteria saveCriteria in userProfile.Criterias)
{
if (AllCriterias.ContainsKey(saveCriteria.Name))
{
WindowSearchProductsCriteria criteria = AllCriterias[saveCriteria.Name];
profile.Criterias.Add(new WindowSearchProductsProfileCriteria
{
Name = saveCriteria.Name,
Caption = saveCriteria.Caption,
ShowInResults = saveCriteria.ShowInResults,
ShowInSearch = saveCriteria.ShowInSearch,
AllowShowInResults = criteria.AllowShowInResults,
AllowShowInSearch = criteria.AllowShowInSearch
});
}
}
return profile;
}
/// <summary>
/// Rebuilds the whole dialog for the selected profile. Pending edits on the old rows are queued
/// first, then results, columns and criteria lists are reset and filled from the profile's entries
/// that exist in AllCriterias.
/// </summary>
private void ApplyProfile()
{
WindowSearchProductsProfile profile = comboBoxProfile.SelectedItem as WindowSearchProductsProfile;
if (profile == null)
{
return;
}
List<WindowSearchProductsCriteria> searchCriterias = new List<WindowSearchProductsCriteria>();
List<WindowSearchProductsCriteria> displayCriterias = new List<WindowSearchProductsCriteria>();
// The grid is unbound before its columns are cleared, so no old row is rendered against the new
// column set.
dataGrid.ItemsSource = null;
dataGrid.Columns.Clear();
LoadState = NGObject.LoadStates.NotInitialized;
// Must run while result still holds the old rows; the next lines replace result, and unsent edits
// would otherwise be lost.
EnqueueProductPatches();
ActiveCriterias = new System.Collections.Generic.List<WindowSearchProductsCriteria>();
result = new List<NGShopSearchProductsResult>();
UpdateItemCountLabel();
// Rebuilt alongside the columns, because Copy looks up the current cell's column in this map.
dataColumns = new System.Collections.Generic.Dictionary<System.Windows.Controls.DataGridColumn, WindowSearchProductsCriteria>();
foreach (var saveCriteria in profile.Criterias)
{
if (AllCriterias.ContainsKey(saveCriteria.Name))
{
WindowSearchProductsCriteria criteria = AllCriterias[saveCriteria.Name];
// These writes go into the shared criterion objects, so whichever profile was applied last decides
// their flags; criteria absent from this profile keep older flags but are left out of
// ActiveCriterias.
criteria.ShowInResults = saveCriteria.ShowInResults;
criteria.ShowInSearch = saveCriteria.ShowInSearch;
if (criteria.ShowInSearch)
{
searchCriterias.Add(criteria);
}
if (criteria.ShowInResults)
{
displayCriterias.Add(criteria);
// Header and width are set after creation for every cell type, overriding anything the column
// factory set.
DataGridColumn column = CreateDataGridColumn(criteria);
column.Header = criteria.Caption;
column.Width = criteria.Width;
dataGrid.Columns.Add(column);
dataColumns[column] = criteria;
}
if (criteria.ShowInResults || criteria.ShowInSearch)
{
ActiveCriterias.Add(criteria);
}
}
}
SearchCriterias = searchCriterias;
DisplayCriterias = displayCriterias;
itemsControl.ItemsSource = displayCriterias;
// Each bulk-edit menu item and toolbar button is shown only while the property it changes is a
// grid column; setting a name needs both the file name and the caption columns, since SetName
// derives one from the other.
menuItemSetActive.Visibility = CriteriaInDisplay(NodeNames.Active) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetPicture.Visibility = CriteriaInDisplay(NodeNames.Picture) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetProductPage.Visibility = CriteriaInDisplay(NodeNames.ProductPageUID) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetAvailability.Visibility = CriteriaInDisplay(NodeNames.Availability) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetStockMode.Visibility = CriteriaInDisplay(NodeNames.StockMode) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetDiscountable.Visibility = CriteriaInDisplay(NodeNames.Discountable) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetOrderOutOfStock.Visibility = CriteriaInDisplay(NodeNames.OrderOutOfStock) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetVatRate.Visibility = CriteriaInDisplay(NodeNames.VatRate) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetPackagingUnit.Visibility = CriteriaInDisplay(NodeNames.PackagingUnit) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetName.Visibility = CriteriaInDisplay(NodeNames.Name) && CriteriaInDisplay(NodeNames.Caption) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetCountry.Visibility = CriteriaInDisplay(NodeNames.ProhibitedCountries) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetShippingMethod.Visibility = CriteriaInDisplay(NodeNames.ProhibitedShippingMethods) ? Visibility.Visible : Visibility.Collapsed;
menuItemSetPrice.Visibility = CriteriaInDisplay(NodeNames.Price) ? Visibility.Visible : Visibility.Collapsed;
menuItemEditKeywords.Visibility = CriteriaInDisplay(NodeNames.Keywords) ? Visibility.Visible : Visibility.Collapsed;
buttonSetPicture.Visibility = CriteriaInDisplay(NodeNames.Picture) ? Visibility.Visible : Visibility.Collapsed;
buttonSetProductPage.Visibility = CriteriaInDisplay(NodeNames.ProductPageUID) ? Visibility.Visible : Visibility.Collapsed;
buttonSetPrice.Visibility = CriteriaInDisplay(NodeNames.Price) ? Visibility.Visible : Visibility.Collapsed;
// Walks the context menu up to its first separator and shows that separator only when at least one
// visible menu item precedes it; the loop stops at that separator, so later separators are
// untouched.
Visibility separatorVisibility = Visibility.Collapsed;
foreach (Control menuControl in contextMenuResult.Items)
{
MenuItem menuItem = menuControl as MenuItem;
Separator separator = menuControl as Separator;
if (menuItem != null)
{
if (menuItem.Visibility == Visibility.Visible)
{
separatorVisibility = Visibility.Visible;
}
}
if (separator != null)
{
separator.Visibility = separatorVisibility;
break;
}
}
// Chooses a layout for the search fields: one criterion gives 1 column, exactly 3 or 6 give 3,
// other counts up to 8 give 2, and more than 8 give 4. For example 5 criteria give 2 columns, 9
// give 4.
if (SearchCriterias.Count == 1)
{
SearchGridColumns = 1;
}
else
{
if (SearchCriterias.Count == 3 || SearchCriterias.Count == 6)
{
SearchGridColumns = 3;
}
else
{
if (SearchCriterias.Count <= 8)
{
SearchGridColumns = 2;
}
else
{
SearchGridColumns = 4;
}
}
}
// Deferred to idle priority so the search field controls generated for the new criteria exist
// before the first text box in the criteria grid is looked up and focused.
Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() =>
{
TextBox firstEditableControl = NGUI.GetChild<TextBox>(gridCriteria);
if (firstEditableControl != null)
{
firstEditableControl.Focus();
}
}));
}
/// <summary>
/// True when a displayed criterion has this name; reads DisplayCriterias, so it reflects the most
/// recently applied profile.
/// </summary>
private bool CriteriaInDisplay(string name)
{
WindowSearchProductsCriteria criteria = DisplayCriterias.FirstOrDefault(c => c.Name == name);
return criteria != null;
}
/// <summary>
/// Builds a built-in profile that displays and searches every criterion as far as each allows;
/// advanced property criteria are included only when the flag is set.
/// </summary>
private WindowSearchProductsProfile CreateStockProfileWithAllFields(string profileName, bool includeAdvancedProperties)
{
WindowSearchProductsProfile profile = new WindowSearchProductsProfile
{
Caption = (string)Resources[profileName],
StockProfile = true
};
foreach (WindowSearchProductsCriteria criteria in AllCriterias.Values)
{
if (criteria.AdvancedPropertyDefinition == null || includeAdvancedProperties)
{
profile.Criterias.Add(new WindowSearchProductsProfileCriteria
{
Name = criteria.Name,
Caption = criteria.Caption,
ShowInResults = criteria.AllowShowInResults,
ShowInSearch = criteria.AllowShowInSearch,
AllowShowInResults = criteria.AllowShowInResults,
AllowShowInSearch = criteria.AllowShowInSearch
});
}
}
return profile;
}
/// <summary>
/// Builds a built-in profile from a list of criterion names, skipping any name the catalogue does
/// not contain; each included criterion is shown wherever it is allowed to be.
/// </summary>
private WindowSearchProductsProfile CreateStockProfile(string profileName, List<string> criteriaNames)
{
WindowSearchProductsProfile profile = new WindowSearchProductsProfile
{
Caption = (string)Resources[profileName],
StockProfile = true
};
foreach (string criteriaName in criteriaNames)
{
if (AllCriterias.ContainsKey(criteriaName))
{
WindowSearchProductsCriteria criteria = AllCriterias[criteriaName];
profile.Criterias.Add(new WindowSearchProductsProfileCriteria
{
Name = criteria.Name,
Caption = criteria.Caption,
ShowInResults = criteria.AllowShowInResults,
ShowInSearch = criteria.AllowShowInSearch,
AllowShowInResults = criteria.AllowShowInResults,
AllowShowInSearch = criteria.AllowShowInSearch
});
}
}
return profile;
}
/// <summary>
/// Picks a column factory by cell type; TextBox, PackagingUnit and any other type without a case
/// get a plain text column.
/// </summary>
private DataGridColumn CreateDataGridColumn(WindowSearchProductsCriteria criteria)
{
switch (criteria.CellType)
{
case WindowSearchProductsCriteria.CellTypes.Currency:
return CreateDataGridColumnCurrency(criteria);
case WindowSearchProductsCriteria.CellTypes.Weight:
return CreateDataGridColumnWeight(criteria);
case WindowSearchProductsCriteria.CellTypes.Int:
return CreateDataGridColumnInt(criteria);
case WindowSearchProductsCriteria.CellTypes.VatRate:
return CreateDataGridColumnVatRate(criteria);
case WindowSearchProductsCriteria.CellTypes.Amount:
return CreateDataGridColumnAmount(criteria);
case WindowSearchProductsCriteria.CellTypes.DateTime:
return CreateDataGridColumnDateTime(criteria);
case WindowSearchProductsCriteria.CellTypes.Filename:
return CreateDataGridColumnFilename(criteria);
case WindowSearchProductsCriteria.CellTypes.ObjectUID:
return CreateDataGridColumnObjectUID(criteria);
case WindowSearchProductsCriteria.CellTypes.BasePrice:
return CreateDataGridColumnBasePrice();
case WindowSearchProductsCriteria.CellTypes.ProhibitedCountries:
return CreateDataGridColumnProhibitedItems();
case WindowSearchProductsCriteria.CellTypes.BouquetItems:
return CreateDataGridColumnBouquetItems();
case WindowSearchProductsCriteria.CellTypes.ProhibitedShippingMethods:
return CreateDataGridColumnShippingMethods();
case WindowSearchProductsCriteria.CellTypes.BulkPrices:
return CreateDataGridColumnBulkPrices();
case WindowSearchProductsCriteria.CellTypes.Keywords:
return CreateDataGridColumnKeywords(criteria);
case WindowSearchProductsCriteria.CellTypes.CheckBox:
return CreateDataGridColumnCheckBox(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyBool:
return CreateDataGridColumnAdvancedPropertyBool(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyInt:
return CreateDataGridColumnAdvancedPropertyInt(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyFloat:
return CreateDataGridColumnAdvancedPropertyFloat(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertySelect:
return CreateDataGridColumnAdvancedPropertySelect(criteria);
case WindowSearchProductsCriteria.CellTypes.Folder:
return CreateDataGridColumnFolder();
case WindowSearchProductsCriteria.CellTypes.ComboBox:
return CreateDataGridColumnComboBox(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyPicture:
return CreateDataGridColumnAdvancedPropertyPicture(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyPage:
return CreateDataGridColumnAdvancedPropertyPage(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyTopic:
return CreateDataGridColumnAdvancedPropertyTopic(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyDownload:
return CreateDataGridColumnAdvancedPropertyDownload(criteria);
case WindowSearchProductsCriteria.CellTypes.AdvancedPropertyColor:
return CreateDataGridColumnAdvancedPropertyColor(criteria);
}
return CreateDataGridColumnText(criteria);
}
/// <summary>
/// Every column binds through the row indexer with the criterion name, so the price column binds to
/// "[price]"; the converter formats the raw string for the cell and converts edits back.
/// </summary>
private DataGridColumn CreateDataGridColumnCurrency(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterCurrencyCell"], },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnWeight(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterWeightCell"], },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnKeywords(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterKeywords"], },
ElementStyle = ((Style)Resources["textBlock"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnInt(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterIntCell"], },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
/// <summary>
/// ApplyProfile sets the header and width again after this returns.
/// </summary>
private DataGridColumn CreateDataGridColumnVatRate(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Header = criteria.Caption,
Width = criteria.Width,
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterCurrencyCell"], },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnAmount(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterAmount"], },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnDateTime(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterDateTime"], },
ElementStyle = ((Style)Resources["textBlock"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnFilename(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterFilenameDisplay"], },
ElementStyle = ((Style)Resources["textBlock"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
/// <summary>
/// The template is found by concatenating the criterion name, so the picture column uses
/// "TemplateDisplayUIDpicture" and the product page column "TemplateDisplayUIDproductpageuid"; a
/// new ObjectUID criterion needs a matching resource.
/// </summary>
private DataGridColumn CreateDataGridColumnObjectUID(WindowSearchProductsCriteria criteria)
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayUID" + criteria.Name]
};
return column;
}
/// <summary>
/// These array-valued columns have fixed display templates in the window resources and take nothing
/// from the criterion.
/// </summary>
private DataGridColumn CreateDataGridColumnBasePrice()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayBasePrice"]
};
return column;
}
private DataGridColumn CreateDataGridColumnProhibitedItems()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayProhibitedCountries"]
};
return column;
}
private DataGridColumn CreateDataGridColumnBouquetItems()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayBouquetItems"]
};
return column;
}
private DataGridColumn CreateDataGridColumnShippingMethods()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayProhibitedShippingMethods"]
};
return column;
}
private DataGridColumn CreateDataGridColumnBulkPrices()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayBulkPrices"]
};
return column;
}
/// <summary>
/// Two-way with PropertyChanged, so ticking the box writes into the row at once without leaving the
/// cell.
/// </summary>
private DataGridColumn CreateDataGridColumnCheckBox(WindowSearchProductsCriteria criteria)
{
return new DataGridCheckBoxColumn
{
Binding = new Binding("[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterCheckBox"], Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged},
ElementStyle = ((Style)Resources["checkBox"]),
EditingElementStyle = ((Style)Resources["checkBox"])
};
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyBool(WindowSearchProductsCriteria criteria)
{
return new DataGridCheckBoxColumn
{
Binding = new Binding("[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterAdvancedPropertyBool"], UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay },
ElementStyle = ((Style)Resources["checkBox"]),
EditingElementStyle = ((Style)Resources["checkBox"])
};
}
/// <summary>
/// The advanced property definition goes in as the converter parameter, so the converter receives
/// the definition along with the cell value.
/// </summary>
private DataGridColumn CreateDataGridColumnAdvancedPropertyInt(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterAdvancedPropertyInt"], ConverterParameter=criteria.AdvancedPropertyDefinition, Mode = BindingMode.TwoWay },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyFloat(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding( "[" + criteria.Name + "]") { Converter = (IValueConverter)Resources["valueConverterAdvancedPropertyFloat"], ConverterParameter=criteria.AdvancedPropertyDefinition, Mode = BindingMode.TwoWay },
ElementStyle = ((Style)Resources["textBlockAlignRight"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
private DataGridColumn CreateDataGridColumnText(WindowSearchProductsCriteria criteria)
{
return new DataGridTextColumn
{
Binding = new Binding("[" + criteria.Name + "]"),
ElementStyle = ((Style)Resources["textBlock"]),
EditingElementStyle = ((Style)Resources["textBox"])
};
}
/// <summary>
/// The cast holds because only select definitions are given this cell type in
/// AddCriteriaToAllCriterias; the bound value is the selected entry itself.
/// </summary>
private DataGridColumn CreateDataGridColumnAdvancedPropertySelect(WindowSearchProductsCriteria criteria)
{
return new DataGridComboBoxColumn
{
ItemsSource = ((NGAdvancedPropertyDefinitionSelect)criteria.AdvancedPropertyDefinition).Values,
SelectedValueBinding = new Binding("[" + criteria.Name + "]"),
EditingElementStyle = ((Style)Resources["comboBoxEdit"]),
ElementStyle = ((Style)Resources["comboBox"])
};
}
private DataGridColumn CreateDataGridColumnFolder()
{
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = (DataTemplate)Resources["TemplateDisplayFolder"]
};
return column;
}
/// <summary>
/// Options are key and display pairs: the cell shows the Value and stores the Key in the row.
/// </summary>
private DataGridColumn CreateDataGridColumnComboBox(WindowSearchProductsCriteria criteria)
{
return new DataGridComboBoxColumn
{
ItemsSource = criteria.ItemsSource,
SelectedValueBinding = new Binding("[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
DisplayMemberPath = "Value",
SelectedValuePath = "Key",
EditingElementStyle = ((Style)Resources["comboBoxEdit"]),
ElementStyle = ((Style)Resources["comboBox"])
};
}
/// <summary>
/// Builds the cell template in code because the hosted control needs two bindings: Session from
/// this window, and the page UID two-way through the row indexer. The topic, download, color and
/// picture factories below follow the same pattern with their own control and property.
/// </summary>
private DataGridColumn CreateDataGridColumnAdvancedPropertyPage(WindowSearchProductsCriteria criteria)
{
DataTemplate template = new DataTemplate();
template.DataType = typeof(NGShopSearchProductsResult);
FrameworkElementFactory pageElement = new FrameworkElementFactory(typeof(WindowSearchProductsPage));
pageElement.SetBinding(WindowSearchProductsPage.SessionProperty, new Binding() { Path = new PropertyPath("Session"), Source = this });
pageElement.SetBinding(WindowSearchProductsPage.PageUIDProperty, new Binding( "[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
template.VisualTree = pageElement;
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = template
};
return column;
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyTopic(WindowSearchProductsCriteria criteria)
{
DataTemplate template = new DataTemplate();
template.DataType = typeof(NGShopSearchProductsResult);
FrameworkElementFactory pageElement = new FrameworkElementFactory(typeof(WindowSearchProductsTopic));
pageElement.SetBinding(WindowSearchProductsTopic.SessionProperty, new Binding() { Path = new PropertyPath("Session"), Source = this });
pageElement.SetBinding(WindowSearchProductsTopic.TopicUIDProperty, new Binding("[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
template.VisualTree = pageElement;
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = template
};
return column;
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyDownload(WindowSearchProductsCriteria criteria)
{
DataTemplate template = new DataTemplate();
template.DataType = typeof(NGShopSearchProductsResult);
FrameworkElementFactory pageElement = new FrameworkElementFactory(typeof(WindowSearchProductsDownload));
pageElement.SetBinding(WindowSearchProductsDownload.SessionProperty, new Binding() { Path = new PropertyPath("Session"), Source = this });
pageElement.SetBinding(WindowSearchProductsDownload.DownloadUIDProperty, new Binding("[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
template.VisualTree = pageElement;
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = template
};
return column;
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyColor(WindowSearchProductsCriteria criteria)
{
DataTemplate template = new DataTemplate();
template.DataType = typeof(NGShopSearchProductsResult);
FrameworkElementFactory pageElement = new FrameworkElementFactory(typeof(WindowSearchProductsColor));
pageElement.SetBinding(WindowSearchProductsColor.SessionProperty, new Binding() { Path = new PropertyPath("Session"), Source = this });
pageElement.SetBinding(WindowSearchProductsColor.SelectedColorProperty, new Binding("[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
template.VisualTree = pageElement;
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = template
};
return column;
}
private DataGridColumn CreateDataGridColumnAdvancedPropertyPicture(WindowSearchProductsCriteria criteria)
{
DataTemplate template = new DataTemplate();
template.DataType = typeof(NGShopSearchProductsResult);
FrameworkElementFactory pageElement = new FrameworkElementFactory(typeof(WindowSearchProductsPicture));
pageElement.SetBinding(WindowSearchProductsPicture.SessionProperty, new Binding() { Path = new PropertyPath("Session"), Source = this });
pageElement.SetBinding(WindowSearchProductsPicture.PictureUIDProperty, new Binding( "[" + criteria.Name + "]") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
template.VisualTree = pageElement;
DataGridTemplateColumn column = new DataGridTemplateColumn
{
CellTemplate = template
};
return column;
}
private void ReadFromControls()
{
}
private bool Validate()
{
return true;
}
/// <summary>
/// Returns false only when no row has changes, in which case buttonOK_Click closes with
/// DialogResult false. Any other path returns true and the dialog stays open until the queue
/// finishes or the user declines.
/// </summary>
private bool CommitChanges()
{
EnqueueProductPatches();
if (pendingPatches.Count == 0)
{
return false;
}
// A single changed row is saved without asking; for several, the count is formatted into the
// confirmation text.
if (pendingPatches.Count > 1)
{
if (MessageBox.Show(string.Format((string)Resources["ConfirmChanges"], pendingPatches.Count), Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
{
// Declining leaves the dialog open with no save started.
return true;
}
}
// The progress bar counts patches, so its maximum is the queue length at start.
LoadState = NGObject.LoadStates.Saving;
progressBarSave.Maximum = pendingPatches.Count;
progressBarSave.Value = 0;
cancelPending = false;
missigPermissions = 0;
RunQueue();
return true;
}
private Queue<NGProductPatch> pendingPatches = new System.Collections.Generic.Queue<NGProductPatch>();
/// <summary>
/// Sends one patch and returns; the success or access-denied callback calls this again, so patches
/// go out strictly one after another.
/// </summary>
private void RunQueue()
{
// Checked before dequeuing, so a close request takes effect after the request in flight completes.
// LoadState is changed before DialogResult because setting DialogResult closes the window, and
// Window_Closing would veto the close while the state is still Saving.
if (cancelPending)
{
LoadState = NGObject.LoadStates.Cancelled;
DialogResult = true;
return;
}
// The queue is empty: report rejected patches, then close with success; as above, LoadState leaves
// Saving first so the close is not vetoed.
if (pendingPatches.Count == 0)
{
LoadState = NGObject.LoadStates.Normal;
if (missigPermissions > 0)
{
MessageBox.Show(string.Format((string)Resources[missigPermissions == 1 ? "missingPermissionsOne" : "missingPermissions"], missigPermissions), Title, MessageBoxButton.OK, MessageBoxImage.Error);
}
DialogResult = true;
return;
}
currentPatch = pendingPatches.Dequeue();
// Counts patches already dequeued; with 5 queued, the first dequeue leaves 4 and shows 1 of 5.
progressBarSave.Value = progressBarSave.Maximum - pendingPatches.Count;
Session.SearchProductsController.QueuePatchProduct(currentPatch, HandlePatchSuccess, HandlePatchError);
}
/// <summary>
/// Turns every changed row of the current result into a patch; rows whose GetPatch returns null are
/// skipped. Called before anything replaces or clears result so no edit is dropped.
/// </summary>
private void EnqueueProductPatches()
{
if (result != null)
{
foreach (NGShopSearchProductsResult item in result)
{
ValidateProduct(item);
NGProductPatch product = item.GetPatch();
if (product != null)
{
RemoveDefaultValues(product);
pendingPatches.Enqueue(product);
}
}
}
}
/// <summary>
/// Runs on each row before its patch is taken, so cleared dates end up in the patch.
/// </summary>
private void ValidateProduct(NGShopSearchProductsResult product)
{
ValidateDateRange(product, NodeNames.SaleStart, NodeNames.SaleEnd);
ValidateDateRange(product, NodeNames.ActiveStart, NodeNames.ActiveEnd);
}
/// <summary>
/// When both dates are set, parse to something other than DateTime.MinValue, and the start is later
/// than the end, both are cleared to an empty string; an unparsable or missing date leaves the pair
/// unchanged.
/// </summary>
private void ValidateDateRange(NGShopSearchProductsResult product, string nodeStartDate, string nodeEndDate)
{
if (product.IsDefined(nodeStartDate) && product.IsDefined(nodeEndDate))
{
DateTime from = NG.StringToDateTime(product[nodeStartDate]);
DateTime to = NG.StringToDateTime(product[nodeEndDate]);
if (from != DateTime.MinValue && to != DateTime.MinValue)
{
if (from > to)
{
product[nodeStartDate] = "";
product[nodeEndDate] = "";
}
}
}
}
/// <summary>
/// Sets to null any patched property whose value still equals its criterion's default. Paired with
/// InjectDefaultValues: a default shown in the grid but never edited is not written back.
/// </summary>
private void RemoveDefaultValues(NGProductPatch product)
{
foreach (WindowSearchProductsCriteria criteria in ActiveCriterias)
{
if (criteria.DefaultValue != null)
{
foreach (var property in product.Properties)
{
if (property.Name == criteria.Name)
{
if (property.Value == criteria.DefaultValue)
{
property.Value = null;
}
}
}
}
}
}
private void HandlePatchSuccess(string result)
{
RunQueue();
}
/// <summary>
/// Handles three cases: duplicate values get the server's alternatives and the same patch is
/// resent, access-denied is counted and the queue moves on, and any other error stops saving and
/// closes the dialog with DialogResult false.
/// </summary>
private void HandlePatchError(Exception exception)
{
if (exception is NGRestDuplicateValueException)
{
NGRestDuplicateValueException rdex = (NGRestDuplicateValueException)exception;
bool changeProperty = false;
// Only collisions naming a property in the current patch are replaced; if none match, the
// duplicate error is treated like any other error below.
foreach (var collision in rdex.Collisions)
{
var property = currentPatch.Properties.FirstOrDefault(p => p.Name == collision.PropertyName);
if (property != null)
{
property.Value = collision.PropertyValueAlternative;
changeProperty = true;
}
}
if (changeProperty)
{
// retry with changed values
Session.SearchProductsController.QueuePatchProduct(currentPatch, HandlePatchSuccess, HandlePatchError);
return;
}
}
// Access-denied rows are skipped rather than stopping the queue; the total is reported when the
// queue empties.
if (exception is NGRestAccessDeniedException)
{
missigPermissions++;
RunQueue();
return;
}
LoadState = NGObject.LoadStates.Error;
NGUI.HandleException(exception);
DialogResult = false;
}
/// <summary>
/// Sends one criterion per active criterion. Output asks the server to return the property for
/// display, and filters are attached only for criteria shown in the search area, so display-only
/// columns are fetched without filtering.
/// </summary>
private void Search()
{
LoadState = NGObject.LoadStates.Loading;
List<NGShopSearchProductsCriteria> searchCriterias = new List<NGShopSearchProductsCriteria>();
foreach (WindowSearchProductsCriteria criteria in ActiveCriterias)
{
NGShopSearchProductsCriteria searchCriteria = new NGShopSearchProductsCriteria
{
Domain = criteria.Domain,
PropertyType = criteria.PropertyType,
Name = criteria.Name,
Output = criteria.ShowInResults
};
// An empty Value or ValueTo means no filter for that side.
if (criteria.ShowInSearch)
{
switch (criteria.CellType)
{
case WindowSearchProductsCriteria.CellTypes.TextBox:
case WindowSearchProductsCriteria.CellTypes.Filename:
// String fields match by prefix. For example, "sho" is sent as "sho%" with Like. Text fields match
// anywhere with FullText, without the wildcard.
if (criteria.Value != "")
{
if (criteria.PropertyType == NGProperty.PropertyTypes.TypeString)
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = criteria.Value + "%",
Comparison = NGPropertyCriteria.CompareOperators.Like
});
}
}
if (criteria.Value != "")
{
if (criteria.PropertyType == NGProperty.PropertyTypes.TypeText)
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = criteria.Value,
Comparison = NGPropertyCriteria.CompareOperators.FullText
});
}
}
break;
case WindowSearchProductsCriteria.CellTypes.ObjectUID:
// Treats the field as a three-way choice: "1" keeps products whose UID is not empty, "0" keeps
// those whose UID is empty, and anything else, such as the empty "all" option, adds no filter.
if (criteria.Value == "1")
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = "",
Comparison = NGPropertyCriteria.CompareOperators.IsNot
});
}
if (criteria.Value == "0")
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = "",
Comparison = NGPropertyCriteria.CompareOperators.Is
});
}
break;
// Exact-match fields send the chosen key unchanged, for example "1" for a ticked check box or
// "InStock" for availability.
case WindowSearchProductsCriteria.CellTypes.VatRate:
case WindowSearchProductsCriteria.CellTypes.CheckBox:
case WindowSearchProductsCriteria.CellTypes.ComboBox:
case WindowSearchProductsCriteria.CellTypes.Amount:
case WindowSearchProductsCriteria.CellTypes.PackagingUnit:
if (criteria.Value != "")
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = criteria.Value,
Comparison = NGPropertyCriteria.CompareOperators.Is
});
}
break;
// Range fields send Value as a lower and ValueTo as an upper bound, both inclusive; a price range
// of 10 to 20 gives two filters, and filling only one side gives one.
case WindowSearchProductsCriteria.CellTypes.Currency:
case WindowSearchProductsCriteria.CellTypes.Weight:
case WindowSearchProductsCriteria.CellTypes.Int:
if (criteria.Value != "")
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = criteria.Value,
Comparison = NGPropertyCriteria.CompareOperators.GreaterOrEqual
});
}
if (criteria.ValueTo != "")
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = criteria.ValueTo,
Comparison = NGPropertyCriteria.CompareOperators.SmallerOrEqual
});
}
break;
// Dates are parsed in the current culture and converted with NG.DateTimeToString; text that does
// not parse is dropped without a message, so the search then runs without that bound.
case WindowSearchProductsCriteria.CellTypes.DateTime:
{
if (criteria.Value != "")
{
DateTime from;
if (DateTime.TryParse(criteria.Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out from))
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = NG.DateTimeToString(from, true),
Comparison = NGPropertyCriteria.CompareOperators.GreaterOrEqual
});
}
}
if (criteria.ValueTo != "")
{
DateTime to;
if (DateTime.TryParse(criteria.ValueTo, CultureInfo.CurrentCulture, DateTimeStyles.None, out to))
{
searchCriteria.Filters.Add(new NGShopSearchProductsCriteriaFilter
{
Value = NG.DateTimeToString(to, true),
Comparison = NGPropertyCriteria.CompareOperators.SmallerOrEqual
});
}
}
break;
}
}
}
searchCriterias.Add(searchCriteria);
}
// Limits the query to the selected folder, with its subfolders when the box is ticked; the result
// arrives in HandleSearchSuccess or HandleSearchError.
Session.SearchProductsController.QueueSearchProducts(searchCriterias, folderSelector.SelectedUID, checkBoxSubFolders.IsChecked.Value, HandleSearchSuccess, HandleSearchError);
}
/// <summary>
/// Returns to the start state so the user can search again after the error is shown.
/// </summary>
private void HandleSearchError(Exception exception)
{
LoadState = NGObject.LoadStates.NotInitialized;
NGUI.HandleException(exception);
}
/// <summary>
/// Fills in defaults, sorts by caption when the caption is displayed, queues edits on the previous
/// rows, then binds the new rows and picks NotFound or Normal from the count.
/// </summary>
private void HandleSearchSuccess(List<NGShopSearchProductsResult> result)
{
InjectDefaultValues(result);
// Compares lowercased captions, so "apple" sorts before "Banana".
if (DisplayCriterias.Contains(AllCriterias[NodeNames.Caption]))
{
result.Sort(delegate(NGShopSearchProductsResult x, NGShopSearchProductsResult y)
{
return x[NodeNames.Caption].ToLower().CompareTo(y[NodeNames.Caption].ToLower());
});
}
// Runs before this.result is replaced so pending edits on the previous rows are queued rather than
// lost.
EnqueueProductPatches();
this.result = result;
dataGrid.ItemsSource = result;
if (result.Count == 0)
{
LoadState = NGObject.LoadStates.NotFound;
}
else
{
LoadState = NGObject.LoadStates.Normal;
}
UpdateItemCountLabel();
}
/// <summary>
/// Only more than one row gets the count in the text; zero and one both show the plain label.
/// </summary>
private void UpdateItemCountLabel()
{
if (result.Count > 1)
{
labelResult.Content = string.Format((string)Resources["resultwithquantity"], NGUI.IntToStringUI(result.Count));
}
else
{
labelResult.Content = (string)Resources["result"];
}
}
/// <summary>
/// Rows that lack an active criterion's property get its default value, so advanced property cells
/// show the definition's default instead of nothing.
/// </summary>
private void InjectDefaultValues(List<NGShopSearchProductsResult> results)
{
foreach (WindowSearchProductsCriteria criteria in ActiveCriterias)
{
if (criteria.DefaultValue != null)
{
foreach (var result in results)
{
if (!result.IsDefined(criteria.Name))
{
result[criteria.Name] = criteria.DefaultValue;
}
}
}
}
}
/// <summary>
/// Registers or replaces a criterion under its name; ItemsSourceWithAll wraps the same list with an
/// "all" entry in front.
/// </summary>
private void AddCriteriaToAllCriterias(string name, string domain, WindowSearchProductsCriteria.CellTypes cellType, NGProperty.PropertyTypes propertyType, bool showInResults, bool showInSearch, int width, List<KeyValuePair<string, string>> itemsSource)
{
allCriterias[name] = new WindowSearchProductsCriteria
{
Caption = (string)Resources[name],
Name = name,
Domain = domain,
CellType = cellType,
PropertyType = propertyType,
AllowShowInResults = showInResults,
AllowShowInSearch = showInSearch,
Width = width,
ItemsSource = itemsSource,
ItemsSourceWithAll = PrependAll(itemsSource),
};
}
/// <summary>
/// Builds one display-only criterion per advanced property, named like "advancedproperties@42" for
/// definition id 42 and captioned "definition (category)". Each type test below assigns cell type,
/// default and width to the same criterion object and stores it under that name; a definition
/// matching none of the types is never added.
/// </summary>
private void AddCriteriaToAllCriterias(NGAdvancedPropertyDefinition definition, NGAdvancedPropertyDefinitionCategory category)
{
string name = NodeNames.AdvancedProperties + "@" + definition.Id;
WindowSearchProductsCriteria criteria = new WindowSearchProductsCriteria
{
Caption = string.Format("{0} ({1})", definition.Caption, category.Caption),
Name = name,
Domain = "product",
PropertyType = NGProperty.PropertyTypes.TypeArray,
AllowShowInResults = true,
AllowShowInSearch = false,
AdvancedPropertyDefinition = definition
};
NGAdvancedPropertyDefinitionString definitionString = definition as NGAdvancedPropertyDefinitionString;
if (definitionString != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.TextBox;
criteria.DefaultValue = definitionString.DefaultValue;
criteria.Width = 200;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionBool definitionBool = definition as NGAdvancedPropertyDefinitionBool;
if (definitionBool != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyBool;
// Bool, int and float defaults are turned into the same string forms the rows carry, so
// RemoveDefaultValues can compare them with patched values.
criteria.DefaultValue = NG.BoolToString(definitionBool.DefaultValue);
criteria.Width = 50;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionInt definitionInt = definition as NGAdvancedPropertyDefinitionInt;
if (definitionInt != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyInt;
criteria.DefaultValue = NG.IntToString(definitionInt.DefaultValue);
criteria.Width = 80;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionFloat definitionFloat = definition as NGAdvancedPropertyDefinitionFloat;
if (definitionFloat != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyFloat;
criteria.DefaultValue = NG.FloatToString(definitionFloat.DefaultValue);
criteria.Width = 80;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionSelect definitionSelect = definition as NGAdvancedPropertyDefinitionSelect;
if (definitionSelect != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertySelect;
criteria.DefaultValue = definitionSelect.DefaultValue;
criteria.Width = 200;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionPicture definitionPicture = definition as NGAdvancedPropertyDefinitionPicture;
if (definitionPicture != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyPicture;
criteria.DefaultValue = definitionPicture.DefaultValue;
criteria.Width = 50;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionPage definitionPage = definition as NGAdvancedPropertyDefinitionPage;
if (definitionPage != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyPage;
criteria.DefaultValue = definitionPage.DefaultValue;
criteria.Width = 50;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionTopic definitionTopic = definition as NGAdvancedPropertyDefinitionTopic;
if (definitionTopic != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyTopic;
criteria.DefaultValue = definitionTopic.DefaultValue;
criteria.Width = 50;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionDownload definitionDownload = definition as NGAdvancedPropertyDefinitionDownload;
if (definitionDownload != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyDownload;
criteria.DefaultValue = definitionDownload.DefaultValue;
criteria.Width = 50;
allCriterias[name] = criteria;
}
NGAdvancedPropertyDefinitionColor definitionColor = definition as NGAdvancedPropertyDefinitionColor;
if (definitionColor != null)
{
criteria.CellType = WindowSearchProductsCriteria.CellTypes.AdvancedPropertyColor;
// The color default is converted to a web color string before it is stored.
criteria.DefaultValue = NGColor.ConvertRGBToWebColor(definitionColor.DefaultValue);
criteria.Width = 100;
allCriterias[name] = criteria;
}
}
/// <summary>
/// An iterator, so the "all" entry and the wrapped list are produced only when the result is
/// enumerated, and again on each enumeration.
/// </summary>
private IEnumerable<KeyValuePair<string, string>> PrependAll(List<KeyValuePair<string, string>> itemsSource)
{
yield return new KeyValuePair<string, string>("", (string)Resources["all"]);
foreach (var item in itemsSource)
{
yield return item;
}
}
/// <summary>
/// Shorthand for criteria without an option list.
/// </summary>
private void AddCriteriaToAllCriterias(string name, string domain, WindowSearchProductsCriteria.CellTypes cellType, NGProperty.PropertyTypes propertyType, bool showInResults, bool showInSearch, int width)
{
AddCriteriaToAllCriterias(name, domain, cellType, propertyType, showInResults, showInSearch, width, null);
}
/// <summary>
/// Clears every search field and empties the result; pending edits on the old rows are queued
/// first, and the grid is hidden by the NotInitialized state.
/// </summary>
private void Reset()
{
foreach (WindowSearchProductsCriteria criteria in SearchCriterias)
{
criteria.Value = "";
criteria.ValueTo = "";
}
EnqueueProductPatches();
LoadState = NGObject.LoadStates.NotInitialized;
result = new List<NGShopSearchProductsResult>();
UpdateItemCountLabel();
}
/// <summary>
/// Calls Revert on each selected row only; unselected rows keep their edits.
/// </summary>
private void Revert()
{
foreach (NGShopSearchProductsResult result in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
result.Revert();
}
}
/// <summary>
/// Writes the same value into every selected row, then calls ForceUpdate on that row; the bulk-edit
/// menus all end here.
/// </summary>
private void SetProperty(string name, string value)
{
foreach (NGShopSearchProductsResult r in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
r[name] = value;
r.ForceUpdate();
}
}
/// <summary>
/// Only rows with an empty file name and a non-empty caption change; their name becomes the caption
/// passed through NG.SafeFilename with ".html" appended. Rows that already have a name keep it.
/// </summary>
private void SetName()
{
foreach (NGShopSearchProductsResult r in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
if (r[NodeNames.Name] == "" && r[NodeNames.Caption] != "")
{
r[NodeNames.Name] = NG.SafeFilename(r[NodeNames.Caption], false) + ".html";
r.ForceUpdate();
}
}
}
/// <summary>
/// Applies both clipboard formats when present. Product properties are written only into properties
/// each selected row already defines, so pasting a column the row lacks does nothing; a picture UID
/// goes into rows that define a picture.
/// </summary>
private void Paste()
{
DataObject dataObject = Clipboard.GetDataObject() as DataObject;
if (dataObject != null)
{
if (dataObject.GetDataPresent(ClipboardFormats.ProductProperties))
{
Dictionary<string, string> productProperties = dataObject.GetData(ClipboardFormats.ProductProperties) as Dictionary<string, string>;
foreach (var result in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
foreach (var productProperty in productProperties)
{
if (result.IsDefined(productProperty.Key))
{
result[productProperty.Key] = productProperty.Value;
}
}
result.ForceUpdate();
}
}
if (dataObject.GetDataPresent("NGPicture"))
{
string pictureUID = dataObject.GetData("NGPicture") as string;
foreach (var result in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
if (result.IsDefined(NodeNames.Picture))
{
result[NodeNames.Picture] = pictureUID;
result.ForceUpdate();
}
}
}
}
}
/// <summary>
/// Copies the single value under the current cell. The row edit is committed first, so a value
/// still being typed is the one copied.
/// </summary>
private void Copy()
{
dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
Clipboard.Clear();
DataObject dataObject = new DataObject();
// Maps the current column back to its criterion to get the property name stored on the clipboard.
WindowSearchProductsCriteria criteria = dataColumns[dataGrid.CurrentCell.Column];
NGShopSearchProductsResult currentItem = dataGrid.CurrentItem as NGShopSearchProductsResult;
Dictionary<string, string> productProperties = new System.Collections.Generic.Dictionary<string, string>();
productProperties[criteria.Name] = currentItem[criteria.Name];
dataObject.SetData(ClipboardFormats.ProductProperties, productProperties);
Clipboard.SetDataObject(dataObject);
}
/// <summary>
/// Copies every displayed property whose Copy box is ticked from the current or selected row, in
/// the same clipboard format Paste reads.
/// </summary>
private void CopyMulti()
{
dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
Clipboard.Clear();
DataObject dataObject = new DataObject();
Dictionary<string, string> productProperties = new System.Collections.Generic.Dictionary<string, string>();
foreach (WindowSearchProductsCriteria criteria in DisplayCriterias)
{
if (criteria.Copy)
{
productProperties[criteria.Name] = SelectedItem[criteria.Name];
}
}
dataObject.SetData(ClipboardFormats.ProductProperties, productProperties);
Clipboard.SetDataObject(dataObject);
}
/// <summary>
/// The picker is seeded with the current row's picture; a null return leaves all rows unchanged,
/// any other return is written into every selected row.
/// </summary>
private void SetPicture()
{
if (SelectedItem != null)
{
string pictureUID = SelectedItem[NodeNames.Picture];
pictureUID = WindowSelectPicture.SelectPictureUIDOrNone(Session, pictureUID, this);
if (pictureUID != null)
{
foreach (NGShopSearchProductsResult r in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
r[NodeNames.Picture] = pictureUID;
r.ForceUpdate();
}
}
}
}
/// <summary>
/// Toggles one entry in a pipe-separated list across all selected rows, deciding the direction from
/// the current row. If the current row lists the entry, it is removed everywhere; otherwise it is
/// added where missing. With the current row at "DE|AT" and entry "AT", a selected row "AT|CH"
/// becomes "CH" and a row "CH" stays "CH".
/// </summary>
private void SetProhibitedItem(string item, string criteriaName)
{
string oldItem = null;
string[] items = new string[0];
if (SelectedItem != null)
{
oldItem = SelectedItem[criteriaName];
}
if (oldItem != null && oldItem != "")
{
items = oldItem.Split('|');
}
bool remove = items.Contains(item);
foreach (NGShopSearchProductsResult r in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
var l = r[criteriaName] == "" ? new System.Collections.Generic.List<string>() : r[criteriaName].Split('|').ToList();
if (remove)
{
if (l.Contains(item))
{
l.Remove(item);
}
}
else
{
if (!l.Contains(item))
{
l.Add(item);
}
}
r[criteriaName] = string.Join("|", l);
r.ForceUpdate();
}
}
/// <summary>
/// Same pattern as SetPicture: seed from the current row, apply to all selected rows unless the
/// picker returns null.
/// </summary>
private void SetProductPage()
{
if (SelectedItem != null)
{
string pageUID = SelectedItem[NodeNames.ProductPageUID];
pageUID = WindowSelectPage.SelectPageOrNone(Session, pageUID, this);
if (pageUID != null)
{
foreach (NGShopSearchProductsResult r in NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid))
{
r[NodeNames.ProductPageUID] = pageUID;
r.ForceUpdate();
}
}
}
}
/// <summary>
/// A null result means nothing to apply. An empty string falls back to the standard profile's
/// caption. Selecting a different value triggers ApplyProfile through SelectionChanged; an
/// unchanged value raises no event, so ApplyProfile is called directly to pick up the edited
/// criteria.
/// </summary>
private void EditProfile()
{
string result = WindowSearchProductsEditProfile.Show(AllProfiles, AllCriterias, (string)comboBoxProfile.SelectedValue, SettingsContoller, this);
if (result != null)
{
if (result == "")
{
result = (string)Resources[Profiles.Standard];
}
if (result != (string)comboBoxProfile.SelectedValue)
{
comboBoxProfile.SelectedValue = result;
}
else
{
ApplyProfile();
}
}
}
/// <summary>
/// Ticks the submenu entry whose command parameter equals the current row's value, so the menu
/// shows that row's setting; with no row, every entry is unticked.
/// </summary>
private void SetCheckMark(MenuItem parentMenuItem, string criteriaName)
{
string selectedValue = null;
if (SelectedItem != null)
{
selectedValue = SelectedItem[criteriaName];
}
foreach (MenuItem menuItem in parentMenuItem.Items)
{
menuItem.IsChecked = ((string)menuItem.CommandParameter) == selectedValue;
}
}
/// <summary>
/// Prefers the grid's current item, the row with the focused cell, and falls back to the selected
/// item.
/// </summary>
private NGShopSearchProductsResult SelectedItem
{
get
{
if (dataGrid.CurrentItem != null)
{
return dataGrid.CurrentItem as NGShopSearchProductsResult;
}
else
{
if (dataGrid.SelectedItem != null)
{
return dataGrid.SelectedItem as NGShopSearchProductsResult;
}
else
{
return null;
}
}
}
}
private void SetPrice()
{
WindowSearchProductsSetPrice.Show(NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid), Session, this);
}
private void EditKeywords()
{
WindowSearchProductsEditKeywords.Show(NGUI.GetSelectedItems<NGShopSearchProductsResult>(dataGrid), this);
}
/// <summary>
/// The copy button's dropdown is closed after copying.
/// </summary>
private void CommandBindingCopyMulti_Executed(object sender, ExecutedRoutedEventArgs e)
{
CopyMulti();
buttonCopy.IsOpen = false;
}
private void buttonCancel_Click(object sender, RoutedEventArgs e)
{
}
/// <summary>
/// No changes means closing with DialogResult false; otherwise CommitChanges has either started
/// saving or been declined, and the dialog stays open.
/// </summary>
private void buttonOK_Click(object sender, RoutedEventArgs e)
{
if (!CommitChanges())
{
DialogResult = false;
}
}
private void Window_Loaded(object sender, RoutedEventArgs e)
{
WriteToControls();
}
/// <summary>
/// Moving focus to the search button and back makes the focused text box lose focus, which pushes a
/// value still being typed into its criterion before Search reads it. The catch covers the case
/// where nothing in the window has focus.
/// </summary>
private void CommandBindingSearch_Executed(object sender, ExecutedRoutedEventArgs e)
{
try
{
IInputElement focusedElement = FocusManager.GetFocusedElement(this);
buttonSearch.Focus();
focusedElement.Focus();
}
catch (Exception)
{
}
Search();
}
private void CommandBindingReset_Executed(object sender, ExecutedRoutedEventArgs e)
{
Reset();
}
/// <summary>
/// Searching is blocked while a search or save is running; the LoadState setter requeries this.
/// </summary>
private void CommandBindingSearch_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = LoadState != NGObject.LoadStates.Loading && LoadState != NGObject.LoadStates.Saving;
}
/// <summary>
/// The row-level commands below share this rule: enabled only while at least one grid row is
/// selected.
/// </summary>
private void CommandBindingRevertRow_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingRevertRow_Executed(object sender, ExecutedRoutedEventArgs e)
{
Revert();
}
private void ImageButtonSelectAll_Click(object sender, RoutedEventArgs e)
{
foreach (WindowSearchProductsCriteria criteria in DisplayCriterias)
{
criteria.Copy = true;
}
}
private void ImageButtonSelectNone_Click(object sender, RoutedEventArgs e)
{
foreach (WindowSearchProductsCriteria criteria in DisplayCriterias)
{
criteria.Copy = false;
}
}
private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
{
Paste();
}
/// <summary>
/// CanExecute stays false unless the clipboard holds one of the two formats Paste understands.
/// </summary>
private void CommandBindingPaste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
DataObject dataObject = Clipboard.GetDataObject() as DataObject;
if (dataObject != null)
{
if (dataObject.GetDataPresent(ClipboardFormats.ProductProperties))
{
e.CanExecute = true;
}
if (dataObject.GetDataPresent("NGPicture"))
{
e.CanExecute = true;
}
}
}
private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
{
Copy();
}
/// <summary>
/// Copy needs a focused cell, because it copies the value under that cell's column.
/// </summary>
private void CommandBindingCopy_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.CurrentCell.Column != null;
}
private void CommandBindingCopyMulti_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
// Multi-copy needs a current or selected row and at least one shown column with Copy ticked.
foreach (WindowSearchProductsCriteria criteria in DisplayCriterias)
{
if (criteria.Copy && SelectedItem != null)
{
e.CanExecute = true;
}
}
}
private void CommandBindingSetPicture_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetPicture();
}
private void CommandBindingSetPicture_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetProductPage_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProductPage();
}
private void CommandBindingSetProductPage_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
/// <summary>
/// Every profile change rebuilds the grid, so any visible result is cleared.
/// </summary>
private void ComboBoxProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
ApplyProfile();
}
private void CommandBindingEditProfile_Executed(object sender, ExecutedRoutedEventArgs e)
{
EditProfile();
}
private void CommandBindingSetDiscountable_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.Discountable, (string)e.Parameter);
}
private void CommandBindingSetDiscountable_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetOrderOutOfStock_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.OrderOutOfStock, (string)e.Parameter);
}
private void CommandBindingSetOrderOutOfStock_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetActive_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.Active, (string)e.Parameter);
}
private void CommandBindingSetActive_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetAvailability_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetStockMode_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetAvailability_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.Availability, (string)e.Parameter);
}
private void CommandBindingSetStockMode_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.StockMode, (string)e.Parameter);
}
/// <summary>
/// Refreshes every submenu's ticks from the current row just before the context menu opens.
/// </summary>
private void DataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
{
SetCheckMark(menuItemSetActive, NodeNames.Active);
SetCheckMark(menuItemSetAvailability, NodeNames.Availability);
SetCheckMark(menuItemSetStockMode, NodeNames.StockMode);
SetCheckMark(menuItemSetDiscountable, NodeNames.Discountable);
SetCheckMark(menuItemSetOrderOutOfStock, NodeNames.OrderOutOfStock);
SetCheckMark(menuItemSetVatRate, NodeNames.VatRate);
SetCheckMark(menuItemSetPackagingUnit, NodeNames.PackagingUnit);
SetProhibited(menuItemSetCountry, NodeNames.ProhibitedCountries);
SetProhibited(menuItemSetShippingMethod, NodeNames.ProhibitedShippingMethods);
}
/// <summary>
/// Inverted ticks: an entry is ticked when the current row does not list it, so a ticked country or
/// shipping method is one that is allowed. Choosing a ticked entry therefore prohibits it through
/// SetProhibitedItem.
/// </summary>
private void SetProhibited(MenuItem parentMenuItem, string criteriaName)
{
string readValue = null;
string[] items = new string[0];
if (SelectedItem != null)
{
readValue = SelectedItem[criteriaName];
}
if (readValue != null && readValue != "")
{
items = readValue.Split('|');
}
foreach (MenuItem menuItem in parentMenuItem.Items)
{
menuItem.IsChecked = !items.Contains((string)menuItem.CommandParameter);
}
}
private void CommandBindingSetVatRate_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetVatRate_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.VatRate, (string)e.Parameter);
}
private void CommandBindingSetPackagingUnit_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProperty(NodeNames.PackagingUnit, (string)e.Parameter);
}
private void CommandBindingSetPackagingUnit_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetName_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetName();
}
private void CommandBindingSetName_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
/// <summary>
/// The menu parameter is the country's ISO 2 code taken from AllCountries.
/// </summary>
private void CommandBindingSetCountry_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProhibitedItem((string)e.Parameter, NodeNames.ProhibitedCountries);
}
private void CommandBindingSetCountry_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetShippingMethod_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetProhibitedItem((string)e.Parameter, NodeNames.ProhibitedShippingMethods);
}
private void CommandBindingSetShippingMethod_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetPrice_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingSetPrice_Executed(object sender, ExecutedRoutedEventArgs e)
{
SetPrice();
}
/// <summary>
/// A close during a search or save is vetoed and turned into a cancel request; during saving
/// RunQueue sees it after the current patch and then closes the window itself.
/// </summary>
private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
{
if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving)
{
cancelPending = true;
e.Cancel = true;
}
}
/// <summary>
/// Remembers the selected profile in the static field so the next dialog opens with it.
/// </summary>
private void Window_Closed(object sender, EventArgs e)
{
lastProfile = comboBoxProfile.SelectedValue as string;
}
private void CommandBindingEditKeywords_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
{
e.Handled = true;
e.CanExecute = dataGrid.SelectedItems.Count > 0;
}
private void CommandBindingEditKeywords_Executed(object sender, ExecutedRoutedEventArgs e)
{
EditKeywords();
}
/// <summary>
/// Opens the help page for this window.
/// </summary>
private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
{
NGUI.ShowHelpForWindow(this, true);
}
}
}
