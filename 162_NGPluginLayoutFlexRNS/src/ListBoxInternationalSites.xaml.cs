/*
 * A WPF user control for editing an ordered list of international sites held in Items and shown
 * through innerListBox. Routed command bindings send add, edit, delete, reorder, link-opening and
 * clipboard actions to handlers that change Items and then adjust the selection. Add and edit open
 * WindowEditInternationalSite with the Session and change Items only when that dialog returns
 * true. Drag and drop reorders items within the same list box. Cut, copy and paste move items as a
 * serialized string under a private clipboard format.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginLayoutFlexRNS
{
    public partial class ListBoxInternationalSites : UserControl
    {
        /// <summary>
        /// Private clipboard format name. CopyToClipboard writes the serialized
        /// NGInternationalSites string under it, and paste is enabled and reads data back only when
        /// data under this same name is present.
        /// </summary>
        private const string DataFormatInternationalSite = "w2dng.internationalsite";

        /// <summary>
        /// Registered without metadata, so Session is null until it is set. AddItem reads its
        /// ServerURL and both dialogs receive it, so it must be set before add or edit runs.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
           DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxInternationalSites));

        /// <summary>
        /// Add, delete, paste, cut and drop change this collection rather than the list box's
        /// items. The private setter keeps the same instance for the control's lifetime.
        /// </summary>
        public NGInternationalSites Items { get; private set; }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Items is assigned before InitializeComponent, because the binding reads Items through a
        /// plain CLR property without change notification.
        /// </summary>
        public ListBoxInternationalSites()
        {
            this.Items = new NGInternationalSites();
            this.InitializeComponent();
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();

        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete is enabled only while at least one entry is selected.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void DeleteItems()
        {
            // Selected items are copied out first because removing an entry from Items also drops
            // it from SelectedItems, which would change the collection being enumerated.
            List<NGInternationalSite> deleteList = new List<NGInternationalSite>();

            foreach (NGInternationalSite item in innerListBox.SelectedItems)
            {
                deleteList.Add(item);
            }

            foreach (var item in deleteList)
            {
                Items.Remove(item);
            }
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled makes the answer from NGUI.CanMoveDown final, so it does
            // not route further up the tree.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGInternationalSite>(this.innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGInternationalSite>(this.innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGInternationalSite>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGInternationalSite>(innerListBox);
        }

        private void AddItem()
        {
            // A new entry starts with a fixed icon name and the session's server URL, and is
            // inserted only if the edit dialog confirms.
            NGInternationalSite item = new NGInternationalSite()
            {
                Icon = "flageu",
                Url = Session.ServerURL
            };

            if (WindowEditInternationalSite.Show(item, Session, this))
            {
                InsertItem(item);
            }
        }

        private void EditItem()
        {
            NGInternationalSite item = innerListBox.SelectedItem as NGInternationalSite;

            if (item != null)
            {
                if (WindowEditInternationalSite.Show(item, Session, this))
                {
                    // The dialog edits the same object, which is written back at its own index. It
                    // is then reselected and scrolled to, so the edited entry stays selected and
                    // visible.
                    Items[innerListBox.SelectedIndex] = item;
                    innerListBox.SelectedItem = item;
                    innerListBox.ScrollIntoView(item);
                }
            }
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double clicks that land inside a list item open the editor; clicks on empty
            // list space do nothing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                EditItem();
            }
        }

        #region Drag and Drop
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            {
                // The effect starts as None and becomes Move only for a valid target, so drags
                // from other sources or onto a selected item are refused.
                e.Handled = true;
                e.Effects = DragDropEffects.None;

                DragDataSortManual<NGInternationalSite> dragData = e.Data.GetData(typeof(DragDataSortManual<NGInternationalSite>)) as DragDataSortManual<NGInternationalSite>;

                // Only drag data started by this same ListBox is accepted.
                if (dragData != null && dragData.InvokingControl == (ListBox)sender)
                {
                    ListBoxItem target = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);

                    if (target != null)
                    {
                        if (!target.IsSelected)
                        {
                            int itemDropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(target);
                            // Passes whether the hovered item lies after the drag's start index.
                            // For example, a drag started at index 1 gives true over index 4 and
                            // false over index 0.
                            NGUI.DrawDropMarker(this.innerListBox, target, itemDropIndex > dragData.DragIndex);
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            // A selected item is part of the drag, so hovering over it clears the
                            // marker and leaves the effect at None.
                            NGUI.DrawDropMarker(this.innerListBox, null, false);
                        }
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGInternationalSite> dragData = e.Data.GetData(typeof(DragDataSortManual<NGInternationalSite>)) as DragDataSortManual<NGInternationalSite>;

            if (dragData != null && dragData.InvokingControl == (ListBox)sender)
            {
                ListBoxItem target = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(target);

                if (target != null)
                {
                    // Reorders Items directly, given the dragged items, the target index and
                    // whether the target lies after the drag's start index.
                    NGUI.ApplyManualSort(this.Items, dragData.DraggedItems, targetIndex, targetIndex > dragData.DragIndex);
                }
            }
        }

        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // A drag starts only when something is selected. The payload records this ListBox, the
            // selected items and innerListBox.DragIndex, which DragOver and Drop compare against.
            List<NGInternationalSite> selectedItems = NGUI.GetSelectedItems<NGInternationalSite>(this.innerListBox);

            if (selectedItems.Count > 0)
            {
                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDataSortManual<NGInternationalSite>), new DragDataSortManual<NGInternationalSite>(this.innerListBox, selectedItems, innerListBox.DragIndex));

                // DoDragDrop returns only after a drop or a cancel, so the marker is cleared and
                // the Dragging flag is reset in both cases.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);

                NGUI.DrawDropMarker(this.innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
        #endregion

        private void CommandBindingViewLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGInternationalSite item = innerListBox.SelectedItem as NGInternationalSite;

            if (item != null)
            {
                // Opens the Url of the single SelectedItem. When several entries are selected,
                // that is the first one.
                NGUI.OpenUrl(item.Url);
            }
        }

        private void CommandBindingViewLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
            e.Handled = true;
        }

        #region Clipboard

        private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IDataObject idata = Clipboard.GetDataObject();
            DataObject dataObject = idata as DataObject;

            // Paste is enabled only when the clipboard holds this control's format. Otherwise
            // CanExecute stays false and the query is left unhandled to route further.
            if (dataObject != null && dataObject.GetDataPresent(DataFormatInternationalSite))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PasteObjects();
        }

        #endregion

        #region Clipboard

        private void PasteObjects()
        {
            IDataObject idata = Clipboard.GetDataObject();
            DataObject dataObject = idata as DataObject;

            if (dataObject != null && dataObject.GetDataPresent(DataFormatInternationalSite))
            {
                // The stored text is turned back into items by the NGInternationalSites string
                // constructor, the counterpart of the ToString call in CopyToClipboard.
                string xml = dataObject.GetData(DataFormatInternationalSite) as string;

                if (xml != null)
                {
                    InsertItems(new NGInternationalSites(xml));
                }
            }
        }

        private void InsertItem(NGInternationalSite item)
        {
            // With nothing selected the item is appended; otherwise it goes right after the
            // selection, so a selected index of 2 puts it at index 3. Setting SelectedItem
            // afterwards makes it the only selection.
            if (innerListBox.SelectedIndex == -1)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(innerListBox.SelectedIndex + 1, item);
            }

            innerListBox.SelectedItem = item;
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        private void InsertItems(NGInternationalSites items)
        {
            // Pasted items keep their order and go after the selected index, or at the end when
            // nothing is selected. For example, with index 1 selected, three items fill indexes 2,
            // 3 and 4.
            int insertIndex = 0;

            if (innerListBox.SelectedIndex != -1)
            {
                insertIndex = innerListBox.SelectedIndex + 1;
            }
            else
            {
                insertIndex = Items.Count;
            }

            // Clearing the old selection first leaves only the pasted items selected once the loop
            // ends.
            innerListBox.UnselectAll();

            foreach (NGInternationalSite item in items)
            {
                Items.Insert(insertIndex, item);
                insertIndex++;
                innerListBox.SelectedItems.Add(item);
            }
        }

        private void CopyToClipboard(bool cut)
        {
            // The selected items are gathered into a new NGInternationalSites so that its ToString
            // serializes only them.
            List<NGInternationalSite> selectedItems = NGUI.GetSelectedItems<NGInternationalSite>(this.innerListBox);

            NGInternationalSites items = new NGInternationalSites();

            foreach (NGInternationalSite item in selectedItems)
            {
                items.Add(item);
            }

            Clipboard.Clear();

            DataObject dataObject = new DataObject();

            dataObject.SetData(DataFormatInternationalSite, items.ToString());
            Clipboard.SetDataObject(dataObject);

            // Cut removes the items from Items only after the clipboard already holds their
            // serialized copy.
            if (cut == true)
            {
                foreach (var item in selectedItems)
                {
                    Items.Remove(item);
                }
            }
        }

        #endregion
    }
}
