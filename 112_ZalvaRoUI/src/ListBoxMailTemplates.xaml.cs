/*
 * Manages an editable, reorderable collection of mail templates through a WPF list box
 * (innerListBox) and a set of routed commands. Each command handler reads the current selection of
 * innerListBox and changes the Items collection, either directly, through the
 * WindowEditMailTemplate dialog, or through NGUI helpers for moving, drag-and-drop sorting and
 * reading the selection. Open and Save go through file dialogs and move the whole collection to
 * and from an XML file. Copy, cut and paste pass each template as a string through the clipboard
 * under a private data format. Session is passed on unchanged to the edit dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Xml;
using Microsoft.Win32;
using System.Resources;
using System.IO;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A listbox containing a list mail templates with commands.
    /// </summary>
    public partial class ListBoxMailTemplates : UserControl
    {
        /// <summary>
        /// Dependency property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxMailTemplates), new UIPropertyMetadata(null));
        /// <summary>
        /// Clipboard format name that is written by CopyToClipboard and checked and read by the
        /// paste handlers. All three uses must name the same format, or pasting never becomes
        /// available.
        /// </summary>
        private const string DataFormatMailTemplates = "w2dng.mailtemplates";
        /// <summary>
        /// The list of mail templates.
        /// </summary>
        public NGShopMailTemplates Items { get; private set; }
        /// <summary>
        /// Current NetGain session.
        /// </summary>
        public NGSession Session
        {
            // Session is a dependency property so it can be set by binding. Its default is null,
            // and the value is handed unchanged to WindowEditMailTemplate for both adding and
            // editing.
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public ListBoxMailTemplates()
        {
            this.InitializeComponent();
            // Items is created once and its setter is private, so the same instance lives as long
            // as the control. Opening a file parses into this instance rather than replacing it.
            this.Items = new NGShopMailTemplates();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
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
            // Delete is enabled only while at least one item is selected.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
        }
        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }
        private void DeleteItems()
        {
            // Takes a snapshot of the selection before removing anything. This keeps the removals
            // in the second loop from changing the collection being iterated.
            List<NGShopMailTemplate> selectedItems =
                new List<NGShopMailTemplate>();
            foreach (NGShopMailTemplate item in this.innerListBox.SelectedItems)
                selectedItems.Add(item);
            foreach (NGShopMailTemplate item in selectedItems)
                this.Items.Remove(item);
        }
        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }
        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit acts on SelectedItem, which is the first selected item when several are
            // selected.
            e.CanExecute = this.innerListBox.SelectedItem != null;
        }
        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it routing further, so only NGUI.CanMoveDown decides
            // whether the command is enabled.
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(this.innerListBox);
        }
        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<NGShopMailTemplate>(this.innerListBox);
        }
        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveUp(this.innerListBox);
        }
        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<NGShopMailTemplate>(this.innerListBox);
        }
        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<NGShopMailTemplate>(this.innerListBox);
        }
        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<NGShopMailTemplate>(this.innerListBox);
        }
        private void AddItem()
        {
            NGShopMailTemplate dbItem = new NGShopMailTemplate();
            // The new template is added only when the dialog returns true. On cancel it is
            // discarded and Items is unchanged. On success it is selected and scrolled into view.
            if (WindowEditMailTemplate.Show(this.Session, dbItem, this))
            {
                this.Items.Add(dbItem);
                this.innerListBox.SelectedItem = dbItem;
                this.innerListBox.ScrollIntoView(dbItem);
            }
        }
        private void EditItem()
        {
            // The dialog edits the selected template in place, so its result is not needed here.
            NGShopMailTemplate dbItem = this.innerListBox.SelectedItem as NGShopMailTemplate;
            if (dbItem != null)
                WindowEditMailTemplate.Show(this.Session, dbItem, this);
        }
        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up from the clicked element to its ListBoxItem. Double-clicks on empty space
            // or other parts of the list box, which have no such parent, therefore do not open the
            // editor.
            ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (item != null)
                EditItem();
        }
        #region dragdrop
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            // The effect starts at None and becomes Move only in one case. The data must be this
            // control's DragDataSortManual payload from this same list box, and the pointer must
            // be over an unselected item. Drags from elsewhere show no drop.
            e.Effects = DragDropEffects.None;
            DragDataSortManual<NGShopMailTemplate> data = e.Data.GetData(typeof(DragDataSortManual<NGShopMailTemplate>)) as DragDataSortManual<NGShopMailTemplate>;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                if (item != null)
                {
                    // The flag passed to the marker is true when the target lies after the index
                    // where the drag began. For example, with DragIndex 2, hovering over index 5
                    // gives true and hovering over index 1 gives false. Hovering over a selected
                    // item, one of those being dragged, clears the marker instead.
                    if (!item.IsSelected)
                    {
                        int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                        NGUI.DrawDropMarker(this.innerListBox, item, (index > data.DragIndex));
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                        NGUI.DrawDropMarker(this.innerListBox, null, false);
                }
            }
        }
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DragDataSortManual<NGShopMailTemplate> data = e.Data.GetData(typeof(DragDataSortManual<NGShopMailTemplate>)) as DragDataSortManual<NGShopMailTemplate>;
            if (data != null && data.InvokingControl == (ListBox)sender)
            {
                ListBoxItem item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
                // Uses the same after-start comparison as DragOver, so the marker shown and the
                // resulting order agree. ApplyManualSort reorders Items so the dragged items land
                // at the target index.
                int index = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(item);
                if (item != null)
                    NGUI.ApplyManualSort(this.Items, data.DraggedItems, index, index > data.DragIndex);
            }
        }
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            // Starts a drag only when something is selected. The payload records this list box,
            // the dragged items and the list box's DragIndex, which DragOver and Drop compare
            // against.
            List<NGShopMailTemplate> draggedItems =
                NGUI.GetSelectedItems<NGShopMailTemplate>(this.innerListBox);
            if (draggedItems.Count > 0)
            {
                DataObject data = new DataObject();
                data.SetData(typeof(DragDataSortManual<NGShopMailTemplate>), new DragDataSortManual<NGShopMailTemplate>(this.innerListBox, draggedItems, this.innerListBox.DragIndex));
                // DoDragDrop blocks until the drop completes or is cancelled. The marker and the
                // Dragging flag are therefore reset afterwards in both cases.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                NGUI.DrawDropMarker(this.innerListBox, null, false);
                this.innerListBox.Dragging = false;
            }
        }
        #endregion
        private void SaveMailTemplates()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // Extension, filter, title and default file name come from resources. The starting
            // folder is the last one stored under the "ngmailtemplates" key in NGUserPaths.
            dlg.DefaultExt = this.FindResource("extensionMailTemplates") as string;
            dlg.Filter = this.FindResource("filterMailTemplates") as string;
            dlg.InitialDirectory = NGUserPaths.Instance["ngmailtemplates"];
            dlg.Title = this.FindResource("saveMailTemplates") as string;
            dlg.FileName = this.FindResource("filenameMailTemplates") as string;
            dlg.ValidateNames = true;
            if (dlg.ShowDialog(NGUI.GetParentWindow(this)).GetValueOrDefault() == true)
            {
                // The folder is remembered as soon as the user confirms, before writing, so it is
                // kept even when the save fails.
                NGUserPaths.Instance["ngmailtemplates"] = Path.GetDirectoryName(dlg.FileName);
                try
                {
                    // Any exception while writing is caught and reported as a warning message. It
                    // is not propagated.
                    SaveMailTemplates(dlg.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show(this.FindResource("errorSaveMailTemplates") as string, this.FindResource("saveMailTemplates") as string, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        private void SaveMailTemplates(string fileName)
        {
            // Serializes the whole collection, not just the selection, and writes it to the chosen
            // file.
            this.Items.ToXmlDocument().Save(fileName);
        }
        private void OpenMailTemplates()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = this.FindResource("extensionMailTemplates") as string;
            dlg.Filter = this.FindResource("filterMailTemplates") as string;
            dlg.InitialDirectory = NGUserPaths.Instance["ngmailtemplates"];
            dlg.Title = this.FindResource("openMailTemplates") as string;
            // The dialog accepts only existing files, but reading can still fail on unreadable or
            // malformed XML. The caller catches that failure.
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog(NGUI.GetParentWindow(this)).GetValueOrDefault() == true)
            {
                NGUserPaths.Instance["ngmailtemplates"] = Path.GetDirectoryName(dlg.FileName);
                try
                {
                    OpenMailTemplates(dlg.FileName);
                }
                catch (Exception)
                {
                    // The error resource is a format string whose first placeholder receives the
                    // file name without its extension.
                    MessageBox.Show(string.Format(this.FindResource("errorOpenMailTemplates") as string, Path.GetFileNameWithoutExtension(dlg.FileName)), this.FindResource("openMailTemplates") as string, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
        private void OpenMailTemplates(string fileName)
        {
            XmlDocument dbMailTemplates = new XmlDocument();
            // Load throws on a missing file or invalid XML before Items is touched.
            // ParseXmlDocument then fills Items from the document.
            dbMailTemplates.Load(fileName);
            this.Items.ParseXmlDocument(dbMailTemplates);
        }
        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenMailTemplates();
        }
        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveMailTemplates();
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
            PasteFromClipboard();
        }
        private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cut and copy need at least one selected item.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the clipboard lacks the private format, CanExecute stays false and the event is
            // left unhandled. The query can then route on to ancestor elements.
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null && data.GetDataPresent(DataFormatMailTemplates))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }
        private void CopyToClipboard(bool cut)
        {
            // Each template is stored as its ToString text, and paste rebuilds it with the
            // NGShopMailTemplate string constructor. That text must therefore be a form the
            // constructor accepts.
            List<NGShopMailTemplate> selectedItems =
                NGUI.GetSelectedItems<NGShopMailTemplate>(this.innerListBox);
            string[] xmls = new string[selectedItems.Count];
            int i = 0;
            foreach (NGShopMailTemplate item in selectedItems)
            {
                xmls[i] = item.ToString();
                i++;
                // For cut, each item is removed from Items right after its text is captured. The
                // loop iterates the separate list returned by GetSelectedItems.
                if (cut)
                    this.Items.Remove(item);
            }
            // The clipboard is cleared and then replaced with a new data object holding only the
            // string array under the private format.
            Clipboard.Clear();
            DataObject data = new DataObject();
            data.SetData(DataFormatMailTemplates, xmls);
            Clipboard.SetDataObject(data);
        }
        private void PasteFromClipboard()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data != null)
            {
                if (data.GetDataPresent(DataFormatMailTemplates))
                {
                    // Data that is not a string array yields null, in which case nothing is
                    // pasted.
                    string[] xmls = data.GetData(DataFormatMailTemplates) as string[];
                    if (xmls != null)
                        InsertItems(xmls);
                }
            }
        }
        private void InsertItems(string[] xmls)
        {
            // Chooses the insertion point: just after the first selected item, or the end of the
            // list when nothing is selected. For example, with the selection at index 3, pasting
            // two items puts them at indexes 4 and 5.
            int index = 0;
            if (this.innerListBox.SelectedIndex != -1)
                index = this.innerListBox.SelectedIndex + 1;
            else
                index = this.Items.Count;
            // The selection is cleared first and each pasted item is added to it. Afterwards
            // exactly the pasted items are selected, which also makes the next paste go after
            // them.
            this.innerListBox.UnselectAll();
            foreach (string xml in xmls)
            {
                NGShopMailTemplate item = new NGShopMailTemplate(xml);
                this.Items.Insert(index, item);
                // Incrementing the index keeps the pasted items in their clipboard order.
                index++;
                this.innerListBox.SelectedItems.Add(item);
            }
        }
    }
    /// <summary>
    /// Commands.
    /// </summary>
    public static class ListBoxMailTemplatesCommands
    {
        #region Commands
        /// <summary>
        /// Add an item.
        /// </summary>
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Edit an item.
        /// </summary>
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Delete an item.
        /// </summary>
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Move the selected items.
        /// </summary>
        public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Move the selected items.
        /// </summary>
        public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Move the selected items.
        /// </summary>
        public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Move the selected items.
        /// </summary>
        public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Open a list of mail templates.
        /// </summary>
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ListBoxMailTemplatesCommands));
        /// <summary>
        /// Save the list of mail templates.
        /// </summary>
        public static readonly RoutedUICommand Save = new RoutedUICommand("Save", "Save", typeof(ListBoxMailTemplatesCommands));
        #endregion
    }
}
