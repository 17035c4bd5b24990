/*
 * A WPF user control that keeps an ObservableCollection of NGFormItem form elements in a list box
 * and lets the user add, edit, delete, reorder, drag, copy, cut and paste them. Add commands pass
 * a type name that is routed to a per-type method. That method opens an edit window on a fresh
 * item and appends the result only when the window returns non-null. Editing picks the window from
 * the selected item's runtime type. Drag and drop covers three cases: reordering within this list,
 * moving items in from another such list, and linking a picture object, which becomes a new
 * picture item. The clipboard holds each item's ToString text as a string array under a private
 * format, and paste rebuilds the items with NGFormItem.CreateFromXMLString.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  /// <summary>
  /// The XAML visible editable form
  /// </summary>
  /// <remarks>
  /// Functionaliy:
  /// - Show NGFormItem elements in a list (Items)
  /// - Allow editing
  /// - Allow adding / removing
  /// </remarks>
  public partial class ListBoxEditableForm : UserControl
  {
    #region Dependency Properties
    /// <summary>
    /// Defaults to false, and the change callback passes the new value to SetConfigButton. WPF does
    /// not run the callback for the default value, so the config button keeps its XAML visibility
    /// until this property is actually changed.
    /// </summary>
    public static readonly DependencyProperty ShowConfigButtonProperty = DependencyProperty.Register("ShowConfigButton", typeof(bool), typeof(ListBoxEditableForm), new UIPropertyMetadata(false, (s, e) => (s as ListBoxEditableForm).SetConfigButton((bool)e.NewValue)));
    [System.ComponentModel.Category("Common Properties")]
    public bool ShowConfigButton
    {
      get { return (bool)GetValue(ShowConfigButtonProperty); }
      set { SetValue(ShowConfigButtonProperty, value); }
    }


    /// <summary>
    /// Handed to the edit windows for Info, CheckBox, Consent, Picture, Radio and Select items. It
    /// defaults to null and is passed on without a check here.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableForm), new UIPropertyMetadata(null));
    [System.ComponentModel.Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }


    /// <summary>
    /// The metadata default is null, and the constructor supplies the real collection. InsertItems
    /// uses the list box's SelectedIndex as a position in this collection, so the list box must
    /// show these items in the same order.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<NGFormItem>), typeof(ListBoxEditableForm), new UIPropertyMetadata(null));
    public ObservableCollection<NGFormItem> Items
    {
      get { return (ObservableCollection<NGFormItem>)GetValue(ItemsProperty); }
      set { SetValue(ItemsProperty, value); }
    }
    #endregion Dependency Properties

    #region Constructor
    public ListBoxEditableForm()
    {
      InitializeComponent();

      // Assigned per instance rather than as a metadata default, because a reference-type default
      // in metadata would be one collection shared by every instance of the control.
      this.Items = new ObservableCollection<NGFormItem>();
    }
    #endregion Constructor

    #region Commands

    private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // The parameter comes from the invoking command source and is matched by its string form. A
      // name not listed here falls through the switch with no effect.
      switch (e.Parameter.ToString())
      {
        case "Text":
          AddTextBox();
          break;
        
        case "Password":
          AddPasswordBox();
          break;
        
        case "Headline":
          AddHeadline();
          break;
        
        case "Info":
          AddInfo();
          break;
        
        case "TextArea":
          AddTextArea();
          break;
        
        case "CheckBox":
          AddCheckBox();
          break;
        
        case "Consent":
          AddConsent();
          break;
        
        case "Picture":
          AddPicture();
          break;

        case "File":
          AddFile();
          break;

        case "DragDrop":
          AddDragDrop();
          break;

        case "Radio":
          AddRadio();
          break;

        case "Select":
          AddSelect();
          break;

        case "Date":
          AddDate();
          break;

        case "Time":
          AddTime();
          break;

        case "Email":
          AddEmail();
          break;

        case "Number":
          AddNumber();
          break;

        case "Spacer":
          AddSpacer();
          break;

        case "Line":                
          AddLine();
          break;
      }

    }

    private void ImageButton_Click(object sender, RoutedEventArgs e)
    {
      // Closes the split button's drop-down once one of its add buttons is clicked, so the menu
      // does not stay open over the list.
      this.splitButtonAdd.IsOpen = false;
    }

    private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      EditItem();
    }

    private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Only the list box's SelectedItem counts here. With several items selected, EditItem works
      // on that single item.
      e.CanExecute = this.listBox.SelectedItem is NGFormItem;  
      e.Handled = true;
    }

    private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Enabled whenever at least one item is selected. DeleteItems then confirms and removes all
      // selected items.
      e.CanExecute = false;
      if (this.listBox.SelectedItems != null && this.listBox.SelectedItems.Count>0)
        e.CanExecute = true;

      e.Handled = true;
    }

    private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DeleteItems();
    }

    private void listBox_Drag(object sender, MouseEventArgs e)
    {
      // Packs the list box, its selected items and its DragIndex into a DragDataFormItem stored
      // under its own type as the format key. DoDragDrop blocks until the drop completes or is
      // cancelled, so the marker clearing and the Dragging reset below run afterwards in both
      // cases.
      var selectedItems = NGUI.GetSelectedItems<NGFormItem>(this.listBox);
      if (selectedItems.Count>0)
      {
        DataObject drag = new DataObject();
        drag.SetData(typeof(DragDataFormItem), new DragDataFormItem(this.listBox, selectedItems, this.listBox.DragIndex));
        DragDrop.DoDragDrop(this, drag, DragDropEffects.Move);

        NGUI.DrawDropMarker(this.listBox, null, false);
        this.listBox.Dragging = false;
      }
    }

    private void listBox_DragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;
      // Effects start at None and are only raised in the allowed cases below, so any other data is
      // refused.
      e.Effects = DragDropEffects.None;

      DragDataFormItem dragData = e.Data.GetData(typeof(DragDataFormItem)) as DragDataFormItem;
      DragDataLink dragLinkData = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;

      if (dragData != null)
      {
        // In the same list, hovering an unselected item shows the marker and allows a move. The
        // bool tells the marker whether the target index lies after the drag start. Hovering a
        // selected item hides the marker and leaves Effects at None, so items cannot be dropped
        // onto their own selection.
        if (dragData.InvokingControl == sender)
        {
          ListBoxItem lbi = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
          if (lbi != null)
          {
            if (lbi.IsSelected == false)
            {
              //this is a drag on ourselves - allow but show the position indicator
              int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(lbi);
              NGUI.DrawDropMarker(this.listBox, lbi, (index > dragData.DragIndex));

              e.Effects = DragDropEffects.Move;
            }
            else
              NGUI.DrawDropMarker(this.listBox, null, false);
          }
        }
        else
        {
          //this is a drag from another control - we allow the drag
          e.Effects = DragDropEffects.Move;
        }
      }

      //is the source a picture?
      if (dragLinkData != null)
      {
        // Checked independently of the form-item case, so when both payloads are present a picture
        // link overrides the Move effect with Link.
        if (dragLinkData.LinkedObject.ObjectClass == "NGPicture")
        {
          //if so, we allow to drag it in
          e.Effects = DragDropEffects.Link;          
        }
      }
    }

    private void listBox_Drop(object sender, DragEventArgs e)
    {
      DragDataFormItem dragData = e.Data.GetData(typeof(DragDataFormItem)) as DragDataFormItem;
      DragDataLink dragLinkData = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;

      if (dragData != null)
      {
        if (dragData.InvokingControl == sender)
        {
          ListBoxItem lbi = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
          if (lbi != null)
          {
            //we're in the same control: move the data
            int dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(lbi);

            // The last argument is true when the target is at or after the drag start. For
            // example, dragging from index 1 onto index 4 passes true, and from 4 onto 1 passes
            // false. The requery refreshes the move and other command states, because the order
            // has changed.
            NGUI.ApplyManualSort(this.Items, dragData.DraggedItems, dropIndex, dropIndex >= dragData.DragIndex);
            CommandManager.InvalidateRequerySuggested();
          }
        }
        else
        {
          //we're in a different control: remove from the old control and add it to this one.
          NGFormItem[] items = new NGFormItem[dragData.InvokingControl.SelectedItems.Count];
          // The selection is copied to an array first, because removing items from the source
          // collection changes its SelectedItems while the loop runs. Both casts require each
          // list's ItemsSource to be an ObservableCollection<NGFormItem>.
          dragData.InvokingControl.SelectedItems.CopyTo(items, 0);

          foreach (var item in items)
          {
            ((ObservableCollection<NGFormItem>)dragData.InvokingControl.ItemsSource).Remove(item);
            ((ObservableCollection<NGFormItem>)this.listBox.ItemsSource).Add(item);
          }
        }
      }

      //is it a picture?
      if (dragLinkData != null)
      {
        // A dropped picture becomes a new picture item that takes the linked object's UID and
        // caption. It is appended at the end, then selected and scrolled into view.
        if (dragLinkData.LinkedObject.ObjectClass == "NGPicture")
        {
          //if so, we allow to drop it in
          NGFormItemPicture pic = new NGFormItemPicture();
          pic.PictureUID = dragLinkData.LinkedObject.ObjectUID;
          pic.Caption = dragLinkData.LinkedObject.Caption;

          this.Items.Add(pic);

          this.listBox.SelectedItem = pic;
          this.listBox.ScrollIntoView(pic);
        }
      }
    }

    private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      // The move commands delegate both the enabled test and the move itself to NGUI, which works
      // directly on the list box.
      e.CanExecute = NGUI.CanMoveUp(this.listBox);
    }

    private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.Handled = true;
      e.CanExecute = NGUI.CanMoveDown(this.listBox);
    }

    private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveUp<NGFormItem>(this.listBox);
    }

    private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveDown<NGFormItem>(this.listBox);
    }

    private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      //if an item is double clicked, edit it
      ListBoxItem lbi = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
      // Only a double click inside a ListBoxItem opens the editor. Double clicks on empty list
      // space are ignored.
      if (lbi != null)
      {
        EditItem();
      }
    }

    private void listBox_DragLeave(object sender, DragEventArgs e)
    {
      // Clears the drop marker when the pointer leaves, so no stale indicator remains after a drag
      // moves elsewhere.
      NGUI.DrawDropMarker(this.listBox, null, false);
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard();
    }

    private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyToClipboard(true);
    }

    private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      PasteFromClipboard();
    }

    private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
     // Cut and Copy share this test: they are enabled when at least one item is selected.
     e.CanExecute = this.listBox.SelectedItems.Count > 0;
     e.Handled = true;
    }

    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      //get the clipboard data
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;
      if (dataObject != null)
      {
        // CanExecute is only set when the private format is on the clipboard. Otherwise the event
        // is left unhandled, so the command routing may ask other bindings.
        if (dataObject.GetDataPresent(DataFormatParagraphFormItem))
        {
          e.CanExecute = true;
          e.Handled = true;
        }
      }
    }

    private void controlRoot_Loaded(object sender, RoutedEventArgs e)
    {
      // Forces a command requery once the control is loaded, so buttons bound to these commands
      // show the correct enabled state at the start.
      CommandManager.InvalidateRequerySuggested();
    }

    private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToTop<NGFormItem>(this.listBox);
    }

    private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.MoveToBottom<NGFormItem>(this.listBox);
    }
    #endregion Commands

    #region Members  

    /// <summary>
    /// Copy and paste must both use this exact format name, or pasted data will not be found.
    /// </summary>
    const string DataFormatParagraphFormItem = "w2dng.paragraphfrom.item";
    #endregion Members

    #region Methods
    void SetConfigButton(bool visiblity)
    {
      // Called only from the ShowConfigButton change callback.
      this.buttonConfig.Visibility = NGUI.BoolToVisibilty(visiblity);
    }
    private void EditItem()
    {
      // Each type test is a separate if, not an else-if chain, so an object matching several of
      // these types would open each matching window in turn. The windows' return values are
      // ignored when editing. Line and spacer items have no settings and only get a message.
      var item = this.listBox.SelectedItem;

      if (item is NGFormItem)
      {
        if(item is NGFormItemText)
        {
          WindowEditText.Show((NGFormItemText)item, this);
        }

        if (item is NGFormItemPassword)
        {
          WindowEditPassword.Show((NGFormItemPassword)item, this);
        }

        if (item is NGFormItemHeadline)
        {
          WindowEditHeadline.Show((NGFormItemHeadline)item, this);
        }

        if (item is NGFormItemInfo)
        {
          WindowEditInfo.Show(this.Session,(NGFormItemInfo)item, this);
        }

        if (item is NGFormItemTextArea)
        {
          WindowEditTextArea.Show((NGFormItemTextArea)item, this);
        }

        if (item is NGFormItemCheckBox)
        {
          WindowEditCheckBox.Show((NGFormItemCheckBox)item, this.Session, this);          
        }

        if (item is NGFormItemConsent)
        {
          WindowEditConsent.Show((NGFormItemConsent)item, this.Session, this);
        }

        if(item is NGFormItemPicture)
        {
          WindowEditFormPicture.Show((NGFormItemPicture)item, this.Session, this);
        }

        if(item is NGFormItemFile)
        {
          WindowEditFile.Show((NGFormItemFile)item, this);
        }

        if (item is NGFormItemDragDrop)
        {
          WindowEditDragDrop.Show((NGFormItemDragDrop)item, this);
        }

        if (item is NGFormItemRadio)
        {
          WindowEditRadio.Show((NGFormItemRadio)item, this.Session, this);
        }

        if (item is NGFormItemSelect)
        {
          WindowEditSelect.Show((NGFormItemSelect)item, this.Session, this);
        }

        if (item is NGFormItemDate)
        {
          WindowEditDate.Show((NGFormItemDate)item, this);
        }

        if (item is NGFormItemTime)
        {
          WindowEditTime.Show((NGFormItemTime)item, this);                    
        }

        if (item is NGFormItemEmail)
        {
          WindowEditEmail.Show((NGFormItemEmail)item, this);
        }

        if (item is NGFormItemNumber)
        {
          WindowEditNumber.Show((NGFormItemNumber)item, this);
        }

        if (item is NGFormItemLine || item is NGFormItemSpacer)
        {
          ShowNoOptions();
        }
      }
    }

    private void ShowNoOptions()
    {
      // Both texts come from this control's Resources dictionary and are cast to string, so the
      // keys must exist there as strings.
      System.Windows.MessageBox.Show((string)this.Resources["ressourceNoOptions"], (string)this.Resources["ressourceNoOptionsHeadline"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
    }

    private void DeleteItems()
    {
      string msg = "";
      // One selected item uses the single-item text. Otherwise the count is formatted into the
      // multi-item text; three selected items pass 3 as argument {0}.
      if (this.listBox.SelectedItems.Count == 1)
        msg = (string)this.FindResource("confirmDeleteSingle");
      else
        msg = string.Format((string)this.FindResource("confirmDeleteMulti"), this.listBox.SelectedItems.Count);

      if (System.Windows.MessageBox.Show(msg,
                                         (string)this.FindResource("confirmDelete"), MessageBoxButton.OKCancel,
                                          MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
      {
        // The selection is copied to an array before removing items, because each Remove changes
        // SelectedItems.
        NGFormItem[] items = new NGFormItem[this.listBox.SelectedItems.Count];
        this.listBox.SelectedItems.CopyTo(items, 0);

        foreach (var item in items)
        {
          this.Items.Remove(item);
        }
      }
    }

    private void CopyToClipboard(bool cut=false)
    {
      // Items are serialized with ToString in the order GetSelectedItems returns them. Paste
      // parses these strings with CreateFromXMLString, so the two must stay compatible. When
      // cutting, each item is removed from Items right after its text is taken.
      List<NGFormItem> selectedItems = NGUI.GetSelectedItems<NGFormItem>(this.listBox);

      string[] cpItems = new string[selectedItems.Count];
      int counter = 0;
      foreach (var item in selectedItems)
      {
        cpItems[counter] = item.ToString();
        counter++;

        if (cut)
        {
          this.Items.Remove(item);
        }
      }

      // The clipboard is cleared, then a new DataObject holding the string array under the private
      // format is placed on it. Paste reads it back as string[].
      Clipboard.Clear();
      DataObject dataObject = new DataObject();
      dataObject.SetData(DataFormatParagraphFormItem, cpItems);
      Clipboard.SetDataObject(dataObject);
    }

    private void PasteFromClipboard()
    {
      //get the clipboard data
      DataObject dataObject = Clipboard.GetDataObject() as DataObject;
      if (dataObject != null)
      {
        if (dataObject.GetDataPresent(DataFormatParagraphFormItem))
        {
          // If the data does not come back as a string array, the as-cast gives null and nothing
          // is pasted.
          string[] xmls = dataObject.GetData(DataFormatParagraphFormItem) as string[];
          if (xmls != null)
          {
            InsertItems(xmls);
          }
        }
      }
    }

    private void InsertItems(string[] xmls)
    {
      // Pasted items go right after the selected item, or at the end when nothing is selected.
      // Example: with five items and index 2 selected, two pasted items land at 3 and 4, and the
      // old items 3 and 4 move to 5 and 6.
      int insertPos = 0;
      if (this.listBox.SelectedIndex != -1)
        insertPos = this.listBox.SelectedIndex + 1;
      else
        insertPos = this.Items.Count;

      // The selection is cleared first, so afterwards only the newly pasted items are selected.
      this.listBox.UnselectAll();
      foreach (string xml in xmls)
      {
        NGFormItem item = NGFormItem.CreateFromXMLString(xml);
        this.Items.Insert(insertPos, item);
        insertPos++;

        this.listBox.SelectedItems.Add(item);
      }
    }

    private void AddNumber()
    {
      // Every Add method follows this pattern: the edit window gets a new item, and a null result
      // means the user cancelled, so nothing is added.
      NGFormItem item = WindowEditNumber.Show(new NGFormItemNumber(), this);
      if (item != null)
      {
        AddFormItem(item);        
      }
    }

    private void AddEmail()
    {
      NGFormItem item = WindowEditEmail.Show(new NGFormItemEmail(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddTime()
    {
      NGFormItem item = WindowEditTime.Show(new NGFormItemTime(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddDate()
    {
      NGFormItem item = WindowEditDate.Show(new NGFormItemDate(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddSelect()
    {
      NGFormItem item = WindowEditSelect.Show(new NGFormItemSelect(), this.Session, this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddRadio()
    {
      NGFormItem item = WindowEditRadio.Show(new NGFormItemRadio(), this.Session, this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddFile()
    {
      NGFormItem item = WindowEditFile.Show(new NGFormItemFile(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddDragDrop()
    {
      NGFormItem item = WindowEditDragDrop.Show(new NGFormItemDragDrop(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddCheckBox()
    {
      NGFormItem item = WindowEditCheckBox.Show(new NGFormItemCheckBox(), this.Session, this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddConsent()
    {
      // Unlike the other types, a consent item is pre-filled with a caption and a default privacy
      // text from the plugin resources before its window opens.
      NGFormItemConsent newsItem = new NGFormItemConsent()
      {
        Caption = (string)PluginResources.Instance["captionconsent"],
        ValueCaption = (string)PluginResources.Instance["defaultprivacytext"]
      };

      NGFormItem item = WindowEditConsent.Show(newsItem, this.Session, this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddPicture()
    {
      NGFormItem item = WindowEditFormPicture.Show(new NGFormItemPicture(), this.Session, this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddTextArea()
    {
      NGFormItem item = WindowEditTextArea.Show(new NGFormItemTextArea(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddInfo()
    {
      NGFormItem item = WindowEditInfo.Show(this.Session, new NGFormItemInfo(), this);
      if (item != null)
      {
        // Info, headline and password items are appended with Items.Add directly rather than
        // AddFormItem, so the list does not scroll to them or change its selection.
        this.Items.Add(item);
      }
    }

    private void AddHeadline()
    {
      NGFormItem item = WindowEditHeadline.Show(new NGFormItemHeadline(), this);
      if (item != null)
      {
        this.Items.Add(item);
      }
    }

    private void AddPasswordBox()
    {
      NGFormItem item = WindowEditPassword.Show(new NGFormItemPassword(), this);
      if (item != null)
      {
        this.Items.Add(item);
      }
    }

    private void AddTextBox()
    {
      NGFormItem item = WindowEditText.Show(new NGFormItemText(), this);
      if (item != null)
      {
        AddFormItem(item);
      }
    }

    private void AddFormItem(NGFormItem formItem)
    {
      // The new item is scrolled into view. The selection is cleared before the new item is
      // selected, so in a multi-select list only the new item ends up selected.
      this.Items.Add(formItem);
      this.listBox.ScrollIntoView(formItem);
      this.listBox.SelectedItems.Clear();
      this.listBox.SelectedItem = formItem;
    }
    
    private void AddLine()
    {        
      // Line and spacer items are added without a dialog, in keeping with EditItem, which shows
      // them as having no options.
      this.Items.Add(new NGFormItemLine());
    }

    private void AddSpacer()
    {
      this.Items.Add(new NGFormItemSpacer());
    }
    #endregion Methods
  }
}
