/*
 * Shows an editable list of countries held in an NGCountries collection, with commands to add,
 * edit, delete, reorder, sort, save and load them. Add and edit go through WindowEditCountry,
 * reordering goes through NGUI helpers, and drag-and-drop within the same list is applied with
 * NGUI.ApplyManualSort. Saving and loading use XML files, and the chosen folder is remembered
 * under the "ngcountries" key of NGUserPaths. The Session property hides some VAT menu items
 * depending on a permission value. The context menu's check marks come from the selected
 * countries' VAT flags, and the set-rule command toggles those flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Win32;


namespace ZalvaRo.UI {


	/// <summary>
	/// Represents an editable list view of <see cref="NGCountry"/> objects that permits an arbitrary arrangement of countries.
	/// </summary>
	public partial class ListViewCountries : UserControl {

		/// <summary>
		/// Gets the items.
		/// </summary>
		public NGCountries Items { get; private set; }


		/// <summary>
		/// The change callback runs UpdateSession each time Session is assigned; the default value
		/// is null.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListViewCountries),
			new UIPropertyMetadata(null, (s, e) => { ((ListViewCountries) s).UpdateSession(); }));

		/// <summary>
		/// Gets or sets the session for which the control permits changing <see cref="NGCountry"/> objects.
		/// </summary>
		public NGSession Session {
			get { return (NGSession) GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Updates the user interface with changes from <see cref="Session"/>.
		/// </summary>
		private void UpdateSession() {
			if (this.Session != null) {
				// A "virtualproducts" permission of zero or less collapses the virtual and service
				// VAT menu items; a null session leaves their visibility as it is.
				if (this.Session.GetAppPermission("virtualproducts") <= 0) {
					this.menuSetVatRuleService.Visibility = Visibility.Collapsed;
					this.menuSetVatRuleVirtual.Visibility = Visibility.Collapsed;
				}
			}
		}



		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ListViewCountries() {
			this.InitializeComponent();
			// Items is created once here, and its private setter keeps outside code from replacing
			// the collection.
			this.Items = new NGCountries();
		}



		private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
		}



		/// <summary>
		/// Fires if the user wants to add a new country.
		/// </summary>
		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.AddItem();
		}



		/// <summary>
		/// Deletes selected countries.
		/// </summary>
		private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		}

		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// True when one or more rows are selected; unlike the move handlers, this does not set
			// Handled.
			e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.DeleteItems();
		}

		private void DeleteItems() {
			// Copies the selection first, so the removal loop does not enumerate SelectedItems
			// while removals may change it.
			List<NGCountry> items = new List<NGCountry>();
			foreach (NGCountry item in this.innerListBox.SelectedItems) {
				items.Add(item);
			}
			foreach (NGCountry item in items) {
				this.Items.Remove(item);
			}
		}



		/// <summary>
		/// Changes the properties of a selected country.
		/// </summary>
		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.EditItem();
		}

		private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = this.innerListBox.SelectedItem != null;
		}



		/// <summary>
		/// Moves the selected items down.
		/// </summary>
		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
		}

		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToBottom<NGCountry>(this.innerListBox);
		}



		/// <summary>
		/// Moves the selected items up.
		/// </summary>
		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
		}

		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToTop<NGCountry>(this.innerListBox);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveDown<NGCountry>(this.innerListBox);
		}



		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveUp<NGCountry>(this.innerListBox);
		}



		/// <summary>
		/// Opens list items from a file.
		/// </summary>
		private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.OpenCountries();
		}



		/// <summary>
		/// Saves list items to file.
		/// </summary>
		private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.SaveCountries();
		}



		/// <summary>
		/// Adds an item.
		/// </summary>
		private void AddItem() {
			NGCountry newItem = new NGCountry();
			// The new country is added, selected and scrolled into view only when the dialog
			// returns true; on cancel the object is discarded.
			if (WindowEditCountry.Show(newItem, this.Items, this.Session, this)) {
				this.Items.Add(newItem);
				this.innerListBox.SelectedItem = newItem;
				this.innerListBox.ScrollIntoView(newItem);
			}
		}



		/// <summary>
		/// Edits an item.
		/// </summary>
		private void EditItem() {
			NGCountry itemToEdit = this.innerListBox.SelectedItem as NGCountry;
			if (itemToEdit != null) {
				// Passes the selected object itself to the dialog. The dialog's result is ignored,
				// so nothing is re-added or reselected afterwards, unlike in AddItem.
				WindowEditCountry.Show(itemToEdit, this.Items, this.Session, this);
			}
		}

		/// <summary>
		/// Edits an item if the user double-clicks on it.
		/// </summary>
		private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			// Walks up from the clicked element and edits only if the click landed inside a row,
			// so double-clicks on empty space do nothing.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) {
				this.EditItem();
			}
		}



		/// <summary>
		/// Accepts drop events.
		/// </summary>
		private void InnerListBox_DragOver(object sender, DragEventArgs e) {
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			// The effect stays None unless the data is this payload type, comes from this same
			// control, and hovers an unselected row.
			DragDataSortManual<NGCountry> dragData = e.Data.GetData(typeof(DragDataSortManual<NGCountry>)) as DragDataSortManual<NGCountry>;
			if (dragData != null) {
				if (dragData.InvokingControl == (ListView) sender) {
					ListViewItem item = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
					if (item != null) {
						if (!item.IsSelected) {
							// The cast to ListBox works because ListView derives from ListBox.
							int dragOverIndex = ((ListBox) sender).ItemContainerGenerator.IndexFromContainer(item);
							// The last argument is true when the hovered index is past the drag
							// start; for example, dragging from index 2 over index 5 passes true,
							// and over index 1 passes false.
							NGUI.DrawDropMarker(this.innerListBox, item, dragOverIndex > dragData.DragIndex);
							e.Effects = DragDropEffects.Move;
						} else {
							NGUI.DrawDropMarker(this.innerListBox, null, false);
						}
					}
				}
			}
		}



		/// <summary>
		/// Performs drop operations.
		/// </summary>
		private void InnerListBox_Drop(object sender, DragEventArgs e) {
			DragDataSortManual<NGCountry> dragData = e.Data.GetData(typeof(DragDataSortManual<NGCountry>)) as DragDataSortManual<NGCountry>;
			if (dragData != null && dragData.InvokingControl == (ListView) sender) {
				// ListViewItem derives from ListBoxItem, so this finds the row under the pointer.
				ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if (item != null) {
					int dragOverIndex = ((ListBox) sender).ItemContainerGenerator.IndexFromContainer(item);
					// Uses strictly greater, the same test DragOver uses for the marker, so a drop
					// on the start index passes false.
					NGUI.ApplyManualSort(this.Items, dragData.DraggedItems, dragOverIndex, dragOverIndex > dragData.DragIndex);
				}
			}
		}



		/// <summary>
		/// Drags selected items.
		/// </summary>
		private void innerListBox_Drag(object sender, MouseEventArgs e) {
			List<NGCountry> items = NGUI.GetSelectedItems<NGCountry>(this.innerListBox);
			if (items.Count > 0) {
				DataObject dragData = new DataObject();
				// The payload records the source control for the same-control check, the selected
				// countries, and the index where the drag began.
				dragData.SetData(typeof(DragDataSortManual<NGCountry>), new DragDataSortManual<NGCountry>(this.innerListBox, items, this.innerListBox.DragIndex));
				// DoDragDrop blocks until the drop finishes or is cancelled, so the marker cleanup
				// and Dragging reset that follow run in both cases.
				DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
				NGUI.DrawDropMarker(this.innerListBox, null, false);
				this.innerListBox.Dragging = false;
			}
		}



		/// <summary>
		/// Saves the list's <see cref="NGCountry"/> objects as XML.
		/// </summary>
		private void SaveCountries() {
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.DefaultExt = (string) this.FindResource("extensionCountries");
			dialog.Filter = (string) this.FindResource("filterCountries");
			dialog.InitialDirectory = NGUserPaths.Instance["ngcountries"];
			dialog.Title = (string) this.FindResource("saveCountries");
			dialog.FileName = (string) this.FindResource("filenameCountries");
			dialog.ValidateNames = true;

			// ShowDialog returns bool?, and comparing it with true treats both null and false as a
			// cancel.
			if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true) {
				// The folder is stored before the save is attempted, so it is remembered even if
				// writing fails.
				NGUserPaths.Instance["ngcountries"] = Path.GetDirectoryName(dialog.FileName);
				try {
					SaveCountries(dialog.FileName);
				} catch (Exception) {
					// Any exception during writing becomes a warning message box and is not
					// rethrown.
					MessageBox.Show((string) this.FindResource("errorSaveCountries"), (string) this.FindResource("saveCountries"), MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		private void SaveCountries(string fileName) {
			XDocument document = new XDocument(this.Items.ToXml());
			document.Save(fileName);
		}



		/// <summary>
		/// Loads list items from XML.
		/// </summary>
		private void OpenCountries() {
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.DefaultExt = (string) this.FindResource("extensionCountries");
			dialog.Filter = (string) this.FindResource("filterCountries");
			dialog.InitialDirectory = NGUserPaths.Instance["ngcountries"];
			dialog.Title = (string) this.FindResource("openCountries");
			dialog.CheckFileExists = true;

			if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true) {
				NGUserPaths.Instance["ngcountries"] = Path.GetDirectoryName(dialog.FileName);
				try {
					OpenCountries(dialog.FileName);
				} catch (Exception) {
					// The error resource is used as a format string, with the file name (without
					// extension) as its argument.
					MessageBox.Show(String.Format((string) this.FindResource("errorOpenCountries"), Path.GetFileNameWithoutExtension(dialog.FileName)), (string) this.FindResource("openCountries"), MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		private void OpenCountries(string fileName) {
			XDocument document = XDocument.Load(fileName);
			// Parses the document root into the existing Items collection rather than creating a
			// new one.
			this.Items.ParseXml(document.Root);
		}



		/// <summary>
		/// Sorts the countries.
		/// </summary>
		private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.Items.Sort();
		}



		private void CommandBindingSetVatRule_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingSetVatRule_Executed(object sender, ExecutedRoutedEventArgs e) {
			foreach (NGCountry item in NGUI.GetSelectedItems<NGCountry>(this.innerListBox)) {
				// The command parameter picks the flag: "p" physical, "v" virtual, "s" service.
				// Each selected country receives the inverse of the menu item's check state. For
				// example, with two countries where only one has the physical flag, the item is
				// unchecked, so "p" sets both to true; if both have it, "p" sets both to false.
				if ((string) e.Parameter == "p") {
					item.VatRulesPhysical = !this.menuSetVatRulePhysical.IsChecked;
				}
				if ((string) e.Parameter == "v") {
					item.VatRulesVirtual = !this.menuSetVatRuleVirtual.IsChecked;
				}
				if ((string) e.Parameter == "s") {
					item.VatRulesService = !this.menuSetVatRuleService.IsChecked;
				}
			}
		}

		private void ContextMenu_Opened(object sender, RoutedEventArgs e) {
			// Each flag starts true, and any selected country lacking it clears it, so a check
			// mark means every selected country has the flag; with an empty selection all three
			// stay true.
			bool physical = true;
			bool virt = true;
			bool service = true;
			foreach (NGCountry item in NGUI.GetSelectedItems<NGCountry>(this.innerListBox)) {
				if (!item.VatRulesPhysical) physical = false;
				if (!item.VatRulesVirtual) virt = false;
				if (!item.VatRulesService) service = false;
			}
			this.menuSetVatRuleVirtual.IsChecked = virt;
			this.menuSetVatRuleService.IsChecked = service;
			this.menuSetVatRulePhysical.IsChecked = physical;
		}



	}



}
