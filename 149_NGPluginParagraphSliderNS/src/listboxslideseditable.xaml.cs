using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Interaction logic for ListBoxSlidesEditable.xaml
    /// </summary>
    public partial class ListBoxSlidesEditable : UserControl
    {
        /// <summary>
        /// Settings start out null until a host assigns them; edit and settings windows receive
        /// whatever is set here.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(SliderSettings), typeof(ListBoxSlidesEditable), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ListItemsProperty = DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemSlide>), typeof(ListBoxSlidesEditable), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxSlidesEditable), new UIPropertyMetadata(null));
        /// <summary>
        /// Private clipboard format name; copy, cut and paste only recognise data stored under this
        /// exact string.
        /// </summary>
        private const string DataFormatParagraphSlidesItem = "w2dng.paragraphslides.item";

        public SliderSettings Settings
        {
            get { return ((SliderSettings)(base.GetValue(ListBoxSlidesEditable.SettingsProperty))); }
            set { base.SetValue(ListBoxSlidesEditable.SettingsProperty, value); }
        }
        public ObservableCollection<ListItemSlide> ListItems
        {
            get { return ((ObservableCollection<ListItemSlide>)(base.GetValue(ListBoxSlidesEditable.ListItemsProperty))); }
            set { base.SetValue(ListBoxSlidesEditable.ListItemsProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return ((NGSession)(base.GetValue(ListBoxSlidesEditable.SessionProperty))); }
            set { base.SetValue(ListBoxSlidesEditable.SessionProperty, value); }
        }
        public ListBoxSlidesEditable()
        {
            // The collection is created before InitializeComponent so XAML bindings to ListItems
            // find a non-null list.
            ListItems = new ObservableCollection<ListItemSlide>();
            InitializeComponent();
        }
        private void CommandBindingAddNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNew();
        }
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Edit works on a single slide, so it is enabled whenever anything is selected and
            // acts on SelectedItem.
            e.CanExecute = listBoxSlides.SelectedItem != null;
        }
        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (listBoxSlides.SelectedItems != null && listBoxSlides.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(listBoxSlides);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(listBoxSlides);
        }
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<ListItemSlide>(listBoxSlides);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<ListItemSlide>(listBoxSlides);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<ListItemSlide>(listBoxSlides);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<ListItemSlide>(listBoxSlides);
        }
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CopyToClipboard(false);
        }
        private void listBoxSlides_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Ignores double-clicks on empty list space; only a click inside a ListBoxItem opens
            // the editor.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) == null)
            {
                return;
            }
            EditItem();
        }
        /// <summary>
        /// Sets the allowed effect: picture drags from elsewhere are accepted if at least one
        /// dragged object is an NGPicture, slide drags only when they started in this same list
        /// box.
        /// </summary>
        private void listBoxSlides_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            // Verify that it is our DragDataListItemSlide format object
            DragDataListItemSlide resultItemSlides = e.Data.GetData(typeof(DragDataListItemSlide)) as DragDataListItemSlide;
            DragDataMovableMulti resultPictures = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (resultPictures != null)
            {
                foreach (NGObjectNamed no in resultPictures.MovedObjects)
                {
                    if (no is NGPicture)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                }
            }
            if (resultItemSlides != null && resultItemSlides.InvokingControl == sender as ListBox)
            {
                // On what row are we on?
                ListBoxItem destinationSlide = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (destinationSlide != null)
                {
                    // We allow dropping to another item, if it is not the dragged index.
                    if (destinationSlide.IsSelected == false)
                    {
                        int destinationItemSlideDropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(destinationSlide);
                        // Draw the drop marker on the top or bottom of the item we are hovering, if applicable.
                        NGUI.DrawDropMarker(listBoxSlides, destinationSlide, destinationItemSlideDropIndex > resultItemSlides.DragIndex);

                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        // Draw no drop marker at all.
                        NGUI.DrawDropMarker(listBoxSlides, null, false);
                    }
                }

            }
        }

        /// <summary>
        /// Handles both reordering of dragged slides and inserting dropped pictures as new slides.
        /// </summary>
        private void listBoxSlides_Drop(object sender, DragEventArgs e)
        {
            // Verify that it is our ListItemSlide format object
            DragDataListItemSlide resultItemSlides = e.Data.GetData(typeof(DragDataListItemSlide)) as DragDataListItemSlide;
            DragDataMovableMulti resultPictures = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            // Internal Drag and Drop (move within ListBox)
            if (resultItemSlides != null && resultItemSlides.InvokingControl == sender as ListBox)
            {
                // On what row was the drop action performed?
                ListBoxItem destinationItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (destinationItem != null)
                {
                    // Figure out on what row we are.
                    int destinationItemSlideDropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(destinationItem);

                    // Organize the items in the sortable collection into the manual sort.
                    NGUI.ApplyManualSort<ListItemSlide>(this.ListItems, resultItemSlides.DraggedItems, destinationItemSlideDropIndex, destinationItemSlideDropIndex >= resultItemSlides.DragIndex);

                    // This will allow the buttons to get re-evaluated and update their status accordingly.
                    System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                }
            }
            // Pictures are inserted just behind the selection, or appended when nothing is
            // selected; e.g. with item 2 selected they go to 3, 4 and so on, in drop order.
            if (resultPictures != null)
            {
                int index = 0;

                // Insert behind selected item
                if (listBoxSlides.SelectedIndex != -1)
                {
                    index = listBoxSlides.SelectedIndex + 1;
                }
                else
                {
                    // Insert at end
                    index = ListItems.Count;
                }

                // unselect all
                listBoxSlides.UnselectAll();

                // Insert the items
                foreach (NGObjectNamed movedObject in resultPictures.MovedObjects)
                {
                    NGPicture msgName = movedObject as NGPicture;
                    if (msgName != null)
                    {
                        // Insert the pictures - add them to viewmodel
                        ListItemSlide item = new ListItemSlide(msgName);
                        ListItems.Insert(index, item);
                        // Advancing the index keeps the dropped pictures in their original order.
                        index++;

                        // Select the item...
                        listBoxSlides.SelectedItems.Add(item);
                    }
                }
            }


        }
        /// <summary>
        /// Starts a drag with the current selection; DoDragDrop blocks until the drop ends, so the
        /// cleanup below runs after it.
        /// </summary>
        private void listBoxSlides_Drag(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Get the selected items as a list
            List<ListItemSlide> selectedItems = NGUI.GetSelectedItems<ListItemSlide>(listBoxSlides);

            if (selectedItems.Count > 0)
            {
                // We know we can invoke this. Create a container with the items we are dragging. These are the source box items.
                // We don't take over changes to the selection because we want to keep them the same while we are dragging.
                DataObject dataObject = new DataObject();
                // Stores the source list box and drag index so DragOver and Drop can tell internal
                // reordering from other drags and pick the marker side.
                dataObject.SetData(typeof(DragDataListItemSlide), new DragDataListItemSlide(listBoxSlides, selectedItems, listBoxSlides.DragIndex));

                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);

                // Cleanup when the drag is finished.
                NGUI.DrawDropMarker(listBoxSlides, null, false);
                listBoxSlides.Dragging = false;
            }
        }
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Paste from clipboard
            DataObject result = Clipboard.GetDataObject() as DataObject;
            if (result != null && result.GetDataPresent(DataFormatParagraphSlidesItem))
            {
                // Check if there is data of type item in the clipboard
                string clipboardString = result.GetData(DataFormatParagraphSlidesItem) as string;
                if (clipboardString != null)
                {
                    // convert from string to object and insert as new item after selection
                    InsertItems(NGPluginParagraphSlider.StringToItems(clipboardString));
                }
            }
        }

        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //Copy all items to clipboard and remove afterwards.
            this.CopyToClipboard(true);
        }
        private void CommandBindingCopyCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (listBoxSlides.SelectedItems.Count > 0);
            e.Handled = true;
        }
        /// <summary>
        /// CanExecute stays false unless the clipboard holds data in the slide format.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste can only be executed when there is something in the clipboard.
            DataObject result = Clipboard.GetDataObject() as DataObject;
            if (result != null && result.GetDataPresent(DataFormatParagraphSlidesItem))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Asks for confirmation, using a different message for one slide and for several.
        /// </summary>
        private void DeleteItems()
        {
            // Confirmation
            string message = "";
            if (listBoxSlides.SelectedItems.Count == 1)
            {
                message = (string)FindResource("confirmDeleteSingle");
            }
            else
            {
                message = string.Format((string)FindResource("confirmDeleteMulti"), listBoxSlides.SelectedItems.Count);
            }
            if (MessageBox.Show(message, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                // The selection is copied to an array first because removing items changes
                // SelectedItems while it would be enumerated.
                ListItemSlide[] list = new ListItemSlide[listBoxSlides.SelectedItems.Count];
                listBoxSlides.SelectedItems.CopyTo(list, 0);
                foreach (ListItemSlide item in list)
                {
                    ListItems.Remove(item);
                }
            }
        }
        private void AddNew()
        {
            ListItemSlide newItem = new ListItemSlide();
            // The new slide is added only when the edit window returns true, so a cancelled dialog
            // leaves the list unchanged.
            if (WindowEditSlide.Show(Session, Settings, newItem, this))
            {
                ListItems.Add(newItem);
                listBoxSlides.SelectedItem = newItem;
                listBoxSlides.ScrollIntoView(newItem);
            }

        }
        private void EditItem()
        {
            ListItemSlide edit = listBoxSlides.SelectedItem as ListItemSlide;
            if (edit != null)
            {
                // Edits the slide object in place; the result of the dialog is not checked here.
                WindowEditSlide.Show(Session, Settings, edit, this);
            }
        }

        /// <summary>
        /// Insert an item after the selection.
        /// </summary>
        /// <param name="item"></param>
        private void InsertItem(ListItemSlide item)
        {
            // With no selection the item is appended; otherwise it goes directly after the
            // selected slide.
            if (listBoxSlides.SelectedIndex == -1)
            {
                ListItems.Add(item);
            }
            else
            {
                ListItems.Insert(listBoxSlides.SelectedIndex + 1, item);
            }
            listBoxSlides.SelectedItem = item;
            listBoxSlides.ScrollIntoView(listBoxSlides.SelectedItem);
        }
        /// <summary>
        /// Insert all items from the enumerable after the selection.
        /// </summary>
        /// <param name="slides">The items to insert.</param>
        private void InsertItems(IEnumerable<ListItemSlide> slides)
        {
            // Uses the same insertion position rule as dropped pictures: after the selection, or
            // at the end.
            int index = 0;

            // Insert behind selected item
            if (listBoxSlides.SelectedIndex != -1)
            {
                index = listBoxSlides.SelectedIndex + 1;
            }
            else
            {
                // Insert at end
                index = ListItems.Count;
            }

            // unselect current items
            listBoxSlides.UnselectAll();


            // Insert the items
            foreach (ListItemSlide edit in slides)
            {
                // Pasted slides are new objects parsed from the clipboard string, so they never
                // share instances with the originals.
                ListItems.Insert(index, edit);
                index++;

                // Select the item...
                listBoxSlides.SelectedItems.Add(edit);
            }

        }

        /// <summary>
        /// Helper method to copy selected items to the clipboard
        /// </summary>
        /// <param name="cut">True if copy operation is cut. False if it is a simple copy.</param>
        private void CopyToClipboard(bool cut)
        {
            //Get a list of all selected items
            List<ListItemSlide> result = NGUI.GetSelectedItems<ListItemSlide>(listBoxSlides);

            // Clear the clipboard and copy them in the slide item format.
            Clipboard.Clear();
            DataObject dataObject = new DataObject();
            // Slides go onto the clipboard as a string made by the same serializer the paragraph
            // uses, which lets paste work across paragraphs.
            dataObject.SetData(DataFormatParagraphSlidesItem, NGPluginParagraphSlider.ItemsToString(result));
            Clipboard.SetDataObject(dataObject);

            // For cut, slides are removed only after the clipboard has been written, so the data
            // is placed before the list changes.
            if (cut)
            {
                foreach (ListItemSlide item in result)
                {
                    ListItems.Remove(item);
                }

            }
        }

        private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the settings dialog on the shared Settings object, so changes are seen by
            // ReadFromControls.
            WindowSettings.Show(Session, Settings, this);

        }
    }

    /// <summary>
    /// Routed commands bound by this control's command bindings.
    /// </summary>
    public static class ListBoxSlidesEditableCommands
    {
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand AddNew = new RoutedUICommand("Add New", "AddNew", typeof(ListBoxSlidesEditableCommands));

        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxSlidesEditableCommands));
        public static readonly RoutedUICommand Settings = new RoutedUICommand("Settings", "Settings", typeof(ListBoxSlidesEditableCommands));
    }

}
