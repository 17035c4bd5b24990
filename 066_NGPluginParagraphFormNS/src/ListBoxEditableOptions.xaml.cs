/*
 * A WPF user control that edits an ordered list of NGFormOption entries in a list box. ReadFrom
 * fills Items with clones of a source list, routed command handlers add, edit, delete, reorder,
 * copy, cut and paste entries, and SaveTo copies the edited entries into a target collection.
 * Adding, editing and making an entry default all pass through SetUnique, which clears the default
 * flag on the other entries when the touched entry is default. Drag-and-drop reordering is
 * accepted only when the drag started in this same list box; NGUI helpers draw the drop marker and
 * apply the move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
  public partial class ListBoxEditableOptions : UserControl
  {
    /// <summary>
    /// Passed on to WindowEditOption when an entry is added or edited; defaults to null.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableOptions), new PropertyMetadata(null));
    /// <summary>
    /// The metadata default is null; the constructor assigns a fresh collection to each instance so
    /// no two controls share one list.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<NGFormOption>), typeof(ListBoxEditableOptions), new UIPropertyMetadata(null));

    public ListBoxEditableOptions()
    {
      // Assigned before InitializeComponent, so anything bound while the XAML loads finds a
      // non-null collection.
      Items = new ObservableCollection<NGFormOption>();
      InitializeComponent();
    }

    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    public bool HasItems
    {
      get { return Items.Count > 0; }
    }

    /// <summary>
    /// Scans Items and returns true at the first entry that is default; an empty list gives false.
    /// </summary>
    public bool HasDefault
    {
      get
      {
        foreach(NGFormOption o in Items)
        {
          if(o.IsDefault) return true;
        }
        return false;
      }
    }
    
    public ObservableCollection<NGFormOption> Items
    {
      get { return (ObservableCollection<NGFormOption>)GetValue(ItemsProperty); }
      set { SetValue(ItemsProperty, value); }
    }

    /// <summary>
    /// The first entry added to an empty list is flagged default before the dialog opens. A null
    /// result from the dialog adds nothing. Otherwise SetUnique runs after the Add, so a new
    /// default entry takes the flag from the others.
    /// </summary>
    private void AddItem()
    {
      NGFormOption o = new NGFormOption();
      if (Items.Count == 0) o.IsDefault = true;
      o = WindowEditOption.Show(o, Session, this);
      if (o != null) 
      {
        Items.Add(o);
        SetUnique(o);
      }
    }
    
    /// <summary>
    /// Clears the target and adds the same object references that Items holds, not copies.
    /// </summary>
    public void SaveTo(ObservableCollection<NGFormOption> list)
    {
      list.Clear();
      foreach(NGFormOption o in Items)
      {
        list.Add(o);
      }
    }

    /// <summary>
    /// Stores the result of Clone for each source entry, so edits here act on those results and not
    /// on the source's entries.
    /// </summary>
    public void ReadFrom(ObservableCollection<NGFormOption> list)
    {
      Items.Clear();
      foreach(NGFormOption o in list)
      {
        Items.Add(o.Clone());
      }
    }

    private void DeleteItems()
    {
      if(listBox.SelectedItems.Count >= 0)
      {
        // The selection is copied into an array first, because each Remove changes SelectedItems,
        // which would otherwise be enumerated while it changes.
        NGFormOption[] itemsToDelete = new NGFormOption[listBox.SelectedItems.Count];
        listBox.SelectedItems.CopyTo(itemsToDelete, 0);
        foreach(NGFormOption o in itemsToDelete)
        {
          Items.Remove(o);
        }
      }
    }

    /// <summary>
    /// The dialog's result is handed only to SetUnique; it is not inserted into Items, and a null
    /// result does nothing there.
    /// </summary>
    private void EditItem()
    {
      if(listBox.SelectedItem != null) 
      {
        SetUnique(WindowEditOption.Show((NGFormOption)listBox.SelectedItem, Session, this));
      }
    }

    /// <summary>
    /// Acts only for a non-null entry that is default; every other entry, compared by reference,
    /// has IsDefault cleared. Example: A is default and B, C are not; after C is flagged and
    /// SetUnique(C) runs, only C is default.
    /// </summary>
    private void SetUnique(NGFormOption unique)
    {
      if(unique != null && unique.IsDefault)
      {
        foreach(NGFormOption o in Items)
        {
          if(o != unique)
          {
            o.IsDefault = false;
          }
        }
      }
    }

    /// <summary>
    /// Builds one caption per line and, when cut is true, removes each copied entry from Items in
    /// the same loop; the text is then placed on the clipboard as plain text.
    /// </summary>
    private void CopyToClipboard(bool cut)
    {
      List<NGFormOption> selectedItems = NGUI.GetSelectedItems<NGFormOption>(listBox);
      StringBuilder captions = new StringBuilder();
      foreach(NGFormOption o in selectedItems)
      {
        captions.AppendLine(o.Caption);
        if(cut)
        {
          Items.Remove(o);
        }
      }
      // Removes the trailing line break added by the last AppendLine. With a two-character
      // newline, captions A and B become "A" newline "B".
      if(captions.Length > 2) captions.Length -= 2;
      Clipboard.Clear();
      DataObject dataObject = new DataObject();    
      dataObject.SetText(captions.ToString());    
      Clipboard.SetDataObject(dataObject);    
    }

    /// <summary>
    /// Splits Unicode clipboard text on line feeds and strips carriage returns, tabs and
    /// surrounding whitespace from each piece. Text written by CopyToClipboard therefore comes back
    /// as the same captions. Empty pieces stay in the array and are skipped by InsertItems.
    /// </summary>
    private void PasteFromClipboard()
    {
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;    
      if (dataObject != null && dataObject.GetDataPresent(DataFormats.UnicodeText))    
      {    
        string[] options = (dataObject.GetData(DataFormats.UnicodeText) as string).Split(new char[] {'\n'});
        if(options.Length > 0)
        {
          for(int i = 0; i < options.Length; i++)
          {
            options[i] = options[i].Replace("\r", string.Empty);
            options[i] = options[i].Replace("\t", string.Empty);
            options[i] = options[i].Trim();
          }
          InsertItems(options);
        }
      }    
    }

    /// <summary>
    /// Inserts new entries just after the selected entry, or at the end when nothing is selected.
    /// Example: with index 1 selected and lines "x", "" and "y", x lands at 2 and y at 3, and the
    /// empty line is skipped.
    /// </summary>
    private void InsertItems(string[] options)
    {
      int index = 0;
      if(listBox.SelectedIndex != -1) 
      {
        index = listBox.SelectedIndex + 1;
      }
      else
      {
        index = Items.Count;
      }
      // The insertion index is read before the selection is cleared, so at the end only the
      // inserted entries are selected.
      listBox.UnselectAll();
      foreach(string option in options)
      {
        if(option != string.Empty)
        {
          NGFormOption o = new NGFormOption();
          o.Caption = option;
          Items.Insert(index, o);
          index++;
          listBox.SelectedItems.Add(o);
        }
      }
    }

    /****************************************
    * Control Event Handlers
    ****************************************/
    private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      AddItem();
    }

    private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveUp(listBox);
    }

    private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveDown(listBox);
    }

    private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveUp<NGFormOption>(listBox);
    }

    private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveDown<NGFormOption>(listBox);
    }

    private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DeleteItems();
    }

    private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      EditItem();
    }

    private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = listBox.SelectedItem != null;
      e.Handled = true;
    }

    /// <summary>
    /// Enabled for any non-empty selection, including several entries, whereas Edit looks only at
    /// the single SelectedItem.
    /// </summary>
    private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      if(listBox.SelectedItems != null && listBox.SelectedItems.Count > 0)
      {
        e.CanExecute = true;
      }
      e.Handled = true;
    }

    /// <summary>
    /// Only a double-click that lands inside a ListBoxItem opens the editor; a double-click on
    /// empty list space does nothing.
    /// </summary>
    private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if(NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
      {
        EditItem();
      }
    }

    /// <summary>
    /// Packs the list box, the selected entries and the list box's DragIndex into a
    /// DragDataFormOption and starts a move drag. DoDragDrop blocks until the drag ends; afterwards
    /// the marker is cleared and the Dragging flag is reset.
    /// </summary>
    private void listBox_Drag(object sender, MouseEventArgs e)
    {
      List<NGFormOption> selection = NGUI.GetSelectedItems<NGFormOption>(listBox);
      if(selection.Count > 0)
      {
        DataObject data = new DataObject();
        data.SetData(typeof(DragDataFormOption), new DragDataFormOption(listBox, selection, listBox.DragIndex));
        DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
        NGUI.DrawDropMarker(listBox, null, false);
        listBox.Dragging = false;
      }
    }
    
    private void listBox_DragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      // Effects start as None, so the drop is refused unless the data came from this same list box
      // and the pointer is over an unselected item.
      e.Effects = DragDropEffects.None;
      DragDataFormOption dragData = e.Data.GetData(typeof(DragDataFormOption)) as DragDataFormOption;
      if(dragData != null && dragData.InvokingControl == (ListBox)sender)
      {
        ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
        if(item != null)
        {
          if(!item.IsSelected)
          {
            int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
            // The last argument is true when the target lies below the drag start, e.g. dragging
            // from index 1 over index 4.
            NGUI.DrawDropMarker(listBox, item, index > dragData.DragIndex);
            e.Effects = DragDropEffects.Move;
          }
          else
          {
            NGUI.DrawDropMarker(listBox, null, false);
          }
        }
      }
    }

    private void listBox_DragLeave(object sender, DragEventArgs e)
    {
      NGUI.DrawDropMarker(listBox, null, false);
    }

    private void listBox_Drop(object sender, DragEventArgs e)
    {
      DragDataFormOption dragData = e.Data.GetData(typeof(DragDataFormOption)) as DragDataFormOption;
      if(dragData != null && dragData.InvokingControl == (ListBox)sender)
      {
        ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
        if(item != null)
        {
          int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
          // The flag is true when the target index is at or after DragIndex, so the dragged
          // entries are placed after the target; otherwise they go before it.
          NGUI.ApplyManualSort<NGFormOption>(Items, dragData.DraggedItems, index, (index >= dragData.DragIndex));
          // Makes WPF query the CanExecute handlers again, so the move buttons reflect the new
          // order.
          CommandManager.InvalidateRequerySuggested();
        }
      }
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard(false);
    }

    private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = listBox.SelectedItems.Count > 0;
      e.Handled = true;
    }

    private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard(true);
    }

    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      PasteFromClipboard();
    }

    /// <summary>
    /// When the clipboard holds no Unicode text the event stays unhandled and CanExecute keeps its
    /// default of false.
    /// </summary>
    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;    
      if (dataObject != null && dataObject.GetDataPresent(DataFormats.UnicodeText))    
      {    
        e.CanExecute = true;
        e.Handled = true;
      }    
    }

    private void CommandBindingMakeDefault_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Disabled for an entry that is already default.
      e.CanExecute = listBox.SelectedItem != null && !((NGFormOption)listBox.SelectedItem).IsDefault;
      e.Handled = true;
    }

    private void CommandBindingMakeDefault_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGFormOption o = listBox.SelectedItem as NGFormOption;
      if(o != null)
      {
        o.IsDefault = true;
        SetUnique(o);
      }
    }

    private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToTop<NGFormOption>(listBox);
    }

    private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToBottom<NGFormOption>(listBox);
    }
  }

  /// <summary>
  /// Routed commands matching the handler names above, with MakeDefault in place of Config.
  /// </summary>
  public static class ListBoxEditableOptionsCommands
  {
    public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxEditableOptionsCommands));
    public static readonly RoutedUICommand MakeDefault = new RoutedUICommand("MakeDefault", "MakeDefault", typeof(ListBoxEditableOptionsCommands));
  }
}
