using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI {


	/// <summary>
	/// Represents an editable <see cref="ListBoxVatRates"/>.
	/// </summary>
	public partial class ListBoxEditableVatRates : UserControl {

		/// <summary>
		/// Gets the items.
		/// </summary>
		public ObservableCollection<double> Items { get; private set; }



		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public ListBoxEditableVatRates() {
			InitializeComponent();
			this.Items = new ObservableCollection<double>();
			this.innerListBox.ItemsSource = this.Items;
		}



		/// <summary>
		/// Adds a new item.
		/// </summary>
		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.AddNewItem();
		}

		private void AddNewItem() {
			// The dialog receives the current list, and a null result means the user cancelled, so
			// nothing is added.
			double? item = WindowEditVatRate.Show(this.Items, null);
			if (item != null) {
				this.Items.Add((double) item);
				// Selecting the new value afterwards makes it the single selection, so Edit and
				// Delete act on it right away.
				this.innerListBox.SelectedItem = item;
				this.innerListBox.ScrollIntoView((double) item);
			}
		}



		/// <summary>
		/// Deletes the selected items.
		/// </summary>
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = false;
			if (this.innerListBox.SelectedItems != null && this.innerListBox.SelectedItems.Count > 0) {
				e.CanExecute = true;
			}
			// Marking the event handled stops the query from routing further, so an outer binding
			// for the same command cannot override the result.
			e.Handled = true;
		}
		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.DeleteItems();
		}

		private void DeleteItems() {
			// The selection is copied into a list first, because removing from the source
			// collection while iterating SelectedItems directly would change that collection
			// during enumeration.
			foreach (double item in NGUI.GetSelectedItems<double>(this.innerListBox)) {
				// Remove drops the first equal value only, so if the list holds duplicate rates, a
				// selected duplicate may remove an earlier equal entry instead.
				this.Items.Remove(item);
			}
		}



		/// <summary>
		/// Edits an item.
		/// </summary>
		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e) {
			this.EditItem();
		}

		private void EditItem() {
			// The cast throws when nothing is selected; the Edit command guards this, but a
			// double-click reaches here without that check.
			double itemToEdit = (double) this.innerListBox.SelectedItem;
			double? item = WindowEditVatRate.Show(this.Items, itemToEdit);
			if(item != null) {
				// An unchanged value skips the replace, so the selection and scroll position stay
				// as they are.
				if (item != itemToEdit) {
					int index = this.innerListBox.SelectedIndex;
					// Removing and inserting at the same index keeps the edited rate in its place
					// in the manual order.
					this.Items.RemoveAt(index);
					this.Items.Insert(index, (double) item);
					this.innerListBox.SelectedItem = item;
				}
			}
		}

		private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = this.innerListBox.SelectedItem != null;
			e.Handled = true;
		}



		/// <summary>
		/// Moves items up and down.
		/// </summary>
		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
		}

		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveUp<double>(this.innerListBox);
		}



		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveDown<double>(this.innerListBox);
		}



		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToTop<double>(this.innerListBox);
		}



		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToBottom<double>(this.innerListBox);
		}



		/// <summary>
		/// Drags items.
		/// </summary>
		private void innerListBox_Drag(object sender, MouseEventArgs e) {
			List<double> items = NGUI.GetSelectedItems<double>(this.innerListBox);
			if (items.Count > 0) {
				DataObject dragData = new DataObject();
				dragData.SetData(typeof(DragDataVatRates), new DragDataVatRates(this.innerListBox, items, this.innerListBox.DragIndex));
				// DoDragDrop blocks until the drop finishes or is cancelled, so the marker cleanup
				// and the Dragging reset below run in both cases.
				DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
				NGUI.DrawDropMarker(this.innerListBox, null, false);
				this.innerListBox.Dragging = false;
			}
		}



		/// <summary>
		/// Accepts drop events.
		/// </summary>
		private void InnerListBox_DragOver(object sender, DragEventArgs e) {
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			DragDataVatRates dragData = e.Data.GetData(typeof(DragDataVatRates)) as DragDataVatRates;
			// Only drags started by this list are accepted, so items from another list cannot be
			// dropped here.
			if (dragData != null && dragData.InvokingControl == (ListBox) sender) {
				ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if (item != null) {
					// Dropping onto one of the dragged items themselves would be meaningless, so
					// the marker is hidden and the effect stays None.
					if (!item.IsSelected) {
						int dragOverIndex = ((ListBox) sender).ItemContainerGenerator.IndexFromContainer(item);
						// The marker goes below the target when dragging downward and above it
						// when dragging upward.
						NGUI.DrawDropMarker(this.innerListBox, item, dragOverIndex > dragData.DragIndex);
						e.Effects = DragDropEffects.Move;
					} else {
						NGUI.DrawDropMarker(this.innerListBox, null, false);
					}
				}
			}
		}



		/// <summary>
		/// Performs drop operations.
		/// </summary>
		private void InnerListBox_Drop(object sender, DragEventArgs e) {
			DragDataVatRates dragData = e.Data.GetData(typeof(DragDataVatRates)) as DragDataVatRates;
			if (dragData != null && dragData.InvokingControl == (ListBox) sender) {
				ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if(item != null) {
					int dragOverIndex = ((ListBox) sender).ItemContainerGenerator.IndexFromContainer(item);
					// When the target index equals the start index the items are placed after it;
					// the drag-over test uses a strict comparison, so at that index the marker and
					// the result can differ.
					NGUI.ApplyManualSort(this.Items, dragData.DraggedItems, dragOverIndex, dragOverIndex >= dragData.DragIndex);
					// Reordering does not change the selection, so the move commands are told to
					// re-evaluate whether they can still run.
					CommandManager.InvalidateRequerySuggested();
				}
			}
		}



		/// <summary>
		/// Edits an item if the user double-clicks on it.
		/// </summary>
		private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			// Double-clicks on empty space or the scrollbar find no ListBoxItem and are ignored.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null) {
				this.EditItem();
			}
		}



	}



	/// <summary>
	/// The routed commands for <see cref="ListBoxEditableVatRates"/>.
	/// </summary>
	public static class ListBoxEditableVatRatesCommands {

		/// <summary>
		/// Adds a new item.
		/// </summary>
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditableVatRatesCommands));


		/// <summary>
		/// Deletes item(s).
		/// </summary>
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableVatRatesCommands));


		/// <summary>
		/// Moves item(s) up.
		/// </summary>
		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableVatRatesCommands));


		/// <summary>
		/// Moves item(s) down.
		/// </summary>
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableVatRatesCommands));


		/// <summary>
		/// Moves item(s) to the top of the list.
		/// </summary>
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableVatRatesCommands));

		/// <summary>
		/// Moves item(s) to the bottom of the list.
		/// </summary>
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableVatRatesCommands));


		/// <summary>
		/// Edits an item.
		/// </summary>
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableVatRatesCommands));


	}



	/// <summary>
	/// Represents data that is provided during dragging and dropping.
	/// </summary>
	public class DragDataVatRates {

		/// <summary>
		/// The control that started the dragging operation.
		/// </summary>
		public ListBox InvokingControl;


		/// <summary>
		/// A list of items that are currently dragged.
		/// </summary>
		public List<double> DraggedItems;


		/// <summary>
		/// The index where the dragging operation started.
		/// </summary>
		public int DragIndex;



		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="invokingControl">The sender of the dragging operation.</param>
		/// <param name="draggedItems">The data to drag.</param>
		/// <param name="dragIndex">The index where the dragging operation started.</param>
		public DragDataVatRates(ListBox invokingControl, List<double> draggedItems, int dragIndex) {
			this.InvokingControl = invokingControl;
			this.DraggedItems = draggedItems;
			this.DragIndex = dragIndex;
		}


	}



}
