/*
 * A WPF user control that keeps an ordered list of attachments, each known only by an object UID
 * until a lookup fills in its display name and load state. Attachments added to Items are queued,
 * and the queue is drained one item at a time through the session's download controller. Each
 * completion callback, success or failure, starts the next lookup, so requests go out one after
 * another rather than in parallel. Nothing is looked up while Session is null; assigning Session
 * later starts the queue. Users add, delete and reorder entries through routed commands, or by
 * dragging within this same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    public partial class ListBoxAttachments : UserControl
    {
        /// <summary>
        /// The change callback means that assigning Session, directly or through a binding, starts
        /// the queue. Attachments added before any session existed are then resolved.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session",
                typeof(NGSession), typeof(ListBoxAttachments),
                new UIPropertyMetadata(null,
                    (s,e) => ((ListBoxAttachments)s).StartUpdateQueue()));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The setter is private so the CollectionChanged subscription made in the constructor
        /// stays attached to the one collection the control owns.
        /// </summary>
        public NGAttachments Items { get; private set; }

        public ListBoxAttachments()
        {
            InitializeComponent();
            Items = new NGAttachments();
            Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        /// <summary>
        /// True while a lookup is outstanding. StartUpdateQueue checks it so a second chain of
        /// lookups is not started alongside the first.
        /// </summary>
        bool updateQueueRunning = false;
        /// <summary>
        /// Attachments still waiting for their display name, in the order they were added.
        /// </summary>
        Queue<NGAttachment> attachmentsToUpdate = new Queue<NGAttachment>();

        /// <summary>
        /// Only added items (NewItems) are queued; removals and moves leave the queue untouched.
        /// The queue is kicked after each batch of additions but only proceeds if no chain is
        /// running and a session exists.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    attachmentsToUpdate.Enqueue((NGAttachment)newItem);
                }
                StartUpdateQueue();
            }
        }

        private void StartUpdateQueue()
        {
            // With no session the items simply stay queued until the Session property changes.
            if (!updateQueueRunning && (Session != null))
            {
                UpdateNextItemInQueue();
            }
        }

        /// <summary>
        /// Takes the oldest queued attachment and starts its lookup; both callbacks call back into
        /// this method. For example, adding A, B and C gives: A is requested, A's callback requests
        /// B, B's requests C, and C's callback finds the queue empty and clears the running flag.
        /// </summary>
        private void UpdateNextItemInQueue()
        {
            if (attachmentsToUpdate.Count > 0)
            {
                // Set before the request goes out, so attachments added while it is pending are
                // only enqueued and picked up by this same chain.
                updateQueueRunning = true;
                NGAttachment nextItem = attachmentsToUpdate.Dequeue();

                Session.DownloadController.QueueLoadAncestorsAndItem(nextItem.ObjectUID,
                    r =>
                    {
                        nextItem.DisplayName = r.Item.DisplayName;
                        nextItem.LoadState = NGObject.LoadStates.Normal;
                        UpdateNextItemInQueue();
                    },
                    x =>
                    {
                        // Missing or trashed objects are marked NotFound and every other failure
                        // Error. The chain continues either way so one bad UID does not stall the
                        // rest.
                        if ((x is NGRestNotFoundException) || (x is NGRestInTrashException))
                        {
                            nextItem.LoadState = NGObject.LoadStates.NotFound;
                        }
                        else
                        {
                            nextItem.LoadState = NGObject.LoadStates.Error;
                        }
                        UpdateNextItemInQueue();
                    });
            }
            else
            {
                updateQueueRunning = false;
            }
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AddItem();
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Delete is offered only while at least one entry is selected.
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
        /// The selection is copied first: removing an item from Items also drops it from
        /// SelectedItems, so iterating the live selection while removing would change it
        /// mid-enumeration.
        /// </summary>
        private void DeleteItems()
        {
            List<NGAttachment> listRemove = new List<NGAttachment>();
            foreach (NGAttachment item in innerListBox.SelectedItems)
            {
                listRemove.Add(item);
            }
            foreach (NGAttachment item in listRemove)
            {
                Items.Remove(item);
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
        }

        /// <summary>
        /// Marking the event handled stops the CanExecute query from routing on to ancestors once
        /// this list has answered it.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGAttachment>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGAttachment>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGAttachment>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGAttachment>(innerListBox);
        }

        /// <summary>
        /// A null UID from the selection dialog means the user cancelled. A UID already in the list
        /// is rejected with a warning that names the existing attachment. Otherwise a new
        /// attachment holding only the UID is added, which queues it for lookup through
        /// Items_CollectionChanged, and it is selected and scrolled into view.
        /// </summary>
        private void AddItem()
        {
            string objectUID = WindowSelectDownload.SelectDownload(Session, "", "", this);
            if (objectUID != null)
            {
                foreach (NGAttachment attachment in Items)
                {
                    if (attachment.ObjectUID == objectUID)
                    {
                        // The resource string is used as a format string whose argument is the
                        // display name of the attachment that already has this UID.
                        MessageBox.Show(
                            String.Format((string)Resources["duplicateDownload"], attachment.DisplayName),
                            (string)Resources["duplicateDownloadTitle"],
                            MessageBoxButton.OK, 
                            MessageBoxImage.Warning);
                        return;
                    }
                }

                NGAttachment objectToAdd = new NGAttachment() { ObjectUID = objectUID };
                Items.Add(objectToAdd);
                innerListBox.SelectedItem = objectToAdd;
                innerListBox.ScrollIntoView(objectToAdd);
            }
        }

        /// <summary>
        /// Effects start as None and become Move only when the payload is this list's own sort data
        /// and the pointer is over an item that is not part of the dragged selection. Hovering over
        /// a selected item clears the marker instead.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataSortManual<NGAttachment> data = e.Data.GetData(typeof(DragDataSortManual<NGAttachment>))
                as DragDataSortManual<NGAttachment>;

            if ((data != null) && (data.InvokingControl == (ListBox)sender))
            {
                ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    if (!listBoxItem.IsSelected)
                    {
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                        // The last argument is true when the target lies below the item the drag
                        // started from. For example, dragging from index 2 over index 5 passes
                        // true, and dragging over index 1 passes false.
                        NGUI.DrawDropMarker(innerListBox, listBoxItem, index > data.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// The same payload and source checks as DragOver apply. The target index and its direction
        /// relative to the drag start decide where ApplyManualSort reinserts the dragged items in
        /// Items.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGAttachment> data = e.Data.GetData(typeof(DragDataSortManual<NGAttachment>)) as DragDataSortManual<NGAttachment>;
            if ((data != null) && (data.InvokingControl == (ListBox)sender))
            {
                ListBoxItem listBoxItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (listBoxItem != null)
                {
                    int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(listBoxItem);
                    NGUI.ApplyManualSort(Items, data.DraggedItems, index, index > data.DragIndex);
                }
            }
        }

        /// <summary>
        /// DoDragDrop blocks until the drag ends, so the marker is cleared and the Dragging flag
        /// reset only after the drop or cancel has finished.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGAttachment> attachments = NGUI.GetSelectedItems<NGAttachment>(innerListBox);
            if (attachments.Count > 0)
            {
                DataObject dragData = new DataObject();
                dragData.SetData(typeof(DragDataSortManual<NGAttachment>),
                    new DragDataSortManual<NGAttachment>(innerListBox, attachments, innerListBox.DragIndex));
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }
    }
}
