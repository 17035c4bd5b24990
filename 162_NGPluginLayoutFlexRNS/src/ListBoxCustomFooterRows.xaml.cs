/*
 * Hosts an editable, reorderable list of custom footer rows and tracks which footer element inside
 * those rows is selected for editing. Rows live in the Items collection, and command handlers add
 * rows by type, delete, move, cut, copy and paste them. The clipboard carries rows as the string
 * form of an NGCustomFooterRows, and pasting rebuilds rows from that string. Drag reordering works
 * with ListBoxDraggable: its Drag event starts a drag whose data names this list, and DragOver and
 * Drop accept only that data before passing the new position to NGUI.ApplyManualSort. Whenever a
 * removal or an edit request changes the selected element, SelectedElement is updated and the
 * bubbling SelectedElementChanged event is raised with the old and new element. The whole row set
 * can also be saved to, and loaded from, an XML file chosen in a file dialog.
 */
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows.Markup;
using NGPluginLayoutFlexRNS;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Routed commands for the row list; the CommandBinding handlers in ListBoxCustomFooterRows
    /// perform the matching operations.
    /// </summary>
    public static class ListBoxCustomFooterRowsCommands
    {

        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListBoxPackagingUnitsCommands));
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListBoxPackagingUnitsCommands));
    }

    /// <summary>
    /// Chooses a row's DataTemplate by the runtime class name of the row, so each row class can
    /// have its own look.
    /// </summary>
    public class ItemTemplateSelectorRow : DataTemplateSelector
    {
        public ResourceDictionary Resources;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // An item whose class is named X is shown with the resource keyed X; the item must not
            // be null, and a missing key or a non-template resource gives null.
            string templateName = item.GetType().Name;
            return Resources[templateName] as DataTemplate;
        }
    }

    /// <summary>
    /// Interaction logic for ListBoxCustomFooterRows.xaml
    /// </summary>
    public partial class ListBoxCustomFooterRows : UserControl
    {
        /// <summary>
        /// Bubbling event, so ancestors of this control can react to selection changes without a
        /// direct reference to it.
        /// </summary>
        public static readonly RoutedEvent SelectedElementChangedRoutedEvent = EventManager.RegisterRoutedEvent("SelectedElementChanged", RoutingStrategy.Bubble, typeof(SelectedElementChangedRoutedEventHandler), typeof(ListBoxCustomFooterRows));
        public event SelectedElementChangedRoutedEventHandler SelectedElementChanged
        {
            add { this.AddHandler(SelectedElementChangedRoutedEvent, value); }
            remove { this.RemoveHandler(SelectedElementChangedRoutedEvent, value); }
        }

        /// <summary>
        /// Format key under which rows are placed on the clipboard; the paste handlers look for
        /// exactly this key.
        /// </summary>
        private const string DataFormatCustomFooterColumn = "w2dng.customfootercolumn";

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxCustomFooterRows), new PropertyMetadata(null));
        /// <summary>
        /// The footer element currently chosen for editing; it is null when nothing is chosen and
        /// is cleared whenever its row is removed.
        /// </summary>
        public static readonly DependencyProperty SelectedElementProperty = DependencyProperty.Register("SelectedElement", typeof(NGCustomFooterElement), typeof(ListBoxCustomFooterRows), new PropertyMetadata(null));

        public delegate void SelectedElementChangedRoutedEventHandler(object sender, SelectedElementChangedRoutedEventArgs e);

        /// <summary>
        /// The rows being edited; the move, drop, save and open operations all work on this
        /// collection.
        /// </summary>
        public NGCustomFooterRows Items { get; private set; }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public NGCustomFooterElement SelectedElement
        {
            get { return (NGCustomFooterElement)GetValue(SelectedElementProperty); }
            set { SetValue(SelectedElementProperty, value); }
        }


        public ListBoxCustomFooterRows()
        {
            this.InitializeComponent();
            this.Items = new NGCustomFooterRows();
            // The selector is given this control's Resources, so the per-class row templates must
            // be defined there.
            innerListBox.ItemTemplateSelector = new ItemTemplateSelectorRow() { Resources = this.Resources };
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes the add button's drop-down before inserting, so it does not stay open over
            // the new row.
            buttonAdd.IsOpen = false;
            // The command parameter must be a Type deriving from NGCustomFooterRow that has a
            // parameterless constructor, or AddItem throws.
            this.AddItem((Type)e.Parameter);
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// Removes every selected row and, if a removed row contained the selected element, clears
        /// SelectedElement and raises SelectedElementChanged.
        /// </summary>
        private void DeleteItems()
        {
            // Selected rows are copied first, because removing them from Items can change
            // SelectedItems while it is being enumerated.
            List<NGCustomFooterRow> itemstodelete = new List<NGCustomFooterRow>();
            foreach (NGCustomFooterRow item in innerListBox.SelectedItems)
                itemstodelete.Add(item);
            foreach (NGCustomFooterRow item in itemstodelete)
            {
                Items.Remove(item);
                if (this.SelectedElement != null && item.AllElements.Contains(this.SelectedElement))
                {
                    var oldElement = this.SelectedElement;
                    this.SelectedElement = null;
                    this.RaiseEvent(new SelectedElementChangedRoutedEventArgs(
                       SelectedElementChangedRoutedEvent, oldElement, null));
                }
            }
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled stops outer bindings from overriding the decision; the same applies to the
            // other handlers that set it.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(innerListBox);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGCustomFooterRow>(innerListBox);
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(innerListBox);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGCustomFooterRow>(innerListBox);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGCustomFooterRow>(innerListBox);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGCustomFooterRow>(innerListBox);
        }

        private void AddItem(Type type)
        {
            InsertItem((NGCustomFooterRow)Activator.CreateInstance(type));
        }

        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // Starts as None so that any drag not handled below shows a no-drop cursor.
            e.Effects = DragDropEffects.None;
            DragDataSortManual<NGCustomFooterRow> dragData = e.Data.GetData(typeof(DragDataSortManual<NGCustomFooterRow>)) as DragDataSortManual<NGCustomFooterRow>;
            // Only drags started by this same list are accepted, so this is reordering within the
            // list and never a drop from elsewhere.
            if (dragData != null && dragData.InvokingControl == innerListBox)
            {
                ListBoxItem target = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    // A selected target is one of the rows being dragged, so dropping there is
                    // refused and the marker is cleared.
                    if (!target.IsSelected)
                    {
                        int indexTarget = innerListBox.ItemContainerGenerator.IndexFromContainer(target);
                        // The flag is true when the target lies below the row the drag began on:
                        // dragging from index 2 over index 5 passes true, over index 1 passes
                        // false.
                        NGUI.DrawDropMarker(innerListBox, target, indexTarget > dragData.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(innerListBox, null, false);
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
        }

        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGCustomFooterRow> dragData = e.Data.GetData(typeof(DragDataSortManual<NGCustomFooterRow>)) as DragDataSortManual<NGCustomFooterRow>;
            if (dragData != null && dragData.InvokingControl == innerListBox)
            {
                ListBoxItem target = NGUI.FindItemInListBox(innerListBox, e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    int targetIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(target);
                    // IndexFromContainer gives -1 when the target is not one of this list's item
                    // containers, and then nothing is moved.
                    if (targetIndex != -1)
                        NGUI.ApplyManualSort(Items, dragData.DraggedItems, targetIndex, targetIndex > dragData.DragIndex);
                }
            }
        }

        /// <summary>
        /// Handles the Drag event of ListBoxDraggable once the pointer has moved far enough with
        /// the button held.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGCustomFooterRow> items = NGUI.GetSelectedItems<NGCustomFooterRow>(innerListBox);
            if (items.Count > 0)
            {
                DataObject dataObject = new DataObject();
                // The data records this list as the invoking control and the start index, which
                // DragOver and Drop check and compare against.
                dataObject.SetData(typeof(DragDataSortManual<NGCustomFooterRow>), new DragDataSortManual<NGCustomFooterRow>(innerListBox, items, innerListBox.DragIndex));
                // DoDragDrop blocks until the drop completes or is cancelled, so the cleanup below
                // runs only after the drag has ended.
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                NGUI.DrawDropMarker(innerListBox, null, false);
                // Resetting Dragging stops further mouse moves from raising Drag and starting a
                // second drag.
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
            // When the format is missing, CanExecute stays false and the event is left unhandled,
            // so another binding can still decide.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null && dataObject.GetDataPresent(DataFormatCustomFooterColumn))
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

        private void PasteObjects()
        {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null && dataObject.GetDataPresent(DataFormatCustomFooterColumn))
            {
                // The text is the output of NGCustomFooterRows.ToString written by
                // CopyToClipboard, and the string constructor rebuilds the rows from it.
                string data = dataObject.GetData(DataFormatCustomFooterColumn) as string;
                if (data != null)
                    InsertItems(new NGCustomFooterRows(data));
            }
        }

        /// <summary>
        /// Puts a new row just below the current selection, or at the end when nothing is selected,
        /// then selects it and scrolls it into view.
        /// </summary>
        private void InsertItem(NGCustomFooterRow item)
        {
            if (innerListBox.SelectedIndex == -1)
                Items.Add(item);
            else
                Items.Insert(innerListBox.SelectedIndex + 1, item);
            innerListBox.SelectedItem = item;
            innerListBox.ScrollIntoView(innerListBox.SelectedItem);
        }

        private void InsertItems(NGCustomFooterRows items)
        {
            // With row 3 selected, two pasted rows go to indexes 4 and 5; with no selection they
            // are appended.
            int index = 0;
            if (innerListBox.SelectedIndex != -1)
                index = innerListBox.SelectedIndex + 1;
            else
                index = Items.Count;
            // The selection is replaced by the pasted rows, so they are highlighted and a later
            // cut, copy or move acts on them.
            innerListBox.UnselectAll();
            foreach (NGCustomFooterRow item in items)
            {
                Items.Insert(index, item);
                index++;
                innerListBox.SelectedItems.Add(item);
            }
        }

        /// <summary>
        /// Serializes the selected rows to the clipboard under the custom format and, when cutting,
        /// removes them and clears any selected element they contained.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            List<NGCustomFooterRow> list = NGUI.GetSelectedItems<NGCustomFooterRow>(innerListBox);
            // A fresh collection is built so that only the selected rows are serialized, not all
            // of Items.
            NGCustomFooterRows items = new NGCustomFooterRows();
            foreach (NGCustomFooterRow item in list)
                items.Add(item);
            Clipboard.Clear();

            DataObject dataObject = new DataObject();
            dataObject.SetData(DataFormatCustomFooterColumn, items.ToString());
            Clipboard.SetDataObject(dataObject);

            // Rows are removed only after the clipboard holds their serialized text; the loop runs
            // over the separate list, not over SelectedItems.
            if (cut)
            {
                foreach (NGCustomFooterRow item in list)
                {
                    Items.Remove(item);
                    if (this.SelectedElement != null && item.AllElements.Contains(this.SelectedElement))
                    {
                        var oldElement = this.SelectedElement;
                        this.SelectedElement = null;
                        this.RaiseEvent(new SelectedElementChangedRoutedEventArgs(
                           SelectedElementChangedRoutedEvent, oldElement, null));
                    }
                }
            }
        }

        /// <summary>
        /// Makes the element from the routed event the selected one and raises
        /// SelectedElementChanged, even when it equals the current selection.
        /// </summary>
        private void EditElement(object sender, ElementRoutedEventArgs e)
        {
            var oldElement = this.SelectedElement;
            var newElement = e.Element;
            this.SelectedElement = newElement;
            this.RaiseEvent(new SelectedElementChangedRoutedEventArgs(
               SelectedElementChangedRoutedEvent, oldElement, newElement));
        }

        /// <summary>
        /// Clears the selection only when the deleted element is the one currently selected;
        /// deleting any other element changes nothing.
        /// </summary>
        private void ElementDeleted(object sender, ElementRoutedEventArgs e)
        {
            var oldElement = this.SelectedElement;
            if (oldElement != null && oldElement == e.Element)
            {
                this.SelectedElement = null;
                this.RaiseEvent(new SelectedElementChangedRoutedEventArgs(
                   SelectedElementChangedRoutedEvent, oldElement, null));
            }
        }

        /// <summary>
        /// Dialog text, extension, filter and default file name come from resources; the folder is
        /// remembered under the "ngcustomfooter" user path key.
        /// </summary>
        private void SaveCustomFooter()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = (string)this.FindResource("extensionCustomFooter");
            dlg.Filter = (string)this.FindResource("filterCustomFooter");
            dlg.InitialDirectory = NGUserPaths.Instance["ngcustomfooter"];
            dlg.Title = (string)this.FindResource("saveCustomFooter");
            dlg.FileName = (string)this.FindResource("filenameCustomFooter");
            dlg.ValidateNames = true;
            if (dlg.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                // The folder is stored before writing, so it is remembered even if the save then
                // fails.
                NGUserPaths.Instance["ngcustomfooter"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    // Any exception while writing is reported in a message box and is not passed
                    // on.
                    SaveCustomFooter(dlg.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)this.FindResource("errorSaveCustomFooter"), (string)this.FindResource("saveCustomFooter"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        private void SaveCustomFooter(string fileName)
        {
            // Writes the XML from Items.ToXml to the chosen path, replacing an existing file with
            // that name.
            Items.ToXml().Save(fileName);
        }

        /// <summary>
        /// Lets the user pick an existing file, remembers its folder, then loads it, showing a
        /// message box if loading throws.
        /// </summary>
        private void OpenCustomFooter()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = (string)this.FindResource("extensionCustomFooter");
            dlg.Filter = (string)this.FindResource("filterCustomFooter");
            dlg.InitialDirectory = NGUserPaths.Instance["ngcustomfooter"];
            dlg.Title = (string)this.FindResource("openCustomFooter");
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["ngcustomfooter"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    OpenCustomFooter(dlg.FileName);
                }
                catch (Exception)
                {
                    // The error resource is a format string; its placeholder receives the file
                    // name without its extension.
                    MessageBox.Show(string.Format((string)this.FindResource("errorOpenCustomFooter"), System.IO.Path.GetFileNameWithoutExtension(dlg.FileName)), (string)this.FindResource("openCustomFooter"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        private void OpenCustomFooter(string fileName)
        {
            XDocument xdoc = XDocument.Load(fileName);
            // The file's root element is parsed into the existing Items collection rather than
            // into a new one.
            this.Items.ParseXml(xdoc.Root);
        }

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveCustomFooter();
        }

        private void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Saving is enabled only when the list shows at least one row.
            e.CanExecute = innerListBox.Items.Count > 0;
        }

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenCustomFooter();
        }
    }

    #region Event args

    /// <summary>
    /// Carries the element chosen before and after a change; NewElement is null when the selection
    /// was cleared.
    /// </summary>
    public class SelectedElementChangedRoutedEventArgs : RoutedEventArgs
    {
        public NGCustomFooterElement OldElement { get; private set; }
        public NGCustomFooterElement NewElement { get; private set; }

        public SelectedElementChangedRoutedEventArgs(RoutedEvent routedEvent, NGCustomFooterElement oldElement, NGCustomFooterElement newElement)
            : base(routedEvent)
        {
            this.OldElement = oldElement;
            this.NewElement = newElement;
        }
    }

    #endregion
}
