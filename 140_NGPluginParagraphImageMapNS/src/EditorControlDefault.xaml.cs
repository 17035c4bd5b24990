/*
 * Provides the editing surface for an image-map paragraph. WriteToControls loads the paragraph's
 * picture UID and data into the stage. The user then adds, edits, reorders, deletes and copies
 * pins and areas, and ReadFromControls writes the stage state back. Each routed command arrives at
 * a handler in the region at the bottom, which forwards to a private method. Those methods all
 * work on the stage's StageItems list and its selection, and clipboard transfer uses a private
 * format holding the string the stage builds from its selected items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Copy, Paste and the paste CanExecute check all use this name, so changing it makes
		/// clipboard content stored under the old name unrecognized.
		/// </summary>
		private const string ClipboardFormatImageMap = "NGPluginParagraphImageMap";

		public EditorControlDefault(NGSession session)
			: base()
		{
			InitializeComponent();

			// Setting the control as its own DataContext lets the XAML bind to its properties,
			// such as Session.
			this.DataContext = this;
			this.Session = session;
		}

		private void AddPinGui()
		{
			// The dialog returns null when no style comes back. The chosen style is written back
			// to the list so later adds use it, but unlike the parameterless AddPin this path does
			// not select the new pin.
			PinStyle pinStyle = WindowAddPin.Show(this.Session, listBoxPinStyle.SelectedFilename, this);
			if (pinStyle != null)
			{
				listBoxPinStyle.SelectedFilename = pinStyle.Filename;
				AddPin(pinStyle);
			}
		}

		/// <summary>
		/// The paragraph must be an NGPluginParagraphImageMap; the two casts assume it.
		/// </summary>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			(paragraph as NGPluginParagraphImageMap).PictureUID = stage.PictureUID;
			(paragraph as NGPluginParagraphImageMap).Data = stage.Data;
		}

		/// <summary>
		/// The base fields are written first, then the stage takes the paragraph's picture and its
		/// data.
		/// </summary>
		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphImageMap nGPluginParagraphImageMap = paragraph as NGPluginParagraphImageMap;
			stage.PictureUID = nGPluginParagraphImageMap.PictureUID;
			stage.Data = nGPluginParagraphImageMap.Data;
		}

		private StageItem AddPin()
		{
			// The pin-style dropdown is closed first, because the button, the list double-click
			// and the AddPin command all end here. With no style selected, nothing is added and
			// null is returned.
			buttonAddPin.IsOpen = false;

			StageItem addedItem = null;
			PinStyle selectedStyle = listBoxPinStyle.SelectedItem as PinStyle;
			if (selectedStyle != null)
			{
				addedItem = AddPin(selectedStyle);
				stage.SelectedItem = addedItem;
			}

			return addedItem;
		}

		private StageItem AddPin(PinStyle selectedStyle)
		{
			// New pins start at 0.5/0.5 and take their size, tip offset and file from the style,
			// with HotX and HotY becoming the tip offsets.
			StageItemPin stageItemPin =
				new StageItemPin(stage) { Left = 0.5, Top = 0.5, Height = selectedStyle.Height, Width = selectedStyle.Width, TipOffsetX = selectedStyle.HotX, TipOffsetY = selectedStyle.HotY, Filename = selectedStyle.Filename };
			stage.StageItems.Add(stageItemPin);

			return stageItemPin;
		}

		private void AddArea()
		{
			// Left 0.25 plus Width 0.5 ends at 0.75, so the new area is centered on the 0.5 point
			// where new pins are placed.
			StageItemArea stageItemArea = new StageItemArea(stage) { Left = 0.25, Top = 0.25, Width = 0.5, Height = 0.5 };
			stage.StageItems.Add(stageItemArea);

			stage.SelectedItem = stageItemArea;
		}

		private void DeleteSelectedStageItems()
		{
			// Only a delete of more than one item asks for confirmation. The message gets the
			// selected count as its format argument, and Cancel returns before anything is
			// removed.
			if (stage.SelectedItems.Count > 1)
			{
				if (MessageBox.Show(
					string.Format(this.Resources["deleteMessage"] as string, stage.SelectedItems.Count),
					this.Resources["deleteHeader"] as string,
					MessageBoxButton.OKCancel,
					MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
				{
					// Abbruch
					return;
				}
			}

			foreach (StageItem selectedItem in stage.SelectedItems)
			{
				stage.StageItems.Remove(selectedItem);
			}
		}

		private void SendToBottom()
		{
			// This moves the selection toward index 0 of StageItems, and CanMoveUp rejects the
			// move when the first item is already selected.
			if (CanMoveUp() == true)
			{
				NGUI.ApplyManualSort(stage.StageItems, stage.SelectedItems,
					0, false);
				// Reordering changes which send commands are possible, so WPF is asked to run the
				// CanExecute handlers again.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		private void SendToTop()
		{
			// This is the counterpart of SendToBottom: it targets the last index and is rejected
			// by CanMoveDown when the last item is already selected.
			if (CanMoveDown() == true)
			{
				NGUI.ApplyManualSort(stage.StageItems, stage.SelectedItems,
					stage.StageItems.Count - 1, true);
				CommandManager.InvalidateRequerySuggested();
			}
		}

		private void SendToBack()
		{
			if (CanMoveUp() == true)
			{
				// The selection moves one step toward index 0. With items A,B,C and C selected,
				// the first selected index is 2 and the target is 1. CanMoveUp ensures the first
				// selected index is at least 1, so the target is never -1.
				NGUI.ApplyManualSort(stage.StageItems, stage.SelectedItems,
					GetFirstSelectedIndex() - 1, false);
				CommandManager.InvalidateRequerySuggested();
			}
		}

		private int GetFirstSelectedIndex()
		{
			// Returns the lowest index whose item is selected, primary or not, or -1 when none is.
			for (int i = 0; i < stage.StageItems.Count; i++)
			{
				if (stage.StageItems[i].SelectionState == StageItem.SelectionStates.Selected
					|| stage.StageItems[i].SelectionState == StageItem.SelectionStates.SelectedPrimary)
				{
					return i;
				}
			}

			return -1;
		}

		// Convenience methods
		private bool CanMoveUp()
		{
			// Returns false with fewer than two items, an empty selection or a selected first
			// item, since nothing can then move toward index 0.
			if (stage.StageItems.Count <= 1) return false;
			if (stage.SelectedItems.Count == 0) return false;
			if (stage.StageItems[0].SelectionState == StageItem.SelectionStates.Selected
				|| stage.StageItems[0].SelectionState == StageItem.SelectionStates.SelectedPrimary)
			{
				return false;
			}

			return true;
		}

		private void SendToFront()
		{
			if (CanMoveDown() == true)
			{
				// The selection moves one step toward the end. With items A,B,C and A selected,
				// the last selected index is 0 and the target is 1.
				NGUI.ApplyManualSort(stage.StageItems, stage.SelectedItems,
					GetLastSelectedIndex() + 1, true);
				CommandManager.InvalidateRequerySuggested();
			}
		}

		private int GetLastSelectedIndex()
		{
			int found = -1;
			// The loop scans the whole list and keeps the last match, so the result is the highest
			// selected index, or -1.
			for (int i = 0; i < stage.StageItems.Count; i++)
			{
				if (stage.StageItems[i].SelectionState == StageItem.SelectionStates.Selected
					|| stage.StageItems[i].SelectionState == StageItem.SelectionStates.SelectedPrimary)
				{
					found = i;
				}
			}
			return found;
		}

		private bool CanMoveDown()
		{
			// Same checks as CanMoveUp, but on the last item instead of the first.
			if (stage.StageItems.Count <= 1) return false;
			if (stage.SelectedItems.Count == 0) return false;
			if (stage.StageItems[stage.StageItems.Count - 1].SelectionState == StageItem.SelectionStates.Selected
				|| stage.StageItems[stage.StageItems.Count - 1].SelectionState == StageItem.SelectionStates.SelectedPrimary)
			{
				return false;
			}

			return true;
		}

		private void EditItem(StageItem stageItem)
		{
			// Null is ignored, so Edit with no selected item opens no dialog.
			if (stageItem != null)
			{
				WindowEditStageItem.Show(this.Session, stageItem, this);
			}
		}

		private void SelectAll()
		{
			stage.SelectAll();
		}

		private void Copy()
		{
			// An empty selection leaves the clipboard untouched.
			if (stage.SelectedItems.Count > 0)
			{
				IDataObject dataObject = new DataObject();
				dataObject.SetData(ClipboardFormatImageMap, stage.SaveToString(stage.SelectedItems));
				System.Windows.Clipboard.SetDataObject(dataObject);
			}
		}

		private void Cut()
		{
			// Copy and Cut read the same selection, so Cut removes exactly the items Copy put on
			// the clipboard.
			Copy();
			foreach (StageItem selectedItem in stage.SelectedItems)
			{
				stage.StageItems.Remove(selectedItem);
			}
		}

		private void Paste()
		{
			IDataObject dataObject = System.Windows.Clipboard.GetDataObject();
			// Only content in this control's own format is pasted. LoadFromString fills
			// pastedItems with the items it builds from the stored string.
			if (dataObject.GetDataPresent(ClipboardFormatImageMap) == true)
			{
				List<StageItem> pastedItems = new List<StageItem>();

				stage.LoadFromString(dataObject.GetData(ClipboardFormatImageMap) as string, pastedItems);
				// Clearing the old selection first leaves only the pasted items selected, with the
				// first one as primary.
				stage.SelectNone();
				bool isFirst = true;

				foreach (StageItem stageItem in pastedItems)
				{
					if (isFirst == true)
					{
						stageItem.SelectionState = StageItem.SelectionStates.SelectedPrimary;
						isFirst = false;
					}
					else
					{
						stageItem.SelectionState = StageItem.SelectionStates.Selected;
					}

					// Ein bischen verschieben verhindert, dass das Objekt unter dem Mauszeiger liegt
					// Dann "hüpft" das Objekt beim mouseMove, weil plötzlich ein anderes (darunterliegendes) Objekt per mouseMove angesteuert wird
					// das gepastete reagiert auch nicht auf HitTest, da das da genau unter dem Cursor liegt
					stageItem.StageLeft += 10;
					stageItem.StageTop += 10;
					stageItem.ValidatePosition();

					stage.StageItems.Add(stageItem);
				}
			}
		}

		#region CommandBindingHandlers

		private void CommandBindingSendToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SendToBottom();
		}

		private void CommandBindingSendToTop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SendToTop();
		}

		private void buttonAddPin_Click(object sender, RoutedEventArgs e)
		{
			// With no style chosen, the button opens its dropdown so a style can be picked.
			// Otherwise a pin of the current style is added at once.
			if (listBoxPinStyle.SelectedItem == null)
			{
				buttonAddPin.IsOpen = true;
			}
			else
			{
				AddPin();
			}

		}

		private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Marking the query handled stops it from routing further. The Copy, AddPin, Edit,
			// Delete and Paste queries do this, but the SendToFront and SendToBack queries shown
			// here do not.
			e.CanExecute = stage.SelectedItems.Count > 0;
			e.Handled = true;
		}

		private void CommandBindingAddPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listBoxPinStyle.SelectedItem != null; ;
			e.Handled = true;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteSelectedStageItems();
		}

		private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = stage.SelectedItem != null;
			e.Handled = true;
		}

		private void stage_StageItemDoubleClick(object sender, StageItemDoubleClickRoutedEventArgs e)
		{
			EditItem(e.Item);
		}

		private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectAll();
		}

		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditItem(stage.SelectedItem);
		}

		private void CommandBindingAddArea_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddArea();
		}

		private void CommandBindingAddPin_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddPin();
		}

		private void CommandBindingSendToFront_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanMoveDown();
		}

		private void CommandBindingSendToBack_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanMoveUp();
		}

		private void CommandBindingSendToFront_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SendToFront();
		}

		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = stage.SelectedItems.Count > 0;
			e.Handled = true;
		}

		private void CommandBindingSendToBack_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SendToBack();
		}

		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Copy();
		}

		private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Cut();
		}

		private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Paste is enabled only while the clipboard holds data in this control's format.
			e.CanExecute = System.Windows.Clipboard.GetDataObject().GetDataPresent(ClipboardFormatImageMap);
			e.Handled = true;
		}

		private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Paste();
		}

		private void CommandBindingAddPinGui_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddPinGui();
		}

		private void listBoxPinStyle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			AddPin();
			buttonAddPin.IsOpen = false;
		}

		#endregion
	}
}
