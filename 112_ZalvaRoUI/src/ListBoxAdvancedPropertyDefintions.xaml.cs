/*
 * A WPF user control that keeps an editable, reorderable list of advanced property definitions in
 * Items and works on it through innerListBox with commands for add, edit, delete, move,
 * drag-reordering, and cut, copy and paste. Adding builds a definition of the requested type with
 * a new short id and opens that type's edit window, passing Items and Session; the item joins the
 * list only if the window returns true. Copy writes the selected definitions to the clipboard as
 * an array of XML strings under a private format name. Paste parses those strings back, gives each
 * a new id and a caption not yet used, and inserts them after the selection. The file also
 * declares the routed commands for these operations and a float text box that formats, parses and
 * clamps its value from a float definition.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace ZalvaRo.UI
{
	public partial class ListBoxAdvancedPropertyDefintions : UserControl
	{
		/// <summary>
		/// Defaults to null; the control never reads it itself and only passes it on to each edit
		/// window.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
		"Session",
		typeof(NGSession),
		typeof(ListBoxAdvancedPropertyDefintions),
		new UIPropertyMetadata(default(NGSession))
		);
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// Add, delete, cut, paste and drop all change this one collection; only this class can
		/// replace it, and the shown code sets it once in the constructor.
		/// </summary>
		public ObservableCollection<NGAdvancedPropertyDefinition> Items { get; private set; }

		/// <summary>
		/// Copy and paste share this format name; its payload is a string array with one XML
		/// element per definition.
		/// </summary>
		const string DataFormatAdvancedPropertyDefinition = "w2dng.advancedpropertydefinition";

		public ListBoxAdvancedPropertyDefintions()
		{
			InitializeComponent();
			Items = new ObservableCollection<NGAdvancedPropertyDefinition>();
		}

		private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The parameter must be a string type key; any other type makes the cast throw, and a
			// string that matches no branch in AddItem does nothing.
			AddItem((string)e.Parameter);
		}

		private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
		}

		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Delete is enabled for any non-empty selection, while Edit only needs a SelectedItem.
			e.CanExecute = innerListBox.SelectedItems.Count > 0;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteItems();
		}

		private void DeleteItems()
		{
			// The selection is copied first because removing an item from Items also changes
			// SelectedItems, and changing that collection while it is being enumerated would
			// throw.
			var items = new List<NGAdvancedPropertyDefinition>();
			foreach (NGAdvancedPropertyDefinition o in innerListBox.SelectedItems)
			{
				items.Add(o);
			}
			foreach (var item in items)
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
			// Marking the event handled makes this answer final, so the command is not routed
			// further for another verdict.
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveDown(innerListBox);
		}

		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToBottom<NGAdvancedPropertyDefinition>(innerListBox);
		}

		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(innerListBox);
		}

		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToTop<NGAdvancedPropertyDefinition>(innerListBox);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveDown<NGAdvancedPropertyDefinition>(innerListBox);
		}

		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveUp<NGAdvancedPropertyDefinition>(innerListBox);
		}

		private void AddItem(string propertyType)
		{
			// Each branch runs the same steps: new typed definition, new short id, modal edit
			// window, and only on a true result add, select and scroll into view. On false the new
			// object is dropped and Items is unchanged. Only one branch can match a given key.
			if (propertyType == "string")
			{
				var item = new NGAdvancedPropertyDefinitionString();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionString.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "int")
			{
				var item = new NGAdvancedPropertyDefinitionInt();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionInt.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "float")
			{
				var item = new NGAdvancedPropertyDefinitionFloat();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionFloat.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "bool")
			{
				var item = new NGAdvancedPropertyDefinitionBool();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionBool.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "color")
			{
				var item = new NGAdvancedPropertyDefinitionColor();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionColor.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "select")
			{
				var item = new NGAdvancedPropertyDefinitionSelect();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionSelect.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "picture")
			{
				var item = new NGAdvancedPropertyDefinitionPicture();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionPicture.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "download")
			{
				var item = new NGAdvancedPropertyDefinitionDownload();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionDownload.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "page")
			{
				var item = new NGAdvancedPropertyDefinitionPage();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionPage.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
			if (propertyType == "topic")
			{
				var item = new NGAdvancedPropertyDefinitionTopic();
                item.Id = NG.CreateLocalUIDShort();
				if (WindowEditAdvancedPropertyDefinitionTopic.Show(item, Items, Session, this))
				{
					Items.Add(item);
					innerListBox.SelectedItem = item;
					innerListBox.ScrollIntoView(item);
				}
			}
		}

		private void EditItem()
		{
			// The as cast yields null when nothing is selected, so no window opens. Edits change
			// the object in place and the window's result is ignored, so the item stays in Items
			// either way.
			NGAdvancedPropertyDefinition AdvancedProperty = innerListBox.SelectedItem as NGAdvancedPropertyDefinition;
			if (AdvancedProperty != null)
			{
				if (AdvancedProperty is NGAdvancedPropertyDefinitionString)
				{
					WindowEditAdvancedPropertyDefinitionString.Show((NGAdvancedPropertyDefinitionString)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionInt)
				{
					WindowEditAdvancedPropertyDefinitionInt.Show((NGAdvancedPropertyDefinitionInt)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionFloat)
				{
					WindowEditAdvancedPropertyDefinitionFloat.Show((NGAdvancedPropertyDefinitionFloat)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionBool)
				{
					WindowEditAdvancedPropertyDefinitionBool.Show((NGAdvancedPropertyDefinitionBool)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionColor)
				{
					WindowEditAdvancedPropertyDefinitionColor.Show((NGAdvancedPropertyDefinitionColor)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionSelect)
				{
					WindowEditAdvancedPropertyDefinitionSelect.Show((NGAdvancedPropertyDefinitionSelect)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionPicture)
				{
					WindowEditAdvancedPropertyDefinitionPicture.Show((NGAdvancedPropertyDefinitionPicture)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionDownload)
				{
					WindowEditAdvancedPropertyDefinitionDownload.Show((NGAdvancedPropertyDefinitionDownload)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionPage)
				{
					WindowEditAdvancedPropertyDefinitionPage.Show((NGAdvancedPropertyDefinitionPage)AdvancedProperty, Items, Session, this);
				}
				if (AdvancedProperty is NGAdvancedPropertyDefinitionTopic)
				{
					WindowEditAdvancedPropertyDefinitionTopic.Show((NGAdvancedPropertyDefinitionTopic)AdvancedProperty, Items, Session, this);
				}
			}
		}

		private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only double-clicks that NGUI.GetParent traces to a ListBoxItem open the editor, so
			// clicks on empty list space do nothing.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
				EditItem();
		}

		private void InnerListBox_DragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
			// The effect starts as None and changes only in the one case below where a drop is
			// allowed.
			e.Effects = DragDropEffects.None;
			DragDataSortManual<NGAdvancedPropertyDefinition> dataSort = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>)) as DragDataSortManual<NGAdvancedPropertyDefinition>;
			// Only sort data started from this same list box is accepted; drags from elsewhere
			// keep the None effect.
			if (dataSort != null && dataSort.InvokingControl == sender as ListBox)
			{
				ListBoxItem lbi = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if (lbi != null)
				{
					// Over an item that is part of the dragged selection, the marker is cleared
					// and the effect stays None, signalling that no drop is allowed there.
					if (!lbi.IsSelected)
					{
						var dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(lbi);
						// The flag compares target and start positions: dragging from index 1 over
						// index 4 gives true, over index 0 gives false; Drop passes the same
						// comparison to ApplyManualSort.
						NGUI.DrawDropMarker(innerListBox, lbi, dropIndex > dataSort.DragIndex);
						e.Effects = DragDropEffects.Move;
					}
					else
					{
						NGUI.DrawDropMarker(innerListBox, null, false);
					}
				}
			}
		}

		private void InnerListBox_Drop(object sender, DragEventArgs e)
		{
			DragDataSortManual<NGAdvancedPropertyDefinition> dataSort = e.Data.GetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>)) as DragDataSortManual<NGAdvancedPropertyDefinition>;
			if (dataSort != null && dataSort.InvokingControl == sender as ListBox)
			{
				var lbi = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
				if (lbi != null)
				{
					// The container index is used as a position in Items, so the list box must
					// show Items in the same order for the sort to land correctly.
					var dropIndex = ((ListBox)sender).ItemContainerGenerator.IndexFromContainer(lbi);
					NGUI.ApplyManualSort(Items, dataSort.DraggedItems, dropIndex, (dropIndex > dataSort.DragIndex));
				}
			}
		}

		private void innerListBox_Drag(object sender, MouseEventArgs e)
		{
			// A drag starts only with a non-empty selection; the payload records this list box,
			// the selected items and the index where the drag began.
			var selectedItems = NGUI.GetSelectedItems<NGAdvancedPropertyDefinition>(innerListBox);
			if (selectedItems.Count > 0)
			{
				DataObject data = new DataObject();
				data.SetData(typeof(DragDataSortManual<NGAdvancedPropertyDefinition>), new DragDataSortManual<NGAdvancedPropertyDefinition>(innerListBox, selectedItems, innerListBox.DragIndex));
				// DoDragDrop blocks until the drop finishes or is cancelled, so the marker cleanup
				// and the Dragging reset after it run whatever the outcome.
				DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
				NGUI.DrawDropMarker(innerListBox, null, false);
				innerListBox.Dragging = false;
			}
		}

		private void buttonPopup_Click(object sender, RoutedEventArgs e)
		{
			// Closes the add button's popup after a choice so it does not stay open.
			buttonAdd.IsOpen = false;
		}

		private void CommandBindingCutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = innerListBox.SelectedItems.Count > 0;
			e.Handled = true;
		}

		private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// When the format is missing, CanExecute keeps its default false and the event is left
			// unhandled for routing to continue.
			var dataObject = Clipboard.GetDataObject() as DataObject;
			if (dataObject != null)
			{
				if (dataObject.GetDataPresent(DataFormatAdvancedPropertyDefinition))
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

		private void CopyToClipboard(bool cut)
		{
			var selectedObjects = NGUI.GetSelectedItems<NGAdvancedPropertyDefinition>(innerListBox);
			string[] xmls = new string[selectedObjects.Count];
			int i = 0;
			foreach (NGAdvancedPropertyDefinition o in selectedObjects)
			{
				// Each definition is captured as single-line XML before any cut removes it, so a
				// cut still puts every selected item on the clipboard.
				xmls[i] = o.ToXml().ToString(SaveOptions.DisableFormatting);
				i++;
				if (cut)
					Items.Remove(o);
			}

			// The clipboard is cleared first, then replaced by a data object holding only the
			// string array under the private format.
			Clipboard.Clear();
			DataObject ob = new DataObject();
			ob.SetData(DataFormatAdvancedPropertyDefinition, xmls);
			Clipboard.SetDataObject(ob);

		}

		private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyToClipboard(true);
		}

		private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PasteFromClipboard();
		}

		private void PasteFromClipboard()
		{
			var dataObject = Clipboard.GetDataObject() as DataObject;
			if (dataObject != null)
			{
				if (dataObject.GetDataPresent(DataFormatAdvancedPropertyDefinition))
				{
					// Data of any other shape becomes null through the as cast, and nothing is
					// pasted.
					var data = dataObject.GetData(DataFormatAdvancedPropertyDefinition) as string[];
					if (data != null)
						InsertItems(data);
				}
			}
		}

		private void InsertItems(string[] xmls)
		{
			// With five items and the first selected item at index 2, pasted items go to 3, 4 and
			// so on; with no selection they are appended at the end.
			var index = 0;
			if (innerListBox.SelectedIndex != -1)
				index = innerListBox.SelectedIndex + 1;
			else
				index = Items.Count;
			// Clearing the selection first lets the pasted items, added one by one below, become
			// the whole new selection.
			innerListBox.UnselectAll();
			foreach (string xml in xmls)
			{
				var o = NGAdvancedPropertyDefinition.CreateFromXml(XElement.Parse(xml));
				var originalName = o.Caption;
				var i = 0;
				// The pasted copy always gets a new id instead of the one stored in its XML.
				o.Id = NG.CreateLocalUIDShort();
				bool done = false;
				// Here done means a caption clash was found. The loop tries i = 0, 1, 2 until no
				// item in Items has the caption; if "Size" and its first copy name exist, i = 0
				// and 1 clash and i = 2 is used. Items already pasted in this batch count as
				// clashes.
				do
				{
					done = false;
					o.Caption = IndexedName(originalName, i);
					foreach (NGAdvancedPropertyDefinition tp in Items)
					{
						if (tp.Caption == o.Caption)
						{
							done = true;
							break;
						}
					}
					i++;
				} while (done == true);
				Items.Insert(index, o);
				index++;
				innerListBox.SelectedItems.Add(o);
			}
		}

		/// <summary>
		/// Index 0 keeps the name; 1 fills the "copy" resource with the name; 2 and up fill
		/// "copyplus" with the name and the index. Both resources must be format strings.
		/// </summary>
		private string IndexedName(string originalName, int index)
		{
			switch (index)
			{
				case 0:
					return originalName;
				case 1:
					return string.Format((string)Resources["copy"], originalName);
				default:
					return string.Format((string)Resources["copyplus"], originalName, index);
			}
		}
	}

	/// <summary>
	/// Static routed commands for the list operations; each is one shared instance, so every
	/// control of this kind uses the same command objects.
	/// </summary>
	public static class ListBoxAdvancedPropertyDefintionsCommands
	{
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand MoveToTop = new RoutedUICommand("MoveToTop", "MoveToTop", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand MoveUp = new RoutedUICommand("MoveUp", "MoveUp", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand MoveDown = new RoutedUICommand("MoveDown", "MoveDown", typeof(ListBoxAdvancedPropertyDefintionsCommands));
		public static readonly RoutedUICommand MoveToBottom = new RoutedUICommand("MoveToBottom", "MoveToBottom", typeof(ListBoxAdvancedPropertyDefintionsCommands));
	}

	/// <summary>
	/// A text box holding a double whose text follows the precision of a float definition and whose
	/// typed input is parsed and clamped when focus leaves.
	/// </summary>
	public class TextBoxAdvancedPropertyFloat : TextBox
	{
		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}
		/// <summary>
		/// Any change of Value, including the one OnLostFocus makes, reformats the text at once.
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(double), typeof(TextBoxAdvancedPropertyFloat), new UIPropertyMetadata(0.0, (s, e) =>
			{
				(s as TextBoxAdvancedPropertyFloat).UpdateText();
			}));

		public NGAdvancedPropertyDefinition Definition
		{
			get { return (NGAdvancedPropertyDefinition)GetValue(DefinitionProperty); }
			set { SetValue(DefinitionProperty, value); }
		}
		public static readonly DependencyProperty DefinitionProperty =
			DependencyProperty.Register("Definition", typeof(NGAdvancedPropertyDefinition), typeof(TextBoxAdvancedPropertyFloat), new UIPropertyMetadata(null, (s, e) =>
			{
				(s as TextBoxAdvancedPropertyFloat).UpdateText();
			}));

		/// <summary>
		/// MaxLength caps typed input at 12 characters. The implicit TextBox style is fetched by
		/// hand because WPF matches implicit styles by exact type and would skip this subclass;
		/// FindResource throws if no such style exists.
		/// </summary>
		public TextBoxAdvancedPropertyFloat()
		{
			this.MaxLength = 12;
			Style = (Style)FindResource(typeof(TextBox));
		}

		private void UpdateText()
		{
			// Nothing is formatted while Definition is null; once set, it must be a float
			// definition to supply the precision.
			if (Definition != null)
			{
				this.Text = NGUI.DoubleToStringFixedUI(Value, (Definition as NGAdvancedPropertyDefinitionFloat).Precision);
			}
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);
			// Text that does not parse comes back null and falls back to DefaultValue; the result
			// is then clamped to the optional bounds. With bounds 0 and 10, "12.5" becomes 10 and
			// "-3" becomes 0.
			var value = NGUI.StringToDoubleUI(Text, (Definition as NGAdvancedPropertyDefinitionFloat).Precision);
			var v = value ?? (Definition as NGAdvancedPropertyDefinitionFloat).DefaultValue;
			if ((Definition as NGAdvancedPropertyDefinitionFloat).MinValue != null && v < (Definition as NGAdvancedPropertyDefinitionFloat).MinValue) v = (double)(Definition as NGAdvancedPropertyDefinitionFloat).MinValue;
			if ((Definition as NGAdvancedPropertyDefinitionFloat).MaxValue != null && v > (Definition as NGAdvancedPropertyDefinitionFloat).MaxValue) v = (double)(Definition as NGAdvancedPropertyDefinitionFloat).MaxValue;
			Value = v;
			// Called directly because when v equals the old Value the change callback does not
			// run, and the user's raw text would remain.
			UpdateText();
		}
	}
}
