/*
 * Declares the routed commands of the search products window as static fields, so that menus,
 * buttons and the window's command bindings in XAML all refer to one instance per command. A
 * RoutedUICommand is matched by object identity, not by its name string. A new command created
 * with the same name would therefore never reach the handlers bound to these fields. None of the
 * commands is given input gestures here.
 */
using System.Windows.Input;

namespace ZalvaRo.UI {
#pragma warning disable IDE1006
	/// <summary>
	/// All 21 commands are built the same way: the field name serves as both the display text and
	/// the command name, and this class is the owner type.
	/// </summary>
	public static class WindowSearchProductsCommands {

		/// <summary>
		/// Search and Reset come first, ahead of the per-row editing commands that follow; the
		/// order of the fields has no effect on behaviour.
		/// </summary>
		public static readonly RoutedUICommand Search = new RoutedUICommand("Search", "Search", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand Reset = new RoutedUICommand("Reset", "Reset", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand EditProfile = new RoutedUICommand("EditProfile", "EditProfile", typeof(WindowSearchProductsCommands));
		/// <summary>
		/// RevertRow and the Set… commands below are separate instances, so each needs its own
		/// CommandBinding and CanExecute logic in the window that handles it.
		/// </summary>
		public static readonly RoutedUICommand RevertRow = new RoutedUICommand("RevertRow", "RevertRow", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetActive = new RoutedUICommand("SetActive", "SetActive", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetAvailability = new RoutedUICommand("SetAvailability", "SetAvailability", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetStockMode = new RoutedUICommand("SetStockMode", "SetStockMode", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetDiscountable = new RoutedUICommand("SetDiscountable", "SetDiscountable", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetOrderOutOfStock = new RoutedUICommand("SetOrderOutOfStock", "SetOrderOutOfStock", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetVatRate = new RoutedUICommand("SetVatRate", "SetVatRate", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetPackagingUnit = new RoutedUICommand("SetPackagingUnit", "SetPackagingUnit", typeof(WindowSearchProductsCommands));
		/// <summary>
		/// Copy, CopyMulti and Paste are distinct commands from ApplicationCommands.Copy and Paste,
		/// so the standard clipboard shortcuts will not invoke them unless they are bound
		/// explicitly.
		/// </summary>
		public static readonly RoutedUICommand Copy = new RoutedUICommand("Copy", "Copy", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand CopyMulti = new RoutedUICommand("CopyMulti", "CopyMulti", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand Paste = new RoutedUICommand("Paste", "Paste", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetPicture = new RoutedUICommand("SetPicture", "SetPicture", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetName = new RoutedUICommand("SetName", "SetName", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetProductPage = new RoutedUICommand("SetProductPage", "SetProductPage", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetCountry = new RoutedUICommand("SetCountry", "SetCountry", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetPrice = new RoutedUICommand("SetPrice", "SetPrice", typeof(WindowSearchProductsCommands));
		public static readonly RoutedUICommand SetShippingMethod = new RoutedUICommand("SetShippingMethod", "SetShippingMethod", typeof(WindowSearchProductsCommands));
		/// <summary>
		/// EditKeywords is the last command in the class; a new command belongs here as another
		/// static readonly field, so that it is created once when the type initializes.
		/// </summary>
		public static readonly RoutedUICommand EditKeywords = new RoutedUICommand("EditKeywords", "EditKeywords", typeof(WindowSearchProductsCommands));
	}
#pragma warning restore IDE1006

}
