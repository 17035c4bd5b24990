/*
 * A control that shows one product, identified by SelectedUID. Changing Session or SelectedUID
 * calls Load, which queues an asynchronous load through the session's product controller. Load
 * moves LoadState, whose setter shows one of five elements and makes routed commands re-check
 * whether they can run. A product can be chosen in a selection window, dropped as a link drag,
 * cleared, or opened for editing when Modify is granted. ProductSelectorSmallCommands declares
 * three routed UI commands: Select, Delete and Edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction Logic for ProductSelectorSmall.xaml
	/// </summary>
	public partial class ProductSelectorSmall : UserControl
	{
		/// <summary>
		/// Assigning a session runs Load, so a UID set before the session still loads once the
		/// session arrives.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
			"Session",
			typeof(NGSession),
			typeof(ProductSelectorSmall),
			new UIPropertyMetadata(null, (s, e) =>
			{ ((ProductSelectorSmall)s).Load(); }));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The empty-string default means no selection to Load. Every change of value reloads the
		/// product.
		/// </summary>
		public static readonly DependencyProperty SelectedUIDProperty = DependencyProperty.Register(
			"SelectedUID",
			typeof(string),
			typeof(ProductSelectorSmall),
			new UIPropertyMetadata("", (s, e) =>
			{ ((ProductSelectorSmall)s).Load(); }));

		[System.ComponentModel.Category("Common Properties")]
		public string SelectedUID
		{
			get { return (string)GetValue(SelectedUIDProperty); }
			set { SetValue(SelectedUIDProperty, value); }
		}

		/// <summary>
		/// Only passed to the selection window along with the current UID.
		/// </summary>
		public static readonly DependencyProperty ProductPageUIDProperty = DependencyProperty.Register(
			"ProductPageUID",
			typeof(string),
			typeof(ProductSelectorSmall),
			new UIPropertyMetadata(""));

		[System.ComponentModel.Category("Common Properties")]
		public string ProductPageUID
		{
			get { return (string)GetValue(ProductPageUIDProperty); }
			set { SetValue(ProductPageUIDProperty, value); }
		}

		/// <summary>
		/// The constructor replaces this default with the "notSelected" resource.
		/// </summary>
		public static readonly DependencyProperty CaptionNoneSelectedProperty = DependencyProperty.Register(
			"CaptionNoneSelected",
			typeof(string),
			typeof(ProductSelectorSmall),
			new UIPropertyMetadata(""));

		[System.ComponentModel.Category("Common Properties")]
		public string CaptionNoneSelected
		{
			get { return (string)GetValue(CaptionNoneSelectedProperty); }
			set { SetValue(CaptionNoneSelectedProperty, value); }
		}

		/// <summary>
		/// Set to the loaded item when a load succeeds, and set to null when a load starts or the
		/// selection is cleared.
		/// </summary>
		public static readonly DependencyProperty SelectedProductProperty = DependencyProperty.Register(
			"SelectedProduct",
			typeof(NGProduct),
			typeof(ProductSelectorSmall),
			new UIPropertyMetadata(null));

		public NGProduct SelectedProduct
		{
			get { return (NGProduct)GetValue(SelectedProductProperty); }
			set { SetValue(SelectedProductProperty, value); }
		}

		/// <summary>
		/// Always change this through LoadState so that the visible elements follow the state.
		/// </summary>
		NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
		NGObject.LoadStates LoadState
		{
			get { return loadState; }
			set
			{
				loadState = value;
				// In each listed state exactly one of the five elements is visible. Any other
				// value leaves visibility as it was.
				switch(loadState)
				{
					case NGObject.LoadStates.NotInitialized:
						gridProduct.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Visible;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;

					case NGObject.LoadStates.Normal:
						gridProduct.Visibility = Visibility.Visible;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;

					case NGObject.LoadStates.Loading:
						gridProduct.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Visible;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;

					case NGObject.LoadStates.NotFound:
						gridProduct.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Visible;
						labelError.Visibility = Visibility.Hidden;
						break;

					case NGObject.LoadStates.Error:
						gridProduct.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Visible;
						break;
				}
				// The CanExecute handlers read SelectedUID and SelectedProduct, which change
				// together with the state, so commands must be queried again.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		void HandleError(Exception loadException)
		{
			// A product that is missing or in the trash shows the not-found label. Any other
			// exception shows the error label.
			if (loadException is NGRestNotFoundException || loadException is NGRestInTrashException)
				LoadState = NGObject.LoadStates.NotFound;
			else
				LoadState = NGObject.LoadStates.Error;
		}

		public ProductSelectorSmall()
		{
			InitializeComponent();
			// This must come after InitializeComponent, because the setter touches named elements
			// created from the XAML.
			LoadState = NGObject.LoadStates.NotInitialized;
			// Resources from the XAML are available only after InitializeComponent has run.
			CaptionNoneSelected = (string)Resources["notSelected"];
		}

		void Load()
		{
			// A missing session or an empty UID shows the not-initialized text and starts no load.
			if (Session != null && SelectedUID != "")
			{
				// Clearing the product first means Edit cannot act on the previous product while
				// the new one loads.
				SelectedProduct = null;
				LoadState = NGObject.LoadStates.Loading;

				// A load whose UID is no longer the selection when it completes is ignored, so it
				// cannot bring back an old product.
				string uid = SelectedUID;
				Session.ProductController.QueueLoadAncestorsAndItem(uid,
					(r) =>
					{
						if (uid != SelectedUID) return;
						SelectedProduct = r.Item;
						LoadState = NGObject.LoadStates.Normal;
					},
					(x) => { if (uid == SelectedUID) HandleError(x); });
			}
			else
				LoadState = NGObject.LoadStates.NotInitialized;
		}

		public bool SelectProduct()
		{
			string oldSelectedUID = SelectedUID;
			// A null result leaves the selection as it is. A new UID reloads the product through
			// the property callback.
			string currentSelectedUID = WindowSelectProduct.SelectProduct(Session, oldSelectedUID, ProductPageUID, this);
			if (currentSelectedUID != null)
				SelectedUID = currentSelectedUID;
			// Returns true whenever a UID came back. Assigning the same UID again causes no
			// reload, because the callback fires only on a changed value.
			return currentSelectedUID != null;
		}

		void DeleteProduct()
		{
			// Setting the UID to "" runs Load, which switches to NotInitialized before the product
			// is cleared.
			SelectedUID = "";
			SelectedProduct = null;
		}

		void EditProduct()
		{
			if (SelectedProduct != null)
			{
				// Without Modify permission the editor is not opened, and access-denied handling
				// runs instead.
				if (SelectedProduct.Permissions[NGObject.GrantAction.Modify])
					WindowEditProduct.EditProduct(SelectedProduct, Session, this);
				else
					NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
			}
		}

		void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectProduct();
		}

		void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteProduct();
		}

		void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (SelectedUID != "");
		}

		void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditProduct();
		}

		void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Edit needs both a UID and a finished load. During Loading the product is null, so
			// Edit is disabled.
			e.CanExecute = (SelectedUID != "" && SelectedProduct != null);
		}

		void Grid_DragOver(object sender, DragEventArgs e)
		{
			// The drag is marked handled with no effect by default. Only a link to an object of
			// class NGProduct offers Link.
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			if (e.Data.GetData(typeof(DragDataLink)) is DragDataLink dragData &&
				dragData.LinkedObject.ObjectClass == "NGProduct")
			{
				e.Effects = DragDropEffects.Link;
			}
		}

		void Grid_Drop(object sender, DragEventArgs e)
		{
			if (e.Data.GetData(typeof(DragDataLink)) is DragDataLink dragData &&
				dragData.LinkedObject.ObjectClass == "NGProduct")
			{
				// Setting the UID starts a load through the SelectedUID callback.
				SelectedUID = dragData.LinkedObject.ObjectUID;
			}
		}

		public void EditOrSelectProduct()
		{
			// Unlike the other checks, this one also treats a null UID as no selection.
			if (string.IsNullOrEmpty(SelectedUID))
				SelectProduct();
			else
				EditProduct();
		}
	}

	public static class ProductSelectorSmallCommands
	{
		public static readonly RoutedUICommand Select = new RoutedUICommand(
			"Select",
			"Select",
			typeof(ProductSelectorSmallCommands));

		public static readonly RoutedUICommand Delete = new RoutedUICommand(
			"Delete",
			"Delete",
			typeof(ProductSelectorSmallCommands));

		public static readonly RoutedUICommand Edit = new RoutedUICommand(
			"Edit",
			"Edit",
			typeof(ProductSelectorSmallCommands));
	}
}
