/*
 * Lets the user maintain a list of menu items in a list box. Routed command handlers add, edit,
 * delete and reorder entries, a mouse drag reorders them, and the clipboard carries them both in a
 * private format and as tab-separated text. Every change goes through the control's Items
 * collection, and the list box's selection decides which entries a command acts on. Add and edit
 * open WindowEditItem with the control's Session, and paste inserts after the current selection
 * and selects what it inserted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;

namespace NGPluginParagraphFoodMenuNS
{
  public partial class ListBoxItems : UserControl
  {
    /// <summary>
    /// Clipboard format name under which CopyToClipboard stores the Items.ToString() text and paste
    /// reads it back through Items.ParseString; paste prefers it over plain Unicode text.
    /// </summary>
    const string DataFormatParagraphFoodMenuItem = "w2dng.paragraphfoodmenu.item";

    // -------------------------------- Bindókommandók

    private void CommandBinding_Executed( object sender, ExecutedRoutedEventArgs e )
    {
    }

    private void CommandBindingAdd_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      AddItem();
    }

    private void CommandBinding_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
    }

    private void CommandBindingDelete_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      e.CanExecute = innerListBox.SelectedItems.Count > 0;
    }

    private void CommandBindingDelete_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      DeleteItems();
    }

    private void DeleteItems()
    {
      // The selection is copied first so the removal loop does not enumerate SelectedItems while
      // removals may change it.
      List<Item> itemsToDelete = new List<Item>();
      foreach( Item item in innerListBox.SelectedItems )
      {
        itemsToDelete.Add( item );
      }
      foreach( Item item in itemsToDelete )
      {
        Items.Remove( item );
      }
    }

    private void CommandBindingEdit_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      EditItem();
    }

    private void CommandBindingEdit_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      // Edit works on one item, the primary SelectedItem, even when several entries are selected.
      e.CanExecute = innerListBox.SelectedItem != null;
    }

    private void CommandBindingMoveDown_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      // Marking the query handled stops it from routing further, so the enabled state comes only
      // from NGUI.CanMoveDown on this list box.
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveDown( innerListBox );
    }

    private void CommandBindingMoveToBottom_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      NGUI.MoveToBottom<Item>( innerListBox );
    }

    private void CommandBindingMoveUp_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveUp( innerListBox );
    }

    private void CommandBindingMoveToTop_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      NGUI.MoveToTop<Item>( innerListBox );
    }

    private void CommandBindingMoveDown_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      NGUI.MoveDown<Item>( innerListBox );
    }

    private void CommandBindingMoveUp_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      NGUI.MoveUp<Item>( innerListBox );
    }

    // --------------------------------- Metódusok
    
    private void AddItem()
    {
      // The new item reaches Items only if the dialog returns true, and is then selected and
      // scrolled into view; on cancel it is dropped.
      Item item = new Item();
      if( WindowEditItem.Show( item, Session, this ) )
      {
        Items.Add( item );
        innerListBox.SelectedItem = item;
        innerListBox.ScrollIntoView( item );
      }
    }

    private void EditItem()
    {
      // The dialog writes into the selected item itself and only on OK, so nothing is reinserted
      // and a cancelled edit leaves the item as it was.
      Item item = innerListBox.SelectedItem as Item;
      if( item != null )
      {
        WindowEditItem.Show( item, Session, this );
      }
    }

    private void innerListBox_MouseDoubleClick( object sender, MouseButtonEventArgs e )
    {
      // The editor opens only when NGUI.GetParent finds a ListBoxItem for the clicked element.
      if( NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject ) != null )
      {
        EditItem();
      }
    }

    // ---------------------------------- Drag and drop események

    private void InnerListBox_DragOver( object sender, DragEventArgs e )
    {
      // The effect starts as None, so no drop is offered unless the data is this list box's own
      // sort drag and the pointer is over an unselected entry.
      e.Handled = true;
      e.Effects = DragDropEffects.None;
      DragDataSortManual<Item> dragData = e.Data.GetData( typeof( DragDataSortManual<Item> )  ) as DragDataSortManual<Item>;
      if( dragData != null && dragData.InvokingControl == (ListBox)sender )
      {
        ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject );
        if( targetItem != null )
        {
          if( !targetItem.IsSelected )
          {
            int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer( targetItem );
            // The flag follows the drag direction: with DragIndex 2, hovering index 5 passes true
            // and hovering index 0 passes false.
            NGUI.DrawDropMarker( innerListBox, targetItem, targetIndex > dragData.DragIndex );
            e.Effects = DragDropEffects.Move;
          }
          else
          {
            // Hovering an entry that is itself selected, and so part of the drag, clears the
            // marker and leaves the effect at None.
            NGUI.DrawDropMarker( innerListBox, null, false );
          }
        }
      }
    }

    private void InnerListBox_Drop( object sender, DragEventArgs e )
    {
      DragDataSortManual<Item> dragData = e.Data.GetData( typeof( DragDataSortManual<Item> ) ) as DragDataSortManual<Item>;
      if( dragData != null && dragData.InvokingControl == (ListBox)sender )
      {
        ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>( e.OriginalSource as DependencyObject );
        if( targetItem != null )
        {
          int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer( targetItem );
          // Passes the same targetIndex > DragIndex flag that DragOver used to place the marker.
          NGUI.ApplyManualSort<Item>( Items, dragData.DraggedItems, targetIndex, targetIndex > dragData.DragIndex );
        }
      }
    }

    private void innerListBox_Drag( object sender, MouseEventArgs e )
    {
      List<Item> list = NGUI.GetSelectedItems<Item>( innerListBox );
      if( list.Count > 0 )
      {
        DataObject dataObj = new DataObject();
        dataObj.SetData( typeof( DragDataSortManual<Item> ), new DragDataSortManual<Item>( innerListBox, list, innerListBox.DragIndex ) );
        // DoDragDrop blocks until the drop ends or is cancelled, so the marker clean-up and the
        // Dragging reset below run after either outcome.
        DragDrop.DoDragDrop( this, dataObj, DragDropEffects.Move );
        NGUI.DrawDropMarker( innerListBox, null, false );
        innerListBox.Dragging = false;
      }
    }

    private void CommandBindingCopy_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      CopyToClipboard( false );
    }

    private void CommandBindingCut_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      CopyToClipboard( true );
    }

    private void CommandBindingPaste_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;
      if( dataObject != null )
      {
        if( dataObject.GetDataPresent( DataFormatParagraphFoodMenuItem ) )
        {
          string s = dataObject.GetData( DataFormatParagraphFoodMenuItem ) as string;
          if( s != null )
          {
            Items items = new Items();
            items.ParseString( s );
            if( items.Count > 0 )
            {
              InsertItems( items );
            }
          }
        }
        else if( dataObject.GetDataPresent( DataFormats.UnicodeText ) )
        {
          string s = (string)dataObject.GetData( DataFormats.UnicodeText );
          Item item = null;
          Items items = new Items();
          // Rows are split on CRLF with empty rows dropped. A two-cell row starts a new item, a
          // single-cell row adds its text as HTML to the latest item's Summary, and other rows are
          // skipped. For example, rows Soup<TAB>3.50 and Hot tomato give one item with Caption
          // Soup, Price 3.50 and the converted line in its Summary. A single-cell row before any
          // item is ignored.
          foreach( string row in s.Split( new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries ) )
          {
            string[] cells = row.Split( '\t' );
            if( cells.Length == 2 )
            {
              item = new Item() { Caption = cells[0], Price = cells[1] };
              items.Add( item );
            }
            if( cells.Length == 1 && item != null )
            {
              item.Summary += HTMLSerializer.PlainTextToHTML( cells[0] );
            }
          }
          if( items.Count > 0 )
          {
            InsertItems( items );
          }
        }
      }
    }

    void InsertItems( Items items )
    {
      int insertIndex = 0;
      // Inserts after the selected entry, or appends when nothing is selected: with SelectedIndex
      // 2 and three items, they go to indexes 3, 4 and 5.
      if( innerListBox.SelectedIndex != -1 )
      {
        insertIndex = innerListBox.SelectedIndex + 1;
      }
      else
      {
        insertIndex = Items.Count;
      }
      // The selection is cleared only after insertIndex is read, and each inserted item is then
      // added to it, so afterwards exactly the pasted items are selected.
      innerListBox.UnselectAll();
      foreach( Item item in items )
      {
        Items.Insert( insertIndex, item );
        insertIndex++;
        innerListBox.SelectedItems.Add( item );
      }
    }

    private void CommandBindingCopyCut_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      e.CanExecute = innerListBox.SelectedItems.Count > 0;
      e.Handled = true;
    }

    private void CommandBindingPaste_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;
      if( dataObject != null )
      {
        // When the clipboard holds neither format, or is not a DataObject, CanExecute keeps its
        // default of false and the event stays unhandled.
        if( dataObject.GetDataPresent( DataFormatParagraphFoodMenuItem ) || dataObject.GetDataPresent( DataFormats.UnicodeText ) )
        {
          e.CanExecute = true;
          e.Handled = true;
        }
      }
    }

    private void CopyToClipboard( bool cut )
    {
      List<Item> list = NGUI.GetSelectedItems<Item>( innerListBox );
      // Builds two forms of the same selection: the Items serialization for this control's paste,
      // and tab-separated text with each Summary converted to plain text.
      StringBuilder htmlForTextFormat = new StringBuilder();
      Items items = new Items();
      foreach( Item item in list )
      {
        items.Add( item );
        htmlForTextFormat.Append( item.Caption );
        htmlForTextFormat.Append( "\t" );
        htmlForTextFormat.Append( item.Price );
        if( item.Summary != "" )
        {
          htmlForTextFormat.AppendLine();
          htmlForTextFormat.AppendLine( HTMLSerializer.HTMLToPlainText( item.Summary ) );
        }
        if( cut )
        {
          // Cut removes each item from Items as it is copied; the loop walks the list returned by
          // GetSelectedItems, not SelectedItems.
          this.Items.Remove( item );
        }
      }
      Clipboard.Clear();
      DataObject dataObject = new DataObject();
      dataObject.SetData( DataFormatParagraphFoodMenuItem, items.ToString() );
      dataObject.SetText( htmlForTextFormat.ToString() );
      Clipboard.SetDataObject( dataObject );
    }

    private void CommandBindingSettings_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      WindowSettings.Show( Session, this );
    }
  }
}
