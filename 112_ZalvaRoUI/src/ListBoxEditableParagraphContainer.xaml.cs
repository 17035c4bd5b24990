/*
 * Shows the paragraphs of one paragraph container in an inner list box and turns editing commands,
 * drag-and-drop and add, delete, move, copy, clone and shadow-copy requests into calls on the
 * session and the dialog windows. The host sets four dependency properties. ParagraphStream is
 * where new paragraphs are first created, and ParagraphContainer is the list they end up in.
 * Replacing ParagraphContainer switches the layout between a column form and an expandable form.
 * Drag data carries the source container, so a drop reorders items only when the drag started in
 * this same container. Move, copy and clone run through Session.QueueSaveAll, with
 * NGUI.HandleException handling errors.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxEditableParagraphContainer : UserControl, ITrashableMulti, IMovableParagraphsOrContainersMulti
    {
        /// <summary>
        /// Passed to every dialog window and used to queue saves; it has no default, so commands
        /// that use it need it set before they run.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableParagraphContainer),
            new UIPropertyMetadata(null));

        /// <summary>
        /// New paragraphs are created in this stream and then moved into ParagraphContainer; it is
        /// also the original parent for move, copy and clone.
        /// </summary>
        public static readonly DependencyProperty ParagraphStreamProperty =
            DependencyProperty.Register("ParagraphStream", typeof(NGParagraphStream), typeof(ListBoxEditableParagraphContainer),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Read only when building drag data in innerListBox_Drag.
        /// </summary>
        public static readonly DependencyProperty ParagraphContainerContainerProperty =
            DependencyProperty.Register("ParagraphContainerContainer", typeof(NGParagraphContainerContainer), typeof(ListBoxEditableParagraphContainer),
            new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback runs UpdateContainerType, so the layout follows every replacement of
        /// the container, including a change to null.
        /// </summary>
        public static readonly DependencyProperty ParagraphContainerProperty =
            DependencyProperty.Register("ParagraphContainer", typeof(NGParagraphContainer), typeof(ListBoxEditableParagraphContainer),
            new UIPropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ListBoxEditableParagraphContainer)s).UpdateContainerType(); }));

        public ListBoxEditableParagraphContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Groups the property under "Common Properties" in the designer's property grid.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public NGParagraphStream ParagraphStream
        {
            get { return (NGParagraphStream)GetValue(ParagraphStreamProperty); }
            set { SetValue(ParagraphStreamProperty, value); }
        }

        [Category("Common Properties")]
        public NGParagraphContainerContainer ParagraphContainerContainer
        {
            get { return (NGParagraphContainerContainer)GetValue(ParagraphContainerContainerProperty); }
            set { SetValue(ParagraphContainerContainerProperty, value); }
        }

        [Category("Common Properties")]
        public NGParagraphContainer ParagraphContainer
        {
            get { return (NGParagraphContainer)GetValue(ParagraphContainerProperty); }
            set { SetValue(ParagraphContainerProperty, value); }
        }

        /// <summary>
        /// A column container gets a star-height content row that fills the space, a visible image,
        /// and no expander or caption. Any other container, including null, gets an auto-height row
        /// with expander and caption. Setting IsChecked from IsOpen can raise Checked or Unchecked,
        /// but those handlers only write the same value back.
        /// </summary>
        private void UpdateContainerType()
        {
            if (ParagraphContainer is NGParagraphContainerColumn)
            {
                toggleButtonExpander.Visibility = Visibility.Collapsed;
                rowDefintionContent.Height = new GridLength(1.0, GridUnitType.Star);
                textBlockElementCaption.Visibility = Visibility.Collapsed;
                imagecolumn.Visibility = Visibility.Visible;
            }
            else
            {
                toggleButtonExpander.Visibility = Visibility.Visible;
                rowDefintionContent.Height = new GridLength(1.0, GridUnitType.Auto);
                textBlockElementCaption.Visibility = Visibility.Visible;
                imagecolumn.Visibility = Visibility.Collapsed;
            }
            if (ParagraphContainer != null)
                toggleButtonExpander.IsChecked = ParagraphContainer.IsOpen;
        }

        /// <summary>
        /// A null class opens the general add dialog; any other string opens the generic dialog for
        /// that class. A null result means the dialog was left without a paragraph, and nothing
        /// changes.
        /// </summary>
        private void AddItem(string paragraphClass)
        {
            NGPluginParagraph newParagraph;
            if (paragraphClass == null)
                newParagraph = WindowAddParagraph.AddParagraph(Session, ParagraphStream, this);
            else
                newParagraph = WindowAddParagraphGeneric.AddParagraph(Session, ParagraphStream, paragraphClass, this);

            if (newParagraph != null)
            {
                // Removing the paragraph from the stream's list before adding it to the
                // container's list keeps it listed only in the container.
                ParagraphStream.Items.Remove(newParagraph);
                ParagraphContainer.Items.Add(newParagraph);
                // Clearing first makes the new paragraph the only selection, and setting
                // SelectedItem gives the Edit command below its parameter.
                innerListBox.SelectedItems.Clear();
                innerListBox.SelectedItems.Add(newParagraph);
                innerListBox.SelectedItem = newParagraph;
                innerListBox.ScrollIntoView(newParagraph);
                innerListBox.Focus();
                ListBoxEditableParagraphsCommands.Edit.Execute(innerListBox.SelectedItem, innerListBox);
            }
        }

        /// <summary>
        /// Holding Shift alone deletes for good; any other modifier state, including none, sends
        /// the paragraphs to the trash.
        /// </summary>
        private void DeleteSelectedParagraphs()
        {
            var objectsToDelete = NGUI.GetSelectedItems<NGObjectNamed>(innerListBox);
            DeleteParagraphs(objectsToDelete, !(Keyboard.Modifiers == ModifierKeys.Shift));
        }

        /// <summary>
        /// One delete notification is raised per object, with this control as source, before
        /// WindowTrash.Delete runs. The "paragraphs" resource label is looked up with FindResource,
        /// which throws if no such resource is found.
        /// </summary>
        private void DeleteParagraphs(List<NGObjectNamed> objectsToDelete, bool moveToTrash)
        {
            foreach (var x in objectsToDelete)
                RaiseEvent(new NGObjectEventArgs(ListBoxEditableParagraphs.NotificateDeleteParagraphEvent, x, this));
            WindowTrash.Delete(Session, objectsToDelete, moveToTrash ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete, false, (string)this.FindResource("paragraphs"));
        }

        /// <summary>
        /// While innerListBox is null the event is left unhandled and routing goes on; otherwise
        /// Delete is enabled only for a non-empty selection.
        /// </summary>
        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                e.Handled = true;
                e.CanExecute = false;
                if (innerListBox.SelectedItems != null && innerListBox.SelectedItems.Count > 0)
                    e.CanExecute = true;
            }
        }

        /// <summary>
        /// Forwards to ListBoxEditableParagraphsCommands.Edit, not to this file's command class,
        /// using the selected item as parameter and the list box as target.
        /// </summary>
        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                ListBoxEditableParagraphsCommands.Edit.Execute(innerListBox.SelectedItem, innerListBox);
                e.Handled = true;
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                e.CanExecute = innerListBox.SelectedItem != null;
                e.Handled = true;
            }
        }

        private void CommandBindingEditProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                ListBoxEditableParagraphsCommands.EditPropertiesOf.Execute(innerListBox.SelectedItem, innerListBox);
                e.Handled = true;
            }
        }

        private void CommandBindingEditProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (innerListBox != null)
            {
                e.CanExecute = innerListBox.SelectedItem != null;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Unlike the Edit and Delete handlers, this one and the move handlers below do not check
        /// innerListBox for null.
        /// </summary>
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveDown();
        }

        /// <summary>
        /// None of the move Executed handlers set e.Handled; the list box extensions do the
        /// reordering, typed to NGPluginParagraph.
        /// </summary>
        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToBottom<NGPluginParagraph>();
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = innerListBox.CanMoveUp();
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveToTop<NGPluginParagraph>();
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveDown<NGPluginParagraph>();
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.MoveUp<NGPluginParagraph>();
        }

        /// <summary>
        /// Handles only drags whose data came from this same container; any other drag is left
        /// unhandled for other handlers. Over an unselected item a marker is drawn, with the flag
        /// true when the target lies after the drag start: with DragIndex 1, index 3 gives true and
        /// index 0 gives false. Over a selected item the marker is cleared and the effect is None,
        /// because that item is part of the dragged set.
        /// </summary>
        private void innerListBox_DragOver(object sender, DragEventArgs e)
        {
            var dragData = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            var targetItemContainer = innerListBox.FindItemInListBox(e.OriginalSource as DependencyObject);
            if (targetItemContainer != null && dragData != null && dragData.ParagraphContainer == ParagraphContainer)
            {
                if (!targetItemContainer.IsSelected)
                {
                    var targetItemIndex = innerListBox.ItemContainerGenerator.IndexFromContainer(targetItemContainer);
                    if (targetItemIndex > -1)
                    {
                        innerListBox.DrawDropMarker(targetItemContainer, targetItemIndex > dragData.DragIndex);
                        e.Handled = true;
                        e.Effects = DragDropEffects.Move;
                    }
                }
                else
                {
                    innerListBox.DrawDropMarker(null, false);
                    e.Handled = true;
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Finds the target with GetParent&lt;ListBoxItem&gt; rather than FindItemInListBox. The
        /// after-flag here uses &gt;=, so a drop on the item at DragIndex itself passes true.
        /// </summary>
        private void innerListBox_Drop(object sender, DragEventArgs e)
        {
            var dragData = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            var itemUnderDragCursor = (e.OriginalSource as DependencyObject).GetParent<ListBoxItem>();
            if (dragData != null && itemUnderDragCursor != null && dragData.ParagraphContainer == ParagraphContainer)
            {
                var targetItemIndex = innerListBox.ItemContainerGenerator.IndexFromContainer(itemUnderDragCursor);
                if (targetItemIndex != -1)
                {
                    ParagraphContainer.Items.ApplyManualSort(dragData.DraggedItems, targetItemIndex, targetItemIndex >= dragData.DragIndex);
                    // Asks WPF to query CanExecute again, so MoveUp and MoveDown reflect the new
                    // order.
                    CommandManager.InvalidateRequerySuggested();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Clears the marker when the cursor leaves, so no stale marker stays on screen.
        /// </summary>
        private void innerListBox_DragLeave(object sender, DragEventArgs e)
        {
            innerListBox.DrawDropMarker(null, false);
        }

        /// <summary>
        /// Acts only when the nearest ListBox above the clicked element is innerListBox, so double
        /// clicks inside a nested list box within an item do not open the editor here.
        /// </summary>
        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as DependencyObject).GetParent<ListBox>() == innerListBox)
            {
                ListBoxEditableParagraphsCommands.Edit.Execute(innerListBox.SelectedItem, innerListBox);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closes the add-paragraph popup after any button inside it is clicked.
        /// </summary>
        private void ButtonInPopup_Click(object sender, RoutedEventArgs e)
        {
            buttonAddParagraph.IsOpen = false;
        }

        /// <summary>
        /// Checked and Unchecked write the expander state back to the container, keeping IsOpen in
        /// step with the UI.
        /// </summary>
        private void toggleButtonExpander_Checked(object sender, RoutedEventArgs e)
        {
            if (ParagraphContainer != null)
                ParagraphContainer.IsOpen = true;
        }

        private void toggleButtonExpander_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ParagraphContainer != null)
                ParagraphContainer.IsOpen = false;
        }

        /// <summary>
        /// false selects move; the Copy command passes true. The new parent is passed as null.
        /// </summary>
        private void CommandBindingMove_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Session.QueueSaveAll(() =>
            {
                WindowMoveParagraphs.MoveParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), null, ParagraphStream, false, this);
            }, NGUI.HandleException);
        }

        /// <summary>
        /// With an empty selection nothing is set, so the event stays unhandled and routing
        /// continues with CanExecute false unless another handler enables it; Copy and Clone follow
        /// the same pattern.
        /// </summary>
        private void CommandBindingMove_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (NGUI.GetSelectedItems<NGObjectNamed>(innerListBox).Count > 0)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Session.QueueSaveAll(() =>
            {
                WindowMoveParagraphs.MoveParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), null, ParagraphStream, true, this);
            }, NGUI.HandleException);
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (NGUI.GetSelectedItems<NGObjectNamed>(innerListBox).Count > 0)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem(e.Parameter as string);
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteSelectedParagraphs();
        }
        #region ITrashableMulti
        /// <summary>
        /// Always moves the objects to the trash, whatever modifier keys are held.
        /// </summary>
        public void TrashMulti(List<NGObjectNamed> objectsToTrash)
        {
            DeleteParagraphs(objectsToTrash, true);
        }
        #endregion

        #region IMovableParagraphsOrContainersMulti
        /// <summary>
        /// Holding Ctrl alone turns the move into a copy, the same flag the Copy command sets to
        /// true.
        /// </summary>
        public void MoveMulti(List<object> itemsToMove, NGParagraphStream newParent, NGParagraphStream originalParent)
        {
            WindowMoveParagraphs.MoveParagraphs(Session, itemsToMove, newParent, originalParent, Keyboard.Modifiers == ModifierKeys.Control, this);
        }
        #endregion

        /// <summary>
        /// Reads the selection three times with different filters: paragraphs for reordering data,
        /// named objects for trashing, and all items for moving. The drag starts only if at least
        /// one paragraph is selected.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            var paragraphItems = NGUI.GetSelectedItems<NGPluginParagraph>(innerListBox);
            var namedItems = NGUI.GetSelectedItems<NGObjectNamed>(innerListBox);
            var items = NGUI.GetSelectedItems<object>(innerListBox);
            if (paragraphItems.Count > 0)
            {
                DataObject dragData = new DataObject();
                dragData.SetData(typeof(DragDataParagraphFromContainer), new DragDataParagraphFromContainer(ParagraphStream, ParagraphContainerContainer, ParagraphContainer, paragraphItems, innerListBox.DragIndex));
                dragData.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, namedItems));
                dragData.SetData(typeof(DragDataMovableParagraphsOrContainersMulti), new DragDataMovableParagraphsOrContainersMulti(this, items, ParagraphStream));
                // A link target makes sense only for a single paragraph, so the link format is
                // added only when exactly one is selected.
                if (paragraphItems.Count == 1)
                    dragData.SetData(typeof(DragDataLink), new DragDataLink(this, paragraphItems[0]));
                // DoDragDrop blocks until the drag ends, so the two lines after it run once the
                // drop or cancel is over and reset the marker and the list box drag flag.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Move | DragDropEffects.Link);
                innerListBox.DrawDropMarker(null, false);
                innerListBox.Dragging = false;
            }
        }

        /// <summary>
        /// Queued like move and copy; clone passes only the selection and the stream to its window.
        /// </summary>
        private void CommandBindingClone_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Session.QueueSaveAll(() =>
            {
                WindowCloneParagraphs.CloneParagraphs(Session, NGUI.GetSelectedItems<object>(innerListBox), ParagraphStream, this);
            }, NGUI.HandleException);
        }

        private void CommandBindingClone_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (NGUI.GetSelectedItems<NGObjectNamed>(innerListBox).Count > 0)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        private void CommandBindingCreateShadowCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CreateShadowCopy();
        }

        /// <summary>
        /// Does nothing when the selection is not a paragraph or is already a shadow copy, so
        /// shadow copies are never made of shadow copies. The shadow-copy plugin factory is looked
        /// up by name in Session.ParagraphController.LoadedPlugins, and the source paragraph's
        /// ObjectUID goes to it under the "NGShadowCopySourceUID" key of a data object.
        /// </summary>
        private void CreateShadowCopy()
        {
            var item = innerListBox.SelectedItem as NGPluginParagraph;
            if (item != null && item.PluginName != "NGPluginParagraphShadowCopy")
            {
                var factory = Session.ParagraphController.LoadedPlugins["NGPluginParagraphShadowCopy"];
                IDataObject dataObject = new DataObject();
                dataObject.SetData("NGShadowCopySourceUID", item.ObjectUID);

                var newParagraph = WindowAddParagraphFromData.AddParagraph(Session, ParagraphStream, factory, dataObject);
                if (newParagraph != null)
                {
                    // Same steps as in AddItem: move from stream to container, make it the single
                    // selection, scroll to it, focus, then open the editor.
                    ParagraphStream.Items.Remove(newParagraph);
                    ParagraphContainer.Items.Add(newParagraph);
                    innerListBox.SelectedItems.Clear();
                    innerListBox.SelectedItems.Add(newParagraph);
                    innerListBox.SelectedItem = newParagraph;
                    innerListBox.ScrollIntoView(newParagraph);
                    innerListBox.Focus();
                    ListBoxEditableParagraphsCommands.Edit.Execute(innerListBox.SelectedItem, innerListBox);
                }
            }
        }

        /// <summary>
        /// Uses the same test as CreateShadowCopy, so the command is enabled only for a selected
        /// paragraph that is not itself a shadow copy.
        /// </summary>
        private void CommandBindingCreateShadowCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = false;
            var item = innerListBox.SelectedItem as NGPluginParagraph;
            if (item != null && item.PluginName != "NGPluginParagraphShadowCopy")
                e.CanExecute = true;
        }
    }

    /// <summary>
    /// Each RoutedUICommand takes a display text, a command name, and this class as owner type. The
    /// control's Edit and EditProperties handlers forward to ListBoxEditableParagraphsCommands, a
    /// separate class.
    /// </summary>
    public static class ListBoxEditableParagraphContainerCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add Paragraph", "Add", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit Paragraph", "Edit", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand EditProperties = new RoutedUICommand("Edit Properties", "EditPropeties", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand Move = new RoutedUICommand("Move", "Move", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand Copy = new RoutedUICommand("Copy", "Copy", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand Clone = new RoutedUICommand("Clone", "Clone", typeof(ListBoxEditableParagraphContainerCommands));
        public static readonly RoutedUICommand CreateShadowCopy = new RoutedUICommand("CreateShadowCopy", "CreateShadowCopy", typeof(ListBoxEditableParagraphContainerCommands));
    }
}
