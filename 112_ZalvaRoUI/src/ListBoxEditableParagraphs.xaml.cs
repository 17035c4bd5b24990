/*
 * Shows the items of a paragraph stream (paragraphs, and containers of columns, tabs, accordions
 * or FAQ entries) in an inner list box, and lets the user add, edit, delete, reorder, move, copy,
 * clone and drag them. Setting Session decides which container-adding buttons and menu entries
 * show. Setting ParagraphStream saves the previous stream if its manual order changed, subscribes
 * to the new stream and queues a load of all its paragraphs. loadedSortManual holds the SortManual
 * value as last loaded or saved, so QueueSave and the stream switch only send a save when the
 * order differs from it. Session should be set before ParagraphStream, since the stream handler
 * only loads anything when a Session is present.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListBoxEditableParagraphs.xaml
    /// </summary>
    public partial class ListBoxEditableParagraphs : ITrashableMulti, IMovableParagraphsOrContainersMulti
    {

        /// <summary>
        /// Signature shared by the EditParagraph routed event; the args carry the paragraph to
        /// edit, or null when the stream has just changed.
        /// </summary>
        public delegate void EditParagraphHandler(object sender, NGObjectEventArgs e);

        /// <summary>
        /// The CLR wrapper forwards subscriptions to the routed event system, so because the event
        /// bubbles, handlers can also be attached on any ancestor element.
        /// </summary>
        public event EditParagraphHandler EditParagraph
        {
            add { AddHandler(EditParagraphEvent, value); }
            remove { RemoveHandler(EditParagraphEvent, value); }
        }

        /// <summary>
        /// Raised on double click or the Edit command for a paragraph, after a new paragraph is
        /// added, and with a null object on every stream change while a Session is set.
        /// </summary>
        public static readonly RoutedEvent EditParagraphEvent = EventManager.RegisterRoutedEvent("EditParagraph", RoutingStrategy.Bubble, typeof(EditParagraphHandler), typeof(ListBoxEditableParagraphs));

        /// <summary>
        /// Signature for the notification raised once per paragraph just before a delete or trash
        /// request.
        /// </summary>
        public delegate void NotificateDeleteParagraphHandler(object sender, NGObjectEventArgs e);

        public event NotificateDeleteParagraphHandler NotificateDeleteParagraph
        {
            add { AddHandler(NotificateDeleteParagraphEvent, value); }
            remove { RemoveHandler(NotificateDeleteParagraphEvent, value); }
        }

        /// <summary>
        /// DeleteParagraphs raises this for each paragraph before WindowTrash.Delete is called, so
        /// it fires whether or not that call then returns false.
        /// </summary>
        public static readonly RoutedEvent NotificateDeleteParagraphEvent = EventManager.RegisterRoutedEvent("NotificateDeleteParagraph", RoutingStrategy.Bubble, typeof(NotificateDeleteParagraphHandler), typeof(ListBoxEditableParagraphs));

        /// <summary>
        /// Defaults to false and is only read and written through GetValue and SetValue here.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListBoxEditableParagraphs), new UIPropertyMetadata(false));

        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }

            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// The change callback copies each new value into the shared NGUserPreferences instance,
        /// and UserControl_Loaded reads it back from there, so the preference and the property stay
        /// in step.
        /// </summary>
        public static readonly DependencyProperty ShowPluginCaptionsProperty = DependencyProperty.Register("ShowPluginCaptions", typeof(bool), typeof(ListBoxEditableParagraphs),
        new PropertyMetadata(false, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
        {
            NGUserPreferences.Instance.ShowPluginCaptions = (bool)e.NewValue;
        }));

        public bool ShowPluginCaptions
        {
            get { return (bool)GetValue(ShowPluginCaptionsProperty); }

            set { SetValue(ShowPluginCaptionsProperty, value); }
        }
        /// <summary>
        /// Filled from WindowAddParagraph.MRU when the control loads and set back to null when it
        /// unloads.
        /// </summary>
        public static readonly DependencyProperty MRUProperty = DependencyProperty.Register("MRU", typeof(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>>), typeof(ListBoxEditableParagraphs), new UIPropertyMetadata(null));
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>> MRU
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, string>>)GetValue(MRUProperty); }

            set { SetValue(MRUProperty, value); }
        }

        /// <summary>
        /// Every change, including one to null, goes to OnSessionChanged with the new session
        /// first.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableParagraphs),
       new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
       {
           (s as ListBoxEditableParagraphs).OnSessionChanged(e.NewValue as NGSession, e.OldValue as NGSession);
       }));



        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }

            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Shows each of the column, tab and accordion add buttons only when the session returns a
        /// permission level above zero for that feature, and gives each context menu entry the same
        /// visibility as its button.
        /// </summary>
        private void OnSessionChanged(NGSession newSession, NGSession oldSession)
        {
            // A null session leaves buttons and menu entries as they were.
            if (newSession == null)
            {
                return;
            }
            buttonAddColumn.Visibility = NGUI.BoolToVisibilty(newSession.GetAppPermission("columns") > 0);
            buttonAddTabs.Visibility = NGUI.BoolToVisibilty(newSession.GetAppPermission("tabs") > 0);
            buttonAddAccordion.Visibility = NGUI.BoolToVisibilty(newSession.GetAppPermission("accordion") > 0);
            // Menu items are found by their Tag, so toolbar and context menu offer the same
            // container types.
            NGUI.FindItemByTag<MenuItem>(innerListBox.ContextMenu, "menuAddColumns").Visibility = buttonAddColumn.Visibility;
            NGUI.FindItemByTag<MenuItem>(innerListBox.ContextMenu, "menuAddTabs").Visibility = buttonAddTabs.Visibility;
            NGUI.FindItemByTag<MenuItem>(innerListBox.ContextMenu, "menuAddAccordion").Visibility = buttonAddAccordion.Visibility;

            // Only when all three are collapsed are the container group and its separator hidden
            // and the paragraph panel's minimum width dropped from 160 to 0; with only tabs
            // allowed, for example, the group stays visible at width 160.
            if (buttonAddColumn.Visibility == Visibility.Collapsed && buttonAddTabs.Visibility == Visibility.Collapsed && buttonAddAccordion.Visibility == Visibility.Collapsed)
            {
                NGUI.FindItemByTag<Separator>(innerListBox.ContextMenu, "separatorAddContainer").Visibility = Visibility.Collapsed;
                stackPanelContainer.Visibility = Visibility.Collapsed;
                stackPanelParagraph.MinWidth = 0;
            }
            else
            {
                NGUI.FindItemByTag<Separator>(innerListBox.ContextMenu, "separatorAddContainer").Visibility = Visibility.Visible;
                stackPanelContainer.Visibility = Visibility.Visible;
                stackPanelParagraph.MinWidth = 160;
            }
        }

        /// <summary>
        /// The change callback passes the old stream first and the new one second.
        /// </summary>
        public static readonly DependencyProperty ParagraphStreamProperty = DependencyProperty.Register("ParagraphStream", typeof(NGParagraphStream), typeof(ListBoxEditableParagraphs),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                (s as ListBoxEditableParagraphs).HandleParagraphStreamChanged(e.OldValue as NGParagraphStream, e.NewValue as NGParagraphStream);
            }));

        [System.ComponentModel.Category("Common Properties")]
        public NGParagraphStream ParagraphStream
        {
            get { return (NGParagraphStream)GetValue(ParagraphStreamProperty); }

            set { SetValue(ParagraphStreamProperty, value); }
        }

        /// <summary>
        /// SortManual of the shown stream as it was when loaded or last saved; comparing against it
        /// tells whether items were reordered since. Null until a stream is set.
        /// </summary>
        private string loadedSortManual = null;

        /// <summary>
        /// Exécute une requête de sauvegarde s'il y a eu un réordonnement manuel par rapport à ce qui a été chargé.
        /// </summary>
        /// <param name="success">action à effectuer après la sauvegarde réussie</param>
        /// <param name="error">action à effectuer après la sauvegarde échouée</param>
        public void QueueSave(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // With no stream there is nothing to save, so success runs at once.
            if (ParagraphStream == null)
            {
                success?.Invoke();
                return;
            }
            // Unchanged order: no request is queued and success runs synchronously.
            if (this.loadedSortManual == ParagraphStream.SortManual)
            {
                success?.Invoke();
                return;
            }
            // After a successful save the baseline moves to the saved order, so a second QueueSave
            // with no further reordering takes the early return above.
            Session.ParagraphStreamController.QueueSave(ParagraphStream, true, false, false, r =>
            {
                loadedSortManual = ParagraphStream.SortManual;
                success?.Invoke();
            }, x =>
            {
                // A stream that is already in the trash counts as success for the caller, but the
                // baseline is not updated, so a later call queues the save again; any other
                // exception goes to error.
                if (x is NGRestInTrashException)
                {
                    success?.Invoke();
                }
                else
                {
                    error?.Invoke(x);
                }
            });
        }

        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            // Error and NotFound disable the edit panel and the context menu, Normal enables them
            // again; any other state only updates the chrome and leaves the enabled flags as they
            // were.
            set
            {
                loadStateChrome.LoadState = value;
                switch (value)
                {
                    case NGObject.LoadStates.Error:
                    case NGObject.LoadStates.NotFound:
                        editPanel.IsEnabled = false;
                        innerListBox.ContextMenu.IsEnabled = false;
                        break;
                    case NGObject.LoadStates.Normal:
                        editPanel.IsEnabled = true;
                        innerListBox.ContextMenu.IsEnabled = true;
                        break;
                }
            }
        }


        public ListBoxEditableParagraphs()
        {
            // Creates the named children (innerListBox, buttons, popups) that every other method
            // here uses.
            InitializeComponent();
        }

        /// <summary>
        /// Saves the old stream if its order drifted, unhooks it, then takes the new stream's load
        /// state and order as the baseline and queues loading all its paragraphs.
        /// </summary>
        private void HandleParagraphStreamChanged(NGParagraphStream oldParagraphStream, NGParagraphStream newParagraphStream)
        {
            if (Session != null)
            {
                if (oldParagraphStream != null)
                {
                    // The comparison uses loadedSortManual before it is overwritten below, so this
                    // is the only point where the old stream's reordering gets saved; the save has
                    // no success callback and ignores trash exceptions.
                    if (this.loadedSortManual != oldParagraphStream.SortManual)
                    {
                        Session.ParagraphStreamController.QueueSave(oldParagraphStream, true, false, false, null, x =>
                        {
                            if (!(x is NGRestInTrashException))
                            {
                                NGUI.HandleException(x);
                            }
                        });
                    }
                    // Unsubscribing stops a stream that is no longer shown from changing this
                    // control's LoadState.
                    oldParagraphStream.PropertyChanged -= OnLoadStateChanged;
                }
                if (newParagraphStream != null)
                {
                    // LoadState is copied before subscribing, so the panels match the stream's
                    // current state before any PropertyChanged arrives.
                    LoadState = newParagraphStream.LoadState;
                    loadedSortManual = newParagraphStream.SortManual;
                    newParagraphStream.PropertyChanged += OnLoadStateChanged;
                    Session.ParagraphStreamController.QueueLoadAllParagraphs(newParagraphStream, null, NGUI.HandleException, false);
                }
                // Raised with a null object on every change while a Session exists, including when
                // the new stream is null.
                RaiseEvent(new NGObjectEventArgs(EditParagraphEvent, null, this));
            }
            else if (newParagraphStream != null)
            {
                // Without a Session nothing can be loaded, so the new stream's cached paragraph
                // list is only cleared.
                newParagraphStream.AllParagraphs = null;
            }
        }


        /// <summary>
        /// Runs on any property change of the stream, not only LoadState, and reads LoadState from
        /// ParagraphStream instead of from the sender.
        /// </summary>
        private void OnLoadStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ParagraphStream != null)
            {
                LoadState = ParagraphStream.LoadState;
            }
        }


        /// <summary>
        /// Collects the selected paragraphs and containers, plus every paragraph inside each
        /// container's columns. For example, one paragraph and a two-column container holding 1 and
        /// 2 paragraphs give 4 paragraphs and 1 container.
        /// </summary>
        private void DeleteSelectedItems(bool trashOnly)
        {
            var paragraphs = new List<NGObjectNamed>();
            var containers = new List<NGParagraphContainerContainer>();
            foreach (var item in innerListBox.SelectedItems)
            {
                var paragraph = item as NGPluginParagraph;
                var container = item as NGParagraphContainerContainer;
                if (paragraph != null)
                {
                    paragraphs.Add(paragraph);
                }
                if (container != null)
                {
                    containers.Add(container);
                    foreach (var column in container.Items)
                    {
                        foreach (var paragraph2 in column.Items)
                        {
                            paragraphs.Add(paragraph2);
                        }
                    }
                }
            }
            // With no paragraphs at all, for example only empty containers selected, the
            // containers are removed without any delete request.
            if (paragraphs.Count > 0)
            {
                // A false result keeps the containers in the stream, so they are never removed
                // while their paragraphs stay.
                if (!DeleteParagraphs(paragraphs, trashOnly))
                {
                    return;
                }
            }
            foreach (var container in containers)
            {
                // Containers are only taken out of the stream's items list; no delete request is
                // made for the containers themselves.
                ParagraphStream.Items.Remove(container);
            }
        }

        /// <summary>
        /// Raises the notification for each paragraph, then passes the whole list to
        /// WindowTrash.Delete in one call, in trash or delete mode, with the localized "paragraphs"
        /// resource, and returns that call's result unchanged.
        /// </summary>
        private bool DeleteParagraphs(List<NGObjectNamed> paragraphs, bool trashOnly)
        {
            foreach (NGPluginParagraph paragraph in paragraphs)
            {
                RaiseEvent(new NGObjectEventArgs(NotificateDeleteParagraphEvent, paragraph, this));
            }
            return WindowTrash.Delete(Session, paragraphs, trashOnly ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete, false, (string)FindResource("paragraphs"));
        }

        private void Refresh()
        {
            // The cached paragraph list is cleared before the controller refreshes the stream by
            // its ObjectUID.
            ParagraphStream.AllParagraphs = null;
            Session.ParagraphStreamController.Refresh(ParagraphStream.ObjectUID);
        }


        /// <summary>
        /// A null paragraph does nothing, one not in Normal state gets a system beep, and one
        /// without Modify permission goes to NGUI.HandleAccessDenied; only a loaded, modifiable
        /// paragraph reaches the editor window.
        /// </summary>
        private void EditParagraphProperties(NGPluginParagraph paragraph)
        {
            if (paragraph != null)
            {
                if (paragraph.LoadState == NGObject.LoadStates.Normal)
                {
                    if (paragraph.Permissions[NGObject.GrantAction.Modify])
                    {
                        // For a paragraph whose factory is NGPluginPageFactoryUnknown, a warning
                        // with its display name asks first, and Cancel stops before the editor
                        // opens.
                        if (paragraph.Factory is NGPluginPageFactoryUnknown)
                        {
                            var result = MessageBox.Show(string.Format((string)FindResource("paragraphUnknown"), paragraph.DisplayName), (string)FindResource("editParagraph"), MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                            if (result == MessageBoxResult.Cancel)
                            {
                                return;
                            }
                        }
                        WindowEditParagraph.EditParagraph(paragraph, Session, this);
                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                    }
                }
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                }
            }
        }


        /// <summary>
        /// A null or empty type opens the general add dialog; any other string is passed to
        /// WindowAddParagraphGeneric as the type. A null result means nothing was created and the
        /// list is left alone.
        /// </summary>
        public void AddParagraph(string paragraphType)
        {
            NGPluginParagraph newParagraph;
            if (paragraphType == null || paragraphType == "")
            {
                newParagraph = WindowAddParagraph.AddParagraph(Session, ParagraphStream, this);
                if (newParagraph != null)
                {
                    AddNewParagraphToList(newParagraph);
                }
            }
            else
            {
                newParagraph = WindowAddParagraphGeneric.AddParagraph(Session, ParagraphStream, paragraphType, this);
                if (newParagraph != null)
                {
                    AddNewParagraphToList(newParagraph);
                }
            }
        }

        /// <summary>
        /// Selects, scrolls to and focuses the new paragraph, then raises EditParagraph with it, so
        /// listeners get the paragraph straight after its creation.
        /// </summary>
        private void AddNewParagraphToList(NGPluginParagraph newParagraph)
        {            
            innerListBox.SelectedItem = newParagraph;
            innerListBox.ScrollIntoView(newParagraph);
            innerListBox.Focus();
            RaiseEvent(new NGObjectEventArgs(EditParagraphEvent, newParagraph, this));
        }

        /// <summary>
        /// Recognises "Tab", "Column", "Accordion" and "FAQ" by exact, case-sensitive match and
        /// appends the new container at the end of the stream's items before scrolling to it and
        /// selecting it.
        /// </summary>
        private void AddContainer(string containerType)
        {
            NGParagraphContainerContainer container = null;
            if (containerType == "Tab")
            {
                container = new NGParagraphContainerContainerTab();
                ParagraphStream.Items.Add(container);
            }
            else if (containerType == "Column")
            {
                // The column container is built with the argument 2.
                container = new NGParagraphContainerContainerColumn(2);
                ParagraphStream.Items.Add(container);
            }
            else if (containerType == "Accordion")
            {
                container = new NGParagraphContainerContainerAccordion();
                ParagraphStream.Items.Add(container);
            }
            else if (containerType == "FAQ")
            {
                container = new NGParagraphContainerContainerFAQ();
                ParagraphStream.Items.Add(container);
            }
            innerListBox.ScrollIntoView(container);
            innerListBox.SelectedItem = container;
        }


        /// <summary>
        /// A paragraph passed as item goes to EditParagraphProperties; otherwise the current
        /// selection is tested against the four container types in order, the first match opens its
        /// editor window, and with no match nothing happens.
        /// </summary>
        private void EditProperties(object item)
        {
            var paragraph = item as NGPluginParagraph;
            var containerTab = innerListBox.SelectedItem as NGParagraphContainerContainerTab;
            var containerAccordion = innerListBox.SelectedItem as NGParagraphContainerContainerAccordion;
            var containerColumn = innerListBox.SelectedItem as NGParagraphContainerContainerColumn;
            var containerFAQ = innerListBox.SelectedItem as NGParagraphContainerContainerFAQ;
            if (paragraph != null)
            {
                EditParagraphProperties(paragraph);
            }
            else if (containerTab != null)
            {
                WindowEditParagraphContainerContainerTab.Show(Session, containerTab, this);
            }
            else if (containerAccordion != null)
            {
                WindowEditParagraphContainerContainerAccordion.Show(Session, containerAccordion, this);
            }
            else if (containerColumn != null)
            {
                WindowEditParagraphContainerContainerColumns.Show(Session, containerColumn, this);
            }
            else if (containerFAQ != null)
            {
                WindowEditParagraphContainerContainerFAQ.Show(Session, containerFAQ, this);
            }
        }

        /// <summary>
        /// With no item, the current selection is used; a paragraph is not edited here but raised
        /// as EditParagraph for listeners, while containers open their editor windows.
        /// </summary>
        private void Edit(object item)
        {
            if (item == null)
            {
                item = innerListBox.SelectedItem;
            }
            var paragraph = item as NGPluginParagraph;
            var containerTab = item as NGParagraphContainerContainerTab;
            var containerAccordion = innerListBox.SelectedItem as NGParagraphContainerContainerAccordion;
            var containerColumn = innerListBox.SelectedItem as NGParagraphContainerContainerColumn;
            var containerFAQ = innerListBox.SelectedItem as NGParagraphContainerContainerFAQ;
            if (paragraph != null)
            {
                RaiseEvent(new NGObjectEventArgs(EditParagraphEvent, paragraph, this));
            }
            else if (containerTab != null)
            {
                WindowEditParagraphContainerContainerTab.Show(Session, containerTab, this);
            }
            else if (containerAccordion != null)
            {
                WindowEditParagraphContainerContainerAccordion.Show(Session, containerAccordion, this);
            }
            else if (containerColumn != null)
            {
                WindowEditParagraphContainerContainerColumns.Show(Session, containerColumn, this);
            }
            else if (containerFAQ != null)
            {
                WindowEditParagraphContainerContainerFAQ.Show(Session, containerFAQ, this);
            }
        }

        /// <summary>
        /// Commencement du glisser-déposer: on place les éléments sélectionnés dans l'objet DataObject.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Three typed views of the same selection: every item, only paragraphs, and only named
            // objects.
            var dragData = NGUI.GetSelectedItems<object>(innerListBox);
            var paragraphDragData = NGUI.GetSelectedItems<NGPluginParagraph>(innerListBox);
            var objectDragData = NGUI.GetSelectedItems<NGObjectNamed>(innerListBox);
            // An empty selection starts no drag.
            if (dragData.Count > 0)
            {
                var data = new System.Windows.DataObject();
                // Two formats are always offered: reorder data with the source stream and the list
                // box DragIndex, which DragOver and Drop compare with the target position, and
                // move data carrying this control and the stream.
                data.SetData(typeof(DragDataParagraphOrContainer), new DragDataParagraphOrContainer(ParagraphStream, dragData, innerListBox.DragIndex));
                data.SetData(typeof(DragDataMovableParagraphsOrContainersMulti), new DragDataMovableParagraphsOrContainersMulti(this, dragData, ParagraphStream));
                // A link is only offered for exactly one selected paragraph; two paragraphs and a
                // container, say, get trash and root-paragraph formats but no link.
                if (paragraphDragData.Count == 1)
                {
                    data.SetData(typeof(DragDataLink), new DragDataLink(this, paragraphDragData[0]));
                }
                if (paragraphDragData.Count > 0)
                {
                    data.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, objectDragData));
                    data.SetData(typeof(DragDataParagraphFromRoot), new DragDataParagraphFromRoot(ParagraphStream, ParagraphStream.Items, paragraphDragData));
                }
                // DoDragDrop returns when the drag ends, so the marker and the Dragging flag are
                // cleared afterwards whatever the outcome.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        private void CommandBindingRefresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Casting to object makes this a plain reference test for null.
            if ((object)ParagraphStream != null)
            {
                ParagraphStream.AllParagraphs = null;
                // Clears the cached paragraphs and queues a reload, passing true as the last
                // argument where the stream change passes false.
                Session.ParagraphStreamController.QueueLoadAllParagraphs(ParagraphStream, null, NGUI.HandleException, true);
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            popupCreateParagraph.IsOpen = false;
        }

        /// <summary>
        /// Each data format is checked on its own, so one drop can run several branches in order:
        /// untrash, reorder, pull out of a container, then offer to create a paragraph.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            var dragDataUnTrashableMulti = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            var dragDataMovableMulti = e.Data.GetData(typeof(DragDataMovableMulti));
            var dragDataParagraphOrContainer = e.Data.GetData(typeof(DragDataParagraphOrContainer)) as DragDataParagraphOrContainer;
            var dragDataParagraphFromContainer = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            var droppedItem = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
            if (dragDataUnTrashableMulti != null)
            {
                // Every dragged trash object must be a paragraph; one object of another class
                // returns from the whole handler, so later branches are skipped too.
                foreach (var obj in dragDataUnTrashableMulti.DraggedObjects)
                {
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginParagraph)))
                    {
                        return;
                    }
                }
                dragDataUnTrashableMulti.InvokingControl.UnTrashMulti(dragDataUnTrashableMulti.DraggedObjects, ParagraphStream);
            }
            if (dragDataParagraphOrContainer != null)
            {
                // Reordering only applies to items dragged from this same stream.
                if (dragDataParagraphOrContainer.ParagraphStream == ParagraphStream)
                {
                    var targetIndex = innerListBox.ItemContainerGenerator.IndexFromContainer(droppedItem);
                    // A drop outside any item yields -1 and nothing moves.
                    if (targetIndex != -1)
                    {
                        // The last argument is true when the target is at or after the drag start:
                        // from index 2 to index 5 passes true, to index 1 passes false.
                        NGUI.ApplyManualSort<object>(ParagraphStream.Items, dragDataParagraphOrContainer.DraggedItems, targetIndex, targetIndex >= dragDataParagraphOrContainer.DragIndex);
                        // Asks the command system to re-evaluate CanExecute, so the move up and
                        // down buttons reflect the new order.
                        CommandManager.InvalidateRequerySuggested();
                        NGUI.DrawDropMarker(innerListBox, null);
                    }
                }
            }
            if (dragDataParagraphFromContainer != null)
            {
                // Paragraphs dragged out of a container of this stream are appended at the root,
                // removed from that container and selected; the selection is cleared first so only
                // they end up selected.
                if (dragDataParagraphFromContainer.ParagraphStream == ParagraphStream)
                {
                    innerListBox.SelectedItems.Clear();
                    foreach (NGPluginParagraph paragraph in dragDataParagraphFromContainer.DraggedItems)
                    {
                        ParagraphStream.Items.Add(paragraph);
                        dragDataParagraphFromContainer.ParagraphContainer.Items.Remove(paragraph);
                        innerListBox.SelectedItems.Add(paragraph);
                        NGUI.DrawDropMarker(innerListBox, null);
                    }
                }
            }
            // Checked after the other branches: if the paragraph controller can build paragraphs
            // from the dropped data, a popup lets the user pick a plugin.
            if (Session.ParagraphController.CanHandleDragAndDrop(e.Data))
            {
                ShowCreateParagraphPopup(e.Data);
            }
        }

        /// <summary>
        /// Builds one flat button per handler, showing its plugin factory and carrying the dropped
        /// data in Tag, which pluginButton_Click reads back; clearing first removes buttons from an
        /// earlier drop.
        /// </summary>
        private void ShowCreateParagraphPopup(IDataObject droppedObject)
        {
            stackPanelCreateParagraph.Children.Clear();
            var listGood = Session.ParagraphController.GetDragAndDropHandlers(droppedObject);
            foreach (var entry in listGood)
            {
                var buttonChoice = new Button();
                buttonChoice.Content = entry.PluginFactory;
                buttonChoice.ContentTemplate = (DataTemplate)FindResource("dataTemplatePlugin");
                buttonChoice.Style = (Style)FindResource("flatButton");
                buttonChoice.Margin = new Thickness(6, 0, 6, 6);
                buttonChoice.Tag = droppedObject;
                buttonChoice.Click += pluginButton_Click;
                stackPanelCreateParagraph.Children.Add(buttonChoice);
            }
            popupCreateParagraph.IsOpen = true;
        }

        /// <summary>
        /// Closes the popup, then rebuilds the request from the clicked button: the factory from
        /// Content and the dropped data from Tag.
        /// </summary>
        private void pluginButton_Click(object sender, RoutedEventArgs e)
        {
            popupCreateParagraph.IsOpen = false;
            var factory = (sender as Button).Content as IPluginParagraphFactory;
            var dataObj = (sender as Button).Tag as IDataObject;
            var newParagraph = WindowAddParagraphFromData.AddParagraph(Session, ParagraphStream, factory, dataObj, this);
            if (newParagraph != null)
            {
                AddNewParagraphToList(newParagraph);
            }
        }

        /// <summary>
        /// Définit le curseur: tous les éléments sont dropables, que ce soit un fichier externe, ou un fichier venant de la corbeille.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            // Starts at None with the event handled; each later check may raise the effect and
            // overrides what came before.
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            var dragDataUnTrashableMulti = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            if (dragDataUnTrashableMulti != null)
            {
                foreach (var obj in dragDataUnTrashableMulti.DraggedObjects)
                {
                    // A trash drag holding any non-paragraph returns with None, skipping all
                    // remaining checks.
                    if (obj.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPluginParagraph)))
                    {
                        return;
                    }
                }
                e.Effects = DragDropEffects.Move;
            }
            var droppedItem = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
            var dragDataParentDropTarget = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            // Paragraphs from a container of this stream may be moved to the root.
            if (dragDataParentDropTarget != null && dragDataParentDropTarget.ParagraphStream == ParagraphStream)
            {
                e.Handled = true;
                e.Effects = DragDropEffects.Move;
            }
            if (droppedItem != null)
            {
                var dragDataParagraphOrContainer = e.Data.GetData(typeof(DragDataParagraphOrContainer)) as DragDataParagraphOrContainer;
                if (droppedItem != null
                    && dragDataParagraphOrContainer != null
                    && dragDataParagraphOrContainer.ParagraphStream == ParagraphStream
                    && innerListBox.ItemContainerGenerator.ItemFromContainer(droppedItem) != null)
                {
                    // Over an unselected item the marker is drawn with a flag that is true when
                    // that item's index is past the drag start, e.g. 4 against 1; over a selected
                    // item, one being dragged, the marker is cleared and the effect is left
                    // unchanged.
                    if (!droppedItem.IsSelected)
                    {
                        var toDecrease = innerListBox.ItemContainerGenerator.IndexFromContainer(droppedItem);
                        NGUI.DrawDropMarker(innerListBox, droppedItem, toDecrease > dragDataParagraphOrContainer.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                    }
                }
            }
            // Data the paragraph controller can turn into a paragraph allows copy, move and link,
            // overriding the earlier results.
            if (Session.ParagraphController.CanHandleDragAndDrop(e.Data))
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
            }
        }


        private void ButtonInPopup_Click(object sender, RoutedEventArgs e)
        {
            // Closes the add dropdown once one of its buttons is clicked.
            buttonAdd.IsOpen = false;
        }

        private void CommandBindingEditProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditProperties(innerListBox.SelectedItem);
        }

        private void CommandBindingEditProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // While innerListBox is still null the event is left unhandled; afterwards the command
            // needs a selected item.
            if (innerListBox != null)
            {
                e.Handled = true;
                if (innerListBox.SelectedItem != null)
                {
                    e.CanExecute = true;
                }
            }
        }

        private void CommandBindingEditPropertiesOf_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Edits the item given as command parameter instead of the selection.
            EditProperties(e.Parameter);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Edit(e.Parameter);
        }

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double click inside a list item whose nearest ListBox ancestor is
            // innerListBox opens Edit; marking it handled stops it bubbling further.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                if (NGUI.GetParent<ListBox>(e.OriginalSource as DependencyObject) == innerListBox)
                {
                    Edit(innerListBox.SelectedItem);
                    e.Handled = true;
                }
            }
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                e.Handled = true;
                // Enabled whenever at least one item is selected.
                e.CanExecute = innerListBox.SelectedItems.Count > 0;
            }
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Trashes by default; only Shift held alone deletes permanently, so Ctrl+Shift still
            // trashes.
            DeleteSelectedItems(!(Keyboard.Modifiers == ModifierKeys.Shift));
        }

        private void InnerListBox_DragLeave(object sender, DragEventArgs e)
        {
            // Both DrawDropMarker overloads are called to clear the marker when the drag leaves
            // the list.
            NGUI.DrawDropMarker(innerListBox, null, false);
            NGUI.DrawDropMarker(innerListBox, null);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Moving up, down, to top and to bottom all act directly on innerListBox through the
            // NGUI helpers, which decide when each is possible.
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<object>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<object>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<object>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<object>(innerListBox);
        }

        private void CommandBindingMove_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Move, copy and clone are enabled whenever at least one item is selected.
            e.CanExecute = (NGUI.GetSelectedItems<object>(innerListBox).Count) > 0;
        }

        private void CommandBindingMove_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // On doit sauvegarder tous les items avant de les déplacer, sinon on va déclencher des alertes de conflit de version
            // (500). Celà nécessite toutefois l'élévation des privilèges de modification dans certains cas (423).
            Session.QueueSaveAll(() =>
            {
                // The selection is read inside the callback, after the save finishes, so items
                // selected by then are the ones moved; a null new parent and false mean move
                // without copying.
                WindowMoveParagraphs.MoveParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), null, ParagraphStream, false, this);
            }, NGUI.HandleException);
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // On doit sauvegarder tous les items avant de les déplacer, sinon on va déclencher des alertes de conflit de version
            // (500). Celà nécessite toutefois l'élévation des privilèges de modification dans certains cas (423).
            Session.QueueSaveAll(() =>
            {
                // Same as the move command, but true makes a copy.
                WindowMoveParagraphs.MoveParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), null, ParagraphStream, true, this);
            }, NGUI.HandleException);
        }


        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = (NGUI.GetSelectedItems<object>(innerListBox).Count) > 0;
        }

        private void CommandBindingAddParagraph_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A missing or non-string parameter becomes null, which opens the general add dialog.
            var paragraphType = e.Parameter as string;
            AddParagraph(paragraphType);
        }

        private void CommandBindingAddContainer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A missing or non-string parameter becomes null, which matches no container type.
            var containerType = e.Parameter as string;
            AddContainer(containerType);
        }



        private void CommandBindingClone_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // On doit sauvegarder tous les items avant de les déplacer, sinon on va déclencher des alertes de conflit de version
            // (500). Celà nécessite toutefois l'élévation des privilèges de modification dans certains cas (423).
            Session.QueueSaveAll(() =>
            {
                WindowCloneParagraphs.CloneParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), ParagraphStream, this);
            }, NGUI.HandleException);
        }
        private void CommandBindingClone_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = (NGUI.GetSelectedItems<object>(innerListBox).Count) > 0;
        }


        public void TrashMulti(List<NGObjectNamed> objectsToTrash)
        {
            // Always uses trash mode, and the result of DeleteParagraphs is ignored.
            DeleteParagraphs(objectsToTrash, true);
        }


        /// <summary>
        /// Holding Control while dropping copies instead of moving. The modifier is read when the
        /// drop happens, not when the save finishes.
        /// </summary>
        public void MoveMulti(List<object> itemsToMove, NGParagraphStream newParent, NGParagraphStream originalParent)
        {
            bool copy = Keyboard.Modifiers == ModifierKeys.Control;
            // Unlike the command handlers, the items to move are fixed when this is called, not
            // read from the selection after the save.
            Session.QueueSaveAll(() =>
            {
                WindowMoveParagraphs.MoveParagraphs(Session, itemsToMove, newParent, originalParent, copy, this);
            }, NGUI.HandleException);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the MRU list and the plugin caption preference each time the control loads.
            MRU = WindowAddParagraph.MRU;
            ShowPluginCaptions = NGUserPreferences.Instance.ShowPluginCaptions;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Releases the MRU reference when the control unloads.
            MRU = null;
        }

        private void CommandBindingCreateShadowCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CreateShadowCopy();
        }

        /// <summary>
        /// Only a selected paragraph that is not itself a shadow copy gets one; the plugin loaded
        /// under that name builds it from a new DataObject carrying the source ObjectUID under the
        /// key "NGShadowCopySourceUID".
        /// </summary>
        private void CreateShadowCopy()
        {
            var paragraph = innerListBox.SelectedItem as NGPluginParagraph;
            if (paragraph != null)
            {
                if (paragraph.PluginName != "NGPluginParagraphShadowCopy")
                {

                    var factory = Session.ParagraphController.LoadedPlugins["NGPluginParagraphShadowCopy"];
                    IDataObject dataObj = new DataObject();
                    dataObj.SetData("NGShadowCopySourceUID", paragraph.ObjectUID);
                    var newParagraph = WindowAddParagraphFromData.AddParagraph(Session, ParagraphStream, factory, dataObj);
                    if (newParagraph != null)
                    {
                        AddNewParagraphToList(newParagraph);
                    }
                }
            }

        }
        /// <summary>
        /// Applies the same test as CreateShadowCopy, so the command is disabled for no selection,
        /// a container, or a paragraph that is already a shadow copy.
        /// </summary>
        private void CommandBindingCreateShadowCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = false;
            var paragraph = innerListBox.SelectedItem as NGPluginParagraph;
            if (paragraph != null)
            {
                if (paragraph.PluginName != "NGPluginParagraphShadowCopy")
                {
                    e.CanExecute = true;
                }
            }

        }
    }
}
