using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ZalvaRo.UI;

namespace NGPluginParagraphFactsNS
{
  /// <summary>
  /// Interaction logic for ListBoxFactsEditable.xaml
  /// </summary>
  public partial class ListBoxFactsEditable : UserControl
  {
    /// <summary>
    /// Holds the entries the list shows and edits. The constructor sets a fresh collection, so it
    /// is not null unless a caller assigns null.
    /// </summary>
    public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemFact>), typeof(ListBoxFactsEditable), new UIPropertyMetadata(null));
    /// <summary>
    /// List of ListItemFact objects.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<ListItemFact> ListItems
    {
      get { return (ObservableCollection<ListItemFact>)GetValue(ListItemsProperty); }
      set { SetValue(ListItemsProperty, value); }
    }

    /// <summary>
    /// The session is passed on to the edit and settings dialogs.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(ListBoxFactsEditable), new UIPropertyMetadata(null));

    /// <summary>
    /// The ZalvaRo session.
    /// </summary>
    [System.ComponentModel.Category("Common Properties")]
    public ZalvaRo.NGSession Session
    {
      get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(Settings), typeof(ListBoxFactsEditable), new UIPropertyMetadata(null));

    /// <summary>
    /// The Settings object.
    /// </summary>
    public Settings Settings
    {
      get { return (Settings)GetValue(SettingsProperty); }
      set { SetValue(SettingsProperty, value); }
    }

    /// <summary>
    /// ctor.
    /// </summary>
    public ListBoxFactsEditable()
    {
      // Initialize the list.
      this.ListItems = new ObservableCollection<ListItemFact>();
      // ListItems is set before InitializeComponent, so any binding made while the XAML loads
      // already sees a collection.
      InitializeComponent();
    }

    private void CommandBindingAddNew_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      AddNew();
    }

    /// <summary>
    /// Edit works on a single item, the SelectedItem, even when several items are selected.
    /// </summary>
    private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = listBoxFacts.SelectedItem != null;
    }

    private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      EditItem();
    }

    /// <summary>
    /// Delete is enabled when at least one item is selected. A multi-selection is deleted as a
    /// whole.
    /// </summary>
    private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      if (listBoxFacts.SelectedItems != null && listBoxFacts.SelectedItems.Count > 0)
        e.CanExecute = true;
      e.Handled = true;
    }

    private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DeleteItems();
    }

    /// <summary>
    /// MoveToTop shares this check with MoveUp, so both are disabled under the same conditions.
    /// </summary>
    private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveUp(listBoxFacts);
    }

    /// <summary>
    /// MoveToBottom shares this check with MoveDown.
    /// </summary>
    private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveDown(listBoxFacts);
    }

    private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveUp<ListItemFact>(listBoxFacts);
    }

    private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveDown<ListItemFact>(listBoxFacts);
    }

    private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToTop<ListItemFact>(listBoxFacts);
    }

    private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToBottom<ListItemFact>(listBoxFacts);
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard(false);
    }

    /// <summary>
    /// A double click is ignored unless it lands inside a ListBoxItem. This keeps clicks on empty
    /// space or on the scrollbar from opening the editor.
    /// </summary>
    private void listBoxFacts_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
      if (item == null) return;
      EditItem();
    }

    /// <summary>
    /// Private clipboard format name. Copy writes it and Paste and CanPaste read it, so all three
    /// must use the same string.
    /// </summary>
    const string DataFormatParagraphFactsItem = "w2dng.paragraphfacts.item";     

    /// <summary>
    /// Effects starts as None and only becomes Move over an unselected item of this same list.
    /// Drags coming from other controls are refused.
    /// </summary>
    private void listBoxFacts_DragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      e.Effects = DragDropEffects.None;

      // getting drag objects.
      DragDataListItemFact dragData = e.Data.GetData(typeof(DragDataListItemFact)) as DragDataListItemFact;
      // not our instance -> nothing to do.
      if (dragData == null || dragData.InvokingControl != sender) return;
      // get the current item the dragging object is over.
      ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
      // no item -> nothing to do.
      if (targetItem == null) return;
      // if the target item is not selected, draw a drop hint for inserting,
      // else delete the drop hint.
      if (!targetItem.IsSelected)
      {
        // get the target item index.
        int indexTargetItem = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(targetItem);
        // draw drop hint. If we drag upwards, show the lower border indicator, since the dragging item will be inserted before the current item.
        // Other way round we show the upper border indicator.
        NGUI.DrawDropMarker(listBoxFacts, targetItem, indexTargetItem > dragData.DragIndex);
        // allow dragging.
        e.Effects = DragDropEffects.Move;
      }
      else
        // no target, delete hint.
        NGUI.DrawDropMarker(listBoxFacts, null, false);
    }

    /// <summary>
    /// The insert direction matches the drop marker. With DragIndex 1 and target 3, items go after
    /// the target; with target 0 they go before it.
    /// </summary>
    private void listBoxFacts_Drop(object sender, DragEventArgs e)
    {
      // getting drag objects.
      DragDataListItemFact dragData = e.Data.GetData(typeof(DragDataListItemFact)) as DragDataListItemFact;
      // if not our object -> nothing to do.
      if (dragData == null || dragData.InvokingControl != sender) return;
      // get the current item the dragging object is over.
      ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
      // if no item -> nothing to do.
      if (targetItem == null) return;
      // get the target item index.
      int indexTargetItem = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(targetItem);
      // sort and insert items.
      NGUI.ApplyManualSort<ListItemFact>(ListItems, dragData.DraggedItems, indexTargetItem, indexTargetItem >= dragData.DragIndex);
      // updating state of all relaying commands.
      CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// DoDragDrop blocks until the drop ends. The marker is cleared and Dragging is reset
    /// afterwards whether the drop succeeded or was cancelled.
    /// </summary>
    private void listBoxFacts_Drag(object sender, MouseEventArgs e)
    {
      // get selected items.
      var selectedItems = NGUI.GetSelectedItems<ListItemFact>(listBoxFacts);
      // no selected items -> nothing to do.
      if (selectedItems.Count <= 0) return;
      // create encapsulating data object.
      DataObject data = new DataObject();
      // add dragdata to data object. Dragdata contains the selected data and our control.
      data.SetData(typeof(DragDataListItemFact), new DragDataListItemFact(listBoxFacts, selectedItems, listBoxFacts.DragIndex));
              
      // start dragging. This call is blocking.
      DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
              
      // draging ended. remove any hints if given.
      NGUI.DrawDropMarker(listBoxFacts, null, false);
              
      // no dragging operation.
      listBoxFacts.Dragging = false;
    }

    /// <summary>
    /// The limit is checked before inserting. With 3 items and 3 pasted, the total is 6, so the
    /// whole paste is refused and nothing is added.
    /// </summary>
    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DataObject objClipboardData = Clipboard.GetDataObject() as DataObject;

      // Check if right format is present.
      if (objClipboardData != null && objClipboardData.GetDataPresent(DataFormatParagraphFactsItem))
      {
        // get string from clipboard.
        string clipboardString = objClipboardData.GetData(DataFormatParagraphFactsItem) as string;
        if (clipboardString != null)
        {
          // Parse string and create Facts.
          IEnumerable<ListItemFact> Facts = NGPluginParagraphFacts.StringToItems(clipboardString);
          // The loop counts the parsed items. If Facts is a lazy sequence, it is enumerated again
          // by InsertItems.
          int count = ListItems.Count;
          foreach(ListItemFact item in Facts)
            count++;
          // The list holds at most five entries. AddNew enforces the same limit.
          if(count > 5)
          {
            MessageBox.Show((string)Resources["ressourceMaxText"],
                                (string)Resources["ressourceMaxCaption"],
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return;
          }
          // Insert Facts.
          InsertItems(Facts);
        }
      }
    }

    /// <summary>
    /// Cut copies first and then removes the items. The clipboard therefore holds them even after
    /// they leave the list.
    /// </summary>
    private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard(true);
    }

    private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = listBoxFacts.SelectedItems.Count > 0;
      e.Handled = true;
    }

    /// <summary>
    /// When the format is absent, Handled and CanExecute are left alone. The command stays disabled
    /// unless another handler enables it.
    /// </summary>
    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      DataObject objClipboardData = Clipboard.GetDataObject() as DataObject;
      if (objClipboardData != null && objClipboardData.GetDataPresent(DataFormatParagraphFactsItem))
      {
        e.CanExecute = true;
        e.Handled = true;
      }
    }

    /// <summary>
    /// The dialog text differs for one item and for several. The count goes into the
    /// confirmDeleteMulti format string.
    /// </summary>
    private void DeleteItems()
    {
      string message="";
      if (listBoxFacts.SelectedItems.Count == 1)
      {
        message = (string)this.FindResource("confirmDeleteSingle");
      }
      else
      {
        message = string.Format((string)this.FindResource("confirmDeleteMulti"), listBoxFacts.SelectedItems.Count);
      }

      var result = MessageBox.Show(message,
        (string)this.FindResource("confirmDelete"),
        MessageBoxButton.OKCancel,
        MessageBoxImage.Question);

      if (result == MessageBoxResult.OK)
      {
        // The selection is copied to an array first. Removing items from ListItems changes
        // SelectedItems, which would break a loop over it directly.
        ListItemFact[] arrayItemsToDelete = new ListItemFact[listBoxFacts.SelectedItems.Count];
        listBoxFacts.SelectedItems.CopyTo(arrayItemsToDelete, 0);
        foreach (ListItemFact itemToDelete in arrayItemsToDelete)
        {
          ListItems.Remove(itemToDelete);
        }
      }
    }

    /// <summary>
    /// No new item is created and no editor is opened once five entries exist.
    /// </summary>
    private void AddNew()
    {
      if(ListItems.Count >= 5)
      {
        MessageBox.Show((string)Resources["ressourceMaxText"],
                      (string)Resources["ressourceMaxCaption"], 
                      MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return;
      }          

      // The new item is added only if the editor returns true. A cancelled editor leaves the list
      // unchanged.
      ListItemFact newItem = new ListItemFact();
      // Open editor.
      if (WindowEditFact.Show(
        this.Session,
        newItem,
        this))
      {
        ListItems.Add(newItem);
        listBoxFacts.SelectedItem = newItem;
        listBoxFacts.ScrollIntoView(newItem);
        return;
      }
    }

    /// <summary>
    /// The item is edited in place, so nothing is added or removed afterwards.
    /// </summary>
    private void EditItem()
    {
      ListItemFact itemToEdit = listBoxFacts.SelectedItem as ListItemFact;
      if (itemToEdit != null)
      {
        WindowEditFact.Show(Session, itemToEdit, this);
      }
    }

    /// <summary>
    /// With no selection the item is appended; otherwise it goes right after the selected item.
    /// </summary>
    private void InsertItem(ListItemFact item)
    {
      // Insert behind selected item.
      if (listBoxFacts.SelectedIndex == -1)
        ListItems.Add(item);
      else
        ListItems.Insert(listBoxFacts.SelectedIndex + 1,item);
      // select and scroll into new item view.
      listBoxFacts.SelectedItem = item;
      listBoxFacts.ScrollIntoView(listBoxFacts.SelectedItem);
    }

    /// <summary>
    /// Insert or add facts.
    /// </summary>
    private void InsertItems(IEnumerable<ListItemFact> Facts)
    {
      // Insert behind selected item.
      int index = 0;
      // Example: with selected index 1, pasted items go in at 2, 3 and so on, keeping their order.
      // With no selection they are appended at the end.
      if (listBoxFacts.SelectedIndex != -1)
        index = listBoxFacts.SelectedIndex + 1;
      else
        index = ListItems.Count;

      // Unselect all.
      listBoxFacts.UnselectAll();
      // Now insert all behind the selection.
      foreach(ListItemFact item in Facts)
      {
        // ContainerFromItem returns null if no container has been generated for the item yet, for
        // example when it is not realised. The item is then selected through SelectedItems.
        ListItems.Insert(index,item);
        index++;
        // Make item selected.
        ListBoxItem container = listBoxFacts.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
        if (container != null)
          container.IsSelected = true;
        else
          listBoxFacts.SelectedItems.Add(item);
      }
    }

    /// <summary>
    /// Copy selected items to clipboard.
    /// </summary>
    private void CopyToClipboard(bool cut)
    {
      // The selected items are taken before the clipboard changes. Cut then removes exactly the
      // items that were copied.
      var selectedItems = NGUI.GetSelectedItems<ListItemFact>(listBoxFacts);
      // Clear clipboard
      Clipboard.Clear();
      // Copy selected items into clipboard.
      DataObject objToClipboard = new DataObject();
      // The items are stored as a string built by ItemsToString. StringToItems parses them back
      // when pasting.
      objToClipboard.SetData(DataFormatParagraphFactsItem, NGPluginParagraphFacts.ItemsToString(selectedItems));
      Clipboard.SetDataObject(objToClipboard);
      // Remove items if cut.
      if (cut)
      {
        foreach (ListItemFact currentItem in selectedItems)
          ListItems.Remove(currentItem);
      }
   }

    private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      WindowConfig.Show(Session, Settings, this);
    }
  }

  /// <summary>
  /// Commands provides by ListBoxFactsEditable.
  /// </summary>
  public static class ListBoxFactsEditableCommands
  {
    /// <summary>
    /// The second argument is the command name. The first is the display text.
    /// </summary>
    public static readonly RoutedUICommand Edit = new RoutedUICommand(
      "Edit", "Edit", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand(
      "Delete", "Delete", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand AddNew = new RoutedUICommand(
      "Add New", "AddNew", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand MoveUp = new RoutedUICommand(
      "Move up", "MoveUp", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand MoveDown = new RoutedUICommand(
      "Move down", "MoveDown", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand MoveToTop = new RoutedUICommand(
      "Move top", "MoveToTop", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand(
      "Move bottom", "MoveToBottom", typeof(ListBoxFactsEditableCommands));
    public static readonly RoutedUICommand Settings = new RoutedUICommand(
      "Settings", "Settings", typeof(ListBoxFactsEditableCommands));

  }
}
