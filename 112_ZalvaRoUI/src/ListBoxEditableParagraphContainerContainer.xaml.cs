/*
 * A WPF user control that edits one paragraph container-container. The container-container's
 * runtime subtype (accordion, tab, column or FAQ) selects the resource texts, the icons, the list
 * orientation and the kind of child container that gets created. Assigning
 * ParagraphContainerContainer runs UpdateContainerContainerType, which relabels the whole control.
 * The routed commands declared at the end of the file drive adding, deleting, moving and editing,
 * and each one is enabled from the selection in innerListBox. Drag and drop reorders containers
 * within this same container-container, and it also moves paragraphs from another container or
 * from the root of the same ParagraphStream into the container under the pointer.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
    public partial class ListBoxEditableParagraphContainerContainer : UserControl
    {
        #region Interne Objekte

        /// <summary>
        /// The change callback fires whenever a different value is assigned, so captions, icons and
        /// orientation always follow the subtype of the latest value rather than the one present at
        /// construction.
        /// </summary>
        public static readonly DependencyProperty ParagraphContainerContainerProperty = DependencyProperty.Register("ParagraphContainerContainer", typeof(NGParagraphContainerContainer), typeof(ListBoxEditableParagraphContainerContainer), new UIPropertyMetadata((s, e) => ((ListBoxEditableParagraphContainerContainer)s).UpdateContainerContainerType()));
        /// <summary>
        /// Compared by reference in the drag handlers, so only paragraph drags whose payload
        /// carries this exact stream are accepted; it is also stored in the drag data this control
        /// creates.
        /// </summary>
        public static readonly DependencyProperty ParagraphStreamProperty = DependencyProperty.Register("ParagraphStream", typeof(NGParagraphStream), typeof(ListBoxEditableParagraphContainerContainer), new UIPropertyMetadata(null));
        /// <summary>
        /// Passed to WindowTrash.Delete when deleted containers still hold paragraphs.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableParagraphContainerContainer), new UIPropertyMetadata(null));

        #endregion

        #region Eigenschaften

        [System.ComponentModel.Category("Common Properties")]
        public NGParagraphContainerContainer ParagraphContainerContainer { get { return (NGParagraphContainerContainer)GetValue(ParagraphContainerContainerProperty); } set { SetValue(ParagraphContainerContainerProperty, value); } }
        [System.ComponentModel.Category("Common Properties")]
        public NGParagraphStream ParagraphStream { get { return (NGParagraphStream)GetValue(ParagraphStreamProperty); } set { SetValue(ParagraphStreamProperty, value); } }
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        #endregion

        #region Konstruktor

        public ListBoxEditableParagraphContainerContainer()
        {
            InitializeComponent();
        }

        #endregion


        #region Methoden

        /// <summary>
        /// Maps the subtype to a suffix that ResourceString appends to resource keys; for example,
        /// "caption" on a tab container becomes "captionTab". Types not listed here get no suffix.
        /// </summary>
        private string GetPrefix()
        {
            if (ParagraphContainerContainer is NGParagraphContainerContainerAccordion)
                return "Accordion";
            else if (ParagraphContainerContainer is NGParagraphContainerContainerTab)
                return "Tab";
            else if (ParagraphContainerContainer is NGParagraphContainerContainerColumn)
                return "Column";
            else if (ParagraphContainerContainer is NGParagraphContainerContainerFAQ)
                return "FAQ";
            return "";
        }

        private void UpdateContainerContainerType()
        {
            // Context menu entries are found by their tag, so the XAML tags must match these
            // strings; add and delete are null-checked below before use.
            MenuItem menuAdd = NGUI.FindItemByTag<MenuItem>(stackPanelMain.ContextMenu, "menuAdd");
            MenuItem menuDelete = NGUI.FindItemByTag<MenuItem>(stackPanelMain.ContextMenu, "menuDelete");
            MenuItem menuMoveUp = NGUI.FindItemByTag<MenuItem>(stackPanelMain.ContextMenu, "menuMoveUp");
            MenuItem menuMoveDown = NGUI.FindItemByTag<MenuItem>(stackPanelMain.ContextMenu, "menuMoveDown");

            // These texts go through ResourceString, so every subtype needs its own suffixed key;
            // for example, an accordion needs "emptyAccordion" and "deleteAccordion".
            textBlockCaption.Text = ResourceString("caption");
            textBlockEmpty.Text = ResourceString("empty");
            buttonAdd.ToolTip = ResourceString("add");
            buttonDelete.ToolTip = ResourceString("delete");

            if (menuAdd != null)
            {
                menuAdd.Header = ResourceString("add");
            }
            if (menuDelete != null)
            {
                menuDelete.Header = ResourceString("delete");
            }

            // Columns are shown side by side, so the move buttons and menu entries are relabelled
            // left and right. They still run the MoveUp and MoveDown commands, where up means a
            // lower index, which appears further left.
            if (ParagraphContainerContainer is NGParagraphContainerContainerColumn)
            {
                innerListBox.Orientation = Orientation.Horizontal;

                // The 10x10 images belong to the toolbar buttons and the 16x16 images to the
                // context menu icons, which are cast to Image and so must be Image elements in the
                // XAML.
                imageMoveUp.Source = NGUI.FindImageInRessources("/10x10/MoveLeft.png");
                imageMoveDown.Source = NGUI.FindImageInRessources("/10x10/MoveRight.png");
                buttonMoveUp.ToolTip = (string)FindResource("moveLeft");
                buttonMoveDown.ToolTip = (string)FindResource("moveRight");

                menuMoveUp.Header = (string)FindResource("moveLeft");
                menuMoveDown.Header = (string)FindResource("moveRight");
                ((Image)menuMoveUp.Icon).Source = NGUI.FindImageInRessources("/16x16/MoveLeft.png");
                ((Image)menuMoveDown.Icon).Source = NGUI.FindImageInRessources("/16x16/MoveRight.png");
            }
            else
            {
                innerListBox.Orientation = Orientation.Vertical;

                imageMoveUp.Source = NGUI.FindImageInRessources("/10x10/MoveUp.png");
                imageMoveDown.Source = NGUI.FindImageInRessources("/10x10/MoveDown.png");
                buttonMoveUp.ToolTip = (string)FindResource("moveUp");
                buttonMoveDown.ToolTip = (string)FindResource("moveDown");

                menuMoveUp.Header = (string)FindResource("moveUp");
                menuMoveDown.Header = (string)FindResource("moveDown");
                ((Image)menuMoveUp.Icon).Source = NGUI.FindImageInRessources("/16x16/MoveUp.png");
                ((Image)menuMoveDown.Icon).Source = NGUI.FindImageInRessources("/16x16/MoveDown.png");
            }

            // Only the type icon depends on the subtype here; a subtype not listed keeps its
            // previous image.
            if (ParagraphContainerContainer is NGParagraphContainerContainerColumn)
                imageType.Source = NGUI.FindImageInRessources("/16x16/Columns.png");
            else if (ParagraphContainerContainer is NGParagraphContainerContainerTab)
                imageType.Source = NGUI.FindImageInRessources("/16x16/Tabs.png");
            else if (ParagraphContainerContainer is NGParagraphContainerContainerAccordion)
                imageType.Source = NGUI.FindImageInRessources("/16x16/Accordion.png");
            else if (ParagraphContainerContainer is NGParagraphContainerContainerFAQ)
                imageType.Source = NGUI.FindImageInRessources("/16x16/FAQ.png");

            // Setting IsChecked raises the Checked or Unchecked handler, which writes the same
            // value back to IsOpen.
            toggleButtonExpander.IsChecked = ParagraphContainerContainer.IsOpen;
        }

        /// <summary>
        /// FindResource throws when the key is missing, so each id combined with each possible
        /// prefix must be defined in the resources reachable from this control.
        /// </summary>
        private string ResourceString(string id)
        {
            // Ermitteln welcher Prefix verwendet werden soll
            string prefix = GetPrefix();

            return (string)FindResource(id + prefix);
        }

        /// <summary>
        /// Creates the child container type that matches the parent's subtype; a tab container, for
        /// instance, gets an NGParagraphContainerTab whose caption comes from "newTab".
        /// </summary>
        private void AddItem()
        {
            // Paragraph Container anlegen
            NGParagraphContainer pc = null;
            if (ParagraphContainerContainer is NGParagraphContainerContainerAccordion)
                pc = new NGParagraphContainerAccordion();
            if (ParagraphContainerContainer is NGParagraphContainerContainerTab)
                pc = new NGParagraphContainerTab();
            if (ParagraphContainerContainer is NGParagraphContainerContainerColumn)
                pc = new NGParagraphContainerColumn();
            if (ParagraphContainerContainer is NGParagraphContainerContainerFAQ)
                pc = new NGParagraphContainerFAQ();
            pc.Caption = ResourceString("new");

            // Bei einer Spalte direkt hinzufügen, weil die Eigenschaften des Paragraphen nicht variabel sind
            // Bei den anderen den Eigenschaften-Editor öffnen
            if (pc is NGParagraphContainerColumn)
            {
                // At most three columns are allowed; when the list already holds three, a warning
                // is shown and nothing is created or added.
                if (innerListBox.Items.Count == 3)
                {
                    MessageBox.Show((string)FindResource("addColumnTooMany"), (string)FindResource("addColumn"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                // Non-column containers open the property editor first; the true argument is the
                // creation flag. A false result discards pc, which was never added to Items.
                if (WindowEditParagraphContainer.Show(pc, true, this) == false)
                    return;
            }

            // Einfügen
            ParagraphContainerContainer.Items.Add(pc);
            // Selecting and scrolling to the new container keeps it visible even in long lists.
            innerListBox.SelectedItem = pc;
            innerListBox.ScrollIntoView(pc);
        }

        /// <summary>
        /// Collects every paragraph inside the selected containers and raises a delete notification
        /// for each one. It then lets the trash dialog dispose of the paragraphs and only
        /// afterwards removes the containers themselves.
        /// </summary>
        private void DeleteItems()
        {
            if (CanDelete() == true)
            {
                List<NGObjectNamed> deleteList = new List<NGObjectNamed>();
                foreach (NGParagraphContainer pc in innerListBox.SelectedItems)
                {
                    foreach (NGPluginParagraph p in pc.Items)
                    {
                        deleteList.Add(p);
                        // The notification is a routed event, raised from this control for each
                        // paragraph before the trash dialog is shown, so listeners receive it even
                        // when the dialog later returns false.
                        NGObjectEventArgs eventArgs = new NGObjectEventArgs(ListBoxEditableParagraphs.NotificateDeleteParagraphEvent, p, this);
                        RaiseEvent(eventArgs);
                    }
                }
                // Containers holding no paragraphs skip the dialog and are removed directly.
                if (deleteList.Count > 0)
                {
                    // Holding Shift deletes permanently instead of trashing. If the dialog returns false, the
                    // blocks are kept as well.
                    if (WindowTrash.Delete(Session, deleteList, (Keyboard.Modifiers == ModifierKeys.Shift ? WindowTrash.DeleteModes.Delete : WindowTrash.DeleteModes.Trash), false, (string)FindResource("paragraphs")) == false)
                        return;
                }

                // The removal loop iterates this separate list rather than
                // innerListBox.SelectedItems, because the selection shrinks as items leave the
                // collection.
                List<NGParagraphContainer> selList = NGUI.GetSelectedItems<NGParagraphContainer>(innerListBox);
                foreach (NGParagraphContainer item in selList)
                {
                    ParagraphContainerContainer.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Guards against innerListBox not yet being assigned, because command queries can arrive
        /// before the named element exists.
        /// </summary>
        private bool CanDelete()
        {
            if (innerListBox != null && innerListBox.SelectedItems != null && innerListBox.SelectedItems.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Opens the editor in non-creation mode on the single SelectedItem; its result is not
        /// used.
        /// </summary>
        private void EditParagraphContainer()
        {
            NGParagraphContainer pc = innerListBox.SelectedItem as NGParagraphContainer;
            if (pc != null)
                WindowEditParagraphContainer.Show(pc, false, this);
        }

        /// <summary>
        /// Edit requires that SelectedItem, the primary selection, is a paragraph container; a null
        /// selection fails the type test as well.
        /// </summary>
        private bool CanEdit()
        {
            if (innerListBox == null)
                return false;

            if (!(innerListBox.SelectedItem is NGParagraphContainer))
                return false;

            return true;
        }

        #endregion


        #region Ereignishandler Befehle

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking CanExecute handled stops the query from routing on to ancestors, so this
            // control alone decides the enabled state.
            e.Handled = true;
            e.CanExecute = CanDelete();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // NGUI decides from the list's current selection whether moving is possible.
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The move helpers are typed to NGParagraphContainer, matching the item type of
            // innerListBox.
            NGUI.MoveDown<NGParagraphContainer>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGParagraphContainer>(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGParagraphContainer>(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGParagraphContainer>(innerListBox);
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (CanEdit() == true)
            {
                EditParagraphContainer();
            }
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When editing is not possible the event is left unhandled, so CanExecute keeps its
            // default false and the query may continue to ancestors.
            if (CanEdit() == true)
            {
                e.CanExecute = innerListBox.SelectedItem != null;
                e.Handled = true;
            }
        }

        #endregion


        #region Ereignishandler

        private void innerListBox_DragOver(object sender, DragEventArgs e)
        {
            // A drag can carry any of three payload formats; each one absent yields null, and each
            // present one is checked separately below.
            DragDataParagraphContainer dataSameStream = e.Data.GetData(typeof(DragDataParagraphContainer)) as DragDataParagraphContainer;
            DragDataParagraphFromContainer dataOtherParagraphContainer = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            DragDataParagraphFromRoot dataOtherRoot = e.Data.GetData(typeof(DragDataParagraphFromRoot)) as DragDataParagraphFromRoot;
            // Without a list item under the pointer nothing is handled, so the default effects
            // stay in place.
            ListBoxItem item = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
            if (item != null)
            {
                if (dataSameStream != null)
                {
                    // Containers may only be reordered within the container-container they were
                    // dragged from; payloads from another one are refused.
                    if (dataSameStream.ParagraphContainerContainer == ParagraphContainerContainer)
                    {
                        // Hovering over a selected item, which is part of the dragged set, is
                        // refused and the marker is hidden.
                        if (item.IsSelected == false)
                        {
                            int ind = innerListBox.ItemContainerGenerator.IndexFromContainer(item);
                            if (ind != -1)
                            {
                                // The flag is true when the target lies below the drag origin;
                                // dragging from index 1 over index 3 passes true, and over index 0
                                // it passes false.
                                NGUI.DrawDropMarker(innerListBox, item, ind > dataSameStream.DragIndex);
                                e.Handled = true;
                                e.Effects = DragDropEffects.Move;
                            }
                        }
                        else
                        {
                            NGUI.DrawDropMarker(innerListBox, null, false);
                            e.Handled = true;
                            e.Effects = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                        e.Handled = true;
                        e.Effects = DragDropEffects.None;
                    }
                }

                // Paragraphs dragged out of a container of the same stream may drop into any other
                // container of this list, but not back into their source container.
                if (dataOtherParagraphContainer != null && dataOtherParagraphContainer.ParagraphStream == ParagraphStream)
                {
                    NGParagraphContainer pc = innerListBox.ItemContainerGenerator.ItemFromContainer(item) as NGParagraphContainer;
                    if (pc != null)
                    {
                        if (pc != dataOtherParagraphContainer.ParagraphContainer)
                        {
                            NGUI.DrawDropMarker(innerListBox, item);
                            e.Handled = true;
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Handled = true;
                            e.Effects = DragDropEffects.None;
                        }
                    }
                }
                // Paragraphs from the root of the same stream may go into any container. If
                // several payload formats are present, the later blocks overwrite the effects set
                // earlier.
                if (dataOtherRoot != null && dataOtherRoot.ParagraphStream == ParagraphStream && innerListBox.ItemContainerGenerator.ItemFromContainer(item) is NGParagraphContainer)
                {
                    NGUI.DrawDropMarker(innerListBox, item);
                    e.Handled = true;
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Starts a drag with the selected containers, packing stream, owner, items and the list's
        /// DragIndex so that DragOver and Drop can validate the target and choose the direction.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGParagraphContainer> draggedItems = NGUI.GetSelectedItems<NGParagraphContainer>(innerListBox);
            if (draggedItems.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataParagraphContainer), new DragDataParagraphContainer(ParagraphStream, ParagraphContainerContainer, draggedItems, innerListBox.DragIndex));
                // DoDragDrop blocks until the drop completes or is cancelled, so the marker reset
                // and Dragging reset below run after the whole operation ends.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                innerListBox.Dragging = false;
            }
        }

        private void innerListBox_DragLeave(object sender, DragEventArgs e)
        {
            // Both marker overloads are cleared, since DragOver draws them in both forms depending
            // on the payload type.
            NGUI.DrawDropMarker(innerListBox, null, false);
            NGUI.DrawDropMarker(innerListBox, null);
        }

        private void innerListBox_Drop(object sender, DragEventArgs e)
        {
            ListBoxItem item = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
            DragDataParagraphContainer dataSameStream = e.Data.GetData(typeof(DragDataParagraphContainer)) as DragDataParagraphContainer;
            DragDataParagraphFromContainer dataOtherParagraphContainer = e.Data.GetData(typeof(DragDataParagraphFromContainer)) as DragDataParagraphFromContainer;
            DragDataParagraphFromRoot dataOtherRoot = e.Data.GetData(typeof(DragDataParagraphFromRoot)) as DragDataParagraphFromRoot;
            if (item != null)
            {
                // Unlike DragOver, the drop does not test whether the target item is selected;
                // only the owner and a valid index are required.
                if (dataSameStream != null && dataSameStream.ParagraphContainerContainer == ParagraphContainerContainer)
                {
                    int ind = innerListBox.ItemContainerGenerator.IndexFromContainer(item);
                    if (ind != -1)
                    {
                        // The flag is ind >= DragIndex, so dropping an item dragged from index 1
                        // onto index 4 passes true, and dropping it onto index 0 passes false.
                        NGUI.ApplyManualSort<NGParagraphContainer>(ParagraphContainerContainer.Items, dataSameStream.DraggedItems, ind, (ind >= dataSameStream.DragIndex));
                        // Reordering changes which items can move up or down, so the command
                        // states are requeried at once.
                        CommandManager.InvalidateRequerySuggested();
                        e.Handled = true;
                    }
                }
                if (dataOtherParagraphContainer != null && dataOtherParagraphContainer.ParagraphStream == ParagraphStream)
                {
                    NGParagraphContainer pc = innerListBox.ItemContainerGenerator.ItemFromContainer(item) as NGParagraphContainer;
                    if (pc != null)
                    {
                        if (pc != dataOtherParagraphContainer.ParagraphContainer)
                        {
                            // The nested ListBox inside the target item, if found, receives the
                            // moved paragraphs as its selection.
                            ListBox lb = NGUI.GetChild<ListBox>(item);
                            foreach (NGPluginParagraph p in dataOtherParagraphContainer.DraggedItems)
                            {
                                // Each paragraph is added to the target before it is removed from
                                // its source container.
                                pc.Items.Add(p);
                                dataOtherParagraphContainer.ParagraphContainer.Items.Remove(p);
                                if (lb != null)
                                    lb.SelectedItems.Add(p);
                            }
                            NGUI.DrawDropMarker(innerListBox, null);
                            e.Handled = true;
                        }
                    }
                }
                if (dataOtherRoot != null && dataOtherRoot.ParagraphStream == ParagraphStream)
                {
                    NGParagraphContainer pc = innerListBox.ItemContainerGenerator.ItemFromContainer(item) as NGParagraphContainer;
                    if (pc != null)
                    {
                        ListBox lb = NGUI.GetChild<ListBox>(item);
                        foreach (NGPluginParagraph p in dataOtherRoot.DraggedItems)
                        {
                            pc.Items.Add(p);
                            // Paragraphs from the root are removed from dataOtherRoot.Root after
                            // being added to the target container.
                            dataOtherRoot.Root.Remove(p);
                            if (lb != null)
                                lb.SelectedItems.Add(p);
                        }
                        NGUI.DrawDropMarker(innerListBox, null);
                        e.Handled = true;
                    }
                }
            }
        }

        private void toggleButtonExpander_Checked(object sender, RoutedEventArgs e)
        {
            // The null check covers toggles raised before a container-container has been assigned.
            if (ParagraphContainerContainer != null)
                ParagraphContainerContainer.IsOpen = true;
        }

        private void toggleButtonExpander_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ParagraphContainerContainer != null)
                ParagraphContainerContainer.IsOpen = false;
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double clicks whose nearest ListBox ancestor is innerListBox open the editor,
            // so double clicks inside nested paragraph lists are left to those lists; setting
            // Handled stops the event from bubbling further.
            if (NGUI.GetParent<ListBox>(e.OriginalSource as DependencyObject) == innerListBox)
            {
                EditParagraphContainer();
                e.Handled = true;
            }
        }

        #endregion
    }


    /// <summary>
    /// Routed commands the control's command bindings respond to; each carries a display text, a
    /// name and this class as owner type.
    /// </summary>
    public static class ListBoxEditableParagraphContainerContainerCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add Paragraph", "Add", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("Move up", "MoveUp", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("Move down", "MoveDown", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("Move top", "MoveToTop", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("Move bottom", "MoveToBottom", typeof(ListBoxEditableParagraphContainerContainerCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit Paragraph", "Edit", typeof(ListBoxEditableParagraphContainerContainerCommands));
    }
}
