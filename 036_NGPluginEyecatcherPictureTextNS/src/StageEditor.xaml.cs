/*
 * Edits a stage of items (headings, text, search fields, boxes, pictures) placed over a picture. A
 * list box mirrors the stage items. Its selection sets each item's IsSelected mode and picks which
 * per-type editor UpdateSelected shows in gridEditor. The StageCommands routed commands add,
 * delete, reorder, center and align items, and list drag-and-drop reorders them through NGUI
 * helpers. The editors are created lazily on first use with the stage and the Session current at
 * that moment, so Session should be set before the first item is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS {
	/// <summary>
	/// Interaktionslogik für StageEditor.xaml
	/// </summary>
	public partial class StageEditor : UserControl {
		#region Properties

		/// <summary>
		/// Passed into new items and into each editor at the time it is created; an editor built
		/// earlier keeps the Session it was given.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		/// <summary>
		/// Registered as a dependency property so it can be bound from XAML; the default is null
		/// until a host assigns a session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(StageEditor), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public int StageWidth
		{
			get { return (int)GetValue(StageWidthProperty); }
			set { SetValue(StageWidthProperty, value); }
		}
		public static readonly DependencyProperty StageWidthProperty = DependencyProperty.Register("StageWidth", typeof(int), typeof(StageEditor), new UIPropertyMetadata(0));

		[System.ComponentModel.Category("Common Properties")]
		public string Scale
		{
			get { return (string)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(string), typeof(StageEditor), new UIPropertyMetadata(""));

		[System.ComponentModel.Category("Common Properties")]
		public string PictureUID
		{
			get { return (string)GetValue(PictureUIDProperty); }
			set { SetValue(PictureUIDProperty, value); }
		}
		public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(StageEditor), new UIPropertyMetadata(null));

		/// <summary>
		/// Not a dependency property: it reads and writes straight through the stage, so it cannot
		/// be bound and only works once InitializeComponent has created stageWithPicture.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public string Data
		{
			get { return this.stageWithPicture.Stage.Data; }
			set { this.stageWithPicture.Stage.Data = value; }
		}

		#endregion


		#region Construction and Destruction

		public StageEditor() {
			InitializeComponent();
		}

		/// <summary>
		/// Shows the editor that matches the current selection; with nothing selected this is the
		/// empty editor.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			//Load editor
			UpdateSelected();
		}


		private void CommandBindingAddHeading_Executed(object sender, ExecutedRoutedEventArgs e) {
			AddHeading();
		}

		private void CommandBindingAddText_Executed(object sender, ExecutedRoutedEventArgs e) {
			AddText();
		}

		private void CommandBindingAddSearch_Executed(object sender, ExecutedRoutedEventArgs e) {
			AddSearch();
		}

		/// <summary>
		/// If the stage is missing, CanExecute is left at its default of false; otherwise deletion
		/// is offered whenever the stage has a selected item.
		/// </summary>
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (this.stageWithPicture != null && stageWithPicture.Stage != null)
				e.CanExecute = this.stageWithPicture.SelectedItem != null;
		}
		/// <summary>
		/// The prompt text depends on the count: exactly one selected item uses the singular
		/// resource, any other count the plural one. Choosing Cancel leaves every item in place.
		/// </summary>
		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e) {
			//Ask before deleting
			if (MessageBox.Show((string) FindResource(stageWithPicture.Stage.SelectedItems<StageItem>().Count == 1 ? "resourceDeleteOne" : "resourceDeleteMultiple"), (string) FindResource("resourceDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
				return;

			//Delete the selected items
			foreach (StageItem item in stageWithPicture.Stage.SelectedItems<StageItem>()) {
				stageWithPicture.StageItems.Remove(item);
			}
			
			// The deleted items may have included the shown one, so the editor area is rebuilt
			// from the list's new selection.
			UpdateSelected();
		}

		/// <summary>
		/// Empties gridEditor, then sets CurrentItem on the editor matching the primary selection's
		/// runtime type before adding that editor. A selected item of none of the listed types
		/// leaves the area empty.
		/// </summary>
		private void UpdateSelected() {
			gridEditor.Children.Clear();

			//Create the editor
			if(listBoxItems.SelectedItem == null)
				gridEditor.Children.Add(StageItemNoneEditor);

			else if (listBoxItems.SelectedItem is StageItemHeading) {
				StageItemHeadingEditor.CurrentItem = listBoxItems.SelectedItem as StageItemHeading;
				gridEditor.Children.Add(StageItemHeadingEditor);
			}

			else if (listBoxItems.SelectedItem is StageItemText) {
				StageItemTextEditor.CurrentItem = listBoxItems.SelectedItem as StageItemText;
				gridEditor.Children.Add(StageItemTextEditor);
			}

			else if (listBoxItems.SelectedItem is StageItemSearch) {
				StageItemSearchEditor.CurrentItem = listBoxItems.SelectedItem as StageItemSearch;
				gridEditor.Children.Add(StageItemSearchEditor);
			}

			else if (listBoxItems.SelectedItem is StageItemBox) {
				StageItemBoxEditor.CurrentItem = listBoxItems.SelectedItem as StageItemBox;
				gridEditor.Children.Add(StageItemBoxEditor);
			}

			else if (listBoxItems.SelectedItem is StageItemPicture) {
				StageItemPictureEditor.CurrentItem = listBoxItems.SelectedItem as StageItemPicture;
				// The field is non-null here because reading the property on the line above
				// created it if needed.
				gridEditor.Children.Add(stageItemPictureEditor);
			}
		}


		/// <summary>
		/// Each editor is built once and reused; switching between items of the same type only
		/// swaps that editor's CurrentItem.
		/// </summary>
		StageItemNoneEditor stageItemNoneEditor;
		
		StageItemNoneEditor StageItemNoneEditor
		{
			get
			{
				if (stageItemNoneEditor == null) {
					stageItemNoneEditor = new StageItemNoneEditor();
				}
				return stageItemNoneEditor;
			}
		}
		
		StageItemHeadingEditor stageItemHeadingEditor;
		
		StageItemHeadingEditor StageItemHeadingEditor
		{
			get
			{
				if (stageItemHeadingEditor == null) {
					// The stage and Session are captured here, on first use, and not updated
					// afterwards.
					stageItemHeadingEditor = new StageItemHeadingEditor(stageWithPicture.Stage, Session);
				}
				return stageItemHeadingEditor;
			}
		}

		StageItemTextEditor stageItemTextEditor;
		
		StageItemTextEditor StageItemTextEditor
		{
			get
			{
				if (stageItemTextEditor == null) {
					stageItemTextEditor = new StageItemTextEditor(stageWithPicture.Stage, Session);
				}
				return stageItemTextEditor;
			}
		}

		
		StageItemSearchEditor stageItemSearchEditor;
		
		StageItemSearchEditor StageItemSearchEditor {
			get {
				if (stageItemSearchEditor == null) {
					stageItemSearchEditor = new StageItemSearchEditor(stageWithPicture.Stage, Session);
				}
				return stageItemSearchEditor;
			}
		}

		
		StageItemBoxEditor stageItemBoxEditor;
		
		StageItemBoxEditor StageItemBoxEditor {
			get {
				if (stageItemBoxEditor == null) {
					stageItemBoxEditor = new StageItemBoxEditor(stageWithPicture.Stage, Session);
				}
				return stageItemBoxEditor;
			}
		}
		
		StageItemPictureEditor stageItemPictureEditor;
		
		StageItemPictureEditor StageItemPictureEditor {
			get {
				if (stageItemPictureEditor == null) {
					stageItemPictureEditor = new StageItemPictureEditor(stageWithPicture.Stage, Session);
				}
				return stageItemPictureEditor;
			}
		}

		#endregion
		
		/// <summary>
		/// Selecting the new heading raises SelectionChanged, which marks it primary and, through
		/// UpdateSelected, creates and shows the heading editor. Focus is deferred to ContextIdle
		/// so that the editor is already in the visual tree when FocusEx runs.
		/// </summary>
		private void AddHeading() {
			StageItemHeading heading = new StageItemHeading();
			CenterElement(heading);

			stageWithPicture.Stage.StageItems.Add(heading);
			listBoxItems.SelectedItem = heading;
			listBoxItems.ScrollIntoView(heading);
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate {
				StageItemHeadingEditor.FocusEx();
			} ));
		}
		/// <summary>
		/// Gives the item half the stage's rendered size and offsets it by a quarter, so it sits in
		/// the middle. For example, an 800x600 stage yields 400x300 at left 200, top 150. A stage
		/// not yet laid out has an ActualWidth of 0, which gives a zero-sized item.
		/// </summary>
		private void CenterElement(StageItem element) {
			element.Width = stageWithPicture.Stage.ActualWidth / 2;
			element.Height = stageWithPicture.Stage.ActualHeight / 2;
			element.Left = stageWithPicture.Stage.ActualWidth / 4;
			element.Top = stageWithPicture.Stage.ActualHeight / 4;
		}
		/// <summary>
		/// Fits the picture into half the stage while keeping its aspect ratio, then centers it.
		/// For example, with an 800x600 stage, a 1000x500 original (ratio 2) gets width 400 and
		/// height 200 at left 200, top 200. A 500x1000 original (ratio 0.5) first gets height 800,
		/// which exceeds 300, so it becomes 150x300 at left 325, top 150.
		/// </summary>
		private void CenterPicture(StageItem element) {
			// The casts make this a floating-point division; with integer division, 1000/300 would
			// give 3 instead of about 3.33.
			double ratio = (double) element.OriginalWidth / (double) element.OriginalHeight;

			element.Width = stageWithPicture.Stage.ActualWidth / 2;
			element.Height = element.Width / ratio;

			if (element.Height > stageWithPicture.Stage.ActualHeight / 2) {
				element.Height = stageWithPicture.Stage.ActualHeight / 2;
				element.Width = element.Height * ratio;
			}
				
			element.Top = (stageWithPicture.Stage.ActualHeight - element.Height) / 2;
			element.Left = (stageWithPicture.Stage.ActualWidth - element.Width) / 2;
		}		

		/// <summary>
		/// Follows the same sequence as AddHeading: center, add, select, then focus the editor once
		/// the dispatcher is idle.
		/// </summary>
		private void AddText() {
			StageItemText text = new StageItemText(Session);
			CenterElement(text);

			stageWithPicture.StageItems.Add(text);
			listBoxItems.SelectedItem = text;
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate {
				StageItemTextEditor.FocusEx();
			} ));
		}


		/// <summary>
		/// Creates a box item and centers it like the other elements; the deferred focus targets
		/// the box editor.
		/// </summary>
		private void AddBox() {
			StageItemBox text = new StageItemBox(Session);
			CenterElement(text);

			stageWithPicture.StageItems.Add(text);
			listBoxItems.SelectedItem = text;
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate {
				StageItemBoxEditor.FocusEx();
			} ));
		}


		/// <summary>
		/// Opens the picture picker; if it returns null, nothing is added. The item has no deferred
		/// focus step.
		/// </summary>
		private void AddPicture() {
			//Select picture
			NGPicture selectedPicture = WindowSelectPicture.SelectPicture(Session, "", this);
			if (selectedPicture != null) {
				//Create the picture
				StageItemPicture newItem = new StageItemPicture(Session);
				newItem.PictureUID = selectedPicture.ObjectUID;
				// The web dimensions are stored as the original size, which CenterPicture and the
				// ResizeKeepRatio alignment use to derive the aspect ratio.
				newItem.OriginalWidth = selectedPicture.WidthWeb;
				newItem.OriginalHeight = selectedPicture.HeightWeb;
				
				CenterPicture(newItem);

				//Add picture
				stageWithPicture.StageItems.Add(newItem);
				listBoxItems.SelectedItem = newItem;
			}
		}


		/// <summary>
		/// Creates a search item, centers, adds and selects it, then focuses the search editor once
		/// the dispatcher is idle.
		/// </summary>
		private void AddSearch() {
			var newItem = new StageItemSearch(Session);
			CenterElement(newItem);

			stageWithPicture.StageItems.Add(newItem);
			listBoxItems.SelectedItem = newItem;
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate {
			StageItemSearchEditor.FocusEx();
			} ));
		}


		/// <summary>
		/// Gives every stage item exactly one of three modes: SelectedPrimary for the list's
		/// SelectedItem, Selected for its other selected items, and None for the rest. It then
		/// refreshes the editor for the primary item.
		/// </summary>
		private void listBoxItems_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			//Update IsSelected Flag
			foreach(StageItem item in stageWithPicture.StageItems) {
				if (item == listBoxItems.SelectedItem)
					item.IsSelected = StageItem.SelectedModes.SelectedPrimary;
				else if (listBoxItems.SelectedItems.Contains(item))
					item.IsSelected = StageItem.SelectedModes.Selected;
				else
					item.IsSelected = StageItem.SelectedModes.None;
			}


			UpdateSelected();
		}

		/// <summary>
		/// Packs the selected items and the list's DragIndex into the drag data. DoDragDrop blocks
		/// until the drop ends, so the marker cleanup and the Dragging reset below run only after
		/// the operation is complete.
		/// </summary>
		private void listBoxItems_Drag(object sender, MouseEventArgs e) {
			//Hole alle selektierten Einträge
			List<StageItem> ResultList = NGUI.GetSelectedItems<StageItem>(listBoxItems);

			// Starts a drag only if at least one item is selected.
			if (ResultList.Count > 0) {
				//Ziehen starten
				DataObject dragData = new DataObject();
				dragData.SetData(typeof(DragDataStageItem), new DragDataStageItem(ResultList, listBoxItems.DragIndex));

				DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);

				//Marker entfernen
				NGUI.DrawDropMarker(listBoxItems, null, false);
				listBoxItems.Dragging = false;
			}
		}

		/// <summary>
		/// Reorders the stage items so the dragged ones land at the target row. The last argument
		/// tells ApplyManualSort whether the target is at or below the row where the drag began.
		/// </summary>
		private void listBoxItems_Drop(object sender, DragEventArgs e) {
			//Die Einträge holen
			DragDataStageItem dragData = e.Data.GetData(typeof(DragDataStageItem)) as DragDataStageItem;
		
			if (dragData != null) {
				// The drop source is usually an element inside a row, so the code walks up to the
				// ListBoxItem; a drop outside any row does nothing.
				ListBoxItem listItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if (listItem != null) {
					//Das Element wo es hinkommt
					int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listItem);

					//Die Positionierung neu machen
					NGUI.ApplyManualSort(stageWithPicture.StageItems, dragData.DraggedItems, index, index >= dragData.DragIndex);

					//Commands aktualisieren
					CommandManager.InvalidateRequerySuggested();
				}
			}
		}

		/// <summary>
		/// Starts by refusing the drop and marking the event handled, so only the cases below allow
		/// a move.
		/// </summary>
		private void listBoxItems_DragOver(object sender, DragEventArgs e) {
			e.Handled = true;
			e.Effects = DragDropEffects.None;

			//Die Einträge holen
			DragDataStageItem dragData = e.Data.GetData(typeof(DragDataStageItem)) as DragDataStageItem;
			if (dragData != null) {
				ListBoxItem listItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				// A selected row cannot be a target, because it is part of what is being dragged,
				// so the marker is cleared and the effect stays None. For other rows, the marker
				// is drawn after the row when it lies below the drag origin and before it
				// otherwise.
				if(listItem != null) {
					//Prüfen, ob es sich bei dem Element um einen selektierten Eintrag handelt
					if (!listItem.IsSelected) {
						//Marker über dem Item anzeigen
						int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listItem);
						NGUI.DrawDropMarker(listBoxItems, listItem, index > dragData.DragIndex);

						//Verschieben
						e.Effects = DragDropEffects.Move;
					}
					else
						NGUI.DrawDropMarker(listBoxItems, null, false);
				}
			}
			else {
				// Data that is not stage-item drag data is still shown as a move.
				e.Effects = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Clears the drop marker when the drag leaves the list.
		/// </summary>
		private void listBoxItems_DragLeave(object sender, DragEventArgs e) {
			//Remove Marker
			NGUI.DrawDropMarker(listBoxItems, null, false);
		}

		/// <summary>
		/// With no modifier, clicking empty space (null) or an unselected item replaces the
		/// selection with that item, and null clears it. Clicking an item that is already selected
		/// keeps the current multi-selection. With Shift, the clicked item is toggled in or out of
		/// the selection unless it is the primary one. Other modifier combinations are ignored.
		/// </summary>
		private void stageWithPicture_ItemClicked(object sender, StageItemClickedRoutedEventArgs e) {
			if (Keyboard.Modifiers == ModifierKeys.None) {
				//No Modifier, selection changes only if the item is not selected already
				if (e.Item == null || e.Item.IsSelected == StageItem.SelectedModes.None) {
					listBoxItems.SelectedItems.Clear();
					listBoxItems.SelectedItem = e.Item;
				}
			}
			else if (Keyboard.Modifiers == ModifierKeys.Shift) {
				//Toggle item
				if (e.Item != null && listBoxItems.SelectedItem != e.Item) {
					if (listBoxItems.SelectedItems.Contains(e.Item))
						listBoxItems.SelectedItems.Remove(e.Item);
					else
						listBoxItems.SelectedItems.Add(e.Item);
				}
			}
		}

		/// <summary>
		/// Clears the selection first, then adds every stage item; each change raises
		/// SelectionChanged, which updates the items' modes.
		/// </summary>
		private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e) {
			listBoxItems.SelectedItems.Clear();
			foreach(StageItem item in stageWithPicture.StageItems)
				listBoxItems.SelectedItems.Add(item);
		}

		/// <summary>
		/// Marking the event handled stops the query from routing further, so the NGUI check alone
		/// decides whether the command is available.
		/// </summary>
		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(listBoxItems);
		}

		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToBottom<StageItem>(listBoxItems);
		}

		/// <summary>
		/// As with MoveDown, NGUI.CanMoveUp alone decides availability.
		/// </summary>
		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(listBoxItems);
		}

		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveToTop<StageItem>(listBoxItems);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveDown<StageItem>(listBoxItems);
		}

		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.MoveUp<StageItem>(listBoxItems);
		}

		/// <summary>
		/// Uses the container's rendered height rather than the item's Height. For example, with a
		/// 600-high stage and a 200-high container, Top becomes 200.
		/// </summary>
		private void CommandBindingCenterVertically_Executed(object sender, ExecutedRoutedEventArgs e) {
			foreach (StageItem item in stageWithPicture.Stage.SelectedItems<StageItem>()) {
				StageItemContainer container = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(item) as StageItemContainer;
				
				item.Top = (stageWithPicture.Stage.ActualHeight  - container.ActualHeight) / 2;
			}
		}

		/// <summary>
		/// Same as vertical centering but along the width: with an 800-wide stage and a 300-wide
		/// container, Left becomes 250.
		/// </summary>
		private void CommandBindingCenterHorizontally_Executed(object sender, ExecutedRoutedEventArgs e) {
			foreach (StageItem item in stageWithPicture.Stage.SelectedItems<StageItem>()) {
				StageItemContainer container = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(item) as StageItemContainer;
				
				item.Left = (stageWithPicture.Stage.ActualWidth  - container.ActualWidth) / 2;
			}
		}

		/// <summary>
		/// The stage's primary selected item is the reference. Every selected item that is not
		/// limited to resizing its height takes the reference's Left and Width. A ResizeKeepRatio
		/// item then recalculates its height from its original proportions; for example, a new
		/// width of 300 with a 600x400 original gives a height of 200.
		/// </summary>
		private void CommandBindingAlignHorizontally_Executed(object sender, ExecutedRoutedEventArgs e) {
			StageItemContainer container = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(stageWithPicture.Stage.SelectedItem) as StageItemContainer;
			
			foreach (StageItem item in stageWithPicture.Stage.SelectedItems<StageItem>()) {
				if (item.ResizeMode != StageItem.ResizeModes.ResizeHeight) {
					StageItemContainer container2 = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(item) as StageItemContainer;

					item.Left = container.Left;
					item.Width = container.Width;
					if (item.ResizeMode == StageItem.ResizeModes.ResizeKeepRatio)
						item.Height = item.Width / item.OriginalWidth * item.OriginalHeight;
				}
			}
		}

		/// <summary>
		/// The vertical counterpart of AlignHorizontally: items limited to resizing their width are
		/// skipped, and the others take the reference's Top and Height. For a ResizeKeepRatio item,
		/// a height of 200 with a 600x400 original gives a width of 300.
		/// </summary>
		private void CommandBindingAlignVertically_Executed(object sender, ExecutedRoutedEventArgs e) {
			StageItemContainer container = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(stageWithPicture.Stage.SelectedItem) as StageItemContainer;
			
			foreach (StageItem item in stageWithPicture.Stage.SelectedItems<StageItem>()) {
				if (item.ResizeMode != StageItem.ResizeModes.ResizeWidth) {
					StageItemContainer container2 = stageWithPicture.Stage.ItemContainerGenerator.ContainerFromItem(item) as StageItemContainer;

					item.Top = container.Top;
					item.Height = container.Height;
					if (item.ResizeMode == StageItem.ResizeModes.ResizeKeepRatio)
						item.Width = item.Height / item.OriginalHeight * item.OriginalWidth;
				}
			}
		}

		private void CommandBindingAddBox_Executed(object sender, ExecutedRoutedEventArgs e) {
			AddBox();
		}

		private void CommandBindingAddPicture_Executed(object sender, ExecutedRoutedEventArgs e) {
			AddPicture();
		}

	}

	/// <summary>
	/// Shared command instances handled by the Executed and CanExecute methods above. For each, the
	/// first argument is the display text, the second the command name.
	/// </summary>
	public static class StageCommands {
		public static readonly RoutedUICommand AddHeading = new RoutedUICommand("AddHeading", "AddHeading", typeof(StageCommands));
		public static readonly RoutedUICommand AddText = new RoutedUICommand("AddText", "AddText", typeof(StageCommands));
		public static readonly RoutedUICommand AddSearch = new RoutedUICommand("AddSearch", "AddSearch", typeof(StageCommands));
		public static readonly RoutedUICommand AddBox = new RoutedUICommand("AddBox", "AddBox", typeof(StageCommands));
		public static readonly RoutedUICommand AddPicture = new RoutedUICommand("AddPicture", "AddPicture", typeof(StageCommands));

		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(StageCommands));

		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(StageCommands));
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(StageCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(StageCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(StageCommands));

		public static readonly RoutedUICommand CenterVertically = new RoutedUICommand("CenterVertically", "CenterVertically", typeof(StageCommands));
		public static readonly RoutedUICommand CenterHorizontally = new RoutedUICommand("CenterHorizontally", "CenterHorizontally", typeof(StageCommands));
		public static readonly RoutedUICommand AlignHorizontally = new RoutedUICommand("AlignHorizontally", "AlignHorizontally", typeof(StageCommands));
		public static readonly RoutedUICommand AlignVertically = new RoutedUICommand("AlignVertically", "AlignVertically", typeof(StageCommands));
	}
}
