/*
 * A WPF control that edits the bound Items collection through routed commands, drag and drop, and
 * the clipboard. The Add command passes a type string to AddItem(string), which opens an edit
 * window on a new item and appends whatever non-null item the window returns; the Edit command and
 * double-click reopen the matching window on the selected item. Reordering inside the list carries
 * the selection in a DragDataSortManual payload, built in innerListBox_Drag, checked in
 * InnerListBox_DragOver and applied in InnerListBox_Drop. Dragged links to picture or product
 * objects create new items. Copy and cut store each selected item as an XML string under a private
 * clipboard format, and paste parses those strings back and inserts them after the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;

namespace NGPluginParagraphOneOfThreeNS
{    
    public partial class ListBoxItems : UserControl
    {
        /// <summary>
        /// Setting Session calls UpdateSession with the new value, so the product button's
        /// visibility follows the session each time the property is set.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(ListBoxItems), new UIPropertyMetadata(null, (s, e) => ((ListBoxItems)s).UpdateSession((ZalvaRo.NGSession)e.NewValue)));
        /// <summary>
        /// Items has no default value, so it is null until it is set. Add, delete, cut, paste and
        /// link drops all call members on it, so it must be set before any of them run.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(System.Collections.ObjectModel.ObservableCollection<IOneOfThreeItem>), typeof(ListBoxItems), new UIPropertyMetadata(null));

        /// <summary>
        /// Copy, paste and the paste CanExecute handler all use this one format name, so the
        /// clipboard data stays a string array that only this control reads back.
        /// </summary>
        private const string DataFormatParagraphOneOfThreeItems = "w2dng.paragraphoneofthree.items";

        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public System.Collections.ObjectModel.ObservableCollection<IOneOfThreeItem> Items
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<IOneOfThreeItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// A null session leaves the product button as it was. Otherwise the button shows only when
        /// the session's IsShop flag is set.
        /// </summary>
        public void UpdateSession(ZalvaRo.NGSession session)
        {
            if (session != null)
            {
                buttonProduct.Visibility = (session.IsShop) ? Visibility.Visible : Visibility.Collapsed;

            }
        }

        public ListBoxItems()
        {
            InitializeComponent();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// The command parameter is cast directly to string, so a non-string parameter throws
        /// InvalidCastException. A null or unknown string reaches AddItem's switch, matches no case
        /// and adds nothing.
        /// </summary>
        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AddItem((string)e.Parameter);
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Delete is enabled whenever at least one item is selected, including in multi-selection.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// The selection is copied into a separate list first. Removing an item from Items also
        /// takes it out of SelectedItems, and changing that collection while it is being enumerated
        /// would throw.
        /// </summary>
        private void DeleteItems()
        {
            List<IOneOfThreeItem> itemList = new List<IOneOfThreeItem>();
            foreach (IOneOfThreeItem item in innerListBox.SelectedItems)
            {
                itemList.Add(item);
            }
            foreach (IOneOfThreeItem item in itemList)
            {
                this.Items.Remove(item);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        /// <summary>
        /// Handled stops the query from routing any further, so NGUI.CanMoveDown alone decides
        /// whether Move Down is enabled. Move Up below works the same way.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<IOneOfThreeItem>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<IOneOfThreeItem>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<IOneOfThreeItem>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<IOneOfThreeItem>(innerListBox);
        }

        /// <summary>
        /// Each case opens the matching editor through its Add helper. A value that matches no case
        /// is ignored.
        /// </summary>
        private void AddItem(string itemType)
        {
            switch (itemType)
            {
                case "text":
                    this.AddText();
                    break;
                case "headline":
                    this.AddHeadline();
                    break;
                case "picture":
                    this.AddPicture();
                    break;
                case "line":
                    this.AddLine();
                    break;
                case "icon":
                    this.AddIcon();
                    break;
                case "button":
                    this.AddButton();
                    break;
                case "product":
                    this.AddProduct();
                    break;
                case "list":
                    this.AddList();
                    break;
                case "rating":
                    this.AddRating();
                    break;
            }
        }
   
        /// <summary>
        /// The editor receives a new text item. A null result adds nothing; any other result is
        /// appended and selected by AddItem(IOneOfThreeItem).
        /// </summary>
        private void AddText()
        {
            IOneOfThreeItem item = WindowEditText.Show(this.Session, new OneOfThreeItemText(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddHeadline()
        {
            IOneOfThreeItem item = WindowEditHeadline.Show(this.Session, new OneOfThreeItemHeadline(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        /// <summary>
        /// Line items are the only type added straight away, without an edit window.
        /// </summary>
        private void AddLine()
        {
            this.AddItem(new OneOfThreeItemLine());
        }

        private void AddPicture()
        {
            IOneOfThreeItem item = WindowEditPicture.Show(this.Session, new OneOfThreeItemPicture(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddIcon()
        {
            IOneOfThreeItem item = WindowEditIcon.Show(this.Session, new OneOfThreeItemIcon(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddButton()
        {
            IOneOfThreeItem item = WindowEditButton.Show(this.Session, new OneOfThreeItemButton(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddRating()
        {
            IOneOfThreeItem item = WindowEditRating.Show(this.Session, new OneOfThreeItemRating(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddProduct()
        {
            IOneOfThreeItem item = WindowEditProduct.Show(this.Session, new OneOfThreeItemProduct(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        private void AddList()
        {
            IOneOfThreeItem item = WindowEditList.Show(this.Session, new OneOfThreeItemList(), this);
            if (item != null)
            {
                this.AddItem(item);
            }
        }

        /// <summary>
        /// The new item goes to the end of Items, is scrolled into view and becomes the only
        /// selected item, because any earlier multi-selection is cleared first.
        /// </summary>
        private void AddItem(IOneOfThreeItem item)
        {
            this.Items.Add(item);
            this.innerListBox.ScrollIntoView(item);
            this.innerListBox.SelectedItems.Clear();
            this.innerListBox.SelectedItem = item;
        }

        /// <summary>
        /// The selected instance itself is passed to its type's window, and the window's return
        /// value is ignored. When nothing is selected, no type check matches and no window opens.
        /// </summary>
        private void EditItem()
        {
            if (this.innerListBox.SelectedItem is OneOfThreeItemText)
            {
                WindowEditText.Show(this.Session, (OneOfThreeItemText)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemPicture)
            {
                WindowEditPicture.Show(this.Session, (OneOfThreeItemPicture)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemHeadline)
            {
                WindowEditHeadline.Show(this.Session, (OneOfThreeItemHeadline)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemLine)
            {
                WindowEditLine.Show(this.Session, (OneOfThreeItemLine)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemIcon)
            {
                WindowEditIcon.Show(this.Session, (OneOfThreeItemIcon)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemButton)
            {
                WindowEditButton.Show(this.Session, (OneOfThreeItemButton)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemProduct)
            {
                WindowEditProduct.Show(this.Session, (OneOfThreeItemProduct)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemList)
            {
                WindowEditList.Show(this.Session, (OneOfThreeItemList)this.innerListBox.SelectedItem, this);
            }
            if (this.innerListBox.SelectedItem is OneOfThreeItemRating)
            {
                WindowEditRating.Show(this.Session, (OneOfThreeItemRating)this.innerListBox.SelectedItem, this);
            }
        }

        /// <summary>
        /// Only double-clicks whose original source has a ListBoxItem ancestor, as found by
        /// NGUI.GetParent, open the editor. Clicks on empty list space do nothing.
        /// </summary>
        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                this.EditItem();
            }
            
        }

        /// <summary>
        /// This handler sets the effect shown while something is dragged over the list. A reorder
        /// within this list draws a marker, and hovering over an item that is already selected is
        /// refused. A payload from another list is allowed as Move. A link to a picture or product
        /// object is allowed as Link. Cases that match none of these are left unhandled.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            DragDataSortManual<IOneOfThreeItem> dragData = e.Data.GetData(typeof(DragDataSortManual<IOneOfThreeItem>)) as DragDataSortManual<IOneOfThreeItem>;
            DragDataLink dragLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (dragData != null)
            {
                if (dragData.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem dropItem = NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);
                    if (dropItem != null)
                    {
                        if (dropItem.IsSelected == false)
                        {
                            int itemIndex = this.innerListBox.ItemContainerGenerator.IndexFromContainer(dropItem);
                            if (itemIndex > -1)
                            {
                                // The flag is true when the target lies past the drag start. For
                                // example, with DragIndex 1, hovering over index 3 gives true, and
                                // hovering over index 0 gives false.
                                this.innerListBox.DrawDropMarker(dropItem, (itemIndex > dragData.DragIndex));
                                e.Handled = true;
                                e.Effects = DragDropEffects.Move;
                            }
                        }
                        else
                        {
                            // Dropping onto a selected item would move the selection onto itself,
                            // so the marker is cleared and no effect is offered.
                            this.innerListBox.DrawDropMarker(null, false);
                            e.Handled = true;
                            e.Effects = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    // Check drop from another list
                    e.Handled = true;
                    // Any payload of this type that comes from another control is accepted without
                    // checking what it contains.
                    e.Effects = DragDropEffects.Move;
                }
            }
            // The link check runs separately from the payload check above. If both payloads are
            // present and the link qualifies, Link overrides the effect set earlier.
            if (dragLink != null)
            {
                if (dragLink.LinkedObject.ObjectClass == "NGPicture" || dragLink.LinkedObject.ObjectClass == "NGProduct")
                {
                    e.Handled = true;
                    e.Effects = DragDropEffects.Link;
                }
            }


        }

        /// <summary>
        /// This handler mirrors DragOver, but nothing here checks whether the target item is
        /// selected.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<IOneOfThreeItem> dragData = e.Data.GetData(typeof(DragDataSortManual<IOneOfThreeItem>)) as DragDataSortManual<IOneOfThreeItem>;
            DragDataLink dragLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (dragData != null)
            {
                if (dragData.InvokingControl == sender)
                {
                    ListBoxItem dropItem = NGUI.FindItemInListBox(this.innerListBox, e.OriginalSource as DependencyObject);
                    if (dropItem != null)
                    {
                        int index = this.innerListBox.ItemContainerGenerator.IndexFromContainer(dropItem);
                        // The after-flag is computed the same way as in DragOver. With DragIndex
                        // 1, dropping on index 3 passes true, and dropping on index 0 passes
                        // false. A drop that does not land on an item changes nothing.
                        NGUI.ApplyManualSort<IOneOfThreeItem>(this.Items, dragData.DraggedItems, index, (index > dragData.DragIndex));
                    }
                }
                else
                {
                    // Check drop from another list
                    IOneOfThreeItem[] items = new IOneOfThreeItem[dragData.InvokingControl.SelectedItems.Count];
                    // The source selection is copied before any removal, because removing items
                    // from the source shrinks its SelectedItems. Items are appended to the end of
                    // this list in the source's selection order. Both ItemsSource values are cast
                    // to ObservableCollection<IOneOfThreeItem>, so both lists must be bound to
                    // that type.
                    dragData.InvokingControl.SelectedItems.CopyTo(items,0);
                    foreach (IOneOfThreeItem item in items)
                    {
                        ((System.Collections.ObjectModel.ObservableCollection<IOneOfThreeItem>)dragData.InvokingControl.ItemsSource).Remove(item);
                        ((System.Collections.ObjectModel.ObservableCollection<IOneOfThreeItem>)this.innerListBox.ItemsSource).Add(item);
                    }

                }
            }
            if (dragLink != null)
            {
                // The new item gets only the linked object's UID. It is added at the end of Items,
                // selected and scrolled into view. The product branch below does the same.
                if (dragLink.LinkedObject.ObjectClass == "NGPicture")
                {
                    OneOfThreeItemPicture newItem = new OneOfThreeItemPicture();
                    newItem.UID = dragLink.LinkedObject.ObjectUID;
                    this.Items.Add(newItem);
                    this.innerListBox.SelectedItem = newItem;
                    this.innerListBox.ScrollIntoView(newItem);
                }
                if (dragLink.LinkedObject.ObjectClass == "NGProduct")
                {
                    OneOfThreeItemProduct newItem = new OneOfThreeItemProduct();
                    newItem.UID = dragLink.LinkedObject.ObjectUID;
                    this.Items.Add(newItem);
                    this.innerListBox.SelectedItem = newItem;
                    this.innerListBox.ScrollIntoView(newItem);
                }
            }

        }

        /// <summary>
        /// The payload records this list, the selected items and innerListBox.DragIndex, which
        /// DragOver and Drop compare against target indices. DragDrop.DoDragDrop blocks until the
        /// drag ends, so the marker and the Dragging flag are reset once, after either a drop or a
        /// cancel.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<IOneOfThreeItem> itemsSelected = NGUI.GetSelectedItems<IOneOfThreeItem>(this.innerListBox);
            if (itemsSelected.Count > 0)
            {
                DataObject dataObj = new DataObject();

                dataObj.SetData(typeof(DragDataSortManual<IOneOfThreeItem>),
                    new DragDataSortManual<IOneOfThreeItem>(this.innerListBox, itemsSelected, this.innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, dataObj, DragDropEffects.Move);

                // Feedback
                this.innerListBox.DrawDropMarker(null, false);
                this.innerListBox.Dragging = false;
            }
        }

        /// <summary>
        /// This closes the add split button's dropdown after one of its buttons is clicked.
        /// </summary>
        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            this.splitButtonAdd.IsOpen = false;
        }

        /// <summary>
        /// Leaving the list removes any drop marker, so no stale marker stays on screen when the
        /// drag ends elsewhere.
        /// </summary>
        private void innerListBox_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            this.innerListBox.DrawDropMarker(null, false);
            this.innerListBox.DrawDropMarker(null);
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CopyToClipboard(false);
        }

        /// <summary>
        /// Cut and Copy share this check, so both need at least one selected item.
        /// </summary>
        private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CopyToClipboard(true);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.PasteFromClipboard();
        }

        /// <summary>
        /// CanExecute stays false, and the query keeps routing, unless the clipboard holds a
        /// DataObject that carries this control's format.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(DataFormatParagraphOneOfThreeItems))
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Each selected item is converted to XML text in the order GetSelectedItems returns. With
        /// cut, the item is removed from Items right after it is serialized. The loop runs over its
        /// own list, so these removals do not disturb it. The clipboard is cleared and then
        /// receives the whole string array under the private format.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            List<IOneOfThreeItem> itemsSelected = NGUI.GetSelectedItems<IOneOfThreeItem>(this.innerListBox);

            string[] xmls = new string[itemsSelected.Count];
            int i = 0;
            foreach (IOneOfThreeItem itemSelected in itemsSelected)
            {
                xmls[i] = itemSelected.ToXml().ToString();
                i++;
                if (cut)
                {
                    this.Items.Remove(itemSelected);
                }
            }
            Clipboard.Clear();
            DataObject dataObj = new DataObject();
            dataObj.SetData(DataFormatParagraphOneOfThreeItems, xmls);
            Clipboard.SetDataObject(dataObj);

        }

        /// <summary>
        /// Data that is present under the format but is not a string array is ignored.
        /// </summary>
        private void PasteFromClipboard()
        {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(DataFormatParagraphOneOfThreeItems))
                {
                    string[] xmls = dataObject.GetData(DataFormatParagraphOneOfThreeItems) as string[];
                    if (xmls != null)
                    {
                        InsertItems(xmls);
                    }
                }
            }
        }

        /// <summary>
        /// Pasted items go right after the first selected item, or at the end when nothing is
        /// selected. For example, with index 2 selected and three strings on the clipboard, they
        /// are inserted at indices 3, 4 and 5 in clipboard order. The pasted items then become the
        /// whole selection.
        /// </summary>
        private void InsertItems(string[] xmls)
        {
            int insertIndex = 0;
            if (innerListBox.SelectedIndex != -1)
            {
                insertIndex = innerListBox.SelectedIndex + 1;
            }
            else
            {
                insertIndex = Items.Count;
            }
            innerListBox.UnselectAll();
            foreach (string xml in xmls)
            {
                // Each string is parsed as it is reached. If one is malformed, XElement.Parse
                // throws, and the items before it stay inserted.
                IOneOfThreeItem item = OneOfThreeItem.FromXml(System.Xml.Linq.XElement.Parse(xml));
                Items.Insert(insertIndex, item);
                insertIndex++;
                innerListBox.SelectedItems.Add(item);
            }
        }
    }

        /// <summary>
        /// These are the routed commands that the ListBoxItems handlers serve. Each one uses the
        /// same string for its text and its name, and names this class as its owner.
        /// </summary>
        public static class ListBoxItemsCommands
        {
            public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxItemsCommands));
            public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxItemsCommands));
        }
}
