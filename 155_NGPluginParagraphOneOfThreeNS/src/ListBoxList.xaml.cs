/*
 * Provides a user control that edits an ordered, observable list of OneOfThreeListItem entries,
 * each holding an HTML string, through routed commands, drag and drop, and the clipboard. Command
 * handlers add, edit, delete and move entries, and Items is the collection they change. Reordering
 * by mouse puts a DragDataSortManual payload on the drag, then DragOver, Drop and
 * NGUI.ApplyManualSort read it back and reorder Items. Copy and cut store the selection in two
 * formats, a custom one with the HTML strings and plain text. Paste reads either format back
 * through InsertItems. The static class at the end declares the commands that the handlers respond
 * to.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace NGPluginParagraphOneOfThreeNS
{
  /// <summary>
  /// Interaktionslogik für ListBoxList.xaml
  /// </summary>
  public partial class ListBoxList : UserControl
  {
    /// <summary>
    /// Custom clipboard format name. Data stored under it is a string array of item HTML, so a
    /// paste restores the items exactly rather than through a plain-text round trip.
    /// </summary>
    const string DataFormatParagraphListItem = "w2dng.paragraphlist.item";

    /// <summary>
    /// Session is only passed on to WindowEditListItem when an item is added or edited.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxList), new UIPropertyMetadata());
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }
    /// <summary>
    /// Created once in the constructor and never replaced; the handlers add to, remove from and
    /// insert into this same instance.
    /// </summary>
    public ObservableCollection<OneOfThreeListItem> Items { get; private set; }

    public ListBoxList()
    {
      InitializeComponent();
      this.Items = new ObservableCollection<OneOfThreeListItem>();
    }

    private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
    {
    }

    private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      this.AddItem();
    }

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
      // The selected items are copied first, so removing from Items, which can change
      // SelectedItems, never happens while that collection is being enumerated.
      List<OneOfThreeListItem> itemsToDelete = new List<OneOfThreeListItem>();
      foreach (OneOfThreeListItem item in this.innerListBox.SelectedItems)
      {
        itemsToDelete.Add(item);
      }
      foreach (OneOfThreeListItem item in itemsToDelete)
      {
        this.Items.Remove(item);
      }
    }

    private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Marking the event handled stops the CanExecute query from routing further, so this list
      // box alone decides whether the command is enabled.
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
    }

    private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToBottom<OneOfThreeListItem>(this.innerListBox);
    }

    private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
    }

    private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToTop<OneOfThreeListItem>(this.innerListBox);
    }

    private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveDown<OneOfThreeListItem>(this.innerListBox);
    }

    private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveUp<OneOfThreeListItem>(this.innerListBox);
    }

    private void AddItem()
    {
      // The editor gets a fresh item, and a null result means nothing is added. Otherwise the new
      // item is appended at the end, scrolled into view and made the only selection.
      OneOfThreeListItem newItem = WindowEditListItem.Show(this.Session, new OneOfThreeListItem(), this);
      if (newItem != null)
      {
        this.Items.Add(newItem);
        this.innerListBox.ScrollIntoView(newItem);
        this.innerListBox.SelectedItems.Clear();
        this.innerListBox.SelectedItem = newItem;
      }
    }


    private void InnerListBox_DragOver(object sender, DragEventArgs e)
    {
      // Drags are accepted only when the payload's InvokingControl is the very list box raising
      // the event, so payloads from other controls are ignored.
      DragDataSortManual<OneOfThreeListItem> dragData = e.Data.GetData(typeof(DragDataSortManual<OneOfThreeListItem>)) as DragDataSortManual<OneOfThreeListItem>;
      if ((dragData != null) && ((object)dragData.InvokingControl == sender))
      {
        ListBoxItem listBoxItem = NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);
        if (listBoxItem != null)
        {
          // Hovering over an unselected item shows a drop marker and allows a move. The flag says
          // whether the target lies after the drag start, e.g. DragIndex 1 over index 4 gives
          // true. Over a selected item the marker is cleared and no effect is allowed.
          if (!listBoxItem.IsSelected)
          {
            int index = this.innerListBox.ItemContainerGenerator.IndexFromContainer(listBoxItem);
            NGUI.DrawDropMarker(this.innerListBox, listBoxItem, index > dragData.DragIndex);
            e.Handled = true;
            e.Effects = DragDropEffects.Move;
          }
          else
          {
            NGUI.DrawDropMarker(this.innerListBox, null, false);
            e.Handled = false;
            e.Effects = DragDropEffects.None;
          }
        }
      }
    }

    private void InnerListBox_Drop(object sender, DragEventArgs e)
    {
      DragDataSortManual<OneOfThreeListItem> dragData = e.Data.GetData(typeof(DragDataSortManual<OneOfThreeListItem>)) as DragDataSortManual<OneOfThreeListItem>;
      if ((dragData != null) && ((object)dragData.InvokingControl == sender))
      {
        ListBoxItem listBoxItem = NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);
        if (listBoxItem != null)
        {
          // The target container's index and the same after-start comparison as in DragOver are
          // passed with the dragged items, so ApplyManualSort can place them before or after the
          // target in Items.
          int targetIndex = this.innerListBox.ItemContainerGenerator.IndexFromContainer(listBoxItem);
          NGUI.ApplyManualSort<OneOfThreeListItem>(this.Items, dragData.DraggedItems, targetIndex, targetIndex > dragData.DragIndex);
        }
      }
    }

    private void innerListBox_Drag(object sender, MouseEventArgs e)
    {
      // The payload carries the list box, the selected items and the list box's DragIndex, which
      // DragOver and Drop use to check the source and the direction.
      List<OneOfThreeListItem> items = NGUI.GetSelectedItems<OneOfThreeListItem>(this.innerListBox);
      if (items.Count > 0)
      {
        DataObject data = new DataObject();
        data.SetData(typeof(DragDataSortManual<OneOfThreeListItem>), new DragDataSortManual<OneOfThreeListItem>(this.innerListBox, items, this.innerListBox.DragIndex));
        // DoDragDrop blocks until the drag ends, so the marker is cleared and the Dragging flag is
        // reset only after the drop or cancel.
        DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
        NGUI.DrawDropMarker(this.innerListBox, null, false);
        this.innerListBox.Dragging = false;
      }
    }

    private void innerListBox_DragLeave(object sender, DragEventArgs e)
    {
      NGUI.DrawDropMarker(this.innerListBox, null, false);
      NGUI.DrawDropMarker(this.innerListBox, null);
    }

    private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      this.EditItem();
    }

    private void EditItem()
    {
      OneOfThreeListItem item = this.innerListBox.SelectedItem as OneOfThreeListItem;
      if (item != null)
      {
        WindowEditListItem.Show(this.Session, item, this);
      }
    }

    private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = this.innerListBox.SelectedItem != null;
    }

    private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Editing opens only when the double-clicked element sits inside a ListBoxItem, so
      // double-clicks on empty list area do nothing.
      ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
      if (item != null)
      {
        this.EditItem();
      }
    }

    private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
      e.Handled = true;
    }

    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Paste is enabled when either the custom item format or Unicode text is on the clipboard.
      // Otherwise CanExecute keeps its default of false.
      DataObject dataObject = System.Windows.Clipboard.GetDataObject() as DataObject;
      if (dataObject != null)
      {
        if (dataObject.GetDataPresent(DataFormatParagraphListItem) || dataObject.GetDataPresent(DataFormats.UnicodeText))
        {
          e.CanExecute = true;
          e.Handled = true;
        }
      }
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      this.CopyToClipboard(false);
    }

    private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      this.CopyToClipboard(true);
    }

    /// <summary>
    /// Each selected item adds its HTML to the array and one plain-text line to the builder. When
    /// cut is true, the item is then removed from Items. Both formats go into one DataObject, so
    /// other applications can read the text.
    /// </summary>
    private void CopyToClipboard(bool cut)
    {
      List<OneOfThreeListItem> selected = NGUI.GetSelectedItems<OneOfThreeListItem>(this.innerListBox);
      string[] list = new string[selected.Count];
      StringBuilder sb = new StringBuilder();
      int i = 0;
      foreach (OneOfThreeListItem item in selected)
      {
        list[i] = item.HTML;
        i++;
        sb.AppendLine(HTMLSerializer.HTMLToPlainText(item.HTML));
        if (cut)
        {
          this.Items.Remove(item);
        }
      }
      System.Windows.Clipboard.Clear();
      DataObject dataObject = new DataObject();
      dataObject.SetData(DataFormatParagraphListItem, list);
      dataObject.SetText(sb.ToString());
      System.Windows.Clipboard.SetDataObject(dataObject);
    }

    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DataObject dataObject = System.Windows.Clipboard.GetDataObject() as DataObject;
      if (dataObject != null)
      {
        // The custom format is tried first, so items copied from this control keep their HTML.
        // Plain text is used only when it is absent.
        if (dataObject.GetDataPresent(DataFormatParagraphListItem))
        {
          string[] list = dataObject.GetData(DataFormatParagraphListItem) as string[];
          if (list != null)
          {
            this.InsertItems(list);
          }
        }
        else if (dataObject.GetDataPresent(DataFormats.UnicodeText))
        {
          // Text is split into one item per line. For each line, carriage returns are dropped, and
          // when the second character is a tab the first two characters are cut, e.g. "a\tText"
          // becomes "Text". Remaining tabs are removed, and the trimmed line is converted to HTML.
          // A trailing newline gives a final empty string, which is converted and inserted like
          // any other line.
          string[] list = (dataObject.GetData(DataFormats.UnicodeText) as string).Split('\n');
          if (list.Length > 0)
          {
            for (int i = 0; i < list.Length; i++)
            {
              list[i] = list[i].Replace("\r", string.Empty);
              if (list[i].Length > 2 && list[i][1] == '\t')
              {
                list[i] = list[i].Substring(2);
              }
              list[i] = list[i].Replace("\t", string.Empty);
              list[i] = HTMLSerializer.PlainTextToHTML(list[i].Trim());
            }
            this.InsertItems(list);
          }
        }
      }
    }

    private void InsertItems(string[] htmls)
    {
      // New items go right after the first selected index, or at the end when nothing is selected.
      // E.g. with index 2 selected, three strings are inserted at 3, 4 and 5. The list box's index
      // is used directly as a position in Items.
      int insertIndex = 0;
      if (this.innerListBox.SelectedIndex != -1)
      {
        insertIndex = this.innerListBox.SelectedIndex + 1;
      }
      else
      {
        insertIndex = this.Items.Count;
      }
      // The old selection is cleared so that, afterwards, exactly the inserted items are selected.
      this.innerListBox.UnselectAll();
      foreach (string html in htmls)
      {
        OneOfThreeListItem item = new OneOfThreeListItem() { HTML = html };
        this.Items.Insert(insertIndex, item);
        insertIndex++;
        this.innerListBox.SelectedItems.Add(item);
      }
    }
  }

  /// <summary>
  /// Routed commands handled by ListBoxList. Each uses its name as both display text and command
  /// name, with this class as owner type.
  /// </summary>
  public static class ListBoxListCommands
  {
    public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxListCommands));
    public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(ListBoxListCommands));
  }
}
