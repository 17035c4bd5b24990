/*
 * A WPF user control that shows the custom footer elements in its Items dependency property and
 * lets the user add, edit, delete, reorder, drag, cut, copy and paste them. All command and event
 * handlers work through the inner list box's selection and the Items collection. Adding,
 * double-clicking and the Edit handler raise the bubbling EditElement event with the element
 * concerned, and Delete raises ElementDeleted once per removed element. Drag and drop carries a
 * DragDataSortManual payload that either reorders this list or moves elements in from another
 * list, while the clipboard holds the selection as a string under a private format. Gaining a
 * selection clears the selection of sibling controls inside the same enclosing
 * ListBoxCustomFooterRows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using ZalvaRo.UI;
using ZalvaRo;


namespace NGPluginLayoutFlexRNS;

/// <summary>
/// Interaction logic for ListBoxCustomFooterElements.xaml
/// </summary>
public partial class ListBoxCustomFooterElements : UserControl
{
    /// <summary>
    /// The EditElementRoutedEventHandler represents the method that handles edit requests.
    /// </summary>
    public delegate void EditElementRoutedEventHandler(object sender, ElementRoutedEventArgs e);

    /// <summary>
    /// The ElementDeletedRoutedEventHandler represents the method that handles deletion of elements
    /// </summary>
    public delegate void ElementDeletedRoutedEventHandler(object sender, ElementRoutedEventArgs e);

    /// <summary>
    /// Occurs when a custom footer element is to be edited.
    /// </summary>
	public static readonly RoutedEvent EditElementRoutedEvent = EventManager.RegisterRoutedEvent("EditElement", RoutingStrategy.Bubble, typeof(EditElementRoutedEventHandler), typeof(ListBoxCustomFooterElements));

    /// <summary>
    /// Adds a handler for the <see cref="EditElementRoutedEvent"/> attached event.
    /// </summary>
	/// <param name="d">The <see cref="DependencyObject"/> that listens to this event.</param>
    /// <param name="handler">The event handler to be added.</param>
    public static void AddEditElementHandler(DependencyObject d, EditElementRoutedEventHandler handler)
    {
        // The as cast yields null for a DependencyObject that is not a UIElement, and in that case
        // the handler is simply not attached and no error is raised.
        UIElement uie = d as UIElement;

        if (uie != null)
        {
            uie.AddHandler(EditElementRoutedEvent, handler);
        }
    }

    /// <summary>
    /// Removes a handler for the <see cref="EditElementRoutedEvent"/> attached event.
    /// </summary>
	/// <param name="d">The <see cref="DependencyObject"/> that listens to this event.</param>
    /// <param name="handler">The event handler to be removed.</param>
    public static void RemoveEditElementHandler(DependencyObject d, EditElementRoutedEventHandler handler)
    {
        // As in the add method, a target that is not a UIElement is ignored silently.
        UIElement uie = d as UIElement;

        if (uie != null)
        {
            uie.RemoveHandler(EditElementRoutedEvent, handler);
        }
    }

    /// <summary>
    /// Occurs when a custom footer element is deleted.
    /// </summary>
	public static readonly RoutedEvent ElementDeletedRoutedEvent = EventManager.RegisterRoutedEvent("ElementDeleted", RoutingStrategy.Bubble, typeof(ElementDeletedRoutedEventHandler), typeof(ListBoxCustomFooterElements));

    /// <summary>
    /// Adds a handler for the <see cref="ElementDeletedRoutedEvent"/> routed event.
    /// </summary>
	/// <param name="d">The <see cref="DependencyObject"/> that listens to this event.</param>
    /// <param name="handler">The event handler to be added.</param>
    public static void AddElementDeletedHandler(DependencyObject d, ElementDeletedRoutedEventHandler handler)
    {
        UIElement? uie = d as UIElement;

        if (uie != null)
        {
            uie.AddHandler(ElementDeletedRoutedEvent, handler);
        }
    }

    /// <summary>
    /// Removes a handler for the <see cref="ElementDeletedRoutedEvent"/> attached event.
    /// </summary>
	/// <param name="d">The <see cref="DependencyObject"/> that listens to this event.</param>
    /// <param name="handler">The event handler to be removed.</param>
    public static void RemoveElementDeletedHandler(DependencyObject d, ElementDeletedRoutedEventHandler handler)
    {
        UIElement? uie = d as UIElement;

        if (uie != null)
        {
            uie.RemoveHandler(ElementDeletedRoutedEvent, handler);
        }
    }

    /// <summary>
    /// Registered without metadata, so Items is null until a caller sets it; every add, delete,
    /// paste, cut and drop path writes to it, so it must be set before the control is used.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(NGCustomFooterElements), typeof(ListBoxCustomFooterElements));

    public NGCustomFooterElements Items
    {
        get { return (NGCustomFooterElements)GetValue(ItemsProperty); }
        set { SetValue(ItemsProperty, value); }
    }

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxCustomFooterElements));

    public NGSession Session
    {
        get { return (NGSession)GetValue(SessionProperty); }
        set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// The add method checks for clipboard data under this exact name, and CopyToClipboard writes
    /// it under the same name, so paste is offered only for data this control copied.
    /// </summary>
    private const string DataFormatCustomFooterRow = "w2dng.customfooterrow";

    public ListBoxCustomFooterElements()
    {
        InitializeComponent();
    }

    private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The add drop-down is closed first, and the command parameter must be a Type, which
        // AddItem instantiates.
        buttonAdd.IsOpen = false;
        AddItem((Type)e.Parameter);
    }
    private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = innerListBox.SelectedItems.Count > 0;
    }
    private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        DeleteItems();
    }
    private void DeleteItems()
    {
        // The selection is copied first because removing an element from Items also removes it
        // from SelectedItems, which would change that collection while the loop is still
        // enumerating it.
        List<NGCustomFooterElement> custom_footer_elements_to_delete = new List<NGCustomFooterElement>();
        foreach (NGCustomFooterElement custom_footer_element in innerListBox.SelectedItems)
        {
            custom_footer_elements_to_delete.Add(custom_footer_element);
        }
        foreach (NGCustomFooterElement custom_footer_element in custom_footer_elements_to_delete)
        {
            Items.Remove(custom_footer_element);
            // Each event fires after its element has left Items, so handlers see the element
            // already removed from the collection.
            RaiseEvent(new ElementRoutedEventArgs(ListBoxCustomFooterElements.ElementDeletedRoutedEvent, custom_footer_element));
        }
    }
    private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Marking the query handled stops it routing further, so the result computed here alone
        // decides whether Move Down is enabled.
        e.Handled = true;
        e.CanExecute = ZalvaRo.UI.NGUI.CanMoveDown(innerListBox);
    }
    private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZalvaRo.UI.NGUI.MoveToBottom<NGCustomFooterElement>(innerListBox);
    }
    private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = ZalvaRo.UI.NGUI.CanMoveUp(innerListBox);
    }
    private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZalvaRo.UI.NGUI.MoveToTop<NGCustomFooterElement>(innerListBox);
    }
    private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZalvaRo.UI.NGUI.MoveDown<NGCustomFooterElement>(innerListBox);
    }
    private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZalvaRo.UI.NGUI.MoveUp<NGCustomFooterElement>(innerListBox);
    }
    private void AddItem(Type type)
    {
        // Activator.CreateInstance needs a public parameterless constructor, and the cast fails
        // unless the type is an NGCustomFooterElement; InsertItem then places, selects and raises
        // EditElement for the new element.
        InsertItem((NGCustomFooterElement)Activator.CreateInstance(type));
    }
    private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Edit is raised only when a ListBoxItem is found above the clicked visual, so
        // double-clicks that do not resolve to an item do nothing.
        ListBoxItem? lbi = ZalvaRo.UI.NGUI.GetParent<ListBoxItem?>(e.OriginalSource as DependencyObject);
        if (lbi != null)
        {
            if (innerListBox.SelectedItem != null)
            {
                RaiseEvent(new ElementRoutedEventArgs(ListBoxCustomFooterElements.EditElementRoutedEvent, (NGCustomFooterElement)innerListBox.SelectedItem));
            }
        }
    }

    private void InnerListBox_DragOver(object sender, DragEventArgs e)
    {
        // For a payload of any other type the cast gives null, the event stays unhandled and the
        // default drag effects apply.
        DragDataSortManual<NGCustomFooterElement> ddsm = e.Data.GetData(typeof(DragDataSortManual<NGCustomFooterElement>)) as DragDataSortManual<NGCustomFooterElement>;
        ListBoxItem? lbi = ZalvaRo.UI.NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);

        if (ddsm != null)
        {
            // For a drag within this list, hovering over a selected item (one of those being
            // dragged) hides the marker and refuses the drop. Over any other item the marker flag
            // is true when the hovered index lies past DragIndex: dragging from index 1 over index
            // 4 gives true, over index 0 gives false. When no item is under the pointer, nothing
            // is set.
            if (ddsm.InvokingControl == innerListBox)
            {
                if (lbi != null)
                {
                    if (!lbi.IsSelected)
                    {
                        int index = innerListBox.ItemContainerGenerator.IndexFromContainer(lbi);
                        NGUI.DrawDropMarker(innerListBox, lbi, index > ddsm.DragIndex);
                        e.Handled = true;
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                        e.Handled = true;
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
            else
            {
                // A payload from another list is accepted anywhere, including where no item is
                // under the pointer and lbi is null.
                NGUI.DrawDropMarker(innerListBox, lbi);
                e.Handled = true;
                e.Effects = DragDropEffects.Move;
            }
        }
    }
    private void InnerListBox_Drop(object sender, DragEventArgs e)
    {
        DragDataSortManual<NGCustomFooterElement>? ddsm = e.Data.GetData(typeof(DragDataSortManual<NGCustomFooterElement>)) as DragDataSortManual<NGCustomFooterElement>;
        if (ddsm != null)
        {
            // -1 records that the drop did not land on an item.
            int target = -1;
            ListBoxItem? lbi = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
            if (lbi != null)
            {
                target = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(lbi);
            }
            if (ddsm.InvokingControl == innerListBox)
            {
                // A drop within the same list that does not land on an item is ignored; otherwise
                // the same after-or-before flag used for the marker tells ApplyManualSort where
                // the dragged block goes.
                if (target != -1)
                {
                    NGUI.ApplyManualSort(Items as ObservableCollection<NGCustomFooterElement>, ddsm.DraggedItems, target, target > ddsm.DragIndex);
                }
            }
            else
            {
                // For a move from another list, each dragged element is removed from that list's
                // ItemsSource and inserted after target, and target advances so the dragged order
                // is kept. With target 2 and three elements, they land at indices 3, 4 and 5. With
                // target -1, meaning no item was under the drop, they start at index 0. The moved
                // elements become the new selection.
                ObservableCollection<NGCustomFooterElement>? sourceItems = ddsm.InvokingControl.ItemsSource as ObservableCollection<NGCustomFooterElement>;
                innerListBox.SelectedItems.Clear();
                foreach (NGCustomFooterElement obj in ddsm.DraggedItems)
                {
                    sourceItems.Remove(obj);
                    Items.Insert(target + 1, obj);
                    target++;
                    innerListBox.SelectedItems.Add(obj);
                }
                NGUI.DrawDropMarker(innerListBox, null);
            }
        }
    }
    private void innerListBox_Drag(object sender, MouseEventArgs e)
    {
        // The payload records the source list box, the selected elements and
        // innerListBox.DragIndex, which DragOver and Drop compare against to tell a move within
        // the list from a transfer and to choose a direction.
        List<NGCustomFooterElement> custom_footer_elements = NGUI.GetSelectedItems<NGCustomFooterElement>(innerListBox);
        if (custom_footer_elements.Count > 0)
        {
            DataObject dataObj = new DataObject();
            dataObj.SetData(typeof(DragDataSortManual<NGCustomFooterElement>), new DragDataSortManual<NGCustomFooterElement>(innerListBox, custom_footer_elements, innerListBox.DragIndex));
            // DoDragDrop blocks until the drop completes or is cancelled, so the marker cleanup
            // and the reset of Dragging run only after the whole operation, whichever list
            // received it.
            DragDrop.DoDragDrop(this, dataObj, DragDropEffects.Move);
            NGUI.DrawDropMarker(innerListBox, null, false);
            NGUI.DrawDropMarker(innerListBox, null);
            innerListBox.Dragging = false;
        }
    }
    private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = innerListBox.SelectedItems.Count > 0;
        e.Handled = true;
    }
    private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // CanExecute is left false and the query unhandled unless the clipboard holds a DataObject
        // with the private format, so the query can keep routing when nothing pasteable is
        // present.
        DataObject? dataObj = Clipboard.GetDataObject() as DataObject;
        if (dataObj != null)
        {
            if (dataObj.GetDataPresent(DataFormatCustomFooterRow))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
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
    private void PasteObjects()
    {
        DataObject? dataObj = Clipboard.GetDataObject() as DataObject;
        if (dataObj != null && dataObj.GetDataPresent(DataFormatCustomFooterRow))
        {
            string? data = dataObj.GetData(DataFormatCustomFooterRow) as string;
            if (data != null)
            {
                // The NGCustomFooterElements string constructor rebuilds elements from the text
                // that CopyToClipboard produced with ToString.
                InsertItems(new NGCustomFooterElements(data));
            }
        }
    }
    private void InsertItem(NGCustomFooterElement item)
    {
        // With nothing selected the element is appended; otherwise it goes right after the
        // selected item (selected index 2 gives insertion at 3). It is then selected, scrolled
        // into view and announced through EditElement.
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
        RaiseEvent(new ElementRoutedEventArgs(ListBoxCustomFooterElements.EditElementRoutedEvent, item));
    }
    private void InsertItems(NGCustomFooterElements items)
    {
        // The insertion point is just after the selected index, or the end of Items when nothing
        // is selected. With five elements and no selection, two pasted elements land at 5 and 6.
        int index = 0;
        if (innerListBox.SelectedIndex != -1)
        {
            index = innerListBox.SelectedIndex + 1;
        }
        else
        {
            index = Items.Count;
        }
        // The selection is cleared before the loop so that afterwards only the pasted elements are
        // selected.
        innerListBox.UnselectAll();
        foreach (NGCustomFooterElement item in items)
        {
            Items.Insert(index, item);
            index++;
            innerListBox.SelectedItems.Add(item);
        }
    }
    private void CopyToClipboard(Boolean cut)
    {
        // The selection is gathered into a new NGCustomFooterElements only so it can be written as
        // one string through ToString. Cut removes the elements from Items after the clipboard has
        // been set, and it raises no ElementDeleted event.
        List<NGCustomFooterElement> custom_footer_elements = NGUI.GetSelectedItems<NGCustomFooterElement>(innerListBox);
        NGCustomFooterElements items = new NGCustomFooterElements();
        foreach (NGCustomFooterElement custom_footer_element in custom_footer_elements)
        {
            items.Add(custom_footer_element);
        }
        Clipboard.Clear();
        DataObject dataObj = new DataObject();
        dataObj.SetData(DataFormatCustomFooterRow, items.ToString());
        Clipboard.SetDataObject(dataObj);
        if (cut)
        {
            foreach (NGCustomFooterElement custom_footer_element in custom_footer_elements)
            {
                Items.Remove(custom_footer_element);
            }
        }
    }
    private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // The Edit command is enabled only while there is a selected item; the Executed handler
        // checks again before casting and raising EditElement.
        e.CanExecute = innerListBox.SelectedItem != null;
    }
    private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (innerListBox.SelectedItem != null)
        {
            RaiseEvent(new ElementRoutedEventArgs(ListBoxCustomFooterElements.EditElementRoutedEvent, (NGCustomFooterElement)innerListBox.SelectedItem));
        }
    }

    private void InnerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // This runs only when this list has gained a selection. It then clears the selection of
        // every other instance under the same ListBoxCustomFooterRows, so at most one of them
        // holds a selection. Clearing a sibling raises that sibling's SelectionChanged with an
        // empty selection, which this count check ignores, so no cascade follows.
        if (innerListBox.SelectedItems.Count > 0)
        {
            ListBoxCustomFooterRows? lbcfr = NGUI.GetParent<ListBoxCustomFooterRows>(this);
            if (lbcfr != null)
            {
                foreach (ListBoxCustomFooterElements lb in NGUI.GetVisualChildren<ListBoxCustomFooterElements>(lbcfr))
                {
                    if (lb.innerListBox != innerListBox)
                    {
                        lb.innerListBox.SelectedItems.Clear();
                    }
                }
            }
        }
    }
}


//
// ListBoxCustomFooterElementsCommands: Command definitions
//
public static class ListBoxCustomFooterElementsCommands
{
    public readonly static RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxPackagingUnitsCommands));
    public readonly static RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxPackagingUnitsCommands));
}



/// <summary>
/// Provides data for the custom footer element-related events.
/// </summary>
public class ElementRoutedEventArgs : RoutedEventArgs
{
    /// <summary>
    /// Gets the affected custom footer element.
    /// </summary>
    /// <value>The <see cref="Element"/> property represents the affected custom footer element.</value>
    public NGCustomFooterElement Element { get; private set; }

    /// <summary>
    /// Initializes a new instance of the ElementRoutedEventArgs class.
    /// </summary>
    /// <param name="routedEvent">The <see cref="RoutedEvent"/> identifier associated with the event.</param>
    /// <param name="element">The affected custom footer element.</param>
    public ElementRoutedEventArgs(RoutedEvent routedEvent, NGCustomFooterElement element) : base(routedEvent)
    {
        // Element is set only here and has a private setter, so handlers of EditElement and
        // ElementDeleted can read the element but cannot replace it.
        Element = element;
    }
}
