/*
 * Hosts an editable, reorderable list of up to five OneOfThreeCol columns in innerListBox, backed
 * by the Items collection. Routed commands drive adding, deleting, reordering, marking the primary
 * column, editing settings and choosing a design. Each handler acts on the list box selection, and
 * reordering is handed to NGUI helpers. Drag and drop reorders items within the same list box:
 * innerListBox_Drag packs the selected items and the drag start index into a DragDataSortManual,
 * DragOver draws the drop marker, and Drop applies the sort to Items. Settings is one shared
 * object that the settings and design dialogs act on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZalvaRo.UI;
using ZalvaRo;
using System.Collections.ObjectModel;

namespace NGPluginParagraphOneOfThreeNS
{
	public partial class ListBoxCols : UserControl
	{

		/// <summary>
		/// Session defaults to null, and here it is only passed on to the settings dialog.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxCols), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get
			{
				return (NGSession)this.GetValue(ListBoxCols.SessionProperty);
			}
			set
			{
				this.SetValue(ListBoxCols.SessionProperty, value);
			}
		}

		/// <summary>
		/// Items is the collection the list box shows, and every add, delete and sort step changes
		/// it; the reference is set once in the constructor.
		/// </summary>
		public ObservableCollection<OneOfThreeCol> Items
		{
			get;
			private set;
		}

		public OneOfThreeSettings Settings
		{
			get;
			set;
		}


		public ListBoxCols()
		{
			// Created before InitializeComponent so the XAML binding to Items finds the collection.
			this.Items = new ObservableCollection<OneOfThreeCol>();
			this.Settings = new OneOfThreeSettings();

			InitializeComponent();
		}

		private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{            
        }

		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.AddItem();
		}


		/// <summary>
		/// Delete is disabled while nothing is selected, so DeleteItems never runs on an empty
		/// selection.
		/// </summary>
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.DeleteItems();
		}


		private void DeleteItems()
		{
			List<OneOfThreeCol> items = new List<OneOfThreeCol>();

			// We need to store items to a list to avoid endless loop / exception on
			// removing selected items while iterating through it.
			foreach (OneOfThreeCol item in this.innerListBox.SelectedItems)
			{
				items.Add(item);
			}

			foreach (OneOfThreeCol item in items)
			{
				this.Items.Remove(item);
			}
		}


		/// <summary>
		/// Left and right in the command names mean up and down in list order: MoveRight checks and
		/// moves toward the end, MoveLeft toward the start. Setting Handled stops the query from
		/// routing further up the tree.
		/// </summary>
		private void CommandBindingMoveRight_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;

			e.CanExecute = ZalvaRo.UI.NGUI.CanMoveDown(this.innerListBox);
		}

		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZalvaRo.UI.NGUI.MoveToBottom<OneOfThreeCol>(this.innerListBox);
		}

		private void CommandBindingMoveLeft_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;

			e.CanExecute = ZalvaRo.UI.NGUI.CanMoveUp(this.innerListBox);
		}

		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZalvaRo.UI.NGUI.MoveToTop<OneOfThreeCol>(this.innerListBox);
		}

		private void CommandBindingMoveRight_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZalvaRo.UI.NGUI.MoveDown<OneOfThreeCol>(this.innerListBox);
		}

		private void CommandBindingMoveLeft_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZalvaRo.UI.NGUI.MoveUp<OneOfThreeCol>(this.innerListBox);
		}

		private void AddItem()
		{
			// Five columns at most: with five items present, a sixth Add only shows the warning
			// built from the maxCols resources.
			if ( this.Items.Count >= 5 )
			{
				MessageBox.Show((string)this.Resources["maxCols"], (string)this.Resources["maxColsHeading"], MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			else
			{
                // The first column added to an empty list becomes primary; later ones start as
                // non-primary.
                OneOfThreeCol item = new OneOfThreeCol() { IsPrimary = ( this.Items.Count == 0 ) };

				this.Items.Add(item);
				this.innerListBox.ScrollIntoView(item);

				// Adjust selection.
				this.innerListBox.SelectedItems.Clear();
				this.innerListBox.SelectedItem = item;
			}
		}

		private void InnerListBox_DragOver(object sender, System.Windows.DragEventArgs e)
		{
			ZalvaRo.UI.DragDataSortManual<OneOfThreeCol> dragData = e.Data.GetData(typeof(ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>)) as ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>;

			// Only drags carrying a DragDataSortManual of this item type are considered; anything
			// else is refused with DragDropEffects.None.
			if (dragData != null)
			{
				// Only drags started from this same list box get a marker, so items are reordered
				// within it and not moved between lists.
				if (dragData.InvokingControl == (ListBox)sender)
				{
					ListBoxItem itemUnderMouse = ZalvaRo.UI.NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);

					if (itemUnderMouse != null)
					{
						// Hovering over a selected item, which is one of those being dragged,
						// shows no marker and refuses the drop.
						if (!itemUnderMouse.IsSelected)
						{
							int index = this.innerListBox.ItemContainerGenerator.IndexFromContainer(itemUnderMouse);
							// The marker goes after the target when the target lies below the drag
							// start. Dragging from index 1 onto index 3 gives 3 > 1, so the marker
							// goes after; dragging onto index 0 puts it before.
							ZalvaRo.UI.NGUI.DrawDropMarker(this.innerListBox, itemUnderMouse, (index > dragData.DragIndex));
							e.Handled = true;
							e.Effects = DragDropEffects.Move;
						}
						else
						{
							ZalvaRo.UI.NGUI.DrawDropMarker(this.innerListBox, null, false);
							e.Handled = true;
							e.Effects = DragDropEffects.None;
						}
					}
				}
			}
			else
			{
				e.Handled = true;
				e.Effects = DragDropEffects.None;
			}
		}

		private void InnerListBox_Drop(object sender, System.Windows.DragEventArgs e)
		{
			ZalvaRo.UI.DragDataSortManual<OneOfThreeCol> dragData = e.Data.GetData(typeof(ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>)) as ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>;

			if (dragData != null && dragData.InvokingControl == (ListBox)sender)
			{
				ListBoxItem itemUnderMouse = ZalvaRo.UI.NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);
				// A drop outside any row gives -1 and is ignored below.
				int dropIndex = (itemUnderMouse != null) ? this.innerListBox.ItemContainerGenerator.IndexFromContainer(itemUnderMouse) : -1;

				if (itemUnderMouse != null)
				{
					// The same before-or-after rule as in DragOver is passed on, so the result
					// matches the marker that was shown.
					ZalvaRo.UI.NGUI.ApplyManualSort(this.Items, dragData.DraggedItems, dropIndex, (dropIndex > dragData.DragIndex));
				}
			}
		}

		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			System.Collections.Generic.List<OneOfThreeCol> items = ZalvaRo.UI.NGUI.GetSelectedItems<OneOfThreeCol>(this.innerListBox);

			if (items.Count > 0)
			{
				DataObject d = new DataObject();
				d.SetData(typeof(ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>), new ZalvaRo.UI.DragDataSortManual<OneOfThreeCol>(this.innerListBox, items, this.innerListBox.DragIndex));
				// DoDragDrop blocks until the drop ends or is cancelled, so the cleanup below runs
				// in both cases.
				DragDrop.DoDragDrop(this, d, DragDropEffects.Move);

				ZalvaRo.UI.NGUI.DrawDropMarker(this.innerListBox, null, false);
				this.innerListBox.Dragging = false;
			}
		}

		private void CommandBindingSetPrimary_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            // Every item is rewritten, so exactly the selected one ends up primary and any earlier
            // primary is cleared.
            foreach ( OneOfThreeCol item in this.Items)
            {
                item.IsPrimary = (item == this.innerListBox.SelectedItem);
            }
        }


		private void CommandBindingSetPrimary_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            OneOfThreeCol col = (this.innerListBox.SelectedItem as OneOfThreeCol);

			// Disabled when nothing is selected or when the selected column is already primary.
			e.CanExecute = (col != null) && !col.IsPrimary;
        }


		private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			WindowEditSettings.Show(this.Session, Settings, this);
		}

		private void innerListBox_DragLeave(object sender, DragEventArgs e)
		{
			NGUI.DrawDropMarker(this.innerListBox, null, false);
			NGUI.DrawDropMarker(this.innerListBox, null);
		}

		private void CommandBindingSelectDesign_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// A null result means the dialog was cancelled. Otherwise the chosen design is applied
			// onto the existing Settings object, so the reference this control holds does not
			// change.
			OneOfThreeSettings settings = WindowSelectDesign.SelectDesign(this);

			if ( settings != null )
			{
				settings.CloneTo(this.Settings);
			}
		}
	}
}
