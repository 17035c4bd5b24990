/*
 * A WPF editor for a text paragraph that can carry a sidebar, either none, extra HTML text or a
 * picture, placed left or right of the main editor. WriteToControls loads a paragraph into the
 * controls, and ReadFromControls writes them back. On the way back it resets every sidebar field
 * the chosen mode does not use and builds a short preview string. Setting SidebarMode or
 * SidebarPlacement reruns AlignControls, which rearranges the grid columns and control visibility.
 * Keyword edits and the picture popups' open state live outside the paragraph until a read-back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;
using NGPluginParagraphTextNS;

namespace NGPluginParagraphTextNS { 
	/// <summary>
	/// Interaction logic for EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl {

		/// <summary>
		/// Backing values for SidebarMode and SidebarPlacement. The constructor assigns them
		/// directly, so no layout pass runs until a property setter is used, as WriteToControls
		/// does.
		/// </summary>
		private NGPluginParagraphText.SidebarModes sidebarMode;
		private NGPluginParagraphText.SidebarPlacements sidebarPlacement;
		/// <summary>
		/// Holds the picture popups' open state between loads, so the state carries over from one
		/// ReadFromControls to the next WriteToControls.
		/// </summary>
		private NGPluginParagraphFactoryText factory;
		/// <summary>
		/// Working keyword list, set by WriteToControls and extended by htmlEditor_ExtractKeyword.
		/// </summary>
		private string editedKeywords;
		/// <summary>
		/// Keywords as loaded; ReadFromControls compares them with editedKeywords to decide whether
		/// to write keywords back.
		/// </summary>
		private string originalKeywords;

		/// <summary>
		/// Besides storing the mode, this decides which sidebar fields ReadFromControls keeps and
		/// which it resets.
		/// </summary>
		public NGPluginParagraphText.SidebarModes SidebarMode {
			get {
				return sidebarMode;
			}
			set {
				sidebarMode = value;
				AlignControls();
			}
		}

		/// <summary>
		/// Only takes effect on screen in Text or Picture mode; in None mode AlignControls ignores
		/// placement.
		/// </summary>
		public NGPluginParagraphText.SidebarPlacements SidebarPlacement {
			get {
				return sidebarPlacement;
			}
			set {
				sidebarPlacement = value;
				AlignControls();
			}
		}

		/// <summary>
		/// Not stored in a field; the width is derived from whichever radio button is checked.
		/// </summary>
		public NGPluginParagraphText.SidebarWidths SidebarWidth {
			get {
				if(radioButtonSidebarWidthSmall.IsChecked == true) {
					return NGPluginParagraphText.SidebarWidths.Small;
				}
				else if(radioButtonSidebarWidthMedium.IsChecked == true) {
					return NGPluginParagraphText.SidebarWidths.Medium;
				}
				else if(radioButtonSidebarWidthLarge.IsChecked == true) {
					return NGPluginParagraphText.SidebarWidths.Large;
				}
				else if(radioButtonSidebarWidthVeryLarge.IsChecked == true) {
					return NGPluginParagraphText.SidebarWidths.VeryLarge;
				}
				// Reached when no radio button is checked, so the width falls back to Medium.
				return NGPluginParagraphText.SidebarWidths.Medium;
			}
			set {
				// Each button is compared with the value, so exactly one is checked for a known
				// width; any other value unchecks all four, and the getter then reports Medium.
				radioButtonSidebarWidthSmall.IsChecked = (value == NGPluginParagraphText.SidebarWidths.Small);
				radioButtonSidebarWidthMedium.IsChecked = (value == NGPluginParagraphText.SidebarWidths.Medium);
				radioButtonSidebarWidthLarge.IsChecked = (value == NGPluginParagraphText.SidebarWidths.Large);
				radioButtonSidebarWidthVeryLarge.IsChecked = (value == NGPluginParagraphText.SidebarWidths.VeryLarge);
			}
		}

		/// <summary>
		/// In None mode the editor takes column 0 and the sidebar grid shows only gridNoSidebar.
		/// Text and Picture modes show their own sidebar editor and pass column layout to
		/// AlignSidebar.
		/// </summary>
		private void AlignControls() {
			switch(this.SidebarMode) {

				case NGPluginParagraphText.SidebarModes.None:
					// The right column becomes Auto, so it shrinks to the width of the no-sidebar
					// placeholder; the margin is dropped because there is no gap to keep.
					columnDefinitionLeft.Width = new GridLength(1, GridUnitType.Star);
					columnDefinitionRight.Width = new GridLength(1, GridUnitType.Auto);
					Grid.SetColumn(htmlEditor, 0);
					Grid.SetColumn(gridSidebar, 1);
					pictureSelectorSidebar.Visibility = Visibility.Collapsed;
					htmlEditorSidebar.Visibility = Visibility.Collapsed;
					gridNoSidebar.Visibility = Visibility.Visible;
					stackPanelSidebarControls.Visibility = Visibility.Collapsed;
					textBlockSidebar.Visibility = Visibility.Collapsed;
					checkBoxPictureNoText.Visibility = Visibility.Collapsed;
					gridSidebar.Margin = new Thickness(0);
					break;

				case NGPluginParagraphText.SidebarModes.Picture:
					gridNoSidebar.Visibility = Visibility.Collapsed;
					htmlEditorSidebar.Visibility = Visibility.Collapsed;
					pictureSelectorSidebar.Visibility = Visibility.Visible;
					stackPanelSidebarControls.Visibility = Visibility.Visible;
					textBlockSidebar.Visibility = Visibility.Visible;
					checkBoxPictureNoText.Visibility = Visibility.Visible;
					// AlignSidebar resets both column widths to Star, which undoes the Auto column
					// left behind by None mode.
					AlignSidebar();
					break;

				case NGPluginParagraphText.SidebarModes.Text:
					gridNoSidebar.Visibility = Visibility.Collapsed;
					pictureSelectorSidebar.Visibility = Visibility.Collapsed;
					htmlEditorSidebar.Visibility = Visibility.Visible;
					stackPanelSidebarControls.Visibility = Visibility.Visible;
					textBlockSidebar.Visibility = Visibility.Visible;
					checkBoxPictureNoText.Visibility = Visibility.Collapsed;
					AlignSidebar();
					break;			
			}
		}

		/// <summary>
		/// Both columns become equal Star widths, and the editor and sidebar swap columns by
		/// placement. Only the button that moves the sidebar to the other side is shown, and the
		/// 6-unit margin sits on the sidebar edge facing the editor.
		/// </summary>
		private void AlignSidebar() {
			switch(this.SidebarPlacement) {

				case NGPluginParagraphText.SidebarPlacements.Right:
					columnDefinitionLeft.Width = new GridLength(1, GridUnitType.Star);
					columnDefinitionRight.Width = new GridLength(1, GridUnitType.Star);
					Grid.SetColumn(htmlEditor, 0);
					Grid.SetColumn(gridSidebar, 1);
					buttonMoveRight.Visibility = Visibility.Collapsed;
					buttonMoveLeft.Visibility = Visibility.Visible;
					gridSidebar.Margin = new Thickness(6, 0, 0, 0);

					break;

				case NGPluginParagraphText.SidebarPlacements.Left:
					columnDefinitionLeft.Width = new GridLength(1, GridUnitType.Star);
					columnDefinitionRight.Width = new GridLength(1, GridUnitType.Star);
					Grid.SetColumn(htmlEditor, 1);
					Grid.SetColumn(gridSidebar, 0);
					buttonMoveLeft.Visibility = Visibility.Collapsed;
					buttonMoveRight.Visibility = Visibility.Visible;
					gridSidebar.Margin = new Thickness(0, 0, 6, 0);
					break;			
			}
		}

		/// <summary>
		/// Starts with no sidebar, placed right; the layout is applied when WriteToControls sets
		/// the mode through its property.
		/// </summary>
		public EditorControlDefault(NGSession session, NGPluginParagraphFactoryText factory) : base() {
			InitializeComponent();
			this.Session = session;
			this.factory = factory;
			this.sidebarMode = NGPluginParagraphText.SidebarModes.None;
			this.sidebarPlacement = NGPluginParagraphText.SidebarPlacements.Right;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph) {
			base.ReadFromControls(paragraph);
			// The paragraph must be an NGPluginParagraphText; the as cast yields null for any
			// other type.
			NGPluginParagraphText textParagraph = paragraph as NGPluginParagraphText;
			textParagraph.Text = htmlEditor.HTML;
			// Keywords are written only when extraction changed them, so an unchanged value on the
			// paragraph is left untouched.
			if(originalKeywords != editedKeywords) {
				textParagraph.Keywords = editedKeywords;
			}
			// Copies into the paragraph's existing border settings object instead of replacing it.
			this.borderStyleSelector.BorderSettings.CloneTo(textParagraph.SettingsSidebarBorder);
			// Every branch sets all sidebar fields and resets those its mode does not use, so
			// values from an earlier mode never survive a save. For example, switching from
			// Picture to Text clears the picture UID and captions.
			switch(this.SidebarMode) {

				case NGPluginParagraphText.SidebarModes.None:
					textParagraph.SidebarMode = NGPluginParagraphText.SidebarModes.None;
					textParagraph.SidebarPlacement = NGPluginParagraphText.SidebarPlacements.Right;
					textParagraph.SidebarWidth = NGPluginParagraphText.SidebarWidths.Medium;
					textParagraph.SidebarFlow = false;
					textParagraph.SidebarText = "";
					textParagraph.SidebarPictureUID = "";
					textParagraph.SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
					textParagraph.SidebarPictureCrop = NGPicture.CropSetting.CropRatios.RatioUnknown;
					textParagraph.SidebarPictureSelectedLink = new NGLink();
					textParagraph.SidebarPictureUseLocalCaption = false;
					textParagraph.SidebarPictureLocalCaption = "";
					textParagraph.SidebarPictureLocalSummary = "";
					textParagraph.SidebarPictureNoText = false;
					break;

				case NGPluginParagraphText.SidebarModes.Text:
					textParagraph.SidebarMode = NGPluginParagraphText.SidebarModes.Text;
					textParagraph.SidebarPlacement = this.SidebarPlacement;
					textParagraph.SidebarWidth = this.SidebarWidth;
					textParagraph.SidebarFlow = (checkBoxFlow.IsChecked == true);
					textParagraph.SidebarText = htmlEditorSidebar.HTML;
					textParagraph.SidebarPictureUID = "";
					textParagraph.SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
					textParagraph.SidebarPictureCrop = NGPicture.CropSetting.CropRatios.RatioUnknown;
					textParagraph.SidebarPictureSelectedLink = new NGLink();
					textParagraph.SidebarPictureUseLocalCaption = false;
					textParagraph.SidebarPictureLocalCaption = "";
					textParagraph.SidebarPictureLocalSummary = "";
					textParagraph.SidebarPictureNoText = false;
					break;

				case NGPluginParagraphText.SidebarModes.Picture:
					textParagraph.SidebarMode = NGPluginParagraphText.SidebarModes.Picture;
					textParagraph.SidebarPlacement = this.SidebarPlacement;
					textParagraph.SidebarWidth = this.SidebarWidth;
					textParagraph.SidebarFlow = (checkBoxFlow.IsChecked == true);
					textParagraph.SidebarText = "";
					textParagraph.SidebarPictureUID = this.pictureSelectorSidebar.PictureUID;
					textParagraph.SidebarPictureNoText = (checkBoxPictureNoText.IsChecked == true);
					textParagraph.SidebarPictureClickBehaviour = this.pictureSelectorSidebar.ClickBehaviour;
					textParagraph.SidebarPictureCrop = this.pictureSelectorSidebar.CropRatio;
					// The link is cloned only when the click behaviour is Link; any other
					// behaviour stores a fresh empty link.
					if(this.pictureSelectorSidebar.ClickBehaviour == NGPicture.PictureClickBehaviours.Link) {
						textParagraph.SidebarPictureSelectedLink = this.pictureSelectorSidebar.SelectedLink.Clone();
					}
					else {
						textParagraph.SidebarPictureSelectedLink = new NGLink();
					}
					// The local caption and summary are kept only while the local caption flag is
					// on; otherwise both are blanked.
					if(this.pictureSelectorSidebar.UseLocalCaption == true) {
						textParagraph.SidebarPictureUseLocalCaption = true;
						textParagraph.SidebarPictureLocalCaption = this.pictureSelectorSidebar.LocalCaption;
						textParagraph.SidebarPictureLocalSummary = this.pictureSelectorSidebar.LocalSummary;
					}
					else {
						textParagraph.SidebarPictureUseLocalCaption = false;
						textParagraph.SidebarPictureLocalCaption = "";
						textParagraph.SidebarPictureLocalSummary = "";
					}
					break;
			}

			// Save popup positions in factory

			this.factory.CaptionIsOpen = pictureSelectorSidebar.CaptionIsOpen;
			this.factory.ClickBehaviourIsOpen = pictureSelectorSidebar.ClickBehaviourIsOpen;

			// Calculate PreviewData

			int previewBlockHeight = textParagraph.Text.Length / 200;
			// One height unit per 200 characters of HTML, clamped to 1..10. For example, 450
			// characters give 2, 100 give 0 raised to 1, and 5000 give 25 capped at 10.
			if(previewBlockHeight < 1) {
				previewBlockHeight = 1;
			}
			if(previewBlockHeight > 10) {
				previewBlockHeight = 10;
			}
			// Comma-separated preview: the height, then mode, placement and width as converted by
			// NG.EnumToString, all read back from the paragraph just written.
			textParagraph.PreviewData = string.Format("{0},{1},{2},{3}",
				previewBlockHeight,
				NG.EnumToString(textParagraph.SidebarMode),
				NG.EnumToString(textParagraph.SidebarPlacement),
				NG.EnumToString(textParagraph.SidebarWidth));
		}

		public override void WriteToControls(NGPluginParagraph paragraph) {

			base.WriteToControls(paragraph);
			// Same type requirement as ReadFromControls.
			NGPluginParagraphText textParagraph = paragraph as NGPluginParagraphText;
			htmlEditor.HTML = textParagraph.Text;
			// Both copies start equal, so ReadFromControls writes no keywords unless extraction
			// runs in between.
			editedKeywords = textParagraph.Keywords;
			originalKeywords = textParagraph.Keywords;
			// A clone is given to the selector, so border edits do not touch the paragraph until
			// ReadFromControls copies them back.
			this.borderStyleSelector.BorderSettings = (NGSettingsBorder)textParagraph.SettingsSidebarBorder.Clone();
			// Properties are set instead of fields, so the layout follows. Mode is set before
			// placement, so the second AlignControls pass applies the final placement. Controls
			// the mode does not use are reset so that a later mode switch starts empty.
			switch(textParagraph.SidebarMode) {

				case NGPluginParagraphText.SidebarModes.None:
					SidebarMode = NGPluginParagraphText.SidebarModes.None;
					SidebarPlacement = NGPluginParagraphText.SidebarPlacements.Right;
					SidebarWidth = NGPluginParagraphText.SidebarWidths.Medium;
					this.checkBoxFlow.IsChecked = false;
					htmlEditorSidebar.HTML = "";
					this.pictureSelectorSidebar.PictureUID = "";
					this.pictureSelectorSidebar.ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
					this.pictureSelectorSidebar.SelectedLink = new NGLink();
					this.pictureSelectorSidebar.UseLocalCaption = false;
					this.pictureSelectorSidebar.LocalCaption = "";
					this.pictureSelectorSidebar.LocalSummary = "";
					this.pictureSelectorSidebar.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
					checkBoxPictureNoText.IsChecked = false;
					break;

				case NGPluginParagraphText.SidebarModes.Text:
					SidebarMode = NGPluginParagraphText.SidebarModes.Text;
					SidebarPlacement = textParagraph.SidebarPlacement;
					SidebarWidth = textParagraph.SidebarWidth;
					checkBoxFlow.IsChecked = textParagraph.SidebarFlow;
					htmlEditorSidebar.HTML = textParagraph.SidebarText;
					this.pictureSelectorSidebar.PictureUID = "";
					this.pictureSelectorSidebar.ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
					this.pictureSelectorSidebar.SelectedLink = new NGLink();
					this.pictureSelectorSidebar.UseLocalCaption = false;
					this.pictureSelectorSidebar.LocalCaption = "";
					this.pictureSelectorSidebar.LocalSummary = "";
					this.pictureSelectorSidebar.CropRatio = NGPicture.CropSetting.CropRatios.RatioUnknown;
					checkBoxPictureNoText.IsChecked = false;
					break;

				case NGPluginParagraphText.SidebarModes.Picture:
					SidebarMode = NGPluginParagraphText.SidebarModes.Picture;
					SidebarPlacement = textParagraph.SidebarPlacement;
					SidebarWidth = textParagraph.SidebarWidth;
					checkBoxFlow.IsChecked = textParagraph.SidebarFlow;
					this.pictureSelectorSidebar.PictureUID = textParagraph.SidebarPictureUID;
					checkBoxPictureNoText.IsChecked = textParagraph.SidebarPictureNoText;
					this.pictureSelectorSidebar.ClickBehaviour = textParagraph.SidebarPictureClickBehaviour;
					if(textParagraph.SidebarPictureClickBehaviour == NGPicture.PictureClickBehaviours.Link) {
						this.pictureSelectorSidebar.SelectedLink = textParagraph.SidebarPictureSelectedLink.Clone();
					}
					else {
						this.pictureSelectorSidebar.SelectedLink = new NGLink();
					}
					if(textParagraph.SidebarPictureUseLocalCaption == true) {
						this.pictureSelectorSidebar.UseLocalCaption = true;
						this.pictureSelectorSidebar.LocalCaption = textParagraph.SidebarPictureLocalCaption;
						this.pictureSelectorSidebar.LocalSummary = textParagraph.SidebarPictureLocalSummary;
					}
					else {
						this.pictureSelectorSidebar.UseLocalCaption = false;
						this.pictureSelectorSidebar.LocalCaption = "";
						this.pictureSelectorSidebar.LocalSummary = "";
					}
					this.pictureSelectorSidebar.CropRatio = textParagraph.SidebarPictureCrop;
					// Picture mode clears the sidebar text editor, matching the empty SidebarText
					// that ReadFromControls stores for this mode.
					htmlEditorSidebar.HTML = "";
					break;

			}

			// Restore open state of popups from factory

			this.pictureSelectorSidebar.CaptionIsOpen = factory.CaptionIsOpen;
			this.pictureSelectorSidebar.ClickBehaviourIsOpen = factory.ClickBehaviourIsOpen;
		}

		/// <summary>
		/// Needed only in Picture mode with a loaded picture that uses the global caption, where
		/// the caption or summary in the selector differs from the picture object. The edited
		/// values are then copied onto the picture and a save is queued. Its result is forwarded to
		/// success or error, and null callbacks are skipped. In every other case success runs at
		/// once.
		/// </summary>
		public override void QueueSaveRelated(Action success, NGQueuedTask.ErrorDelegate error) {
			if(this.SidebarMode == NGPluginParagraphText.SidebarModes.Picture && this.pictureSelectorSidebar.Picture != null &&
				this.pictureSelectorSidebar.UseLocalCaption == false && (
				this.pictureSelectorSidebar.Picture.Caption != this.pictureSelectorSidebar.GlobalCaption ||
				this.pictureSelectorSidebar.Picture.Summary != this.pictureSelectorSidebar.GlobalSummary)) {
				this.pictureSelectorSidebar.Picture.Caption = this.pictureSelectorSidebar.GlobalCaption;
				this.pictureSelectorSidebar.Picture.Summary = this.pictureSelectorSidebar.GlobalSummary;
				this.Session.PictureController.QueueSave(this.pictureSelectorSidebar.Picture, true, false, false,
					delegate(NGObjectChange r) {
						if(success != null) {
							success();
						}
					},
					delegate(Exception x) {
						if(error != null) {
							error(x);
						}
					});
			}
			else {
				if(success != null) {
					success();
				}
			}
		}

		/// <summary>
		/// These sidebar buttons only change mode or placement through the setters, which redo the
		/// layout; nothing reaches the paragraph until ReadFromControls.
		/// </summary>
		private void buttonAddText_Click(object sender, RoutedEventArgs e) {
			this.SidebarMode = NGPluginParagraphText.SidebarModes.Text;
		}

		private void buttonAddPicture_Click(object sender, RoutedEventArgs e) {
			this.SidebarMode = NGPluginParagraphText.SidebarModes.Picture;
		}

		/// <summary>
		/// The sidebar controls keep their contents, so switching back to Text or Picture before
		/// saving shows them again; a save in None mode resets the fields.
		/// </summary>
		private void buttonDeleteSidebar_Click(object sender, RoutedEventArgs e) {
			this.SidebarMode = NGPluginParagraphText.SidebarModes.None;
		}

		private void buttonMoveRight_Click(object sender, RoutedEventArgs e) {
			this.SidebarPlacement = NGPluginParagraphText.SidebarPlacements.Right;
		}

		private void buttonMoveLeft_Click(object sender, RoutedEventArgs e) {
			this.SidebarPlacement = NGPluginParagraphText.SidebarPlacements.Left;
		}

		/// <summary>
		/// Closes the sidebar drop-down popup.
		/// </summary>
		private void hidePopup(object sender, RoutedEventArgs e) {
			dropDownButton.IsOpen = false;
		}

		/// <summary>
		/// The event is always marked handled. The drop effect stays None unless the dragged data
		/// is a DragDataLink whose linked object class is NGPicture, which allows a link drop.
		/// </summary>
		private void gridNoSidebar_DragOver(object sender, DragEventArgs e) {
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
			if(dataLink != null && dataLink.LinkedObject.ObjectClass == "NGPicture") {
				e.Effects = DragDropEffects.Link;
			}
		}

		/// <summary>
		/// Uses the same check as DragOver. The picture UID is set before the mode switch, so the
		/// selector already holds the picture when the layout shows it.
		/// </summary>
		private void gridNoSidebar_Drop(object sender, DragEventArgs e) {
			DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
			if(dataLink != null && dataLink.LinkedObject.ObjectClass == "NGPicture") {
				this.pictureSelectorSidebar.PictureUID = dataLink.LinkedObject.ObjectUID;
				this.SidebarMode = NGPluginParagraphText.SidebarModes.Picture;
			}
		}

		/// <summary>
		/// Focus goes to the main HTML editor, not the sidebar one.
		/// </summary>
		public override void SetFocus() {
			htmlEditor.SetFocus();
		}


		private void dropDownButton_Click(object sender, RoutedEventArgs e) {
			// Opens the sidebar window for this control.
			WindowSidebar.Show(this);
		}

		/// <summary>
		/// Adds the sender editor's trimmed selection to editedKeywords; a blank selection does
		/// nothing.
		/// </summary>
		private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e) {
			string selectedText = (sender as HTMLEditor).richTextBoxHTML.Selection.Text.Trim();
			if(selectedText == "") {
				return;
			}
			// Each comma-separated entry is trimmed and compared case-insensitively under the
			// current culture. For example, with "Apple, pear" a selection of "PEAR" changes
			// nothing, while "plum" gives "Apple, pear, plum".
			string[] keywords = editedKeywords.Split(new char[] { ',' });
			foreach(string keyword in keywords) {
				if(keyword.Trim().Equals(selectedText, StringComparison.CurrentCultureIgnoreCase)) {
					return;
				}
			}
			// A blank or whitespace-only list is replaced by the selection rather than getting a
			// leading comma.
			if(editedKeywords.Trim() == "") {
				editedKeywords = selectedText;
			}
			else {
				editedKeywords += ", " + selectedText;
			}
		}
	}
}
