/*
 * A WPF dialog for editing how a bouquet item overrides the caption, summary, link or picture of
 * the picture, topic or plugin page it wraps. When the window loads, it copies the wrapped item's
 * values and the stored overrides into the controls. Update then shows either an editor or a
 * read-only viewer for each field, depending on that field's lock checkbox. OK runs Accept, which
 * writes the checkbox states and edited values back into the bouquetItem field; the Cancel handler
 * writes nothing. The static Show overloads create and position the window and return whether it
 * closed with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowEditBouquetItem.xaml
	/// </summary>
	public partial class WindowEditBouquetItem : Window
	{
		/// <summary>
		/// Set once in the constructor and read by every Write/Read method; the runtime type of its
		/// Item decides which field group is edited.
		/// </summary>
		private NGBouquetItem bouquetItem;

		public WindowEditBouquetItem(NGSession session, NGBouquetItem bouquetItem)
		{
			this.Session = session;
			this.bouquetItem = bouquetItem;
			// Session is assigned before InitializeComponent, so it already holds its value while
			// the XAML-defined controls are created.
			this.InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// Registered as a dependency property with a null default so XAML can bind to the session.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditBouquetItem), new UIPropertyMetadata(null));
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		#endregion


		#region Static Methods

		public static bool Show(NGSession session, NGBouquetItem bouquetItem)
		{
			WindowEditBouquetItem window;
			window = new WindowEditBouquetItem(session, bouquetItem);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns bool?, so a null or false result both map to false.
			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, NGBouquetItem bouquetItem, Window owner)
		{
			WindowEditBouquetItem window;
			window = new WindowEditBouquetItem(session, bouquetItem);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, NGBouquetItem bouquetItem, Control owner)
		{
			// Finds the control's parent window and delegates to the owner overload, which centres
			// the dialog on it.
			return Show(session, bouquetItem, NGUI.GetParentWindow(owner));
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// If validation fails, nothing is written back and buttonOK_Click leaves the dialog open.
		/// </summary>
		private bool Accept()
		{
			if (this.Validate() == false)
			{
				return false;
			}
			this.ReadFromControls();
			return true;
		}

		/// <summary>
		/// Three independent type checks; an item of none of these types leaves the controls at
		/// their XAML defaults.
		/// </summary>
		private void WriteToControls()
		{
			if (bouquetItem.Item is NGPicture)
			{
				WritePictureToControls();
			}
			if (bouquetItem.Item is NGTopic)
			{
				WriteTopicToControls();
			}
			if (bouquetItem.Item is NGPluginPage)
			{
				WritePageToControls();
			}
		}

		private void WritePictureToControls()
		{
			NGPicture picture = bouquetItem.Item as NGPicture;
			this.Icon = NGUI.FindImageInRessources("/16x16/Picture.png");
			this.textBlockCaption.Text = picture.Caption;
			// A field shows its override only when flagged, otherwise the inherited value; e.g.
			// OverrideCaption false shows picture.Caption and checks (locks) the caption box.
			this.textBoxCaption.Text = (bouquetItem.OverrideCaption) ? bouquetItem.Caption : picture.Caption;
			this.checkBoxCaptionLocked.IsChecked = !bouquetItem.OverrideCaption;
			this.htmlViewer.HTML = picture.Summary;
			this.htmlEditor.HTML = (bouquetItem.OverrideSummary) ? bouquetItem.Summary : picture.Summary;
			this.checkBoxSummaryLocked.IsChecked = !bouquetItem.OverrideSummary;
			// Unlike caption and summary, the link selector always receives the stored Link; there
			// is no inherited link to fall back to.
			this.linkSelectorLink.SelectedLink = bouquetItem.Link;
			this.checkBoxLinkLocked.IsChecked = !bouquetItem.OverrideLink;
			this.pictureViewerPicture.Picture = picture.FileWeb;
		}

		private void WriteTopicToControls()
		{
			NGTopic topic = bouquetItem.Item as NGTopic;
			this.Icon = NGUI.FindImageInRessources("/16x16/FolderOpen.png");
			this.textBlockCaption.Text = topic.Caption;
			this.textBoxCaption.Text = (bouquetItem.OverrideCaption) ? bouquetItem.Caption : topic.Caption;
			this.checkBoxCaptionLocked.IsChecked = !bouquetItem.OverrideCaption;
			this.htmlViewer.HTML = topic.Summary;
			this.htmlEditor.HTML = (bouquetItem.OverrideSummary) ? bouquetItem.Summary : topic.Summary;
			this.checkBoxSummaryLocked.IsChecked = !bouquetItem.OverrideSummary;
			// Topics and pages carry a picture override instead of a link, with the viewer showing
			// the item's own picture UID.
			this.pictureViewerPicture.PictureUID = topic.Picture;
			this.pictureSelectorPicture.PictureUID = (bouquetItem.OverridePictureUID) ? bouquetItem.PictureUID : topic.Picture;
			this.checkBoxPictureLocked.IsChecked = !bouquetItem.OverridePictureUID;
		}

		private void WritePageToControls()
		{
			NGPluginPage page = bouquetItem.Item as NGPluginPage;
			this.Icon = NGUI.FindImageInRessources("/16x16/Page.png");
			this.textBlockCaption.Text = page.Caption;
			this.textBoxCaption.Text = (bouquetItem.OverrideCaption) ? bouquetItem.Caption : page.Caption;
			this.checkBoxCaptionLocked.IsChecked = !bouquetItem.OverrideCaption;
			this.htmlViewer.HTML = page.Summary;
			this.htmlEditor.HTML = (bouquetItem.OverrideSummary) ? bouquetItem.Summary : page.Summary;
			this.checkBoxSummaryLocked.IsChecked = !bouquetItem.OverrideSummary;
			this.pictureViewerPicture.PictureUID = page.Picture;
			this.pictureSelectorPicture.PictureUID = (bouquetItem.OverridePictureUID) ? bouquetItem.PictureUID : page.Picture;
			this.checkBoxPictureLocked.IsChecked = !bouquetItem.OverridePictureUID;
		}

		private void ReadFromControls()
		{
			// Only an explicit false (unchecked) counts as an override; a null, indeterminate
			// state is treated like locked.
			bouquetItem.OverrideCaption = checkBoxCaptionLocked.IsChecked == false;
			if (bouquetItem.OverrideCaption)
			{
				bouquetItem.Caption = this.textBoxCaption.Text;
			}
			else
			{
				// Clearing the stored value when not overridden keeps no stale text behind the
				// flag; e.g. a locked caption saves OverrideCaption false and Caption "".
				bouquetItem.Caption = "";
			}

			bouquetItem.OverrideSummary = checkBoxSummaryLocked.IsChecked == false;
			if (bouquetItem.OverrideSummary)
			{
				bouquetItem.Summary = this.htmlEditor.HTML;
			}
			else
			{
				bouquetItem.Summary = "";
			}

			// Picture items keep a link override and reset the picture override; topics and pages
			// do the reverse, resetting Link to a new NGLink.
			if (bouquetItem.Item is NGPicture)
			{
				bouquetItem.OverrideLink = checkBoxLinkLocked.IsChecked == false;
				if (bouquetItem.OverrideLink)
				{
					bouquetItem.Link = this.linkSelectorLink.SelectedLink;
				}
				else
				{
					bouquetItem.Link = new NGLink();
				}
				bouquetItem.PictureUID = "";
				bouquetItem.OverridePictureUID = false;
			}
			else
			{
				bouquetItem.OverridePictureUID = checkBoxPictureLocked.IsChecked == false;
				if (bouquetItem.OverridePictureUID)
				{
					bouquetItem.PictureUID = pictureSelectorPicture.PictureUID;
				}
				else
				{
					bouquetItem.PictureUID = "";
				}
				bouquetItem.OverrideLink = false;
				bouquetItem.Link = new NGLink();
			}
		}

		private bool Validate()
		{
			return true;
		}

		#endregion


		#region Event Handlers

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (this.Accept())
			{
				// Setting DialogResult closes the window and makes Show return true.
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// WriteToControls must run first because Update reads the checkbox states it sets.
			this.WriteToControls();
			this.Update();
		}

		private void checkBoxVisibility_Click(object sender, RoutedEventArgs e)
		{
			this.Update();
		}

		#endregion


		#region Controls Visibility

		/// <summary>
		/// Each field pair shows the editor when unlocked and the viewer when locked. For pictures
		/// the link row is shown and the picture checkbox is Hidden, which keeps its layout space.
		/// Otherwise the whole link row is Collapsed.
		/// </summary>
		private void Update()
		{
			SetVisibilityAlternative(checkBoxCaptionLocked, textBoxCaption, textBlockCaption);
			SetVisibilityAlternative(checkBoxSummaryLocked, htmlEditor, htmlBorder);
			if (bouquetItem.Item is NGPicture)
			{
				SetVisibilityAlternative(checkBoxLinkLocked, linkSelectorLink, textBlockLink);
				checkBoxLinkLocked.Visibility = Visibility.Visible;
				labelLink.Visibility = Visibility.Visible;
				checkBoxPictureLocked.Visibility = Visibility.Hidden;
			}
			else
			{
				SetVisibilityAlternative(checkBoxPictureLocked, pictureSelectorPicture, pictureViewerPicture);
				checkBoxLinkLocked.Visibility = Visibility.Collapsed;
				labelLink.Visibility = Visibility.Collapsed;
				linkSelectorLink.Visibility = Visibility.Collapsed;
				textBlockLink.Visibility = Visibility.Collapsed;
				checkBoxPictureLocked.Visibility = Visibility.Visible;
			}
		}

		private void SetVisibilityAlternative(CheckBox checkBoxSelector, UIElement elementChecked, UIElement elementUnChecked)
		{
			// A null IsChecked falls into the else branch and shows the viewer, matching
			// ReadFromControls' treatment of null as not overridden.
			if (checkBoxSelector.IsChecked == false)
			{
				elementChecked.Visibility = Visibility.Visible;
				elementUnChecked.Visibility = Visibility.Hidden;
			}
			else
			{
				elementChecked.Visibility = Visibility.Hidden;
				elementUnChecked.Visibility = Visibility.Visible;
			}
		}

		#endregion


		#region Check Boxes

		//커 Caption

		private void checkBoxCaption_Click(object sender, RoutedEventArgs e)
		{
			// Update runs before Focus because a Hidden element cannot take keyboard focus.
			this.Update();
			if (checkBoxCaptionLocked.IsChecked == false)
			{
				textBoxCaption.Focus();
			}
		}

		//커 Summary

		private void checkBoxSummary_Click(object sender, RoutedEventArgs e)
		{
			this.Update();
			if (checkBoxSummaryLocked.IsChecked == false)
			{
				// Focus goes to the editor's inner rich text box, which is where typing happens.
				htmlEditor.richTextBoxHTML.Focus();
			}
		}

		//커 Link

		private void checkBoxLink_Click(object sender, RoutedEventArgs e)
		{
			if (checkBoxLinkLocked.IsChecked == false)
			{
				// Unlocking an empty link opens the selector at once; if the user cancels it, the
				// box is re-locked so an empty override is never left active.
				if (this.linkSelectorLink.SelectedLink.ToString() == "")
				{
					if (this.linkSelectorLink.SelectLink() == false)
					{
						this.checkBoxLinkLocked.IsChecked = true;
					}
				}
			}
			// Update runs last so visibility reflects a checkbox that may have just been
			// re-locked.
			this.Update();
		}

		//커 Picture

		private void checkBoxPicture_Click(object sender, RoutedEventArgs e)
		{
			if (checkBoxPictureLocked.IsChecked == false)
			{
				// Same pattern as the link: an empty picture UID prompts a selection, and
				// cancelling it reverts the checkbox to locked.
				if (this.pictureSelectorPicture.PictureUID == "")
				{
					if (this.pictureSelectorPicture.SelectPicture() == false)
					{
						this.checkBoxPictureLocked.IsChecked = true;
					}
				}
			}
			this.Update();
		}


		#endregion

	}

}
