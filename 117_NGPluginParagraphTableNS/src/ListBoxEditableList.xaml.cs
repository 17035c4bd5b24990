/*
 * Edits an ordered list of HTML items held in ListItems and shown by an inner list box. The HTML
 * property converts the whole list to and from one ul string with one li element per item. Routed
 * command handlers for add, edit, delete, move, sort, copy, cut and paste act on ListItems and on
 * the list box selection, and text entry goes through WindowEditText. Copy writes two clipboard
 * formats: a private string array that keeps each item's HTML, and plain text lines for other
 * programs. Drag and drop reorders items only within the list box where the drag started, using
 * the payload built in innerListBox_Drag.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using static ZalvaRo.UI.HTMLEditor;
using System.Xml.Linq;

namespace NGPluginParagraphTableNS
{
	public partial class ListBoxEditableList : UserControl
	{
		/// <summary>
		/// The default is null rather than a collection because a metadata default would be one
		/// instance shared by every control; the constructor gives each control its own collection.
		/// </summary>
		public static readonly DependencyProperty ListItemsProperty =
			DependencyProperty.Register("ListItems", typeof(ObservableCollection<ListItemHTML>),
				typeof(ListBoxEditableList), new UIPropertyMetadata(null));

		[Category("Common Properties")]
		public ObservableCollection<ListItemHTML> ListItems {
			get { return (ObservableCollection<ListItemHTML>)GetValue(ListItemsProperty); }
			set { SetValue(ListItemsProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession),
				typeof(ListBoxEditableList), new UIPropertyMetadata(null));

		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty TypographyContextProperty =
			DependencyProperty.Register("TypographyContext", typeof(TypographyContexts),
				typeof(ListBoxEditableList), new UIPropertyMetadata(TypographyContexts.Default));

		public TypographyContexts TypographyContext {
			get { return (TypographyContexts)GetValue(TypographyContextProperty); }
			set { SetValue(TypographyContextProperty, value); }
		}

		/// <summary>
		/// Name of the private clipboard format; its payload is a string array with one item's HTML
		/// per element.
		/// </summary>
		private const string DataFormatParagraphListItem = "w2dng.paragraphlist.item";

		public string HTML {
			get {
				// An empty list yields an empty string rather than an empty ul element, which
				// matches the setter treating an empty string as no items.
				if (this.ListItems.Count == 0)
					return "";

				var xul = new XElement("ul");
				foreach (ListItemHTML l in this.ListItems)
					xul.Add(XElement.Parse("<li>" + l.HTML + "</li>"));
				return xul.ToString(SaveOptions.DisableFormatting);
			}
			set {
				// Replaces the whole list. Only direct li children of the root are read, and all
				// nodes inside each li (text and elements) are joined without formatting, so an
				// item gets back the same HTML the getter wrapped.
				this.ListItems.Clear();
				if (value != "") {
					foreach (var li in XElement.Parse(value).Elements("li")) {
						var html = new StringBuilder();
						foreach (var p in li.Nodes())
							html.Append(p.ToString(SaveOptions.DisableFormatting));
						this.ListItems.Add(new ListItemHTML(html.ToString()));
					}
				}
			}
		}

		public ListBoxEditableList ()
		{
			// The collection is created before InitializeComponent, so it already exists when the
			// markup is loaded.
			ListItems = new ObservableCollection<ListItemHTML>();
			InitializeComponent();
		}


		private void CommandBindingMoveUp_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Whether the move commands are enabled is decided by NGUI from the list box itself;
			// the move handlers below also pass the list box rather than ListItems.
			e.CanExecute = NGUI.CanMoveUp(innerListBox);
		}
		private void CommandBindingMoveDown_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(innerListBox);
		}

		private void CommandBindingMoveUp_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveUp<ListItemHTML>(innerListBox);
		}
		private void CommandBindingMoveDown_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveDown<ListItemHTML>(innerListBox);
		}
		private void CommandBindingMoveToTop_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToTop<ListItemHTML>(innerListBox);
		}
		private void CommandBindingMoveToBottom_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToBottom<ListItemHTML>(innerListBox);
		}


		private void CommandBindingSort_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Sorting needs at least two items.
			e.CanExecute = this.ListItems.Count > 1;
		}
		private void CommandBindingSort_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			// Any parameter other than the exact string "Desc", including null, sorts ascending.
			var desc = (e.Parameter as string == "Desc");
			var sorted = this.ListItems.ToList();
			sorted.Sort(new ListItemHTML.ComparerAlpha(desc));
			// Items are moved in sorted order, so each item lands at its final index once the ones
			// before it are in place. Example: [C,A,B] sorts to [A,B,C]; A moves 1→0 giving
			// [A,C,B], B moves 2→1 giving [A,B,C], and C is already at 2.
			foreach (var item in sorted) {
				var oldIndex = this.ListItems.IndexOf(item);
				var newIndex = sorted.IndexOf(item);
				if (oldIndex != newIndex)
					this.ListItems.Move(oldIndex, newIndex);
			}
		}


		private void CommandBindingCopy_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			CopyToClipboard(false);
		}
		private void CommandBindingPaste_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			// The private format is checked first, so items copied from this control paste back
			// with their HTML intact; plain text is used only when that format is absent.
			var data = Clipboard.GetDataObject() as DataObject;
			if (data != null) {
				if (data.GetDataPresent(DataFormatParagraphListItem)) {
					var paragraphs = data.GetData(DataFormatParagraphListItem) as string[];
					if (paragraphs != null)
						InsertItems(paragraphs);
				}
				else if (data.GetDataPresent(DataFormats.UnicodeText)) {
					// Each plain-text line becomes one item. Blank lines are kept, so text that
					// ends in a newline also adds an empty item at the end.
					var lines = (data.GetData(DataFormats.UnicodeText) as string).Split('\n');
					if (lines.Length > 0) {
						for (int i = 0; i < lines.Length; ++i) {
							lines[i] = lines[i].Replace("\r", string.Empty);
							// Pasting from Trados Studio Pro creates a line that begins with \t\d\t (eg. "•	\t"). \d = unpredictable number.
							if (lines[i].Length > 2 && lines[i][1] == '\t')
								lines[i] = lines[i].Substring(2);
							lines[i] = lines[i].Replace("\t", string.Empty);	// Remove rest of \t chars.
							// Example: "•\tFirst\r" loses the \r, then its first two characters,
							// leaving "First", which is trimmed and converted to HTML.
							lines[i] = HTMLSerializer.PlainTextToHTML(lines[i].Trim());
						}
						InsertItems(lines);
					}
				}
			}
		}
		private void CommandBindingCut_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			CopyToClipboard(true);
		}
		private void CommandBindingCopyCut_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			// Copy and cut need at least one selected item.
			e.CanExecute = innerListBox.SelectedItems.Count > 0;
			e.Handled = true;
		}
		private void CommandBindingPaste_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			// CanExecute is set only when a usable format is present; otherwise the event stays
			// unhandled and CanExecute keeps its default of false.
			var data = Clipboard.GetDataObject() as DataObject;
			if (data != null) {
				if (data.GetDataPresent(DataFormatParagraphListItem) || data.GetDataPresent(DataFormats.UnicodeText)) {
					e.CanExecute = true;
					e.Handled = true;
				}
			}
		}


		private void CommandBindingEdit_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			// Edit uses SelectedItem, which in a multi-selection is the first selected item.
			e.CanExecute = this.innerListBox.SelectedItem != null;
			e.Handled = true;
		}
		private void CommandBindingDelete_CanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (this.innerListBox.SelectedItems != null && this.innerListBox.SelectedItems.Count > 0)
				e.CanExecute = true;
			e.Handled = true;
			return;
		}

		private void CommandBindingEdit_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			EditItem();
		}

		private void CommandBindingAddNew_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			AddNewItem();
		}

		private void CommandBindingDelete_Executed (object sender, ExecutedRoutedEventArgs e)
		{
			DeleteItems();
		}

		private void InnerListBox_MouseDoubleClick (object sender, MouseButtonEventArgs e)
		{
			// Workaround for double click. In most cases, it is enough
			// to just check if the SelectedItem != null. However, it is
			// possible to try to edit an item when the text cursor is
			// in a free area (not a concrete item). This checks for it.
			// https://stackoverflow.com/a/1443879
			var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
			// Only a double click that lands inside a ListBoxItem starts editing; a click on empty
			// space would otherwise edit whatever is still selected.
			if (item != null)
				EditItem();
		}


		//https://social.msdn.microsoft.com/Forums/en-US/6ec284a5-405b-4e72-a0ff-1c094a64338e/listbox-dragndrop-preview-mouseleftbuttondown-wont-fire
		//https://social.msdn.microsoft.com/Forums/en-US/0108d467-eb47-4f03-a08b-3219f04e6c0d/wpf-listbox-multiselect-drag-and-drop-problem
		//https://stackoverflow.com/questions/6420604/wpf-multi-select-listbox-drag-and-drop

		//https://social.msdn.microsoft.com/Forums/en-US/ac50b260-5a8c-41f2-88b7-6a31c59b9f96/a-demonstration-of-dragging-and-dropping-wpf-listbox-items-as-well-as-a-generic-technique-for?forum=wpf
		//https://www.codeproject.com/articles/25078/drag-and-drop-and-rubber-band-selection-from-list/?fid=1512079&df=90&mpp=25&sort=Position&spc=None&tid=2068405#xx2068405xx
		//https://www.codeproject.com/articles/31333/a-draggable-sortable-filterable-grouped-net-listbo
		//https://www.codeproject.com/articles/25078/drag-and-drop-and-rubber-band-selection-from-list/?fid=1512079&df=90&mpp=25&sort=Position&spc=None&tid=2940697&PageFlow=FixedWidth#xx2940697xx
		//https://social.msdn.microsoft.com/Forums/en-US/ac50b260-5a8c-41f2-88b7-6a31c59b9f96/a-demonstration-of-dragging-and-dropping-wpf-listbox-items-as-well-as-a-generic-technique-for?forum=wpf

		private void InnerListBox_DragOver (object sender, DragEventArgs e)
		{
			// Refusal is the default: the effect stays None unless the data is a
			// DragDataListItemHTML started from this same list box, so external data and drags
			// from other lists cannot be dropped.
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			var d = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;
			if (d != null && d.InvokingControl == (ListBox)sender) {
				var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);	// The target element.
				if (item != null) {
					// "Only allow dragging of items not selected (ie. cannot drag onto itself)":
					if (!item.IsSelected) {
						var index = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(item);
						// The last argument tells whether the target lies after the index where
						// the drag started. Hovering over a selected item clears the marker and
						// leaves the effect at None.
						NGUI.DrawDropMarker(innerListBox, item, index > d.DragIndex);
						e.Effects = DragDropEffects.Move;
					}
					else
						NGUI.DrawDropMarker(innerListBox, null);
				}
			}
		}

		private void InnerListBox_Drop (object sender, DragEventArgs e)
		{
			var d = e.Data.GetData(typeof(DragDataListItemHTML)) as DragDataListItemHTML;
			if (d != null && d.InvokingControl == (ListBox)sender) {
				var item = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);	// The target element.
				if (item != null) {
					var dropIndex = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(item);
					// NGUI reorders ListItems using the dragged items and the target index; the
					// flag is true when the drop index is at or after the drag start index.
					NGUI.ApplyManualSort<ListItemHTML>(this.ListItems, d.DraggedItems, dropIndex, (dropIndex >= d.DragIndex) );
					// The order has changed without a selection change, so command states such as
					// move up and move down are queried again.
					System.Windows.Input.CommandManager.InvalidateRequerySuggested();
				}
			}
		}


		/// <summary>
		/// Builds both clipboard formats from the selection in one pass: item HTML goes into the
		/// array and each item's plain text becomes one line. When cut is true, each item is
		/// removed from ListItems after it has been recorded.
		/// </summary>
		private void CopyToClipboard (bool cut)
		{
			var items = NGUI.GetSelectedItems<ListItemHTML>(innerListBox);
			var paragraphs = new string[items.Count];
			var text = new StringBuilder();
			int i = 0;
			foreach (var item in items) {
				paragraphs[i] = item.HTML;
				++i;
				text.AppendLine(item.PlainText);
				if (cut)
					this.ListItems.Remove(item);
			}

			// One DataObject carries both formats, so a paste can use whichever format it
			// supports.
			Clipboard.Clear();
			var data = new DataObject();
			data.SetData(DataFormatParagraphListItem, paragraphs);	// Custom format.
			data.SetText(text.ToString());
			Clipboard.SetDataObject(data);
		}


		private void EditItem ()
		{
			var li = this.innerListBox.SelectedItem as ListItemHTML;
			if (li != null) {
				// A null result leaves the item unchanged; otherwise its HTML is replaced in
				// place.
				var result = WindowEditText.Show(this.Session, li.HTML, false, this.TypographyContext, this);
				if (result != null)
					li.HTML = result;
			}
		}

		private void AddNewItem ()
		{
			// The editor starts empty; a null result adds nothing.
			var result = WindowEditText.Show(this.Session, "", false, this.TypographyContext, this);
			if (result != null)
				InsertItem(result);
		}

		private void InsertItem (string html)
		{
			var li = new ListItemHTML(html);
			// The new item goes right after the selected item, or at the end when nothing is
			// selected, and it then becomes the selected item and is scrolled into view.
			if (innerListBox.SelectedIndex == -1)
				this.ListItems.Add(li);
			else
				this.ListItems.Insert(innerListBox.SelectedIndex + 1, li);
			innerListBox.SelectedItem = li;
			innerListBox.ScrollIntoView(innerListBox.SelectedItem);
		}

		private void InsertItems (string[] htmls)
		{
			// Example: with four items and index 1 selected, pasting two lines inserts them at 2
			// and 3, and the old items 2 and 3 shift to 4 and 5.
			var insertIndex = 0;
			if (innerListBox.SelectedIndex != -1)
				insertIndex = innerListBox.SelectedIndex + 1;
			else
				insertIndex = this.ListItems.Count;

			// Clearing the selection first means that afterwards the inserted items are the
			// selected ones.
			this.innerListBox.UnselectAll();

			foreach (var html in htmls) {
				var li = new ListItemHTML(html);
				this.ListItems.Insert(insertIndex, li);
				++insertIndex;
				this.innerListBox.SelectedItems.Add(li);
			}
		}

		private void DeleteItems ()
		{
			var msg = "";
			// The confirmation text comes from resources; the multi-item text gets the selection
			// count as format argument {0}.
			if (innerListBox.SelectedItems.Count == 1)
				msg = (string)FindResource("confirmDeleteSingle");
			else
				msg = string.Format((string)FindResource("confirmDeleteMulti"), innerListBox.SelectedItems.Count);

			if (MessageBox.Show(msg, (string)FindResource("confirmDelete"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK) {
				
				// Copy the SelectedItems list to a temp array and delete each item from there instead. Otherwise,
				// the iteration fails because CollectionChanged event handling changes the underlying list's
				// contents.
				ListItemHTML[] arrItems = new ListItemHTML[innerListBox.SelectedItems.Count];
				innerListBox.SelectedItems.CopyTo(arrItems, 0);
				foreach (var li in arrItems)
					this.ListItems.Remove(li);
			}
		}


		private void innerListBox_Drag (object sender, MouseEventArgs e)
		{
			var selItems = NGUI.GetSelectedItems<ListItemHTML>(innerListBox);
			if (selItems.Count > 0) {
				var data = new DataObject();
				data.SetData(typeof(DragDataListItemHTML), new DragDataListItemHTML(innerListBox, selItems, innerListBox.DragIndex));
				// DoDragDrop returns only when the drag ends, so the drop marker is then cleared
				// and the Dragging flag reset, whether or not a drop happened.
				DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
				NGUI.DrawDropMarker(innerListBox, null);
				innerListBox.Dragging = false;
			}
		}


	}
}
