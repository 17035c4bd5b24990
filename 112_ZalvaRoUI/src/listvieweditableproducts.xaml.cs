/*
 * A WPF user control that lists the products of one folder and lets the user add, edit, delete,
 * move, copy, duplicate and restock them, and open or create product pages. Setting both Session
 * and ParentFolder runs Load, which looks up the folder's product list and assigns Products. That
 * assignment unhooks the old list, follows the new list's load state and points ViewSource at its
 * items. Keys, toolbar buttons and context-menu items all lead into the same few private actions,
 * which open the shared edit, trash and move windows. Drag and drop sends selected products out as
 * trash, move and link data, and accepts restore or move data when every object in it is a
 * product.
 */
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI {
	/// <summary>
	/// Interaction logic for ListViewEditableProducts.xaml
	/// </summary>
	public partial class ListViewEditableProducts: UserControl, ITrashableMulti, IMovableMulti {
		#region Dependency properties

		/// <summary>
		/// Property for RoutedEvent GotoProductPage.
		/// </summary>
		public static readonly RoutedEvent GotoProductPageRoutedEvent = EventManager.RegisterRoutedEvent("GotoProductPage", RoutingStrategy.Bubble, typeof(GotoProductPageRoutedEventHandler), typeof(ListViewEditableProducts));

		/// <summary>
		/// Event arguments for routed events regarding NGUIDs.
		/// </summary>
		public delegate void GotoProductPageRoutedEventHandler(object sender, NGUIDEventArgs e);

		/// <summary>
		/// Occurs when a product page should be opened.
		/// </summary>
		public event GotoProductPageRoutedEventHandler GotoProductPage {
			add { AddHandler(GotoProductPageRoutedEvent, value); }
			remove { RemoveHandler(GotoProductPageRoutedEvent, value); }
		}

		/// <summary>
		/// Property for RoutedEvent ProductPageCreating.
		/// </summary>
		public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent("ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(ListViewEditableProducts));

		/// <summary>
		/// Event arguments for routed events regarding NGUIDs.
		/// </summary>
		public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);

		/// <summary>
		/// Occurs when a product page is created.
		/// </summary>
		public event ProductPageCreatingEventHandler ProductPageCreating {
			add { AddHandler(ProductPageCreatingEvent, value); }
			remove { RemoveHandler(ProductPageCreatingEvent, value); }
		}

		/// <summary>
		/// Property for Dependency Property IsEditable.
		/// </summary>
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the shown data are editable or not.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool IsEditable {
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property ShowGotoProductPage.
		/// </summary>
		public static readonly DependencyProperty ShowGotoProductPageProperty = DependencyProperty.Register("ShowGotoProductPage", typeof(bool), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the "go to product page" context menu item is visible or not.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowGotoProductPage {
			get { return (bool)GetValue(ShowGotoProductPageProperty); }
			set { SetValue(ShowGotoProductPageProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property Session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => {
				((ListViewEditableProducts)s).Load();
			}));

		/// <summary>
		/// Gets or sets the NGSession.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property ParentFolder.
		/// </summary>
		public static readonly DependencyProperty ParentFolderProperty = DependencyProperty.Register("ParentFolder", typeof(NGFolder), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => {
				((ListViewEditableProducts)s).Load();
			}));

		/// <summary>
		/// Gets or sets the storage folder.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public NGFolder ParentFolder {
			get { return (NGFolder)GetValue(ParentFolderProperty); }
			set { SetValue(ParentFolderProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property Products.
		/// </summary>
		public static readonly DependencyProperty ProductsProperty = DependencyProperty.Register("Products", typeof(NGItemList<NGProduct>), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => {
				((ListViewEditableProducts)s).OnFilesChanged((NGItemList<NGProduct>)e.NewValue, (NGItemList<NGProduct>)e.OldValue);
			}));

		/// <summary>
		/// Gets or sets the products to show.
		/// </summary>
		public NGItemList<NGProduct> Products {
			get { return (NGItemList<NGProduct>)GetValue(ProductsProperty); }
			set { SetValue(ProductsProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property ProductPageUID.
		/// </summary>
		public static readonly DependencyProperty ProductPageUIDProperty = DependencyProperty.Register("ProductPageUID", typeof(string), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(""));

		/// <summary>
		/// Gets or sets the UID of the NGProductPageProductList attached to the product page.
		/// </summary>
		public string ProductPageUID {
			get { return (string)GetValue(ProductPageUIDProperty); }
			set { SetValue(ProductPageUIDProperty, value); }
		}

		/// <summary>
		/// Property for Dependency Property ViewSource.
		/// </summary>
		public static readonly DependencyProperty ViewSourceProperty = DependencyProperty.Register("ViewSource", typeof(CollectionViewSource), typeof(ListViewEditableProducts),
			new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the CollectionViewSource.
		/// </summary>
		public CollectionViewSource ViewSource {
			get { return (CollectionViewSource)GetValue(ViewSourceProperty); }
			set { SetValue(ViewSourceProperty, value); }
		}

		#endregion Dependency properties

		/// <summary>
		/// Gets or sets the load state of the object.
		/// </summary>
		public NGObject.LoadStates LoadState {
			// The state lives in the load-state chrome, not in a field of this control.
			get { return loadStateChrome.LoadState; }
			set {
				// The chrome shows the state. The switch below enables the delete and properties
				// buttons and the list's context menu only in Normal, and disables them while the
				// list is not initialized, loading or failed.
				loadStateChrome.LoadState = value;
				switch(value) {
				case NGObject.LoadStates.Normal:
					loadStateChrome.LoadState = NGObject.LoadStates.Normal;
					buttonDelete.IsEnabled = true;
					buttonProperties.IsEnabled = true;
					ContextMenuService.SetIsEnabled(innerListBox, true);
					break;
				case NGObject.LoadStates.NotInitialized:
				case NGObject.LoadStates.Loading:
				case NGObject.LoadStates.Error:
					buttonDelete.IsEnabled = false;
					buttonProperties.IsEnabled = false;
					ContextMenuService.SetIsEnabled(innerListBox, false);
					break;
				}
			}
		}

		/// <summary>
		/// Creates a new instance of the ListViewEditableProducts user control.
		/// </summary>
		public ListViewEditableProducts() {
			// ViewSource is created before InitializeComponent, so it is non-null when the markup
			// loads and OnFilesChanged can always set its Source.
			ViewSource = new CollectionViewSource();
			InitializeComponent();
		}

		#region Private methods

		/// <summary>
		/// Unhooks the old list first so a replaced list no longer drives this control's load
		/// state. When the new list is null the view is cleared and its commands are turned off.
		/// </summary>
		private void OnFilesChanged(NGItemList<NGProduct> newFiles, NGItemList<NGProduct> oldFiles) {
			if(oldFiles != null) {
				oldFiles.PropertyChanged -= OnLoadStateChanged;
			}
			if(newFiles != null) {
				// State and exception are copied before subscribing, so the control starts in step
				// with a list that has already loaded or failed.
				LoadState = newFiles.LoadState;
				loadStateChrome.LoadExpection = newFiles.LoadException;
				newFiles.PropertyChanged += OnLoadStateChanged;
				ViewSource.Source = newFiles.Items;
			} else {
				ViewSource.Source = null;
				// A null list leaves an empty view and the NotInitialized state, which turns off
				// delete, properties and the context menu.
				LoadState = NGObject.LoadStates.NotInitialized;
			}
		}

		/// <summary>
		/// Runs on any property change of the watched list and rereads state and exception from the
		/// current Products rather than from the sender.
		/// </summary>
		private void OnLoadStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			LoadState = Products.LoadState;
			loadStateChrome.LoadExpection = Products.LoadException;
		}

		private void Load() {
			if(Session != null && ParentFolder != null) {
				// The product controller is indexed by the folder's ObjectUID; Refresh and
				// AddProduct use the same key.
				Products = Session.ProductController[ParentFolder.ObjectUID];
			} else {
				Products = null;
			}
		}

		/// <summary>
		/// Deletes the selected products.
		/// </summary>
		/// <param name="trashOnly">true to move the objects to the trash.</param>
		private void DeleteSelectedProducts(bool trashOnly) {
			// The selection is copied into a list first; an empty selection only beeps and nothing
			// is deleted.
			List<NGObjectNamed> selectedObjects = new List<NGObjectNamed>();
			foreach(NGProduct file in innerListBox.SelectedItems) {
				selectedObjects.Add(file);
			}
			if(selectedObjects.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			DeleteProducts(selectedObjects, trashOnly);
		}

		private void DeleteProducts(List<NGObjectNamed> files, bool trashOnly) {
			// trashOnly chooses the Trash mode over the Delete mode, and the "products" resource
			// string is passed along to the trash window.
			WindowTrash.Delete(Session, files, trashOnly ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete, false, (string)FindResource("products"));
		}

		private void Refresh() {
			// Needs Session and ParentFolder to be set, since both are dereferenced to reload this
			// folder's list.
			Session.ProductController.Refresh(ParentFolder.ObjectUID);
		}

		/// <summary>
		/// Moves or copies the selected items.
		/// </summary>
		/// <param name="copy">true to copy instad of moving.</param>
		private void MoveSelectedItems(bool copy) {
			List<NGObjectNamed> selectedObjects = new List<NGObjectNamed>();
			foreach(NGObjectNamed file in innerListBox.SelectedItems) {
				selectedObjects.Add(file);
			}
			if(selectedObjects.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			// No destination folder is passed here, while copy decides between copying and moving.
			WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000024", selectedObjects, null, copy, this);
		}

		private void EditProduct() {
			// Works on SelectedItem, the first selected product, and does nothing when no product
			// is selected. Without Modify permission, access-denied handling runs instead of the
			// editor.
			NGProduct product = innerListBox.SelectedItem as NGProduct;
			if(product != null) {
				if(product.Permissions[NGObject.GrantAction.Modify]) {
					WindowEditProduct.EditProduct(product, Session, this);
				} else {
					NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
				}
			}
		}

		private void EditStock() {
			// One selected product opens the single-product stock window. Several open the
			// multi-product window only if every one has Modify permission; the first product
			// without it stops the whole action. With no selection nothing happens.
			if(innerListBox.SelectedItems.Count == 1) {
				NGProduct product = innerListBox.SelectedItem as NGProduct;
				if(product != null) {
					if(product.Permissions[NGObject.GrantAction.Modify]) {
						WindowEditStock.Show(product, Session, this);
					} else {
						NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
					}
				}
			} else if(innerListBox.SelectedItems.Count > 1) {
				List<NGProduct> products = NGUI.GetSelectedItems<NGProduct>(innerListBox);
				foreach(NGProduct product in products) {
					if(!product.Permissions[NGObject.GrantAction.Modify]) {
						NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
						return;
					}
				}
				WindowEditStocks.Show(products, Session, this);
			}
		}

		#endregion Private methods

		#region Eventhandler methods

		private void popupMenuMove_Click(object sender, RoutedEventArgs e) {
			MoveSelectedItems(false);
		}

		private void InnerListBox_KeyDown(object sender, KeyEventArgs e) {
			// Each check compares the exact modifier set. F5 refreshes, F7 moves, Ctrl+F7 copies,
			// Delete trashes, Shift+Delete uses Delete mode, F2 edits, Shift+F2 edits stock and
			// Ctrl+N adds. Combinations such as Ctrl+Shift+F7 are ignored.
			if(e.Key == Key.F5 && Keyboard.Modifiers == ModifierKeys.None) {
				Refresh();
			}
			if(e.Key == Key.F7 && Keyboard.Modifiers == ModifierKeys.None) {
				MoveSelectedItems(false);
			}
			if(e.Key == Key.F7 && Keyboard.Modifiers == ModifierKeys.Control) {
				MoveSelectedItems(true);
			}
			if(e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None) {
				DeleteSelectedProducts(true);
			}
			if(e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.Shift) {
				DeleteSelectedProducts(false);
			}
			if(e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.None) {
				EditProduct();
			}
			if(e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.Shift) {
				EditStock();
			}
			if(e.Key == Key.N && Keyboard.Modifiers == ModifierKeys.Control) {
				AddProduct();
			}
		}

		private void buttonProperties_Click(object sender, RoutedEventArgs e) {
			EditProduct();
		}

		private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			// Only double-clicks that land inside a ListBoxItem open the editor, so a double-click
			// on empty space does nothing.
			if(NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) {
				EditProduct();
			}
		}

		private void popupMenuEdit_Click(object sender, RoutedEventArgs e) {
			EditProduct();
		}

		private void InnerListBox_Drop(object sender, DragEventArgs e) {
			DragDataUnTrashableMulti dataDelete = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			DragDataMovableMulti dataMove = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			// A restore runs only when every dragged object is of the NGProduct class; one object
			// of another class cancels the whole drop.
			if(dataDelete != null) {
				foreach(NGObjectNamed draggedObject in dataDelete.DraggedObjects) {
					if(draggedObject.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGProduct))) {
						return;
					}
				}
				// The control that started the drag performs the restore, with this control's
				// folder as the target.
				dataDelete.InvokingControl.UnTrashMulti(dataDelete.DraggedObjects, ParentFolder);
			}
			// The move branch also requires every object to be a product. If the restore data
			// fails its check, the method returns before this branch runs.
			if(dataMove != null) {
				foreach(NGObjectNamed draggedObject in dataMove.MovedObjects) {
					if(draggedObject.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGProduct))) {
						return;
					}
				}
				dataMove.InvokingControl.MoveMulti(dataMove.MovedObjects, ParentFolder);
			}
		}

		private void buttonDelete_Click(object sender, RoutedEventArgs e) {
			// Holding Shift chooses Delete mode; otherwise the selection goes to the trash.
			DeleteSelectedProducts(Keyboard.Modifiers != ModifierKeys.Shift);
		}

		private void InnerListBox_DragOver(object sender, DragEventArgs e) {
			// The event is marked handled and starts with no effect, so each early return below
			// refuses the drop.
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			DragDataUnTrashableMulti dataDelete = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
			DragDataMovableMulti dataMove = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
			if(dataDelete != null) {
				foreach(NGObjectNamed draggedObject in dataDelete.DraggedObjects) {
					if(draggedObject.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGProduct))) {
						return;
					}
				}
				e.Effects = DragDropEffects.Move;
			}
			if(dataMove != null) {
				// Products dragged within this same control, or products already in this folder,
				// are refused. For example, a product whose ParentUID equals
				// ParentFolder.ObjectUID leaves the effect at None.
				if(dataMove.InvokingControl == this) {
					return;
				}
				foreach(NGObjectNamed draggedObject in dataMove.MovedObjects) {
					if(draggedObject.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGProduct))) {
						return;
					}
					if(draggedObject.ParentUID == ParentFolder.ObjectUID) {
						return;
					}
				}
				e.Effects = DragDropEffects.Move;
			}
		}

		private void popupMenuDelete_Click(object sender, RoutedEventArgs e) {
			DeleteSelectedProducts(Keyboard.Modifiers != ModifierKeys.Shift);
		}

		private void popupMenuRefresh_Click(object sender, RoutedEventArgs e) {
			Refresh();
		}

		private void innerListBox_Drag(object sender, MouseEventArgs e) {
			List<NGObjectNamed> selected = new List<NGObjectNamed>();
			// Both trash and move payloads are attached, so the drag can end on either kind of
			// target. A link payload is added only when exactly one product is selected.
			foreach(NGProduct file in ((ListView)sender).SelectedItems) {
				selected.Add(file);
			}
			if(selected.Count > 0) {
				DataObject data = new DataObject();
				data.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, selected));
				data.SetData(typeof(DragDataMovableMulti), new DragDataMovableMulti(this, selected));
				if(selected.Count == 1) {
					data.SetData(typeof(DragDataLink), new DragDataLink(this, selected[0]));
				}
				// DoDragDrop blocks until the drag ends; the list's Dragging flag is reset
				// afterwards.
				DragDrop.DoDragDrop(this, data, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
				innerListBox.Dragging = false;
			}
		}

		#endregion Eventhandler methods

		#region ITrashableMulti Members

		/// <summary>
		/// Moves the given files to the trash.
		/// </summary>
		/// <param name="objectsToTrash">The NGObjects to delete.</param>
		public void TrashMulti(List<NGObjectNamed> objectsToTrash) {
			// Called by a drop target holding this control's trash drag data, and always uses
			// Trash mode.
			DeleteProducts(objectsToTrash, true);
		}

		#endregion

		#region IMovableMulti Members

		/// <summary>
		/// Moves the given files to a new parent.
		/// </summary>
		/// <param name="objectsToMove">The objects to move.</param>
		/// <param name="newParent">The new parent NGObject.</param>
		public void MoveMulti(List<NGObjectNamed> objectsToMove, NGObjectNamed newParent) {
			// Holding Ctrl when the move runs turns it into a copy. A new parent that is not an
			// NGFolder is passed on as null.
			MoveItems(objectsToMove, newParent as NGFolder, Keyboard.Modifiers == ModifierKeys.Control);
		}

		private void MoveItems(List<NGObjectNamed> objectsToMove, NGFolder newParent, bool copy) {
			WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000004", objectsToMove, newParent, copy, this);
		}

		#endregion

		#region Private methods

		private void buttonAdd_Click(object sender, RoutedEventArgs e) {
			AddProduct();
		}

		private void AddProduct() {
			// Adding needs Add permission on the folder; without it nothing is created.
			if(!ParentFolder.Permissions[NGObject.GrantAction.Add]) {
				NGUI.HandleAccessDenied(NGObject.GrantAction.Add);
				return;
			}
			// The new product takes its parent, owner and group from the folder and session, its
			// VAT rate and packaging unit from the shop settings defaults, and its page UID from
			// ProductPageUID.
			NGProduct newProduct = new NGProduct {
				ParentUID = ParentFolder.ObjectUID,
				Owner = Session.UserUID,
				OwnerGroup = Session.MainGroupUID,
				VatRate = Session.SettingsShopController.Settings.DefaultVatRate,
				PackagingUnit = Session.SettingsShopController.Settings.DefaultPackagingUnit,
				ProductPageUID = ProductPageUID
			};
			// All five permission flags are copied from the parent folder, so the new product
			// carries the same rights as its folder.
			newProduct.Permissions[NGObject.GrantAction.Add] = ParentFolder.Permissions[NGObject.GrantAction.Add];
			newProduct.Permissions[NGObject.GrantAction.Delete] = ParentFolder.Permissions[NGObject.GrantAction.Delete];
			newProduct.Permissions[NGObject.GrantAction.Modify] = ParentFolder.Permissions[NGObject.GrantAction.Modify];
			newProduct.Permissions[NGObject.GrantAction.Admin] = ParentFolder.Permissions[NGObject.GrantAction.Admin];
			newProduct.Permissions[NGObject.GrantAction.View] = ParentFolder.Permissions[NGObject.GrantAction.View];
			// Only when the editor returns non-null is the product added to this folder's list
			// from the controller, then selected and scrolled into view. Otherwise nothing is
			// added.
			if(WindowEditProduct.EditProduct(newProduct, Session) != null) {
				Session.ProductController[ParentFolder.ObjectUID].Items.Add(newProduct);
				innerListBox.SelectedItem = newProduct;
				innerListBox.ScrollIntoView(newProduct);
			}
		}

		#endregion Private methods

		private void popupMenuCopy_Click(object sender, RoutedEventArgs e) {
			MoveSelectedItems(true);
		}

		private void popupMenuAdd_Click(object sender, RoutedEventArgs e) {
			AddProduct();
		}

		private void popupMenuGotoProductPage_Click(object sender, RoutedEventArgs e) {
			NGProduct product = innerListBox.SelectedItem as NGProduct;
			if(product != null) {
				// A product that has a page raises GotoProductPage with that page's UID. A product
				// without one asks the user first and, on OK, starts page creation for just that
				// product.
				if(product.ProductPageUID != "") {
					RaiseEvent(new NGUIDEventArgs(GotoProductPageRoutedEvent, product.ProductPageUID));
				} else {
					if(MessageBox.Show((string)Resources["noProductPageMessage"], (string)Resources["noProductPageTitle"], MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK) {
						NGUIDEventArgs e2 = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000013");
						RaiseEvent(e2);
						List<NGProduct> products = new List<NGProduct> { product };
						// The creation window receives whatever ObjectUID the event holds after
						// its handlers have run.
						WindowCreateProductPages.Show(e2.ObjectUID, products, Session, this);
					}
				}
			}
		}

		private void popupMenuDuplicate_Click(object sender, RoutedEventArgs e) {
			List<NGObjectNamed> selectedObjects = new List<NGObjectNamed>();
			// Copies the selection into this same folder, whereas the copy menu item passes no
			// destination.
			foreach(NGObjectNamed file in innerListBox.SelectedItems) {
				selectedObjects.Add(file);
			}
			if(selectedObjects.Count == 0) {
				SystemSounds.Beep.Play();
				return;
			}
			WindowMoveItems.MoveItems(Session, "w0000000000000000000000000000024", selectedObjects, ParentFolder, true, this);
		}

		private void popupMenuStock_Click(object sender, RoutedEventArgs e) {
			EditStock();
		}

		private void buttonStock_Click(object sender, RoutedEventArgs e) {
			EditStock();
		}

		private void popupMenuCreateProductPage_Click(object sender, RoutedEventArgs e) {
			CreateProductPages();
		}

		private void CreateProductPages() {
			// Only selected products whose ProductPageUID is empty are kept. Products that already
			// have a page are skipped without notice, unless none remain, in which case a warning
			// is shown.
			List<NGProduct> products = NGUI.GetSelectedItems<NGProduct>(innerListBox).FindAll(p => p.ProductPageUID == "");
			if(products.Count == 0) {
				MessageBox.Show((string)Resources["createProductPagesEmpty"], (string)Resources["createProductPages"], MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// ProductPageCreating handlers run before the window opens, and ObjectUID is read back
			// from the event afterwards. If no handler changes it, the initial value is passed on.
			NGUIDEventArgs e = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000013");
			RaiseEvent(e);
			WindowCreateProductPages.Show(e.ObjectUID, products, Session, this);
		}

		private void buttonEditProduct_Click(object sender, RoutedEventArgs e) {
			// This button opens the product search window for this folder, the same as the search
			// menu item.
			WindowSearchProducts.Show(ParentFolder.ObjectUID, Session, this);
		}

		private void popupMenuSearchProducts_Click(object sender, RoutedEventArgs e) {
			WindowSearchProducts.Show(ParentFolder.ObjectUID, Session, this);
		}
	}
}
